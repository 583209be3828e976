/*
 * Wraps an update's unit of work so that saving and disposing it run synchronously on the thread
 * of the given synchronization context.
 */
using Events.DAL.Repository;
using System;
using System.Threading;
namespace Events.Services.Update
{
    internal sealed class UpdateTransaction : IUpdateTransaction
    {
		private IUnitOfWork _session;

        private readonly SynchronizationContext _syncronizationContext;
        public UpdateTransaction(IUnitOfWork session, SynchronizationContext syncronizationContext)
    	{
    		_session = session;
            _syncronizationContext = syncronizationContext;
    	}

		public IUnitOfWork Session
		{
			get { return _session; }
		}

		/// <summary>
		/// A second Dispose throws ObjectDisposedException, because the first one sets the session
		/// to null.
		/// </summary>
		void IDisposable.Dispose() {
			if (_session == null)
				throw new ObjectDisposedException("UpdateTransaction");

            _syncronizationContext.Send(s => _session.Dispose(), null);
            _session = null;
		}

		void IUpdateTransaction.Commit()
		{
            _syncronizationContext.Send(s => _session.Save(), null);
		}
    }
}
