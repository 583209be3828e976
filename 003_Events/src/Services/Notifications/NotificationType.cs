namespace Events.Services.Notifications
{
    public enum NotificationType
    {
        Conference,
        Report
    }
}
