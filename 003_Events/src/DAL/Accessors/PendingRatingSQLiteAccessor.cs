/*
 * Stores pending ratings in a SQLite database chosen by the current conference's context. Each
 * call opens its own connection and disposes it at the end. Reads query the PendingRating table
 * directly. Add and Delete wrap their single statement in a transaction, committed on success and
 * rolled back on an exception. Add rethrows after the rollback, while Delete does not.
 */
using Events.DAL.Accessors.Interface;
using Events.Domain.Entities;
using Events.IOC;
using Events.Services;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed class PendingRatingSQLiteAccessor : IPendingRatingAccessor
    {
        private readonly ISQLiteConnectionProvider _connectionProvider;

        private readonly IConferenceManager _conferenceManager;
        
        public PendingRatingSQLiteAccessor(ISQLiteConnectionProvider connectionProvider,
            IConferenceManager conferenceManager)
        {
            _connectionProvider = connectionProvider;
            _conferenceManager = conferenceManager;
        }

        private Cirrious.MvvmCross.Community.Plugins.Sqlite.ISQLiteConnection CreateConnection()
        {
            // The conference is looked up on every call, so changing the current conference moves
            // later reads and writes to that conference's database.
            return _connectionProvider.Create(_conferenceManager.CurrentConference.Context);
        }

        List<PendingRating> IPendingRatingAccessor.GetAll()
        {
            using (var con = CreateConnection())
            {
                return con.Table<PendingRating>().ToList();
            }
        }

        void IPendingRatingAccessor.Add(PendingRating entity)
        {
            using (var con = CreateConnection())
            {
                con.BeginTransaction();
                try
                {
                    // A plain insert with no lookup by session id.
                    con.Insert(entity);
                    con.Commit();
                }
                catch(Exception exp)
                {
                    con.Rollback();
                    // Rethrown after the rollback, so the caller sees the original failure.
                    throw;
                }
            }
        }

        bool IPendingRatingAccessor.Any()
        {
            using (var con = CreateConnection())
            {
                return con.Table<PendingRating>().Any();
            }
        }

        void IPendingRatingAccessor.Delete(PendingRating entity)
        {
            using (var con = CreateConnection())
            {
                con.BeginTransaction();
                try
                {
                    con.Delete(entity);
                    con.Commit();
                }
                catch (Exception exp)
                {
                    // The exception is not rethrown, so the caller continues as if the delete had
                    // finished.
                    con.Rollback();
                }
            }
        }
    }
}
