using System;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Community.Plugins.Sqlite;
using Events.AppSettings;
using Events.Domain.Entities;
using Events.PlatformBridge;

namespace Events.DAL
{
    /// <summary>
    /// A conference that was downloaded and opened on this device.
    /// </summary>
    [GlobalTable("conferences")]
    public class ConferenceEntity : Entity
    {
        public ServerMode ServerMode { get; set; }

        public bool IsPreview { get; set; }

        public DateTime OpenTimeUtc { get; set; }

        public string IconUrl { get; set; }

        public string Title { get; set; }

        public string PreviewLink { get; set; }

        public string CommonPreviewUri { get; set; }

        /// <summary>
        /// The stored form of TimeZone, as ITimeZoneSerializer writes it.
        /// </summary>
        public string TimeZoneData { get; set; }

        [Ignore]
        public TimeZoneInfo TimeZone
        {
            get { return string.IsNullOrEmpty(TimeZoneData) ? null : Mvx.Resolve<ITimeZoneSerializer>().Deserialize(TimeZoneData); }
            set { TimeZoneData = value == null ? null : Mvx.Resolve<ITimeZoneSerializer>().Serialize(value); }
        }
    }
}
