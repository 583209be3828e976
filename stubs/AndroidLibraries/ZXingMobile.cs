// Stand-in for ZXing.Net.Mobile's Android scanner (a camera device): the scan ends as when the user backs out, with no result.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanningOptions
	{
		public List<BarcodeFormat> PossibleFormats { get; set; }
		public bool? AutoRotate { get; set; }
	}

	public class MobileBarcodeScanner
	{
		public MobileBarcodeScanner(Context context)
		{
		}

		/// <summary>There is no camera to open, so the scan is cancelled at once: the result is null.</summary>
		public Task<Result> Scan(MobileBarcodeScanningOptions options)
		{
			return Task.FromResult<Result>(null);
		}
	}
}
