/*
 * Shows conference screens as fragments in one container view of a drawer-based activity, and
 * keeps its own back stack of navigation requests. Show turns a request into a view model through
 * the loader, finds the matching view type, and either swaps the fragment in at once or, when the
 * drawer is open, empties the area and defers the swap until the drawer closes. Only one show runs
 * at a time: showComplete is cleared when a fragment swap starts and set again in
 * OnFragmentLoaded, and requests that arrive meanwhile, or before the bridge reports started, are
 * queued and replayed one per loaded fragment. Pop walks the shared back stack by calling Show
 * with pop set. The nested LegacyCompatibilityBridge holds the state shared with the hosting
 * activity.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Events.Android.Views;
using Events.ViewModels;
using Events.Components.CustomNavigation;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Events.Android.Presentation
{
    internal sealed class InternalConferencePresenter
        : IComponentContainer
    {
        /// <summary>
        /// Resource id of the container view that holds the current fragment.
        /// </summary>
        private const int FragmentAreaId = Resource.Id.PageContainer;

        private readonly FragmentManager _fragmentManager;
        private readonly IMvxViewModelLoader _loaderService;
        private readonly IViewFactory _fragmentFactory;
        private readonly Handler _handler;
        private readonly LegacyCompatibilityBridge _bridge;
        private readonly IMvxViewsContainer _finder;

        /// <summary>
        /// True when no show is in progress; Show sets it false before working on a request, and
        /// OnFragmentLoaded or the same-view branch of Show sets it back.
        /// </summary>
        private bool showComplete = true;
        /// <summary>
        /// Requests that came in while a show was running or before start, each with its pop flag,
        /// replayed in arrival order one at a time.
        /// </summary>
        private readonly Queue<Tuple<MvxViewModelRequest, bool>> _showQueue = new Queue<Tuple<MvxViewModelRequest, bool>>();

        public InternalConferencePresenter(
            FragmentManager fragmentManager,
            IMvxViewsContainer finder,
            IMvxViewModelLoader loaderService,
            IViewFactory fragmentFactory,
            Handler handler,
            LegacyCompatibilityBridge bridge)
        {
            _fragmentManager = fragmentManager;
            _finder = finder;
            _loaderService = loaderService;
            _fragmentFactory = fragmentFactory;
            _handler = handler;
            _bridge = bridge;
        }

        public LegacyCompatibilityBridge CompatibilityBridge
        {
            get { return _bridge; }
        }

        /// <summary>
        /// The SHOW_FIRST_SCREEN key only has to be present, with any value, to show the timetable
        /// instead of opening the drawer; the request is reported as handled either way.
        /// </summary>
        public bool ShowMenu(MvxViewModelRequest request)
        {
            if (request.PresentationValues != null && request.PresentationValues.ContainsKey("SHOW_FIRST_SCREEN"))
            {
                CompatibilityBridge.ViewModel.ShowTimeTable();
            }
            else
            {
                CompatibilityBridge.NavigationDrawer.OpenDrawer(CompatibilityBridge.DrawerView);
            }
            return true;
        }

        public bool Pop(MvxViewModelRequest request)
        {
            // With two or more entries the top one, the current screen, is discarded and the one
            // beneath is shown again. Because pop is true, ShowFragment does not push it a second
            // time unless its RequestedBy type is Other, in which case the stack is reset to just
            // that request. For example, [A, B, C] becomes [A, B] and B is shown.
            if (CompatibilityBridge.BackStack.Count > 1)
            {
                CompatibilityBridge.BackStack.Pop();
                var prevRequest = CompatibilityBridge.BackStack.Peek();
                Show(prevRequest, true);
                return true;
            }
            // With one entry or none left, a ShouldShowTimetable parameter of exactly "true" falls
            // back to the schedule screen as a bookmark request and updates the menu selection;
            // otherwise false tells the caller nothing was handled.
            if (request != null && 
                request.ParameterValues != null && 
                request.ParameterValues.ContainsKey("ShouldShowTimetable") &&
                request.ParameterValues["ShouldShowTimetable"].Equals("true"))
            {
                var newRequest = new MvxViewModelRequest(typeof (ScheduleViewModel), null, null, new MvxRequestedBy(MvxRequestedByType.Bookmark));
                Show(newRequest, true);
                SetMenuItemSelect();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A menu tap is recognised only by the AdditionalInfo text "menu_item"; such requests
        /// reset the back stack and trigger fade-out preparation.
        /// </summary>
        private bool IsRequestFromMenu(string additional)
        {
            return additional != null && additional.Equals("menu_item");
        }

        /// <summary>
        /// Requests whose RequestedBy type is Other count as automated and, like menu requests,
        /// reset the back stack to just themselves.
        /// </summary>
        private bool IsAutomatedAction(MvxViewModelRequest request)
        {
            return request != null && request.RequestedBy != null && request.RequestedBy.Type == MvxRequestedByType.Other;
        }

        private BaseFragmentView FragmentForType(Type viewType)
        {
            return _fragmentFactory.CreateFragment(viewType);
        }

        /// <summary>
        /// Replaces the fragment in the area, or adds one when the area is empty, hooks the load
        /// callback that ends the show, and updates the back stack before committing.
        /// </summary>
        private void ShowFragment(
            MvxViewModelRequest request,
            bool pop,
            string additional,
            bool isRequestFromSegmentedControl,
            IMvxViewModel viewModel,
            Type viewType)
        {
            var currentFragment = _fragmentManager.FindFragmentById(FragmentAreaId);
            using (var transaction = _fragmentManager.BeginTransaction())
            {
                BaseFragmentView attachingFragmentView = FragmentForType(viewType);
                // This subscription is what later sets showComplete back to true; without it each
                // later Show call would only be queued.
                attachingFragmentView.FragmentLoaded += OnFragmentLoaded;
                attachingFragmentView.ViewModel = (BaseConferenceViewModel) viewModel;
                
                if (currentFragment != null)
                {
                    transaction.Replace(FragmentAreaId, attachingFragmentView);
                } 
                else 
                {
                    transaction.Add(FragmentAreaId, attachingFragmentView);
                }

                // Menu or automated requests leave the stack holding only this request; other
                // requests are pushed unless pop is set.
                if (IsRequestFromMenu(additional) || IsAutomatedAction(request))
                {
                    CompatibilityBridge.BackStack.Clear();
                    CompatibilityBridge.BackStack.Push(request);
                } 
                else 
                {
                    if (!pop)
                    {
                        CompatibilityBridge.BackStack.Push(request);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Runs when the attached fragment reports it has loaded: unhooks the handler from the
        /// fragment now in the area, ends the current show, and starts at most one queued request,
        /// whose own load then starts the next.
        /// </summary>
        private void OnFragmentLoaded()
        {
            var fragment = (BaseFragmentView)_fragmentManager.FindFragmentById(FragmentAreaId);
            if (fragment != null)
            {
                fragment.FragmentLoaded -= OnFragmentLoaded;
            }
            showComplete = true;
            if (_showQueue.Count > 0)
            {
                var next = _showQueue.Dequeue();
                Show(next.Item1, next.Item2);
            }
        }

        private void SetMenuItemSelect()
        {
            CompatibilityBridge.ViewModel.SetMenuItemSelect();
        }

        public bool Show(MvxViewModelRequest request, bool pop = false)
        {
            // While the bridge is not started or another show is running, the request is only
            // queued and false is returned; OnFragmentLoaded replays it.
            if (!CompatibilityBridge.IsStarted || !showComplete)
            {
                _showQueue.Enqueue(Tuple.Create(request, pop));
                return false;
            }

            if (request == null)
            {
                throw new ArgumentNullException("request is null");
            }
            showComplete = false;
            string additional = request.RequestedBy != null ? request.RequestedBy.AdditionalInfo : null;
            bool isRequestFromSegmentedControl = additional != null && additional.Equals("segment_item");
            var currentFragment = _fragmentManager.FindFragmentById(FragmentAreaId);

            // A pop marks the request's AdditionalInfo as "POP", creating RequestedBy if needed;
            // this also keeps it from counting as a menu request later in ShowFragment.
            if (pop)
            {
                request.RequestedBy = request.RequestedBy ?? new MvxRequestedBy();
                request.RequestedBy.AdditionalInfo = "POP";
            }
            var viewModel = _loaderService.LoadViewModel(request, null);
            // The view model gets the same RequestedBy object as the request, including any "POP"
            // marker set above.
            viewModel.RequestedBy = request.RequestedBy;
            var viewType = _finder.GetViewType(viewModel.GetType());

            var disableHeaderTransitions = false;
            string disableValue;
            // The events.recreate_view value forces a new fragment even when the same view type is
            // showing; only the exact text bool.TrueString, "True", turns it on.
            if (request.PresentationValues != null && request.PresentationValues.TryGetValue("events.recreate_view", out disableValue))
            {
                disableHeaderTransitions = bool.TrueString.Equals(disableValue);
            }

            // A new fragment is built only when the area is empty, holds a different view type, or
            // recreation is forced; otherwise the current screen stays as it is.
            if (currentFragment == null || !currentFragment.GetType().Equals(viewType) || disableHeaderTransitions)
            {
                // When a menu tap leaves an existing conference fragment, that fragment is told to
                // fade out, given the segment items for a segmented view model or the title
                // otherwise.
                var baseFragmentView = currentFragment as BaseFragmentView;
                if (baseFragmentView != null)
                {
                    var conferenceViewModel = viewModel as BaseConferenceViewModel;
                    var baseSegmentViewModel = viewModel as SegmentedViewModel;
                    if (baseSegmentViewModel != null)
                    {
                        if (IsRequestFromMenu(additional))
                        {
                            baseFragmentView.PrepareToFadeOut(baseSegmentViewModel.SegmentItems);
                        }
                    } 
                    else
                    {
                        if (IsRequestFromMenu(additional))
                        {
                            baseFragmentView.PrepareToFadeOut(conferenceViewModel != null ? conferenceViewModel.Title : null);
                        }
                    }
                }
                // An automated request whose AdditionalInfo is "BaseViewModel#DataChanged" also
                // refreshes the menu selection.
                if (IsAutomatedAction(request) && IsUpdateEvent(request)) {
                    SetMenuItemSelect();
                }
                // With the drawer open, the area is emptied at once and the real swap is pushed
                // onto OnDrawerClosedStack, posted through the handler to run from the message
                // queue; the drawer stays locked closed until that swap runs and unlocks it.
                if (CompatibilityBridge.NavigationDrawer.IsDrawerOpen(CompatibilityBridge.DrawerView))
                {
                    ClearFragmentArea();
                    CompatibilityBridge.OnDrawerClosedStack.Push(
                        arg =>
                            _handler.Post(
                                () =>
                                {
                                    ShowFragment(request, pop, additional, isRequestFromSegmentedControl, viewModel, viewType);
                                    CompatibilityBridge.NavigationDrawer.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
                                }));
                    CompatibilityBridge.NavigationDrawer.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    CompatibilityBridge.NavigationDrawer.CloseDrawer(CompatibilityBridge.DrawerView);
                }
                else
                {
                    ShowFragment(request, pop, additional, isRequestFromSegmentedControl, viewModel, viewType);
                }
            }
            else
            {
                // The same view is already shown, so no fragment load will fire and the show ends
                // here.
                showComplete = true;
            }
            return true;
        }

        private bool IsUpdateEvent(MvxViewModelRequest request)
        {
            return request != null
                && request.RequestedBy != null
                && request.RequestedBy.AdditionalInfo != null
                && request.RequestedBy.AdditionalInfo.Equals("BaseViewModel#DataChanged");
        }

        /// <summary>
        /// Puts BaseFragmentView.EmptyView into the area, by adding or replacing depending on
        /// whether a fragment is there, so the old screen is gone while the drawer closes.
        /// </summary>
        private void ClearFragmentArea()
        {
            using (var transaction = _fragmentManager.BeginTransaction())
            {
                if (_fragmentManager.FindFragmentById(FragmentAreaId) == null)
                {
                    transaction.Add(FragmentAreaId, BaseFragmentView.EmptyView);
                }
                else
                {
                    transaction.Replace(FragmentAreaId, BaseFragmentView.EmptyView);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// State shared with the hosting activity: IsStarted gates Show, BackStack holds shown
        /// requests with the current one on top, and the drawer members serve opening, closing,
        /// locking and deferred callbacks. Only BackStack is created here; the other members are
        /// set by whoever owns the bridge.
        /// </summary>
        public sealed class LegacyCompatibilityBridge
        {
            public LegacyCompatibilityBridge()
            {
                BackStack = new Stack<MvxViewModelRequest>();
            }

            public bool IsStarted { get; set; }
            public Stack<MvxViewModelRequest> BackStack { get; private set; }
            public MainMenuViewModel ViewModel { get; set; }
            public View DrawerView { get; set; }
            public Stack<Action<DrawerLayout.DrawerClosedEventArgs>> OnDrawerClosedStack { get; set; }
            public DrawerLayout NavigationDrawer { get; set; }
        }
    }
}
