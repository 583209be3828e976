/*
 * Exception type for Twitter data errors; the parser throws it when a search response lacks its
 * statuses array.
 */
using System;

namespace Events.Components.Twitter
{
    public class TwitterException : Exception
    {
        public TwitterException()
        {
        }

        public TwitterException(string message)
            : base(message)
        {
        }

        public TwitterException(string message, Exception inner)
            : base(message, inner) {}
    }
}
