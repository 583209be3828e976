/*
 * Keeps a persistent count of notifications scheduled for each UTC start time, so callers can see
 * how many fall on the same moment. The counts live in an in-memory dictionary. Sync loads that
 * dictionary from the IPreferences store once and writes it back after each change. It is stored
 * as one comma-separated string of alternating dates and counts. Each method that changes the
 * dictionary holds lockCtx while it changes and saves it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Events.IOC;
using Events.Logging;
using Events.PlatformBridge;
using System.Text;
using Cirrious.CrossCore;

namespace Events
{
    [Implementation(Lazy = false, Scope = Scope.Singleton)]
    public class CountSimultaneouslyNotificationsStorage : ICountSimultaneouslyNotificationsStorage
    {
        private const char separator = ',';
        /// <summary>
        /// Null until the first Sync, which uses that null to decide between loading and saving.
        /// </summary>
        private Dictionary<DateTime, long> storage;
        private object lockCtx = new object();

        public CountSimultaneouslyNotificationsStorage()
        {
            Key = "CountSimultaneouslyNotificationsStorage";
            // Key is set first because Sync reads the preference under it; storage is still null
            // here, so this call loads rather than saves.
            Sync();
        }

        private string Key { get; set; }

        public void ScheduleNotification(DateTime startTimeUtc)
        {
            lock (lockCtx)
            {
                if (storage.ContainsKey(startTimeUtc))
                {
                    // The first notification at a time is added with count 1, and each later one
                    // adds 1 to it.
                    storage[startTimeUtc]++;
                }
                else
                {
                    storage.Add(startTimeUtc, 1);
                }

                Sync();
            }
        }

        public void CancelNotification(DateTime startTimeUtc)
        {
            lock (lockCtx)
            {
                try
                {
                    if (storage.ContainsKey(startTimeUtc))
                    {
                        // Times that were never scheduled are left alone; an entry whose count
                        // reaches zero stays in the dictionary.
                        storage[startTimeUtc]--;
                    }

                    // Any exception from the decrement or the save is swallowed, so this call
                    // never throws.
                    Sync();
                }
                catch (Exception)
                {
                }
            }
        }

        public void CancelAllNotifications()
        {
            lock (lockCtx)
            {
                try
                {
                    storage.Clear();
                    Sync();
                }
                catch (Exception)
                {
                }
            }
        }
        
        public Dictionary<DateTime, long> All()
        {
            // Returns the live dictionary, not a copy, so callers see later changes.
            return storage; 
        }

        private void Sync()
        {
            // The preferences service is resolved from the container on every call.
            var preferences = Cirrious.CrossCore.Mvx.Resolve<IPreferences>();

            if (storage == null)
            {
                var pref = preferences.GetPreference(Key);

                if (pref.Value != null)
                {
                    storage = Deserialize(pref.Value);
                }
                else
                {
                    storage = new Dictionary<DateTime, long>();
                }
            }
            else
            {
                var str = Serialize(storage);
                preferences.PutPreference(Key, str);
            }
        }

        private string Serialize(Dictionary<DateTime, long> dictionary)
        {
            var sb = new StringBuilder();

            foreach (var pair in dictionary)
            {
                // Example: counts {t1: 2, t2: 1} become "t1,2,t2,1,", each date written in its
                // default text form, before the trailing separator is trimmed.
                sb.Append(pair.Key).Append(separator).Append(pair.Value).Append(separator);
            }

            var str = sb.ToString();
            str = str.TrimEnd(separator);

            return str;
        }

        private Dictionary<DateTime, long> Deserialize(string stream)
        {
            // Empty entries are dropped, so an empty stored string yields an empty dictionary.
            var lines = stream.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            var result = new Dictionary<DateTime, long>();

            // Entries are read in pairs: the even index holds the date and the next index holds
            // its count.
            for (int i = 0; i < lines.Length; i += 2)
            {
                var dateStr = lines[i];
                
                try
                {
                    var date = DateTime.Parse(dateStr);
                    var countStr = lines[i + 1];
                    var count = long.Parse(countStr);
                    // A pair that fails to parse, a last date with no count after it (the index
                    // throws), or a repeated date (Add throws) is skipped, and the remaining pairs
                    // still load.
                    result.Add(date, count);
                }
                catch (Exception)
                {
                }
            }

            return result;
        }
    }
}
