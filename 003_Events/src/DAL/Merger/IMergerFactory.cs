/*
 * Creates a merger for a given entity type.
 */
using Events.DAL.Repository;
using Events.Domain.Entities;

namespace Events.DAL.Merger
{
    public interface IMergerFactory
    {
        IMerger<T> NewMerger<T>() where T: Entity, new();
    }
}
