/*
 * Chat error kinds, each pinned to an explicit integer value.
 */
namespace Events.Services.Chat
{
    public enum ChatErrorType
    {
        TimestampError = 422,
        Unknown = 423,
    }
}
