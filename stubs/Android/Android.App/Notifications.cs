// Stand-in for Android.App's PendingIntent, AlarmManager, NotificationManager and Notification: alarms fire on the host's clock, posted notifications are kept for the launcher.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags { NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        sealed class Record
        {
            public int RequestCode;
            public Intent Intent;
            public bool Cancelled;
        }

        static readonly List<Record> records = new List<Record>();
        readonly Record record;
        readonly Context context;

        PendingIntent(Context context, Record record) { this.context = context; this.record = record; }

        // Android's identity of a pending intent: request code and the intent's filter (extras left out); all here start services.
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
        {
            lock (records)
            {
                var existing = records.FirstOrDefault(r => !r.Cancelled && r.RequestCode == requestCode && r.Intent.FilterEquals(intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancelled = true;
                    records.Remove(existing);
                    existing = null;
                }
                if (existing == null)
                {
                    if ((flags & PendingIntentFlags.NoCreate) != 0) return null;
                    existing = new Record { RequestCode = requestCode, Intent = new Intent(intent) };
                    records.Add(existing);
                }
                else if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    existing.Intent = new Intent(intent);
                return new PendingIntent(context.ApplicationContext, existing);
            }
        }
        internal bool Cancelled { get { return record.Cancelled; } }
        internal bool SameAs(PendingIntent other) { return other != null && other.record == record; }

        public void Send() { Send(0); }
        public void Send(int code)
        {
            if (record.Cancelled) throw new CanceledException();
            context.StartService(new Intent(record.Intent));
        }

        public override bool Equals(object obj) { var p = obj as PendingIntent; return p != null && p.record == record; }
        public override int GetHashCode() { return record.GetHashCode(); }
        public override string ToString() { return "PendingIntent{" + record.Intent + "}"; }

        public class CanceledException : Android.Util.AndroidException { }
    }

    public enum AlarmType { ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3, RtcWakeup = 0 }

    // Alarms are messages on the main looper, due at their time on the host's clock; a repeating one queues itself again.
    public sealed class AlarmManager : Java.Lang.Object
    {

        internal static readonly AlarmManager Instance = new AlarmManager();
        readonly List<Alarm> alarms = new List<Alarm>();

        internal sealed class Alarm
        {
            public PendingIntent Operation;
            public long AtMillis;
            public long Interval;
        }

        AlarmManager() { }

        static long ToWallClock(AlarmType type, long triggerAt)
        {
            return type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup ? triggerAt + AndroidHost.BootTimeMillis : triggerAt;
        }

        void Schedule(AlarmType type, long triggerAt, long interval, PendingIntent operation)
        {
            Cancel(operation);
            var alarm = new Alarm { Operation = operation, AtMillis = ToWallClock(type, triggerAt), Interval = interval };
            lock (alarms) alarms.Add(alarm);
            Queue(alarm);
        }

        void Queue(Alarm alarm)
        {
            AndroidHost.EnqueueAt(null, alarm, () => Fire(alarm), alarm.AtMillis);
        }

        void Fire(Alarm alarm)
        {
            lock (alarms)
            {
                if (!alarms.Contains(alarm)) return;
                if (alarm.Interval > 0)
                {
                    while (alarm.AtMillis <= AndroidHost.CurrentTimeMillis) alarm.AtMillis += alarm.Interval;
                    Queue(alarm);
                }
                else
                    alarms.Remove(alarm);
            }
            AndroidHost.Log("alarm", alarm.Operation.ToString());
            if (!alarm.Operation.Cancelled)
                alarm.Operation.Send();
        }

        /// <summary>
        /// Set fires at its exact time here, the same as SetExact; on current Android the system
        /// may defer a Set alarm to batch it with others, and repeating alarms are inexact too.
        /// </summary>
        public void Set([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) { Schedule(type, triggerAtMillis, 0, operation); }
        public void SetExact([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) { Schedule(type, triggerAtMillis, 0, operation); }
        public void SetRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) { Schedule(type, triggerAtMillis, intervalMillis, operation); }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
                foreach (var a in alarms.Where(a => a.Operation.SameAs(operation)).ToList())
                {
                    alarms.Remove(a);
                    AndroidHost.RemoveMessages(null, a);
                }
        }

        // Dispose releases only the wrapper: the service lives on.
        protected override void Dispose(bool disposing) { }
    }

    [Flags]
    public enum NotificationFlags { AutoCancel = 16 }


    public class Notification : Java.Lang.Object
    {
        public NotificationFlags Flags;
        public PendingIntent ContentIntent;
        public Bundle Extras = new Bundle();

        public string ContentTitle { get { return Extras.GetString("android.title"); } }
        public string ContentText { get { return Extras.GetString("android.text"); } }
        public override string ToString() { return "Notification(" + ContentTitle + ": " + ContentText + ")"; }
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        NotificationManager() { }

        public void Notify(int id, Notification notification) { AndroidHost.PostNotification(null, id, notification); }
        protected override void Dispose(bool disposing) { }
    }

    public sealed class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();
        ActivityManager() { }

        public sealed class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem;
        }

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // AvailMem here is worked out from the process's heap limit and its managed memory,
            // not read from the device's free memory as on Android.
            outInfo.AvailMem = Java.Lang.Runtime.GetRuntime().MaxMemory() * 8 - GC.GetTotalMemory(false);
        }
        protected override void Dispose(bool disposing) { }
    }

    // Runs each loader's LoadInBackground on a worker thread and reports the result on the main looper.
    public sealed class LoaderManager : Java.Lang.Object
    {
        public interface ILoaderCallbacks : IJavaObject
        {
            Loader OnCreateLoader(int id, Bundle args);
            void OnLoadFinished(Loader loader, Java.Lang.Object data);
            void OnLoaderReset(Loader loader);
        }

        readonly Dictionary<int, Loader> loaders = new Dictionary<int, Loader>();
        internal LoaderManager(Activity activity) { }

        public Loader InitLoader(int id, Bundle args, ILoaderCallbacks callback)
        {
            Loader loader;
            // An existing loader is returned with no callback here; Android's LoaderManager calls
            // OnLoadFinished again right away if that loader already has data.
            if (loaders.TryGetValue(id, out loader)) return loader;
            loader = callback.OnCreateLoader(id, args);
            loader.Id = id;
            loaders[id] = loader;
            var cursorLoader = loader as CursorLoader;
            // Only a CursorLoader is ever loaded here; a loader of any other type is created and
            // stored, but never started and never reports a result.
            if (cursorLoader != null)
                AndroidHost.RunInBackground(() =>
                {
                    var cursor = cursorLoader.LoadInBackground();
                    AndroidHost.Post(() => callback.OnLoadFinished(loader, (Java.Lang.Object)cursor));
                });
            return loader;
        }
    }
}
