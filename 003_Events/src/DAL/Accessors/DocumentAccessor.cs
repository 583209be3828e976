/*
 * Reads documents from the repository, and each call runs in its own session scope. It gives
 * either the full list sorted by name or a single document by id.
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
    sealed class DocumentAccessor : GenericAbstractAccessor<DocumentEntity>, IDocumentAccessor
    {
        public DocumentAccessor(IRepositoryFactory repositoryFactory) : base(repositoryFactory)
        {
        }

        /// <summary>
        /// ToList runs inside the session scope, so the sorted list is fully read before the
        /// session ends.
        /// </summary>
        List<DocumentEntity> IDocumentAccessor.All()
        {
            // Documents are returned ordered by name.
            return InvokeInSessionScope(rep => rep.All.OrderBy(arg => arg.Name).ToList());
        }

        DocumentEntity IDocumentAccessor.Find(int id)
        {
            // A missing id gives whatever the repository's FindById returns for it.
            return InvokeInSessionScope(rep => rep.FindById(id));
        }
    }
}
