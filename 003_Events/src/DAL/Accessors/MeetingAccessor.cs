/*
 * Reads and writes meeting rows in the SQLite database of the conference that is current at the
 * time of each call. Every operation opens its own connection through the provider for that
 * conference's context and disposes of it before returning, so no connection or transaction is
 * held between calls. Inserts, replacements and deletions go through InvokeInTransaction, while
 * reads and Clear use a plain connection.
 */
using System;
using System.Collections.Generic;
using Events.Services;
using Events.IOC;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using System.Linq;
using Events.Domain.Entities;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed class MeetingAccessor : IMeetingAccessor
    {
        readonly ISQLiteConnectionProvider _connectionProvider;

        readonly IConferenceManager _conferenceManager;

        public MeetingAccessor(ISQLiteConnectionProvider connectionProvider, IConferenceManager conferenceManager)
        {
            _connectionProvider = connectionProvider;
            _conferenceManager = conferenceManager;
        }

        #region Private Methods

        /// <summary>
        /// The current conference is read on every call, so switching conferences redirects later
        /// operations to the new database.
        /// </summary>
        ISQLiteConnection CreateConnection()
        {
            return _connectionProvider.Create(_conferenceManager.CurrentConference.Context);
        }

        /// <summary>
        /// Begins a transaction, runs the action and commits. If the action throws, the transaction
        /// is rolled back before the connection is disposed.
        /// </summary>
        void InvokeInTransaction(Action<ISQLiteConnection> action)
        {
            using (var connection = CreateConnection())
            {
                connection.BeginTransaction();
                try
                {
                    action(connection);
                    connection.Commit();
                }
                catch (Exception)
                {
                    connection.Rollback();
                }
            }
        }

        #endregion

        #region IMeetingAccessor implementation

        List<MeetingEntity> IMeetingAccessor.All()
        {
            using (var connection = CreateConnection())
            {
                // ToList runs the query while the connection is still open, because a lazy query
                // would run after disposal.
                return connection.Table<MeetingEntity>().ToList();
            }
        }

        /// <summary>
        /// Returns null when no meeting has this contact's id as its InvitedId. The unique
        /// InvitedId column allows at most one match.
        /// </summary>
        MeetingEntity IMeetingAccessor.FindWithContact(ContactEntity entity)
        {
            using (var connection = CreateConnection())
            {
                return connection
                    .Table<MeetingEntity>()
                    .FirstOrDefault(meet => meet.InvitedId == entity.Id);
            }
        }

        MeetingEntity IMeetingAccessor.GetById(int id)
        {
            using (var connection = CreateConnection())
            {
                return connection
                    .Table<MeetingEntity>()
                    .FirstOrDefault(meet => meet.Id == id);
            }
        }

        void IMeetingAccessor.CreateOrUpdate(MeetingEntity entity)
        {
            // INSERT OR REPLACE also replaces a row that clashes on the unique InvitedId, so
            // saving a meeting for an already invited contact replaces that contact's previous
            // meeting row.
            InvokeInTransaction(con => con.InsertOrReplace(entity));
        }

        void IMeetingAccessor.Delete(MeetingEntity entity)
        {
            InvokeInTransaction(con => con.Delete(entity));
        }

        void IMeetingAccessor.Clear()
        {
            // Unlike the writes above, this runs without an explicit transaction.
            using (var connection = CreateConnection())
            {
                connection.DeleteAll<MeetingEntity>();
            }
        }

        #endregion
    }
}
