/*
 * Writes one message with a level and a tag.
 */
using Events.Services;

namespace Events.Logging
{
    public interface ILogWriter
    {
        void Write(LogLevel lvl, string tag, string message);
    }
}
