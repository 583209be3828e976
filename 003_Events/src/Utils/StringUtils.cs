namespace Events.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Without arguments the template is returned as is, so braces in it need no escaping.
        /// </summary>
        public static string Apply(string template, params object[] args)
        {
            return args == null || args.Length == 0 ? template : string.Format(template, args);
        }
    }
}
