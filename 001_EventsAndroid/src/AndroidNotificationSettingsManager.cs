/*
 * Supplies push-notification settings for the release-type applications listed in its attribute.
 * The constructor decrypts the bundled tag list, hub name and connection string from app settings,
 * using empty values when a setting is missing. It also loads user-added tags from a private
 * shared-preferences file. Adding or removing a custom tag changes the in-memory list and then
 * writes the whole list back as one comma-joined string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Cirrious.CrossCore.Droid;
using Events.AppSettings;
using Events.IOC;

namespace Events.Android
{
    [Implementation(Scope = Scope.Singleton, Lazy = true, 
        SupportedApplications = new []{ApplicationKind.Release, ApplicationKind.Obmeno, ApplicationKind.Lordarel})]
    public class AndroidNotificationSettingsManager : INotificationSettingsManager
    {
        private const string CustomNotificationsKey = "customNotifications";
        private readonly List<string> _customNotificationTags;
        private readonly ISharedPreferences _notificationPreferences;

        public AndroidNotificationSettingsManager(IAppSettings appSettings, IMvxAndroidGlobals androidGlobals)
        {
            // The decrypted tag setting is split on commas with no filtering, so "a,,b" yields an
            // empty tag between "a" and "b".
            BundledNotificationTags = !string.IsNullOrEmpty(appSettings.NotificationSettings.NotificationTag) 
                ? DecryptionHelper.Decrypt(appSettings.NotificationSettings.NotificationTag).Split(',').ToList()
                : new List<string>();
            NotificationHub = string.IsNullOrEmpty(appSettings.NotificationSettings.NotificationHub) 
                ? string.Empty
                : DecryptionHelper.Decrypt(appSettings.NotificationSettings.NotificationHub);
            ConnectionString = string.IsNullOrEmpty(appSettings.NotificationSettings.ConnectionString)
                ? string.Empty
                : DecryptionHelper.Decrypt(appSettings.NotificationSettings.ConnectionString);

            _notificationPreferences = androidGlobals.ApplicationContext.GetSharedPreferences("notificationManager", FileCreationMode.Private);
            // Empty segments are dropped, so a missing key, read as an empty string, gives an
            // empty list instead of one blank tag.
            _customNotificationTags = _notificationPreferences.GetString(CustomNotificationsKey, string.Empty)
                .Split(',')
                .Where(s => !string.IsNullOrEmpty(s))
                .ToList();
        }
        public IEnumerable<string> BundledNotificationTags { get; private set; }
        public IEnumerable<string> CustomNotificationTags { get { return _customNotificationTags; } }
        public string NotificationHub { get; private set; }
        public string ConnectionString { get; private set; }

        public void AddNotificationTag(string tag)
        {
            // No duplicate check is made: adding a tag twice stores it twice, and Remove then
            // deletes only the first match.
            _customNotificationTags.Add(tag);
            UpdatePreferences();
        }
        public void RemoveNotificationTag(string tag)
        {
            _customNotificationTags.Remove(tag);
            UpdatePreferences();
        }
        private void UpdatePreferences()
        {
            _notificationPreferences.Edit().PutString(CustomNotificationsKey, string.Join(",", _customNotificationTags)).Apply();
        }
    }
}
