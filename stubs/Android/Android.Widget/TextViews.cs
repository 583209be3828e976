// Stand-in for Android.Widget's text widgets (TextView, EditText, Button, CompoundButton, CheckBox) and Toast: text and state are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Keeps text, colour, text size and line limits, and works out its size from the paint's text
    /// width, since there is no layout object behind it. SetText calls watchers and events in
    /// Android's order of before, on and after, and builds each Editable afresh from the new
    /// string.
    /// </summary>
    public class TextView : View
    {
        public enum BufferType { Normal = 0, Spannable = 1 }

        public class EditorActionEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public ImeAction ActionId { get; private set; }
        }

        string text = "";
        ColorStateList textColors = ColorStateList.ValueOf(Color.Black);
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        readonly TextPaint paint = new TextPaint { TextSize = 14 * Android.Content.Res.Resources.Instance.DisplayMetrics.ScaledDensity };

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var a = new LayoutAttributes(attrs);
            var s = a.String("text");
            if (s != null) text = s;
            var c = a.Color("textColor");
            if (c.HasValue) textColors = ColorStateList.ValueOf(c.Value);
            var size = a.Dimension("textSize", 0);
            if (size > 0) paint.TextSize = size;
            MaxLines = a.Int("maxLines", a.Bool("singleLine") == true ? 1 : a.Int("lines", int.MaxValue));
        }

        public virtual string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public void SetText(string value, BufferType type)
        {
            var old = text;
            value = value ?? "";
            var ws = watchers.ToArray();
            foreach (var w in ws) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, value.Length);
            text = value;
            OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            foreach (var w in ws) w.OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            if (TextChanged != null) TextChanged(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, old.Length, value.Length));
            var editable = new Editable(value);
            foreach (var w in ws) w.AfterTextChanged(editable);
            if (AfterTextChanged != null) AfterTextChanged(this, new AfterTextChangedEventArgs(editable));
            if (old != value) RequestLayout();
        }
        public void SetText(Java.Lang.ICharSequence value, BufferType type) { SetText(value == null ? null : value.ToString(), type); }
        public void SetText(int resid) { Text = Resources.GetString(resid); }
        public void SetText(char[] chars, int start, int len) { Text = new string(chars, start, len); }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }

        public Color CurrentTextColor { get { return new Color(textColors.GetColorForState(GetDrawableState(), textColors.DefaultColor)); } }
        public void SetTextColor(Color color) { textColors = ColorStateList.ValueOf(color); }
        public void SetTextColor(ColorStateList colors) { textColors = colors ?? ColorStateList.ValueOf(Color.Black); }
        public void SetTextSize(ComplexUnitType unit, float size) { paint.TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics); RequestLayout(); }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { paint.Typeface = Typeface.Create(tf, style); }
        public TextPaint Paint { get { return paint; } }
        public GravityFlags Gravity { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; } = int.MaxValue;
        public void SetMaxLines(int maxLines) { MaxLines = maxLines; RequestLayout(); }
        public void SetLines(int lines) { MaxLines = lines; RequestLayout(); }
        public int LineHeight { get { return (int)(paint.FontSpacing + 0.5f); } }
        /// <summary>
        /// On Android, LineCount comes from the laid-out text and is 0 before layout. Here it is
        /// estimated from the current width and the paint, is never below 1 and is capped at
        /// MaxLines.
        /// </summary>
        public int LineCount { get { return Math.Min(MaxLines, Math.Max(1, EstimatedLines())); } }
        /// <summary>
        /// The filters are dropped. Android runs them on text as it is set, but here text is stored
        /// exactly as given.
        /// </summary>
        public void SetFilters(IInputFilter[] filters) { }
        /// <summary>
        /// This stub has no compound drawables, so these equal the plain padding. Android adds each
        /// drawable's size and the drawable padding.
        /// </summary>
        public virtual int CompoundPaddingLeft { get { return PaddingLeft; } }
        public virtual int CompoundPaddingTop { get { return PaddingTop; } }
        public virtual int CompoundPaddingRight { get { return PaddingRight; } }
        public virtual int CompoundPaddingBottom { get { return PaddingBottom; } }
        public virtual int CompoundPaddingStart { get { return PaddingLeft; } }
        public virtual int CompoundPaddingEnd { get { return PaddingRight; } }
        public virtual int ExtendedPaddingTop { get { return PaddingTop; } }
        public virtual int ExtendedPaddingBottom { get { return PaddingBottom; } }

        int EstimatedLines()
        {
            var width = Width - CompoundPaddingLeft - CompoundPaddingRight;
            var lines = text.Split('\n');
            if (width <= 0) return lines.Length;
            return lines.Sum(l => Math.Max(1, (int)Math.Ceiling(paint.MeasureText(l) / width)));
        }

        // Wraps its text: the width that is asked for, the height of its lines at its text size.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var textWidth = (int)text.Split('\n').Max(l => paint.MeasureText(l)) + PaddingLeft + PaddingRight;
            var w = ResolveSize(Math.Max(textWidth, SuggestedMinimumWidth), widthMeasureSpec);
            var inner = w - PaddingLeft - PaddingRight;
            var lines = text.Split('\n').Sum(l => inner <= 0 ? 1 : Math.Max(1, (int)Math.Ceiling(paint.MeasureText(l) / inner)));
            var h = ResolveSize(Math.Max(Math.Min(lines, MaxLines) * LineHeight + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec);
            SetMeasuredDimension(w, h);
        }

        public override string ToString() { return base.ToString() + " \"" + text + "\""; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; private set; }
        }

        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { isChecked = new LayoutAttributes(attrs).Bool("checked") == true; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                RefreshDrawableState();
                if (CheckedChange != null) CheckedChange(this, new CheckedChangeEventArgs(value));
            }
        }
        public virtual void Toggle() { Checked = !Checked; }
        public override bool PerformClick() { Toggle(); return base.PerformClick(); }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    // A shown toast is recorded by the host (its text, or the texts of its custom view).
    public class Toast : Java.Lang.Object
    {
        string text;

        public Toast(Context context) { }

        public View View { get; set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(context) { text = text, Duration = duration }; }

        /// <summary>
        /// With neither text nor a view, Android throws on Show. Here Describe(null) gives an empty
        /// string, and that string is what gets recorded.
        /// </summary>
        public void Show() { AndroidHost.ShowToast(text ?? Describe(View)); }

        static string Describe(View v)
        {
            var t = v as TextView;
            if (t != null) return t.Text;
            var g = v as ViewGroup;
            if (g == null) return "";
            return string.Join(" ", Enumerable.Range(0, g.ChildCount).Select(i => Describe(g.GetChildAt(i))).Where(s => s.Length > 0));
        }
    }
}
