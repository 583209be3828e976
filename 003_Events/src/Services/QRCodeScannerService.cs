#region Using Directives

using System.Threading.Tasks;
using Events.Data.DTO;
using Newtonsoft.Json;

#endregion

namespace Events.Services
{
  /// <summary>
  ///   QR code scanner service, performs a coordination of multiple events scanning its QR codes
  /// </summary>
  public abstract class QRCodeScannerService : IConferenceStartupBundleProvider
  {
    /// <summary>
    /// Returns the bundle decoded from a scanned code; scanning is left to each platform.
    /// </summary>
    public abstract Task<ConferenceStartupBundle> GetAsync();

    protected QRCodeScannerService()
    {
    }

    protected ConferenceStartupBundle DeserializeStartupBundle(string rawData)
    {
      var bundle = JsonConvert.DeserializeObject<ConferenceStartupBundle>(rawData);
      // Both flags are required, because JSON that lacks them still deserializes without error.
      if (!bundle.IsPreview.HasValue || !bundle.Server.HasValue)
      {
        throw new JsonException("Cannot create PreviewData with the provided JSON");
      }

      return bundle;
    }
  }
}
