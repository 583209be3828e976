/*
 * Loads an image resource into a ManagedBitmapDrawable on an AsyncTask background thread and hands
 * it to a callback on the UI thread. A memory-cache hit is reused directly. On a miss, the
 * resource is read twice, once for its bounds and once for its pixels, and decoded into a reusable
 * bitmap when one fits. The result is scaled to the requested dimension and cached under the
 * resource Id. Display counts are raised so that the bitmap is not freed while it is shown.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Events.Android.Utils;
using Events.Android.Utils.Images;

using Uri = Android.Net.Uri;

namespace Events.Android {
	[Obsolete("LegacyCode")]
	public class ManagedImageLoader : AsyncTask<Java.Lang.Void, Java.Lang.Void, ManagedBitmapDrawable>
	{
		public delegate void ManagedImageLoaderCallback (ManagedBitmapDrawable image);

		const string LTAG = "ManagedImageLoader";
		private readonly ManagedImageLoaderCallback _callback;
		private readonly IResource _resource;
		private readonly Dimension _dimensions;
		bool _cancelled;
		bool _fromCache;

		public ManagedImageLoader(ManagedImageLoaderCallback callback, IResource resource, Dimension dimension) {
			this._callback = callback;
			_resource = resource;
			_dimensions = dimension;
		}

		public ManagedImageLoader(ManagedImageLoaderCallback callback, IResource resource) : this (callback, resource, Dimension.Empty) { }
		public ManagedImageLoader(IntPtr handle, JniHandleOwnership transfer): base(handle, transfer) { }
		
		static BitmapFactory.Options PrepareBitmapOptions(IResource resource, ref Dimension dim) {
			// InJustDecodeBounds reads only the image size into OutWidth and OutHeight, without
			// allocating pixels.
			var result = new BitmapFactory.Options { InJustDecodeBounds = true };
			
			using (var stream = resource.Open()) {
				BitmapFactory.DecodeStream(stream, null, result);
			}

			result.InSampleSize = dim.IsEmpty ? 1 : ScaleCalculator.CalculateInSampleSize(result, dim);
			result.InJustDecodeBounds = false;
			AddInBitmapOptions(result);

			// With no requested size, the decoded full size becomes the target and is written back
			// through the ref parameter.
			if (dim.IsEmpty) {
				dim.Height = result.OutHeight;
				dim.Width = result.OutWidth;
			}
			return result;
		}

		static ManagedBitmapDrawable GetScaledIfPossible(Bitmap source, Dimension dim, string key) {
			if (source == null) throw new ArgumentNullException("source");
			if (dim.Equals(default(Dimension))) throw new ArgumentNullException("dim");

			var scaled = ScaleBitmap(source, dim);
			var result = new ManagedBitmapDrawable(scaled ?? source);
			// Once a scaled copy replaces the source, the unscaled source is offered for reuse.
			if (scaled != null) {
				ImagesCache.Instance.AddBitmapToReusableSet(source, null);
			}
			return result;
		}

		static Bitmap ScaleBitmap(Bitmap source, Dimension dimension) {
			var scaled = ScaleCalculator.ScaledDimensions(source, dimension);
			// When ScaledDimensions gives an empty result, null tells the caller to keep the
			// source unscaled.
			return Dimension.IsMpty(scaled) ? null : Bitmap.CreateScaledBitmap(source, (int)scaled.Width, (int)scaled.Height, true);
		}

		static void AddInBitmapOptions(BitmapFactory.Options options) {
			// InMutable is set because only mutable bitmaps can be reused; a candidate narrower
			// than the image is recycled instead of used.
			options.InMutable = true;
			var inBitmap = ImagesCache.Instance.GetBitmapFromReusableSet(options);
			if (inBitmap != null && options.OutWidth > 0 && inBitmap.Width >= options.OutWidth) {
				options.InBitmap = inBitmap;
			} else if (inBitmap != null) {
				inBitmap.Recycle();
				inBitmap.Dispose();
			}
		}

		static ManagedBitmapDrawable DecodeBitmap(IResource resource, Dimension dimension) {
			if (resource == null || !resource.Exists) {
				return null;
			}
			// Works on a copy, so the ref write in PrepareBitmapOptions leaves _dimensions
			// unchanged.
			var dim = new Dimension(dimension);
			
			using (var options = PrepareBitmapOptions(resource, ref dim)) {
				Bitmap bmp = null;
				using (var s = resource.Open()) {
					bmp = BitmapFactory.DecodeStream(s, null, options);
				}

				return bmp == null ? null : GetScaledIfPossible(bmp, dim, resource.Id);
			}
		}

		protected override ManagedBitmapDrawable RunInBackground(params Java.Lang.Void[] @params) {
			var cached = ImagesCache.Instance.GetBitmapFromMemoryCache(_resource.Id) as ManagedBitmapDrawable;
			if (cached != null) {
				// A cache hit is counted as displayed straight away, on the background thread.
				cached.SetIsDisplayed(true);
				_fromCache = true;
			} else {
				cached = DecodeBitmap(_resource, _dimensions);
				if (cached != null) {
					ImagesCache.Instance.AddBitmapToMemoryCache(_resource.Id, cached);
				}
			}
			return cached;
		}

		protected override void OnPostExecute(ManagedBitmapDrawable result) {
			if (result != null && !_cancelled) {
				this._callback(result);
				if (!_fromCache) {
					result.SetIsDisplayed(true);
				}
			}
		}

		/// <summary>
		/// Only suppresses the callback; decoding and caching still run.
		/// </summary>
		public void Cancel() {
			this._cancelled = true;
		}
	}
}
