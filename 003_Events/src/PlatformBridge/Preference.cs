/*
 * Holds a preference key and its value as text, and lets callers read that value back as a number,
 * char, bool or string through explicit casts. Each numeric, char and bool cast runs that type's
 * TryParse through Convert. If the value is null or does not parse, the cast returns zero or
 * false. The string cast returns the stored text unchanged, null included.
 */
using System.Diagnostics;

namespace Events.PlatformBridge
{
    [DebuggerDisplay("[Preference {Key}={Value}]")]
    public abstract class Preference
    {
        /// <summary>
        /// Has the same shape as the framework TryParse methods, so each cast can pass one as a
        /// method group.
        /// </summary>
        private delegate bool TryParser<T>(string value, out T result);

        private const string KeyUnused = "__UNUSED__";

        private readonly string _key;

        private readonly string _value;


        protected Preference(string key, object value)
        {
            _key = key;
            // A null value stays null, so HasValue reports false. Any other object is stored as
            // its ToString text; for example, 42 becomes "42".
            _value = value != null ? value.ToString() : null;
        }


        public string Key
        {
            get
            {
                return _key;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }

        public bool HasValue
        {
            get 
            { 
                return _value != null;
            }
        }


        #region static methods

        private static T Convert<T>(Preference @this, TryParser<T> tryParser, T defaultValue = default(T))
        {
            T value;
            // Example: the text "17" cast to int gives 17, while "abc" fails TryParse and gives
            // the default 0.
            return (@this._value != null && tryParser(@this._value, out value)) ? value : defaultValue;
        }

        #endregion


        public static explicit operator short(Preference @this)
        {
            // Text outside the short range, such as "40000", fails short.TryParse and gives 0.
            return Convert<short>(@this, short.TryParse, 0);
        }

        public static explicit operator int(Preference @this)
        {
            return Convert<int>(@this, int.TryParse, 0);
        }

        public static explicit operator long(Preference @this)
        {
            return Convert<long>(@this, long.TryParse, 0L);
        }

        public static explicit operator ushort(Preference @this)
        {
            return Convert<ushort>(@this, ushort.TryParse, (ushort)0);
        }

        public static explicit operator uint(Preference @this)
        {
            return Convert<uint>(@this, uint.TryParse, 0U);
        }

        public static explicit operator ulong(Preference @this)
        {
            return Convert<ulong>(@this, ulong.TryParse, 0UL);
        }

        public static explicit operator float(Preference @this)
        {
            // float.TryParse and double.TryParse use the current culture here, so whether "1.5"
            // parses depends on that culture's decimal separator.
            return Convert<float>(@this, float.TryParse, 0.0f);
        }

        public static explicit operator double(Preference @this)
        {
            return Convert<double>(@this, double.TryParse, 0.0d);
        }

        public static explicit operator string(Preference @this)
        {
            // Unlike the other casts, this one has no default value; a missing value comes back as
            // null.
            return @this._value;
        }

        public static explicit operator char(Preference @this)
        {
            return Convert<char>(@this, char.TryParse, '\0');
        }

        public static explicit operator bool(Preference @this)
        {
            // bool.TryParse accepts "true" or "false" in any letter case; text such as "1" gives
            // false.
            return Convert<bool>(@this, bool.TryParse, false);
        }
    }
}
