/*
 * Reads all map points and has a separate Initialize call.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IMapPointAccessor
    {
        List<MapPointEntity> GetAll();
        void Initialize();
    }
}
