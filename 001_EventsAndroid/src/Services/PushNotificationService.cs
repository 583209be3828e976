/*
 * Keeps this device's Azure Notification Hub registration in line with the notification tags
 * stored in INotificationSettingsManager. SetToken must first be given the device token as a
 * string; until then AddTag and RemoveTag do nothing and RegisterTags throws. AddTag and RemoveTag
 * edit the stored custom tags, then rebuild the registration from the bundled plus custom tags
 * through RegisterTags. RegisterTags calls RegisterNative and retries once after a timeout. The
 * hub client is created on first use and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ByteSmith.WindowsAzure.Messaging;
using Events.IOC;
using Events.Logging;
using Events.Services;

namespace Events.Android.Services
{
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    public class PushNotificationService : IPushNotificationService
    {
        private readonly ILogger _logger = LoggerFactory.Create<PushNotificationService>();
        private readonly INotificationSettingsManager _settings;
        private string _token;
        private NotificationHub _hub;
        /// <summary>
        /// The hub client is built lazily from the hub name and connection string in settings, and
        /// the setter lets that instance be replaced.
        /// </summary>
        private NotificationHub Hub
        {
            get { return _hub ?? (_hub = new NotificationHub(_settings.NotificationHub, _settings.ConnectionString)); }
            set { _hub = value; }
        }

        public PushNotificationService(INotificationSettingsManager settings)
        {
            _settings = settings;
        }

        public void SetToken(object token)
        {
            var stringToken = token as string;
            // Any non-string token, including null, is rejected, so _token is only ever null or a
            // string.
            if (stringToken == null)
            {
                throw new ArgumentException("Token must be string", "token");
            }
            _token = stringToken;
        }

        public async Task AddTag(string tag)
        {
            if (_token != null)
            {
                // Example: AddTag("news") stores "android-news", and with bundled tags ["all"] the
                // registration is rebuilt with ["all", "android-news"].
                var defaultTag = "android-" + tag;

                // This check keeps a tag added twice from being stored twice, but the registration
                // is still rebuilt.
                if (!_settings.CustomNotificationTags.Contains(defaultTag))
                {
                    _settings.AddNotificationTag(defaultTag);
                }
                // The device's one registration carries the bundled and custom tags too.
                await RegisterTags(_settings.BundledNotificationTags.Concat(_settings.CustomNotificationTags).ToList()).ConfigureAwait(false);
            }
        }

        public async Task RemoveTag(string tag) 
        {
            if (_token != null)
            {
                // RemoveTag uses the same prefix as AddTag, so RemoveTag("news") removes
                // "android-news".
                tag = "android-" + tag;
                _settings.RemoveNotificationTag(tag);
                // The bundled and custom tags left stay; without any the registration goes.
                var tags = _settings.BundledNotificationTags.Concat(_settings.CustomNotificationTags).ToList();
                if (tags.Count == 0)
                {
                    // With no tags left, every registration the hub lists is removed and no new
                    // one is created.
                    foreach (Registration reg in await Hub.Registrations().ConfigureAwait(false))
                    {
                        await Hub.Remove(reg.RegistrationId).ConfigureAwait(false);
                    }
                    return;
                }
                await RegisterTags(tags).ConfigureAwait(false);
            }
        }

        public async Task RegisterTags(List<string> tags)
        {
            if (_token == null)
            {
                throw new InvalidOperationException("_token must not be null");
            }
            // An empty list is refused here because RemoveTag handles that case by deleting
            // registrations instead.
            if (tags.Count == 0)
            {
                throw new InvalidOperationException("tags must not be empty");
            }

            bool repeat;
            try
            {
                await RegisterNative(tags);
                repeat = false;
            }
            catch (WebException ex)
            {
                _logger.Error("Webexception was caught: " + ex);
                if (ex.Response != null)
                {
                    _logger.Error("Response: " + ex.Response);
                    // The response body is read only so it can be logged.
                    Stream stream = ex.Response.GetResponseStream();
                    if (stream != null)
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            string s = reader.ReadToEnd();
                            if (!string.IsNullOrEmpty(s))
                            {
                                _logger.Error("Respose stream:" + s);
                            }
                        }
                    }
                }
                // Only a timeout earns one more attempt, and other web failures end here after
                // logging.
                repeat = ex.Status == WebExceptionStatus.Timeout;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and swallowed, so a failed registration does not
                // reach the caller from this point.
                _logger.Error("Exception was caught : " + ex);
                return;
            }
            if (repeat)
            {
                try
                {
                    // The retry runs the whole remove-and-register sequence again, and its
                    // failures are only logged, with no further attempt.
                    await RegisterNative(tags).ConfigureAwait(false);
                }
                catch (WebException ex)
                {
                    _logger.Warning("On repeat: Webxception was caught: {0}", ex.Message);
                    if (ex.Response != null)
                    {
                        _logger.Error("On repeat: Response: " + ex.Response);
                        Stream stream = ex.Response.GetResponseStream();
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                string s = reader.ReadToEnd();
                                if (!string.IsNullOrEmpty(s))
                                {
                                    _logger.Error("On repeat: Respose stream: {0}", s);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("On repeat: Exception was caught : " + ex);
                }
            }
        }

        private async Task RegisterNative(List<string> tags)
        {
            List<Registration> registrations;
            try
            {
                // A web failure while listing registrations is logged and RegisterNative returns
                // normally, so RegisterTags sees no error and does not retry.
                registrations = await Hub.Registrations();
            }
            catch (WebException ex)
            {
                _logger.Error("Webexception was caught: " + ex);
                if (ex.Response != null)
                {
                    _logger.Error("Response: " + ex.Response);
                    Stream stream = ex.Response.GetResponseStream();

                    if (stream != null)
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            string s = reader.ReadToEnd();
                            if (!string.IsNullOrEmpty(s))
                            {
                                _logger.Error("Respose stream:" + s);
                            }
                        }
                    }
                }
                return;
            }

            // Each existing registration is removed first, so the template registration created
            // below replaces the old ones rather than joining them.
            foreach (Registration reg in registrations)
            {
                await Hub.Remove(reg.RegistrationId).ConfigureAwait(false);
            }
            // The template body is Constants.SmsTemplateBody with ActivityBroadcastReceiverKey
            // placed into its format slot, and the returned registration's id and tags are logged.
            Registration registration = await Hub.RegisterTemplate(_token, Constants.SmsTemplateName,
                string.Format(Constants.SmsTemplateBody, Constants.ActivityBroadcastReceiverKey), tags).ConfigureAwait(false);
            _logger.Info("Registration id: {0}, List: {1}", 
                registration.RegistrationId, 
                registration.Tags == null 
                    ? "null"
                    : "\n" + string.Join("\n", registration.Tags));
        }
    }
}
