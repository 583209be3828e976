/*
 * Builds the tabbed navigation layout by adding the base helper's action icon view and then its
 * action content view to the given root, in that order.
 */
using Android.Content;
using Android.Views;

namespace Events.Android.Controls
{
    internal sealed class TabbedBuildStrategy : BaseNavigationBuildStrategyHelper
    {
        Context _context;

        public TabbedBuildStrategy(Context context)
        {
            _context = context;
        }

        public override void Apply(ViewGroup root)
        {
            root.AddView(_actionIconView);
            root.AddView(_actionContentView);
        }
    }
}
