/*
 * Reads contacts for the current conference from SQLite and attaches each contact's meeting. Each
 * public method opens its own connection through the provider, keyed by the conference context,
 * and disposes it before returning. The list methods left-join contacts to meetings on the invited
 * id and sort by last name, then first name. Find looks up one contact, then its meeting.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.Conference;
using Events.Domain.Entities;
using Events.IOC;
using Events.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Events.DAL.Accessors
{
    [Implementation(Scope = Scope.Prototype)]
    internal sealed class ContactAccessor : IContactAccessor
    {
        private readonly IConference _conference;
        private readonly ISQLiteConnectionProvider _connectionProvider;

        public ContactAccessor(ISQLiteConnectionProvider connectionProvider, IConference conference)
        {
            _conference = conference;
            _connectionProvider = connectionProvider;
        }

        private ISQLiteConnection CreateConnection()
        {
            return _connectionProvider.Create(_conference.Context);
        }

        /// <summary>
        /// Sets the meeting on the contact and returns the same contact, so the assignment can sit
        /// inside a LINQ select. A null meeting clears the property.
        /// </summary>
        private static TContactEntity JoinMeeting<TContactEntity>(TContactEntity contact, MeetingEntity meeting) where TContactEntity : ContactShortEntity
        {
            contact.Meeting = meeting;
            return contact;
        }

        public List<TContactEntity> All<TContactEntity>() where TContactEntity : ContactShortEntity, new()
        {
            // ToList runs inside the using block because a deferred query would be enumerated
            // after the connection is disposed. A contact with no meeting gets null from
            // DefaultIfEmpty. A contact invited to several meetings keeps only the first.
            using (var conn = CreateConnection())
            {
                //join Contact with Meeting
                return (from c in conn.Table<TContactEntity>()
                        join m in conn.Table<MeetingEntity>() on c.Id equals m.InvitedId into ms
                        let item = new Tuple<TContactEntity, MeetingEntity>(c, ms.DefaultIfEmpty().FirstOrDefault())
                        orderby item.Item1.LastName, item.Item1.FirstName
                        select JoinMeeting(item.Item1, item.Item2)).ToList();
            }
        }

        public List<TContactEntity> AllSpeakers<TContactEntity>() where TContactEntity : ContactShortEntity, new()
        {
            // This is the same join as All, but the role filter is applied before joining, so only
            // speakers reach the meeting lookup.
            using (var conn = CreateConnection())
            {
                //join Contact with Meeting
                return (from c in conn.Table<TContactEntity>().Where(c => c.Role == ContactShortEntity.ContactRole.Speaker)
                        join m in conn.Table<MeetingEntity>() on c.Id equals m.InvitedId into ms
                        let item = new Tuple<TContactEntity, MeetingEntity>(c, ms.DefaultIfEmpty().FirstOrDefault())
                        orderby item.Item1.LastName, item.Item1.FirstName
                        select JoinMeeting(item.Item1, item.Item2)).ToList();
            }
        }

        public TContactEntity Find<TContactEntity>(int id) where TContactEntity : ContactShortEntity, new()
        {
            using (var conn = CreateConnection())
            {
                // FirstOrDefault yields null for an unknown id. The null check then skips the
                // meeting query and null is returned.
                TContactEntity contact = conn.Table<TContactEntity>().Where(c => c.Id == id).FirstOrDefault();
                if (contact != null)
                    contact.Meeting = conn.Table<MeetingEntity>().Where(m => m.InvitedId == id).FirstOrDefault();

                return contact;
            }
        }
    }
}
