// Stand-in for the Android Support v4 library's fragments (Fragment, FragmentActivity, FragmentManager, transactions, back stack, DialogFragment, pager adapters) and NotificationCompat: fragments run their real lifecycle, following their host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    internal enum FragmentState { Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4 }

    public class Fragment : Java.Lang.Object
    {
        internal FragmentState State;
        internal FragmentManager Manager;
        internal FragmentActivity Host;
        internal int ContainerId;
        FragmentManager childManager;

        public Fragment() { }

        public FragmentActivity Activity { get { return Host; } }
        public View View { get; private set; }
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager { get { return Manager; } }
        public FragmentManager ChildFragmentManager { get { return childManager ?? (childManager = new FragmentManager(Host, this) { State = State }); } }
        public string Tag { get; internal set; }
        public bool IsAdded { get { return Host != null && Manager != null && Manager.Contains(this); } }
        public bool IsDetached { get; internal set; }
        public bool IsHidden { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnLowMemory() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        // Moves this fragment up or down its lifecycle to the state given, as Android's FragmentManager does.
        internal void MoveToState(FragmentState target)
        {
            if (State < target)
            {
                if (State == FragmentState.Initializing)
                {
                    // Lifecycle callbacks here always get a null savedInstanceState, so state
                    // written in OnSaveInstanceState never comes back. The support library passes
                    // the saved Bundle when the activity is recreated.
                    OnCreate(null);
                    State = FragmentState.Created;
                    if (childManager != null) childManager.DispatchState(State);
                }
                if (State == FragmentState.Created && target > FragmentState.Created)
                {
                    var container = ContainerId == 0 ? null : Manager.FindContainer(ContainerId);
                    if (ContainerId != 0 && container == null && !(this is DialogFragment))
                        throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + ContainerId.ToString("x") + " (" + Android.App.AppResources.NameOf(ContainerId) + ") for fragment " + GetType().Name);
                    View = OnCreateView(Host.LayoutInflater, container, null);
                    if (View != null)
                    {
                        if (container != null && View.Parent == null) container.AddView(View);
                        if (IsHidden) View.Visibility = ViewStates.Gone;
                    }
                    OnActivityCreated(null);
                    if (View != null) OnViewStateRestored(null);
                    State = FragmentState.ActivityCreated;
                    if (childManager != null) childManager.DispatchState(State);
                }
                if (State == FragmentState.ActivityCreated && target > FragmentState.ActivityCreated)
                {
                    OnStart();
                    State = FragmentState.Started;
                    if (childManager != null) childManager.DispatchState(State);
                }
                if (State == FragmentState.Started && target > FragmentState.Started)
                {
                    OnResume();
                    State = FragmentState.Resumed;
                    if (childManager != null) childManager.DispatchState(State);
                }
                return;
            }
            if (State == FragmentState.Resumed && target < FragmentState.Resumed)
            {
                if (childManager != null) childManager.DispatchState(FragmentState.Started);
                OnPause();
                State = FragmentState.Started;
            }
            if (State == FragmentState.Started && target < FragmentState.Started)
            {
                if (childManager != null) childManager.DispatchState(FragmentState.ActivityCreated);
                OnStop();
                State = FragmentState.ActivityCreated;
            }
            if (State == FragmentState.ActivityCreated && target < FragmentState.ActivityCreated)
            {
                if (childManager != null) childManager.DispatchState(FragmentState.Created);
                OnDestroyView();
                if (View != null && View.Parent is ViewGroup) ((ViewGroup)View.Parent).RemoveView(View);
                View = null;
                State = FragmentState.Created;
            }
            if (State == FragmentState.Created && target < FragmentState.Created)
            {
                if (childManager != null) { childManager.DispatchState(FragmentState.Initializing); childManager = null; }
                OnDestroy();
                OnDetach();
                State = FragmentState.Initializing;
            }
        }

        internal void SetHidden(bool hidden)
        {
            if (IsHidden == hidden) return;
            IsHidden = hidden;
            if (View != null) View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
        }

        internal void PerformSaveInstanceState(Bundle outState)
        {
            OnSaveInstanceState(outState);
            if (childManager != null) childManager.SaveState(outState);
        }

        public override string ToString() { return GetType().Name + "{" + (Tag ?? "") + (ContainerId == 0 ? "" : " id=" + (Android.App.AppResources.NameOf(ContainerId) ?? ContainerId.ToString())) + "}"; }
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager { get { return fragments ?? (fragments = new FragmentManager(this, null)); } }

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.DispatchState(FragmentState.Created); }
        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(FragmentState.ActivityCreated);
            SupportFragmentManager.DispatchState(FragmentState.Started);
        }
        protected override void OnResume() { base.OnResume(); SupportFragmentManager.DispatchState(FragmentState.Resumed); }
        protected override void OnPause() { SupportFragmentManager.DispatchState(FragmentState.Started); base.OnPause(); }
        protected override void OnStop() { SupportFragmentManager.DispatchState(FragmentState.ActivityCreated); base.OnStop(); }
        protected override void OnDestroy() { SupportFragmentManager.DispatchState(FragmentState.Initializing); base.OnDestroy(); }
        protected override void OnSaveInstanceState(Bundle outState) { base.OnSaveInstanceState(outState); SupportFragmentManager.SaveState(outState); }

        // Back pops the fragment back stack first, as the support library's FragmentActivity does.
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }

        Fragment resultFragment;

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            var f = resultFragment;
            resultFragment = null;
            if (f != null) f.OnActivityResult(requestCode, (int)resultCode, data);
        }
    }

    public interface IFragmentManagerOnBackStackChangedListener : IJavaObject { void OnBackStackChanged(); }

    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        public interface IBackStackEntry : IJavaObject
        {
        }

        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        readonly List<IFragmentManagerOnBackStackChangedListener> listeners = new List<IFragmentManagerOnBackStackChangedListener>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        readonly FragmentActivity host;
        internal readonly Fragment Parent;
        internal FragmentState State;
        int nextIndex;

        internal FragmentManager(FragmentActivity host, Fragment parent) { this.host = host; Parent = parent; }

        public IList<Fragment> Fragments { get { return added.ToList(); } }
        internal bool Contains(Fragment f) { return added.Contains(f); }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }

        // A fragment with that id (its container's) or declared with it in a layout; the last added first.
        public Fragment FindFragmentById(int id) { return added.LastOrDefault(f => f.ContainerId == id); }

        internal ViewGroup FindContainer(int id)
        {
            if (Parent != null) return Parent.View == null ? null : Parent.View.FindViewById(id) as ViewGroup;
            return host.FindViewById(id) as ViewGroup;
        }

        internal void Enqueue(FragmentTransaction t)
        {
            pending.Add(t);
            AndroidHost.Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            var any = false;
            while (pending.Count > 0)
            {
                var t = pending[0];
                pending.RemoveAt(0);
                Run(t);
                any = true;
            }
            return any;
        }

        void Run(FragmentTransaction t)
        {
            t.Execute();
            if (t.AddedToBackStack)
            {
                t.Index = nextIndex++;
                backStack.Add(t);
                foreach (var l in listeners.ToArray()) l.OnBackStackChanged();
            }
        }

        internal void Run(FragmentTransaction t, bool now)
        {
            if (now) Run(t); else Enqueue(t);
        }

        internal void AddFragment(Fragment f)
        {
            if (added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            f.Manager = this;
            f.Host = host;
            added.Add(f);
            f.MoveToState(State);
        }

        internal void RemoveFragment(Fragment f)
        {
            if (!added.Contains(f)) return;
            // Removal always takes the fragment down to Initializing, calling OnDestroy and
            // OnDetach, even when its transaction is on the back stack. The support library stops
            // such a fragment at Created and only destroys its view, whereas a pop here runs
            // OnCreate again on the same instance.
            f.MoveToState(FragmentState.Initializing);
            added.Remove(f);
        }

        internal void DetachFragment(Fragment f, bool detach)
        {
            f.IsDetached = detach;
            f.MoveToState(detach ? FragmentState.Created : State);
        }

        internal void DispatchState(FragmentState state)
        {
            State = state;
            foreach (var f in added.ToList()) if (!f.IsDetached) f.MoveToState(state);
        }

        /// <summary>
        /// Each fragment writes into a new Bundle that is then dropped, and outState is left
        /// untouched, so nothing of the fragments survives. The support library stores their state
        /// in the activity's outState and re-creates them from it.
        /// </summary>
        internal void SaveState(Bundle outState) { foreach (var f in added.ToList()) f.PerformSaveInstanceState(new Bundle()); }

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0) return false;
            return PopTo(backStack.Count - 1, PopBackStackInclusive);
        }

        bool PopTo(int index, int flags)
        {
            if (index < 0) return false;
            if ((flags & PopBackStackInclusive) == 0) index++;
            if (index >= backStack.Count) return false;
            while (backStack.Count > index)
            {
                var t = backStack[backStack.Count - 1];
                backStack.RemoveAt(backStack.Count - 1);
                t.Reverse();
            }
            foreach (var l in listeners.ToArray()) l.OnBackStackChanged();
            return true;
        }
    }

    public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {

        enum Op { Add, Remove, Replace, Hide, Show, Attach, Detach }

        sealed class Step
        {
            public Op Op;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public List<Fragment> Removed = new List<Fragment>();
        }

        readonly FragmentManager manager;
        readonly List<Step> steps = new List<Step>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        internal bool AddedToBackStack { get; private set; }
        internal int Index { get; set; } = -1;

        FragmentTransaction Add(Op op, Fragment f, int containerId, string tag)
        {
            steps.Add(new Step { Op = op, Fragment = f, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) { return Add(Op.Add, fragment, 0, tag); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(Op.Add, fragment, containerViewId, null); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Add(Op.Add, fragment, containerViewId, tag); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Add(Op.Replace, fragment, containerViewId, null); }
        public FragmentTransaction Remove(Fragment fragment) { return Add(Op.Remove, fragment, 0, null); }

        // Commit runs the transaction from the main looper (as Android does); the "Now" forms run it at once.
        public int Commit() { CheckCommit(); manager.Run(this, false); return AddedToBackStack ? 0 : -1; }
        /// <summary>
        /// Commit here never checks whether the activity has saved its state, so this form is the
        /// same as Commit. The support library's Commit throws IllegalStateException once
        /// onSaveInstanceState has run.
        /// </summary>
        public int CommitAllowingStateLoss() { return Commit(); }
        public void CommitNow() { CheckCommit(); manager.Run(this, true); }
        public void CommitNowAllowingStateLoss() { CommitNow(); }
        void CheckCommit() { if (committed) throw new Java.Lang.IllegalStateException("commit already called"); committed = true; }

        // Dispose releases only the wrapper; a committed transaction still runs.
        protected override void Dispose(bool disposing) { }

        internal void Execute()
        {
            foreach (var s in steps)
            {
                switch (s.Op)
                {
                    case Op.Add:
                        s.Fragment.ContainerId = s.ContainerId;
                        if (s.Tag != null) s.Fragment.Tag = s.Tag;
                        manager.AddFragment(s.Fragment);
                        break;
                    case Op.Replace:
                        s.Removed = manager.Fragments.Where(f => f.ContainerId == s.ContainerId && f != s.Fragment).ToList();
                        foreach (var f in s.Removed) manager.RemoveFragment(f);
                        s.Fragment.ContainerId = s.ContainerId;
                        if (s.Tag != null) s.Fragment.Tag = s.Tag;
                        manager.AddFragment(s.Fragment);
                        break;
                    case Op.Remove: manager.RemoveFragment(s.Fragment); break;
                    case Op.Hide: s.Fragment.SetHidden(true); break;
                    case Op.Show: s.Fragment.SetHidden(false); break;
                    case Op.Detach: manager.DetachFragment(s.Fragment, true); break;
                    case Op.Attach: manager.DetachFragment(s.Fragment, false); break;
                }
            }
        }

        // Undoes the steps, last first, when the back stack pops.
        internal void Reverse()
        {
            foreach (var s in Enumerable.Reverse(steps))
            {
                switch (s.Op)
                {
                    case Op.Add: manager.RemoveFragment(s.Fragment); break;
                    case Op.Replace:
                        manager.RemoveFragment(s.Fragment);
                        foreach (var f in s.Removed) manager.AddFragment(f);
                        break;
                    case Op.Remove: manager.AddFragment(s.Fragment); break;
                    case Op.Hide: s.Fragment.SetHidden(false); break;
                    case Op.Show: s.Fragment.SetHidden(true); break;
                    case Op.Detach: manager.DetachFragment(s.Fragment, false); break;
                    case Op.Attach: manager.DetachFragment(s.Fragment, true); break;
                }
            }
        }
    }

    // Its dialog is created when it is added and shown while it is started.
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {

        public DialogFragment() { }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;
        public int Theme { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity, Theme); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!dismissing) Dismiss();
        }

        bool dismissing;
        public void Dismiss() { DismissInternal(); }

        void DismissInternal()
        {
            if (dismissing) return;
            dismissing = true;
            if (Dialog != null) Dialog.Dismiss();
            if (FragmentManager != null && IsAdded) FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (!ShowsDialog) return;
            dismissing = false;
            Dialog = OnCreateDialog(savedInstanceState);
            if (View != null) Dialog.SetContentView(View);
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }

        public override void OnStart() { base.OnStart(); if (Dialog != null) Dialog.Show(); }
        public override void OnStop() { base.OnStop(); if (Dialog != null && !dismissing) Dialog.Hide(); }
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null) { dismissing = true; Dialog.Dismiss(); Dialog = null; }
        }
    }


    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        FragmentTransaction current;
        readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment f;
            if (fragments.TryGetValue(position, out f)) return f;
            f = GetItem(position);
            fragments[position] = f;
            if (current == null) current = manager.BeginTransaction();
            current.Add(container.Id, f);
            return f;
        }

        /// <summary>
        /// The fragment's state is not kept before it is removed, so coming back to this position
        /// calls GetItem and builds a fresh fragment. The support library saves each destroyed
        /// page's state and hands it to the new one.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var f = (Fragment)@object;
            fragments.Remove(position);
            if (current == null) current = manager.BeginTransaction();
            current.Remove(f);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (current == null) return;
            current.CommitNowAllowingStateLoss();
            current = null;
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) { return ((Fragment)@object).View == view; }
    }

    public static class NotificationCompat
    {

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { n.Extras.PutString("android.title", title); return this; }
            public Builder SetContentText(string text) { n.Extras.PutString("android.text", text); return this; }
            /// <summary>
            /// SetSmallIcon, SetLargeIcon and SetNumber ignore their values here; the support
            /// library stores each of them in the notification it builds.
            /// </summary>
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) { return this; }
            public Builder SetAutoCancel(bool autoCancel) { if (autoCancel) n.Flags |= NotificationFlags.AutoCancel; else n.Flags &= ~NotificationFlags.AutoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetNumber(int number) { return this; }
            /// <summary>
            /// This returns the one Notification that the builder keeps changing, so a later setter
            /// also alters notifications built before it. The support library builds a new
            /// Notification on each call.
            /// </summary>
            public Notification Build() { return n; }
        }

    }
}

namespace Android.Support.V4.Content
{
    // In-process broadcasts: only receivers registered here hear them, delivered from the main looper.
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static LocalBroadcastManager instance;
        public static LocalBroadcastManager GetInstance(Context context) { return instance ?? (instance = new LocalBroadcastManager()); }
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidHost.RegisterReceiver(receiver, filter, "local"); }
        public void UnregisterReceiver(BroadcastReceiver receiver) { AndroidHost.UnregisterReceiver(receiver, "local"); }
        public bool SendBroadcast(Intent intent) { AndroidHost.SendBroadcast(AndroidHost.Application, intent, false, "local"); return true; }
    }

}
