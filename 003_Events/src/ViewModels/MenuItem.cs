/*
 * Wraps a UI component as a side-menu entry with selection and touch state, and navigates to the
 * component's view model when clicked. Selecting raises change notifications and reports
 * activation or deactivation to analytics. OnClick selects the item, then shows the view model
 * with the component's bundle marked as coming from the menu.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Analytics;
using Events.Components;
using Events.Utils;

using System.Linq.Expressions;

namespace Events.ViewModels
{
    internal class MenuItem : MvxNavigatingObject, IMenuItem
    {
        public const string SelectedDot = "sidebar_selected_dot2x";

		private bool _isItemSelected;

        public MenuItem(IUIComponent component)
        {
            Component = component;
        }

        public IUIComponent Component { get; private set; }
		/// <summary>
		/// Derived from the component's type name, so two components of the same type get the same
		/// Id.
		/// </summary>
		public int Id { get { return Component.GetType().FullName.GetHashCode(); } }
        public string Name { get { return Component.Name; } }

		/// <summary>
		/// Full opacity while touched or selected, and 0.75 otherwise.
		/// </summary>
		public double Alpha { get { return IsItemTouched || IsItemSelected ? 1.0 : 0.75; } }
        public string Icon { get { return Component.Icon; } }

        public bool IsItemSelected 
		{ 
			get{ return _isItemSelected; }
			set { 
				// Returning early on an unchanged value keeps analytics from logging repeated
				// activations or deactivations.
				if (_isItemSelected == value)
					return;
				
				_isItemSelected = value;	
				RaisePropertyChanged(()=> IsItemSelected);
				RaisePropertyChanged(()=> Alpha);
				RaisePropertyChanged(()=> Icon);

				var service = Mvx.Resolve<IAnalyticsService>();
				if (_isItemSelected)
				{
					service.TrackMenuItemBecomeActive(Name);
				}
				else
				{
					service.TrackMenuItemBecomeInactive(Name);
				}
			}
		}

        /// <summary>
        /// First character of the resolved icon string, or '\0' when that string is empty.
        /// </summary>
        public char IconId { get { return IconResolver.Instance.GetIcon(Component.Icon, false).ToCharArray().FirstOrDefault(); } }

	    public bool IsItemTouched { get; set; }

        private static readonly MenuItemAppearance _defaultAppearance = new MenuItemAppearance();
        #region Appearance

        public MenuItemAppearance Appearance { get { return _defaultAppearance; } }

        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new command instance.
        /// </summary>
        public ICommand MenuButtonClick { get { return new MvxCommand(OnClick); } }
		public ICommand MenuButtonTouch { get { return new MvxCommand(OnTouch); } }
		public ICommand MenuButtonUntouch { get { return new MvxCommand(OnUntouch); } }

		public void OnTouch()
		{
			IsItemTouched = true;
		}

		public void OnUntouch()
		{
			IsItemTouched = false;
		}

        internal void OnClick()
        {
            IsItemSelected = true;            
            var source = new MvxRequestedBy(MvxRequestedByType.UserAction, "menu_item");
	        var parameters = Mvx.Resolve<IViewModelPresentationContract>().PresentationBundleForComponent(Component);
            // When the component has its own bundle, the flag is written into it and stays set for
            // later clicks.
            var presentationBundle = Component.Bundle ?? new MvxBundle();
	        presentationBundle.Data["FLAG_MENU_ITEM"] = Boolean.TrueString;
            base.ShowViewModel(Component.ViewModelType, presentationBundle, parameters, source);
        }

        #endregion
    }
}
