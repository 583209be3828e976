using Cirrious.MvvmCross.Community.Plugins.Sqlite;

namespace Events
{
    // Why two different atributes here? To decouple application from Sqlite.NET
    public class GlobalTableAttribute : TableAttribute
    {
        /// <summary>
        /// Subclassing TableAttribute lets entities name their table without the application
        /// referencing the SQLite library types directly.
        /// </summary>
        public GlobalTableAttribute(string name) : base(name)
        {
        }
    }

    // Why two different atributes here? To decouple application from Sqlite.NET
    public class ConferenceTableAttribute : TableAttribute
    {
        /// <summary>
        /// Same base as GlobalTableAttribute; the separate type lets table storage be told apart
        /// per conference.
        /// </summary>
        public ConferenceTableAttribute(string name) : base(name)
        {
        }
    }
}
