/*
 * Reads attachments: all of them, one by id, or every attachment linked to a given event.
 */
using System.Collections.Generic;
using Events.Domain;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IAttachmentAccessor
    {
        List<AttachmentEntity> All();

        AttachmentEntity Find(int id);

        List<AttachmentEntity> FindAllWithSession(BaseEventEntity entity);
    }
}
