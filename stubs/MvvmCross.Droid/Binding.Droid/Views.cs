// Stand-in for MvvmCross 3's bindable Android views (Cirrious.MvvmCross.Binding.Droid.Views): the adapter making one bound item view per item from its template, list view, spinner and image view.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;


namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public interface IMvxAdapter : ISpinnerAdapter, IListAdapter
    {
        int ItemTemplateId { get; set; }
        int DropDownItemTemplateId { get; set; }
        IEnumerable ItemsSource { get; set; }
        object GetRawItem(int position);
    }

    // Holds a .NET item where Android expects a Java object.
    public class MvxJavaContainer : Java.Lang.Object
    {
        public MvxJavaContainer(object o)
        {
            Object = o;
        }

        public object Object { get; private set; }

        public override string ToString()
        {
            return Object == null ? string.Empty : Object.ToString();
        }
    }

    // One list item: its template inflated into it with bindings to the item as data context.
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
    {
        private readonly IMvxAndroidBindingContext _bindingContext;

        public MvxListItemView(Context context, IMvxLayoutInflater layoutInflater, object dataContext, int templateId)
            : base(context)
        {
            TemplateId = templateId;
            _bindingContext = new MvxAndroidBindingContext(context, layoutInflater, dataContext);
            Content = _bindingContext.BindingInflate(templateId, this);
        }

        public int TemplateId { get; private set; }

        protected View Content { get; private set; }

        public IMvxBindingContext BindingContext
        {
            get { return _bindingContext; }
            set { throw new NotSupportedException("BindingContext is readonly in the list item"); }
        }

        public object DataContext
        {
            get { return _bindingContext.DataContext; }
            set { _bindingContext.DataContext = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _bindingContext.ClearAllBindings();
            base.Dispose(disposing);
        }
    }

    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        private readonly Context _context;
        private readonly IMvxAndroidBindingContext _bindingContext;
        private IEnumerable _itemsSource;
        private INotifyCollectionChanged _subscribed;
        private int _itemTemplateId;

        public MvxAdapter(Context context)
            : this(context, MvxAndroidBindingContextHelpers.Current())
        {
        }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            _context = context;
            _bindingContext = bindingContext;
        }

        protected Context Context
        {
            get { return _context; }
        }

        public int ItemTemplateId
        {
            get { return _itemTemplateId; }
            set
            {
                if (_itemTemplateId == value)
                    return;
                _itemTemplateId = value;
                if (_itemsSource != null)
                    NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The value is stored but never used by this stub: with no GetDropDownView override,
        /// drop-down rows come from BaseAdapter's default, which calls GetView and so uses
        /// ItemTemplateId. MvvmCross's adapter draws drop-down rows from this template.
        /// </summary>
        public int DropDownItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set { SetItemsSource(value); }
        }

        protected virtual void SetItemsSource(IEnumerable list)
        {
            if (ReferenceEquals(_itemsSource, list))
                return;
            if (_subscribed != null)
                _subscribed.CollectionChanged -= OnItemsSourceCollectionChanged;
            _itemsSource = list;
            _subscribed = list as INotifyCollectionChanged;
            if (_subscribed != null)
                _subscribed.CollectionChanged += OnItemsSourceCollectionChanged;
            NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged(e);
        }

        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get
            {
                var collection = _itemsSource as ICollection;
                return collection != null ? collection.Count : _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count();
            }
        }

        public virtual object GetRawItem(int position)
        {
            var list = _itemsSource as IList;
            if (list != null)
                return position >= 0 && position < list.Count ? list[position] : null;
            return _itemsSource == null ? null : _itemsSource.Cast<object>().ElementAtOrDefault(position);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return new MvxJavaContainer(GetRawItem(position));
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent, ItemTemplateId);
        }

        protected virtual View GetView(int position, View convertView, ViewGroup parent, int templateId)
        {
            if (_itemsSource == null)
                return null;
            return GetBindableView(convertView, GetRawItem(position), templateId);
        }

        // Reuses the recycled item view when it has the same template, else makes a new one; no template gives a plain text view.
        protected virtual View GetBindableView(View convertView, object dataContext, int templateId)
        {
            // With no template, this stub builds a bare TextView in code. MvvmCross's adapter
            // inflates Android's simple_list_item_1 layout instead, so rows here lack that
            // layout's padding and text style.
            if (templateId == 0)
            {
                var text = convertView as TextView ?? new TextView(_context);
                text.Text = dataContext == null ? string.Empty : dataContext.ToString();
                return text;
            }
            var itemView = convertView as MvxListItemView;
            if (itemView != null && itemView.TemplateId == templateId)
            {
                itemView.DataContext = dataContext;
                return itemView;
            }
            return CreateBindableView(dataContext, templateId);
        }

        protected virtual View CreateBindableView(object dataContext, int templateId)
        {
            return new MvxListItemView(_context, _bindingContext, dataContext, templateId);
        }
    }

    // An adapter that tells of every change of its items (the whole list replaced, or the collection changed).
    public class MvxAdapterWithChangedEvent : MvxAdapter
    {
        public MvxAdapterWithChangedEvent(Context context)
            : base(context)
        {
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            var handler = DataSetChanged;
            if (handler != null)
                handler(this, e);
        }
    }

    public static class MvxAttributeHelpers
    {
        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs)
        {
            return MvxAndroidBindingContextHelpers.ReadResourceId(attrs, "MvxItemTemplate");
        }

        public static int ReadDropDownListItemTemplateId(Context context, IAttributeSet attrs)
        {
            return MvxAndroidBindingContextHelpers.ReadResourceId(attrs, "MvxDropDownItemTemplate");
        }
    }

    // A ListView over an IMvxAdapter: ItemsSource and the item template (local:MvxItemTemplate) go to the adapter; item clicks run the ItemClick command with the item.
    public class MvxListView : ListView
    {
        private IMvxAdapter _adapter;
        private IEnumerable _pendingItemsSource;
        private int _pendingTemplateId;

        public MvxListView(Context context, IAttributeSet attrs)
            : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs)
        {
            _pendingTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            if (adapter != null)
                Adapter = adapter;
            base.ItemClick += OnItemClick;
        }

        // Setting another adapter hands it the items and template of the one before.
        public new IMvxAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (ReferenceEquals(_adapter, value))
                    return;
                if (value != null)
                {
                    if (value.ItemTemplateId == 0)
                        value.ItemTemplateId = _adapter != null ? _adapter.ItemTemplateId : _pendingTemplateId;
                    var items = _adapter != null ? _adapter.ItemsSource : _pendingItemsSource;
                    if (items != null && value.ItemsSource == null)
                        value.ItemsSource = items;
                }
                _adapter = value;
                base.Adapter = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get { return _adapter != null ? _adapter.ItemsSource : _pendingItemsSource; }
            set
            {
                if (_adapter != null)
                    _adapter.ItemsSource = value;
                else
                    _pendingItemsSource = value;
            }
        }

        public new ICommand ItemClick { get; set; }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ExecuteCommandOnItem(ItemClick, e.Position);
        }

        // The position counts the header views before the adapter's items.
        protected virtual void ExecuteCommandOnItem(ICommand command, int position)
        {
            if (command == null || _adapter == null)
                return;
            var item = _adapter.GetRawItem(position - HeaderViewsCount);
            if (item != null && command.CanExecute(item))
                command.Execute(item);
        }
    }

    // A Spinner over an IMvxAdapter (local:MvxItemTemplate, local:MvxDropDownItemTemplate); a selection calls HandleSelected.
    public class MvxSpinner : Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs)
            : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxSpinner(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs)
        {
            adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            adapter.DropDownItemTemplateId = MvxAttributeHelpers.ReadDropDownListItemTemplateId(context, attrs);
            Adapter = adapter;
            ItemSelected += (sender, e) => HandleSelected(e.Position);
        }

        public new IMvxAdapter Adapter
        {
            get { return base.Adapter as IMvxAdapter; }
            set { base.Adapter = value; }
        }

        public IEnumerable ItemsSource
        {
            get { return Adapter.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return Adapter.ItemTemplateId; }
            set { Adapter.ItemTemplateId = value; }
        }

        public int DropDownItemTemplateId
        {
            get { return Adapter.DropDownItemTemplateId; }
            set { Adapter.DropDownItemTemplateId = value; }
        }

        /// <summary>
        /// The body is empty in this stub, so selecting an item runs nothing. MvvmCross's spinner
        /// passes the selected item to its HandleItemSelected command when that command can
        /// execute.
        /// </summary>
        protected virtual void HandleSelected(int position)
        {
        }
    }

    // An ImageView that shows the image at ImageUrl (downloaded through the image cache), or DefaultImagePath while there is none.
    public class MvxImageView : ImageView
    {
        private IMvxImageHelper<Bitmap> _imageHelper;

        public MvxImageView(Context context)
            : base(context)
        {
        }

        public MvxImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        private IMvxImageHelper<Bitmap> ImageHelper
        {
            get
            {
                if (_imageHelper == null && MvxSafe.TryResolve(out _imageHelper))
                    _imageHelper.ImageChanged += OnImageChanged;
                return _imageHelper;
            }
        }

        public string ImageUrl
        {
            get { return ImageHelper == null ? null : ImageHelper.ImageUrl; }
            set
            {
                if (ImageHelper != null)
                    ImageHelper.ImageUrl = value;
            }
        }

        public string DefaultImagePath
        {
            get { return ImageHelper == null ? null : ImageHelper.DefaultImagePath; }
            set
            {
                if (ImageHelper != null)
                    ImageHelper.DefaultImagePath = value;
            }
        }

        private void OnImageChanged(object sender, MvxValueEventArgs<Bitmap> e)
        {
            SetImageBitmap(e.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _imageHelper != null)
            {
                _imageHelper.ImageChanged -= OnImageChanged;
                _imageHelper.Dispose();
                _imageHelper = null;
            }
            base.Dispose(disposing);
        }
    }
}
