/*
 * Manages notification tags: bundled and custom tag lists, adding or removing one tag, and the
 * connection string and hub name.
 */
using System.Collections.Generic;
using Events.Conference;
using Events.DAL;
using Events.Services;

namespace Events
{
    public interface INotificationSettingsManager
    {
        IEnumerable<string> BundledNotificationTags { get; }
        IEnumerable<string> CustomNotificationTags { get; }
        string ConnectionString { get; }
        string NotificationHub { get; }

        void AddNotificationTag(string tag);

        void RemoveNotificationTag(string tag);
    }
}
