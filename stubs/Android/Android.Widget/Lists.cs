// Stand-in for Android.Widget's adapters and adapter views (ListView, Spinner, GridView): the view asks its adapter for one child view per item (the launcher reads and taps them).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public interface ISectionIndexer : IJavaObject
    {
        int GetPositionForSection(int sectionIndex);
        int GetSectionForPosition(int position);
        Java.Lang.Object[] GetSections();
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int ViewTypeCount { get { return 1; } }
        public virtual int GetItemViewType(int position) { return 0; }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) { lock (observers) observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) { lock (observers) observers.Remove(observer); }
        public virtual void NotifyDataSetChanged() { foreach (var o in Observers) o.OnChanged(); }
        DataSetObserver[] Observers { get { lock (observers) return observers.ToArray(); } }
    }

    // An adapter view holds one child per item of its adapter: it rebuilds them at the layout pass after the adapter changes.
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        sealed class Observer : DataSetObserver
        {
            readonly AdapterView owner;
            public Observer(AdapterView owner) { this.owner = owner; }
            public override void OnChanged() { owner.DataChanged(); }
        }

        readonly Observer observer;
        internal bool Dirty;
        internal int ItemsScrolled;
        int selected = InvalidPosition;

        protected AdapterView(Context context) : base(context) { observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { observer = new Observer(this); }

        internal IAdapter RawAdapter { get; private set; }
        internal void SetRawAdapter(IAdapter adapter)
        {
            if (RawAdapter != null) RawAdapter.UnregisterDataSetObserver(observer);
            RawAdapter = adapter;
            if (adapter != null) adapter.RegisterDataSetObserver(observer);
            DataChanged();
        }

        internal void DataChanged() { Dirty = true; RequestLayout(); Android.App.AndroidHost.RequestLayout(); }

        public int Count { get { return RawAdapter == null ? 0 : RawAdapter.Count; } }
        /// <summary>
        /// Always 0 in this stub, unlike Android, where it is the first item shown after scrolling.
        /// </summary>
        public int FirstVisiblePosition { get { return 0; } }
        // The last child whose top is above the bottom edge; before the first layout, the last child.
        public int LastVisiblePosition { get { var i = ChildCount - 1; while (Height > 0 && i > 0 && GetChildAt(i).Top >= Height - PaddingBottom) i--; return i; } }
        public int SelectedItemPosition { get { return selected; } }
        public Java.Lang.Object SelectedItem { get { return selected < 0 || RawAdapter == null ? null : RawAdapter.GetItem(selected); } }
        public long GetItemIdAtPosition(int position) { return RawAdapter == null ? InvalidRowId : RawAdapter.GetItemId(position); }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public virtual void SetSelection(int position)
        {
            if (selected == position) return;
            selected = position;
            if (position < 0 || RawAdapter == null || position >= RawAdapter.Count) return;
            var id = RawAdapter.GetItemId(position);
            var view = GetChildAt(position - FirstVisiblePosition);
            if (ItemSelected != null) ItemSelected(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        internal virtual int HeaderCount { get { return 0; } }

        // Rebuilds one child per item, handing each old child back as the convert view of its position and type.
        internal virtual void Populate()
        {
            Dirty = false;
            var old = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
            RemoveAllViewsInLayout();
            if (RawAdapter == null) return;
            var count = RawAdapter.Count;
            // Every item gets a child view, not just those on screen, unlike Android, where a list
            // creates views only for visible rows and recycles the rest.
            for (int i = 0; i < count; i++)
            {
                var convert = i < old.Count && old[i].Parent == null && Equals(old[i].GetTag(ViewTypeKey), RawAdapter.GetItemViewType(i)) ? old[i] : null;
                var child = RawAdapter.GetView(i, convert, this);
                if (child == null) continue;
                child.SetTag(ViewTypeKey, new Java.Lang.Integer(RawAdapter.GetItemViewType(i)));
                if (child.Parent is ViewGroup) ((ViewGroup)child.Parent).RemoveView(child);
                AddViewInLayout(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
                var position = i;
                if (!child.HasClickHandler && !(child is AdapterView))
                    child.SetOnClickListener(new ItemTap(this, position));
            }
        }

        const int ViewTypeKey = 0x7f0fffff;

        // A tap on an item's view is a tap on the item, as an AdapterView turns its children's touches into item clicks.
        sealed class ItemTap : Java.Lang.Object, IOnClickListener
        {
            readonly AdapterView owner;
            readonly int position;
            public ItemTap(AdapterView owner, int position) { this.owner = owner; this.position = position; }
            public void OnClick(View v)
            {
                if (owner.RawAdapter == null || position >= owner.RawAdapter.Count) return;
                owner.PerformItemClick(v, position + owner.HeaderCount, owner.RawAdapter.GetItemId(position));
            }
        }

        // Items are stacked top to bottom, so the list wraps the sum of their heights.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (Dirty) Populate();
            int h = 0, w = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChild(c, widthMeasureSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                h += c.MeasuredHeight;
                w = Math.Max(w, c.MeasuredWidth);
            }
            SetMeasuredDimension(ResolveSize(w + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize(h + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int y = PaddingTop - ScrollY - ItemsScrolled;
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                if (c.Visibility == ViewStates.Gone) continue;
                c.Layout(PaddingLeft, y, PaddingLeft + c.MeasuredWidth, y + c.MeasuredHeight);
                y += c.MeasuredHeight;
            }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public virtual T Adapter { get { return RawAdapter as T; } set { SetRawAdapter(value); } }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// This only selects the position and does not scroll, unlike Android, which animates a
        /// scroll to the item.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) { SetSelection(position); }

        // A drag past the touch slop scrolls the items (the row under the finger gets no tap), as AbsListView moves its
        // children, and then calls OnScrollChanged.
        const int TouchSlop = 24;
        int motionY;
        bool dragging;

        public override bool OnInterceptTouchEvent(MotionEvent ev) { var was = dragging; Track(ev); return was || dragging; }
        public override bool OnTouchEvent(MotionEvent e) { Track(e); return true; }

        void Track(MotionEvent e)
        {
            var y = (int)e.GetY();
            if (e.ActionMasked == MotionEventActions.Down) { motionY = y; dragging = false; }
            else if (e.ActionMasked != MotionEventActions.Move) dragging = false;
            else if (dragging || Math.Abs(y - motionY) > TouchSlop) { dragging = true; ScrollItemsTo(ItemsScrolled + motionY - y); motionY = y; }
        }

        internal void ScrollItemsTo(int y)
        {
            var last = ChildCount == 0 ? null : GetChildAt(ChildCount - 1);
            y = Math.Max(0, Math.Min(y, last == null ? 0 : last.Bottom + ItemsScrolled + PaddingBottom - Height));
            if (y == ItemsScrolled) return;
            ItemsScrolled = y;
            OnLayout(false, Left, Top, Right, Bottom);
            OnScrollChanged(0, 0, 0, 0);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent); }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
    }

    // Header and footer views stand before and after the adapter's items; positions count the headers, as on Android.
    public class ListView : AbsListView
    {
        readonly List<View> headers = new List<View>();
        readonly List<View> footers = new List<View>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public int HeaderViewsCount { get { return headers.Count; } }
        internal override int HeaderCount { get { return headers.Count; } }
        public void AddHeaderView(View v) { headers.Add(v); DataChanged(); }
        /// <summary>
        /// The data and selectable flag are ignored in this stub, unlike Android, which keeps them
        /// for the header's row.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) { AddHeaderView(v); }
        public void AddFooterView(View v) { footers.Add(v); DataChanged(); }
        /// <summary>
        /// The data and selectable flag are ignored here as well, unlike Android.
        /// </summary>
        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) { AddFooterView(v); }
        public void SetSelectionFromTop(int position, int y) { SetSelection(position); var c = GetChildAt(position); ScrollItemsTo(c == null ? 0 : c.Top + ItemsScrolled - PaddingTop - y); }

        internal override void Populate()
        {
            base.Populate();
            var i = 0;
            foreach (var h in headers) { if (h.Parent is ViewGroup) ((ViewGroup)h.Parent).RemoveView(h); AddViewInLayout(h, i++, h.LayoutParameters ?? GenerateDefaultLayoutParams()); }
            foreach (var f in footers) { if (f.Parent is ViewGroup) ((ViewGroup)f.Parent).RemoveView(f); AddViewInLayout(f, -1, f.LayoutParameters ?? GenerateDefaultLayoutParams()); }
        }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override ISpinnerAdapter Adapter
        {
            get { return base.Adapter; }
            set { base.Adapter = value; if (value != null && value.Count > 0 && SelectedItemPosition < 0) SetSelection(0); }
        }
    }

    // A spinner shows its selected item; the launcher picks another by tapping an item (SetSelection).
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override bool PerformItemClick(View view, int position, long id) { SetSelection(position); return true; }
    }
}
