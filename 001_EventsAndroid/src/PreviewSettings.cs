/*
 * Serves as the notification settings for the preview application. It reports no hub, no
 * connection string and no tags, and adding or removing a tag is only logged, never stored.
 */
using System.Collections.Generic;
using Events.AppSettings;
using Events.IOC;
using Events.Logging;

namespace Events.Android
{
    [Implementation(Scope = Scope.Singleton, Lazy = true,
        SupportedApplications = new[]{ApplicationKind.Preview})]
    public class PreviewSettings : INotificationSettingsManager
    {
        private readonly ILogger _logger;

        public PreviewSettings(ILogger logger)
        {
            _logger = logger;
        }
        public string NotificationHub { get { return string.Empty; } }
        // Each read returns a new empty array, so a tag passed to AddNotificationTag never appears
        // here.
        public IEnumerable<string> BundledNotificationTags { get { return new string[0]; } }
        public IEnumerable<string> CustomNotificationTags { get { return new string[0]; } }
        public string ConnectionString { get { return string.Empty; } }
        public void AddNotificationTag(string tag)
        {
            _logger.Info("Preview application. No need to add tag {0}", tag);
        }
        public void RemoveNotificationTag(string tag) 
        {
            _logger.Info("Preview application. No need to remove tag {0}", tag);
        }
    }
}
