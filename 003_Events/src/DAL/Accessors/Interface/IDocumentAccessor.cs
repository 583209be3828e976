/*
 * Reads documents: the whole list, or one by id.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IDocumentAccessor
    {
        List<DocumentEntity> All();

        DocumentEntity Find(int id);
    }
}
