/*
 * Lays out the header in the segmented style, wrapping the centre content so it looks and reacts
 * like the side buttons.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Events.Android.Controls
{
    internal class SegmentedNavigationBuildStrategy : BaseNavigationBuildStrategyHelper
    {
        private Context _context;

        public SegmentedNavigationBuildStrategy(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// Children are added left icon, centre, placeholder, then right; SetAddStatesFromChildren
        /// lets the wrapper's button background show the pressed or focused state of the content
        /// inside it.
        /// </summary>
        public override void Apply(ViewGroup root)
        {
            var actionContentLayout = new FrameLayout(_context);
            var layout = new RelativeLayout.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.WrapContent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);

            actionContentLayout.LayoutParameters = layout;
            actionContentLayout.SetAddStatesFromChildren(true);
            actionContentLayout.AddView(_actionContentView);
			actionContentLayout.SetBackgroundResource(Resource.Drawable.navigation_header_button_background);

            root.AddView(_actionIconView);
            root.AddView(actionContentLayout);
            root.AddView(CreatePlaceHolderView(_context));
            root.AddView(_additionalView);
        }
    }
}
