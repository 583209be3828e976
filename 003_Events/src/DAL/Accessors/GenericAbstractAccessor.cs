/*
 * Base for accessors that run each data operation in a new unit of work and a repository bound to
 * it, both disposed when the callback returns. Subclasses pass a lambda that receives the
 * repository. One overload returns the lambda's result and the other returns nothing.
 */
namespace Events.DAL.Accessors
{
    using System;

    using Events.DAL.Repository;
    using Events.Domain.Entities;

    internal abstract class GenericAbstractAccessor<T> where T : Entity, new()
    {
        protected readonly IRepositoryFactory _repositoryFactory;

        protected GenericAbstractAccessor(IRepositoryFactory repositoryFactory)
        {
            _repositoryFactory = repositoryFactory;
        }

        /// <summary>
        /// The result is computed before the nested usings dispose the repository and then the unit
        /// of work, so queries must be materialized inside the lambda, as with ToList.
        /// </summary>
        protected E InvokeInSessionScope<E>(Func<IRepository<T>, E> scopeAction)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(true))
            {
                using (var repo = _repositoryFactory.NewRepository<T>(unitOfWork))
                {
                    return scopeAction(repo);
                }
            }
        }

        protected void InvokeInSessionScope(Action<IRepository<T>> scopeAction)
        {
            using (var unitOfWork = _repositoryFactory.NewUnitOfWork(true))
            {
                using (var repo = _repositoryFactory.NewRepository<T>(unitOfWork))
                {
                    scopeAction(repo);
                }
            }
        }
    }
}
