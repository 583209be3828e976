/*
 * Reads all indoor map floor entities through the generic accessor base.
 */
namespace Events.DAL.Accessors
{
    using Events.DAL.Accessors.Interface;
    using Events.DAL.Repository;
    using Events.Domain.Entities;
    using Events.IOC;
    using System.Collections.Generic;
    using System.Linq;

    [Implementation(Scope = Scope.Prototype)]
    internal sealed class IndoorMapAccessor : GenericAbstractAccessor<IndoorMapEntity>, IIndoorMapAccessor
    {
        public IndoorMapAccessor(IRepositoryFactory repositoryFactory) : base(repositoryFactory) { }

        List<IndoorMapEntity> IIndoorMapAccessor.GetAll()
        {
            // ToList forces the query to run inside the lambda given to InvokeInSessionScope
            // rather than after it returns; the lowest Order comes first.
            return InvokeInSessionScope(rep => rep.All.OrderBy(arg => arg.Order).ToList());
        }
    }
}
