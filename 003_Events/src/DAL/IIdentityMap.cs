/*
 * Stores entities by type and id. Single entities can be found by id or by another entity, added
 * or deleted. Whole tables can be added, read, cleared per type, or cleared all at once.
 * GetTable's loader parameter is optional and defaults to null.
 */
using System;
using System.Collections.Generic;
using Events.Domain;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface IIdentityMap
    {
        I Find<I>(long id) where I : class, IEntity;

        I Find<I>(I o) where I : class, IEntity;

        void Add(IEntity entity);

        void Delete(IEntity entity);

        void Clear<I>() where I : class, IEntity;

        void ClearAll();

        void AddTable<I>(IEnumerable<I> tableData) where I : class, IEntity;

        IEnumerable<I> GetTable<I>(Func<IEnumerable<I>> loadIfNeeded = null) where I : class, IEntity;
    }
}
