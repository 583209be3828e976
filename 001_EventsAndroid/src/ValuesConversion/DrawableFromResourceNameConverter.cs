/*
 * Binding converter that turns a drawable resource name into a Drawable, loaded through the
 * application context of the current top activity.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Droid.Platform;
using System;
using System.Globalization;

namespace Events.Android.ValuesConversion
{
    public class DrawableFromResourceNameConverter : MvxValueConverter<string, Drawable>
    {

        const string Drawable = "drawable";

        public DrawableFromResourceNameConverter()
            : base()
        {
        }

        protected override Drawable Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return DrawableCreator(value);
        }

        private static Drawable DrawableCreator(string resName)
        {
            // Needs a current top activity registered with MvvmCross; the name is first mapped to
            // an integer resource id by ResourceFromNameConverter, then loaded from the
            // application's resources.
            Context context = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext;
            var converter = new ResourceFromNameConverter();
            int resourceId = (int)converter.Convert(resName, null, null, CultureInfo.CurrentCulture);
            return context.Resources.GetDrawable(resourceId);
        }
    }
}
