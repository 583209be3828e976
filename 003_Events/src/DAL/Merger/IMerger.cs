/*
 * Merges a list of entities into the data within a unit of work.
 */
using System.Collections.Generic;
using Events.DAL.Repository;
using Events.Domain.Entities;

namespace Events.DAL.Merger
{
    public interface IMerger<T> where T: IEntity, new()
    {
        void Merge(IUnitOfWork session, IList<T> data);
    }
}
