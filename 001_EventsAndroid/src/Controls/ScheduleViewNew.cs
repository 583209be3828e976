/*
 * A ViewGroup that places schedule tiles at the absolute pixel rects of their nodes and only
 * creates tiles that intersect the current Viewport. Setting Adapter clears the children; the
 * first OnLayout afterwards inflates the day headers and fills the viewport, and later Update
 * calls fill again once the viewport has moved far enough. A tile goes from NotLoaded to Intended
 * to Rendered. Its view is added on the UI thread, Render runs in a background task, and the
 * result is posted back and applied. While IsFlingActive is set, new tiles stop at Prerendered and
 * are rendered when the fling ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.App;
using Android.Views;
using Android.Util;
using Events.Data.Domain;
using Events.Services;
using Events.Domain;
using Events.Android.Controls.Adapters;
using Android.Runtime;
using Android.Graphics;
using System.Threading.Tasks;
using Events.Android.Views;
using Events.Utils;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Events.Android.Controls
{
    [Obsolete ("Wrong implementation of android ViewGroup: ScheduleViewNew")]
    public sealed class ScheduleViewNew : ViewGroup
    {
        /// <summary>
        /// These start far from any real viewport so the first Update always passes the 10 pixel
        /// movement check; a viewport at Top 0 is 500 pixels away.
        /// </summary>
        private int _oldY = -500;
        private int _oldX = -500;
        public ScheduleViewNew(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
          
        }

        public ScheduleViewNew(Context context) : base(context)
        {
            Init();
        }

        public ScheduleViewNew(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public ScheduleViewNew(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        public Activity Activity { get; set; }

        public IBindingInflater Infalter {get;set;}

        public void Init()
        {
            HeaderViews = new List<DayHeaderView>();
        }

        public bool IsTouched{get{ return _isTouched;}set{
                if (_isTouched != value)
                {
                    _isTouched = value;
                }
            }}
        public bool IsFlingActive{
            get{
                return _isFlingActive;
            }
            // Dropping the flag renders the tiles that were left Prerendered while the fling ran.
            // Setting the same value again does nothing.
            set{                
                if (value != _isFlingActive)
                {
                    _isFlingActive = value;
                    if (_isFlingActive == false)
                        RenderIncompleteViews();
                }
            }
        }
        private bool _isFlingActive = false;
        private bool _isTouched = false;

        private void RenderIncompleteViews()
        {
            FillView(false, -1, true);
        }

        /// <summary>
        /// An empty view fills and positions every node in the viewport at once. The check below
        /// can then run in the same call, but it only picks up nodes that are still NotLoaded.
        /// </summary>
        public void Update()
        {
            if (ChildCount == 0)
            {
                FillView(true, -1);
                PositionItems();
                RequestLayout();
            }

            {
                // Refills after a move of more than 10 pixels on either axis since the last fill,
                // or whenever Top is negative. Moving from Top 100 to 108 does nothing; moving to
                // 111 fills and stores 111 as the new reference.
                if (Math.Abs(_viewport.Top - _oldY) > 10 || Math.Abs(_viewport.Left- _oldX) > 10 || _viewport.Top < 0)
                {
                    if (ChildCount == 0)
                        return;

                    FillView(false);
                    _oldY = _viewport.Top;
                    _oldX = _viewport.Left;

                }
                        
            }
        }

        public global::Android.Graphics.Rect Viewport { get { return _viewport; } set { _viewport = value; } }
        private global::Android.Graphics.Rect _viewport;

        public List<DayHeader> Headers { get; set; } 
        public List<DayHeaderView> HeaderViews { get; set; }

     
        /// <summary>
        /// Assigning an adapter drops all child views and header views and clears tracksAdded, so
        /// the next OnLayout rebuilds the headers and the first set of tiles. Assigning null just
        /// empties the view.
        /// </summary>
        public ScheduleItemFactory Adapter
        {
        	get {
                return viewFactory;
            }
        	set
        	{
                HeaderViews = new List<DayHeaderView>();
                viewFactory = value;
                if (value == null)
                {
                    RemoveAllViews();
                    return;
                }
                tracksAdded = false;
                RemoveAllViews();
            }
        }
        private ScheduleItemFactory viewFactory;
        
        private bool tracksAdded = false;

        private bool FillView(bool layout = false, int cap = -1, bool onlyPrerendered = false, bool loadAhead = false)
        {
            return FillViewInternal(layout, cap, onlyPrerendered, loadAhead);
        }

        /// <summary>
        /// Queries the factory with the viewport rect and keeps the NotLoaded nodes, or the
        /// Prerendered ones when onlyPrerendered is set. A cap of zero or less means no limit. The
        /// method returns true and requests a layout when at least one node matched; it returns
        /// false when there is no adapter or nothing matched.
        /// </summary>
        private bool FillViewInternal(bool layout, int cap, bool onlyPrerendered, bool loadAhead)
        {
            if (viewFactory == null)
            {
                return false;
            }

            IEnumerable<Node> itemsToFill = viewFactory.ModelsToAddForRectNew(Viewport.ToNodeRect());

            if (onlyPrerendered)
            {
                itemsToFill = itemsToFill.Where(vm => vm.Model.ViewState == ViewState.Prerendered);
            }
            else
            {
                itemsToFill = itemsToFill.Where(vm => vm.Model.ViewState == ViewState.NotLoaded);
            }

            if (cap > 0)
            {
                itemsToFill = itemsToFill.Take(cap);
            }

        

            var beginDate = EVDateTime.Now;
            if (itemsToFill.Any())
            {
                foreach (var node in itemsToFill)
                {

                    // Only new nodes get a view here; Prerendered nodes already own one from a
                    // fill made during a fling.
                    if (node.Model.ViewState == ViewState.NotLoaded)
                    {
                        var eventView = viewFactory.CreateView(node, null, this);
                        node.Model.View = eventView;
                        AddAndMeasureChild(eventView);
                    }

                    if (node.Model.ViewState == ViewState.Rendered)
                    {
                        continue;
                    }

                    if (!IsFlingActive)
                    {
                        // Marking the node Intended before queuing lets the background task and
                        // the posted update detect a rebind or a state change in the meantime, and
                        // skip their work.
                        node.Model.ViewState = ViewState.Intended;

                        _factory.StartNew(() =>
                        {
                            if (IsTouched)
                            {
                                Task.Delay(100);
                            }
                            var eventView = node.Model.View as ScheduledEventView;
                            // The view may have been bound to another node since queuing, so
                            // rendering only goes ahead while the view still belongs to this node
                            // and the node is still Intended.
                            if (eventView.Node == node && node.Model.ViewState == ViewState.Intended)
                            {
                                var render = eventView.Render(node.Model);

                                // Post brings the result back to the UI thread. The same checks
                                // run again before Update because the state can change while the
                                // callback waits in the queue.
                                Post(() =>
                                    {
                                        var viewModel = node.Model;
                                        if (eventView.Node == node && node.Model != null && viewModel.ViewState == ViewState.Intended)
                                        {
                                            eventView.Update(render);
                                            node.Model.ViewState = ViewState.Rendered;
                                        }
                                    });
                            }
                        });
                    }
                    else
                    {
                        // During a fling only the view is created. RenderIncompleteViews picks
                        // these nodes up when IsFlingActive turns false.
                        node.Model.ViewState = ViewState.Prerendered;
                    }
                }

                RequestLayout();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Size comes straight from this view's own layout parameters; the measure specs passed in
        /// by the parent are not used.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(LayoutParameters.Width, LayoutParameters.Height);
        }

        /// <summary>
        /// Headers and Infalter must be set before the first layout with an adapter. Header views
        /// are inflated from Headers once per adapter, guarded by tracksAdded, and then the
        /// viewport is filled. Every pass positions the tiles that are not yet laid out and
        /// redraws.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (viewFactory == null)
            {
                return;
            }

            if (!tracksAdded)
            {
                foreach (var headerVM in Headers)
                {
                    DayHeaderView view = null;
                    using (Infalter.BindingContext())
                    {
                        view = Infalter.Inflate(Resource.Layout.day_header_view) as DayHeaderView;
                    
                    }
                    view.Prerender(new Node(new RectExtension().FromModel(headerVM), null));
                    view.DayHeaderTitle = headerVM.Title;
                    AddAndMeasureChild(view);
                    HeaderViews.Add(view);
                }

                FillView();

                tracksAdded = true;
            }

            PositionItems();

            Invalidate();

         
        }

        /// <summary>
        /// Scheduled tiles get exact layout params from their node rect and are laid out at once at
        /// that rect, then marked Layouted so PositionItems skips them. Other children keep their
        /// own params or fall back to wrap content. AddViewInLayout adds the child without
        /// requesting another layout pass.
        /// </summary>
        private void AddAndMeasureChild(View child)
        {
            var childLayoutParams = child.LayoutParameters;
            var scheduledView = child as ScheduledEventView;

            if (scheduledView != null)
                childLayoutParams = new LayoutParams(scheduledView.Node.Rect.Width(), scheduledView.Node.Rect.Height());
            else 
            if (childLayoutParams == null)
            {
                childLayoutParams = new LayoutParams(
                    global::Android.Views.ViewGroup.LayoutParams.WrapContent, global::Android.Views.ViewGroup.LayoutParams.WrapContent);
            }

            AddViewInLayout(child, -1, childLayoutParams, true);
            // OR-ing the Exactly mode bits into the size asks the child to measure to exactly the
            // width and height of its params.
            child.Measure((int)MeasureSpecMode.Exactly | childLayoutParams.Width,(int)MeasureSpecMode.Exactly | childLayoutParams.Height);

            if (scheduledView != null)
            {
                var top = scheduledView.Node.Rect.Top;
                var width = scheduledView.Node.Rect.Width();
                var height = scheduledView.Node.Rect.Height();
                var left = scheduledView.Node.Rect.Left;
                scheduledView.Layout(left, top, left + width, top + height);
                scheduledView.Layouted = true;
            }

        }

        /// <summary>
        /// Lays out only the scheduled tiles whose Layouted flag is false, at the position and size
        /// of their node rect; Prerender clears that flag.
        /// </summary>
        private void PositionItems()
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var scheduledView = GetChildAt(i) as ScheduledEventView;
                if (scheduledView != null)
                {
                    if (scheduledView.Layouted) continue;
                    
                    var top = scheduledView.Node.Rect.Top;
                    var width = scheduledView.Node.Rect.Width();
                    var height = scheduledView.Node.Rect.Height();
                    var left = scheduledView.Node.Rect.Left;


                    scheduledView.Layout(left, top, left + width, top + height);
                    scheduledView.Layouted = true;

                }
            }
        }

        public void UpdateDayHeadersPosition(float x)
        {
            foreach (var dayHeaderview in HeaderViews)
            {
                dayHeaderview.UpdateTitlePosition(x);
            }
        }

        DateTime layoutTime = EVDateTime.Now;

        private readonly TaskFactory _factory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(1));


    }
}
