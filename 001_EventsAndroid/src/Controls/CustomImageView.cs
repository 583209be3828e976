using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Events.Android.Controls
{
    /// <summary>
    /// ImageView for schedule tiles: shows a drawable resource set through Source, with FrontColor
    /// painted over it.
    /// </summary>
    public class CustomImageView : ImageView
    {
        /// <summary>
        /// Drawables loaded with UseCache, shared by resource id.
        /// </summary>
        private static readonly Dictionary<int, Drawable> _drawableCache = new Dictionary<int, Drawable>();

        private int _source;
        private bool _scaleToParent;
        private Color _frontColor = Color.Transparent;

        public CustomImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// With UseCache a resource is loaded once and its drawable reused by every view.
        /// </summary>
        public bool UseCache { get; set; }

        /// <summary>
        /// True stretches the image over the whole view; false fits it inside, keeping its
        /// proportions.
        /// </summary>
        public bool ScaleToParent
        {
            get { return _scaleToParent; }
            set
            {
                _scaleToParent = value;
                SetScaleType(value ? ScaleType.FitXy : ScaleType.FitCenter);
            }
        }

        /// <summary>
        /// Drawable resource id of the image; 0 clears it.
        /// </summary>
        public int Source
        {
            get { return _source; }
            set
            {
                _source = value;
                SetImageDrawable(value == 0 ? null : LoadDrawable(value));
            }
        }

        /// <summary>
        /// Painted over the image; Transparent leaves the image as it is. Takes effect on the next
        /// draw.
        /// </summary>
        public Color FrontColor
        {
            get { return _frontColor; }
            set { _frontColor = value; }
        }

        /// <summary>
        /// Shows the given drawable in place of the current image.
        /// </summary>
        public void TransitionTo(Drawable drawable)
        {
            _source = 0;
            SetImageDrawable(drawable);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (_frontColor != Color.Transparent)
            {
                canvas.DrawColor(_frontColor);
            }
        }

        private Drawable LoadDrawable(int resourceId)
        {
            if (!UseCache)
            {
                return Resources.GetDrawable(resourceId);
            }
            lock (_drawableCache)
            {
                Drawable drawable;
                if (!_drawableCache.TryGetValue(resourceId, out drawable))
                {
                    drawable = Resources.GetDrawable(resourceId);
                    _drawableCache[resourceId] = drawable;
                }
                return drawable;
            }
        }
    }
}
