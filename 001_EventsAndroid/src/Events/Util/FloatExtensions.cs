namespace Events.Util
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Drops the fraction, as a cast does: 12.7 gives 12.
        /// </summary>
        public static int ToInt(this float value)
        {
            return (int)value;
        }
    }
}
