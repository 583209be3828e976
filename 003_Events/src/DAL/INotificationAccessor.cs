/*
 * Reads notifications: the full list, or one by id.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface INotificationAccessor
    {
        List<NotificationEntity> All();

        NotificationEntity Find(int id);
    }
}
