/*
 * Start screen activity for StartScanViewModel that accepts a pin of up to six characters. It
 * shows a progress dialog while the view model opens a conference or launches the camera for
 * scanning. OnViewModelSet binds the view's OpeningStage to the view model's, and the setter swaps
 * dialogs as the stage changes. The pin editor and focus handlers are attached in OnResume and
 * removed in OnPause, and pressing Go runs OpenByPinCommand.
 */
using Android.App;
using Android.OS;
using Com.Lilarcor.Cheeseknife;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Text;
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.Android;
using Events.Android.Utils;
using Events.ViewModels;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Android.Views
{
	[Activity(Theme = "@style/Theme.Bravodor", LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop, 
		ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	internal sealed class StartScanView
		: BaseActivity<StartScanViewModel>
	{
		StartScanViewModel.OpenConferenceStage _openingStage;
		ProgressDialog _progressDialog;

		[InjectView (Resource.Id.PinEditText)]
		private EditText _pinEditText;

		[InjectView (Resource.Id.BackLayout)]
		private FrameLayout _dummyLayout;

		protected override void OnCreate (Bundle bundle)
		{
			// On Lollipop and later the window draws the system bar backgrounds and lays out in
			// the full screen. These flags are set before base.OnCreate runs.
			if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop) {
				Window.AddFlags (WindowManagerFlags.DrawsSystemBarBackgrounds);
				Window.AddFlags (WindowManagerFlags.LayoutInScreen);
			}

			base.OnCreate (bundle);

			this.SetContentView (Resource.Layout.StartScanView);
			Cheeseknife.Inject (this);

			// Moves focus onto the placeholder layout so the pin field does not start focused.
			_dummyLayout.RequestFocus ();

			using (var lengthFilter = new InputFilterLengthFilter (6)) {
				_pinEditText.SetFilters (new IInputFilter[] { lengthFilter });
			}
		}

		protected override void OnDestroy ()
		{
			if (_progressDialog != null) {
				_progressDialog.Dismiss ();
				_progressDialog.Dispose ();
				_progressDialog = null;
			}

			Cheeseknife.Reset (this);

			base.OnDestroy ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			var viewModel = ViewModel;

			if (viewModel != null) {
				// Pushes every view-model property through the bindings again. The OpeningStage
				// setter ignores unchanged values, so this does not recreate a dialog.
				viewModel.RaiseAllPropertiesChanged ();
			}

			_pinEditText.FocusChange += OnPinFocusChanged;
			_pinEditText.EditorAction += OnPinEditorAction;

			// Runs after the handlers are attached, so if the pin field had focus, losing it sets
			// IsEditingPinCode to false on the view model.
			_dummyLayout.RequestFocus ();
		}

		protected override void OnPause ()
		{
			_pinEditText.FocusChange -= OnPinFocusChanged;
			_pinEditText.EditorAction -= OnPinEditorAction;

			base.OnPause ();
		}

		protected override void OnViewModelSet ()
		{
			base.OnViewModelSet ();

			this.CreateBindingSet<StartScanView, StartScanViewModel> ()
				.Bind ().For (view => view.OpeningStage).To (viewModel => viewModel.OpeningStage)
				.Apply ()
			;
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			// Any touch that reaches the activity hides the keyboard and takes focus off the pin
			// field.
			Events.Android.Utils.KeyboardUtils.HideKeyboard (this);

			_dummyLayout.RequestFocus ();

			return base.OnTouchEvent (e);
		}

		/// <summary>
		/// On each change of stage, the setter dismisses and disposes the current dialog first. It
		/// then shows a loading dialog for Opening, a camera-launch dialog for Scanning, and no
		/// dialog for Idle.
		/// </summary>
		public StartScanViewModel.OpenConferenceStage OpeningStage {
			get { return _openingStage; }
			set {
				if (_openingStage != value) {
					if (_progressDialog != null) {
						_progressDialog.Dismiss ();
						_progressDialog.Dispose ();
					}

					switch (value) {
					case StartScanViewModel.OpenConferenceStage.Opening:

						_progressDialog = ProgressDialog.Show (this, null, Strings.ScanQR_Loading);

						break;
					case StartScanViewModel.OpenConferenceStage.Scanning:

						_progressDialog = ProgressDialog.Show (this, null, Strings.ScanQR_cameraLaunchingProgress);

						break;
					case StartScanViewModel.OpenConferenceStage.Idle:

						_progressDialog = null;

						break;
					}
					_openingStage = value;
				}
			}
		}

		/// <summary>
		/// Only the Go action is consumed: it hides the keyboard, moves focus away and runs
		/// OpenByPinCommand with no parameter. Other actions stay unhandled so that default
		/// processing applies.
		/// </summary>
		void OnPinEditorAction (object sender, TextView.EditorActionEventArgs e)
		{
			if (e.ActionId == global::Android.Views.InputMethods.ImeAction.Go) {
				Events.Android.Utils.KeyboardUtils.HideKeyboard (this);
				_dummyLayout.RequestFocus ();

				ViewModel.OpenByPinCommand.Execute (null);
				e.Handled = true;
			} else {
				e.Handled = false;
			}
		}

		void OnPinFocusChanged (object sender, View.FocusChangeEventArgs e)
		{
			ViewModel.IsEditingPinCode = e.HasFocus;
		}

		protected override void Dispose (bool disposing)
		{
			if (this._progressDialog != null) {
				_progressDialog.Dispose ();
				_progressDialog = null;
			}

			base.Dispose (disposing);
		}
	}
}
