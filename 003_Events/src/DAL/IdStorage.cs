/*
 * Keeps named sets of integer ids in memory and persists each set to platform preferences as
 * comma-separated text under the key's name. GetOrCreate hands out one instance per conference id.
 * Initialize must run before reads reflect saved data. Add, remove and clear change the in-memory
 * set and rewrite that key's preference under a lock. They post change notifications after the
 * lock is released, and only for the favorite and favorite-attendee keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;

using Events.Logging;
using Events.Utils;
using Events.PlatformBridge;

namespace Events.DAL
{
    public class IdStorage
    {
        /// <summary>
        /// Contains id's in named collections
        /// </summary>
        private readonly Dictionary<IdStorageKeys, HashSet<int>> _storage = new Dictionary<IdStorageKeys, HashSet<int>>();

        private readonly ILogger _logger = LoggerFactory.Create<IdStorage>();
        private readonly NotificationCenter _notificationCenter = Mvx.Resolve<NotificationCenter>();
        /// <summary>
        /// Sent as the conference id in every change notification.
        /// </summary>
        private readonly int _conferenceId;

        /// <summary>
        /// Private, so instances come only from GetOrCreate.
        /// </summary>
        private IdStorage(int conferenceId)
        {
            _conferenceId = conferenceId;
        }

        /// <summary>
        /// Loads the four known keys. A key with no stored value stays absent, so lookups on it
        /// return false or an empty set.
        /// </summary>
        public void Initialize()
        {
            ReadKey(IdStorageKeys.FavoriteKey);
            ReadKey(IdStorageKeys.FavoriteAttendeeKey);
            ReadKey(IdStorageKeys.ConferenceNotificationKey);
            ReadKey(IdStorageKeys.ReportNotificationKey);
        }

        public bool ContainsIdForKey(int id, IdStorageKeys key)
        {
            if (_storage.ContainsKey(key))
            {
                lock (_storage)
                {
                    return _storage[key].Contains(id);
                }
            }
            return false;
        }

        public void AddIdForKey(int id, IdStorageKeys key)
        {
            lock (_storage)
            {
                HashSet<int> storage;
                // A missing set is created on the first add. The HashSet ignores a duplicate id,
                // yet the key is still rewritten and a notification is still posted.
                if (!_storage.TryGetValue(key, out storage))
                {
                    storage = new HashSet<int>();
                    _storage.Add(key, storage);
                }

                storage.Add(id);
                WriteKey(key);
            }

            PostNotification(id, key);
        }

        public void RemoveIdForKey(int id, IdStorageKeys key)
        {
            // Persistence and the notification happen only when the id was actually present.
            var idStorageModified = false;
            lock (_storage)
            {
                HashSet<int> storage;
                if (_storage.TryGetValue(key, out storage))
                {
                    if (storage.Contains(id))
                    {
                        storage.Remove(id);
                        WriteKey(key);
                        idStorageModified = true;
                    }
                }
            }
            if (idStorageModified)
                PostNotification(id, key);
        }

        public ISet<int> AllForKey(IdStorageKeys key)
        {
            lock (_storage)
            {
                if (_storage.ContainsKey(key))
                {
                    // Returns the stored set itself, not a copy. A missing key yields a new empty
                    // set that is not stored.
                    return _storage[key];
                }
            }

            return new HashSet<int>();
        }

        /// <summary>
        /// Clears all stored ids for specified key. Does nothing if there are no stored ids
        /// </summary>
        /// <param name="key"></param>
        public void ClearForKey(IdStorageKeys key)
        {
            // The old set is captured so that, once the lock is released, each previously stored
            // id gets its own notification. A missing key still gets an empty set created and
            // written.
            HashSet<int> oldData;
            lock (_storage)
            {
                if (!_storage.TryGetValue(key, out oldData))
                {
                    oldData = new HashSet<int>();
                }

                _storage[key] = new HashSet<int>();
                WriteKey(key);
            }

            if (oldData.Count > 0)
                foreach (int id in oldData)
                    PostNotification(id, key);
        }

        /// <summary>
        /// Ids under the two notification keys post nothing. Favorite and favorite-attendee changes
        /// carry the conference id and the changed id.
        /// </summary>
        private void PostNotification(int id, IdStorageKeys key)
        {
            var userInfo = new Dictionary<StandartNotificationKeys, object>
                {
                    {StandartNotificationKeys.ConferenceId, _conferenceId}
                };

            if (key.Equals(IdStorageKeys.FavoriteKey))
            {
                // Add session id as addition user info value.
                userInfo.Add(StandartNotificationKeys.FavoriteId, id);

                _notificationCenter.PostNotification(this, StandartNotificationsList.FavoritesHasChanged, userInfo);
            }
            else if (key.Equals(IdStorageKeys.FavoriteAttendeeKey))
            {
                // Add attendee id as addition user info value.
                userInfo.Add(StandartNotificationKeys.FavoriteAttendeeId, id);

                _notificationCenter.PostNotification(this, StandartNotificationsList.FavoriteAttendeesHasChanged,
                                                     userInfo);
            }
        }

        private void ReadKey(IdStorageKeys key)
        {
            var preferences = Mvx.Resolve<IPreferences>();
            var data = preferences.GetPreference(key.ToString());
            _logger.Debug("Read '{0}': {1}", key, data.Value);
            // A null value means nothing is stored, so any in-memory set already held for the key
            // is left as it is.
            if (data.Value != null)
                _storage[key] = Deserialize(data.Value);
        }

        private void WriteKey(IdStorageKeys key)
        {
            var preferences = Mvx.Resolve<IPreferences>();
            // Reads the shared set, so callers invoke it while holding the lock on _storage.
            var data = Serialize(_storage[key]);
            _logger.Debug("Write '{0}': {1}", key, data);
            preferences.PutPreference(key.ToString(), data);
        }

        /// <summary>
        /// For example, {3, 7} becomes "3,7" in enumeration order. An empty set becomes an empty
        /// string, which Deserialize turns back into an empty set because empty entries are
        /// dropped.
        /// </summary>
        private string Serialize(HashSet<int> dictionary)
        {
            var instance = new StringBuilder();
            foreach (var v in dictionary)
            {
                instance.Append(v).Append(',');
            }
            //remove last comma
            var serialize = instance.ToString();
            serialize = serialize.TrimEnd(',');
            return serialize;
        }

        private HashSet<int> Deserialize(string stream)
        {
            var split = stream.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new HashSet<int>();
            foreach (var s in split)
            {
                // Int32.Parse throws on any non-numeric entry, and the exception propagates out of
                // ReadKey and Initialize.
                var value = Int32.Parse(s);
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// Shared across all conferences, with one instance per conference id.
        /// </summary>
        private static Dictionary<int, IdStorage> _idstorageMapContainer = new Dictionary<int, IdStorage>();
        private static object _sync = new object();
        public static IdStorage GetOrCreate(ConferenceContext context)
        {
            var conferenceId = context.ConferenceId;
            // The unlocked check skips locking once an entry exists. The recheck inside the lock
            // stops two threads from both adding the same id, which Dictionary.Add would reject
            // with an exception.
            if (!_idstorageMapContainer.ContainsKey(conferenceId))
            {
                lock(_sync)
                if (!_idstorageMapContainer.ContainsKey(conferenceId))
                {
                    _idstorageMapContainer.Add(conferenceId, new IdStorage(conferenceId));
                }
            }
            return _idstorageMapContainer[conferenceId];
        }
    }
}
