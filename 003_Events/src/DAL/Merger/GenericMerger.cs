/*
 * Replaces a whole table with new data inside the caller's unit of work. It deletes every row of T
 * and then inserts the given list; a null list leaves the table empty.
 */
using System.Collections.Generic;
using Events.DAL.Repository;
using System;
using Events.Domain.Entities;
using Events.Domain;
using Events.Logging;
using Cirrious.CrossCore;

namespace Events.DAL.Merger
{
    internal class GenericMerger<T> : IMerger<T> where T : class, IEntity, new()
    {
        private readonly ILogger _logger = LoggerFactory.Create<GenericMerger<T>>();

        public GenericMerger()
        {
        }

        public void Merge(IUnitOfWork session, IList<T> data)
		{
            // Logs a count of 0 for null data instead of throwing.
            _logger.Debug("data.count: {0}", data == null ? 0 : data.Count);

			using (IRepository<T> repo = Mvx.Resolve<IRepositoryFactory>().NewRepository<T>(session)) {
				// DeleteAll also clears T from the identity map, so stale cached rows do not
				// survive the replace.
				repo.DeleteAll();

			    if (data != null)
			    {
			        repo.Add(data);
			    }
			}
		}
	}
}
