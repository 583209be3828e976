/*
 * Stores preference strings in an Android SharedPreferences file named after an EVContext Id. The
 * Id comes from the open conference's context if a conference is open when this object is built,
 * and from the app-wide context otherwise. Each operation opens the file, does its work and, for
 * writes, commits before returning.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Cirrious.CrossCore.Droid;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
    [Implementation(Scope = Scope.PerContext)]
    internal sealed class Preferences : AbstractPreferences, IPreferences
    {
        private readonly IMvxAndroidGlobals _androidGlobals;

        public Preferences(
            IMvxAndroidGlobals androidGlobals,
            IConferenceManager conferenceManager)
            : base(conferenceManager.IsConferenceOpened ? conferenceManager.CurrentConference.Context : (EVContext)Events.App.Context)
        {
            _androidGlobals = androidGlobals;
        }

        private ISharedPreferences CreatePreferences()
        {
            return _androidGlobals.ApplicationContext.GetSharedPreferences(CurrentContext.Id, FileCreationMode.Private);
        }

        public override Preference GetPreference(string key)
        {
            using (ISharedPreferences prefs = CreatePreferences())
            {
                // A missing key yields null, and that null is passed on to CreatePreference.
                string value = prefs.GetString(key, null);
                return CreatePreference(key, value);
            }
        }

        protected override void PutPreference(Preference pref)
        {
            using (ISharedPreferences prefs = CreatePreferences())
            {
                // Commit writes synchronously, so the value is on disk when this method returns.
                prefs.Edit().PutString(pref.Key, pref.Value).Commit();
            }
        }

        public override void ClearPreferencesBySuffix(string suffix)
        {
            using (ISharedPreferences prefs = CreatePreferences())
            {
                List<string> keysToRemove = new List<string>();
                // Matching keys are gathered first and then removed through a single editor and a
                // single Commit, so the file is written once.
                foreach (KeyValuePair<string, object> entry in prefs.All)
                {
                    if (entry.Key.Contains("#selecteditem"))
                    {
                        keysToRemove.Add(entry.Key);
                    }
                }

                ISharedPreferencesEditor editor = prefs.Edit();
                foreach (string key in keysToRemove)
                {
                    editor.Remove(key);
                }

                editor.Commit();
            }
        }

        public override void DeleteAllPreferences()
        {
            using (ISharedPreferences prefs = CreatePreferences())
            {
                // Every key is removed through one editor, which empties the file with a single
                // Commit; an already empty file still gets a commit with no changes.
                List<string> keysToRemove = prefs.All.Select(x => x.Key).ToList();

                ISharedPreferencesEditor editor = prefs.Edit();
                foreach (string key in keysToRemove)
                {
                    editor.Remove(key);
                }

                editor.Commit();
            }
        }
    }
}
