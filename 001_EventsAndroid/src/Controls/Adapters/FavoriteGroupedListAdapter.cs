/*
 * Adapter for the favorites list that flattens the view model's reports into one sequence of day
 * headers, each followed by that day's reports. Rows are told apart by type, report or day
 * section, which picks the layout and feeds the cached header positions exposed through
 * SectionsPositions. Setting the items source rebuilds the sequence and clears that cache.
 */
using Android.Content;
using Android.Views;
using System.Collections;
using System.Collections.Generic;
using Android.Widget;
using System;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.ViewModels;

namespace Events.Android.Controls.Adapters
{
    class FavoriteGroupedListAdapter : MvxAdapter
	{       
		public FavoriteGroupedListAdapter(Context context, IMvxAndroidBindingContext bindingContext, FavoritesListViewModel viewModel)
			: base(context, bindingContext)
		{
			this.viewModel = viewModel;
		}		

		/// <summary>
		/// The passed list is only checked to be a List&lt;FavoriteReportViewModel&gt;; the rows
		/// come from viewModel.DayDates and viewModel.Cells. Any other list, or null, empties the
		/// adapter.
		/// </summary>
		protected override void SetItemsSource(IEnumerable list)
		{
			sectionsPositions = null;
			var reports = list as List<FavoriteReportViewModel>;
			if (reports == null)
			{
				base.SetItemsSource(null);
				return;
			}

			var itemsSource = new List<Object>();
			var dayDates = viewModel.DayDates;
			var reportsByDay = viewModel.Cells;

			// Cells must have at least one group per day. For example, days [d1, d2] and cells
			// [[r1, r2], [r3]] give [d1, r1, r2, d2, r3], with sections at positions 0 and 3.
			for (int i = 0; i < dayDates.Length; i++)
			{
				itemsSource.Add(dayDates[i]);
				itemsSource.AddRange(reportsByDay[i]);
			}

			base.SetItemsSource(itemsSource);
		}

		public List<int> SectionsPositions
		{
			get
			{
				// Computed once and cached until the items source changes.
				if (sectionsPositions == null)
				{
					sectionsPositions = GetSectionsPositions();
				}
				return sectionsPositions;
			}
			private set
			{
				sectionsPositions = value;
			}
		}

		/// <summary>
		/// Scans every row once, collecting the positions whose view type is daySection.
		/// </summary>
		List<int> GetSectionsPositions()
		{
			var result = new List<int>();
			for (var i = 0; i < Count; i++)
			{
				var type = GetItemViewType(i);
				if (type == (int)ViewTypes.daySection)
					result.Add(i);
			}
			return result;
		}

		public enum ViewTypes { report, daySection }

		public override int GetItemViewType(int position)
		{
			var item = GetRawItem(position);
			// Anything other than a report, such as a day date, counts as a section header.
			if (item is FavoriteReportViewModel)
				return (int)ViewTypes.report;
			return (int)ViewTypes.daySection;
		}

		public override int ViewTypeCount
		{
			get
			{
				// Two enum members give two view types, and the values 0 and 1 returned by
				// GetItemViewType stay below this count, as Android requires.
				return Enum.GetNames(typeof(ViewTypes)).Length;
			}
		}

		List<int> sectionsPositions = null;
		FavoritesListViewModel viewModel = null;

		protected override View GetBindableView(View convertView, object dataContext, int templateId)
		{
            // The layout follows the item's type, and the passed templateId is not used.
            var view = base.GetBindableView(convertView, dataContext, dataContext is FavoriteReportViewModel ?
                                            Resource.Layout.item_report_favorite : Resource.Layout.item_favorite_date);        
			
			return view;
		}
    }
}
