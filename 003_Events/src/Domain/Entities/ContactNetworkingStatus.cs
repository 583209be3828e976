using System;

namespace Events.Domain.Entities
{
    /// <summary>
    /// Flags, so values combine bitwise; None means no status.
    /// </summary>
    [Flags]
    public enum ContactNetworkingStatus
    {
        None = 0,
        WaitConfirmation = 1,
        NeedConfirmation = 2,
        Confirmed = 4,
        Cancelled = 8,

        // The same statuses as the meeting views and lists name them.
        Wait = WaitConfirmation,
        Invited = WaitConfirmation,
        Confirm = NeedConfirmation,
        Recieved = NeedConfirmation,
        Accepted = Confirmed,
        Canceled = Cancelled,
        Declined = Cancelled
    }
}
