/*
 * Loads the conference time zone through the shared base update flow and writes it onto the stored
 * conference record. It is mandatory, and a network failure from the base load is rethrown as an
 * InvalidOperationException saying the time zone is required.
 */
using Events.Services.Update;
using Events.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Events.DAL.Accessors.Interface;
using Cirrious.CrossCore;

namespace Events.Services.Update.Behavior
{
    internal sealed class TimeZoneUpdateStrategy : BaseUpdateStrategy<TimeZoneUpdate>
    {
        public TimeZoneUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
            : base(updateManager, context, notificationsCenter)
        {
        }

        /// <summary>
        /// Key under which VersionsHelper tracks this update's version.
        /// </summary>
        protected override string VersionKey { get { return "timezone"; } }


        public override Task<bool> LoadUpdateAsync(CancellationToken ct)
        {
            try {
                return base.LoadUpdateAsync(ct);
            } catch (WebException e) {
                throw new InvalidOperationException("Conference timezone is required!", e);
            }
        }

        public override void ApplyUpdate()
        {
            _logger.Info("Update applying has started");
            if (Update == null)
            {
                _logger.Info("Update is null; stop applying update");
                return;
            }


            // Reads the conference by the context's id, replaces only its TimeZone and saves the
            // whole record back.
            IConferenceAccessor conferenceAccessor = Mvx.Resolve<IConferenceAccessor>();
            var conferenceEntity = conferenceAccessor.GetById(_context.ConferenceId);
            conferenceEntity.TimeZone = Update.TimeZone;
            conferenceAccessor.AddOrReplaceConference(conferenceEntity);

            // Clearing Update makes a repeated ApplyUpdate return early instead of writing again.
            Update = null;

            // save version into case of successful updating
            VersionsHelper.EqualizeVersions(VersionKey);

            _logger.Info("Update applying has ended");
        }


        public override bool Mandatory
        {
            get { return true; }
        }
    }
}
