/*
 * Binding converter that picks the background image for a two-part segmented control from its
 * SegmentStates value, loading it by resource name through the application context of the current
 * top activity.
 */
using Android.Graphics.Drawables;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Droid.Platform;
using System;
using System.Globalization;
using Events.ViewModels;
using Android.Content;

namespace Events.Android.ValuesConversion
{
    public sealed class SegmentBackgroundConverter : MvxValueConverter<SegmentStates, Drawable>
    {
        // define image names in Convert method and define new Drawables in DrawableCreator

        private const string selectedLeftSegmentName = "left_segment_selected2x";
        private const string selectedRightSegmentName = "right_segment_selected2x";
        private const string leftSegmentName = "left_segment2x";
        private const string rightSegmentName = "right_segment2x";

        public SegmentBackgroundConverter()
            : base()
        {}

        /// <summary>
        /// Each of the four known states maps to its own image name, so left and right halves,
        /// selected or not, get distinct backgrounds; any other value returns null.
        /// </summary>
        protected override Drawable Convert(SegmentStates value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case SegmentStates.Left:
                    return DrawableCreator(leftSegmentName);
                case SegmentStates.LeftSelected:
                    return DrawableCreator(selectedLeftSegmentName);
                case SegmentStates.Right:
                    return DrawableCreator(rightSegmentName);
                case SegmentStates.RightSelected:
                    return DrawableCreator(selectedRightSegmentName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs on every conversion, so a new Drawable is loaded each time and a current top
        /// activity must exist; the name becomes an integer resource id through
        /// ResourceFromNameConverter before the drawable is fetched.
        /// </summary>
        private static Drawable DrawableCreator(string resourceName)
        {
            Context context = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext;
            var converter = new ResourceFromNameConverter();
            int drawableId = (int)converter.Convert(resourceName, null, null, CultureInfo.CurrentCulture);
            return context.Resources.GetDrawable(drawableId);
        }
    }
}
