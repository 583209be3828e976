/*
 * A bitmap drawable with two reference counts: one for views showing it and one for cache entries
 * holding it. Every change checks both counts, and once both are zero or below, the bitmap is
 * recycled and disposed a single time. Displayed is raised when the display count reaches one, and
 * NoLongerDisplayed whenever the count ends at zero or below.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using System;

namespace Events.Android
{
	[Obsolete("LegacyCode")]
	public class ManagedBitmapDrawable : BitmapDrawable
	{
		int displayed_count;
		bool is_bitmap_disposed;
		int cache_count;
		object monitor = new object();

		public ManagedBitmapDrawable(Bitmap bitmap) : base(bitmap) 
		{
		}

		public ManagedBitmapDrawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler Displayed;
		public event EventHandler NoLongerDisplayed;

		public string UserInfo { get; set; }

		public void SetIsCached(bool cached)
		{
			lock (this.monitor) {
				if (cached) {
					this.cache_count++;
				} else {
					this.cache_count--;
				}
				this.CheckRefCounts();
			}
		}

		public void SetIsDisplayed(bool displayed)
		{
			if (this.is_bitmap_disposed && displayed) {
				Log.Error("Drawable", "disposed drawable was displayed");
			}

			// Handlers are called only after the lock is released, so they never run while holding
			// monitor.
			EventHandler eventToFire = null;
			lock (this.monitor) {
				if (displayed) {
					displayed_count++;
					if (this.displayed_count == 1) {
						eventToFire = Displayed;
					}
				} else {
					this.displayed_count--;
				}

				// Example: a count of 1 followed by SetIsDisplayed(false) gives 0. This raises
				// NoLongerDisplayed and, if no cache entry holds the drawable, frees the bitmap.
				if (this.displayed_count <= 0) {
					eventToFire = NoLongerDisplayed;
				}

				this.CheckRefCounts ();
			}
			if (eventToFire != null) {
				eventToFire(this, EventArgs.Empty);
			}
		}

		void CheckRefCounts()
		{
			lock (this.monitor) {
				bool shouldDispose = !is_bitmap_disposed && (Bitmap != null) && !(Bitmap.IsRecycled);
				//note that displayed count <=0 rother then ==0.
				//displayed count can become less then 0 because of native object recreation on rotation
				bool shouldFreeResources = ((this.displayed_count <= 0) && (this.cache_count <= 0) && (shouldDispose));
				if (shouldDispose && shouldFreeResources) {
					this.OnFreeResources ();
				}
			}
		}

		public bool GetIsCached
		{
			get { return cache_count > 0; }
		}

		public bool HasValidBitmap()
		{
			return (!is_bitmap_disposed);
		}

		/// <summary>
		/// Marks the bitmap as no longer owned without recycling it, so this drawable never frees
		/// it and HasValidBitmap returns false.
		/// </summary>
		public void MarkReused()
		{
			is_bitmap_disposed = true;
		}

		void OnFreeResources()
		{
			lock (this.monitor) {
				if (!is_bitmap_disposed) {
					Bitmap.Recycle ();
					Bitmap.Dispose ();
					is_bitmap_disposed = true;
				}
			}
		}
	}
}
