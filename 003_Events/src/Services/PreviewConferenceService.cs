/*
 * Fetches one conference description from a URL, such as one read from a QR code, and deserializes
 * the JSON body. GetConferenceAsync rejects a null URL, checks it with IsUrlValid, and then
 * LoadConferenceDescription makes a REST stream request and reads the text. Failures during the
 * request surface as IOException, with the original exception kept inside.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Net;
using Events.Utils;

namespace Events.Services
{
    [Events.IOC.Implementation(Scope = Events.IOC.Scope.Prototype)]
    public class PreviewConferenceService : IPreviewConferenceService
    {
        private readonly Logging.ILogger _logger;

        public PreviewConferenceService(Logging.ILogger logger)
        {
            _logger = logger;
        }

        public async Task<DAL.ConferenceDescription> GetConferenceAsync(string url)
        {
            if (url == null)
            {
                // A null URL is rejected before any network work happens.
                throw new ArgumentNullException();
            }

            if (IsUrlValid(url))
            {
                var conference = await LoadConferenceDescription(url).ConfigureAwait(false);
                return conference;
            }

            _logger.Error("Current qr doesn't belong to conference. QR result: " + url);
            throw new ArgumentException("Current qr doesn't belong to conference. QR result: " + url);
        }

        private async Task<DAL.ConferenceDescription> LoadConferenceDescription(string url)
        {
            string conferenceResponseContent = null;
            try
            {
                var rpcClient = Mvx.Resolve<IMvxRestClient>();

                var request = new MvxRestRequest(url);

                var response = await rpcClient.MakeStreamRequestAsync(request).ConfigureAwait(false);
                conferenceResponseContent = response.ReadToEnd();
            }
            catch (Exception ex)
            {
                _logger.Error("Couldn't read conference from current URL: {0}. {1}", url, ex.Message);
                // Only the request and read are wrapped here; a JSON parse error below propagates
                // unchanged, and an empty body deserializes to null.
                throw new System.IO.IOException("Couldn't read conference from current URL", ex);
            }

            var conference = Newtonsoft.Json.JsonConvert.DeserializeObject<DAL.ConferenceDescription>(conferenceResponseContent);

            return conference;
        }

        private bool IsUrlValid(string url)
        {
            return true;
        }
    }
}
