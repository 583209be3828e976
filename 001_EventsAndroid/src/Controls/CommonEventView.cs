/*
 * Shows one scheduled event in the ScheduledEventView family. It binds a report-time label and an
 * icon glyph to a ScheduledViewModel and paints a side strip in the node's model color.
 * CreateBindings registers the base bindings first and then adds these two. Prerender runs the
 * base step before recoloring. Child views are looked up lazily and cached, so they must already
 * be in the inflated layout before bindings or prerender run.
 */
using System;
using Events.Android.Views;
using Android.Content;
using Android.Util;
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.Domain;
using Events.ViewModels;
using Events.Android;
using Android.Widget;

namespace Events.Android.Controls
{
    public sealed class CommonEventView : ScheduledEventView
    {
        public CommonEventView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CommonEventView(Context context)
            : base(context)
        {
        }

        public CommonEventView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CommonEventView(
            Context context,
            IAttributeSet attrs,
            int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// This view does no offscreen rendering: Render produces no render object and Update
        /// ignores its argument.
        /// </summary>
        public override IRender Render(Cirrious.MvvmCross.ViewModels.MvxViewModel model)
        {
            return null;
        }

        public override void Update(IRender render)
        {
        }

        #region View members

        VerticalTextView _verticalTextView;
        /// <summary>
        /// The lookup is cached once it succeeds; if reportTime is missing from the layout, the
        /// result is null and the lookup is retried on the next read.
        /// </summary>
        VerticalTextView ReportTimeView
        {
            get
            {
                if (_verticalTextView == null)
                {
                    _verticalTextView = FindViewById<VerticalTextView>(Resource.Id.reportTime);
                }
                return _verticalTextView;
            }
        }

        #endregion

        EVIcon _icon;
        EVIcon Icon
        {
            get
            {
                if (_icon == null)
                {
                    _icon = FindViewById<EVIcon>(Resource.Id.event_icon);
                }
                return _icon;
            }
        }

        protected override void CreateBindings()
        {
            base.CreateBindings();

            // The set is typed on ScheduledViewModel, so the data context must expose Time and
            // Icon.
            var set = this.CreateBindingSet<CommonEventView, ScheduledViewModel>();

            set.Bind(ReportTimeView)
             .For(v => v.Text)
             .To(vm => vm.Time);

            set.Bind(this.Icon)
                .For(v => v.Text)
                .To(vm => vm.Icon);

            set.Apply();
        }

        public override void Prerender(Node node)
        {
            base.Prerender(node);

            // The cast requires NativeColorObject to hold an Android Color, or it throws
            // InvalidCastException. Invalidate then redraws the view with the new strip color.
            FindViewById(Resource.Id.left_line).SetBackgroundColor((global::Android.Graphics.Color)node.Model.NativeColorObject);

            Invalidate();
        }
    }

}
