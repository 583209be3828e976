/*
 * Loads and applies conference settings updates on top of the shared update strategy. After the
 * base load yields an update, the menu logo and icon images it references are downloaded into the
 * cache. Applying runs the update and then equalizes the versions stored under the "settings" key.
 */
using System.Threading.Tasks;
using System.Threading;
using Events.Conference;
using Events.Utils;
using Cirrious.CrossCore;
using System;
using System.Security.Cryptography;


namespace Events.Services.Update.Behavior
{
    sealed class SettingsUpdateStrategy : BaseUpdateStrategy<SettingsUpdate>
    {
        public SettingsUpdateStrategy(IUpdateManager updateManager, ConferenceContext context, NotificationCenter notificationsCenter)
            : base(updateManager, context, notificationsCenter)
        {
        }

        public async override Task<bool> LoadUpdateAsync(CancellationToken ct)
        {
            var result =  await base.LoadUpdateAsync(ct);
            if (Update != null)
            {
                // Caching runs only when the base load left an Update, and the base result is
                // returned as is.
                await LoadSettingsResources(Update.Conference).ConfigureAwait(false);
            }

            return result;
        }

        protected override string VersionKey
        {
            get { return "settings"; }
        }
        public async Task LoadSettingsResources(IConference conference)
        {
            var downloader = Mvx.Resolve<IMvxCacheLoader>();
            // Each logo URL is fetched only when set, one after the other: menu logo first, then
            // icon.
            if (conference.Settings.Logo.MenuUpperLogoUrl != null)
                await downloader.DownloadToCache(conference.Settings.Logo.MenuUpperLogoUrl).ConfigureAwait(false);
            if (conference.Settings.Logo.IconUrl != null)
                await downloader.DownloadToCache(conference.Settings.Logo.IconUrl).ConfigureAwait(false);
        }

        public override void ApplyUpdate()
        {
            _logger.Info("Update applying is started");
       
            if(Update == null)
            {
                _logger.Info("update is null; stop applying update");
                return;
            }
            Update.Apply();
            _logger.Info("Update applying is ended");

            // Versions are equalized only after Apply returns, so a throw from Apply never reaches
            // this step.
            if(VersionKey != null)
                VersionsHelper.EqualizeVersions(VersionKey);
        }
    
        /// <summary>
        /// Settings updates are always reported as mandatory.
        /// </summary>
        public override bool Mandatory
        {
            get { return true; }
        }

    }
}
