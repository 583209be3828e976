/*
 * Shows one of several component-backed segments, tracking which one is selected. Init turns the
 * Segments list into SegmentItems. InitFromBundle can replace that list with the subcomponents of
 * a component looked up by id. Start then calls PostInit to choose an initial selection. Every
 * selection change stores the selected index in preferences under a key derived from the segments'
 * view model types. That stored index is restored only when the view model is recreated from a pop
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.PlatformBridge;
using Events.Components;
using Events.DataBindings;
using Events.Domain.Entities;

namespace Events.ViewModels
{
	public class SegmentedViewModel : BaseConferenceViewModel
	{
		public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

		private SegmentItemViewModel _segmentItem;

		private readonly IPreferences _preferences;

		private List<IUIComponent> _segments = new List<IUIComponent>();

		private readonly IObservableCollection<SegmentItemViewModel> _items = new SimpleObservableCollection<SegmentItemViewModel>();

		private string KeySelectedItem
		{
			// The type names are sorted, so the key does not depend on segment order. For example,
			// segments with types B and A both give "SegmentedViewModel<A_B>#KeySelectedItem".
			get{ return string.Format ("SegmentedViewModel<{0}>#KeySelectedItem", string.Join ("_", SegmentItems.OrderBy (i => i.ViewModelType.Name).Select (i => i.ViewModelType.Name))); }
		}

		public virtual bool IsPaggingEnabled {
			get { return true; }
		}
		public override string Title {
			get { return (SelectedItem != null) ? SelectedItem.Title : string.Empty; }
		}

		public IObservableCollection<SegmentItemViewModel> SegmentItems {
			get { return _items; }
		}

		public List<IUIComponent> Segments {
			get { return _segments; }
		}

		public SegmentItemViewModel SelectedItem {
			get { return _segmentItem; }
			set {
				SetSelected (value, true);
			}
		}

		/// <summary>
		/// Returns -1 when nothing is selected or the selected item is no longer in SegmentItems.
		/// The setter goes through SelectedItem, so it also notifies and persists.
		/// </summary>
		public int SelectedIndex {
			get {
				int result = -1;
				for (int i = 0; i < SegmentItems.Count; i++) {
					if (SegmentItems [i] == SelectedItem) {
						result = i;
						break;
					}
				}
				return result;
			}
			set { SelectedItem = SegmentItems [value]; }
		}

		public IPreferences Preferences {
			get { return _preferences; }
		}
			
		public SegmentedViewModel (IPreferences preferences)
		{
			_preferences = preferences;
		}

		/// <summary>
		/// A null value is ignored entirely. The index is saved to preferences even when
		/// notifyChanged is false.
		/// </summary>
		public void SetSelected(SegmentItemViewModel value, bool notifyChanged = true)
		{
			if (value != null) {
				_segmentItem = value;
				foreach (var item in SegmentItems)
					item.IsItemSelected = item == _segmentItem;
				int seletedIndex = SegmentItems.IndexOf (_segmentItem);
				if (notifyChanged) {
					RaisePropertyChanged (() => SelectedItem);
					RaisePropertyChanged (() => Title);
					if(SelectedItemChanged != null) SelectedItemChanged (this, new SelectedItemChangedEventArgs(value, seletedIndex, IsCreatedFromPopRequest));
				}
				// The preferences instance is resolved from the container here rather than taken
				// from the constructor argument.
				Mvx.Resolve<IPreferences> ().PutPreference(KeySelectedItem, seletedIndex);
			}
		}

		public override void Start (){
			base.Start ();
			PostInit ();
		}

		public void PostInit(){
			// Runs when there are items but no selection yet, or on any pop-request recreation.
			if ((_items.Any () && _segmentItem == null) || IsCreatedFromPopRequest) {
				int foundSelected = 0;
				int fromPreferences = (int)Mvx.Resolve<IPreferences>().GetPreference (KeySelectedItem, 0);
				// Only a pop request uses the saved index. Otherwise the first item is chosen.
				if(IsCreatedFromPopRequest)
					foundSelected = fromPreferences;

				// An out-of-range saved index falls back to the first item. For example, with 3
				// items and a saved index of 5, item 0 is selected.
				SelectedItem = _items.Count () > foundSelected ? _items [foundSelected] : _items.First ();
				// The SelectedItem setter has just stored the index actually chosen. This line
				// writes the value read earlier back over it.
				Mvx.Resolve<IPreferences>().PutPreference (KeySelectedItem, fromPreferences);
			}
		}

		/// <summary>
		/// Rebuilds SegmentItems from Segments, so calling it twice does not duplicate items.
		/// </summary>
		public virtual void Init(){
			if (Segments != null) {
				SegmentItems.Clear ();
				foreach (var componnet in Segments)
				{
					var segmentViewModel = CreateSegmentItemViewModel(componnet);
					if (SegmentItems.Count == 0)
					{
						// The first item starts selected and is marked as leftmost, before any
						// stored selection is applied.
						segmentViewModel.IsItemSelected = true;
						segmentViewModel.Left = true;
					}
					SegmentItems.Add(segmentViewModel);
				}
			}
		}

		protected override void OnMenuClicked ()
		{
			// Leaving through the menu resets the stored selection, so the next screen built over
			// the same segment types starts at index 0.
			Mvx.Resolve<IPreferences>().PutPreference (KeySelectedItem, 0);
			base.OnMenuClicked ();
		}


		protected override void InitFromBundle(IMvxBundle parameters)
		{
			base.InitFromBundle(parameters);
			if (parameters != null && parameters.Data.ContainsKey("id")) {
				var id = parameters.Data["id"];
				var component = Mvx.Resolve<IComponentResolver>().ComponentWithId(id);
				var segments = component.Subcomponents;
				// The resolved component's subcomponents replace whatever Segments held, and Init
				// rebuilds the items from them.
				_segments = segments;
				Init();
			}
		}
			
		protected virtual SegmentItemViewModel CreateSegmentItemViewModel(IUIComponent component)
		{
			return new SegmentItemViewModel(component, this);
		}


	}

}
