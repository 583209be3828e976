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
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context Context { get; private set; }
        public Activity OwnerActivity { get { return Context as Activity; } set { } }
        public Window Window { get { return window ?? (window = new Window(Context)); } }
        public bool IsShowing { get; private set; }
        public string Title { get; private set; }
        public View CurrentFocus { get { return Window.CurrentFocus; } }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(Context); } }

        public event EventHandler CancelEvent;
        public event EventHandler DismissEvent;
        public event EventHandler ShowEvent;

        public virtual void SetTitle(string title) { Title = title; }
        public virtual void SetTitle(int titleId) { Title = Context.GetString(titleId); }
        public virtual void SetTitle(Java.Lang.ICharSequence title) { Title = title == null ? null : title.ToString(); }
        public void SetContentView(View view) { Window.SetContentView(view); }
        public void SetContentView(int layoutResID) { Window.SetContentView(LayoutInflater.Inflate(layoutResID, Window.ContentFrame, false)); }
        public void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; Window.SetContentView(view); }
        public View FindViewById(int id) { return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }
        public void SetCancelable(bool flag) { cancelable = flag; }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismissListener = listener; }
        internal bool Cancelable { get { return cancelable; } }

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
            if (ShowEvent != null) ShowEvent(this, EventArgs.Empty);
        }

        public virtual void Hide() { IsShowing = false; AndroidHost.HideDialog(this); }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidHost.HideDialog(this);
            OnStop();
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
        protected AlertDialog(Context context, int themeResId) : base(context) { }

        public void SetMessage(string message) { Message = message; }
        public void SetMessage(Java.Lang.ICharSequence message) { Message = message == null ? null : message.ToString(); }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) { Buttons[whichButton] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler); }
        public void SetView(View view) { SetContentView(view); }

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
            View view;
            string[] items;
            EventHandler<DialogClickEventArgs> itemClick;
            bool cancelable = true;
            IDialogInterfaceOnCancelListener cancelListener;
            IDialogInterfaceOnDismissListener dismissListener;
            readonly Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            public Context Context { get { return context; } }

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
            public Builder SetTitle(int titleId) { title = context.GetString(titleId); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { this.title = title == null ? null : title.ToString(); return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.GetString(messageId); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { this.message = message == null ? null : message.ToString(); return this; }
            public Builder SetIcon(int iconId) { return this; }
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) { return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.From(context).Inflate(layoutResId, null); return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismissListener = listener; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; itemClick = handler; return this; }
            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) { return SetItems(items, FromListener(listener)); }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) { return SetItems(context.Resources.GetStringArray(itemsId), handler); }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonPositive, text, handler); }
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) { return Button(DialogInterface.ButtonPositive, text, FromListener(listener)); }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonPositive, context.GetString(textId), handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonNegative, text, handler); }
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) { return Button(DialogInterface.ButtonNegative, text, FromListener(listener)); }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonNegative, context.GetString(textId), handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(DialogInterface.ButtonNeutral, text, handler); }
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) { return Button(DialogInterface.ButtonNeutral, text, FromListener(listener)); }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context) { Message = message, Items = items, ItemClick = itemClick };
                d.SetTitle(title);
                d.SetCancelable(cancelable);
                d.SetOnCancelListener(cancelListener);
                d.SetOnDismissListener(dismissListener);
                foreach (var b in buttons) d.Buttons[b.Key] = b.Value;
                if (view != null) d.SetContentView(view);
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
        public ProgressDialog(Context context, int theme) : base(context) { }

        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        public int Max { get; set; }
        public ProgressDialogStyle ProgressStyle { get; set; }
        public void SetProgressStyle(ProgressDialogStyle style) { ProgressStyle = style; }

        public static ProgressDialog Show(Context context, string title, string message) { return Show(context, title, message, true, false); }
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) { return Show(context, title, message, indeterminate, false); }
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

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
}
