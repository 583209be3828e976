/*
 * Reads attachment entities through the base accessor's InvokeInSessionScope, one call per query:
 * all of them, one by id, or those of one session, with the lists sorted by Name.
 */
using System.Collections.Generic;
using System.Linq;
using Events.DAL.Accessors.Interface;
using Events.DAL.Repository;
using Events.Domain.Entities;
using Events.IOC;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
	sealed class AttachmentAccessor : GenericAbstractAccessor<AttachmentEntity>, IAttachmentAccessor
	{
		public AttachmentAccessor (IRepositoryFactory repositoryFactory) : base(repositoryFactory)
		{
		}

        List<AttachmentEntity> IAttachmentAccessor.All()
        {
            return InvokeInSessionScope(rep => rep.All.OrderBy(arg => arg.Name).ToList());
        }

        AttachmentEntity IAttachmentAccessor.Find(int id)
        {
            return InvokeInSessionScope(rep => rep.FindById(id));
        }

        List<AttachmentEntity> IAttachmentAccessor.FindAllWithSession(BaseEventEntity entity)
        {
            // Matches SessionId against entity.Id; a null entity throws when the query runs, and
            // no match gives an empty list.
            return InvokeInSessionScope(rep => rep.All.Where(arg => arg.SessionId == entity.Id).OrderBy(arg => arg.Name).ToList());
        }
    }
}
