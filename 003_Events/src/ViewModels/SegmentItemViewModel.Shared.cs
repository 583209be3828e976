/*
 * Wraps one UI component as a selectable segment owned by a SegmentedViewModel. Title, icon and
 * view model type come from the component, and a settable BackupString can override the title. A
 * click hands this item to the owner as its SelectedItem, and IsItemSelected together with Left
 * picks one of four background states. The content view model is either the one passed in or a
 * fresh one built through Mvx IoC from the component's type. Saving state stores the component
 * name, and reloading finds that component again among the current conference's UI components
 * before calling Init.
 */
using System;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Components;

namespace Events.ViewModels
{
    public class SegmentItemViewModel : BaseConferenceViewModel
    {
        public const string RequestedByAdditional = "segment_item";
        private const string selectedTitleColor = "#ffffff";
        private const string field_component_name = "component_viewModelType";

        private readonly SegmentedViewModel _segmentedViewModel;

        private IUIComponent _component;

        /// <summary>
        /// Null means the bundle has not been read yet; the getter fills this once.
        /// </summary>
        private bool? _isPaggingEnabled;

        private BaseConferenceViewModel _componentViewModel;
        private string backupString;
        private bool _isItemSelected;

        private bool _left;

        public SegmentItemViewModel(IUIComponent component, SegmentedViewModel segmentedViewModel) : this(component, null, segmentedViewModel)
        {
        }

        #region Cunstructors

        public SegmentItemViewModel(IUIComponent component, BaseConferenceViewModel componentViewModel, SegmentedViewModel segmentedViewModel)
        {
            _component = component;
            _segmentedViewModel = segmentedViewModel;
            _componentViewModel = componentViewModel;
        }

        #endregion Cunstructors

        public string BackupString
        {
            get
            {
                return backupString;
            }
            set
            {
                backupString = value;
                // Title is derived from BackupString, so Title is the property that must be
                // notified.
                RaisePropertyChanged(() => Title);
            }
        }

        public override string Title
        {
            // Only null falls back to the component name; an empty BackupString is shown as is.
            get { return BackupString ?? _component.Name; }
        }

        public virtual bool IsPaggingEnabled
        {
            get
            {
                // Computed on first read and cached, so later changes to the component bundle are
                // not picked up.
                if (!_isPaggingEnabled.HasValue)
                {
                    string value;
                    bool isPaggingEnabled;
                    // A missing bundle or key means paging is on; a present but unparsable value
                    // such as "yes" turns it off, while "True" or "false" parse without regard to
                    // case.
                    if (_component.Bundle != null && _component.Bundle.Data.TryGetValue("pagging_enabled", out value))
                    {
                        if (!bool.TryParse(value, out isPaggingEnabled))
                        {
                            isPaggingEnabled = false;
                        }
                    }
                    else
                    {
                        isPaggingEnabled = true;
                    }
                    _isPaggingEnabled = isPaggingEnabled;
                }
                    return _isPaggingEnabled.Value;
                }

        }

        public string IconName
        {
            get { return _component.SegmentImageName; }
        }

        public Type ViewModelType
        {
            get { return _component.ViewModelType; }
        }

        public bool IsItemSelected
        {
            get
            {
                return _isItemSelected;
            }
            set
            {
                _isItemSelected = value;
                // ItemBackground and TitleColor depend on selection, so they are notified too and
                // bindings refresh together.
                RaisePropertyChanged(() => IsItemSelected);
                RaisePropertyChanged(() => ItemBackground);
                RaisePropertyChanged(() => TitleColor);
            }
        }

        public SegmentStates ItemBackground
        {
            get
            {
                if (IsItemSelected)
                {
                    // For example, selected with Left false gives RightSelected.
                    return _left ? SegmentStates.LeftSelected : SegmentStates.RightSelected;
                }

                return _left ? SegmentStates.Left : SegmentStates.Right;
            }
        }

        public bool Left
        {
            get
            {
                return _left;
            }
            set
            {
                // No change is raised here, so bindings see a new side only when IsItemSelected
                // next notifies ItemBackground.
                _left = value;
            }
        }

        public ICommand SelectSegment
        {
            get
            {
                // A new command wrapping OnClick is built on every read.
                return new MvxCommand(OnClick);
            }
        }

        #region Methods

        public BaseConferenceViewModel CreateItemViewModel()
        {
            if (_componentViewModel != null)
            {
                return _componentViewModel;
            }
            // Without a supplied view model, each call builds a new instance from the component's
            // type; nothing is cached.
            return (BaseConferenceViewModel)Mvx.IocConstruct(ViewModelType);
        }

        #endregion Methods

        #region Handlers

        internal void OnClick()
        {
            // The owner handles selection; this item only hands itself over.
            _segmentedViewModel.SelectedItem = this;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            // A null bundle skips writing the name, but the base save still runs.
            if (bundle != null)
                bundle.Data[field_component_name] = _component.Name;

            base.SaveStateToBundle(bundle);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            if (state != null && state.Data != null && state.Data.ContainsKey(field_component_name))
            {
                var components = Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.UIComponents;
                var componentName = state.Data[field_component_name];
                foreach (var component in components)
                {
                    // The loop does not stop at a match, so the last component with that name
                    // wins; with no match the previous component is kept.
                    if (component.Name.Equals(componentName))
                        _component = component;
                }
                // Runs after _component is replaced, so it sees the restored component.
                Init(state);
            }
        }
        #endregion Handlers
    }
}
