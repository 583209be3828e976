namespace Events.Services
{
    
    /// <summary>
    /// Defines log levels. Log level is a severity of a log entry.
    /// </summary>
    public enum LogLevel : int
    {
        /// <summary>
        /// None has the highest value, so a threshold of None lets no entry pass, because every
        /// real level is lower.
        /// </summary>
        None = 6,

        Error = 5,
        Warning = 4,
        Info = 3,
        Debug = 2,
        /// <summary>
        /// Lower values mean less severe entries; a threshold passes entries whose value is the
        /// same or greater.
        /// </summary>
        Verbose = 1
    }
}
