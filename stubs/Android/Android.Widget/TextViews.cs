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
    public class TextView : View
    {
        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        public interface IOnEditorActionListener : IJavaObject { bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e); }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; private set; }
            public KeyEvent Event { get; private set; }
        }

        string text = "";
        ColorStateList textColors = ColorStateList.ValueOf(Color.Black);
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        readonly TextPaint paint = new TextPaint { TextSize = 14 * Android.Content.Res.Resources.Instance.DisplayMetrics.ScaledDensity };
        IOnEditorActionListener editorActionListener;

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
            s = a.String("hint");
            if (s != null) Hint = s;
            var c = a.Color("textColor");
            if (c.HasValue) textColors = ColorStateList.ValueOf(c.Value);
            var size = a.Dimension("textSize", 0);
            if (size > 0) paint.TextSize = size;
            Gravity = a.Gravity("gravity");
            MaxLines = a.Int("maxLines", a.Bool("singleLine") == true ? 1 : a.Int("lines", int.MaxValue));
            var ellipsize = a.String("ellipsize");
            if (ellipsize != null) Ellipsize = TextUtils.TruncateAt.ValueOf(ellipsize);
            s = a.String("inputType");
            if (s != null) InputType = s.Contains("textPassword") ? InputTypes.ClassText | InputTypes.TextVariationPassword : s.Contains("number") ? InputTypes.ClassNumber : InputTypes.ClassText;
        }

        public virtual string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(text); }
            set { Text = value == null ? null : value.ToString(); }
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
        public void Append(string more) { Text = text + more; }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }
        public void RemoveTextChangedListener(ITextWatcher watcher) { watchers.Remove(watcher); }
        public void SetOnEditorActionListener(IOnEditorActionListener l) { editorActionListener = l; }

        // The user presses the keyboard's action key in this field.
        public void OnEditorAction(ImeAction actionCode)
        {
            if (editorActionListener != null && editorActionListener.OnEditorAction(this, actionCode, null)) return;
            if (EditorAction != null) EditorAction(this, new EditorActionEventArgs(true, actionCode, null));
        }

        public string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted { get { return Hint == null ? null : new Java.Lang.String(Hint); } set { Hint = value == null ? null : value.ToString(); } }
        public void SetHint(int resid) { Hint = Resources.GetString(resid); }
        public Color CurrentTextColor { get { return new Color(textColors.GetColorForState(GetDrawableState(), textColors.DefaultColor)); } }
        public ColorStateList TextColors { get { return textColors; } }
        public void SetTextColor(Color color) { textColors = ColorStateList.ValueOf(color); }
        public void SetTextColor(ColorStateList colors) { textColors = colors ?? ColorStateList.ValueOf(Color.Black); }
        public void SetHintTextColor(Color color) { }
        public void SetLinkTextColor(Color color) { }
        public float TextSize { get { return paint.TextSize; } set { paint.TextSize = value; } }
        public void SetTextSize(ComplexUnitType unit, float size) { paint.TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics); RequestLayout(); }
        public Typeface Typeface { get { return paint.Typeface; } set { paint.Typeface = value; } }
        public void SetTypeface(Typeface tf) { paint.Typeface = tf; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { paint.Typeface = Typeface.Create(tf, style); }
        public TextPaint Paint { get { return paint; } }
        public GravityFlags Gravity { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; } = int.MaxValue;
        public void SetMaxLines(int maxLines) { MaxLines = maxLines; RequestLayout(); }
        public void SetLines(int lines) { MaxLines = lines; RequestLayout(); }
        public void SetSingleLine() { MaxLines = 1; }
        public void SetSingleLine(bool singleLine) { MaxLines = singleLine ? 1 : int.MaxValue; }
        public void SetMinLines(int minLines) { }
        public void SetMaxEms(int maxems) { }
        public void SetEms(int ems) { }
        public int LineHeight { get { return (int)(paint.FontSpacing + 0.5f); } }
        public int LineCount { get { return Math.Min(MaxLines, Math.Max(1, EstimatedLines())); } }
        public Layout Layout { get { return new StaticLayout(text, paint, Math.Max(1, Width - CompoundPaddingLeft - CompoundPaddingRight), Layout.Alignment.AlignNormal, 1, 0, false); } }
        public float LineSpacingExtra { get; private set; }
        public float LineSpacingMultiplier { get; private set; } = 1;
        public void SetLineSpacing(float add, float mult) { LineSpacingExtra = add; LineSpacingMultiplier = mult; }
        public bool IncludeFontPadding { get; set; } = true;
        public void SetIncludeFontPadding(bool includepad) { IncludeFontPadding = includepad; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public bool LinksClickable { get; set; }
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public void SetFilters(IInputFilter[] filters) { Filters = filters; }
        public IInputFilter[] Filters { get; private set; }
        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
        public void SetAllCaps(bool allCaps) { }
        public void SetHorizontallyScrolling(bool whether) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public int CompoundDrawablePadding { get; set; }
        public virtual int CompoundPaddingLeft { get { return PaddingLeft; } }
        public virtual int CompoundPaddingTop { get { return PaddingTop; } }
        public virtual int CompoundPaddingRight { get { return PaddingRight; } }
        public virtual int CompoundPaddingBottom { get { return PaddingBottom; } }
        public virtual int CompoundPaddingStart { get { return PaddingLeft; } }
        public virtual int CompoundPaddingEnd { get { return PaddingRight; } }
        public virtual int ExtendedPaddingTop { get { return PaddingTop; } }
        public virtual int ExtendedPaddingBottom { get { return PaddingBottom; } }
        public int TotalPaddingLeft { get { return CompoundPaddingLeft; } }
        public int TotalPaddingRight { get { return CompoundPaddingRight; } }
        public int TotalPaddingTop { get { return ExtendedPaddingTop; } }
        public int TotalPaddingBottom { get { return ExtendedPaddingBottom; } }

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
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void SetSelection(int index) { }
        public void SetSelection(int start, int stop) { }
        public void SelectAll() { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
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

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    // A shown toast is recorded by the host (its text, or the texts of its custom view).
    public class Toast : Java.Lang.Object
    {
        readonly Context context;
        string text;

        public Toast(Context context) { this.context = context; }

        public View View { get; set; }
        public ToastLength Duration { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { Gravity = gravity; }
        public void SetText(string s) { text = s; }
        public void SetText(int resId) { text = context.GetString(resId); }
        public void SetDuration(ToastLength duration) { Duration = duration; }

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(context) { text = text, Duration = duration }; }
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) { return MakeText(context, text == null ? null : text.ToString(), duration); }
        public static Toast MakeText(Context context, int resId, ToastLength duration) { return MakeText(context, context.GetString(resId), duration); }

        public void Show() { AndroidHost.ShowToast(text ?? Describe(View)); }
        public void Cancel() { }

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
