/*
 * Maps bundle item names onto the app's packaged Android assets: a file URL under the asset root,
 * an open stream, or an existence check done by listing the item's directory.
 */
using System;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content.Res;

namespace Events.PlatformBridge
{
	sealed class BundleProvider : IBundleProvider
	{
		private readonly AssetManager _assets;

		public BundleProvider()
		{
			_assets = Application.Context.Assets;
		}

		Uri IBundleProvider.BundleItemUrl(string name)
		{
			return new Uri(Path.Combine("file:///android_asset", name));
		}

		Stream IBundleProvider.OpenBundleItem(string name)
		{
			return _assets.Open(name);
		}

		bool IBundleProvider.CheckExists(string name)
		{
			var directory = Path.GetDirectoryName(name);

			var fileName = Path.GetFileName(name);

			// The name match is exact and case-sensitive, and a bare name lists the asset root.
			return _assets.List(directory).Any(f => f.Equals(fileName));
		}
	}
}
