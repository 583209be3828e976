/*
 * Extension methods that give a file name's lower-case extension and a byte count as a short size
 * with a unit.
 */
using System;
using System.Globalization;
using System.IO;

namespace Events.Utility
{
    public static class FileUtility
    {
        private static readonly string[] SizeUnits = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Lower-case extension without the dot; empty when the name has none.
        /// </summary>
        public static string FileExtension(this string fileName)
        {
            var extension = Path.GetExtension(fileName ?? string.Empty);
            return extension.TrimStart('.').ToLowerInvariant();
        }

        /// <summary>
        /// For example, 1536 gives "1.5 KB".
        /// </summary>
        public static string HumanReadableFileSize(this long size)
        {
            double value = size;
            var unit = 0;
            // Divides by 1024 until below 1024 or at TB, so 1536 ends as 1.5 with KB; Abs lets
            // negative sizes scale too.
            while (Math.Abs(value) >= 1024 && unit < SizeUnits.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            // At most one decimal, with the current culture's decimal separator.
            return string.Format(CultureInfo.CurrentCulture, "{0:0.#} {1}", value, SizeUnits[unit]);
        }
    }
}
