/*
 * Holds fixed text keys and values for analytics event parameters, kept as compile-time constants
 * so every caller uses the same spelling.
 */
namespace Events.Analytics
{
    public class AnalyticsDefaultParams
    {
        public const string FromScreen = "From Screen";
        public const string SessionTitle = "Session Title";
        public const string DocumentTitle = "Document Title";
        public const string Action = "Action";
        public const string Status = "Status";
        public const string Empty = "Empty";
        public const string NotEmpty = "NotEmpty";
    }
}
