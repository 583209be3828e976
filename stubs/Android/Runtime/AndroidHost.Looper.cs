// Part of the Android host stand-in: the main looper's queue and the virtual clock (real UTC time plus the time the launcher has let pass).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Android.App
{
    public static partial class AndroidHost
    {
        sealed class Message
        {
            public object Owner;
            public object Token;
            public Action Action;
            public long Due;
            public long Seq;
        }

        static readonly object queueLock = new object();
        static readonly List<Message> queue = new List<Message>();
        static long seq, offsetMillis;
        static int busy;
        static bool layoutRequested;
        static Thread mainThread;
        internal static long BootTimeMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3600000;

        // Sets the phone's clock, as its user could in the settings, before the app starts; the phone then seems booted an hour before.
        public static void SetClock(DateTimeOffset time)
        {
            Interlocked.Exchange(ref offsetMillis, time.ToUnixTimeMilliseconds() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            BootTimeMillis = CurrentTimeMillis - 3600000;
        }

        // Milliseconds since 1970 (UTC) on the host's clock: real time plus all the time AdvanceTime has let pass.
        public static long CurrentTimeMillis { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + Interlocked.Read(ref offsetMillis); } }

        public static DateTime Now { get { return DateTimeOffset.FromUnixTimeMilliseconds(CurrentTimeMillis).UtcDateTime; } }

        // The main thread is the one that started the app and runs the looper; before that, every thread counts as main.
        public static bool IsMainThread { get { return mainThread == null || mainThread == Thread.CurrentThread; } }

        internal static void Enqueue(object owner, object token, Action action, long delayMillis)
        {
            EnqueueAt(owner, token, action, CurrentTimeMillis + Math.Max(0, delayMillis));
        }

        internal static void EnqueueAt(object owner, object token, Action action, long dueMillis)
        {
            lock (queueLock)
            {
                queue.Add(new Message { Owner = owner, Token = token, Action = action, Due = dueMillis, Seq = ++seq });
                Monitor.PulseAll(queueLock);
            }
        }

        // Runs an action on the main looper, after what is already queued.
        public static void Post(Action action) { Enqueue(null, action, action, 0); }

        internal static void RemoveMessages(object owner, object token)
        {
            lock (queueLock) queue.RemoveAll(m => m.Owner == owner && (token == null || Equals(m.Token, token)));
        }

        // Work off the main thread (IntentService, loaders) that the looper waits for before it counts as idle.
        internal static void RunInBackground(Action work)
        {
            Interlocked.Increment(ref busy);
            Task.Run(() =>
            {
                try { work(); }
                catch (Exception e) { ReportCrash("background work", e); }
                finally
                {
                    Interlocked.Decrement(ref busy);
                    lock (queueLock) Monitor.PulseAll(queueLock);
                }
            });
        }

        internal static void RequestLayout()
        {
            lock (queueLock) { layoutRequested = true; Monitor.PulseAll(queueLock); }
        }

        static Message TakeDue(long until)
        {
            lock (queueLock)
            {
                Message next = null;
                foreach (var m in queue)
                    if (m.Due <= until && (next == null || m.Due < next.Due || (m.Due == next.Due && m.Seq < next.Seq)))
                        next = m;
                if (next != null) queue.Remove(next);
                return next;
            }
        }

        static void Run(Message m)
        {
            try { m.Action(); }
            catch (Exception e) { ReportCrash("main looper", e); }
        }

        static bool DoLayout()
        {
            lock (queueLock)
            {
                if (!layoutRequested) return false;
                layoutRequested = false;
            }
            var windows = new List<Android.Views.Window>();
            var top = CurrentActivity;
            if (top != null) windows.Add(top.Window);
            windows.AddRange(Dialogs.Select(d => d.Window));
            foreach (var w in windows)
            {
                try { w.PerformLayout(); }
                catch (Exception e) { ReportCrash("layout", e); }
            }
            return true;
        }

        // Runs the main looper until nothing is due, no background work is running and nothing more arrives for settleMillis
        // of real time (or maxMillis of real time have passed). Delayed messages wait for their time: see AdvanceTime.
        public static void RunUntilIdle(int settleMillis = 100, int maxMillis = 30000)
        {
            if (mainThread == null) mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(LooperSynchronizationContext.Instance);
            var deadline = Environment.TickCount64 + maxMillis;
            var quietSince = Environment.TickCount64;
            var passes = 0;
            while (Environment.TickCount64 < deadline)
            {
                var m = TakeDue(CurrentTimeMillis);
                if (m != null) { Run(m); passes = 0; quietSince = Environment.TickCount64; continue; }
                // Layout passes that keep asking for another one stop after a few, as a frame would end.
                if (passes < 10 && DoLayout()) { passes++; quietSince = Environment.TickCount64; continue; }
                if (Volatile.Read(ref busy) == 0 && Environment.TickCount64 - quietSince >= settleMillis) return;
                lock (queueLock) Monitor.Wait(queueLock, 10);
                if (Volatile.Read(ref busy) > 0) quietSince = Environment.TickCount64;
            }
        }

        // Lets millis of time pass on the host's clock: each delayed message and alarm runs when its time comes, in order.
        public static void AdvanceTime(long millis)
        {
            var target = CurrentTimeMillis + millis;
            RunUntilIdle();
            while (true)
            {
                long next;
                lock (queueLock) next = queue.Count == 0 ? long.MaxValue : queue.Min(m => m.Due);
                if (next > target) break;
                var now = CurrentTimeMillis;
                if (next > now) Interlocked.Add(ref offsetMillis, next - now);
                RunUntilIdle();
            }
            var rest = target - CurrentTimeMillis;
            if (rest > 0) Interlocked.Add(ref offsetMillis, rest);
            RunUntilIdle();
        }

        // The main thread's context: awaits in app code resume on the looper, as on Android.
        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            internal static readonly LooperSynchronizationContext Instance = new LooperSynchronizationContext();
            public override void Post(SendOrPostCallback d, object state) { AndroidHost.Post(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    AndroidHost.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() { return this; }
        }
    }
}
