using System;
using System.Collections.Generic;
using System.Linq;
using Events.Domain.Entities;
using Events.IOC;
using Events.Utils;
using Cirrious.CrossCore;

namespace Events.DAL
{
	/// <summary>
	/// Registered as one non-lazy instance, so every repository reads and writes the same cache.
	/// </summary>
	[Implementation(Scope = Scope.Singleton, Lazy=false)]
	public class IdentityMap : IIdentityMap
	{
		public IdentityMap ()
		{
			// On UpdateApplied the whole dictionary is replaced, so reads after a sync go back to
			// the database instead of to stale tables.
			map = new Dictionary<Type, List<IEntity>>();
			// clear map on sync
			Mvx.Resolve<NotificationCenter>().AddObserverForNotification (StandartNotificationsList.UpdateApplied, (sh, e) => map = new Dictionary<Type, List<IEntity>> ());
		}

		/// <summary>
		/// Search specified entity in identity map.
		/// Null is returned if entitu is not found.
		/// </summary>
		public I Find<I>(I o) where I : class, IEntity
		{
			var id = o.Id;

			if (!map.ContainsKey(typeof(I)))
			{
				return null;
			}

			var filtered = map[typeof(I)].Where(e => e.Id == id);
			var entity = filtered.FirstOrDefault();

			return entity as I;
		}

		/// <summary>
		/// Find entity by its Id. 
		/// </summary>
		/// <param name="id">Identifier of entity.</param>
		public I Find<I>(long id) where I : class, IEntity
		{
			if (!map.ContainsKey(typeof(I)))
			{
				return null;
			}

			var filtered = map[typeof(I)].Where(e => e.Id == id);
			var entity = filtered.FirstOrDefault();

			return entity as I;
		}

		/// <summary>
		/// Add entity to identity map
		/// </summary>
		public void Add(IEntity entity)
		{
			if (!map.ContainsKey(entity.GetType()))
			{
				map.Add(entity.GetType(), new List<IEntity>());
			}

			var listInMap = map[entity.GetType()];

			// Any entry with the same Id is replaced, so each type holds at most one entity per
			// Id, and the newest is last.
			var existingEntity = listInMap.FirstOrDefault(e => entity.Id == e.Id);

			if (existingEntity != null)
			{
			    listInMap.Remove(existingEntity);
			}
			listInMap.Add(entity);
		}

		/// <summary>
		/// Remove entity specified from identity map.
		/// </summary>
		public void Delete(IEntity entity)
		{
			if (!map.ContainsKey(entity.GetType()))
			{
				return;
			}


			var listInMap = map[entity.GetType()];

			var existingEntity = listInMap.FirstOrDefault(e => entity.Id == e.Id);

		    if (existingEntity != null)
		    {
		        listInMap.Remove(existingEntity);
		    }
		}

		/// <summary>
		/// Remove all data of the specified type from identity map
		/// </summary>
		public void Clear<I>() where I : class, IEntity
		{
			// The key is removed rather than emptied, so GetTable treats the type as not loaded
			// and calls its loader again.
			map.Remove(typeof(I));
		}

		public void ClearAll()
		{
			map.Clear();
		}

		public void AddTable<I>(IEnumerable<I> tableData) where I: class, IEntity
		{
			var key = typeof(I);
			try
			{
				// tableData is copied into a new list, so a lazy query is run once here. If this
				// throws, nothing new is cached.
				if (!map.ContainsKey(key))
				{
					map.Add(key, new List<IEntity>(tableData));
				} else {
					map[key] = new List<IEntity>(tableData);
				}
			}
			catch (Exception)
			{
				// this means that somebody was fast enough to add one already
			}
		}

		public IEnumerable<I> GetTable<I>(Func<IEnumerable<I>> loadIfNeeded = null) where I: class, IEntity
		{
			// Loading and caching happen under the lock, so concurrent first reads of a type run
			// the loader once.
			lock (_lock)
			{
				if (map.ContainsKey(typeof(I)))
				{
					return map[typeof(I)].Cast<I>();
				}

				if (loadIfNeeded != null)
				{
					var table = loadIfNeeded();
					AddTable(table);
					// The loader's own enumerable is returned, not the cached copy, so a deferred
					// query runs again when the caller iterates it.
					return table;
				}
			}

			// Null when the type is not cached and no loader is given.
			return null;
		}

		private Dictionary<Type, List<IEntity>> map;
		private object _lock = new object();
	}
}
