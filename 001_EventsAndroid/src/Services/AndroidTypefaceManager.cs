/*
 * Loads every file in the Fonts asset folder as a Typeface once, when the manager is constructed,
 * and then serves them by name from a read-only map. Lookups accept names with or without the .ttf
 * extension. When no font matches, the lookup returns null.
 */
using System.Collections.Generic;

using Android.App;
using Android.Graphics;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Events.IOC;
using Events.Services;

namespace Events.Android.Services
{
	[Implementation(Scope = Scope.Singleton, Lazy = true)]
	public sealed class AndroidTypefaceManager : IAndroidTypefaceManager
	{
		const string LTAG = "AndroidTypefaceManager";
		const string FontExtension = ".ttf";
		const string AssetsFolderName = "Fonts";

		/// <summary>
		/// Keyed by the asset file name with its extension, as listed from the Fonts folder, for
		/// example "Title.ttf".
		/// </summary>
		readonly IReadOnlyDictionary<string, Typeface> _fontsByAssetName;

		public AndroidTypefaceManager()
		{
			_fontsByAssetName = LoadTypefaces();
		}

		IReadOnlyDictionary<string, Typeface> LoadTypefaces()
		{
			Log.Debug(LTAG, "Loading fonts from assets...");

			var fontNames = Application.Context.Assets.List(AssetsFolderName);
			var assets = Application.Context.Assets;

			var typefacesByName = new Dictionary<string, Typeface>(); 
			foreach (var fontName in fontNames) {
				Log.Debug(LTAG, "Font: {0}", fontName);
				typefacesByName.Add(fontName, Typeface.CreateFromAsset(assets, System.IO.Path.Combine(AssetsFolderName, fontName)));
			}

			Log.Debug(LTAG, "Loaded {0} fonts from assets", typefacesByName.Count());

			return new ReadOnlyDictionary<string, Typeface>(typefacesByName);
		}

		Typeface IAndroidTypefaceManager.GetTypeface(string name)
		{
			// For example, "Title" becomes "Title.ttf". The check is case-sensitive, so
			// "Title.TTF" becomes "Title.TTF.ttf" and finds nothing.
			var assetName = name.EndsWith(FontExtension) ? name : name + FontExtension;

			Typeface typeface;
			_fontsByAssetName.TryGetValue(assetName, out typeface);
			return typeface;
		}
	}
}
