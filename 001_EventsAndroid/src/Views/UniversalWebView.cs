/*
 * Hosts a web page inside an Android fragment and connects it to native code. It sets up a WebView
 * with a page client, a chrome client and a JavaScript bridge, loads a local or resource page, and
 * can swap in fetched HTML after the first load. A small state machine tracks load failures and
 * retries: the clients report finish or failure, each report is mapped through a transition table,
 * and the state setter shows or hides the error placeholder. Lifecycle methods attach and detach
 * event handlers in pairs, and disposal releases the WebView, its clients and the progress bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Events.Android.Controls;
using Events.Android.UniversalComponent;
using Events.Components.Impl;
using Events.Logging;
using Events.ViewModels;
using Cirrious.CrossCore;
using System.Collections.ObjectModel;
using Events.PlatformBridge;
using Cirrious.MvvmCross.ViewModels;
using Events.Navigation;
using Cirrious.CrossCore.Droid.Platform;

namespace Events.Android.Views
{
    [Register("events.android.views.UniversalWebView")]
    internal class UniversalWebView : BaseFragmentView<UniversalWebViewModel>, IBackHandler
    {
        #region States

        /// <summary>
        /// Load states. Undefined is the default before OnStart sets Finished, and the CurrentState
        /// setter never stores it.
        /// </summary>
        enum State
        {
            Undefined,

            Error,

            Retrying,

            Cancelled,

            Finished,
        }

        /// <summary>
        /// Events reported to the state machine by the web client, the failure dialog and the
        /// cancel path.
        /// </summary>
        enum TransitionAction
        {
            Finish,

            Fail,

            Retry,

            Cancel,
        }

        private State _currentState;

        /// <summary>
        /// Setter side effects depend on the old value, so the checks run before the assignment:
        /// entering Error shows the placeholder, and only a Retrying to Finished change hides it.
        /// </summary>
        private State CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                _logger.Debug("CurrentState new value: {0}", value);

                // Ignoring Undefined means the state can never be reset to its initial value.
                if (value == State.Undefined)
                {
                    return;
                }

                // Repeated Finish reports while already Finished change nothing and skip the view
                // updates.
                if (_currentState == value)
                {
                    return;
                }

                if (value == State.Error)
                {
                    ShowError();
                }

                if (_currentState == State.Retrying && value == State.Finished)
                {
                    HideError();
                }

                _currentState = value;
            }
        }

        /// <summary>
        /// Transition table keyed by (current state, action). Pairs missing here fall back to
        /// Finished in NextState. For example, Error plus Retry gives Retrying, then Retrying plus
        /// Finish gives Finished and hides the error.
        /// </summary>
        private static readonly IReadOnlyDictionary<StateTransition, State> _stateTransitions = 
            new ReadOnlyDictionary<StateTransition, State>( new Dictionary<StateTransition, State>() 
            {
                { new StateTransition(State.Error, TransitionAction.Finish), State.Error },
                { new StateTransition(State.Finished, TransitionAction.Fail), State.Error },
                
                { new StateTransition(State.Error, TransitionAction.Retry), State.Retrying },
                { new StateTransition(State.Error, TransitionAction.Cancel), State.Cancelled },
                
                { new StateTransition(State.Retrying, TransitionAction.Finish), State.Finished },
                { new StateTransition(State.Retrying, TransitionAction.Fail), State.Error }
            });

        /// <summary>
        /// Dictionary key pairing a state with an action. It overrides Equals and GetHashCode so
        /// that two separate instances with the same pair find the same table entry.
        /// </summary>
        private class StateTransition
        {
            private readonly State _state;

            private readonly TransitionAction _action;

            public StateTransition(State state, TransitionAction action)
            {
                _state = state;
                _action = action;
            }

            public override bool Equals(object obj)
            {
                var other = (obj as StateTransition);
                return other != null && other._action == _action && other._state == _state;
            }

            /// <summary>
            /// Combines both enum values with prime multipliers. For Error (1) and Retry (2):
            /// 13*11+1 = 144, then 144*11+2 = 1586.
            /// </summary>
            public override int GetHashCode()
            {
                var hash = 13;

                hash = (hash * 11) + _state.GetHashCode();
                hash = (hash * 11) + _action.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Looks up the transition from the current state. Unlisted pairs such as Cancelled plus
        /// Fail or Retrying plus Cancel yield Finished.
        /// </summary>
        private State NextState(TransitionAction cmd)
        {

            var transition = new StateTransition(CurrentState, cmd);
            State next;
            if (!_stateTransitions.TryGetValue(transition, out next))
            {
                // If transition is undefined, go to Finished state
                next = State.Finished;
            }
            return next;
        }

        #endregion

        #region Implementation

        private readonly string _viewIdentifier = Guid.NewGuid().ToString();

        private readonly ILogger _logger = LoggerFactory.Create<UniversalWebView>();

        /// <summary>
        /// Name under which page scripts reach the native bridge object.
        /// </summary>
        const string JavascriptSDKClassName = "BravodorSDKImpl";

        /// <summary>
        /// Token appended to the user agent so pages can detect this view. Its presence is also
        /// checked to avoid appending it twice.
        /// </summary>
        const string WebViewUserAgentId = "webview";

        private WebView _webView;
        private UniversalChromeClient _chromeClient;
        private BaseUniversalWebViewClient _webViewClient;
        private ProgressBar _progress;
        private RelativeLayout _errorPlaceholder;
        private NavigationHeader _toolbar;
        private ProgressDialog _firstLoadingProgressIndicator;

        /// <summary>
        /// Must be set before OnActivityCreated runs, because that method reads it to remove the
        /// header.
        /// </summary>
        public bool ToolbarHidden { get; set; }

        protected override View CreateView(Cirrious.MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.UniversalWebView, null, false);

            return view;
        }

		private int _lastWebViewProgress;

        /// <summary>
        /// Raised when the web view client finishes loading a page
        /// </summary>
        public event EventHandler<LoadingFinishedEventArgs> PageLoaded;

        /// <summary>
        /// Creates the clients and the bridge before they are attached to the WebView. File-URL
        /// pages are kept from reaching other files or origins, while file and content access stay
        /// enabled.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated (savedInstanceState);

            // create client for SPA web page
            _webViewClient = BaseUniversalWebViewClient.CreateNew(this.Activity, ViewModel.NavigationEnabled);
            _webViewClient.LoadingFinished += OnWebViewClientPageFinished;
            // Failures are routed to OnLoadingFailed with the failing WebView, which the retry
            // callback later reloads.
            _webViewClient.LoadingFailed += (object sender, LoadingFailedEventArgs args) =>
            {
                OnLoadingFailed(args.WebView, args.Message);
            };

            // Create client for handling js-alert dialogs and setting some stuff
            _chromeClient = new UniversalChromeClient();

            // create facility that provides native methods for web
            var nativeMethodsProvider = new JavascriptSDKProvider(this);
            // create a wrapper for use native code in web
            var jsInterface = new JavascriptSDKNativeWrapper(nativeMethodsProvider);

            var mainView = View;

            // setup web view
            _webView = mainView.FindViewById<WebView>(Resource.Id.webView);
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.AllowFileAccess = true;
            _webView.Settings.AllowContentAccess = true;
            _webView.Settings.AllowFileAccessFromFileURLs = false;
            _webView.Settings.AllowUniversalAccessFromFileURLs = false;
            _webView.SetWebViewClient(_webViewClient);
            _webView.SetWebChromeClient(_chromeClient);
            _webView.AddJavascriptInterface(jsInterface, JavascriptSDKClassName);

            // progress bar
            _progress = mainView.FindViewById<ProgressBar>(Resource.Id.progressBar);

            // error view
            _errorPlaceholder = mainView.FindViewById<RelativeLayout>(Resource.Id.error_placeholder);

            _toolbar = mainView.FindViewById<NavigationHeader>(Resource.Id.header);
            // The header is detached from the layout, but the reference is kept and still tinted
            // by SetupToolbarView.
            if (ToolbarHidden && _toolbar != null)
            {
                _toolbar.RemoveFromParent();
            }

            ViewModel.RightButtonText = "icon-delete.png";

            SetupProgressView();
            SetupToolbarView();
			// The home action and icon updates are wired only when navigation is enabled and the
			// header is shown.
			if (ViewModel.NavigationEnabled && !ToolbarHidden) {
				_toolbar.ActionClickCommand = new MvxCommand (OnHomeClicked);
				_webViewClient.LoadingFinished += ChangeToolbarIcon;
			}
        }

		/// <summary>
		/// Resets the state to Finished before each start. It re-adds OnFirstPageFinished, which
		/// removes itself after firing once.
		/// </summary>
		public override void OnStart()
		{
			CurrentState = State.Finished;

            base.OnStart();

            _chromeClient.ProgressChanged += OnWebViewProgressChanged;

            _webViewClient.LoadingFinished += OnFirstPageFinished;

            // A page that finished loading before the last stop is kept as is. A page that stopped
            // partway is reloaded. With no URL yet, the initial page is loaded.
            if (_webView.Url != null && _lastWebViewProgress >= 100) 
			{
			} 
			else if (_webView.Url != null) 
			{
				_webView.Reload ();
			} 
			else 
			{
				// Queued on the WebView's message queue. A bad or missing URI is caught and
				// reported with an alert that navigates away when dismissed.
				_webView.Post (() =>
					{
						try 
						{
							// The local copy is preferred. The resource URI is used when no local
							// one is set.
							var url = ViewModel.HtmlLocalUri ?? ViewModel.HtmlResourceUri;
							_webView.LoadUrl(url.ToString());
						}
						catch(Exception ex)
						{
							_logger.Error("Failed load local or resource url", ex);
							ShowOkAlert(Strings.Error_failedOpenLocalHtml);
						}
					});
			}
        }

        /// <summary>
        /// Adds the button handlers on resume and removes them on pause, so each click is delivered
        /// once per visible instance.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume ();

            // update user agent on every resume
            UpdateUserAgentString(_webView);

            ViewModel.OnLeftButtonClicked += OnLeftButtonClicked;
            ViewModel.OnRightButtonClicked += OnRightButtonClicked;
        }

        public override void OnPause()
        {
            base.OnPause ();

            ViewModel.OnLeftButtonClicked -= OnLeftButtonClicked;
            ViewModel.OnRightButtonClicked -= OnRightButtonClicked;
        }

        public override void OnStop()
        {
            base.OnStop();

            // Stores the progress so OnStart can tell a finished page from an interrupted one.
            _lastWebViewProgress = _webView.Progress;
            _webView.StopLoading();

            // Reset progress
            _chromeClient.ProgressChanged -= OnWebViewProgressChanged;

            CancelProgressIndicator();
        }

        /// <summary>
        /// Tints only the fill layer of the progress drawable, using the view model's color string
        /// parsed as an Android color. The layer cast assumes the bar uses a layered drawable.
        /// </summary>
        private void SetupProgressView()
        {
            var progressDrawable = (LayerDrawable)_progress.ProgressDrawable;
            var progressFill = (ClipDrawable)progressDrawable.FindDrawableByLayerId (global::Android.Resource.Id.Progress);

            // Custom color
            if (!string.IsNullOrEmpty (ViewModel.TintColor)) 
			{
                var color = global::Android.Graphics.Color.ParseColor(ViewModel.TintColor);
                progressFill.SetColorFilter(color, global::Android.Graphics.PorterDuff.Mode.SrcIn);
            }
        }

        /// <summary>
        /// Falls back to black when no tint color is given.
        /// </summary>
        private void SetupToolbarView()
        {
            global::Android.Graphics.Color color = !string.IsNullOrEmpty(ViewModel.TintColor)? 
                global::Android.Graphics.Color.ParseColor (ViewModel.TintColor)
                : global::Android.Graphics.Color.Black;

            _toolbar.TintColor = color;
        }

        /// <summary>
        /// Toggles visibility only when crossing 100. For example, with the bar at 100, a report of
        /// 30 shows it, and a later 100 hides it. Reports between 1 and 99 just move the fill.
        /// </summary>
        void OnWebViewProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // progress became not 100%, show progress bar
            if (e.Progress < 100 && _progress.Progress >= 100)
            {
                _progress.Visibility = ViewStates.Visible;
            }
                // hide progress bar
            else if (e.Progress >= 100 && _progress.Progress < 100)
            {
                _progress.Visibility = ViewStates.Gone;
            }

            _progress.Progress = e.Progress;
        }

        /// <summary>
        /// Header buttons are forwarded to callbacks defined by the page's script.
        /// </summary>
        private void OnLeftButtonClicked(object sender, EventArgs args)
        {
            InvokeJavascript("BravodorCallbacks.OnLeftButtonClicked()");
        }

        private void OnRightButtonClicked(object sender, EventArgs args)
        {
            InvokeJavascript("BravodorCallbacks.OnRightButtonClicked()");
        }

        /// <summary>
        /// Can be called repeatedly. The null check and reset make later calls no-ops.
        /// </summary>
        void CancelProgressIndicator()
        {
            if (_firstLoadingProgressIndicator != null)
            {
                _firstLoadingProgressIndicator.Dismiss();
                _firstLoadingProgressIndicator.Dispose();
                _firstLoadingProgressIndicator = null;
            }
        }
        
        public bool CanGoBack
        {
            get { return _webView.CanGoBack(); }
        }

		public void GoBack()
		{
			_webView.GoBack ();
		}

        public bool IsAppStarted { get { return ViewModel.AppStarted; } }

        /// <summary>
        /// Returns true only when the WebView had history to go back through, so the caller handles
        /// back itself otherwise.
        /// </summary>
        bool IBackHandler.OnBack()
        {
            var canBack = _webView.CanGoBack();
            if (canBack) 
			{
                _webView.GoBack ();
            }
            return canBack;
        }

		/// <summary>
		/// Runs after each page finish. It switches the header icon to an up caret once history
		/// allows going back.
		/// </summary>
		private void ChangeToolbarIcon(object sender, LoadingFinishedEventArgs e)
		{
			if (_webView.CanGoBack ()) 
			{
				_toolbar.ActionIcon = "ic_up_caret";
			}
			else 
			{
				
			}
		}

        /// <summary>
        /// Steps back through web history first. With no history, it executes the view model's
        /// ChooseCoomand.
        /// </summary>
        public virtual void OnHomeClicked()
        {
            if (_webView.CanGoBack ()) 
			{
                _webView.GoBack ();   
            } 
			else 
			{
                ViewModel.ChooseCoomand.Execute (null);
            }
        }
        
        #region WebViewClient

        /// <summary>
        /// Every page finish feeds the state machine: Retrying becomes Finished, Error stays Error,
        /// and other states fall back to Finished. Listeners of PageLoaded are then notified.
        /// </summary>
        private void OnWebViewClientPageFinished(object sender, LoadingFinishedEventArgs e)
        {
            CurrentState = NextState(TransitionAction.Finish);

            // call event
            if (PageLoaded != null)
            {
                PageLoaded(this, e);
            }
        }

        #endregion

        /// <summary>
        /// EvaluateJavascript exists from KitKat (API 19). Older versions run the script through a
        /// javascript: URL instead.
        /// </summary>
        private void InvokeJavascript(string script)
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)global::Android.OS.BuildVersionCodes.Kitkat)
            {
                _webView.EvaluateJavascript(script, new DummyCallback());
            }
            else
            {
                _webView.LoadUrl("javascript:"+script);
            }
        }

        /// <summary>
        /// Supplies the value callback that EvaluateJavascript takes. The script's result is
        /// discarded.
        /// </summary>
        class DummyCallback : Java.Lang.Object, IValueCallback
        {
            public void OnReceiveValue(Java.Lang.Object value)
            {
                // Do nothing: callback is mandatory if called, but we don't care about the answer
            }
        }

        /// <summary>
        /// Runs once per start, since it unsubscribes itself first. It closes the loading indicator
        /// and, when a distinct resource URI exists, replaces the local page with HTML fetched from
        /// it.
        /// </summary>
        private void OnFirstPageFinished(object sender, LoadingFinishedEventArgs e)
        {            
            _webViewClient.LoadingFinished -= OnFirstPageFinished;

            CancelProgressIndicator();

            // ReplaceHtmlContent
            if (ViewModel.HtmlLocalUri != null && ViewModel.HtmlResourceUri != null 
                && ViewModel.HtmlLocalUri.AbsoluteUri != ViewModel.HtmlResourceUri.AbsoluteUri)
            {
                var request = new AsyncStringRequest(ViewModel.HtmlResourceUri.AbsoluteUri);

                var task = request.StartAsync(null, null);

                // The continuation may run off the UI thread, so the HTML is handed to the WebView
                // through PostDelayed. The null base URL and empty result check mean a blank
                // response leaves the page as it is.
                task.ContinueWith(t =>{
                    // now that the data has been received, put it into the webview
                    if (!string.IsNullOrEmpty(t.Result))
                    {
                        _webView.PostDelayed(() =>{
                            _webView.LoadDataWithBaseURL(null, t.Result, "text/html", "UTF-8", null);
                        }, 0);
                    }
                });
            }
        }

        /// <summary>
        /// Ignores failures while already in Error, so one retry dialog is shown at a time.
        /// </summary>
        private void OnLoadingFailed(WebView view, string message)
        {
            _logger.Error("OnLoadingFailed: " + message);

            if (CurrentState == State.Error)
            {
                return;
            }

            CurrentState = NextState (TransitionAction.Fail);

            // Generate dialog
            var conferenceManager = Mvx.Resolve<IConferenceManager>();
            // Back behaviour and the left button depend on whether a conference is open: the menu
            // with a back chevron if so, otherwise close.
            var conferenceIsOpened = conferenceManager.IsConferenceOpened && conferenceManager.CurrentConference != null;

            ViewModel.BackAction = conferenceIsOpened ? (int)WebViewBackAction.Menu : (int)WebViewBackAction.Close;
            ViewModel.LeftButtonImageType = conferenceIsOpened ? 
                WebViewImageType.BackChevron : WebViewImageType.Close;
            ViewModel.LeftButtonType = (int)NavbarButtonType.None;

            // Retry reloads the failing WebView, and cancel leaves the screen through CancelRetry.
            ViewModel.ConfirmationService.ShowConfirmationDialog(
                new Confirmation
                {
                    Title = string.Empty,
                    Message = Strings.Error_noConnectionMessage,
                    PositiveButtonText = Strings.Alert_retry,
                    NegativeButtonText = Strings.Alert_cancel,
                    CancelCallback = () => CancelRetry (),
                    SuccessCallback = () => ReloadWebView(view)
                }
            );
        }

        /// <summary>
        /// From Error this goes to Cancelled. From other states the table falls back to Finished.
        /// It then navigates back.
        /// </summary>
        void CancelRetry ()
        {
            CurrentState = NextState(TransitionAction.Cancel);
            ViewModel.NavigateBack();
        }

        /// <summary>
        /// Used when the initial page cannot be opened. On OK, a modal activity is finished.
        /// Otherwise back navigation runs with ShouldShowTimetable set to "true".
        /// </summary>
        void ShowOkAlert(string title)
        {
            Mvx.Resolve<IConfirmationService>().ShowConfirmationDialog(
                new Confirmation
                {
                    Title = string.Empty,
                    Message = title,
                    PositiveButtonText = Strings.Common_OK,
                    SuccessCallback = () => 
                    {
                        var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                        if (activity is ModalView)
                        {
                            activity.Finish();
                        }
                        else
                        {
                            BackNavigation.CreateAction(new MvxBundle {
                                Data = {
                                    { "ShouldShowTimetable", "true" }
                                }
                            }).Invoke();
                        }
                    }
                }
            );
        }

        void GoToLastNativeScreen()
        {
            BackNavigation.CreateAction(new MvxBundle {
                Data = {
                    { "ShouldShowTimetable", "true" }
                }
            }).Invoke();
        }

        /// <summary>
        /// Marks the retry before reloading, so the next Finish from the client hides the error. It
        /// reloads the current URL or loads the resource URI when none is set.
        /// </summary>
        void ReloadWebView(WebView view)
        {
            CurrentState = NextState(TransitionAction.Retry);

            UpdateUserAgentString(view);

            if (view.Url != null)
            {
                view.Reload();
            }
            else
            {
                view.LoadUrl(ViewModel.HtmlResourceUri.ToString());
            }
        }

        /// <summary>
        /// Invisible keeps the WebView's layout space while the placeholder is shown.
        /// </summary>
        void ShowError()
        {
            _errorPlaceholder.Visibility = ViewStates.Visible;
            _webView.Visibility = ViewStates.Invisible;
        }

        void HideError()
        {
            _errorPlaceholder.Visibility = ViewStates.Gone;
            _webView.Visibility = ViewStates.Visible;
        }
            
        /// <summary>
        /// Appends the token once, for example "Mozilla/5.0 ..." becomes "Mozilla/5.0 ...;
        /// webview". If the token is already present, it writes a temporary value and then writes
        /// the original back, so the setting is assigned again unchanged.
        /// </summary>
        private void UpdateUserAgentString(WebView view)
        {
            var ua = view.Settings.UserAgentString;
            if (!ua.Contains(WebViewUserAgentId))
            {
                view.Settings.UserAgentString = ua + "; " + WebViewUserAgentId;
            }
            else
            {
                var originalUserAgent = view.Settings.UserAgentString;
                view.Settings.UserAgentString = "IF YOU READ THIS, THAN THIS MEANS THAT RIGHT USER_AGENT_STRING WASN'T EVEN SET";

                view.Settings.UserAgentString = originalUserAgent;
            }
        }


        #region Cleanup

        bool _disposed;

        /// <summary>
        /// Guarded by _disposed, so native wrappers are released only once and only on explicit
        /// disposal. The base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    if (_webView != null)
                    {
                        _webView.Dispose();
                        _webView = null;
                    }

                    if (_webViewClient != null)
                    {
                        _webViewClient.Dispose();
                        _webViewClient = null;
                    }

                    if (_chromeClient != null)
                    {
                        _chromeClient.Dispose();
                        _chromeClient = null;
                    }

                    if (_progress != null)
                    {
                        _progress.Dispose();
                        _progress = null;
                    }
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
        #endregion
    }
}
