/*
 * Hands out a new GenericMerger for each request.
 */
using Events.Domain.Entities;

namespace Events.DAL.Merger
{
    internal sealed class MergerFactory : IMergerFactory
    {
        public MergerFactory()
        {
        }

        /// <summary>
        /// Requires Entity rather than only IEntity; each call returns a separate instance.
        /// </summary>
        public IMerger<T> NewMerger<T>() where T : Entity, new()
        {
            return new GenericMerger<T>();
        }
    }
}
