// Stand-in for the Android Support v7 (AppCompat) library: ActionBarActivity/AppCompatActivity with a support action bar (a Toolbar or a kept-state bar), Toolbar, SearchView, CardView, ActionBarDrawerToggle.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    using View = Android.Views.View;
    using Toolbar = Android.Support.V7.Widget.Toolbar;

    // The support action bar: the activity's Toolbar when one is set, else one that only keeps its settings.
    public class ActionBar : Java.Lang.Object
    {
        readonly Toolbar toolbar;
        string title;

        internal ActionBar(Toolbar toolbar) { this.toolbar = toolbar; }

        public string Title { get { return toolbar == null ? title : toolbar.Title; } set { if (toolbar == null) title = value; else toolbar.Title = value; } }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public View CustomView { get; private set; }
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public float Elevation { get; set; }
        public int Height { get { return toolbar == null ? 0 : toolbar.Height; } }
        public void Show() { IsShowing = true; if (toolbar != null) toolbar.Visibility = ViewStates.Visible; }
        public void Hide() { IsShowing = false; if (toolbar != null) toolbar.Visibility = ViewStates.Gone; }
        public void SetTitle(int resId) { Title = Android.Content.Res.Resources.Instance.GetString(resId); }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { DisplayHomeAsUpEnabled = showHomeAsUp; }
        public void SetDisplayShowCustomEnabled(bool showCustom) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetDisplayUseLogoEnabled(bool useLogo) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(Drawable indicator) { if (toolbar != null) toolbar.NavigationIcon = indicator; }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetBackgroundDrawable(Drawable d) { if (toolbar != null) toolbar.Background = d; }
        public void SetCustomView(View view) { CustomView = view; }
        public void SetIcon(int resId) { }
        public void SetLogo(int resId) { }
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar supportActionBar;

        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get { return supportActionBar ?? (supportActionBar = new ActionBar(null)); } }

        // The toolbar's navigation button acts as the action bar's home (up) item, as AppCompat wires it.
        public void SetSupportActionBar(Toolbar toolbar)
        {
            supportActionBar = new ActionBar(toolbar);
            if (toolbar != null)
            {
                if (toolbar.Title == null) toolbar.Title = Title;
                toolbar.NavigationClick += (s, e) => OnOptionsItemSelected(new Android.Views.MenuItem { ItemId = Android.Resource.Id.Home });
            }
        }

        public virtual bool OnSupportNavigateUp() { Finish(); return true; }
        public void SupportRequestWindowFeature(int featureId) { }
        public Android.Support.V7.View.ActionMode StartSupportActionMode(Java.Lang.Object callback) { return null; }
    }

    public class ActionBarActivity : AppCompatActivity
    {
        public ActionBarActivity() { }
        protected ActionBarActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    // Toggles its drawer when the home item is selected, as the drawer's up button does.
    public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
        readonly Android.Support.V4.Widget.DrawerLayout drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { drawer = drawerLayout; }
        public ActionBarDrawerToggle(Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) { drawer = drawerLayout; }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        public void SyncState() { }
        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
            if (drawer.IsDrawerOpen((int)GravityFlags.Start)) drawer.CloseDrawer((int)GravityFlags.Start); else drawer.OpenDrawer((int)GravityFlags.Start);
            return true;
        }

        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}

namespace Android.Support.V7.View
{
    public abstract class ActionMode : Java.Lang.Object { }
}

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;

    public class Toolbar : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public int Gravity { get; set; }
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View v) { View = v; }
            public View View { get; private set; }
        }

        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var v = attrs.GetAttributeValue(null, "title");
            if (v != null) Title = Android.App.AppResources.Resolve(v);
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public Drawable NavigationIcon { get; set; }
        public Drawable Logo { get; set; }
        public int ContentInsetLeft { get; private set; }
        public int ContentInsetRight { get; private set; }
        public void SetTitle(int resId) { Title = Resources.GetString(resId); }
        public void SetTitleTextColor(Color color) { }
        public void SetSubtitleTextColor(Color color) { }
        public void SetNavigationIcon(int resId) { NavigationIcon = resId == 0 ? null : Resources.GetDrawable(resId); }
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { ContentInsetLeft = contentInsetLeft; ContentInsetRight = contentInsetRight; }
        public void SetContentInsetsRelative(int contentInsetStart, int contentInsetEnd) { SetContentInsetsAbsolute(contentInsetStart, contentInsetEnd); }
        public IMenu Menu { get; } = new Android.Views.Menu();
        public void InflateMenu(int resId) { new MenuInflater(Context).Inflate(resId, Menu); }
        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        // The user taps the navigation (up) button.
        public void PerformNavigationClick() { if (NavigationClick != null) NavigationClick(this, new NavigationClickEventArgs(this)); }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent); }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
        public override string ToString() { return base.ToString() + (Title == null ? "" : " \"" + Title + "\""); }
    }

    public class SearchView : LinearLayout
    {
        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; private set; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; private set; }
        }

        string query = "";

        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool Iconified { get; set; } = true;
        public string QueryHint { get; set; }
        public Java.Lang.ICharSequence QueryHintFormatted { get { return QueryHint == null ? null : new Java.Lang.String(QueryHint); } set { QueryHint = value == null ? null : value.ToString(); } }
        public string Query { get { return query; } }
        public bool SubmitButtonEnabled { get; set; }
        public int MaxWidth { get; set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public event EventHandler Close;

        // The user types (or clears) the query; with submit, presses the search key.
        public void SetQuery(string text, bool submit)
        {
            query = text ?? "";
            if (QueryTextChange != null) QueryTextChange(this, new QueryTextChangeEventArgs(true, query));
            if (submit && QueryTextSubmit != null) QueryTextSubmit(this, new QueryTextSubmitEventArgs(true, query));
        }

        public void SetIconifiedByDefault(bool iconified) { Iconified = iconified; }
        public override string ToString() { return base.ToString() + " query=\"" + query + "\""; }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public float Radius { get; set; }
        public float CardElevation { get; set; }
        public void SetCardBackgroundColor(Color color) { }
    }
}
