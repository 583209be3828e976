/*
 * Routes MvvmCross view-model requests on Android to component containers registered per
 * view-model type, and falls back to the standard activity-based presentation. Show holds requests
 * from an Other source until a container for MainMenuViewModel is registered, and Register then
 * replays them through OnShow. OnShow picks a container with GetHost, may redirect the request to
 * the main menu container, and then opens a modal activity, pops, pushes with a slide animation,
 * shows the menu, or hands the request to the base presenter. The static _isMenuOpened flag
 * decides whether a MainMenuViewModel request starts an activity or goes to the host's ShowMenu.
 * OnShow, Register, Unregister, MenuHidden and ClearHosts set or clear that flag.
 * ChangePresentation handles closing a conference and broadcasting back navigation.
 */
namespace Events.Android
{
    using System;
    using System.Collections.Generic;
    using Cirrious.MvvmCross.Droid.Views;
    using Cirrious.MvvmCross.ViewModels;
    using Events.Components.CustomNavigation;
    using Events.Navigation.Presentation;
    using Events.Logging;
    using Events.Android.Presentation;
    using Events.ViewModels;
    using Cirrious.CrossCore;
    using global::Android.App;
    using global::Android.Content;
    using Cirrious.CrossCore.Droid.Platform;
    using Events.AppSettings;
    using Events.Android.Views;
    using Cirrious.MvvmCross.Platform;
    using System.Linq;
    using Cirrious.MvvmCross.ViewModels.Serializer;
    using Cirrious.CrossCore.Droid;
    using System.Text;
    using global::Android.Support.V4.Content;

    class EventsPresenter
        : MvxAndroidViewPresenter, ICustomPresenter
    {
        /// <summary>
        /// Intent extra key under which ShowModal stores the serialized request for ModalView.
        /// </summary>
        public const string ModalExtrasKey="ModalExtras";

        private readonly ILogger _logger;
        /// <summary>
        /// Action of the local broadcast that ChangePresentation sends when a BackInConferenceHint
        /// arrives.
        /// </summary>
        public const String BackNavigationAction = "local.BackInConference";

        /// <summary>
        /// Maps a view-model type to the container that presents it. One container can be stored
        /// under several types, and Unregister removes every one of those entries.
        /// </summary>
        Dictionary<Type, IComponentContainer> _hostDictionary = new Dictionary<Type, IComponentContainer>();
        /// <summary>
        /// Requests waiting for a main menu container. Show fills it and Register drains it.
        /// </summary>
        readonly Queue<MvxViewModelRequest> _showQueue = new Queue<MvxViewModelRequest> ();
        /// <summary>
        /// Static, so every presenter instance shares it. While it is true, a menu activity is
        /// already shown, and later MainMenuViewModel requests go to the host's ShowMenu instead of
        /// starting a new activity.
        /// </summary>
        private static volatile bool _isMenuOpened = false;
        /// <summary>
        /// Lock object for Register and Unregister when they change _hostDictionary.
        /// </summary>
        private object _sync = new object();

        public EventsPresenter()
        {
            _logger = LoggerFactory.Create<EventsPresenter>();
        }

        /// <summary>
        /// OnShow would route requests from an Other source to the main menu container, so they
        /// wait until that container exists. Everything else is presented at once.
        /// </summary>
        public override void Show(MvxViewModelRequest request)
        {
            if (request.RequestedBy != null
                && request.RequestedBy.Type == MvxRequestedByType.Other
                && !_hostDictionary.ContainsKey(typeof(MainMenuViewModel)) )
            {
                lock(_showQueue)
                {
                    _showQueue.Enqueue(request);
                }
            }
            else
            {
                OnShow(request);
            }
        }

        /// <summary>
        /// Adds ClearTop when the request's presentation values hold a CLEAR_TOP key, whatever its
        /// value.
        /// </summary>
        protected override Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            Intent intent = base.CreateIntentForRequest(request);

            if (request.PresentationValues != null && request.PresentationValues.ContainsKey("CLEAR_TOP"))
                intent.AddFlags(ActivityFlags.ClearTop);

            return intent;
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses of these hints do not match. Closing a
        /// conference in a BigComponent app returns to StartScanView with ClearTop; in other app
        /// kinds it finishes the current top activity. A BackInConferenceHint becomes a local
        /// broadcast with BackNavigationAction.
        /// </summary>
        public override void ChangePresentation(MvxPresentationHint hint)
        {
            if (typeof(CloseConferencePresentationHint).Equals(hint.GetType())
                && Mvx.Resolve<IAppSettings>().ApplicationKind == ApplicationKind.BigComponent)
            {
                // force garbage collector to cleen memory
                GC.Collect();

                using (Intent intent = new Intent(base.Activity, typeof(StartScanView)))
                {
                    intent.AddFlags (ActivityFlags.ClearTop);
                    this.Show(intent);
                }
            }
            else if (typeof(CloseConferencePresentationHint).Equals(hint.GetType()))
            {
                Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.Finish();
            }

            if (typeof(BackInConferenceHint).Equals(hint.GetType()))
            {
                using (Intent intent = new Intent(BackNavigationAction))
                {
                    LocalBroadcastManager.GetInstance (Application.Context).SendBroadcast (intent);
                }
            }
        }

        /// <summary>
        /// Chooses the container and the branch for one request. For example, a non-modal menu_item
        /// request for a view model other than MainMenuViewModel gets the main menu container, gets
        /// no Slide key, and is shown by that container.
        /// </summary>
        private void OnShow(MvxViewModelRequest request)
        {
            IComponentContainer host = GetHost(request);

            bool clickFromMenu = request.RequestedBy != null 
                && request.RequestedBy.AdditionalInfo != null
                && request.RequestedBy.AdditionalInfo == "menu_item";
            // The request is redirected to the main menu container in three cases: it came from a
            // menu item, no container matched but the menu exists, or it came from an Other source
            // while the menu exists.
            if (   clickFromMenu
                || ( host == null && _hostDictionary.ContainsKey(typeof(MainMenuViewModel)) )
                || (request.RequestedBy != null
                    && request.RequestedBy.Type == MvxRequestedByType.Other
                    && _hostDictionary.ContainsKey(typeof(MainMenuViewModel)) ))
            { 
                host = _hostDictionary[typeof(MainMenuViewModel)];
            }

            // IsShowModal reads PresentationValues and the push branch adds to it, so a null
            // dictionary is replaced first.
            request.PresentationValues = request.PresentationValues ?? new Dictionary<string, string>();

            if (IsShowModal(request))
            {
                ShowModal(request);
            }
            else if (request.RequestedBy != null && request.RequestedBy.AdditionalInfo == "POP")
            {
                // A pop goes to the main menu container; when there is none, the current top
                // activity is finished.
                IComponentContainer mainMenu;

                if (_hostDictionary.TryGetValue(typeof(MainMenuViewModel), out mainMenu))
                {   
                    mainMenu.Pop(request);
                }
                else
                {
                    Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.Finish();
                }
            }
            else if (request.RequestedBy != null 
                     && request.ViewModelType != typeof(MainMenuViewModel) )
            { 
                // Pushes that were not started from the menu are marked for a slide animation
                // under this key.
                if (!clickFromMenu)
                    request.PresentationValues.Add("Events.Android.EventsPresenter.AnimationKey", "Slide");

                // Uses the standard activity presentation when no container was found.
                if (host != null)
                    host.Show(request);
                else
                    base.Show(request);
            }	
            else if (request.ViewModelType == typeof(MainMenuViewModel))
            {
                // The menu activity is already up, so the request goes to the host's ShowMenu.
                // With no host, the request is only written to the log through MvxRequestToString.
                if(_isMenuOpened) {
                    if (host == null) {
                        _logger.Warning ("Trying to open menu when host is null");
                        _logger.Debug ("request: " + MvxRequestToString (request));
                    }
                    else
                        host.ShowMenu(request);
                }
                else
                {
                    // First menu request: starts the menu activity and records that it is open.
                    base.Show(request);
                    _isMenuOpened = true;
                    _logger.Info("OnShow false");
                }
            }
            else if ( host != null && host.Show(request) )
            {
                // handled by host. Nothing to do!
            }
            else
            {
                // Reached when there is no host or when the host's Show returned false.
                base.Show(request);
            }
        }


        private string MvxRequestedByToString(MvxRequestedBy requestedBy)
        {
            if (requestedBy == null) return null;

            return "{" + requestedBy.AdditionalInfo + ", " + requestedBy.Type + "}";
        }

        /// <summary>
        /// Appends each pair as key, colon, value and ", ", then drops only the last character. For
        /// example, pairs a→1 and b→2 give "a:1, b:2,". An empty dictionary gives an empty string
        /// and null gives null.
        /// </summary>
        private string IDistionaryToString( IDictionary<string, string> source )
        {
            if (source == null) return null;

            string keyValueSeparator = ":";
            string sequenceSeparator = ", ";

            return source.Aggregate(new StringBuilder(),
                (sb, x) => { return sb.Append(x.Key + keyValueSeparator + x.Value + sequenceSeparator); },
                sb => sb.Length > 0 ? sb.ToString(0, sb.Length-1) : string.Empty);
        }

        /// <summary>
        /// Builds a one-line description of a request for the log.
        /// </summary>
        private string MvxRequestToString(MvxViewModelRequest request)
        {
            return string.Format ("[MvxViewModelRequest: vmType: {0}, requBy: {1}, parametsV: {2}, presentationV: {3}]",
                request.ViewModelType, MvxRequestedByToString(request.RequestedBy), IDistionaryToString(request.ParameterValues), IDistionaryToString(request.PresentationValues));
        }

        /// <summary>
        /// Looks up the container by the requested view-model type first, then by AdditionalInfo. A
        /// menu_item request gets the main menu container. A segment_item request compares
        /// ParameterValues["segment_item"] with each registered type's full name from ToString.
        /// Returns null when nothing matches.
        /// </summary>
        private IComponentContainer GetHost (MvxViewModelRequest request)
        {
            if (request.ViewModelType != null && _hostDictionary.ContainsKey (request.ViewModelType))
                return _hostDictionary [request.ViewModelType];

            //Fix if segments push options screen
            if (request.RequestedBy != null
                && request.RequestedBy.AdditionalInfo != null) {
                //if click from menu
                if (request.RequestedBy.AdditionalInfo == "menu_item")
                    return _hostDictionary [typeof(MainMenuViewModel)];
                //if show from segment
                if (request.RequestedBy.AdditionalInfo == "segment_item") {
                    string viewModelName = request.ParameterValues["segment_item"];
                    foreach (Type type in _hostDictionary.Keys)
                        if (type.ToString () == viewModelName)
                            return _hostDictionary [type];
                }
            }

            return null;
        }

        public void Unregister( IComponentContainer host )
        {
            lock (_sync) {
                // The matching entries are copied with ToList first, because the dictionary cannot
                // be changed while it is being enumerated.
                foreach (var pair in _hostDictionary.Where(p => p.Value == host).ToList()) {
                    _hostDictionary.Remove (pair.Key);
                    // Unregistering an InternalConferencePresenter marks the menu as closed.
                    if (host is InternalConferencePresenter) {
                        _isMenuOpened = false;
                        _logger.Info ("Unregister false");
                    }
                }
            }
        }

        /// <summary>
        /// The first container registered for a type is kept, and a later one for the same type is
        /// ignored. Once a main menu container exists, queued requests are replayed through OnShow
        /// in arrival order while both locks are held.
        /// </summary>
        public void Register(Type viewModelType, IComponentContainer host)
        {
            lock (_sync) {
                if (host is InternalConferencePresenter) {
                    _isMenuOpened = true;
                    _logger.Info ("Register true");
                }

                if (!_hostDictionary.ContainsKey (viewModelType)) {
                    _hostDictionary.Add (viewModelType, host);
                }

                if (_hostDictionary.ContainsKey (typeof(MainMenuViewModel))) {
                    lock (_showQueue) {
                        while (_showQueue.Count > 0) {
                            OnShow (_showQueue.Dequeue ());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After this, the next MainMenuViewModel request starts a new menu activity.
        /// </summary>
        public void MenuHidden()
        {
            _isMenuOpened = false;
            _logger.Info("MenuHidden false");
        }

        /// <summary>
        /// Forgets every container and the menu state; queued requests stay in the queue.
        /// </summary>
        public void ClearHosts()
        {
            _hostDictionary.Clear();
            _isMenuOpened = false;
            _logger.Info("ClearHosts false");
        }

        #region IModalViewPresenter implementation

        /// <summary>
        /// True only when PresentationValues has NavigationType set to Modal. It relies on OnShow
        /// having replaced a null dictionary.
        /// </summary>
        private bool IsShowModal(MvxViewModelRequest request)
        {
            var values = request.PresentationValues;

            return values.ContainsKey ("NavigationType") && values["NavigationType"] == "Modal";
        }
        /// <summary>
        /// Serializes the whole request to text with the MvvmCross navigation serializer. It then
        /// starts ModalView from the current top activity, with that text under ModalExtrasKey and
        /// the NewTask flag.
        /// </summary>
        private void ShowModal(MvxViewModelRequest request)
        {
            var serializer = Mvx.Resolve<IMvxNavigationSerializer> ();
            string requestText = serializer.Serializer.SerializeObject(request);

            var context = Mvx.Resolve<IMvxAndroidGlobals> ().ApplicationContext;
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity> ().Activity;

            var intent = new Intent (context, typeof(Events.Android.Views.ModalView));
            intent.PutExtra (ModalExtrasKey, requestText);
            intent.AddFlags (ActivityFlags.NewTask);

            activity.StartActivity (intent);
        }
        #endregion
    }
}
