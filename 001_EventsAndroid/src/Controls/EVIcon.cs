/*
 * Draws one icon glyph as text, in a font looked up by name from a typeface manager resolved from
 * the Mvx container. Each constructor that takes a context starts with the menu font. Setting
 * IconId shows that single character. Pressed switches between the named font and its "-pressed"
 * variant. All three setters do nothing when the value is unchanged.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Cirrious.CrossCore;
using Events.Android.Services;

namespace Events.Android.Controls
{
    internal sealed class EVIcon : TextView
    {
        /// <summary>
        /// Resolved during field initialization, so the container must already hold a typeface
        /// manager when any instance is built.
        /// </summary>
        private readonly IAndroidTypefaceManager _typefaceManager = Mvx.Resolve<IAndroidTypefaceManager>();

        private char _icoinId;
        private bool _pressed;
        private string _font;
        
        public EVIcon(Context context) : base(context)
        {
            Init();
        }

        public EVIcon(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        /// <summary>
        /// Skips Init, so Font stays null for instances wrapped from an existing Java handle.
        /// </summary>
        protected EVIcon(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }

        public EVIcon(Context context, IAttributeSet attrs,
            int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public EVIcon(Context context, IAttributeSet attrs, int
            defStyleAttr, int defStyleRes) : base(context, attrs,
                defStyleAttr, defStyleRes)
        {
            Init();
        }

        private void Init()
        {
            Font = FontsNames.Menu;
        }

        public char IconId
        {
            get { return _icoinId; }
            set
            {
                if (_icoinId != value)
                {
                    _icoinId = value;
                    // Sets the text to a one-character array, so the view shows exactly that
                    // glyph.
                    this.SetText(new[] {_icoinId}, 0, 1);
                }
            }
        }

        public bool Pressed
        {
            get { return _pressed; }
            set
            {
                if (_pressed != value)
                {
                    _pressed = value;
                    // With Font "menu", pressing selects "menu-pressed". Releasing concatenates
                    // null, which leaves "menu".
                    SetFont(Font + (_pressed ? "-pressed" : null));
                }
            }
        }

        public string Font
        {
            get { return _font; }
            set
            {
                // A new Font is applied plain even while Pressed is true; the pressed variant
                // returns only on the next change of Pressed.
                if (_font != value)
                {
                    _font = value;
                    SetFont(_font);
                }
            }
        }

        private void SetFont(string name)
        {
            var typeface = _typefaceManager.GetTypeface(name);
            this.SetTypeface(typeface, TypefaceStyle.Normal);
        }

        private static class FontsNames
        {
            public const string Menu = "menu";
            public const string Schedule = "schedule";
        }
    }
}
