/*
 * Scans a QR code with the ZXing mobile scanner over the current top Android activity and turns
 * its text into a ConferenceStartupBundle by JSON deserialization. GetAsync awaits the scan,
 * treats a missing result as cancellation, and deserializes the text otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Cirrious.CrossCore.Droid.Platform;
using Events.Data.DTO;
using Events.IOC;
using Events.Logging;
using Events.Services;
using Newtonsoft.Json;
using ZXing;
using ZXing.Mobile;

namespace Events.Android.Services
{
	[Implementation(Scope = Scope.Singleton)]
	public sealed class QRCodeDroidScannerService : QRCodeScannerService
	{
		private readonly IMvxAndroidCurrentTopActivity _activityProvider;
		private readonly ILogger _logger;

		private MobileBarcodeScanner _scanner;

		public QRCodeDroidScannerService(IMvxAndroidCurrentTopActivity activityProvider, ILogger logger)
		{
			_activityProvider = activityProvider;
			_logger = logger;
		}

		public override async Task<ConferenceStartupBundle> GetAsync()
		{
			var scannedString = await ScanStringAsyncInternal().ConfigureAwait(false);

			// A null text from the scanner becomes OperationCanceledException, so callers handle
			// it as cancellation instead of receiving null.
			if (scannedString == null)
				throw new OperationCanceledException();

			return JsonConvert.DeserializeObject<ConferenceStartupBundle>(scannedString);
		}

		private async Task<string> ScanStringAsyncInternal()
		{
			var options = new MobileBarcodeScanningOptions
			{
				PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE },
				AutoRotate = false
			};

			var currentActivity = _activityProvider.Activity;

			// A new scanner is created on every call and replaces the one held in the field.
			_scanner = new MobileBarcodeScanner(currentActivity);
			var scanResult = await _scanner.Scan(options).ConfigureAwait(false);

			_logger.Debug("QR scan result = {0}", scanResult != null ? scanResult.Text : "<null>");

			return scanResult != null ? scanResult.Text : null;

		}
	}
}
