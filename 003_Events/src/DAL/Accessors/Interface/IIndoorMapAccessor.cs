/*
 * Reads every stored indoor map as a list.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IIndoorMapAccessor
    {
        List<IndoorMapEntity> GetAll();
    }
}
