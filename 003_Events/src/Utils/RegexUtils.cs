namespace System.Text.RegularExpressions
{
    public static class RegexUtils
    {
        /// <summary>
        /// The named group's value converted to T when the group matched, else the default.
        /// </summary>
        public static T GetValueIfSuccess<T>(GroupCollection groups, string groupName, T defaultValue)
        {
            var group = groups[groupName];
            return group.Success ? (T)Convert.ChangeType(group.Value, typeof(T), Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// The named group's value when the group matched, else null.
        /// </summary>
        public static string GetValueIfSuccess(this GroupCollection groups, string groupName)
        {
            return GetValueIfSuccess(groups, groupName, default(string));
        }
    }
}
