/*
 * A TextView that picks its typeface by name through IAndroidTypefaceManager, can display an HTML
 * string, and can let touches pass through. The two constructors that take attributes read a font
 * name and an ignore-touch flag from the TypefacedTextView styleable, and fall back to the default
 * font when no name is given. The context-only and JNI constructors just apply the default font.
 * The padding getters go through a guard that turns a Java NullPointerException into 0.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android.Services;
using Events.Android.Utils;

namespace Events.Android.Controls
{
	using Java.Lang;

	/// <summary>
	/// This TextView has extended API for setting font and text color 
	/// </summary>
	/// <seealso cref="global::Android.Widget.TextView" />
	[Obsolete("You can use `Typeface' binding (TextViewTypefaceBinding) for TextViews and Buttons. Or use TextViewExtensions.SetFont(TextView, \"Roboto-Regular\") to set font")]
	public class TypefacedTextView : TextView
	{
        const string DefaultFontName = "Roboto-Regular";
		string _htmlFormatted;
        /// <summary>
        /// Field initializers run before any constructor body, so the manager is resolved even in
        /// edit mode and must already be registered with Mvx when the view is built.
        /// </summary>
        readonly IAndroidTypefaceManager _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();
        
        public TypefacedTextView(Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
			// Inside the layout designer, attribute reading and font loading are skipped.
			if (IsInEditMode) return;
			TypedArray styledAttrs = context.ObtainStyledAttributes(attrs, Resource.Styleable.TypefacedTextView);
			string fontName = styledAttrs.GetString(0);
            // Index 1 defaults to true, so views with attributes ignore touches unless the layout
            // says otherwise; views from the other constructors keep the bool default, false.
            IgnoreTouch = styledAttrs.GetBoolean(1, true);
			// Recycle returns the TypedArray to the system, so both values are read before it.
			styledAttrs.Recycle();

			// Null and empty names both fall back to DefaultFontName.
			if (fontName != null && fontName != string.Empty)
			{
				this.SetFont(fontName);
			}
			else
			{
				this.SetDefaultFont();
			}
			
		}

        public TypefacedTextView(Context context, IAttributeSet attrs) : base (context, attrs)
		{
			if (IsInEditMode) return;
			TypedArray styledAttrs = context.ObtainStyledAttributes(attrs, Resource.Styleable.TypefacedTextView);
			string fontName = styledAttrs.GetString(0);
			IgnoreTouch = styledAttrs.GetBoolean(1, true);
			styledAttrs.Recycle();

			if (fontName != null && fontName != string.Empty)
			{
				this.SetFont(fontName);
			}
			else
			{
				this.SetDefaultFont();
			}
		}

		protected TypefacedTextView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
			this.SetDefaultFont();
		}

		public TypefacedTextView(Context context) : base(context)
		{
			this.SetDefaultFont();
		}

		/// <summary>
		/// Until a value is set, the getter returns the plain Text. A null value is stored as an
		/// empty string, and setting the same string again does not parse it a second time.
		/// </summary>
		public string HtmlFormatted
		{
			get
			{
				return _htmlFormatted == null ? base.Text : _htmlFormatted;
			}
			set
			{
				if (_htmlFormatted != value)
				{
					_htmlFormatted = value ?? string.Empty;
					// Html.FromHtml turns the markup into styled spans, which are stored in a
					// Spannable buffer.
					this.SetText(global::Android.Text.Html.FromHtml(_htmlFormatted), global::Android.Widget.TextView.BufferType.Spannable);
				}
			}
		}

		public global::Android.Graphics.Color TextColor
		{
			// Wraps CurrentTextColor, the colour in effect for the view's current state, as a
			// Color.
			get { return new global::Android.Graphics.Color(this.CurrentTextColor); }
			set { this.SetTextColor(value); }
		}

		public bool IgnoreTouch { get; set; }

		public override bool OnTouchEvent(MotionEvent e)
		{
			// Returning false reports the touch as unhandled, so it goes on to the parent views.
			if (IgnoreTouch)
			{
				return false;
			}
			return base.OnTouchEvent(e);
		}

	    public void SetFont(string name)
	    {
	        Typeface tf = _typefaceManager.GetTypeface(name);

		    // The typeface is always applied with Normal style, whatever name was given.
		    this.SetTypeface(tf, TypefaceStyle.Normal);
	    }

		public void SetDefaultFont()
		{
            this.SetFont(DefaultFontName);
		}

	    /**
         * Getters are binded in Mono VM, however they can sometimes return Java NullPointerExceptions.
         * This method ensures that no such exception will be thrown by the getter function.
         * This also includes crashes on Getters of this class
         * http://forums.xamarin.com/discussion/20339/xamarin-android-calling-an-interface-method-results-in-java-lang-nullpointerexception
         */

        int __SafeGetHack(Func<int> getter) 
        {
            // Gives 0 when the Java side throws NullPointerException; any other exception still
            // propagates.
            int result = 0;
            try 
            {
                result = getter();
            } 
            catch(NullPointerException) 
            {
            }
            return result;
        }
        
		public override int ExtendedPaddingBottom
		{
			get
			{
				// Each padding override reads its base value through the guard, so a Java
				// NullPointerException reads as 0 padding.
				return __SafeGetHack(() => base.ExtendedPaddingBottom);
			}
		}

		public override int ExtendedPaddingTop
		{
			get
			{
				return __SafeGetHack(() => base.ExtendedPaddingTop);
			}
		}

		public override int CompoundPaddingLeft
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingLeft);
			}
		}

		public override int CompoundPaddingRight
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingRight);
			}
		}

		public override int CompoundPaddingBottom
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingBottom);
			}
		}

		public override int CompoundPaddingTop
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingTop);
			}
		}

		public override int CompoundPaddingStart
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingStart);
			}
		}

		public override int CompoundPaddingEnd
		{
			get
			{
				return __SafeGetHack(() => base.CompoundPaddingEnd);
			}
		}
	}
}
