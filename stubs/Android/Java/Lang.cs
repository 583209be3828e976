// Stand-in for Java.Lang (Object, Class, Enum, boxed values, Runnable, System, Math, Runtime, exceptions): plain managed objects, no Java VM.
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>
    /// Gives every live Object a non-zero fake handle from one shared counter, and boxes .NET
    /// values into Java wrapper types with no Java VM behind them.
    /// </summary>
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IDisposable
    {
        static long lastHandle;

        public Object()
        {
            SetHandle(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        internal static IntPtr NewHandle()
        {
            return new IntPtr(System.Threading.Interlocked.Increment(ref lastHandle));
        }

        // A zero handle gets a fresh fake one, so that a live object always has a non-zero Handle (Dispose clears it).
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value == IntPtr.Zero ? NewHandle() : value;
        }

        protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
        protected virtual Type ThresholdType { get { return GetType(); } }

        public Class Class { get { return new Class(GetType()); } }

        // No Java object ever hands a reference back here, so there is no peer to find.
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }


        public static implicit operator Object(string value) { return value == null ? null : new String(value); }
        public static implicit operator Object(int value) { return new Integer(value); }
        public static implicit operator Object(long value) { return new Long(value); }
        public static implicit operator Object(bool value) { return new Boolean(value); }
        public static implicit operator Object(double value) { return new Double(value); }
        public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }
    }

    public sealed class Class : Object
    {
        public Class(Type type) { Type = type; }
        public Type Type { get; private set; }
        /// <summary>
        /// Gives the .NET full type name, not the Java class name that Android's getName returns.
        /// </summary>
        public string Name { get { return Type.FullName; } }
        public override string ToString() { return "class " + Name; }
    }

    public interface ICharSequence : IJavaObject, System.Collections.Generic.IEnumerable<char>
    {
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }


    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public int Length() { return value.Length; }
        public ICharSequence SubSequenceFormatted(int start, int end) { return new String(value.Substring(start, end - start)); }
        public System.Collections.Generic.IEnumerator<char> GetEnumerator() { return value.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return value; }
        public override bool Equals(object obj) { return obj != null && value == obj.ToString() && (obj is String || obj is string); }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    public abstract class Number : Object
    {
        protected Number() { }
        public abstract double DoubleValue();
        public int IntValue() { return (int)DoubleValue(); }
        /// <summary>
        /// Values are compared as doubles, so two different Long values above 2^53 can count as
        /// equal here. Java's Long.equals compares them exactly.
        /// </summary>
        public override bool Equals(object obj) { return obj != null && obj.GetType() == GetType() && ((Number)obj).DoubleValue() == DoubleValue(); }
        public override int GetHashCode() { return DoubleValue().GetHashCode(); }
        /// <summary>
        /// Double uses this, so 1.0 prints as "1", where Java's Double.toString gives "1.0".
        /// </summary>
        public override string ToString() { return DoubleValue().ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override double DoubleValue() { return value; }
        public override string ToString() { return value.ToString(); }
        public static explicit operator int(Integer value) { return value.value; }
    }

    public sealed class Long : Number
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        public override double DoubleValue() { return value; }
        public override string ToString() { return value.ToString(); }
        public static explicit operator long(Long value) { return value.value; }
    }

    public sealed class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        public override double DoubleValue() { return value; }
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public override bool Equals(object obj) { return obj is Boolean && ((Boolean)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value ? "true" : "false"; }
        public static explicit operator bool(Boolean value) { return value.value; }
    }

    public sealed class Void : Object { }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public static class Math
    {
        public static float Abs(float a) { return System.Math.Abs(a); }
        public static float Max(float a, float b) { return System.Math.Max(a, b); }
    }

    public sealed class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() { return runtime; }
        /// <summary>
        /// Always returns 256 MiB, whereas Java reports the VM's actual heap limit.
        /// </summary>
        public long MaxMemory() { return 256L * 1024 * 1024; }
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public IntPtr Handle { get { return IntPtr.Zero; } }
        public void Dispose() { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException(string message) : base(message) { }
    }

    public class NullPointerException : RuntimeException
    {
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}

namespace Java.Lang.Ref
{
    public class SoftReference : Java.Lang.Object
    {
        /// <summary>
        /// This holds a strong reference, so Get never returns null for a non-null referent. Java
        /// may clear a soft reference under memory pressure.
        /// </summary>
        readonly Java.Lang.Object target;
        public SoftReference(Java.Lang.Object referent) { target = referent; }
        public Java.Lang.Object Get() { return target; }
    }
}

namespace Java.Lang.Annotation { internal static class NamespaceHolder { } }
namespace Java.Text { internal static class NamespaceHolder { } }
