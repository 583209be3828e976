/*
 * Tracks per-key data versions so that update strategies can tell whether their data is stale.
 * SyncVersionsAsync runs the conference info update, then stamps the version held in preferences
 * as the available version of every given key. ShouldUpdate compares the available version with
 * the actual one, and EqualizeVersions marks a key current.
 */
using Cirrious.CrossCore;
using Events.DAL.Accessors.Interface;
using Events.PlatformBridge;
using Events.Services.Update.Behavior;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Events.Services.Update
{
    internal static class VersionsHelper
    {
        public static bool ShouldUpdate(string key)
        {
            IUpdateVersionsAccessor accessor = Mvx.Resolve<IUpdateVersionsAccessor>();
            DAL.UpdateInfo updateInfo = accessor.GetInfoForName(key);

            // For example, available 10:00 and actual 09:00 gives true; after EqualizeVersions
            // both are 10:00 and it gives false.
            return updateInfo.AvailableVersion > updateInfo.ActualVersion;
        }

        public static Task SyncVersionsAsync(ConferenceContext context, IEnumerable<IUpdateBehavior> updates)
        {
            // Keys that are null or empty are dropped, so behaviors without a version key are not
            // tracked.
            return SyncVersionsAsync(
                context,
                updates.Select(update => update.VersionKey).Where(versionKey => !string.IsNullOrEmpty(versionKey)));
        }

        private static async Task SyncVersionsAsync(ConferenceContext context, IEnumerable<string> versionKeys)
        {
            IUpdateBehavior conferenceUpdate = Mvx.Resolve<IUpdateStrategyFactory>().GetConferenceInfoUpdate(context);
            await conferenceUpdate.UpdateAsync(System.Threading.CancellationToken.None)
                .ConfigureAwait(continueOnCapturedContext: false);

            long timeSinceEpoch = (long)Mvx.Resolve<IPreferences>().GetPreference("ConferenceInfoUpdate#version");
            // The stored preference is cast to long and read as DateTime ticks; every key in this
            // sync gets this same value.
            DateTime updateVersion = new DateTime(timeSinceEpoch);

            IUpdateVersionsAccessor versionsAccessor = Mvx.Resolve<IUpdateVersionsAccessor>();
            foreach (string versionKey in versionKeys)
            {
                DAL.UpdateInfo accessorInfo = versionsAccessor.GetInfoForName(versionKey);
                if (accessorInfo == null)
                {
                    // A key seen for the first time gets a random id and an ActualVersion of
                    // DateTime.MinValue, so ShouldUpdate reports it stale once its available
                    // version is set.
                    accessorInfo = new DAL.UpdateInfo
                    {
                        Id = _random.Next(),
                        Name = versionKey,
                        ActualVersion = DateTime.MinValue
                    };
                }

                accessorInfo.AvailableVersion = updateVersion;
                versionsAccessor.AddOrUpdate(accessorInfo);
            }
        }

        public static void EqualizeVersions(string key)
        {
            IUpdateVersionsAccessor accessor = Mvx.Resolve<IUpdateVersionsAccessor>();
            DAL.UpdateInfo updateInfo = accessor.GetInfoForName(key);
            // After this the key is not stale until a later sync sets a newer available version.
            updateInfo.ActualVersion = updateInfo.AvailableVersion;
            accessor.AddOrUpdate(updateInfo);
        }


        private static readonly Random _random = new Random((int)DateTime.Now.Ticks);
    }
}
