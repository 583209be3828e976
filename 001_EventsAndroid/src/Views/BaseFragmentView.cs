/*
 * Root fragment type for the app's MvvmCross views. OnCreateView is sealed: it lets the base
 * fragment set up its binding context, then delegates to the abstract CreateView that every
 * subclass implements. OnResume and OnPause report the fragment becoming active or inactive to an
 * analytics tracker created in the constructor. The PrepareToFadeOut overloads reconfigure the
 * navigation header with a title or segmented tabs, then call a parameterless hook. EmptyView
 * supplies a placeholder fragment that shows a spinner.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Events.Analytics;
using Events.Components.Impl;
using Events.ViewModels;

namespace Events.Android.Views
{
    /// <summary>
    /// Non-generic base, so code can hold any fragment view without knowing its view model type.
    /// </summary>
    internal abstract class
        BaseFragmentView : MvxFragment
    {
        // ReSharper disable once InconsistentNaming
        private readonly AndroidViewAnalyzer _androidViewAnalyzer;

        public BaseFragmentView()
        {
            // The tracker is bound to this fragment for its lifetime and driven from OnResume and
            // OnPause.
            _androidViewAnalyzer = new AndroidViewAnalyzer(this);
        }

        /// <summary>
        /// Creates a new placeholder fragment on every access, so callers each get their own
        /// instance.
        /// </summary>
        public static BaseFragmentView EmptyView
        {
            get { return new EmptyViewImpl(); }
        }

        [System.Obsolete]
        public event OnFragmentLoad FragmentLoaded;

        /// <summary>
        /// If a name is given and the view exists, the header with id navigationHeader shows that
        /// name as its title; otherwise the header is left as it is. The parameterless hook runs in
        /// every case.
        /// </summary>
        public virtual void PrepareToFadeOut(string name)
        {
            if (name != null && View != null)
            {
                var navigationHeader = View.FindViewById<Controls.NavigationHeader>(Resource.Id.navigationHeader);
                if (navigationHeader != null)
                {
                    navigationHeader.TitleText = name;
                    navigationHeader.Setup("ic_menu", Controls.NavigationHeader.ActionType.Title, default(NavbarButtonType));
                }
            }
            PrepareToFadeOut();
        }

        /// <summary>
        /// Works like the name overload but switches the header to tabbed mode and binds the given
        /// segment items to it.
        /// </summary>
        public virtual void PrepareToFadeOut(IEnumerable<SegmentItemViewModel> items)
        {
            if (items != null && View != null)
            {
                var navigationHeader = View.FindViewById<Controls.NavigationHeader>(Resource.Id.navigationHeader);
                if (navigationHeader != null)
                {
                    navigationHeader.Setup("ic_menu", Controls.NavigationHeader.ActionType.Tabbed, default(NavbarButtonType));
                    navigationHeader.SegmentedItemsSource = items;
                }
            }
            PrepareToFadeOut();
        }

        [System.Obsolete("Use native methods")]
        public virtual void PrepareToFadeOut()
        {
        }

        public sealed override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call prepares the binding context that CreateView receives; its own return
            // value is discarded.
            base.OnCreateView(inflater, container, savedInstanceState);

            return CreateView((IMvxAndroidBindingContext) BindingContext, container, savedInstanceState);
        }

        protected abstract View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState);

        /// <summary>
        /// Shadows MvxFragment.ViewModel with a cast, so reading it throws InvalidCastException
        /// when the view model is not a BaseConferenceViewModel.
        /// </summary>
        public virtual new BaseConferenceViewModel ViewModel
        {
            get { return (BaseConferenceViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Tracking runs after the base resume and before any FragmentLoaded subscribers are
            // called.
            _androidViewAnalyzer.TrackViewControllerBecomeActive();

            if (FragmentLoaded != null)
            {
                FragmentLoaded();
            }
        }

        public override void OnPause()
        {
            // Inactivity is reported before the base pause, the reverse of the order used in
            // OnResume.
            _androidViewAnalyzer.TrackViewControllerBecomeInactive();

            base.OnPause();
        }

        /// <summary>
        /// Placeholder view: a white layout with a 170x170 pixel indeterminate progress bar centred
        /// in it.
        /// </summary>
        private sealed class EmptyViewImpl : BaseFragmentView
        {
            private global::Android.Graphics.Color ConferenceColor
            {
                get
                {
                    // Resolved from the IoC container on each read. Color.ParseColor throws if the
                    // stored conference colour string is not a valid colour.
                    var conference = Mvx.Resolve<IConferenceManager>().CurrentConference;
                    return global::Android.Graphics.Color.ParseColor(conference.Settings.ConferenceColor);
                }
            }

            protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
            {
                var layout = new global::Android.Widget.RelativeLayout(Activity);
                layout.SetBackgroundColor(global::Android.Graphics.Color.White);
                var progress = new global::Android.Widget.ProgressBar(Activity);
                // SrcIn keeps the spinner's shape and replaces its colour with the conference
                // colour.
                progress.IndeterminateDrawable.SetColorFilter(ConferenceColor, global::Android.Graphics.PorterDuff.Mode.SrcIn);
                var progressLayoutParams = new global::Android.Widget.RelativeLayout.LayoutParams(170, 170);
                    progressLayoutParams.AddRule(global::Android.Widget.LayoutRules.CenterInParent);
                    progress.LayoutParameters = progressLayoutParams;
                    progress.Activated = true;
                layout.AddView(progress);
                return layout;
            }
        }
    }
}
