/*
 * Keeps a map from integer id to float rating in memory and mirrors it as JSON into a preference
 * under the given key. The constructor's Sync either loads the stored JSON or starts empty.
 * SaveRating updates the map and rewrites the whole preference under a per-instance lock.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using Events.PlatformBridge;
using Newtonsoft.Json;

namespace Events
{
    public class RatingStorage
    {
        private readonly string _key;
        private readonly object _lockObj;

        /// <summary>
        /// This is null until the constructor's Sync runs; that call always fills it, so later
        /// reads never see null.
        /// </summary>
        private Dictionary<int, float> RatingForId;

        public RatingStorage(string key)
        {
            _key = key;
            _lockObj = new object();
            Sync();
        }

        public void SaveRating(int id, float rating)
        {
            lock (_lockObj)
            {
                RatingForId[id] = rating;
                Sync();
            }
        }

        /// <summary>
        /// An unrated id returns null rather than zero, so callers can tell "no rating" apart from
        /// a rating of 0.
        /// </summary>
        public float? GetRating(int id)
        {
            lock (_lockObj)
            {
                if (RatingForId.ContainsKey(id))
                {
                    return RatingForId[id];
                }

                return null;
            }
        }

        /// <summary>
        /// On the first call it reads the preference and deserializes it, or starts empty when the
        /// value is null or empty. On later calls it writes the map back. Either way the map is
        /// then written again at the end, so saving id 3 as 4.5 stores {"3":4.5}.
        /// </summary>
        private void Sync()
        {
            var preferences = Mvx.Resolve<IPreferences>();
            if (RatingForId == null)
            {
                var appPreference = preferences.GetPreference(_key);
                if (RatingForId == null && !string.IsNullOrEmpty(appPreference.Value))
                {
                    RatingForId = Deserialize(appPreference.Value);
                }
                else
                {
                    RatingForId = new Dictionary<int, float>();
                }
            }
            else
            {
                preferences.PutPreference(_key, Serialize(RatingForId));
            }

            var pref = Mvx.Resolve<IPreferences>();
            pref.PutPreference(_key, Serialize(RatingForId));
        }

        private string Serialize(Dictionary<int, float> dictionary)
        {
            return JsonConvert.SerializeObject(dictionary);
        }

        private Dictionary<int, float> Deserialize(string value)
        {
            var result = JsonConvert.DeserializeObject<Dictionary<int, float>>(value);
            return result;
        }
    }
}
