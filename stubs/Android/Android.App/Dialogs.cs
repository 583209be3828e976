// Stand-in for Android.App.Dialog, AlertDialog and ProgressDialog: a shown dialog is listed by the host (title, message, buttons, items, its own view tree) so the launcher can show and tap it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;
        bool cancelable = true;
        IDialogInterfaceOnCancelListener cancelListener;
        IDialogInterfaceOnDismissListener dismissListener;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme resource id is ignored here; on Android it picks the dialog's theme.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; private set; }
        public Window Window { get { return window ?? (window = new Window(Context)); } }
        public bool IsShowing { get; private set; }
        public string Title { get; private set; }

        public event EventHandler CancelEvent;
        public event EventHandler DismissEvent;

        public virtual void SetTitle(string title) { Title = title; }
        public void SetContentView(View view) { Window.SetContentView(view); }
        public void SetCancelable(bool flag) { cancelable = flag; }
        /// <summary>
        /// This does nothing in the stub; on Android it records whether a touch outside the dialog
        /// cancels it, and also makes the dialog cancelable.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismissListener = listener; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        public virtual void OnBackPressed() { if (cancelable) Cancel(); }

        bool created;
        public virtual void Show()
        {
            if (IsShowing) return;
            if (!created) { created = true; OnCreate(null); }
            IsShowing = true;
            AndroidHost.ShowDialog(this);
            OnStart();
        }

        public virtual void Hide() { IsShowing = false; AndroidHost.HideDialog(this); }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidHost.HideDialog(this);
            OnStop();
            // The dismiss listener and event run at once inside Dismiss here, as do the cancel
            // ones inside Cancel; Android posts these as messages to the dialog's handler, so they
            // run later.
            if (dismissListener != null) dismissListener.OnDismiss(this);
            if (DismissEvent != null) DismissEvent(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (cancelListener != null) cancelListener.OnCancel(this);
            if (CancelEvent != null) CancelEvent(this, EventArgs.Empty);
            Dismiss();
        }

        internal virtual string Describe() { return Title; }
    }

    public class AlertDialog : Dialog
    {
        internal string Message;
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemClick;
        internal readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context) { }

        public void SetMessage(string message) { Message = message; }

        // Taps a button (DialogInterface.Button*) or an item (its index) as the user would; a button dismisses the dialog afterwards.
        internal bool Click(int which)
        {
            KeyValuePair<string, EventHandler<DialogClickEventArgs>> button;
            if (which >= 0 && Items != null && which < Items.Length)
            {
                if (ItemClick != null) ItemClick(this, new DialogClickEventArgs(which));
                Dismiss();
                return true;
            }
            if (!Buttons.TryGetValue(which, out button)) return false;
            if (button.Value != null) button.Value(this, new DialogClickEventArgs(which));
            Dismiss();
            return true;
        }

        internal override string Describe() { return Title + (Message == null ? "" : ": " + Message); }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            string[] items;
            EventHandler<DialogClickEventArgs> itemClick;
            bool cancelable = true;
            IDialogInterfaceOnCancelListener cancelListener;
            readonly Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context) { this.context = context; }
            /// <summary>
            /// The theme resource id is ignored here, unlike Android, where it styles the built
            /// dialog.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }

            static EventHandler<DialogClickEventArgs> FromListener(IDialogInterfaceOnClickListener l)
            {
                return l == null ? null : new EventHandler<DialogClickEventArgs>((s, e) => l.OnClick((IDialogInterface)s, e.Which));
            }

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
                return this;
            }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; itemClick = handler; return this; }
            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) { return SetItems(items, FromListener(listener)); }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonPositive, text, handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonNegative, text, handler); }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context) { Message = message, Items = items, ItemClick = itemClick };
                d.SetTitle(title);
                d.SetCancelable(cancelable);
                d.SetOnCancelListener(cancelListener);
                foreach (var b in buttons) d.Buttons[b.Key] = b.Value;
                return d;
            }

            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public bool Indeterminate { get; set; }
        public int Progress { get; set; }

        /// <summary>
        /// This overload passes indeterminate as true; Android's ProgressDialog passes false for
        /// indeterminate and false for cancelable.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message) { return Show(context, title, message, true, false); }
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var d = new ProgressDialog(context) { Indeterminate = indeterminate };
            d.SetTitle(title);
            d.SetMessage(message);
            d.SetCancelable(cancelable);
            d.Show();
            return d;
        }
    }
}
