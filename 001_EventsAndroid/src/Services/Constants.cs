namespace Events.Android.Services
{
    /// <summary>
    /// Values of the push registration with the notification hub.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Name of the hub template that every push registration of this app uses.
        /// </summary>
        public const string SmsTemplateName = "EventsGcmTemplate";

        /// <summary>
        /// GCM payload template: the hub fills in alert, inAppMessage and url, which
        /// PushHandlerService reads as intent extras; {0} is the extra that marks the message as
        /// this app's. JSON braces are doubled for string.Format.
        /// </summary>
        public const string SmsTemplateBody = "{{\"data\":{{\"alert\":\"$(alert)\",\"inAppMessage\":\"$(inAppMessage)\",\"url\":\"$(url)\",\"{0}\":\"true\"}}}}";

        /// <summary>
        /// Extra that the template adds to every push of this app.
        /// </summary>
        public const string ActivityBroadcastReceiverKey = "events_push";
    }
}
