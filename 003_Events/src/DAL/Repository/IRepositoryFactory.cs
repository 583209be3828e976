/*
 * Creates units of work, which run a transaction by default and can use a given context. It also
 * creates repositories bound to a unit of work, either typed or from a runtime Type. The untyped
 * overload returns only IDisposable, so callers must cast it to use it further.
 */
using System;
using Events.DAL.Accessors.Interface;
using Events.DAL.Merger;
using Events.Domain.Entities;

namespace Events.DAL.Repository
{
    public interface IRepositoryFactory
    {
        IDisposable NewRepository(IUnitOfWork session, Type type);

        IRepository<I> NewRepository<I>(IUnitOfWork session) where I: class, IEntity, new();

        IUnitOfWork NewUnitOfWork(bool runTransaction = true);

        IUnitOfWork NewUnitOfWork(EVContext context, bool runTransaction = true);

    }

}
