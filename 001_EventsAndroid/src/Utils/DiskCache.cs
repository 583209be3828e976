/*
 * Stores bitmaps as JPEG files in the application's cache directory, one file per key, through a
 * lazily created single instance. Contains answers from an in-memory list of file paths that is
 * reloaded from the directory whenever a write has marked it stale. PutBitmap and _GetBitmap share
 * one lock, so within this class a decode never overlaps a write. PutBitmapAsync queues writes on
 * a task factory built with a concurrency level of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;

using Android.Graphics;
using Android.Util;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Java.IO;
using Java.Lang;

namespace Events.Android.Utils
{
	public sealed class DiskCache
	{
		private const string Tag = "DiskCache";

		private static readonly Lazy<DiskCache> _instanceHodler = new Lazy<DiskCache>(Creator);

		private readonly List<string> _cached = new List<string>();

		private readonly Context _context;
		private readonly string _cachePath;
		private readonly Queue<Task> _tasks = new Queue<Task>();
		private readonly TaskFactory _factory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(1));
		
		private object _syncContext = new object();
		private volatile bool _isCacheCacheValid = false;

		private DiskCache (Context context)
		{
			_context = context;
			_cachePath = _context.CacheDir.AbsolutePath;
		}

		public static DiskCache Instance { get { return _instanceHodler.Value; } }

		private static DiskCache Creator()
		{
			return new DiskCache (global::Android.App.Application.Context);
		}

		public bool Contains (string key)
		{
			if (!_isCacheCacheValid)
			{
				// Reloads the listing on first use and after any PutBitmap.
				InvalidateCacheCahce ();
			}
			bool contains;
			var path = GetPath (key);
			lock (_cached)
			{
				// Compares full paths, so the key must be the same file name that was written.
				contains = _cached.Contains (path);
			}
			return contains;
		}

		private void InvalidateCacheCahce()
		{
			lock (_cached)
			{
				_cached.Clear();
				_cached.AddRange(System.IO.Directory.GetFiles(_cachePath));
				_isCacheCacheValid = true;
			}
		}

		public Task<bool> PutBitmapAsync(string key, Bitmap bitmap)
		{
			return _factory.StartNew(() => PutBitmap(key, bitmap));
		}

		public Bitmap _GetBitmap(string key)
		{
			var path = GetPath (key);
			global::Android.Util.Log.Debug (Tag, "GetBitmapAsync {0}", path);
			Bitmap bitmap;
			lock (_syncContext)
			{
				// DecodeFile yields null when no readable image exists at the path.
				bitmap = BitmapFactory.DecodeFile (path);
			}
			return bitmap;
		}

		public bool PutBitmap (string key, Bitmap bitmap)
		{
			var path = GetPath (key);
			global::Android.Util.Log.Debug (Tag, "PutBitmap {0}", path);
			bool success;
			lock (_syncContext)
			{
				using (var stream = System.IO.File.Open(path, System.IO.FileMode.Create))
				{
					// FileMode.Create overwrites an existing file for the same key; JPEG quality
					// is 90.
					success = bitmap.Compress (Bitmap.CompressFormat.Jpeg, 90, stream);
					global::Android.Util.Log.Debug (Tag, "PutBitmap {0} successed={1}", path, success);
				}
			}
			// Cleared after the write so the next Contains rescans and sees the new file.
			_isCacheCacheValid = false;
			return success;
		}

		private string GetPath (string key)
		{
			return System.IO.Path.Combine (_cachePath, key);
		}

		#region incomplete

		private void Start()
		{
			System.Threading.Thread thread = new System.Threading.Thread(Loop);
			thread.Start ();
		}

		private void Loop()
		{
		}
		#endregion
	}
}
