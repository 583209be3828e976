/*
 * Reads and changes meetings: list them all, find one by contact or id, create or update, delete
 * one, or clear all.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface IMeetingAccessor
    {
        List<MeetingEntity> All();

        MeetingEntity FindWithContact(ContactEntity entity);

        MeetingEntity GetById(int id);

        void CreateOrUpdate(MeetingEntity entity);

        void Delete(MeetingEntity entity);

        void Clear();
    }
}
