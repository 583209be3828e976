/*
 * Gets a typed UpdateLoader for each update class, opens transactions on a new or existing unit of
 * work, and applies an update inside one.
 */
using Events.DAL.Repository;

namespace Events.Services.Update
{
    interface IUpdateManager
    {
        UpdateLoader<TUpdate> GetLoaderForUpdateType<TUpdate>(ConferenceContext context)
            where TUpdate : class, IUpdate;

        void Apply(IUpdateTransaction transaction, IUpdate update);

        IUpdateTransaction BeginTransaction();

        IUpdateTransaction BeginTransaction(IUnitOfWork session);
    }
}
