namespace Events.Utils
{
    public static class CompareUtils
    {
        /// <summary>
        /// Null-safe equality: two nulls are equal.
        /// </summary>
        public static bool IsEqual(object a, object b)
        {
            return a == null ? b == null : a.Equals(b);
        }
    }
}
