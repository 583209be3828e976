/*
 * Feeds a bound list that mixes section headers with their event cells and picks one of three row
 * layouts for each item. SetItemsSource builds the flat item list from the view model's Sections
 * and Cells. GetItemViewType and GetBindableView classify each item the same way.
 * SectionsPositions caches the indices of the header rows and is recomputed lazily after each new
 * items source.
 */
using Android.Content;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.ViewModels;
using System.Collections.Generic;

namespace Events.Android.Controls.Adapters {
    internal class WhatsOnListAdapter : MvxAdapter {
        /// <summary>
        /// These values are also the Android view type ids, so they must stay within 0 to
        /// ViewTypeCount-1.
        /// </summary>
        public enum ViewTypes {
            report = 0,
            section = 1,
            commonEvent = 2
        }

        WhatsOnListViewModel viewModel;

        public WhatsOnListAdapter(Context context, IMvxAndroidBindingContext bindingContext, WhatsOnListViewModel viewModel) : base(context, bindingContext) {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// The incoming list only serves as a type check: if it is not a
        /// List&lt;FavoriteReportViewModel&gt;, the adapter is emptied. Otherwise the items come
        /// from viewModel, with Sections[i] followed by all of Cells[i]. For two sections with
        /// cells [[a,b],[c]], the result is [s0,a,b,s1,c].
        /// </summary>
        protected override void SetItemsSource(System.Collections.IEnumerable list) {
            // Drops the cached header positions so that the next read of SectionsPositions
            // recomputes them for the new items.
            SectionsPositions = null;
            var reports = list as List<FavoriteReportViewModel>;
            if (reports == null) {
                base.SetItemsSource(null);
                return;
            }

            var items = new List<object>();
            var sections = viewModel.Sections;
            var cells = viewModel.Cells;
            for (var i = 0; i < sections.Length; i++) {
                items.Add(sections[i]);
                items.AddRange(cells[i]);
            }

            base.SetItemsSource(items);
        }

        List<int> _sectionsPositions;
        public List<int> SectionsPositions {
            get {
                if (_sectionsPositions == null) {
                    _sectionsPositions = GetSectionsPositions();
                }

                return _sectionsPositions;
            }

            private set { _sectionsPositions = value; }
        }

        private List<int> GetSectionsPositions() {
            var locations = new List<int>();

            // Scans every row and keeps the positions of section rows; for [s0,a,b,s1,c] this
            // gives [0,3].
            for (int i = 0; i < Count; i++) {
                int type = GetItemViewType(i);
                if (type == (int)ViewTypes.section)
                    locations.Add(i);
            }

            return locations;
        }

        /// <summary>
        /// Any item that is not a FavoriteReportViewModel counts as a section header.
        /// </summary>
        public override int GetItemViewType(int position) {
            var item = GetRawItem(position);

            if (item is FavoriteReportViewModel) {
                var style = (item as FavoriteReportViewModel).EventEntity.Style;
                if (style == Data.Domain.EventStyle.VirtualEvent) {
                    return (int)ViewTypes.commonEvent;
                }

                return (int)ViewTypes.report;
            }

            return (int)ViewTypes.section;
        }

        /// <summary>
        /// Counts the names in ViewTypes, which gives three.
        /// </summary>
        public override int ViewTypeCount {
            get { return System.Enum.GetNames(typeof(WhatsOnListAdapter.ViewTypes)).Length; }
        }

        /// <summary>
        /// Chooses the layout from the item itself and ignores templateId. It uses the same tests
        /// as GetItemViewType, so a recycled convertView matches its row type.
        /// </summary>
        protected override global::Android.Views.View GetBindableView(global::Android.Views.View convertView, object dataContext, int templateId) {
            int templateResourceId;
            if (dataContext is FavoriteReportViewModel) {
                var style = (dataContext as FavoriteReportViewModel).EventEntity.Style;
                templateResourceId = (style == Data.Domain.EventStyle.VirtualEvent) ? Resource.Layout.commonEvent_cell : Resource.Layout.favoriteReport_ListItem;
            } else {
                templateResourceId = Resource.Layout.whatsOnList_EmptyDayView;
            }

            return base.GetBindableView(convertView, dataContext, templateResourceId);
        }
    }
}
