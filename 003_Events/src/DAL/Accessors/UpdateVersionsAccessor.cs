/*
 * Stores version records by name. Reads run through the base class's session scope. A write opens
 * its own unit of work, binds a repository to it, and saves only after that repository is
 * disposed.
 */
using System.Linq;
using Events.DAL.Accessors.Interface;
using Events.DAL.Repository;
using Events.IOC;

namespace Events.DAL.Accessors
{
    /// <summary>
    /// Versions live in the current conference's database.
    /// </summary>
    [Implementation(Scope = Scope.Prototype)]
    sealed class UpdateVersionsAccessor : GenericAbstractAccessor<UpdateInfo>, IUpdateVersionsAccessor
    {
        public UpdateVersionsAccessor(IRepositoryFactory repositoryFactory) : base(repositoryFactory)
        {
        }

        /// <summary>
        /// Null when no version was stored under the name.
        /// </summary>
        UpdateInfo IUpdateVersionsAccessor.GetInfoForName(string name)
        {
            // If several records share a name, the first one the repository returns wins.
            return InvokeInSessionScope(rep => rep.All.FirstOrDefault(info => info.Name == name));
        }

        void IUpdateVersionsAccessor.AddOrUpdate(UpdateInfo info)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(true))
            {
                using (var repo = _repositoryFactory.NewRepository<UpdateInfo>(unitOfWork))
                {
                    // Replaces any stored record that matches this one, so a version can be
                    // written many times.
                    repo.AddOrReplace(info);
                }
                // Save runs after the repository's using block; an exception while replacing skips
                // it.
                unitOfWork.Save();
            }
        }
    }
}
