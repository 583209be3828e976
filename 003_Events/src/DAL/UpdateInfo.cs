using System;
using Events.Domain.Entities;

namespace Events.DAL
{
    /// <summary>
    /// Version of one kind of conference data: the one applied here and the one the server offers.
    /// </summary>
    [ConferenceTable("UpdateInfo")]
    public class UpdateInfo : Entity
    {
        public string Name { get; set; }

        public DateTime ActualVersion { get; set; }

        public DateTime AvailableVersion { get; set; }
    }
}
