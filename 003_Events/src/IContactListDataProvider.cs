/*
 * Supplies a sequence of short contact entities.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events
{
    public interface IContactListDataProvider
    {
        IEnumerable<ContactShortEntity> Items { get; }
    }
}
