/*
 * Result of an update: succeeded, failed, or not needed.
 */
namespace Events.Services
{
    public enum UpdateStatus
    {
        Successfull,
        Failed,
        NotRequired
    }
}
