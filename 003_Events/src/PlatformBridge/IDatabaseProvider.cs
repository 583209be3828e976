/*
 * Gives the database file path for a context.
 */
namespace Events.PlatformBridge
{
    public interface IDatabaseProvider
    {
        string GetDatabasePath(EVContext context);
    }
}
