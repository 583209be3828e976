/*
 * Lays out a navigation row: the content view gets RelativeLayout parameters, vertically centered
 * with a 72 dp left margin, then the icon, content and additional views are appended to the given
 * root.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    internal class StaticTextNavigationBuildStrategy : BaseNavigationBuildStrategyHelper
    {
        private readonly int _textMargin;
        private readonly Context _context;

        public StaticTextNavigationBuildStrategy(Context context)
        {
            _context = context;

            // The dp value is converted to pixels and truncated; for example 72 dp at density 1.5
            // gives 108 px.
            _textMargin = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 72, context.Resources.DisplayMetrics);
        }

        public override void Apply(ViewGroup root)
        {
            var paramsLeftText = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            paramsLeftText.AddRule(LayoutRules.CenterVertical);
            paramsLeftText.LeftMargin = _textMargin;

            _actionContentView.LayoutParameters = paramsLeftText;

            // Add views in specific order
            root.AddView(_actionIconView);
            root.AddView(_actionContentView);
            root.AddView(_additionalView);
        }

        /// <summary>
        /// Adds 0.5 before truncating to round to the nearest pixel: 11 dp at density 1.5 is 16.5,
        /// becoming 17.
        /// </summary>
        private static int PixelsFromDp(float dps)
        {
            var scale = Application.Context.Resources.DisplayMetrics.Density;

            return (int)(dps * scale + 0.5f);
        }
    }
}
