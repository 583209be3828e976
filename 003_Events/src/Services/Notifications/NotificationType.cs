/*
 * Notification kinds; SpeakersReminder equals Conference and FavoriteEvent equals Report
 * numerically.
 */
namespace Events.Services.Notifications
{
    public enum NotificationType
    {
        Conference,
        Report,
        SpeakersReminder = Conference,
        FavoriteEvent = Report
    }
}
