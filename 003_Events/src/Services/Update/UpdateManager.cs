/*
 * A lazily created singleton that hands out update loaders, opens update transactions over new
 * units of work, and applies updates. Apply does not run an update inline: it posts the update to
 * the single UpdateExecuteContext created in the constructor. The same executor is passed to every
 * transaction, so update work on all transactions runs one callback at a time.
 */
using System;
using Cirrious.CrossCore;
using Events.DAL.Repository;
using Events.IOC;
using Events.Logging;
using Events.Services.Update.Transport;
using Events.Utils;
using System.Threading;

namespace Events.Services.Update
{
	[Implementation(Lazy = true, Scope = Scope.Singleton)]
	internal sealed class UpdateManager : IUpdateManager
	{
		private readonly SynchronizationContext _updateExecutor;

		private readonly IRepositoryFactory _repositoryFactoy;

		private readonly ILogger _logger = LoggerFactory.Create<UpdateManager>();

		public UpdateManager(IRepositoryFactory repositoryFactory)
		{
			_repositoryFactoy = repositoryFactory;
			_updateExecutor = new UpdateExecuteContext();
		}

		public UpdateLoader<TUpdate> GetLoaderForUpdateType<TUpdate>(ConferenceContext context)
			where TUpdate : class, IUpdate
		{
			var loaderFactory = UpdateLoaderFactory<TUpdate>.GetForType();
			var loader = loaderFactory.CreateLoader(context);

			return loader;
		}

		public void Apply(IUpdateTransaction transaction, IUpdate update)
		{
			if (transaction == null)
			{
				throw new InvalidOperationException("Cannot apply update without transaction: start transaction before Apply()");
			}

			if (transaction.Session == null)
			{
				throw new ObjectDisposedException("Cannot apply update in disposed transaction!");
			}

			// An update that reports CanUpdate false is skipped with a log line rather than an
			// error.
			if (update.CanUpdate)
			{
				// Post returns before the update runs, so Apply returning does not mean the data
				// has been written.
				_updateExecutor.Post(s => update.Apply(transaction.Session), null);
			}
			else
			{
				_logger.Info("Cannot apply update for " + update.GetType().Name);
			}
		}

		public IUpdateTransaction BeginTransaction()
		{
			var session = _repositoryFactoy.NewUnitOfWork(true);
			return BeginTransaction(session);
		}

		public IUpdateTransaction BeginTransaction(IUnitOfWork session)
		{
			return new UpdateTransaction(session, _updateExecutor);
		}
	}
}
