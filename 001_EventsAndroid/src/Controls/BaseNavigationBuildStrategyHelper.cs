/*
 * Holds up to three views handed in through the build-strategy interface (an action icon, action
 * content and an additional view) and leaves arranging them under a root to each subclass's Apply.
 * The setters are explicit interface implementations, so only an INavigationHierarchyBuildStrategy
 * reference can reach them, and they should be called before Apply.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Java.Lang.Annotation;
using LayoutParams = Android.Widget.LinearLayout.LayoutParams;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace Events.Android.Controls
{
    internal abstract class BaseNavigationBuildStrategyHelper : INavigationHierarchyBuildStrategy
    {
    #region Protected Fields

        protected View _actionIconView;
        protected View _actionContentView;
        protected View _additionalView;

    #endregion

    #region Public Methods

        public abstract void Apply(ViewGroup root);

    #endregion

    #region INavigationHierarchyBuildStrategy implementation

        void INavigationHierarchyBuildStrategy.SetActionIcon(View view) {
            _actionIconView = view;    
        }

        void INavigationHierarchyBuildStrategy.SetActionContent(View view) {
            _actionContentView = view;    
        }

        void INavigationHierarchyBuildStrategy.SetAdditional(View view) {
            _additionalView = view;    
        }

    #endregion

    #region Protected Methods

        /// <summary>
        /// Zero width with weight 1, so in a horizontal LinearLayout this view takes up the space
        /// left over by its siblings.
        /// </summary>
        protected View CreatePlaceHolderView(Context context)
        {
            return new View(context) {
                LayoutParameters = new LayoutParams(0, 1, 1.0f)
            };
        }

    #endregion
    }
}
