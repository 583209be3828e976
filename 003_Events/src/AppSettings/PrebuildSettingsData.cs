namespace Events.AppSettings
{
    /// <summary>
    /// Settings fixed when the application is built, read from the AppSettings.xml asset; the
    /// parameterless constructor is needed by XmlSerializer.
    /// </summary>
    public class PrebuildSettingsData
    {
        public PrebuildSettingsData()
        {
        }

        public ServerConfig ServerConfig { get; set; }

        public Logger Logger { get; set; }

        public NotificationSettings NotificationSettings { get; set; }

        public SocialSettings SocialSettings { get; set; }

        /// <summary>
        /// Last path segment of the content update address.
        /// </summary>
        public string ContentVersion { get; set; }

        public string Locale { get; set; }

        public string XamarinInsightsAPIKey { get; set; }

        public string GoogleAnalyticsId { get; set; }
    }
}
