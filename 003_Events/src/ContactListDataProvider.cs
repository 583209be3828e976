/*
 * Loads contacts once, at construction, through the contact accessor: either every contact or only
 * speakers. It exposes them as a fixed snapshot in Items.
 */
using System.Collections.Generic;
using System.Linq;
using Events.DAL;
using Events.Domain.Entities;
using Events.IOC;

namespace Events
{
    [Implementation(Scope = Scope.Prototype)]
    public class ContactListDataProvider : IContactListDataProvider
    {
        private readonly IContactAccessor _contactAccessor;
        private readonly bool _speakersOnly;

        /// <summary>
        /// Defaults to loading all contacts rather than speakers only.
        /// </summary>
        public ContactListDataProvider(IContactAccessor contactAccessor)
            : this(contactAccessor, false)
        {
        }

        public ContactListDataProvider(IContactAccessor contactAccessor, bool speakersOnly)
        {
            this._contactAccessor = contactAccessor;
            this._speakersOnly = speakersOnly;
            // Items is filled only here, so later changes behind the accessor never reach this
            // instance.
            Items = LoadItems();
        }

        public IEnumerable<ContactShortEntity> Items { get; private set; }

        private IEnumerable<ContactShortEntity> LoadItems()
        {
            if (_speakersOnly)
            {
                // ToArray materializes the result now, so repeated enumeration of Items never
                // queries the accessor again.
                return _contactAccessor.AllSpeakers<ContactShortEntity>().ToArray();
            }
            else
            {
                return _contactAccessor.All<ContactShortEntity>().ToArray();
            }
        }
    }
}
