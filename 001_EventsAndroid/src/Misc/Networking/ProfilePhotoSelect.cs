/*
 * Lets the user choose a photo and uploads it as the profile image for an event.
 * SelectAndUploadAsync waits for the selection, builds the upload URI from the server settings of
 * the opened conference or from the defaults, then sends the image stream with a pinCode header
 * and returns the deserialized image and thumbnail.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Network.Rest;
using Events.Android.Services.Photo;
using Events.Android.Services.Rest;
using Events.Logging;
using Events.Services.ServerConfig;
using Events.Utils;

namespace Events.Android.Misc.Networking
{
    internal sealed class ProfilePhotoSelect
    {
        // ReSharper disable once InconsistentNaming
        private const string UploadPath = "/networking/api/upload/profileImage";

        // ReSharper disable once InconsistentNaming
        private readonly Activity _activity;
        // ReSharper disable once InconsistentNaming
        private readonly ILogger _logger = LoggerFactory.Create<ProfilePhotoSelect>();

        public ProfilePhotoSelect(Activity activity)
        {
            _activity = activity;
        }

        private Uri UploadUri
        {
            get
            {
                // Resolved on each access, so the URI follows whichever conference is open at that
                // moment.
                var conferenceManager = Mvx.Resolve<IConferenceManager>();
                var serverSettings = conferenceManager.IsConferenceOpened
                    ? conferenceManager.CurrentConference.Context.ServerSettings
                    : ServerSettings.DefaultSettings;

                return UriUtils.AppendPath(serverSettings.BaseUri, UploadPath);
            }
        }

        public async Task<IProfileImages> SelectAndUploadAsync(int eventId, string pinCode)
        {
            // ConfigureAwait(false) lets the rest run off the calling context; the using keeps the
            // selected upload alive until the request, whose body copies its ImageStream, has
            // completed.
            using (var upload = await PhotoSelect.SelectAndUploadAsync(_activity, "Choose profile photo", -1, -1).ConfigureAwait(false))
            {
                var uploadPath = StringUtils.Apply("{0}&event_id={1}", UploadUri, eventId);
                
                var restService = new RestClientService();

                var response = await restService.MakeRequestAsync<JsonProfileImages>(
                    new MvxStreamRestRequest(new Uri(uploadPath), stream => upload.ImageStream.CopyTo(stream))
                    {
                        Headers = {{"pinCode", pinCode}}
                    });

                return response.Result;
            }
        }
    }
}
