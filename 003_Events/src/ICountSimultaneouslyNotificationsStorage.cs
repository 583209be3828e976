/*
 * Schedules and cancels notifications keyed by UTC start time; All maps each start time to a long
 * value.
 */
using System;
using System.Collections.Generic;

namespace Events
{
    public interface ICountSimultaneouslyNotificationsStorage
    {
        void ScheduleNotification(DateTime startTimeUtc);

        void CancelNotification(DateTime startTimeUtc);

        void CancelAllNotifications();

        Dictionary<DateTime, long> All();
    }
}
