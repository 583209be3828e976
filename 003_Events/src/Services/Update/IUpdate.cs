/*
 * Update that reports CanUpdate, applies to a unit of work, and gives a resource loader.
 */
using Events.DAL.Repository;

namespace Events.Services.Update
{
    interface IUpdate
    {
        bool CanUpdate { get; }

        void Apply(IUnitOfWork session);

        ResourceLoader GetResourceLoader(ConferenceContext context);
    }
}
