/*
 * Assembles the header's children. Callers set the left icon view, centre content, right view and
 * two commands through chained With calls. Build then wraps the two side views in clickable
 * FrameLayouts and passes all three to a strategy that adds them to the root. Each factory method
 * picks the strategy for one centre style; the constructor is private, so these are the only way
 * in. RebuildLeftButton and RebuildRightButton later replace one side's container directly on the
 * root, using the latest view passed to WithActionIcon or WithAdditionalAction, without going
 * through the strategy.
 */
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using Exception = System.Exception;

namespace Events.Android.Controls
{
    internal sealed class NavigationLayoutBuilder
    {
        #region Fields

        private readonly Context _context;
        private readonly ViewGroup _root;

        private readonly INavigationHierarchyBuildStrategy _strategy;

        private View _actionIconView;
        private View _additionalActionView;
        private View _actionView;
        /// <summary>
        /// Current right and left containers, remembered so a rebuild can remove them from the
        /// root.
        /// </summary>
        private FrameLayout _additionalLayout;
        private FrameLayout _actionLayout;

        private ICommand _actionClickCommand;
        private ICommand _additionalCommand;

        #endregion Fields

        #region Constructors

        private NavigationLayoutBuilder(Context context, ViewGroup root, INavigationHierarchyBuildStrategy strategy)
        {
            _context = context;
            _root = root;
            _strategy = strategy;
        }

        public static NavigationLayoutBuilder CreateStaticTextBuilder(Context context, RelativeLayout root)
        {
            return new NavigationLayoutBuilder(context, root, new StaticTextNavigationBuildStrategy(context));
        }

        public static NavigationLayoutBuilder CreateSegmentedBuilder(Context context, RelativeLayout root)
        {
            return new NavigationLayoutBuilder(context, root, new SegmentedNavigationBuildStrategy(context));
        }

        public static NavigationLayoutBuilder CreateTabbedBuilder(Context context, RelativeLayout root)
        {
            return new NavigationLayoutBuilder(context, root, new TabbedBuildStrategy(context));
        }

        public NavigationLayoutBuilder WithActionIcon(View actionIcon)
        {
            _actionIconView = actionIcon;
            return this;
        }

        public NavigationLayoutBuilder WithAction(View actionView)
        {
            _actionView = actionView;
            return this;
        }

        public NavigationLayoutBuilder WithAdditionalAction(View additionalAction)
        {
            _additionalActionView = additionalAction;
            return this;
        }

        public NavigationLayoutBuilder WithAdditionalCommand(ICommand command)
        {
            _additionalCommand = command;
            return this;
        }

        /// <summary>
        /// Always returns a new FrameLayout; only when a right view exists does it get the button
        /// background, a click handler and right-aligned full-height layout params. A click runs
        /// the command with a null parameter, and only after CanExecute(null) passes.
        /// </summary>
        private View CreateAdditionalView()
        {
            _additionalLayout = new FrameLayout(_context);

            if(_additionalActionView != null) { 
                _additionalLayout.SetBackgroundResource(Resource.Drawable.navigation_header_button_background);

                if (_additionalCommand != null)
                {
                    _additionalLayout.Click += (sender, args) => { if (_additionalCommand.CanExecute(null)) { _additionalCommand.Execute(null); } };
                }

                var additionalLayout = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
                additionalLayout.AddRule(LayoutRules.AlignParentRight);

                _additionalLayout.LayoutParameters = additionalLayout;
                _additionalLayout.AddView(_additionalActionView);
            }

            return _additionalLayout;
        }

        /// <summary>
        /// Left counterpart of CreateAdditionalView, aligned to the parent's left edge.
        /// </summary>
        private View CreateActionView()
        {
            _actionLayout = new FrameLayout(_context);

            if (_actionIconView != null) { 
                _actionLayout.SetBackgroundResource(Resource.Drawable.navigation_header_button_background);

                if (_actionClickCommand != null)
                {
                    _actionLayout.Click += (sender, args) => { if (_actionClickCommand.CanExecute(null)) { _actionClickCommand.Execute(null); } };
                }

                var layout = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
                layout.AddRule(LayoutRules.AlignParentLeft);

                _actionLayout.LayoutParameters = layout;
                _actionLayout.AddView(_actionIconView);
            }

            return _actionLayout;
        }

        public NavigationLayoutBuilder WithActionClickCommand(ICommand command)
        {
            _actionClickCommand = command;
            return this;
        }

        /// <summary>
        /// Must run after the With calls, since it reads the stored views and commands; Apply comes
        /// last so the strategy has every piece before adding to the root.
        /// </summary>
        public void Build()
        {
            _strategy.SetActionIcon(CreateActionView());
            _strategy.SetAdditional(CreateAdditionalView());
            _strategy.SetActionContent(_actionView);

            _strategy.Apply(_root);
        }

		/// <summary>
		/// The new container is added at the end of the root's children; its position comes from
		/// its AlignParentLeft rule, but it is now drawn above the other children.
		/// </summary>
		public void RebuildLeftButton()
		{
			if(_actionLayout != null)
			{
    			_root.RemoveView(_actionLayout);
			}
			_root.AddView(CreateActionView());
		}

        /// <summary>
        /// Same as RebuildLeftButton, for the right container.
        /// </summary>
        public void RebuildRightButton()
        {
            if (_additionalLayout != null)
            {
                _root.RemoveView(_additionalLayout);
            }
            _root.AddView(CreateAdditionalView());
        }

        #endregion Methods
    }
}
