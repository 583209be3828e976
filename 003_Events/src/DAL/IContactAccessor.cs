/*
 * Reads contacts as any ContactShortEntity subtype that has a parameterless constructor, so the
 * caller picks the entity type returned: all contacts, speakers only, or one by id.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.DAL
{
    public interface IContactAccessor
    {
        List<TContactEntity> All<TContactEntity>() where TContactEntity : ContactShortEntity, new();

        List<TContactEntity> AllSpeakers<TContactEntity>() where TContactEntity : ContactShortEntity, new();

        TContactEntity Find<TContactEntity>(int id) where TContactEntity : ContactShortEntity, new();
    }
}
