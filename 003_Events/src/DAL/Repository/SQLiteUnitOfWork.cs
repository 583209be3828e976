/*
 * Holds one SQLite connection for one context and optionally wraps its work in a transaction. The
 * connection opens lazily on first access and begins a transaction then if requested. Save commits
 * and Cancel rolls back. Disposing rolls back anything still open and closes the connection.
 */
using System;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Services;
using Cirrious.CrossCore;

namespace Events.DAL.Repository
{
    internal class SQLiteUnitOfWork : IUnitOfWork
    {
        private const string Name = "events.db";

        public SQLiteUnitOfWork(EVContext context, bool createTransaction = true)
        {
            _createTransaction = createTransaction;
            _context = context;
        }

        /// <summary>
        /// Needs a current conference at construction, since its context is read immediately.
        /// </summary>
        public SQLiteUnitOfWork(bool createTransaction = true)
            : this(Mvx.Resolve<IConferenceManager>().CurrentConference.Context, createTransaction)
        {
        }

        /// <summary>
        /// Repositories share this connection, so all their writes join the same transaction.
        /// </summary>
        public ISQLiteConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    _connection = Mvx.Resolve<ISQLiteConnectionProvider>().Create(_context);
                    if (_createTransaction)
                    {
                        _connection.BeginTransaction();
                    }
                }

                return _connection;
            }
            private set { _connection = value; }
        }

        /// <summary>
        /// Throws InvalidOperationException when no transaction is open, for example when the unit
        /// was created with createTransaction false or was already committed. Calling it first
        /// opens the connection.
        /// </summary>
        public void Save()
        {
            if (Connection.IsInTransaction)
            {
                Connection.Commit();
            }
            else
            {
                throw IllegalStateException;
            }
        }

        /// <summary>
        /// Same precondition as Save: a transaction must be open.
        /// </summary>
        public void Cancel()
        {
            if (Connection.IsInTransaction)
            {
                Connection.Rollback();
            }
            else
            {
                throw IllegalStateException;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~SQLiteUnitOfWork()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Uncommitted work is rolled back, so disposing without Save discards changes. The
        /// finalizer path does not touch the connection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_connection != null)
                {
                    if (_connection.IsInTransaction)
                    {
                        _connection.Rollback();
                    }

                    _connection.Dispose();
                }

                // Once cleared, the next access to Connection opens a new connection and, if
                // configured, a new transaction.
                _connection = null;
            }
        }

        private ISQLiteConnection _connection;
        private bool _createTransaction;
        private EVContext _context;

        private static Exception DisposedException
        {
            get
            {
                return new ObjectDisposedException("Connection disposed");
            }
        }

        private static Exception IllegalStateException
        {
            get
            {
                return new InvalidOperationException(string.Format("Illegal work state: "));
            }
        }
    }
}
