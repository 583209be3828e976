/*
 * An abstract RelativeLayout base for schedule tiles. It owns an MvvmCross binding context, binds
 * itself to the model of the Node it is given, and tints its image panel on press and long click.
 * Prerender binds a node, clears the layout flag and the cached colors, and fills in the model's
 * colors. Subclasses supply Render, which the host calls in a background task, and Update, which
 * the host calls on the UI thread with that result.
 */
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Events.Data.Domain;
using Android.Views;
using Android.Graphics;
using System;
using Events.Domain;
using Android.Graphics.Drawables;

namespace Events.Android.Controls
{
    public abstract class ScheduledEventView : RelativeLayout, IOffscreenRenderableView, IMvxBindingContextOwner
    {
        /// <summary>
        /// Set by the touch handlers: moved turns true on Up or Cancel, and both flags reset on
        /// Down.
        /// </summary>
        public bool moved = false;

        public bool longClick = false;

        private bool _statePressed = false;

        public abstract IRender Render(Cirrious.MvvmCross.ViewModels.MvxViewModel model);

        public abstract void Update(IRender render);


        public ScheduledEventView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ScheduledEventView(Context context)
            : base(context)
        {
            Init();
        }

        public ScheduledEventView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public ScheduledEventView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        private IMvxAndroidBindingContext _bindingContext;

        /// <summary>
        /// Returns the context created in Init, and assignments are ignored. Only the constructors
        /// that take a Context call Init, so a view built from a handle has no context.
        /// </summary>
        public new IMvxBindingContext BindingContext
        {
            get { return _bindingContext; }
            set { }
        }

        private bool _disposed = false;

        private Node _node;

        /// <summary>
        /// Setting a node first points the DataContext at its model, so a reused view rebinds to
        /// the new model, while the bindings themselves are created only once per view. A null node
        /// is stored without touching the DataContext.
        /// </summary>
        public Node Node
        {
            get { return _node; }
            set
            {
                if (value != null)
                {
                    OnViewModelSet(value.Model);
                }
                _node = value;
            }
        }

        private bool binded = false;

        private void OnViewModelSet(object model)
        {
            BindingContext.DataContext = model;


            if (!binded && model != null)
            {
                CreateBindings();
                binded = true;
            }
        }

        /// <summary>
        /// Main items bindings (kind of "common" for most views)
        /// </summary>
        protected virtual void CreateBindings()
        {
            var set = this.CreateBindingSet<ScheduledEventView, ScheduledViewModel>();
            set.Bind(TitleView).For(ed => ed.Text).To(vm => vm.Title);
            set.Bind(this).For("Click").To(vm => vm.ShowSelfCommand);
            set.Bind(this).For("LongClick").To(vm => vm.ToggleFavoriteCommand);
            set.Bind(this).For(v => v.RightPadding).To(vm => vm.IsEventLast)
                .WithConversion(new ValuesConversion.EventPaddingConverter(), null);
            set.Apply();
        }


        private void Init()
        {
            if (_bindingContext == null)
            {
                _bindingContext = new MvxAndroidBindingContext(Context, null);
            }
        }

        /// <summary>
        /// Looked up by id and cached once found.
        /// </summary>
        protected TextView TitleView
        {
            get
            {
                if (_titleView == null)
                {
                    _titleView = FindViewById<TextView>(Resource.Id.title_label);
                }
                return _titleView;
            }
        }

        private TextView _titleView;



        /// <summary>
        /// Exposes the right padding as a bindable property; setting it keeps the other three sides
        /// unchanged.
        /// </summary>
        public int RightPadding
        {
            get { return PaddingRight; }
            set { SetPadding(PaddingLeft, PaddingTop, value, PaddingBottom); }
        }

        /// <summary>
        /// Prerender clears this flag, and the host view sets it once the tile has been positioned
        /// at its node rect.
        /// </summary>
        public bool Layouted { get; set; }

        #region Image Drawing

        /// <summary>
        /// The first access finds and configures the image panel and subscribes the touch and long
        /// click handlers. Those handlers are therefore attached once per view, and only after
        /// something reads ImageView.
        /// </summary>
        protected CustomImageView ImageView
        {
            get
            {
                if (_imageView == null)
                {
                    _imageView = FindViewById<CustomImageView>(Resource.Id.image_panel);
                    _imageView.UseCache = true;
                    _imageView.ScaleToParent = false;
                    SetTouchEvents();
                }
                return _imageView;
            }
        }

        private void OutOfTime()
        {
            if (!moved && ImageView.FrontColor != Color.Transparent)
            {
                ImageView.FrontColor = Color.Transparent;
            }

            ImageView.Invalidate();

            moved = false;
        }

        CustomImageView _imageView;

        #endregion


        /// <summary>
        /// Runs its body once. With disposing true it releases the cached child wrappers and
        /// unsubscribes the touch handlers; the base dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_imageView != null)
                    {
                        _imageView.Dispose();
                        _imageView = null;
                    }
                    if (_titleView != null)
                    {
                        _titleView.Dispose();
                        _titleView = null;
                    }
                    Touch -= OnTouch;
                    LongClick -= OnLongClick;
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }




        #region Touch
        /// <summary>
        /// Down resets the flags for a new gesture, and Up and Cancel set moved and redraw the
        /// image panel. The event is then passed to OnTouchEvent so the view's own press and click
        /// handling still runs.
        /// </summary>
        private void OnTouch(object sender, TouchEventArgs e)
        {
            var model = Node.Model;

            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                {
                    moved = false;
                    longClick = false;
                    break;
                }
                case MotionEventActions.Up:
                {
                    ImageView.Invalidate();

                    moved = true;
                    break;
                }
                case MotionEventActions.Cancel:
                {
                    moved = true;
                    ImageView.Invalidate();
                    break;
                }
            }


            OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Handles only changes in pressed state. Filler tiles are not tinted on press and return
        /// to transparent on release. Colors are read once per bound node and then reused.
        /// </summary>
        protected override void DrawableStateChanged()
        {
            base.DrawableStateChanged();

            if (Node != null)
            {
                var model = Node.Model;
                if (this.Pressed)
                {
                    if (!_statePressed)
                    {
                        // default(Color) marks a color that has not been read yet. Prerender
                        // resets both colors, so the first press after a rebind reads them from
                        // the model again.
                        if (_highlightedColor == default(Color))
                        {
                            _highlightedColor = (Color)model.HighlightedColor;
                        }
                        if (ImageView.FrontColor != _highlightedColor && model.Type != EventStyle.Filler)
                        {
                            ImageView.FrontColor = _highlightedColor;
                        }
                        _statePressed = true;
                    }
                }
                else if (_statePressed)
                {
                    if (_defaultColor == default(Color))
                    {
                        _defaultColor = (Color)model.NativeColorObject;
                    }
                    if (ImageView.FrontColor != _defaultColor)
                    {
                        if (model.Type == EventStyle.Filler)
                        {
                            ImageView.FrontColor = Color.Transparent;
                        }
                        else
                        {
                            ImageView.FrontColor = _defaultColor;
                        }
                    }
                    _statePressed = false;
                }
            }
        }

        private Color _defaultColor, _highlightedColor;


        /// <summary>
        /// Puts the resting color back on the image panel, or transparent for filler tiles, and
        /// redraws, so the press highlight is removed when the long click fires.
        /// </summary>
        private void OnLongClick(object sender, LongClickEventArgs e)
        {
            longClick = true;

            var model = Node.Model;
            if (ImageView.FrontColor != (Color)model.NativeColorObject)
            {
                if (model.Type == EventStyle.Filler)
                {
                    ImageView.FrontColor = Color.Transparent;
                }
                else
                {
                    ImageView.FrontColor = (Color)model.NativeColorObject;
                }
            }

            ImageView.Invalidate();
        }


        private void SetTouchEvents()
        {
            Touch += OnTouch;
            LongClick += OnLongClick;
        }

        #endregion


        /// <summary>
        /// Rebinds this view to node and clears Layouted so the host places it again. When the
        /// model lacks either color, both are parsed from its Color string; the highlight gets a
        /// lower alpha except on track models, where it equals the native color.
        /// </summary>
        public virtual void Prerender(Node node)
        {
            var model = node.Model;
            Layouted = false;

            Node = node;
            _defaultColor = default(Color);
            _highlightedColor = default(Color);

            if (model != null)
            {
                if (model.NativeColorObject == null || model.HighlightedColor == null)
                {
                    Color color = Color.ParseColor(model.Color);

                    if (!(node.Model is NewTrackViewModel))
                    {
                        color.A = 153; //60%, cause 255*0,6=153
                    }


                    model.HighlightedColor = color;
                    // The native color is parsed again instead of taken from the adjusted value,
                    // so it keeps the alpha from the string.
                    model.NativeColorObject = Color.ParseColor(model.Color);
                }
            }
        }
    }
}
