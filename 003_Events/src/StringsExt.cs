/*
 * String helpers for capitalizing, replacing a leading prefix, truncating, and splitting on
 * several tokens while keeping the tokens. SplitOnTokeans calls MinIndexAt repeatedly to find
 * which token comes next from the current position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Events
{
    public static class StringsExt
    {
        public static string Capitalize(this string src)
        {
            // Null and empty input both give an empty string, never null.
            if (string.IsNullOrEmpty(src))
            {
                return string.Empty;
            }
            // ToUpper uses the current culture, and only the first character changes.
            var head = char.ToUpper(src[0]);
            if (src.Length == 1)
            {
                return head.ToString();
            }
            return string.Format("{0}{1}", head, src.Substring(1));
        }

        public static string ReplaceStart(this string src, string oldValue, string newValue)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }
            // An empty prefix always matches, so newValue is just prepended, and this happens
            // before newValue is checked for null. Otherwise, for example, "abc" with "a" and "X"
            // gives "Xbc".
            if (oldValue == string.Empty)
            {
                return newValue + src;
            }

            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }
            if (src.StartsWith(oldValue))
            {
                return newValue + src.Substring(oldValue.Length);
            }
            return src;
        }

        public static string TrimToLength(this string src, int maxLength)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            // A negative maxLength makes Substring throw ArgumentOutOfRangeException.
            return src.Length > maxLength ? src.Substring(0, maxLength) : src;
        }

        /// <summary>
        /// Splits value into an array of pieces and the tokens between them. For "a+b-c" with "+"
        /// and "-": at i=0 the nearest token is "+" at 1, giving "a", "+" and i=2. Next "-" at 3
        /// gives "b", "-" and i=4. No token is left, so "c" is added. A leading token gives an
        /// empty first piece, as in "+a" giving "", "+", "a", while a trailing token adds no empty
        /// last piece.
        /// </summary>
        public static string[] SplitOnTokeans(this string value, string[] split)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.Length == 0)
            {
                // An empty input still yields one element, the empty string itself.
                return new[] { value };
            }
            var list = new List<string>();
            for (int i = 0, len = value.Length; i < len;)
            {
                string key;
                var index = MinIndexAt(value, split, i, out key);
                if (index != -1)
                {
                    var s = value.Substring(i, index - i);
                    list.Add(s);
                    list.Add(key);
                    i = index + key.Length;
                }
                else
                {
                    string s = value.Substring(i);
                    list.Add(s);
                    i = value.Length;
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the smallest index at or after startIndex where any key occurs, with that key in
        /// result, or -1 when none occurs. On a tie the key listed first wins, because only a
        /// strictly smaller index replaces the current one.
        /// </summary>
        private static int MinIndexAt(string value, IEnumerable<string> split, int startIndex, out string result)
        {

            var minIndex = value.Length;
            result = value;
            foreach (var key in split)
            {
                var localMin = value.IndexOf(key, startIndex);
                // A missing key is treated as the string length, so it never wins against a real
                // match.
                localMin = localMin == -1 ? value.Length : localMin;
                if (localMin < minIndex)
                {
                    minIndex = localMin;
                    result = key;
                }
            }
            return minIndex == value.Length ? -1 : minIndex;
        }
    }
}
