using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Events.Components.Impl;
using Events.EVResource;
using Events.Logging;
using Events.Navigation.Presentation;
using Events.PlatformBridge;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Events.ViewModels 
{
    public class UniversalWebViewModel : BaseConferenceViewModel
    {
        private const string UriSchemeRegex = "^(\\w+)://(.*)$";

        private readonly ILogger _logger;

        private readonly IConfirmationService _confirmationService;
        private readonly IConferenceManager _conferenceManager;

        private bool _showCloseButton;
        private string _url;
        private string _localUrl;
        private WebViewBackAction _backAction;
        private NavbarButtonType _rightButtonType;
        /// <summary>
        /// The left button starts as a visible, enabled image button; the right button starts
        /// hidden.
        /// </summary>
        private NavbarButtonType _leftButtonType = NavbarButtonType.Image;
        private WebViewImageType _leftButtonImageType;
		private WebViewImageType _rightButtonImageType;
        private string _leftButtonText;
        private string _rightButtonText;
        private bool _leftButtonVisible = true;
        private bool _leftButtonEnabled = true;
        private bool _rightButtonEnabled = true;
		private bool _rightButtonVisible;
        private string _tintColor;
        private bool _appStarted;

        /// <summary>
        /// Both flags default to true until Setup copies them from the bundle.
        /// </summary>
        public bool IsBounces
        {
            get; private set;
        } = true;

		public bool NavigationEnabled {
			get; private set;
		} = true;

		public UniversalWebViewModel(IConferenceManager conferenceManager,ILogger logger, IConfirmationService confirmationService)
        {
            _conferenceManager = conferenceManager;
            _logger = logger;
            _confirmationService = confirmationService;
        }

        public event EventHandler OnLeftButtonClicked;
        public event EventHandler OnRightButtonClicked;

        /// <summary>
        /// The Menu value and any value outside the four known back actions both give the menu
        /// command.
        /// </summary>
        public ICommand ChooseCoomand
        {
            get
            {
                switch (_backAction)
                {
                    case WebViewBackAction.Menu:
                        return MenuClick;
                    case WebViewBackAction.Back:
                        return BackClick;
                    case WebViewBackAction.Close:
                        return CloseClick;
                    case WebViewBackAction.Custom:
                        return CustomClick;
                    default:
                        return MenuClick;
                }
            }
        }

        public int LeftButtonType
        {
            get { return (int)_leftButtonType; }
            // The int is cast to NavbarButtonType without a check, so any int is stored even if it
            // names no member.
            set { _leftButtonType = (NavbarButtonType)value; RaisePropertyChanged(() => LeftButtonType); }
        }

        public int RightButtonType
        {
            get { return (int)_rightButtonType; }
            set { _rightButtonType = (NavbarButtonType)value; RaisePropertyChanged(() => RightButtonType); }
        }

        public WebViewImageType LeftButtonImageType
        {
            get { return _leftButtonImageType; }
            set
            {
                // Skips the change notification when the value is unchanged, unlike the other
                // button setters, which always raise it.
                if (_leftButtonImageType == value)
					return;
                _leftButtonImageType = value;
                RaisePropertyChanged(()=>LeftButtonImageType);
            }
        }

        public WebViewImageType RightButtonImageType
        {
            get { return _rightButtonImageType; }
            set
            {
                if (_rightButtonImageType == value)
                    return;
                _rightButtonImageType = value;
                RaisePropertyChanged(() => RightButtonImageType);
            }
        }

        public string LeftButtonText
        {
            get { return _leftButtonText; }
            set { _leftButtonText = value; RaisePropertyChanged(() => LeftButtonText); }
        }

        public string RightButtonText
        {
            get { return _rightButtonText; }
            set { _rightButtonText = value; RaisePropertyChanged(() => RightButtonText); }
        }

        public bool RightButtonVisible
        {
            get { return _rightButtonVisible; }
            set { _rightButtonVisible = value; RaisePropertyChanged(()=>RightButtonVisible); }
        }

        public bool LeftButtonVisible
        {
            get { return _leftButtonVisible; }
            set { _leftButtonVisible = value; RaisePropertyChanged(()=>LeftButtonVisible);}
        }

        public bool LeftButtonEnabled
        {
            get { return _leftButtonEnabled; }
            set { _leftButtonEnabled = value; RaisePropertyChanged(() => LeftButtonEnabled); }
        }

        public bool RightButtonEnabled
        {
            get { return _rightButtonEnabled; }
            set { _rightButtonEnabled = value; RaisePropertyChanged(() => RightButtonEnabled); }
        }

        public int BackAction
        {
            get { return (int)_backAction; }
            // Raises the change for ChooseCoomand rather than for BackAction, so a binding on the
            // left button command picks up the new action.
            set { _backAction = (WebViewBackAction) value; RaisePropertyChanged(() => ChooseCoomand); }
        }

        public ICommand CustomClick
        {
    		// Each read builds a new command. Running it raises OnLeftButtonClicked with a null
    		// sender, so the view can supply its own back behavior.
    		get {
                return new MvxCommand(()=>OnLeftButtonClicked(null, new EventArgs()));
            }
        }

        public ICommand RightClickCommand
        {
            get
            {
                return new MvxCommand(()=> OnRightButtonClicked(null, new EventArgs()));
            }
        }

        public string TintColor
        {
            get
            {
                // An explicit tint from the parameters wins. Otherwise the open conference's color
                // is used, and with no conference open the result is null.
                if (_tintColor != null)
                    return _tintColor;
                if (_conferenceManager.IsConferenceOpened)
                    return _conferenceManager.CurrentConference.Settings.ConferenceColor;
                return null;
            }
        }

        public bool AppStarted
        {
            get { return _appStarted; }
        }

        public IConfirmationService ConfirmationService
        {
            get { return _confirmationService; }
        }

        public string SpecializedRequestfailedErrorMessage
        {
            get; private set;
        }

        public Uri HtmlResourceUri
        {
            get { return GetUriFromResourseUrlString(_url); }
        }

        public Uri HtmlLocalUri
        {
            // Only the file name of the offline URL is used, so "offline/page.html" is looked up
            // as "page.html".
            get { return UriForLocalResource(System.IO.Path.GetFileName(_localUrl)); }
        }

        protected override void InitFromBundle(IMvxBundle bundle)
        {
            base.InitFromBundle(bundle);
            Setup(bundle);
        }

        private void Setup(IMvxBundle bundle)
        {
            // Setup runs on first start and again on reload, so each field here is overwritten
            // from the bundle. The left image type is the exception: it is set only when the flag
            // key is present and otherwise keeps its current value.
            var parameters = bundle.Read<Parameters>();

            _url = parameters.ResourceUrl;
            _localUrl = parameters.LocalUrl;
            Title = parameters.ScreenTitle;
            IsBounces = parameters.IsBounces;
            _backAction = (WebViewBackAction)parameters.BackAction;
            _tintColor = parameters.TintColor;
            NavigationEnabled = parameters.NavigationEnabled;
            SpecializedRequestfailedErrorMessage = parameters.SpecializedRequestFailedErrorMessage;
            _rightButtonVisible = parameters.ShowRightButton;
            _showCloseButton = parameters.ShowCloseButton;
            _appStarted = parameters.AppStarted;
            MvxTrace.TaggedError("::D::", "appStarted={0}", _appStarted);
            // A visible right button is forced to be an image button showing the delete icon.
            if (_rightButtonVisible)
            {
                _rightButtonText = "icon-delete.png";
                _rightButtonType = NavbarButtonType.Image;
            }

            // Only the presence of the key matters, not its value.
            if (bundle.Data.ContainsKey("FLAG_MENU_ITEM"))
                _leftButtonImageType = WebViewImageType.Menu;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // TintColor is read through the property here, so a conference color in effect is
            // stored as an explicit tint and will take precedence after a restore.
            bundle.Write(new Parameters
                {
                    ResourceUrl = _url,
                    LocalUrl = _localUrl,
                    ScreenTitle = Title,
                    IsBounces = IsBounces,
                    BackAction = (int) _backAction,
                    TintColor = TintColor,
                    NavigationEnabled = NavigationEnabled,
                    SpecializedRequestFailedErrorMessage = SpecializedRequestfailedErrorMessage,
                    ShowRightButton = _rightButtonVisible,
                    ShowCloseButton = _showCloseButton,
                    AppStarted = _appStarted
                });
        }

		protected override void ReloadFromBundle(IMvxBundle state)
		{
            base.ReloadFromBundle(state);
			if (state == null)
				return;
			Setup(state);
		}

		#region Creating of view model state

        /// <summary>
        /// Every setting crosses the bundle as this one object, so adding a field means updating
        /// CreateViewModelParametersBundle, Setup and SaveStateToBundle together.
        /// </summary>
        sealed class Parameters
	    {
            public string ResourceUrl { get; set; }
            public string LocalUrl { get; set; }
            public string ScreenTitle { get; set; }
            public Boolean IsBounces { get; set; }
            public int BackAction { get; set; }
            public String TintColor { get; set;}
            public bool NavigationEnabled { get; set; }
            public String SpecializedRequestFailedErrorMessage { get; set; }
            public bool ShowRightButton { get; set; }
            public bool ShowCloseButton { get; set;}
            public bool AppStarted { get; set; }

            public MvxBundle ToBundle()
	        {
                var bundle = new MvxBundle();
                bundle.Write(this);
	            return bundle;
	        }
	    }

        /// <summary>
        /// Defaults are bouncing on, navigation off, no close or right button, and AppStarted true.
        /// UniversalWebComponent passes its own navigation and bounce values.
        /// </summary>
        public static MvxBundle CreateViewModelParametersBundle(string resourceUrl, string localUrl, string title, WebViewBackAction action, string tintColor = null, bool isBounces = true, bool navigationEnabled = false, string specializedRequestfailedErrorMessage = null, bool showCloseButton = false, bool showRightButton = false, bool appStarted = true)

        {
			return new Parameters
			{
				ResourceUrl = resourceUrl,
				LocalUrl = localUrl,
				ScreenTitle = title,
				IsBounces = isBounces,
				BackAction = (int)action,
				TintColor = tintColor,
				NavigationEnabled = navigationEnabled,
				SpecializedRequestFailedErrorMessage = specializedRequestfailedErrorMessage,
				ShowRightButton = showRightButton,
				ShowCloseButton = showCloseButton,
				AppStarted = appStarted,
			}.ToBundle();
        }
		#endregion
        //Разбирается с тем, что передали в url. Если нет схемы (http), то проверяет есть ли она
        //Если есть, то оставляет то что там есть, если нет того что нужно, то дописывает http://
        //В итоге получает завершенный корректный url
        private Uri GetUriFromResourseUrlString(string resourseUrl)
        {
            Uri uri = null;
            if (!Uri.TryCreate(resourseUrl, UriKind.Absolute, out uri))
            {
                _logger.Debug("Failed create uri from string \"{0}\"", resourseUrl);
                if (!string.IsNullOrEmpty(resourseUrl) && !Regex.Match(resourseUrl, UriSchemeRegex).Success)
                {
                    _logger.Debug("Uri scheme missed");
                    if (Uri.TryCreate("http://" + resourseUrl, UriKind.Absolute, out uri))
                        _logger.Debug("http scheme successfully appended");
                    else
                        _logger.Warning("Invalid uri for web component: \"{0}\"", resourseUrl);

                }
            }
            return uri;
        }

        private Uri UriForLocalResource(string relativeResourcePath)
        {
			// A null or empty file name, as when no offline URL was given, means there is no local
			// page.
			if (string.IsNullOrEmpty(relativeResourcePath))
				return null;
            //check conference resources first
            var res = EVResources.CurrentConferenceResources.GetResource(relativeResourcePath);
            if (!res.Exists)
                //second - check app resources
                res = EVBundle.Instance.GetBundleResource(relativeResourcePath);

            // Null when the file exists in neither place.
            return res.Exists?res.Uri:null;
        }

        public ICommand CloseClick
        {
            get { return new MvxCommand(OnClosePressed); }
        }

        public void NavigateBack()
        {
	        ChangePresentation(new BackInConferenceHint());
        }

        public void OnClosePressed()
        {
            // The close service is resolved from the container on each press rather than injected.
            Mvx.Resolve<ICloseService>().Close();
        }
    }
}
