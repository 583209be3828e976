using System;
using System.Collections.Generic;

namespace Events.Utils
{
    /// <summary>
    /// Values carried by a NotificationCenter post.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public IDictionary<StandartNotificationKeys, object> UserInfo { get; set; }
    }
}
