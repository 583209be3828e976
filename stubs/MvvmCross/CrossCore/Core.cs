// Stand-in for MvvmCross 3's Cirrious.CrossCore core services: main-thread dispatch, tracing and stop watches, the text serializer contract, MvxColor and value event args.
using System;
using System.Diagnostics;
using System.Globalization;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    public abstract class MvxMainThreadDispatchingObject
    {
        // Runs the action at once, on the calling thread: used while no platform dispatcher is registered.
        private sealed class InlineDispatcher : IMvxMainThreadDispatcher
        {
            public bool RequestMainThreadAction(Action action)
            {
                action();
                return true;
            }
        }

        private static readonly IMvxMainThreadDispatcher Inline = new InlineDispatcher();

        protected IMvxMainThreadDispatcher Dispatcher
        {
            get
            {
                IMvxMainThreadDispatcher dispatcher;
                // MvvmCross takes the dispatcher from its MvxMainThreadDispatcher singleton. This
                // stub resolves it from IoC instead and runs the action inline when none is
                // registered.
                return MvxSingleton<IMvxIoCProvider>.Instance != null && Mvx.TryResolve(out dispatcher) && dispatcher != null
                    ? dispatcher
                    : Inline;
            }
        }

        protected void InvokeOnMainThread(Action action)
        {
            Dispatcher.RequestMainThreadAction(action);
        }
    }

    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}

namespace Cirrious.CrossCore.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, string message);
    }

    public interface IMvxTextSerializer
    {
        T DeserializeObject<T>(string inputText);
        string SerializeObject(object toSerialise);
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    // Writes to the IMvxTrace registered in IoC, or to standard error while none is.
    public static class MvxTrace
    {
        public const string DefaultTag = "mvx";

        public static void Trace(string message, params object[] args) { TaggedTrace(MvxTraceLevel.Diagnostic, DefaultTag, message, args); }
        public static void Warning(string message, params object[] args) { TaggedTrace(MvxTraceLevel.Warning, DefaultTag, message, args); }
        public static void Error(string message, params object[] args) { TaggedTrace(MvxTraceLevel.Error, DefaultTag, message, args); }
        public static void TaggedTrace(string tag, string message, params object[] args) { TaggedTrace(MvxTraceLevel.Diagnostic, tag, message, args); }
        public static void TaggedError(string tag, string message, params object[] args) { TaggedTrace(MvxTraceLevel.Error, tag, message, args); }

        public static void TaggedTrace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            var text = args != null && args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, message, args) : message;
            IMvxTrace trace;
            if (Core.MvxSingleton<IMvxIoCProvider>.Instance != null && Mvx.TryResolve(out trace) && trace != null)
                trace.Trace(level, tag, text);
            else
                Console.Error.WriteLine("{0}:{1}: {2}", tag, level, text);
        }
    }

    // Traces how long the using block took when disposed.
    public sealed class MvxStopWatch : IDisposable
    {
        private readonly string _tag;
        private readonly string _message;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        private MvxStopWatch(string tag, string text, object[] args)
        {
            _tag = tag;
            _message = args != null && args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, text, args) : text;
        }

        public static MvxStopWatch Create(string text, params object[] args)
        {
            return new MvxStopWatch(MvxTrace.DefaultTag, text, args);
        }

        public static MvxStopWatch CreateWithTag(string tag, string text, params object[] args)
        {
            return new MvxStopWatch(tag, text, args);
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            MvxTrace.TaggedTrace(_tag, "{0} - {1}", _stopwatch.ElapsedMilliseconds, _message);
        }
    }
}

namespace Cirrious.CrossCore.UI
{
    public class MvxColor
    {
        public MvxColor(int argb)
        {
            ARGB = argb;
        }

        public MvxColor(int red, int green, int blue, int alpha = 255)
            : this(((alpha & 0xFF) << 24) | ((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF))
        {
        }

        public int ARGB { get; private set; }
        public int A { get { return (ARGB >> 24) & 0xFF; } }
        public int R { get { return (ARGB >> 16) & 0xFF; } }
        public int G { get { return (ARGB >> 8) & 0xFF; } }
        public int B { get { return ARGB & 0xFF; } }
    }
}
