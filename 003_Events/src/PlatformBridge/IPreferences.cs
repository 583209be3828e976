/*
 * Stores preferences by key. A value can be read with or without a default, written, or read
 * through the indexer. Preferences can be cleared by a suffix or all deleted.
 */
namespace Events.PlatformBridge
{
    public interface IPreferences
    {
        void ClearPreferencesBySuffix(string suffix);

        void DeleteAllPreferences();

        Preference GetPreference(string key);

        Preference GetPreference(string key, object defaultValue);

        void PutPreference(string key, object value);

        Preference this[string index]
        {
            get;
        }
    }
}
