/*
 * Full session row in the Sessions table: the short session plus its Description text.
 */
using System.ComponentModel;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Newtonsoft.Json;

namespace Events.Domain.Entities
{
    [ConferenceTable("Sessions")]
    public class EventEntity : EventShortEntity
    {
        public EventEntity()
        {
        }

        public string Description { get; set; }
    }
}
