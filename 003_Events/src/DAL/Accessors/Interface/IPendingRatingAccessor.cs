/*
 * Keeps pending ratings: list them all, add one, delete one, or test whether any remain.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Accessors.Interface
{
    public interface IPendingRatingAccessor
    {
        List<PendingRating> GetAll();

        void Add(PendingRating entity);

        bool Any();

        void Delete(PendingRating entity);
    }
}
