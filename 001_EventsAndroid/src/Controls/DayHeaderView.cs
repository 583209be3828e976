/*
 * A ScheduledEventView that shows a day title in a typefaced text view found in its own layout.
 * Every constructor runs Init, including the JNI handle one the runtime uses to recreate the
 * managed wrapper. Setting DayHeaderTitle updates the shown text only for a new, non-blank title,
 * and UpdateTitlePosition moves that text view horizontally.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Android.Controls
{
    public sealed class DayHeaderView : ScheduledEventView
    {
        private const string LTAG = "DayHeaderView";
        private string _dayHeaderTitle;
        private TypefacedTextView _dayHeaderView;

        public DayHeaderView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            this.Init();
        }

        public DayHeaderView(Context context)
            : base(context)
        {
            this.Init();
        }

        public DayHeaderView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            this.Init();
        }

        public DayHeaderView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            this.Init();
        }

        private void Init() {
        }

        public override IRender Render(MvxViewModel model) {
            return null;
        }

        public override void Update(IRender render) {
        }

        /// <summary>
        /// Releases the cached text view wrapper only on explicit disposal, before the base class
        /// disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _dayHeaderView != null)
            {
                _dayHeaderView.Dispose();
                _dayHeaderView = null;
            }
            base.Dispose(disposing);
        }

        public string DayHeaderTitle
        {
            get { return _dayHeaderTitle; }
            set { SetTitle(value); }
        }

        private void SetTitle(string title)
        {
            // Null, empty or whitespace titles are ignored, so the previous title stays on screen
            // rather than being cleared.
            if (string.IsNullOrWhiteSpace(title)) {
                return;
            }

            if (title.Equals(_dayHeaderTitle)) {
                return;
            }

            _dayHeaderTitle = title;

            // The text view is looked up on the first real title and cached, so the search runs
            // once.
            if (_dayHeaderView == null) {
                _dayHeaderView = FindViewById<TypefacedTextView>(Resource.Id.speakerFragTitleTV);
            }

            _dayHeaderView.Text = title;
        }

        /// <summary>
        /// x goes to SetX, which places the view relative to its parent; a title must have been set
        /// first so the text view has been found.
        /// </summary>
        public void UpdateTitlePosition(float x) {
            _dayHeaderView.SetX(x);    
        }
    }
}
