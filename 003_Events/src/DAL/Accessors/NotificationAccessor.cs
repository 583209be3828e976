/*
 * Reads notification entities through the base accessor's session-scoped repository call, either
 * all of them as a list or one by id.
 */
using System.Collections.Generic;

using Events.IOC;
using Events.Domain.Entities;
using Events.DAL.Repository;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    sealed class NotificationAccessor : GenericAbstractAccessor<NotificationEntity> , INotificationAccessor
    {
        public NotificationAccessor(IRepositoryFactory repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public List<NotificationEntity> All()
        {
            return InvokeInSessionScope(rep => rep.AllList);
        }

        public NotificationEntity Find(int id)
        {
            return InvokeInSessionScope(rep => rep.FindById(id));
        }
    }
}
