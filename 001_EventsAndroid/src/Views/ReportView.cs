/*
 * Fragment screen for one timetable item that drives two buttons: a rating button that opens a
 * rate dialog and submits the chosen value through the rating service, and a questions button
 * whose look follows the view model's question count. OnCreate builds the Handler that the view
 * updates are posted through, so async rating lookups and property-change callbacks touch views on
 * the thread that created the fragment. While resumed, the fragment listens to the view model's
 * PropertyChanged, and OnPause detaches it. After a rating is submitted, the rating button is
 * redrawn from the service again.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.ViewModels;

using Events.Android.Utils;
using Events.Logging;
using Events.ViewModels;
using Events.Utils;
using Events.Services;

namespace Events.Android.Views
{
    internal sealed class ReportView : BaseFragmentView<TimeTableItemViewModel>
	{
		private readonly ILogger _logger = LoggerFactory.Create<ReportView>();
		/// <summary>
		/// Resolved from the MvvmCross container when the fragment is constructed, so the service
		/// must be registered before then.
		/// </summary>
		private readonly IRatingService _ratingService = Cirrious.CrossCore.Mvx.Resolve<IRatingService>();
        /// <summary>
        /// Created in OnCreate, which the fragment lifecycle runs before OnResume, and used to
        /// queue view changes onto the thread that created it.
        /// </summary>
        private Handler _handler;

        public ReportView()
        {
        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.ReportView, null, false);
			Button rateButton = view.FindViewById<Button> (Resource.Id.importantRatingBtn);
			rateButton.Click += (s, e) => 
			{
				ShowRatingView ();
			};
            return view;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _handler = new Handler();
        }

		/// <summary>
		/// Events that have not started yet are refused with a toast. Otherwise the user's earlier
		/// rating is fetched before the dialog opens, so the dialog can be prefilled and retitled.
		/// Both dialog events are subscribed on every call, so each new dialog gets its own
		/// handlers.
		/// </summary>
		private async void ShowRatingView ()
		{
            // Both sides are UTC, and a start time equal to now counts as started.
            if (ViewModel.RealStartTimeUtc > EVDateTime.UtcNow)
            {
                Toast.MakeText(Application.Context, Strings.Rate_after_started, ToastLength.Long).Show();
                return;
            }

			var ratingNullable = await _ratingService.GetUserRatingAsync (ViewModel.Id);
			var dialog = RateDialog.CreateAndShowDialog (Activity, this);
			dialog.Closed += OnRateDialogClosed;
			dialog.RateButtonClicked += OnRateDialogButtonClick;
			dialog.SetTitle (Strings.Rate_dialog_unrated_title);

			// With no earlier rating the dialog keeps the unrated title and its own default
			// rating.
			if (ratingNullable.HasValue) {

				var rating = ratingNullable.Value;
				dialog.SetRating (rating);
				dialog.SetTitle (Strings.Rate_dialog_rated_title);
			}

			dialog.ExtendTouchAreasForButtons ();
		}

	    /// <summary>
	    /// Detaches only the Closed handler, then disposes the dialog instance that raised the
	    /// event.
	    /// </summary>
	    private void OnRateDialogClosed(object sender, EventArgs e)
	    {
			_logger.Debug ("OnRateDialogClosed");
            var dialog = sender as RateDialog;
			dialog.Closed -= OnRateDialogClosed;
			dialog.Dispose ();
		}

		/// <summary>
		/// Submits the chosen value and then redraws the rating button. ConfigureAwait(false) lets
		/// the continuations run off the UI thread, which is why CheckRateButtonStateAsync applies
		/// its changes through _handler. Failures are logged as warnings and swallowed, since an
		/// exception escaping an async void method has no caller to reach.
		/// </summary>
		private async void OnRateDialogButtonClick(object sender, RateDialog.RateButtonClickedEventArgs e)
	    {
			_logger.Debug ($"OnRateDialogButtonClick: val={e.RatingValue}");
			try
			{
				await _ratingService.SubmitRatingAsync (ViewModel.Id, e.RatingValue).ConfigureAwait (continueOnCapturedContext: false);
				await CheckRateButtonStateAsync ().ConfigureAwait (continueOnCapturedContext: false);
			}
			catch (Exception ex)
			{
				_logger.Warning ("OnRateDialogButtonClick: {0}", ex);
			}
		}
		
	    /// <summary>
	    /// Each resume subscribes to PropertyChanged and each pause unsubscribes, so one
	    /// subscription exists while the screen is visible. The question count is reloaded and the
	    /// rating button refreshed without waiting for the returned task.
	    /// </summary>
	    public override void OnResume()
		{
			base.OnResume ();
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;

			ViewModel.ReloadQuestionsCount ();
			CheckRateButtonStateAsync ();

            // Workaround for small clickable area of the buttons
            _handler.Post(() =>
            {
                // The posted work runs after this lifecycle call returns, and by then the
                // fragment's view may already be gone.
                if (View != null)
                {
                    var btnQ = View.FindViewById<Button>(Resource.Id.qaBtn);
                    var btnR = View.FindViewById<Button>(Resource.Id.importantRatingBtn);

                    var pQ = (View)btnQ.Parent;
                    var pR = (View)btnR.Parent;

                    var bRectQ = new Rect();
                    btnQ.GetHitRect(bRectQ);
                    // Grows the hit rectangle by 80 pixels on each side in the parent's
                    // coordinates, e.g. a button spanning 100..300 horizontally becomes touchable
                    // across 20..380.
                    bRectQ.Bottom += 80; bRectQ.Right += 80; bRectQ.Left -= 80; bRectQ.Top -= 80;

                    var bRectR = new Rect();
                    btnR.GetHitRect(bRectR);
                    bRectR.Bottom += 80; bRectR.Right += 80; bRectR.Left -= 80; bRectR.Top -= 80;

                    var tdQ = new TouchDelegate(bRectQ, btnQ);
                    var tdR = new TouchDelegate(bRectR, btnR);

                    // A view holds only one TouchDelegate, so each assignment replaces any
                    // delegate already set on that parent.
                    pQ.TouchDelegate = tdQ;
                    pR.TouchDelegate = tdR;
                }
            });
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Reacts only to QuestionsCount changes; the sender is the view model this fragment
        /// subscribed to.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
	        if (!e.PropertyName.Equals (nameof(ViewModel.QuestionsCount)))
	            return;

	        var tvm = sender as TimeTableItemViewModel;
	        int count = tvm.QuestionsCount;

	        SetQuestionsCount(count);
		}

		/// <summary>
		/// Picks background, alpha and text first, then applies them in one post. Defaults are the
		/// unrated background, full opacity and no text. Before the start time the button is dimmed
		/// to half opacity. After it, a present rating switches to the rated background and is
		/// shown with one decimal in the current culture, e.g. 4 becomes "4.0". With no view or
		/// view model only a warning is logged.
		/// </summary>
		private async Task CheckRateButtonStateAsync()
		{
			_logger.Debug ("CheckRateButtonStateAsync");
			var btnResourceId = Resource.Drawable.rating_action_card_button_background;
			var btnAlpha = 1f;
			var btnText = default(string);

			if (View != null && ViewModel != null)
			{
                if (ViewModel.RealStartTimeUtc > EVDateTime.UtcNow)
                {
                    btnAlpha = 0.5f;
                }
                else
                {
                    // The user's own rating is requested only when the total rating is null.
                    var rating = await _ratingService.GetTotalRatingAsync(ViewModel.Id) 
                        ?? await _ratingService.GetUserRatingAsync(ViewModel.Id);

                    if (rating.HasValue)
                    {
                        btnResourceId = Resource.Drawable.rating_action_card_rated_background;
                        btnText = rating.HasValue ? rating.Value.ToString("0.0") : "0";
                    }
                }
			}
            else
            {
				_logger.Warning ("CheckRateButtonStateAsync: View={0}, ViewModel={1}", View, ViewModel);
				return;
			}

            _handler.Post(() =>
            {
                // View is read again inside the post because the view may have been destroyed
                // while the service calls were pending.
                var btn = View?.FindViewById<Button>(Resource.Id.importantRatingBtn);
                if (btn != null)
                {
                    btn.SetBackgroundResource(btnResourceId);
                    btn.Alpha = btnAlpha;
                    btn.SetText(btnText, TextView.BufferType.Normal);
                }
            });
		}

	    /// <summary>
	    /// Counts of zero or less use the plain background and leave the text as it is. Positive
	    /// counts switch the background and show the number capped at two digits: 5 shows "5", 98
	    /// shows "98", 99 or more shows "99+".
	    /// </summary>
	    private void SetQuestionsCount(int count)
        {
            int resourceId = count > 0 
                ? Resource.Drawable.qa_question_card_button_with_messages_background 
                : Resource.Drawable.qa_question_card_button_background;

            string btnText = count > 0 
                ? count < 99 ? count.ToString() : "99+" 
                : null;

            _handler.Post(() =>
            {
                var btn = View?.FindViewById<Button>(Resource.Id.qaBtn);
                if (btn != null)
                {
                    btn.SetBackgroundResource(resourceId);
                    if (btnText != null)
                    {
                        btn.SetText(btnText, TextView.BufferType.Normal);
                    }
                }
            });
        }
	}
}
