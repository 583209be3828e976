/*
 * Takes icon, content and extra views through three setters, plus an Apply step that receives the
 * root ViewGroup.
 */
using Android.Views;

namespace Events.Android.Controls
{
    internal interface INavigationHierarchyBuildStrategy
    {
        void SetActionIcon(View view);
        void SetActionContent(View view);
        void SetAdditional(View view);

        void Apply(ViewGroup root);
    }
}
