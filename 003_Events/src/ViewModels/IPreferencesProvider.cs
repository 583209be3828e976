/*
 * Gives access to the platform bridge preferences object.
 */
using Events.PlatformBridge;

namespace Events.ViewModels
{
    public interface IPreferencesProvider
    {
        IPreferences Preferences { get; }
    }
}
