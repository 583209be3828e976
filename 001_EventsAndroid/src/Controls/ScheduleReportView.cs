/*
 * Draws one schedule report entry: a vertical time label, a favourite star inside a tappable area,
 * a background that follows the favourite state, and a nested speaker list. Child views are found
 * by resource id on first use and cached in fields, which Dispose releases. CreateBindings ties
 * those children to ScheduledViewModel, and Prerender copies node data (colour, speakers, minutes)
 * into them. Render and Update form a two-step pass: Render collects the speaker list's render
 * result and Update applies it. The speakersRendered flag links Prerender and Update, so the
 * speaker list is re-applied only after its data changes.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.ViewModels;
using Events.Android.Utils.Images;
using Events.Android.ValuesConversion;
using Events.Domain;
using Events.Domain.Entities;
using Events.ViewModels;

namespace Events.Android.Controls
{
	public sealed class ScheduleReportView : ScheduledEventView
	{
		VerticalTextView _verticalTextView;
		ReportItemSpeakerListView _speakerListView;
		CustomImageView _starImageView;
		RelativeLayout _starAreaLayout;
		View _reportItem;
		/// <summary>
		/// Prerender clears this when new speakers arrive, and Update sets it once they are
		/// applied; it starts false, so the first Update always applies the speaker render.
		/// </summary>
		bool speakersRendered;

		///////////////////////////////////////////////////////////
		// Android constructors
		///////////////////////////////////////////////////////////
		public ScheduleReportView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public ScheduleReportView(Context context)
			: base(context)
		{
			Init();
		}

		public ScheduleReportView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Init();
		}

		public ScheduleReportView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Init();
		}

		void Init()
		{
		}

		protected override void CreateBindings()
		{
			base.CreateBindings();

			var set = this.CreateBindingSet<ScheduleReportView, ScheduledViewModel>();

			set.Bind(StarAreaLayout)
				.For("Click")
				.To(vm => vm.ToggleFavoriteCommand);
			// The click above is bound on the area layout rather than on the star, so a tap
			// anywhere in the area toggles the favourite; FavoriteStarConverter turns IsFavorite
			// into the image source.
			set.Bind(StarImageView).For(i => i.Source).To(vm=>vm.IsFavorite).WithConversion(new FavoriteStarConverter(), null);

			set.Bind(ReportTimeView).For(v => v.Text).To(vm => vm.Time);
			// The background comes from the converter registered under the name
			// EventFavoriteBackground, which is looked up by that name.
			set.Bind(ReportItem).For(i => i.Background).To(vm => vm.IsFavorite).WithConversion("EventFavoriteBackground");

			set.Apply();
		}

		public string Title
		{
			get { return TitleView.Text; }
			set { TitleView.Text = value; }
		}

		/// <summary>
		/// Each child accessor searches the tree once and caches the view; if the id is not found,
		/// the field stays null and the next access searches again.
		/// </summary>
		VerticalTextView ReportTimeView
		{
			get
			{
				if (_verticalTextView == null)
					_verticalTextView = FindViewById<VerticalTextView>(Resource.Id.vertical_text_time);
				return _verticalTextView;
			}
		}

		ReportItemSpeakerListView SpeakerListView
		{
			get
			{
				if (_speakerListView == null)
					_speakerListView = FindViewById<ReportItemSpeakerListView>(Resource.Id.speaker_list);
				return _speakerListView;
			}
		}

		CustomImageView StarImageView
		{
			get
			{
				if (_starImageView == null)
				{
					_starImageView = FindViewById<CustomImageView>(Resource.Id.session_favorite_button);
					_starImageView.UseCache = true;
				}
				return _starImageView;
			}
		}

		RelativeLayout StarAreaLayout
		{
			get
			{
				if (_starAreaLayout == null)
					_starAreaLayout = FindViewById<RelativeLayout>(Resource.Id.session_favorite_button_area);
				return _starAreaLayout;
			}
		}

		View ReportItem
		{
			get
			{
				if (_reportItem == null)
					_reportItem = FindViewById(Resource.Id.report_item);
				return _reportItem;
			}
		}

		/// <summary>
		/// Disposes each cached child wrapper that was found and nulls its field, so a later
		/// accessor searches again instead of returning a disposed object; base disposal runs last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_reportItem != null)
				{
					_reportItem.Dispose();
					_reportItem = null;
				}
				if (_starImageView != null)
				{
					_starImageView.Dispose();
					_starImageView = null;
				}
				if (_speakerListView != null)
				{
					_speakerListView.Dispose();
					_speakerListView = null;
				}
				if (_verticalTextView != null)
				{
					_verticalTextView.Dispose();
					_verticalTextView = null;
				}
			}
			base.Dispose(disposing);
		}

	    /// <summary>
	    /// Carries the Render result into Update; Render fills only ChildRender, which holds the
	    /// speaker list's own render result.
	    /// </summary>
	    private sealed class ScheduleReportViewRender : IRender
	    {
	        public IResource Image { get; set; }
	        public string Title { get; set; }
	        public string Time { get; set; }
	        public BitmapDrawable Background { get; set; }
	        public IRender ChildRender { get; set; }
	    }

	    public override IRender Render(MvxViewModel model)
	    {
	        return new ScheduleReportViewRender
	        {
	            ChildRender = SpeakerListView.Render(model)
	        };
	    }

	    public override void Update(IRender render)
		{
			var localRender = render as ScheduleReportViewRender;

            this.Layouted = false;
            this.Layout(Left, Top, Right, Bottom);

            // After a Prerender change the speakers are applied once; later Updates with the same
            // data skip the nested Update and Layout.
            if (!speakersRendered)
			{
			    SpeakerListView.Update(localRender.ChildRender);

			    SpeakerListView.Layout(SpeakerListView.Left, SpeakerListView.Top, SpeakerListView.Right, SpeakerListView.Bottom);
				speakersRendered = true;
			}

			this.Invalidate();
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);
		}
		
		public override void Prerender(Node node)
		{
			base.Prerender(node);
			StarImageView.Invalidate();

			var model = node.Model;
			// The colour is written, and the image invalidated, only when it differs, so repeated
			// nodes of the same colour cause no extra redraw.
			if (ImageView.FrontColor != (Color)model.NativeColorObject)
			{
				ImageView.FrontColor = (Color)model.NativeColorObject;
				ImageView.Invalidate();
			}
			// On a change the list receives a new ContactsListItem projection and the node's
			// minutes, TriggerItemsWasSet is raised, and speakersRendered is cleared so the next
			// Update applies the new speakers.
			if (SpeakerListView.ItemSource != model.Speakers)
			{
				SpeakerListView.ItemSource = model.Speakers.Select(vm=>new ContactsListItem(vm, false));
				SpeakerListView.Minutes = model.Minutes;
				SpeakerListView.TriggerItemsWasSet();
				speakersRendered = false;
			}
			ReportTimeView.Invalidate();
		}
	}
}
