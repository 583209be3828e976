// Stand-in for Android.OS: Bundle (a real key/value map), Handler/Looper/Message over the host's main queue, Build, Parcel, AsyncTask.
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
        IceCreamSandwichMr1 = 15, Kitkat = 19, Lollipop = 21,
    }

    public static class Build
    {

        public static class VERSION
        {
            /// <summary>
            /// Fixed at Lollipop (21) whatever the host; on a device this is the API level of the
            /// running platform.
            /// </summary>
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Lollipop; } }
        }
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        internal readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) PutAll(other); }
        public bool IsEmpty { get { return map.Count == 0; } }
        public ICollection<string> KeySet() { return map.Keys.ToList(); }
        public bool ContainsKey(string key) { return map.ContainsKey(key); }
        public void PutAll(Bundle other) { foreach (var kv in other.map) map[kv.Key] = kv.Value; }

        T Read<T>(string key, T defaultValue)
        {
            object v;
            return map.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public void PutString(string key, string value) { map[key] = value; }
        public void PutInt(string key, int value) { map[key] = value; }
        public void PutLong(string key, long value) { map[key] = value; }
        public void PutBoolean(string key, bool value) { map[key] = value; }
        public void PutBundle(string key, Bundle value) { map[key] = value; }
        public void PutStringArray(string key, string[] value) { map[key] = value; }
        public void PutParcelable(string key, IParcelable value) { map[key] = value; }
        public void PutParcelableArrayList(string key, IList<IParcelable> value) { map[key] = value; }

        public string GetString(string key) { return Read<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Read(key, defaultValue); }
        public int GetInt(string key) { return Read(key, 0); }
        public int GetInt(string key, int defaultValue) { return Read(key, defaultValue); }
        public long GetLong(string key) { return Read(key, 0L); }
        public bool GetBoolean(string key, bool defaultValue) { return Read(key, defaultValue); }
        public Bundle GetBundle(string key) { return Read<Bundle>(key, null); }
        public string[] GetStringArray(string key) { return Read<string[]>(key, null); }
        public Java.Lang.Object GetParcelable(string key) { return Read<object>(key, null) as Java.Lang.Object; }

        public int DescribeContents() { return 0; }
        /// <summary>
        /// This enqueues this same Bundle object, so a read from the parcel shares its map; Android
        /// flattens the contents into the parcel, and reading them back gives a separate copy.
        /// </summary>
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
    public enum ParcelableWriteFlags { }

    // A parcel is a plain FIFO of values: what is written is read back in the same order.
    public sealed class Parcel : Java.Lang.Object
    {
        readonly Queue<object> values = new Queue<object>();
        internal void WriteValue(object value) { values.Enqueue(value); }
        object ReadValue() { return values.Count > 0 ? values.Dequeue() : null; }
        public void WriteInt(int value) { values.Enqueue(value); }
        public void WriteString(string value) { values.Enqueue(value); }
        public void WriteParcelable(IParcelable value, ParcelableWriteFlags flags) { values.Enqueue(value); }
        public int ReadInt() { var v = ReadValue(); return v is int ? (int)v : 0; }
        public string ReadString() { return ReadValue() as string; }
    }

    public sealed class Message : Java.Lang.Object
    {
        public Handler Target { get; set; }
        Bundle data;
        public Bundle Data { get { return data ?? (data = new Bundle()); } set { data = value; } }
    }

    // The main looper: its queue and clock live in AndroidHost. Only the thread that runs the queue is the main thread.
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        Looper() { }
        public static Looper MainLooper { get { return main; } }
        public static Looper MyLooper() { return AndroidHost.IsMainThread ? main : null; }
    }

    public class Handler : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            bool HandleMessage(Message msg);
        }

        readonly ICallback callback;
        readonly Action<Message> handler;

        /// <summary>
        /// There is no looper check and no binding here. The real Handler() takes the calling
        /// thread's looper and throws if that thread has none; here every Handler posts to the
        /// host's main queue.
        /// </summary>
        public Handler() { }
        /// <summary>
        /// The looper argument is ignored, and all work goes to the host's main queue.
        /// </summary>
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { this.handler = handler; }
        public Handler(Looper looper, ICallback callback) { this.callback = callback; }

        public virtual void HandleMessage(Message msg)
        {
            if (handler != null)
                handler(msg);
        }

        public void DispatchMessage(Message msg)
        {
            if (callback == null || !callback.HandleMessage(msg))
                HandleMessage(msg);
        }

        public bool Post(Action action) { return PostDelayed(action, 0); }
        public bool PostDelayed(Action action, long delayMillis) { AndroidHost.Enqueue(this, action, action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { AndroidHost.Enqueue(this, r, r.Run, delayMillis); return true; }
        public void RemoveCallbacks(Java.Lang.IRunnable r) { AndroidHost.RemoveMessages(this, r); }

        public bool SendMessage(Message msg) { return SendMessageDelayed(msg, 0); }
        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            msg.Target = this;
            AndroidHost.Enqueue(this, msg, () => DispatchMessage(msg), delayMillis);
            return true;
        }
    }

    // The task's callbacks only: nothing in the app starts one.
    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected AsyncTask() { }
        protected AsyncTask(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPostExecute(TResult result) { }
    }

}
