// Stand-in for Android.OS: Bundle (a real key/value map), Handler/Looper/Message over the host's main queue, Build, Parcel, AsyncTask, SystemClock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18,
        Kitkat = 19, KitkatWatch = 20, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24,
    }

    public static class Build
    {
        public static string Manufacturer { get { return "Stand-in"; } }
        public static string Model { get { return "Console"; } }
        public static string Device { get { return "console"; } }
        public static string Brand { get { return "stand-in"; } }
        public static string Product { get { return "console"; } }
        public static string Serial { get { return "0"; } }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Lollipop; } }
            public static int Sdk { get { return (int)SdkInt; } }
            public static string Release { get { return "5.0"; } }
        }
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        internal readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) PutAll(other); }
        public Bundle(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int Size() { return map.Count; }
        public bool IsEmpty { get { return map.Count == 0; } }
        public ICollection<string> KeySet() { return map.Keys.ToList(); }
        public bool ContainsKey(string key) { return map.ContainsKey(key); }
        public void Remove(string key) { map.Remove(key); }
        public void Clear() { map.Clear(); }
        public void PutAll(Bundle other) { foreach (var kv in other.map) map[kv.Key] = kv.Value; }
        public Java.Lang.Object Get(string key) { object v; return map.TryGetValue(key, out v) ? ToJava(v) : null; }

        internal static Java.Lang.Object ToJava(object v)
        {
            if (v == null) return null;
            if (v is Java.Lang.Object) return (Java.Lang.Object)v;
            if (v is string) return new Java.Lang.String((string)v);
            if (v is int) return new Java.Lang.Integer((int)v);
            if (v is long) return new Java.Lang.Long((long)v);
            if (v is bool) return new Java.Lang.Boolean((bool)v);
            if (v is double) return new Java.Lang.Double((double)v);
            if (v is float) return new Java.Lang.Float((float)v);
            return new Java.Lang.String(v.ToString());
        }

        T Read<T>(string key, T defaultValue)
        {
            object v;
            return map.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public void PutString(string key, string value) { map[key] = value; }
        public void PutInt(string key, int value) { map[key] = value; }
        public void PutLong(string key, long value) { map[key] = value; }
        public void PutBoolean(string key, bool value) { map[key] = value; }
        public void PutDouble(string key, double value) { map[key] = value; }
        public void PutFloat(string key, float value) { map[key] = value; }
        public void PutBundle(string key, Bundle value) { map[key] = value; }
        public void PutStringArray(string key, string[] value) { map[key] = value; }
        public void PutStringArrayList(string key, IList<string> value) { map[key] = value; }
        public void PutIntArray(string key, int[] value) { map[key] = value; }
        public void PutParcelable(string key, IParcelable value) { map[key] = value; }
        public void PutParcelableArrayList(string key, IList<IParcelable> value) { map[key] = value; }
        public void PutSerializable(string key, object value) { map[key] = value; }
        public void PutCharSequence(string key, Java.Lang.ICharSequence value) { map[key] = value == null ? null : value.ToString(); }

        public string GetString(string key) { return Read<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Read(key, defaultValue); }
        public int GetInt(string key) { return Read(key, 0); }
        public int GetInt(string key, int defaultValue) { return Read(key, defaultValue); }
        public long GetLong(string key) { return Read(key, 0L); }
        public long GetLong(string key, long defaultValue) { return Read(key, defaultValue); }
        public bool GetBoolean(string key) { return Read(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return Read(key, defaultValue); }
        public double GetDouble(string key) { return Read(key, 0d); }
        public float GetFloat(string key) { return Read(key, 0f); }
        public Bundle GetBundle(string key) { return Read<Bundle>(key, null); }
        public string[] GetStringArray(string key) { return Read<string[]>(key, null); }
        public IList<string> GetStringArrayList(string key) { return Read<IList<string>>(key, null); }
        public int[] GetIntArray(string key) { return Read<int[]>(key, null); }
        public Java.Lang.Object GetParcelable(string key) { return Read<object>(key, null) as Java.Lang.Object; }
        public IList<IParcelable> GetParcelableArrayList(string key) { return Read<IList<IParcelable>>(key, null); }
        public Java.Lang.ICharSequence GetCharSequence(string key) { var s = GetString(key); return s == null ? null : new Java.Lang.String(s); }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.WriteValue(this); }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", map.Select(kv => kv.Key + "=" + kv.Value)) + "}]";
        }
    }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    [Flags]
    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

    // A parcel is a plain FIFO of values: what is written is read back in the same order.
    public sealed class Parcel : Java.Lang.Object
    {
        readonly Queue<object> values = new Queue<object>();
        public static Parcel Obtain() { return new Parcel(); }
        public void Recycle() { values.Clear(); }
        internal void WriteValue(object value) { values.Enqueue(value); }
        object ReadValue() { return values.Count > 0 ? values.Dequeue() : null; }
        public void WriteInt(int value) { values.Enqueue(value); }
        public void WriteLong(long value) { values.Enqueue(value); }
        public void WriteString(string value) { values.Enqueue(value); }
        public void WriteByte(sbyte value) { values.Enqueue(value); }
        public void WriteParcelable(IParcelable value, ParcelableWriteFlags flags) { values.Enqueue(value); }
        public int ReadInt() { var v = ReadValue(); return v is int ? (int)v : 0; }
        public long ReadLong() { var v = ReadValue(); return v is long ? (long)v : 0; }
        public string ReadString() { return ReadValue() as string; }
        public sbyte ReadByte() { var v = ReadValue(); return v is sbyte ? (sbyte)v : (sbyte)0; }
        public IParcelable ReadParcelable(Java.Lang.ClassLoader loader) { return ReadValue() as IParcelable; }
    }

    public sealed class Message : Java.Lang.Object
    {
        public int What;
        public int Arg1;
        public int Arg2;
        public Java.Lang.Object Obj;
        public Handler Target { get; set; }
        internal Action Callback;
        Bundle data;
        public Bundle Data { get { return data ?? (data = new Bundle()); } set { data = value; } }
        public static Message Obtain() { return new Message(); }
        public static Message Obtain(Handler h, int what) { return new Message { Target = h, What = what }; }
        public void SendToTarget() { Target.SendMessage(this); }
    }

    // The main looper: its queue and clock live in AndroidHost. Only the thread that runs the queue is the main thread.
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        Looper() { }
        public static Looper MainLooper { get { return main; } }
        public static Looper MyLooper() { return AndroidHost.IsMainThread ? main : null; }
        public static void Prepare() { }
        public static void Loop() { AndroidHost.RunUntilIdle(); }
        public Java.Lang.Thread Thread { get { return null; } }
    }

    public class Handler : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            bool HandleMessage(Message msg);
        }

        readonly ICallback callback;
        readonly Action<Message> handler;

        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { this.handler = handler; }
        public Handler(ICallback callback) { this.callback = callback; }
        public Handler(Looper looper, ICallback callback) { this.callback = callback; }
        public Handler(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Looper Looper { get { return Looper.MainLooper; } }

        public virtual void HandleMessage(Message msg)
        {
            if (handler != null)
                handler(msg);
        }

        public void DispatchMessage(Message msg)
        {
            if (msg.Callback != null)
                msg.Callback();
            else if (callback == null || !callback.HandleMessage(msg))
                HandleMessage(msg);
        }

        public bool Post(Action action) { return PostDelayed(action, 0); }
        public bool Post(Java.Lang.IRunnable r) { return PostDelayed(r, 0); }
        public bool PostDelayed(Action action, long delayMillis) { AndroidHost.Enqueue(this, action, action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { AndroidHost.Enqueue(this, r, r.Run, delayMillis); return true; }
        public bool PostAtTime(Action action, long uptimeMillis) { return PostDelayed(action, uptimeMillis - SystemClock.UptimeMillis()); }
        public bool PostAtFrontOfQueue(Action action) { return Post(action); }
        public void RemoveCallbacks(Action action) { AndroidHost.RemoveMessages(this, action); }
        public void RemoveCallbacks(Java.Lang.IRunnable r) { AndroidHost.RemoveMessages(this, r); }
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { AndroidHost.RemoveMessages(this, null); }

        public bool SendMessage(Message msg) { return SendMessageDelayed(msg, 0); }
        public bool SendEmptyMessage(int what) { return SendMessage(new Message { What = what }); }
        public bool SendEmptyMessageDelayed(int what, long delayMillis) { return SendMessageDelayed(new Message { What = what }, delayMillis); }
        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            msg.Target = this;
            AndroidHost.Enqueue(this, msg, () => DispatchMessage(msg), delayMillis);
            return true;
        }
        public void RemoveMessages(int what) { AndroidHost.RemoveMessages(this, m => m is Message && ((Message)m).What == what); }
        public bool HasMessages(int what) { return AndroidHost.HasMessages(this, m => m is Message && ((Message)m).What == what); }
        public Message ObtainMessage() { return new Message { Target = this }; }
        public Message ObtainMessage(int what) { return new Message { Target = this, What = what }; }
        public Message ObtainMessage(int what, Java.Lang.Object obj) { return new Message { Target = this, What = what, Obj = obj }; }
    }

    public static class SystemClock
    {
        public static long UptimeMillis() { return AndroidHost.CurrentTimeMillis - AndroidHost.BootTimeMillis; }
        public static long ElapsedRealtime() { return AndroidHost.CurrentTimeMillis - AndroidHost.BootTimeMillis; }
        public static void Sleep(long ms) { System.Threading.Thread.Sleep((int)ms); }
    }

    public enum AsyncTaskStatus { Pending, Running, Finished }

    // Runs RunInBackground on a worker thread and OnPostExecute back on the main looper.
    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected AsyncTask() { }
        protected AsyncTask(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public AsyncTaskStatus Status { get; private set; }
        public bool IsCancelled { get; private set; }

        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPreExecute() { }
        protected virtual void OnPostExecute(TResult result) { }
        protected virtual void OnCancelled() { }
        protected virtual void OnProgressUpdate(params TProgress[] values) { }
        protected void PublishProgress(params TProgress[] values) { AndroidHost.Post(() => OnProgressUpdate(values)); }

        public bool Cancel(bool mayInterruptIfRunning) { IsCancelled = true; return true; }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            AndroidHost.RunInBackground(() =>
            {
                var result = RunInBackground(@params);
                AndroidHost.Post(() =>
                {
                    Status = AsyncTaskStatus.Finished;
                    if (IsCancelled) OnCancelled(); else OnPostExecute(result);
                });
            });
            return this;
        }
    }

    public abstract class AsyncTask : AsyncTask<Java.Lang.Object, Java.Lang.Object, Java.Lang.Object>
    {
        protected AsyncTask() { }
        protected AsyncTask(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public static string ExternalStorageState { get { return MediaMounted; } }
        public static Java.IO.File ExternalStorageDirectory { get { return new Java.IO.File(AndroidHost.DataPath("external")); } }
        public static string DirectoryPictures { get { return "Pictures"; } }
        public static string DirectoryDownloads { get { return "Download"; } }
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) { return new Java.IO.File(AndroidHost.DataPath("external", type)); }
    }

}

namespace Java.Lang
{
    public class ClassLoader : Object { }
}
