/*
 * Reads map point entities through the shared session-scope helper. GetAll copies every stored
 * point into a list, and Initialize reads the full list and discards it.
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
    internal sealed class MapPointAccessor : GenericAbstractAccessor<MapPointEntity>, IMapPointAccessor
    {
        public MapPointAccessor(IRepositoryFactory repositoryFactory)
            :base(repositoryFactory)
        {
        }
        
        List<MapPointEntity> IMapPointAccessor.GetAll()
        {
            // ToList runs the query before the scope disposes the repository.
            return InvokeInSessionScope(rep => rep.All.ToList());
        }

        void IMapPointAccessor.Initialize()
        {
            InvokeInSessionScope(rep => rep.AllList);
        }
    }
}
