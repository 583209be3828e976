/*
 * An Android view that shows one scheduled track event with its time label, a colored image and a
 * nested speaker list. Prerender copies the node's color and speakers into the child views, and
 * Render builds a render object whose child render comes from the speaker list. Update applies
 * that object and lays the view out again. The speakersRendered flag links Prerender and Update,
 * so the speaker list gets its child render once per new speaker source. Child views are found
 * lazily and cached, and the speaker list is disposed with this view.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using CrossUI.Core.Domain;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Events.Domain;
using Events.Domain.Entities;
using Events.ViewModels;
using Cirrious.MvvmCross.ViewModels;
using Android.Graphics.Drawables;
using Android.Views.Animations;
using Cirrious.CrossCore.Droid.Platform;


namespace Events.Android.Controls
{
    public sealed class TrackEventView : ScheduledEventView
    {
        private TypefacedTextView _textView;
        private ReportItemSpeakerListView _speakerListView;
        /// <summary>
        /// Cleared by Prerender when new speakers are set and set again by Update after the speaker
        /// list is updated.
        /// </summary>
        private bool speakersRendered;

        public TrackEventView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {

        }

        public TrackEventView(Context context)
            : base(context)
        {
        }

        public TrackEventView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {


        }

        public TrackEventView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {

        }

        private TypefacedTextView ReportTimeView
        {
            get
            {
                // The view is looked up on first access and cached; if the lookup finds nothing,
                // the next access searches again.
                if (_textView == null)
                {
                    _textView = FindViewById<TypefacedTextView>(Resource.Id.TrackEventViewTime);
                }
                return _textView;
            }
        }

        public string Title
        {
            get { return TitleView.Text; }
            set
            {
                TitleView.Text = value;
            }
        }

        private ReportItemSpeakerListView SpeakerListView
        {
            get
            {
                if (_speakerListView == null)
                {
                    _speakerListView = FindViewById<ReportItemSpeakerListView>(Resource.Id.ReportBySpeakerSpeakerListView);
                    // The template ids are set only once, when the speaker list is first found.
                    _speakerListView.FullTemplateId = Resource.Layout.ContactListItemLayout;
                    _speakerListView.ShortTemplateId = Resource.Layout.ContactListItemShortLayout;
                }
                return _speakerListView;
            }
        }

        public override IRender Render(MvxViewModel model)
        {
            // Background is left unset here, so Update skips the image transition for render
            // objects built by this method.
            return new TrackReportViewRender()
            {
                ChildRender = SpeakerListView.Render(model)
            };
        }


        public override void Prerender(Node node)
        {
            base.Prerender(node);
            // The color is compared first so that the image is only invalidated when the color
            // really changes.
            if (ImageView.FrontColor != (global::Android.Graphics.Color)node.Model.NativeColorObject)
            {
                ImageView.FrontColor = (global::Android.Graphics.Color)node.Model.NativeColorObject;
                ImageView.Invalidate();
            }

            var model = node.Model;
            if (SpeakerListView.ItemSource != model.Speakers)
            {
                // The query is deferred, so each speaker is wrapped in a ContactsListItem only
                // when the list enumerates it.
                SpeakerListView.ItemSource = from vm in model.Speakers select new ContactsListItem(vm, false);
                SpeakerListView.Minutes = model.Minutes;
                SpeakerListView.TriggerItemsWasSet();
                // Resetting the flag makes the next Update push the child render into the speaker
                // list.
                speakersRendered = false;
            }
            
            Invalidate();
        }

        protected override void CreateBindings()
        {
            base.CreateBindings();
            var set = this.CreateBindingSet<TrackEventView, ScheduledViewModel>();
            set.Bind(ReportTimeView).For(v => v.Text).To(vm => vm.Time);
            set.Apply();
        }


        public override void Update(IRender render)
        {
            // This expects the object built by Render; any other IRender type gives null here.
            var largs = render as TrackReportViewRender;
            if (largs.Background != null)
            {
                ImageView.TransitionTo(largs.Background);
            }
            // Layouted is reset before Layout is called with the view's current bounds.
            Layouted = false;
            Layout(Left, Top, Right, Bottom);

            if (!speakersRendered)
            {
                // The speaker list is updated and laid out at its own bounds only once after each
                // speaker change.
                SpeakerListView.Update(largs.ChildRender);
                SpeakerListView.Layout(SpeakerListView.Left, SpeakerListView.Top, SpeakerListView.Right, SpeakerListView.Bottom);
                speakersRendered = true;
            }

            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The list exists only if the lazy getter created it, and nulling it makes a later
                // access look it up again.
                if (_speakerListView != null)
                {
                    _speakerListView.Dispose();
                    _speakerListView = null;
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// This carries data from Render to Update, and this view reads only Background and
        /// ChildRender from it.
        /// </summary>
        private sealed class TrackReportViewRender : IRender
        {
            public string Title { get; set; }

            public string Time { get; set; }

            public BitmapDrawable Background { get; set; }
            public IRender ChildRender { get; set; }
        }
    }
}
