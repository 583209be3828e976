/*
 * Declares a disposable repository for one entity type. It can add, add-or-replace and delete one
 * entity or many, delete all, read all as a sequence or a list, and find by id.
 */
using System;
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL.Repository
{
    public interface IRepository<I> : IDisposable where I : class, IEntity
    {
        void Add(I entity);

        void Add(IEnumerable<I> entities);

        void AddOrReplace(I entity);

        void Delete(I entity);

        void Delete(IEnumerable<I> entities);

        void DeleteAll();

        IEnumerable<I> All { get; }

        List<I> AllList { get; }

        I FindById(int id);
    }
}
