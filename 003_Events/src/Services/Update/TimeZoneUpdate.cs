using Cirrious.CrossCore;
using Events.Conference;
using Events.DAL.Repository;
using Events.PlatformBridge;
using Events.Services.Update.Transport;
using System;

namespace Events.Services.Update
{
    /// <summary>
    /// Downloaded without authentication. The update only publishes the time zone and writes
    /// nothing to the database.
    /// </summary>
    [Update("Timezone.txt", useAuth: false)]
    internal sealed class TimeZoneUpdate : IUpdate
    {
        private readonly TimeZoneInfo _timeZone;

        /// <summary>
        /// A transport singleton carrying this time zone is registered at construction when the time
        /// zone is known, so creating such an update replaces the one that was registered before.
        /// </summary>
        private TimeZoneUpdate(TimeZoneInfo timezone)
        {
            _timeZone = timezone;
            if (timezone != null)
                Mvx.RegisterSingleton(new TimeZoneUpdateTransport(timezone));
        }

        #region IUpdate

        /// <summary>
        /// False when the serializer produced no time zone.
        /// </summary>
        public bool CanUpdate
        {
            get { return TimeZone != null; }
        }

        public TimeZoneInfo TimeZone { get { return _timeZone; } } 

        public void Apply(IUnitOfWork session)
        {
        }

        public ResourceLoader GetResourceLoader(ConferenceContext context)
        {
            return null;
        }

        #endregion

        #region Factories

        [UpdateFromTxtFactoryMethod]
        public static TimeZoneUpdate CreateFromJsonString(string txt)
        {
            var timezone = Mvx.Resolve<ITimeZoneSerializer>()
                .Deserialize(txt);
            return new TimeZoneUpdate(timezone);
        }

        #endregion
    }
}
