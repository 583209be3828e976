/*
 * Describes a Twitter user's name, screen name and image address.
 */
using System;

namespace Events.Components.Twitter
{
    public interface ITwitterUser
    {
        string Name { get; }

        string ScreenName { get; }

        Uri ImageUrl { get; }
    }
}
