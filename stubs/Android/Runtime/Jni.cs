// Stand-in for Android.Runtime's JNI binding machinery (JNIEnv, JValue, JNINativeWrapper, JavaArray, Register...): there is no Java VM, so calls do nothing and return defaults.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0, TransferLocalRef = 1,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
        public string Name { get; private set; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public struct JValue
    {
        public readonly object Value;
        public JValue(IJavaObject value) { Value = value; }
        public JValue(bool value) { Value = value; }
        public JValue(int value) { Value = value; }
        public JValue(long value) { Value = value; }
        public JValue(float value) { Value = value; }
        public JValue(double value) { Value = value; }
        public JValue(IntPtr value) { Value = value; }
    }

    // Without a Java VM every call reaches nothing: lookups give IntPtr.Zero, calls and field reads give defaults.
    public static class JNIEnv
    {
        public static IntPtr FindClass(string name) { return IntPtr.Zero; }
        /// <summary>
        /// The cached handle comes back exactly as given, even when it is zero, where
        /// Xamarin.Android looks the class up and stores it in the cache.
        /// </summary>
        public static IntPtr FindClass(string name, ref IntPtr cached) { return cached; }
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetObjectClass(IntPtr handle) { return IntPtr.Zero; }
        public static string GetClassNameFromInstance(IntPtr handle) { return null; }
        public static string GetJniName(Type type) { return type == null ? null : type.FullName.Replace('.', '/'); }
        /// <summary>
        /// Every handle counts as an instance of every class here, unlike a real JNI instance
        /// check.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr kls) { return true; }
        /// <summary>
        /// The same handle comes back instead of a new global reference.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr handle) { return handle; }
        public static void DeleteGlobalRef(IntPtr handle) { }
        public static void DeleteLocalRef(IntPtr handle) { }
        public static IntPtr NewString(string text) { return IntPtr.Zero; }
        public static IntPtr ToLocalJniHandle(IJavaObject value) { return value == null ? IntPtr.Zero : value.Handle; }
        /// <summary>
        /// A created object gets a handle from Java.Lang.Object.NewHandle rather than IntPtr.Zero,
        /// unlike the other lookups here.
        /// </summary>
        public static IntPtr StartCreateInstance(Type type, string signature, params JValue[] args) { return Java.Lang.Object.NewHandle(); }
        public static IntPtr StartCreateInstance(string className, string signature, params JValue[] args) { return Java.Lang.Object.NewHandle(); }
        public static IntPtr StartCreateInstance(IntPtr kls, IntPtr ctor, params JValue[] args) { return Java.Lang.Object.NewHandle(); }
        public static void FinishCreateInstance(IntPtr handle, string signature, params JValue[] args) { }
        public static void FinishCreateInstance(IntPtr handle, IntPtr kls, IntPtr ctor, params JValue[] args) { }
        public static void CallVoidMethod(IntPtr handle, IntPtr method, params JValue[] args) { }
        public static void CallNonvirtualVoidMethod(IntPtr handle, IntPtr kls, IntPtr method, params JValue[] args) { }
        public static bool CallBooleanMethod(IntPtr handle, IntPtr method, params JValue[] args) { return false; }
        public static bool CallNonvirtualBooleanMethod(IntPtr handle, IntPtr kls, IntPtr method, params JValue[] args) { return false; }
        public static float CallFloatMethod(IntPtr handle, IntPtr method, params JValue[] args) { return 0; }
        public static float CallNonvirtualFloatMethod(IntPtr handle, IntPtr kls, IntPtr method, params JValue[] args) { return 0; }
        public static IntPtr CallObjectMethod(IntPtr handle, IntPtr method, params JValue[] args) { return IntPtr.Zero; }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr handle, IntPtr kls, IntPtr method, params JValue[] args) { return IntPtr.Zero; }
        public static IntPtr CallStaticObjectMethod(IntPtr kls, IntPtr method, params JValue[] args) { return IntPtr.Zero; }
        public static bool GetBooleanField(IntPtr handle, IntPtr field) { return false; }
        public static int GetIntField(IntPtr handle, IntPtr field) { return 0; }
        public static float GetFloatField(IntPtr handle, IntPtr field) { return 0; }
        public static IntPtr GetObjectField(IntPtr handle, IntPtr field) { return IntPtr.Zero; }
        public static long GetStaticLongField(IntPtr kls, IntPtr field) { return 0; }
        public static IntPtr GetStaticObjectField(IntPtr kls, IntPtr field) { return IntPtr.Zero; }
        public static void SetField(IntPtr handle, IntPtr field, bool value) { }
        public static void SetField(IntPtr handle, IntPtr field, int value) { }
        public static void SetField(IntPtr handle, IntPtr field, float value) { }
        public static void SetField(IntPtr handle, IntPtr field, IntPtr value) { }
        public static void SetStaticField(IntPtr kls, IntPtr field, long value) { }
        public static void SetStaticField(IntPtr kls, IntPtr field, IntPtr value) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate is returned unchanged, without the exception-marshalling wrapper that
        /// Xamarin.Android puts around it.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) { return dlg; }
    }

    public static class JavaArray<T>
    {
        /// <summary>
        /// Always null here, as there is no Java array to copy from.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) { return null; }
        public static IntPtr ToLocalJniHandle(IList<T> value) { return IntPtr.Zero; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            // A plain C# cast gives null when the instance is not already a TResult, while
            // Xamarin's JavaCast checks the Java type and can wrap the same Java object in a new
            // TResult.
            return instance as TResult;
        }
    }
}

namespace Java.Interop
{
    using Android.Runtime;

    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            // The same plain C# cast as the Android.Runtime JavaCast above, with the same
            // difference from Xamarin's.
            return instance as TResult;
        }
    }

    // Events over Java listener setters: one implementor per source, created on the first handler and set through the setter.
    public static class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = null;
            if (implementor == null || (impl = implementor.Target as TImplementor) == null)
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }
            add(impl);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = null;
            if (implementor == null || (impl = implementor.Target as TImplementor) == null)
                return;
            remove(impl);
            if (empty(impl))
            {
                unsetListener(impl);
                implementor = null;
                impl.Dispose();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
