/*
 * Opens a stored file in another app on the device. The MIME type comes from the file extension.
 * If no type is known, or no activity accepts a view intent for it, a short unsupported-file toast
 * is shown instead. Otherwise the file is copied into the app's external files directory, and a
 * view intent pointing at that copy is started from the current top activity.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Webkit;
using Android.Widget;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Plugins.File;
using Events.IOC;
using Events.Logging;
using Events.Services;
using Java.IO;

namespace Events.Android.Services
{
	[Implementation(Scope = Scope.Singleton, Lazy = true)]
	public sealed class FileOpenService : IFileOpenService
	{
		private readonly IMvxAndroidCurrentTopActivity _topActivityProvider;
		private readonly IMvxFileStore _fileStore;
		private readonly ILogger _logger;

		public FileOpenService(IMvxAndroidCurrentTopActivity topActivityProvider, IMvxFileStore fileStore, ILogger logger)
		{
			_topActivityProvider = topActivityProvider;
			_fileStore = fileStore;
			_logger = logger;
		}

		public string GetMimeType(string extension)
		{
			// Path.GetExtension returns the extension with its dot, such as ".pdf", so the first
			// character is cut before the lookup. A null or empty extension is looked up as null.
			return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension != null && extension.Length > 0 ? extension.Substring(1) : null);
		}

		bool IFileOpenService.IsFileSupported(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			string fileExt = Path.GetExtension(fileName);
			string mime = GetMimeType(fileExt);
			// True when the platform maps the extension to any MIME type. It does not check
			// whether an installed app can open the file.
			return !string.IsNullOrEmpty(mime);
		}

		void IFileOpenService.OpenFile(string fullPath, string name)
		{
			var fileName = Path.GetFileName(fullPath);
			string fileExt = Path.GetExtension(fileName);
			string mime = GetMimeType(fileExt);

			if (string.IsNullOrWhiteSpace(mime))
			{
				_logger.Debug("mime is null: break");

				ShowUnsupportedFileError();
			}
			else
			{
				// The file is copied each time it is opened, overwriting any earlier copy with the
				// same file name.
				using (var file = CopyFile(fullPath))
				{
					using (var intent = new Intent(Intent.ActionView))
					{
						intent.SetDataAndType(global::Android.Net.Uri.FromFile(file), mime);
						intent.SetFlags(ActivityFlags.NewTask);
						using (PackageManager manager = _topActivityProvider.Activity.ApplicationContext.PackageManager)
						{
							// Resolving first lets the code show its own message. Calling
							// StartActivity with no matching activity would throw instead.
							ResolveInfo info = manager.ResolveActivity(intent, PackageInfoFlags.Activities);

							if (info != null)
							{
								_logger.Debug("Found application for file: {0}", manager.GetApplicationLabel(info.ActivityInfo.ApplicationInfo));
								info.Dispose();
								_topActivityProvider.Activity.StartActivity(intent);
							}
							else
							{
								_logger.Debug("No application for file type {0} found", mime);
								ShowUnsupportedFileError();
							}
						}
					}
				}
			}
		}

		private void ShowUnsupportedFileError()
		{
			Toast
				.MakeText(_topActivityProvider.Activity.ApplicationContext, Strings.Error_unsupportedFile, ToastLength.Short)
				.Show();
		}

		private Java.IO.File CopyFile(string fullPath)
		{
			// The copy keeps only the source file name, so same-named files from different folders
			// land on the same target path.
			var dir = _topActivityProvider.Activity.GetExternalFilesDir(null);
			var fileName = Path.GetFileName(fullPath);
			var fileOut = Path.Combine(dir.AbsolutePath, fileName);
			_fileStore.TryReadBinaryFile(fullPath, @in =>
			{
				// Streams the source into the target in 4096-byte chunks, inside the read
				// callback.
				_fileStore.WriteFile(fileOut, @out => @in.CopyTo(@out, 4096));
				return true;
			});
			return new Java.IO.File(fileOut);
		}
	}
}
