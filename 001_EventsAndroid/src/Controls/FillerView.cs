/*
 * Fills a timetable slot with a title and an icon bound to a ScheduledViewModel. On every layout
 * pass it limits the title to the line count that fits inside its padded box and ends any overflow
 * with an ellipsis. It builds its own binding set for TitleView and the icon rather than calling
 * the base CreateBindings.
 */
using System;
using Events.Android.Views;
using Android.Content;
using Android.Util;
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.Domain;
using Events.ViewModels;

namespace Events.Android.Controls
{
    public sealed class FillerView : ScheduledEventView
    {
        public FillerView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FillerView(Context context)
            : base(context)
        {
        }

        public FillerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FillerView(
            Context context,
            IAttributeSet attrs,
            int defStyle) : base(context, attrs, defStyle)
        {
        }


        public override IRender Render(Cirrious.MvvmCross.ViewModels.MvxViewModel model)
        {
            return null;
        }

        public override void Update(IRender render)
        {

        }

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
            // The set is typed on ScheduledEventView, which provides TitleView.
            var set = this.CreateBindingSet<ScheduledEventView, ScheduledViewModel>();

            set.Bind(this.TitleView)
                .For(ed => ed.Text)
                .To(vm => vm.Title);

            set.Bind(this.Icon)
                .For(v => v.Text)
                .To(vm => vm.Icon);

            set.Apply();
        }

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // The inner text box is the view size minus the compound padding horizontally and the
            // extended padding vertically. For example, a 200×100 title with 10 px padding on
            // every side gives 180×80.
            var size = new System.Drawing.Size(
                this.TitleView.Width - this.TitleView.CompoundPaddingLeft - this.TitleView.CompoundPaddingRight,
                this.TitleView.Height - this.TitleView.ExtendedPaddingBottom - this.TitleView.ExtendedPaddingTop);

            // The count returned for this text, paint and box becomes the max line limit. Text
            // beyond that limit is cut with an ellipsis at the end. Both steps repeat on each
            // layout, so resizing updates the limit.
            int lineCount = Utils.TextUtils.GetTextLineCount(this.TitleView.Text,
                            this.TitleView.Paint,
                            size);
            this.TitleView.SetMaxLines(lineCount);

            this.TitleView.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
        }
    }
}
