// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid.Views: Mvx activities (binding context, view model loaded from the launching intent), the splash screen that runs Setup, the intent-based view presenter and its dispatcher, and the views container.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner, IMvxLayoutInflater
    {
        object DataContext { get; set; }
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxAndroidSplashScreenActivity
    {
        void InitializationComplete();
    }

    public interface IMvxAndroidViewsContainer : IMvxViewsContainer
    {
        Type GetViewModelType(Type viewType);
    }

    public class MvxAndroidViewsContainer : IMvxAndroidViewsContainer
    {
        private readonly Dictionary<Type, Type> _viewsByViewModel = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Type> _viewModelsByView = new Dictionary<Type, Type>();

        public void Add(Type viewModelType, Type viewType)
        {
            lock (_viewsByViewModel)
            {
                _viewsByViewModel[viewModelType] = viewType;
                _viewModelsByView[viewType] = viewModelType;
            }
        }

        public Type GetViewType(Type viewModelType)
        {
            Type viewType;
            lock (_viewsByViewModel)
                if (viewModelType != null && _viewsByViewModel.TryGetValue(viewModelType, out viewType))
                    return viewType;
            throw new KeyNotFoundException("Could not find view for " + viewModelType);
        }

        public Type GetViewModelType(Type viewType)
        {
            Type viewModelType;
            lock (_viewsByViewModel)
                return viewType != null && _viewModelsByView.TryGetValue(viewType, out viewModelType) ? viewModelType : null;
        }
    }

    // What MvxActivity does at its lifecycle points, for activities on other bases (e.g. an AppCompat one) to call.
    public static class MvxActivityViewExtensions
    {
        public const string LaunchDataKey = "MvxLaunchData";

        // Runs Setup if it has not run, reports the activity as created, and loads its view model from the launching intent unless it has one.
        public static void OnViewCreate(this IMvxAndroidView view, Bundle bundle)
        {
            var activity = (Activity)view;
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext).EnsureInitialized(activity);
            IMvxAndroidActivityLifetimeListener listener;
            if (Mvx.TryResolve(out listener))
                listener.OnCreate(activity);
            if (view.ViewModel != null)
                return;
            var request = RequestFromIntent(activity.Intent, activity.GetType());
            if (request == null)
                return;
            IMvxBundle savedState = null;
            IMvxSavedStateConverter converter;
            if (bundle != null && Mvx.TryResolve(out converter))
                savedState = converter.Read(bundle);
            view.ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, savedState);
        }

        public static void OnViewSaveInstanceState(this IMvxAndroidView view, Bundle outState)
        {
            IMvxSavedStateConverter converter;
            if (view.ViewModel != null && Mvx.TryResolve(out converter))
                converter.Write(outState, view.ViewModel.SaveStateBundle());
        }

        public static void OnViewDestroy(this IMvxAndroidView view)
        {
            IMvxAndroidActivityLifetimeListener listener;
            if (Mvx.TryResolve(out listener))
                listener.OnDestroy((Activity)view);
        }

        // The request serialized into the intent, else one for the view model mapped to this activity type.
        public static MvxViewModelRequest RequestFromIntent(Intent intent, Type viewType)
        {
            var text = intent == null ? null : intent.GetStringExtra(LaunchDataKey);
            if (text != null)
                return Mvx.Resolve<IMvxNavigationSerializer>().Serializer.DeserializeObject<MvxViewModelRequest>(text);
            IMvxAndroidViewsContainer container;
            var viewModelType = Mvx.TryResolve(out container) ? container.GetViewModelType(viewType) : null;
            return viewModelType == null ? null : new MvxViewModelRequest(viewModelType, null, null, MvxRequestedBy.Unknown);
        }
    }

    public class MvxActivity : Activity, IMvxAndroidView
    {
        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        public override void SetContentView(int layoutResId)
        {
            SetContentView(this.BindingInflate(layoutResId, null));
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (!(this is IMvxAndroidSplashScreenActivity))
                this.OnViewCreate(bundle);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            this.OnViewSaveInstanceState(outState);
        }

        protected override void OnDestroy()
        {
            this.OnViewDestroy();
            base.OnDestroy();
        }
    }

    // Shows its layout, runs Setup, then (once resumed and set up) TriggerFirstNavigate starts the app.
    public abstract class MvxSplashScreenActivity : MvxActivity, IMvxAndroidSplashScreenActivity
    {
        private readonly int _resourceId;
        private bool _isResumed;
        private bool _isInitialized;
        private bool _navigated;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(_resourceId);
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).InitializeFromSplashScreen(this);
            IMvxAndroidActivityLifetimeListener listener;
            if (Mvx.TryResolve(out listener))
                listener.OnCreate(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _isResumed = true;
            NavigateWhenReady();
        }

        protected override void OnPause()
        {
            _isResumed = false;
            base.OnPause();
        }

        public virtual void InitializationComplete()
        {
            _isInitialized = true;
            NavigateWhenReady();
        }

        private void NavigateWhenReady()
        {
            if (!_isResumed || !_isInitialized || _navigated)
                return;
            _navigated = true;
            new Handler(Looper.MainLooper).Post(TriggerFirstNavigate);
        }

        protected virtual void TriggerFirstNavigate()
        {
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    public interface IMvxAndroidViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }

    // Starts the activity mapped to the requested view model, with the request serialized into the intent.
    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        protected Activity Activity
        {
            get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        public virtual void Show(MvxViewModelRequest request)
        {
            Show(CreateIntentForRequest(request));
        }

        public virtual void Show(Intent intent)
        {
            var activity = Activity;
            // With no top activity, this stub starts the activity from the application context as
            // a new task; MvvmCross 3's presenter logs a warning and starts nothing.
            if (activity == null)
            {
                MvxTrace.Warning("No top activity: starting {0} from the application context", intent.Component);
                intent.AddFlags(ActivityFlags.NewTask);
                Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.StartActivity(intent);
                return;
            }
            activity.StartActivity(intent);
        }

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var viewType = Mvx.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType);
            var intent = new Intent(Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext, viewType);
            intent.PutExtra(MvxActivityViewExtensions.LaunchDataKey, Mvx.Resolve<IMvxNavigationSerializer>().Serializer.SerializeObject(request));
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }

        /// <summary>
        /// This stub only logs a warning for every hint, a close hint included; MvvmCross 3's
        /// presenter handles a close hint by finishing the top activity when that activity shows
        /// the view model to close.
        /// </summary>
        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            MvxTrace.Warning("Hint ignored: {0}", hint == null ? "null" : hint.GetType().Name);
        }
    }

    // The view dispatcher: hands requests and hints to the presenter on the main thread.
    public class MvxAndroidViewDispatcher : MvxAndroidMainThreadDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxAndroidViewPresenter _presenter;

        public MvxAndroidViewDispatcher(IMvxAndroidViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            return RequestMainThreadAction(() => _presenter.Show(request));
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            return RequestMainThreadAction(() => _presenter.ChangePresentation(hint));
        }
    }
}

// Namespaces the code imports and takes nothing from.
namespace Cirrious.MvvmCross.Droid
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cirrious.MvvmCross.Droid.FullFragging.Fragments
{
    internal static class NamespaceMarker
    {
    }
}

namespace CrossUI.Core.Domain
{
    internal static class NamespaceMarker
    {
    }
}
