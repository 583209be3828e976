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
        /// <summary>
        /// Stands in for AppCompat's support action bar, which writes its title, icon and
        /// background to the Toolbar that SetSupportActionBar gave it, and without one keeps only
        /// the title.
        /// </summary>
        readonly Toolbar toolbar;
        string title;

        internal ActionBar(Toolbar toolbar) { this.toolbar = toolbar; }

        public string Title { get { return toolbar == null ? title : toolbar.Title; } set { if (toolbar == null) title = value; else toolbar.Title = value; } }
        public void Hide() { if (toolbar != null) toolbar.Visibility = ViewStates.Gone; }
        /// <summary>
        /// This method and the two after it keep nothing, while in AppCompat each changes what the
        /// bar shows.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetDisplayShowCustomEnabled(bool showCustom) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetHomeAsUpIndicator(Drawable indicator) { if (toolbar != null) toolbar.NavigationIcon = indicator; }
        public void SetBackgroundDrawable(Drawable d) { if (toolbar != null) toolbar.Background = d; }
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar supportActionBar;

        public AppCompatActivity() { }

        public ActionBar SupportActionBar { get { return supportActionBar ?? (supportActionBar = new ActionBar(null)); } }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            supportActionBar = new ActionBar(toolbar);
            if (toolbar != null && toolbar.Title == null) toolbar.Title = Title;
        }
    }

    public class ActionBarActivity : AppCompatActivity
    {
        public ActionBarActivity() { }
    }
}

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;

    public class Toolbar : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }

        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var v = attrs.GetAttributeValue(null, "title");
            if (v != null) Title = Android.App.AppResources.Resolve(v);
        }

        public string Title { get; set; }
        public Drawable NavigationIcon { get; set; }
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { }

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

        public bool Iconified { get; set; } = true;
        public string QueryHint { get; set; }
        public string Query { get { return query; } }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        // The user types (or clears) the query; with submit, presses the search key.
        public void SetQuery(string text, bool submit)
        {
            query = text ?? "";
            if (QueryTextChange != null) QueryTextChange(this, new QueryTextChangeEventArgs(true, query));
            // With submit, the query is passed on even when it is empty, while AppCompat's
            // SearchView submits only a non-empty query.
            if (submit && QueryTextSubmit != null) QueryTextSubmit(this, new QueryTextSubmitEventArgs(true, query));
        }
        public override string ToString() { return base.ToString() + " query=\"" + query + "\""; }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }
}
