/*
 * Exposes every stored gallery item entity as a list, read through the base accessor's
 * session-scoped repository call.
 */
using System.Collections.Generic;

using Events.IOC;
using Events.Domain;
using Events.DAL.Repository;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    sealed class AfterpartyAccessor : GenericAbstractAccessor<GalleryItemEntity>, IAfterpartyAccessor
    {
        public AfterpartyAccessor(IRepositoryFactory repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public List<GalleryItemEntity> All()
        {
            return InvokeInSessionScope(rep => rep.AllList);
        }
    }
}
