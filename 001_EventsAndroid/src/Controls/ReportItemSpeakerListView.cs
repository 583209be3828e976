/*
 * Lists up to five speakers for a scheduled item inside a LinearLayout. In full mode it shows
 * vertical rows with photo, name and company; in short mode it shows a horizontal strip of photos.
 * Assigning ItemSource copies the items and rebuilds through OnViewModelSet. In lazy mode that
 * call only sizes the container from Minutes and shows or hides it, and the rows are added later
 * by Update. Otherwise the rows are added right away. Rows are inflated through an MvvmCross
 * binding context that takes its LayoutInflater from this view. Minutes must be assigned before
 * ItemSource, because the height calculation reads it during that assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.Android.Services;
using Events.Android.Utils;
using Events.Android.Views;
using Events.Domain;
using Events.EVResource;
using Events.ViewModels;
using Events.Android;
using Cirrious.MvvmCross.ViewModels;
using Android.Graphics.Drawables;
using Android.Views.Animations;
using Java.Lang;

namespace Events.Android.Controls
{
    [Obsolete("waiting for new implementation")]
    public sealed class ReportItemSpeakerListView : LinearLayout, IOffscreenRenderableView, IMvxLayoutInflater
    {
        private IMvxAndroidBindingContext _bindingContext;
        /// <summary>
        /// Row height is 35 dp converted to pixels once per instance. It is the unit for the
        /// full-mode row height, the square short-mode tile and all fit calculations.
        /// </summary>
        private int _itemHeight = (int)DimensionCalculator.Instance.PixelsFromDP(35);
        private bool _visible = true;
        private List<ContactsListItem> _itemSource = new List<ContactsListItem>();

        public ReportItemSpeakerListView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public ReportItemSpeakerListView(Context context) : base(context)
        {
            Init();
        }

        public ReportItemSpeakerListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // RenderLazy defaults to true when the XML omits it; the other constructors leave it
            // false. Recycle in finally releases the TypedArray even if reading throws.
            var a = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ReportItemSpeakerListView, 0, 0);
            try
            {
                this.RenderLazy = a.GetBoolean(Resource.Styleable.ReportItemSpeakerListView_RenderLazy, true);
            }
            finally
            {
                a.Recycle();
            }

            Init();
        }

        public ReportItemSpeakerListView(
            Context context,
            IAttributeSet attrs,
            int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        private IMvxAndroidBindingContext AndroidBindingContext
        {
            get { return _bindingContext; }
        }

        /// <summary>
        /// Every constructor ends here, so templates and the binding context are ready before any
        /// ItemSource assignment inflates rows.
        /// </summary>
        private void Init()
        {
            this.FullTemplateId = Resource.Layout.reminder_item_signle_speaker_full;
            this.ShortTemplateId = Resource.Layout.reminder_item_single_speaker_short;

            _bindingContext = new MvxAndroidBindingContext(this.Context, this);
        }

        public bool FullMode { get; set; }

        public bool RenderLazy { get; set; }

        /// <summary>
        /// Hiding uses Invisible, which keeps the layout space; the empty non-lazy case in
        /// OnViewModelSet uses Gone, which frees it.
        /// </summary>
        bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        public global::System.Collections.Generic.IEnumerable<ContactsListItem> ItemSource
        {
            get { return _itemSource; }
            // The list is refilled in place, so the getter always returns the same instance; null
            // simply empties it. The view is then rebuilt immediately.
            set
            {
                _itemSource.Clear();

                if (value != null)
                {
                    _itemSource.AddRange(value);
                }
                    
                TriggerItemsWasSet();
            }
        }

        public int Minutes
        {
            get;
            set;
        }

        public int ShortTemplateId { get; set; }

        public int FullTemplateId { get; set; }

        /// <summary>
        /// Full mode gives a full-width row one item high; short mode gives a square tile one item
        /// on each side.
        /// </summary>
        LayoutParams CalculateLayoutParams()
        {
            if (FullMode)
            {
                return new LayoutParams(ViewGroup.LayoutParams.MatchParent, this._itemHeight);
            }
            else
            {
                return new LayoutParams(this._itemHeight, this._itemHeight);
            }
        }

        public void TriggerItemsWasSet()
        {
            OnViewModelSet();
        }

        /// <summary>
        /// Each call starts from short mode with no children, so every rebuild begins from scratch.
        /// </summary>
        void OnViewModelSet()
        {
            FullMode = false;
            DumpViewsToHolderAndRemove();
            if (RenderLazy)
            {
                // Counts how many rows fit the event's timetable height after subtracting 15
                // minutes. For example, Minutes 60, PixelsPerMinute 2 and row height 70 give 45 ×
                // 2 / 70 = 1.28, truncated to 1. Minutes under 15 give a negative count and hide
                // the view.
                var allowedSpeakers = (int)((Minutes - 15f) * NewTimeTableView.PixelsPerMinute / this._itemHeight);

                Visible = allowedSpeakers >= 1;
                if (Visible)
                {
                    // Full mode applies only if every listed speaker (at most five) gets its own
                    // row; otherwise photos sit side by side.
                    FullMode = allowedSpeakers >= this.Speakers.Count;
                }

                Invalidate();

                Orientation = FullMode ? Orientation.Vertical : Orientation.Horizontal;
                SetGravity(FullMode ? GravityFlags.Bottom : GravityFlags.Start);

                // LayoutParameters must already be set by the parent. The height becomes rows ×
                // item height in full mode and one item height otherwise.
                LayoutParameters.Height = (FullMode ? this._itemHeight * this.Speakers.Count : this._itemHeight);
            }
            else
            {
                if (Speakers.Count > 0)
                {
                    Visible = true;
                    // Only a single speaker gets the full row with name and company; two or more
                    // show as a strip of photos.
                    FullMode = (Speakers.Count == 1);

                    Orientation = FullMode ? Orientation.Vertical : Orientation.Horizontal;

                    foreach (var speaker in this.Speakers)
                    {
                        var itemLayout = this.CalculateLayoutParams();
                        var singleSpeakerView = CreateReuseView(CombineName(speaker.FirstName, speaker.LastName),
                                                    speaker.Company, speaker.ThumbnailUrl);
                        // AddViewInLayout adds the child without requesting another layout pass.
                        this.AddViewInLayout(singleSpeakerView, -1, itemLayout);
                    }
                }
                else
                {
                    Visibility = ViewStates.Gone;
                }
            }
        }

        private static string CombineName(string firstName, string lastName)
        {
            return string.Format("{0} {1}", firstName, lastName);
        }

        View CreateReuseView(string speakerName, string speakerCompany, string thumbnailUrl)
        {
            // The template is chosen by the current FullMode and inflated without attaching it to
            // this view. Only full rows get name and company text. Every row gets the photo URL,
            // the avatar resource as default image and the same max size.
            var itemView = AndroidBindingContext.BindingInflate(this.FullMode ? this.FullTemplateId : this.ShortTemplateId, this, false);
            if (FullMode)
            {
                var nameTextView = itemView.FindViewById<TextView>(Resource.Id.speaker_name);
                nameTextView.Text = speakerName;
                var companyName = itemView.FindViewById<TextView>(Resource.Id.speaker_company);
                companyName.Text = speakerCompany;
            }

            var speakerPhotoImageView = itemView.FindViewById<MvxImageView>(Resource.Id.speaker_photo);

            speakerPhotoImageView.ImageUrl = thumbnailUrl;
            speakerPhotoImageView.DefaultImagePath = "res:avatar";

            speakerPhotoImageView.SetMaxWidth(Resources .GetDimensionPixelSize(Resource.Dimension.speaker_list_image_dimension));
            speakerPhotoImageView.SetMaxHeight(Resources.GetDimensionPixelSize(Resource.Dimension.speaker_list_image_dimension));

            return itemView;
        }

        void SetupImage(IResource thumbnail, MvxImageView imageView)
        {
            imageView.ImageUrl = thumbnail.Exists ? thumbnail.Name : "res:avatar";
        }

        /// <summary>
        /// Removes every child view.
        /// </summary>
        public void DumpViewsToHolderAndRemove()
        {
            RemoveViews(0, ChildCount);
        }

        #region IOffscreenRenderableView implementation

        /// <summary>
        /// The model must be a ScheduledViewModel; otherwise the as-cast yields null and reading
        /// Speakers throws NullReferenceException.
        /// </summary>
        public IRender Render(MvxViewModel model)
        {
            var viewModel = model as ScheduledViewModel;

            var render = new SpeakerListRender();

            render.Speakers = viewModel.Speakers;

            return render;
        }

        void StartFadeInAnimation()
        {
            const int ANIMATION_DURATION = 200;

            var anim = new AlphaAnimation(0, 1) { Duration = ANIMATION_DURATION, FillAfter = true } ;

            this.StartAnimation(anim);
        }

        /// <summary>
        /// Takes the first five items and builds a new list on each read.
        /// </summary>
        private List<ContactsListItem> Speakers
        {
            get
            {
                return this.ItemSource.Take(5).ToList();
            }
        }

        /// <summary>
        /// The render argument is not read; rows come from the current ItemSource using the
        /// FullMode left by the last OnViewModelSet. Tag records the row kind: 1 for full, 0 for
        /// short. Measure and Layout at the current bounds place the new rows at once, and the view
        /// then fades in over 200 ms.
        /// </summary>
        public void Update(IRender render)
        {
            Invalidate();

            var allowedSpeakers = (int)((this.Minutes - 15f) * NewTimeTableView.PixelsPerMinute / this._itemHeight);

            Visible = allowedSpeakers >= 1 && this.Speakers.Count > 0;

            if (Visible && this.Speakers.Count > 0)
            {
                foreach (var speaker in Speakers)
                {
                    var itemLayout = this.CalculateLayoutParams();
                    var singleSpeakerView = CreateReuseView(CombineName(speaker.FirstName, speaker.LastName),
                                                speaker.Company, speaker.ThumbnailUrl);
                    singleSpeakerView.Tag = (FullMode) ? 1 : 0;

                    AddView(singleSpeakerView, -1, itemLayout);
                }

                Measure(MeasureSpec.MakeMeasureSpec(Width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(Height, MeasureSpecMode.Exactly));
                Layout(base.Left, base.Top, base.Right, base.Bottom);

                // and start animation
                StartFadeInAnimation();
            }
        }
        #endregion

        #region IMvxLayoutInflater implementation

        /// <summary>
        /// Hands the binding context a LayoutInflater built from this view's context.
        /// </summary>
        LayoutInflater IMvxLayoutInflater.LayoutInflater
        {
            get
            {
                return LayoutInflater.FromContext(base.Context);
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds the speakers that Render collects.
    /// </summary>
    internal class SpeakerListRender : IRender
    {
        public SpeakerListRender()
        {
        }

        public Orientation Orientation { get; set; }

        public global::System.Collections.Generic.IEnumerable<Events.Domain.Entities.ContactEntity> Speakers { get; set; }

    }

}
