/*
 * Initializes crash reporting and registers or unregisters a user.
 */
namespace Events
{
    public interface ICrashReporter
    {
        void Initialize();
        void RegisterUser(CrashReporterUser user);
        void UnRegisterUser();
    }
}
