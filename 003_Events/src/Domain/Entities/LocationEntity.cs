/*
 * A named location row in the Locations table with an integer Position, and a ToString that lists
 * its fields.
 */
using System;
using Events.Utils;
using Newtonsoft.Json;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;

namespace Events.Domain.Entities
{
    [ConferenceTable("Locations")]
    public class LocationEntity : Entity
    {
        public LocationEntity()
        {
        }

        public string Name { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// This overloads Equals rather than overriding it, so collections and calls typed as
        /// object use the inherited Equals instead.
        /// </summary>
        public bool Equals(LocationEntity s)
        {
            return base.Equals(s) && CompareUtils.IsEqual(s.Name, this.Name) &&
                s.Position == this.Position;
        }

        public override string ToString ()
        {
            return string.Format ("[LocationEntity: Id={0}, Name={1}, Position={2}]", Id, Name, Position);
        }
    }
}
