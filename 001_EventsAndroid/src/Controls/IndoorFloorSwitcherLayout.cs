/*
 * Shows a list of floor labels as a stack of tappable items and reports which one was tapped.
 * Callers edit the list with AddItem, AddItems or ClearItems and then call
 * NotifyCollectionChanged, which queues a rebuild; the shown children change only when that runs.
 * Each child is a FrameLayout holding a centred TextView and tagged with its index, which the
 * click handler reads back to raise ItemClicked. SetSelectedAt restyles the children, giving the
 * first and last header and footer drawables and the middle ones plain colours.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Events.Android.Extensions;
using JavaObject = Java.Lang.Object;

namespace Events.Android.Controls
{
    public class IndoorFloorSwitcherLayout : LinearLayout
    {
        /// <summary>
        /// Labels in display order; edits take effect here at once but reach the screen only after
        /// a rebuild.
        /// </summary>
        private readonly List<string> _items = new List<string>();

        public IndoorFloorSwitcherLayout(Context context)
            : base(context)
        {
        }

        public IndoorFloorSwitcherLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public IndoorFloorSwitcherLayout(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public IReadOnlyList<string> Items
        {
            // A read-only wrapper over the live list, so later edits show through it.
            get { return _items.AsReadOnly(); }
        }

        public int ItemsCount
        {
            get { return _items.Count; }
        }

        public void ClearItems()
        {
            _items.Clear();
        }

        public void AddItem(string item)
        {
            _items.Add(item);
        }

        public void AddItems(IEnumerable<string> items)
        {
            _items.AddRange(items);
        }

        public void NotifyCollectionChanged()
        {
            // Post queues the rebuild on the view's UI thread message queue, so several edits made
            // before it runs produce one rebuild.
            Post(ReconstructView);
        }

        private void ReconstructView()
        {
            // Goes through the overridden RemoveAllViews, so the old children and their index tags
            // are disposed before new ones are made.
            this.RemoveAllViews();

            for (var i = 0; i < _items.Count; i++) {
                var item = new FrameLayout(Context) {
                    LayoutParameters = new LinearLayout.LayoutParams(Dimensions.ChildWidth, Dimensions.ChildHeight)
                };

                var tv = new TextView(Context) {
                    LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent)
                };
                tv.SetText(_items[i], TextView.BufferType.Normal);
                tv.SetFont("Roboto-Regular");
                tv.Gravity = GravityFlags.Center;

                item.AddView(tv);
                this.AddView(item);

                // Tag holds a Java object, so the index is boxed as a Java Integer; the third
                // label's item gets tag 2.
                item.Tag = new Java.Lang.Integer(i);
                item.Click += OnItemClick;
            }
        }

        public event EventHandler<FloorChangedEventArgs> ItemClicked;

        private void OnItemClick(object sender, EventArgs e)
        {
            var v = (View)sender;
            var index = (Java.Lang.Integer)v.Tag;

            // With no subscribers the tap is dropped.
            if (this.ItemClicked == null) {
                return;
            }

            ItemClicked(this, new FloorChangedEventArgs(index.IntValue()));
        }

        public override void RemoveAllViews()
        {
            // Disposes each child's wrapper and its tag before the base method detaches them all.
            for (int i = 0; i < this.ChildCount; i++) {
                var child = this.GetChildAt(i);
                if (child.Tag != null) {
                    child.Tag.Dispose();
                }
                child.Dispose();
            }
            base.RemoveAllViews();
        }

        public void SetSelectedAt(int index)
        {
            if (index < 0 || index > this.ChildCount) {
                throw new ArgumentOutOfRangeException("index", index, string.Format("Items count: {0}", this.ChildCount));
            }

            for (int i = 0; i < this.ChildCount; i++) {
                var parent = (ViewGroup)this.GetChildAt(i);
                var child = (TextView)parent.GetChildAt(0);
                // With three children and index 1, child 0 gets the normal header drawable, child
                // 2 the normal footer drawable, and child 1 the pressed background and font
                // colours; a single child takes the header branch.
                if (i == 0) {
                    child.SetBackgroundResource(i == index? Resource.Drawable.floorswitchingheaderactive : Resource.Drawable.floorswitchingheadernormal);
                }
                else if (i == this.ChildCount - 1) {
                    child.SetBackgroundResource(i == index? Resource.Drawable.floorswitchingfooteractive : Resource.Drawable.floorswitchingfooternormal);
                }
                else {
                    child.SetBackgroundColor(i == index? Colors.PressedBackgroundColor : Colors.NoramlBackgroundColor);
                }
                child.SetTextColor(i == index ? Colors.PressedFontColor : Colors.NormalFontColor);
            }
        }

        public class FloorChangedEventArgs : EventArgs
        {
            public FloorChangedEventArgs(int index)
            {
                Index = index;
            }

            public int Index { get; private set; }
        }

        private static class Dimensions
        {
            /// <summary>
            /// Read once from the application resources on first use of Dimensions; GetDimension
            /// returns pixels, truncated here to int.
            /// </summary>
            public static readonly int ChildHeight = (int)Application.Context.Resources.GetDimension(Resource.Dimension.floor_item_height);
            public static readonly int ChildWidth = (int)Application.Context.Resources.GetDimension(Resource.Dimension.floor_item_width);
        }

        private static class Colors
        {
            public static readonly Color NoramlBackgroundColor = Color.White;
            /// <summary>
            /// Arguments are red, green, blue, alpha, so this is black at alpha 137 of 255.
            /// </summary>
            public static readonly Color NormalFontColor = new Color(0, 0, 0, 137);
            public static readonly Color PressedBackgroundColor = new Color(0, 0, 0, 25);
            public static readonly Color PressedFontColor = new Color(0, 0, 0, 221);
        }
    }
}
