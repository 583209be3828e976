/*
 * Wraps a string-to-string dictionary so it can travel inside an Android Parcel, for example as an
 * Intent extra. Every IDictionary member forwards to the wrapped _origin, so edits made through
 * the wrapper change that dictionary. WriteToParcel writes the entry count and then each key and
 * value as strings. ReadParcel, reached through the exported CREATOR, reads them back in the same
 * order into a new Dictionary and wraps it. The write order and the read order must stay in step,
 * or keys and values shift.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Events.Android.Utils;
using Java.Interop;

namespace Events.Android.Misc.Parcelable
{
    internal sealed class ParcelableDictionary : Java.Lang.Object, IDictionary<string, string>, IParcelable
    {
        private static readonly IParcelableCreator _creator =
            new GenericParcelableCreator<ParcelableDictionary>(ReadParcel); 
        /// <summary>
        /// The constructor stores the passed dictionary without copying it, so the wrapper and the
        /// caller share one instance.
        /// </summary>
        private readonly IDictionary<string, string> _origin;

        public ParcelableDictionary(IDictionary<string, string> origin)
        {
            _origin = origin;
        }

        public string this[string key]
        {
            get { return _origin[key]; }
            set { _origin[key] = value; }
        }

        public int Count
        {
            get { return _origin.Count; }
        }

        public bool IsReadOnly
        {
            get { return _origin.IsReadOnly; }
        }

        public ICollection<string> Keys
        {
            get { return _origin.Keys; }
        }

        public ICollection<string> Values
        {
            get { return _origin.Values; }
        }

        public void Add(KeyValuePair<string, string> item)
        {
            _origin.Add(item);
        }

        public void Add(string key, string value)
        {
            _origin.Add(key, value);
        }

        public void Clear()
        {
            _origin.Clear();
        }

        public bool Contains(KeyValuePair<string, string> item)
        {
            return _origin.Contains(item);
        }

        public bool ContainsKey(string key)
        {
            return _origin.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            _origin.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _origin.GetEnumerator();
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            return _origin.Remove(item);
        }

        public bool Remove(string key)
        {
            return _origin.Remove(key);
        }

        public bool TryGetValue(string key, out string value)
        {
            return _origin.TryGetValue(key, out value);
        }

        #region IParcelable

        int IParcelable.DescribeContents()
        {
            // Zero tells Android the parcel holds no file descriptors.
            return 0;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _origin.GetEnumerator();
        }

        void IParcelable.WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            // The count comes first so ReadParcel knows how many pairs follow. For
            // {"a":"1","b":"2"} the parcel holds 2, "a", "1", "b", "2".
            dest.WriteInt(Count);
            foreach (var entry in this)
            {
                dest.WriteString(entry.Key);
                dest.WriteString(entry.Value);
            }
        }
        #endregion

        /// <summary>
        /// Android rebuilds a Parcelable through a static field named CREATOR, and ExportField
        /// exposes this method's result under that name.
        /// </summary>
        [ExportField("CREATOR")]
        public static IParcelableCreator Creator()
        {
            return _creator;
        }

        private static ParcelableDictionary ReadParcel(Parcel parcel)
        {
            var count = parcel.ReadInt();
            // Capacity is preset to the count that was read, and Add throws on a repeated key.
            var data = new Dictionary<string, string>(count);
            for (var i = 0; i < count; i++)
            {
                var key = parcel.ReadString();
                var value = parcel.ReadString();
                data.Add(key, value);
            }

            return new ParcelableDictionary(data);
        }
    }
}
