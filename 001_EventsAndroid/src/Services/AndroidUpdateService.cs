/*
 * Runs update checks in a background IntentService and manages a repeating alarm that triggers
 * them. Callers use the static RequestUpdate, ScheduleUpdate and CancelTimer methods, which start
 * the service with one of three action strings that OnHandleIntent dispatches on. ScheduleUpdate
 * sets a wake-up alarm that re-sends the request action every five minutes and records this in
 * shared preferences, so later schedule calls do nothing until CancelTimer removes the alarm and
 * clears the flag. The alarm is also cancelled when the update service raises UpdateDownload while
 * this service holds a subscription.
 */
using System;

using Android.App;
using Android.Content;

using Events.Logging;
using IUpdateService = Events.IUpdateService;
using MvxUtils = Events.Utils.MvxUtils;
using EVDateTime = Events.Utils.EVDateTime;
using DateTimeExt = Events.Utils.DateTimeExt;


namespace Events.Android.Services
{
    [Service]
    [IntentFilter(new [] { "events.android.services.AndroidUpdateService" })]
    public sealed class AndroidUpdateService : IntentService
    {
        public AndroidUpdateService() { }

        private static readonly ILogger _logger = LoggerFactory.Create<AndroidUpdateService>();
        // Preference key for the flag marking the repeating alarm as set; it keeps ScheduleUpdate
        // from registering it twice.
        private const string UpdateScheduledKey = "Events.Android.Services.AndroidUpdateService#UpdateScheduled";
        private const int _defaultUpdateIntervalMinutes = 5;

        // OnHandleIntent waits here until the update check finishes, so the service stays alive
        // for the whole check.
        private void StartUpdate() // Runs synchronously on the IntentService worker thread.
        {
            var updateService = Cirrious.CrossCore.Mvx.Resolve<IUpdateService>();
            _logger.Debug("Starting updates");
            try
            {
                updateService.CheckForUpdatesAsync().GetAwaiter().GetResult();
                _logger.Debug("Updates finished");
            }
            catch (Exception ex)
            {
                // Failures are only logged and swallowed, so a failed check does not end
                // OnHandleIntent with an exception.
                _logger.Debug("Updates failed: " + ex.Message);
            }
        }

        protected override void OnHandleIntent(Intent intent)
        {
            // A null intent or one without an action is ignored; an unknown action matches no case
            // and also does nothing.
            if (intent == null || intent.Action == null)
            {
                return;
            }

            switch (intent.Action)
            {
                case Actions.RequestUpdate:
                    StartUpdate();
                    break;

                case Actions.CancelTimer:
					CancelTimer(); 
                    break;

                case Actions.ScheduleUpdate:
					ScheduleUpdate(); 
                    break;
            }
        }

        // Each start subscribes OnUpdateDownloaded when the update service can be resolved, and
        // OnDestroy unsubscribes it; while subscribed, a finished download cancels the repeating
        // alarm.
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            IUpdateService updateService;
            if (MvxUtils.SafeTryResolve(out updateService))
            {
                updateService.UpdateDownload += OnUpdateDownloaded;
            }
            return base.OnStartCommand(intent, flags, startId);
        }

        public override void OnDestroy()
        {
            IUpdateService updateService;
            if (MvxUtils.SafeTryResolve(out updateService))
            {
                updateService.UpdateDownload -= OnUpdateDownloaded;
            }
            base.OnDestroy();
        }

        private void OnUpdateDownloaded(object sender, EventArgs e)
        {
            CancelTimer();
        }

        // The intent and PendingIntent here match those in CancelTimer in component, action and
        // request code 0, which is what lets CancelTimer find and cancel this alarm.
        private void ScheduleUpdate()
        {
            using (var preferences = GetSharedPreferences("update_service.pref", FileCreationMode.Private))
            using (var updateIntent = CreateUpdateServiceIntent(BaseContext).SetAction(Actions.RequestUpdate))
            using (var pendingUpdateIntent = PendingIntent.GetService(BaseContext, 0, updateIntent, PendingIntentFlags.UpdateCurrent))
            using (var manager = (AlarmManager)BaseContext.GetSystemService(AlarmService))
            {
                // The flag is checked first, so while it is true a schedule call adds no second
                // alarm.
                var updateScheduled = preferences.GetBoolean(UpdateScheduledKey, false);
                if (!updateScheduled)
                {
                    var interval = TimeSpan.FromMinutes(_defaultUpdateIntervalMinutes);
                    // Five minutes gives 300,000 ms as the repeat interval.
                    var intervalMillis = (long)interval.TotalMilliseconds;
                    // The first trigger is one interval from now in wall-clock milliseconds: the
                    // UTC time plus five minutes as Unix seconds, times 1000.
                    var scheduledTimeMillis = DateTimeExt.ToUnixTimestampSeconds(EVDateTime.UtcNow.Add(interval)) * 1000L;
                    manager.SetRepeating(AlarmType.RtcWakeup, scheduledTimeMillis, intervalMillis, pendingUpdateIntent);
                    using (var editor = preferences.Edit())
                    {
                        editor
                            .PutBoolean(UpdateScheduledKey, true)
                            .Commit();
                    }
                }
            }
        }

        private void CancelTimer()
        {
            using (var preferences = GetSharedPreferences("update_service.pref", FileCreationMode.Private))
            using (var updateIntent = CreateUpdateServiceIntent(BaseContext).SetAction(Actions.RequestUpdate))
            using (var pendingUpdateIntent = PendingIntent.GetService(BaseContext, 0, updateIntent, PendingIntentFlags.UpdateCurrent))
            using (var manager = (AlarmManager)BaseContext.GetSystemService(AlarmService))
            {
                // Cancelling uses a PendingIntent matching the scheduled one, and clearing the
                // flag lets the next ScheduleUpdate call set a new alarm.
                manager.Cancel(pendingUpdateIntent);
                using (var editor = preferences.Edit())
                {
                    editor
                        .PutBoolean(UpdateScheduledKey, false)
                        .Commit();
                }
            }
        }

        // Action strings shared by the static starters and OnHandleIntent; the request action is
        // also the one the alarm delivers.
        private static class Actions
        {
            public const string RequestUpdate = "events.android.services.AndroidUpdateService#request_update";
            public const string ScheduleUpdate = "events.android.services.AndroidUpdateService#schedule";
            public const string CancelTimer = "events.android.services.AndroidUpdateService#cancel_timer";
        }

        public static void RequestUpdate(Context context)
        {
            StartServiceWithAction(context, Actions.RequestUpdate);
        }

        public static void ScheduleUpdate(Context context)
        {
			StartServiceWithAction(context, Actions.ScheduleUpdate);
        }

		public static void CancelTimer(Context context)
		{
			StartServiceWithAction(context, Actions.CancelTimer);
		}

        private static Intent CreateUpdateServiceIntent(Context context)
        {
            return new Intent(context, typeof(AndroidUpdateService));
        }

        // Runs on the caller's thread and only hands the action to the service, whose
        // OnHandleIntent then does the work on its worker thread.
        private static void StartServiceWithAction(Context context, string action)
        {
            using (var intent = CreateUpdateServiceIntent(context).SetAction(action))
            {
                context.StartService(intent);
            }
        }
    }
}
