/*
 * Exposes a Java zoomable image view and its nested listener types to C# through JNI, so C# code
 * can construct it, read and write its fields and call its methods, while Java can call back into
 * C# overrides. Each member looks up a JNI class, field or method id on first use, caches it, and
 * forwards the call. When the runtime type is a C# subclass, calls go nonvirtually to the Java
 * implementation so that a base call does not loop back into the override. The DoubleTap and
 * SingleTap events wrap the two listener setters by installing a Java-visible implementor object
 * that raises C# handlers.
 */
using System;
using Android.Runtime;

namespace IT.Norlarix.Android.Library.Imagezoom {
    // Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']"
    [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch", DoNotGenerateAcw=true)]
    public class ImageViewTouch : global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase {
        /// <summary>
        /// Returns the Java class that the nonvirtual branch of each method targets. Together with
        /// ThresholdType it decides, on every call, whether to dispatch virtually or to call this
        /// class's Java implementation directly.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Every method compares this with GetType(). Only an exact ImageViewTouch instance uses
        /// ordinary virtual JNI calls; any C# subclass takes the nonvirtual path.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (ImageViewTouch); }
        }

        /// <summary>
        /// Cache slot for the class handle, starting as IntPtr.Zero. The new modifier hides the
        /// base type's slot, so each binding class keeps its own Java class.
        /// </summary>
        internal static new IntPtr java_class_handle;
        /// <summary>
        /// Resolves the Java class by its slash-separated JNI name, passing the cache slot by ref
        /// so the lookup happens once and later reads return the stored handle.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouch", ref java_class_handle);
            }
        }

        /// <summary>
        /// Used when a Java object already exists and needs a C# peer. The handle is adopted under
        /// the given ownership rule instead of creating a new Java instance.
        /// </summary>
        protected ImageViewTouch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached JNI id of the two-argument Java constructor; IntPtr.Zero means it has not yet
        /// been looked up.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/constructor[@name='ImageViewTouch' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
        [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe ImageViewTouch (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means a Java peer is already attached to this object, so this
            // constructor must not create another Java instance.
            if (Handle != IntPtr.Zero)
                return;

            // For a C# subclass, the Java object must be an instance of that subclass's own Java
            // class so that overridden members can be called back. The constructor is therefore
            // found from GetType() and the descriptor string, not from the cached id.
            if (GetType () != typeof (ImageViewTouch)) {
                // StartCreateInstance allocates the Java object, and SetHandle binds it to this
                // peer before the Java constructor runs, so callbacks made during construction can
                // find the C# object. TransferLocalRef hands the local reference over to the peer.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", 
                            new JValue (p0), new JValue (p1)),
                        JniHandleOwnership.TransferLocalRef);
                // FinishCreateInstance then runs the Java constructor with the same two arguments.
                // The descriptor must match the one passed to StartCreateInstance.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, 
                        "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
                // Returning here skips the exact-type path below, which would otherwise allocate a
                // second Java object.
                return;
            }

            // On the exact-type path, the constructor id is looked up on the ImageViewTouch class
            // once and reused by every later construction.
            if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
            // Follows the same allocate, bind, construct order as the subclass branch, but uses
            // class_ref and the cached id.
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, 
                        new JValue (p0), new JValue (p1)),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, 
                        new JValue (p0), new JValue (p1));
        }

        static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/constructor[@name='ImageViewTouch' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
        [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe ImageViewTouch (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early exit as the two-argument constructor: a peer that is already bound is
            // left as it is.
            if (Handle != IntPtr.Zero)
                return;

            // Mirrors the two-argument subclass branch, with p2 forwarded as a third JValue. All
            // three values must go to both the start call and the finish call.
            if (GetType () != typeof (ImageViewTouch)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", 
                            new JValue (p0), new JValue (p1), new JValue (p2)),
                        JniHandleOwnership.TransferLocalRef);
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, 
                        "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", new JValue (p0), new JValue (p1), new JValue (p2));
                return;
            }

            // The exact-type path resolves and caches the constructor matching the int-taking
            // descriptor; this id is kept apart from the two-argument one.
            if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, 
                        new JValue (p0), new JValue (p1), new JValue (p2)),
                    JniHandleOwnership.TransferLocalRef);
            // Completes construction on the handle set just above. Every constructor in this file
            // keeps the same order: start, SetHandle, finish.
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, 
                        new JValue (p0), new JValue (p1), new JValue (p2));
        }

        /// <summary>
        /// Static field id for MIN_FLING_DELTA_TIME, resolved on the first get or set and shared by
        /// both accessors.
        /// </summary>
        static IntPtr MIN_FLING_DELTA_TIME_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='MIN_FLING_DELTA_TIME']"
        [Register ("MIN_FLING_DELTA_TIME")]
        public static long MinFlingDeltaTime {
            get {
                // Static fields are read through class_ref rather than Handle, so no instance is
                // needed. The J descriptor means a Java long, which matches the C# long type.
                if (MIN_FLING_DELTA_TIME_jfieldId == IntPtr.Zero)
                    MIN_FLING_DELTA_TIME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MIN_FLING_DELTA_TIME", "J");
                return JNIEnv.GetStaticLongField (class_ref, MIN_FLING_DELTA_TIME_jfieldId);
            }
            // Writing this changes the Java static field for the whole class in this process, not
            // just for one view.
            set {
                if (MIN_FLING_DELTA_TIME_jfieldId == IntPtr.Zero)
                    MIN_FLING_DELTA_TIME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MIN_FLING_DELTA_TIME", "J");
                JNIEnv.SetStaticField (class_ref, MIN_FLING_DELTA_TIME_jfieldId, value);
            }
        }

        /// <summary>
        /// Instance field id. Unlike the static field above, reads and writes go through this
        /// object's Handle.
        /// </summary>
        static IntPtr mDoubleTapDirection_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mDoubleTapDirection']"
        [Register ("mDoubleTapDirection")]
        protected int MDoubleTapDirection {
            // Reads the Java int field directly without running any Java method, so it returns
            // whatever value the Java code last stored.
            get {
                if (mDoubleTapDirection_jfieldId == IntPtr.Zero)
                    mDoubleTapDirection_jfieldId = JNIEnv.GetFieldID (class_ref, "mDoubleTapDirection", "I");
                return JNIEnv.GetIntField (Handle, mDoubleTapDirection_jfieldId);
            }
            set {
                if (mDoubleTapDirection_jfieldId == IntPtr.Zero)
                    mDoubleTapDirection_jfieldId = JNIEnv.GetFieldID (class_ref, "mDoubleTapDirection", "I");
                JNIEnv.SetField (Handle, mDoubleTapDirection_jfieldId, value);
            }
        }

        /// <summary>
        /// Field id for the boolean read by MDoubleTapEnabled; the Z descriptor means a Java
        /// boolean.
        /// </summary>
        static IntPtr mDoubleTapEnabled_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mDoubleTapEnabled']"
        [Register ("mDoubleTapEnabled")]
        protected bool MDoubleTapEnabled {
            // Accesses the raw field. The DoubleTapEnabled property further down goes through the
            // Java getDoubleTapEnabled and setDoubleTapEnabled methods instead.
            get {
                if (mDoubleTapEnabled_jfieldId == IntPtr.Zero)
                    mDoubleTapEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mDoubleTapEnabled", "Z");
                return JNIEnv.GetBooleanField (Handle, mDoubleTapEnabled_jfieldId);
            }
            set {
                if (mDoubleTapEnabled_jfieldId == IntPtr.Zero)
                    mDoubleTapEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mDoubleTapEnabled", "Z");
                JNIEnv.SetField (Handle, mDoubleTapEnabled_jfieldId, value);
            }
        }

        /// <summary>
        /// Field id for the GestureDetector object field. The descriptor names the exact Java class
        /// the field is declared with.
        /// </summary>
        static IntPtr mGestureDetector_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mGestureDetector']"
        [Register ("mGestureDetector")]
        protected global::Android.Views.GestureDetector MGestureDetector {
            get {
                if (mGestureDetector_jfieldId == IntPtr.Zero)
                    mGestureDetector_jfieldId = JNIEnv.GetFieldID (class_ref, "mGestureDetector", "Landroid/view/GestureDetector;");
                // GetObjectField returns a new local reference, and GetObject with
                // TransferLocalRef takes ownership of it, so the reference must not be deleted
                // again. A null Java field gives IntPtr.Zero, and the wrapper returned is null.
                IntPtr __ret = JNIEnv.GetObjectField (Handle, mGestureDetector_jfieldId);
                return Java.Lang.Object.GetObject<global::Android.Views.GestureDetector> (__ret, JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (mGestureDetector_jfieldId == IntPtr.Zero)
                    mGestureDetector_jfieldId = JNIEnv.GetFieldID (class_ref, "mGestureDetector", "Landroid/view/GestureDetector;");
                // ToLocalJniHandle makes a local reference for the value (IntPtr.Zero for null),
                // which SetField stores. The Java field then holds its own reference, so the local
                // one is deleted right afterwards.
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                JNIEnv.SetField (Handle, mGestureDetector_jfieldId, native_value);
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        /// <summary>
        /// Field id for the listener field. The $ in the descriptor marks the nested Java interface
        /// GestureDetector.OnGestureListener.
        /// </summary>
        static IntPtr mGestureListener_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mGestureListener']"
        [Register ("mGestureListener")]
        protected global::Android.Views.GestureDetector.IOnGestureListener MGestureListener {
            get {
                if (mGestureListener_jfieldId == IntPtr.Zero)
                    mGestureListener_jfieldId = JNIEnv.GetFieldID (class_ref, "mGestureListener", "Landroid/view/GestureDetector$OnGestureListener;");
                // The result is an interface wrapper; GetObject takes over the local reference, as
                // in the other object-field getters.
                IntPtr __ret = JNIEnv.GetObjectField (Handle, mGestureListener_jfieldId);
                return Java.Lang.Object.GetObject<global::Android.Views.GestureDetector.IOnGestureListener> (__ret, JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (mGestureListener_jfieldId == IntPtr.Zero)
                    mGestureListener_jfieldId = JNIEnv.GetFieldID (class_ref, "mGestureListener", "Landroid/view/GestureDetector$OnGestureListener;");
                // Follows the same local-reference lifecycle as the MGestureDetector setter:
                // create, store, delete.
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                JNIEnv.SetField (Handle, mGestureListener_jfieldId, native_value);
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        /// <summary>
        /// Field id for the ScaleGestureDetector object field that MScaleDetector reads and writes.
        /// </summary>
        static IntPtr mScaleDetector_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mScaleDetector']"
        [Register ("mScaleDetector")]
        protected global::Android.Views.ScaleGestureDetector MScaleDetector {
            get {
                if (mScaleDetector_jfieldId == IntPtr.Zero)
                    mScaleDetector_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleDetector", "Landroid/view/ScaleGestureDetector;");
                // Ownership of the returned local reference passes to the wrapper, so nothing is
                // left to release here.
                IntPtr __ret = JNIEnv.GetObjectField (Handle, mScaleDetector_jfieldId);
                return Java.Lang.Object.GetObject<global::Android.Views.ScaleGestureDetector> (__ret, JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (mScaleDetector_jfieldId == IntPtr.Zero)
                    mScaleDetector_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleDetector", "Landroid/view/ScaleGestureDetector;");
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                JNIEnv.SetField (Handle, mScaleDetector_jfieldId, native_value);
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        /// <summary>
        /// Boolean field id. MScaleEnabled touches the field directly, while SetScaleEnabled below
        /// calls the Java setter method.
        /// </summary>
        static IntPtr mScaleEnabled_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mScaleEnabled']"
        [Register ("mScaleEnabled")]
        protected bool MScaleEnabled {
            get {
                if (mScaleEnabled_jfieldId == IntPtr.Zero)
                    mScaleEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleEnabled", "Z");
                return JNIEnv.GetBooleanField (Handle, mScaleEnabled_jfieldId);
            }
            set {
                if (mScaleEnabled_jfieldId == IntPtr.Zero)
                    mScaleEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleEnabled", "Z");
                JNIEnv.SetField (Handle, mScaleEnabled_jfieldId, value);
            }
        }

        /// <summary>
        /// Field id for the scale listener field, typed by the nested
        /// ScaleGestureDetector.OnScaleGestureListener interface.
        /// </summary>
        static IntPtr mScaleListener_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mScaleListener']"
        [Register ("mScaleListener")]
        protected global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener MScaleListener {
            get {
                if (mScaleListener_jfieldId == IntPtr.Zero)
                    mScaleListener_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleListener", "Landroid/view/ScaleGestureDetector$OnScaleGestureListener;");
                IntPtr __ret = JNIEnv.GetObjectField (Handle, mScaleListener_jfieldId);
                return Java.Lang.Object.GetObject<global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener> (__ret, JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (mScaleListener_jfieldId == IntPtr.Zero)
                    mScaleListener_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleListener", "Landroid/view/ScaleGestureDetector$OnScaleGestureListener;");
                // Setting null stores a Java null in the field, because ToLocalJniHandle yields
                // IntPtr.Zero for a null wrapper.
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                JNIEnv.SetField (Handle, mScaleListener_jfieldId, native_value);
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        /// <summary>
        /// Boolean field id read and written by MScrollEnabled; it is separate from the
        /// SetScrollEnabled method call further down.
        /// </summary>
        static IntPtr mScrollEnabled_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mScrollEnabled']"
        [Register ("mScrollEnabled")]
        protected bool MScrollEnabled {
            get {
                if (mScrollEnabled_jfieldId == IntPtr.Zero)
                    mScrollEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollEnabled", "Z");
                return JNIEnv.GetBooleanField (Handle, mScrollEnabled_jfieldId);
            }
            set {
                if (mScrollEnabled_jfieldId == IntPtr.Zero)
                    mScrollEnabled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollEnabled", "Z");
                JNIEnv.SetField (Handle, mScrollEnabled_jfieldId, value);
            }
        }

        /// <summary>
        /// Int field id for mTouchSlop. The value is read raw from the Java instance with no
        /// conversion.
        /// </summary>
        static IntPtr mTouchSlop_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/field[@name='mTouchSlop']"
        [Register ("mTouchSlop")]
        protected int MTouchSlop {
            get {
                if (mTouchSlop_jfieldId == IntPtr.Zero)
                    mTouchSlop_jfieldId = JNIEnv.GetFieldID (class_ref, "mTouchSlop", "I");
                return JNIEnv.GetIntField (Handle, mTouchSlop_jfieldId);
            }
            set {
                if (mTouchSlop_jfieldId == IntPtr.Zero)
                    mTouchSlop_jfieldId = JNIEnv.GetFieldID (class_ref, "mTouchSlop", "I");
                JNIEnv.SetField (Handle, mTouchSlop_jfieldId, value);
            }
        }

        /// <summary>
        /// Holds the JNI-callable delegate for getDoubleTapEnabled. It is created once and kept in
        /// a static field so it stays reachable while Java may call it.
        /// </summary>
        static Delegate cb_getDoubleTapEnabled;
        /// <summary>
        /// Connector named in the getter's Register attribute. The runtime calls it when a C#
        /// subclass's Java class registers its native methods, and it returns the cached wrapped
        /// delegate.
        /// </summary>
        static Delegate GetGetDoubleTapEnabledHandler ()
        {
            // JNINativeWrapper.CreateDelegate wraps n_GetDoubleTapEnabled so it can be handed to
            // JNI. The two leading IntPtr parameters are the JNIEnv pointer and the Java this.
            if (cb_getDoubleTapEnabled == null)
                cb_getDoubleTapEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetDoubleTapEnabled);
            return cb_getDoubleTapEnabled;
        }

        /// <summary>
        /// Entry point when Java calls getDoubleTapEnabled on a subclass instance. It finds the C#
        /// peer for the Java this and reads the virtual property, so a C# override runs.
        /// </summary>
        static bool n_GetDoubleTapEnabled (IntPtr jnienv, IntPtr native__this)
        {
            // Uses DoNotTransfer because the reference belongs to the JNI call and must not be
            // released by the wrapper.
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.DoubleTapEnabled;
            return __ret;
        }

        static Delegate cb_setDoubleTapEnabled_Z;
        static Delegate GetSetDoubleTapEnabled_ZHandler ()
        {
            if (cb_setDoubleTapEnabled_Z == null)
                cb_setDoubleTapEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDoubleTapEnabled_Z);
            return cb_setDoubleTapEnabled_Z;
        }

        /// <summary>
        /// Java-to-C# path for the setter: the boolean arrives already converted and is assigned
        /// through the virtual property.
        /// </summary>
        static void n_SetDoubleTapEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DoubleTapEnabled = p0;
        }

        /// <summary>
        /// Method ids for the getter and the setter, cached separately because their descriptors
        /// differ. ()Z takes nothing and returns a boolean; (Z)V takes a boolean and returns
        /// nothing.
        /// </summary>
        static IntPtr id_getDoubleTapEnabled;
        static IntPtr id_setDoubleTapEnabled_Z;
        // Metadata.xml XPath property reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setDoubleTapEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
        public virtual bool DoubleTapEnabled {
            [Register ("getDoubleTapEnabled", "()Z", "GetGetDoubleTapEnabledHandler")]
            get {
                // The id is resolved against class_ref once and then reused. The nonvirtual branch
                // below looks up its own id on ThresholdClass on every call instead of using this
                // cache.
                if (id_getDoubleTapEnabled == IntPtr.Zero)
                    id_getDoubleTapEnabled = JNIEnv.GetMethodID (class_ref, "getDoubleTapEnabled", "()Z");
                // For the exact type this is a normal virtual JNI call. For a subclass it is a
                // nonvirtual call to ImageViewTouch's own Java method, because a virtual call
                // would reach the subclass's Java class, call back into the C# override, and
                // recurse if that override calls base.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_getDoubleTapEnabled);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDoubleTapEnabled", "()Z"));
            }
            // The setter's registration names GetSetDoubleTapEnabled_ZHandler, so a C# override of
            // the setter is reachable from Java separately from the getter.
            [Register ("setDoubleTapEnabled", "(Z)V", "GetSetDoubleTapEnabled_ZHandler")]
            set {
                if (id_setDoubleTapEnabled_Z == IntPtr.Zero)
                    id_setDoubleTapEnabled_Z = JNIEnv.GetMethodID (class_ref, "setDoubleTapEnabled", "(Z)V");
                // The value is placed in a JValue to match the single Z parameter. Dispatch
                // follows the same exact-type check as the getter.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setDoubleTapEnabled_Z, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDoubleTapEnabled", "(Z)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Cached delegate for Java calls to getQuickScaleEnabled, built on first request by the
        /// connector below.
        /// </summary>
        static Delegate cb_getQuickScaleEnabled;
        static Delegate GetGetQuickScaleEnabledHandler ()
        {
            if (cb_getQuickScaleEnabled == null)
                cb_getQuickScaleEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetQuickScaleEnabled);
            return cb_getQuickScaleEnabled;
        }

        /// <summary>
        /// Routes a Java call of getQuickScaleEnabled to the C# property, so an override in a
        /// subclass supplies the answer.
        /// </summary>
        static bool n_GetQuickScaleEnabled (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.QuickScaleEnabled;
            return __ret;
        }

        static Delegate cb_setQuickScaleEnabled_Z;
        static Delegate GetSetQuickScaleEnabled_ZHandler ()
        {
            if (cb_setQuickScaleEnabled_Z == null)
                cb_setQuickScaleEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetQuickScaleEnabled_Z);
            return cb_setQuickScaleEnabled_Z;
        }

        /// <summary>
        /// Assigns the boolean supplied by Java through the virtual QuickScaleEnabled setter.
        /// </summary>
        static void n_SetQuickScaleEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.QuickScaleEnabled = p0;
        }

        /// <summary>
        /// Ids for the QuickScaleEnabled accessor pair. Each is looked up only on the first use of
        /// its own accessor.
        /// </summary>
        static IntPtr id_getQuickScaleEnabled;
        static IntPtr id_setQuickScaleEnabled_Z;
        // Metadata.xml XPath property reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setQuickScaleEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
        public virtual bool QuickScaleEnabled {
            [Register ("getQuickScaleEnabled", "()Z", "GetGetQuickScaleEnabledHandler")]
            get {
                if (id_getQuickScaleEnabled == IntPtr.Zero)
                    id_getQuickScaleEnabled = JNIEnv.GetMethodID (class_ref, "getQuickScaleEnabled", "()Z");
                // Uses the same exact-type test as DoubleTapEnabled: a plain call for
                // ImageViewTouch itself, a nonvirtual call for subclasses.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_getQuickScaleEnabled);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getQuickScaleEnabled", "()Z"));
            }
            [Register ("setQuickScaleEnabled", "(Z)V", "GetSetQuickScaleEnabled_ZHandler")]
            set {
                if (id_setQuickScaleEnabled_Z == IntPtr.Zero)
                    id_setQuickScaleEnabled_Z = JNIEnv.GetMethodID (class_ref, "setQuickScaleEnabled", "(Z)V");
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setQuickScaleEnabled_Z, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setQuickScaleEnabled", "(Z)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Delegate for getScaleFactor callbacks. It has no setter counterpart, matching the
        /// get-only property.
        /// </summary>
        static Delegate cb_getScaleFactor;
        static Delegate GetGetScaleFactorHandler ()
        {
            if (cb_getScaleFactor == null)
                cb_getScaleFactor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetScaleFactor);
            return cb_getScaleFactor;
        }

        /// <summary>
        /// The F descriptor means a Java float, and the C# float is returned to Java unchanged.
        /// </summary>
        static float n_GetScaleFactor (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.ScaleFactor;
            return __ret;
        }

        /// <summary>
        /// Only a getter id exists because ScaleFactor is read-only on the C# side, so no set path
        /// is bound.
        /// </summary>
        static IntPtr id_getScaleFactor;
        // Metadata.xml XPath property reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='getScaleFactor' and count(parameter)=0]"
        public virtual float ScaleFactor {
            [Register ("getScaleFactor", "()F", "GetGetScaleFactorHandler")]
            get {
                if (id_getScaleFactor == IntPtr.Zero)
                    id_getScaleFactor = JNIEnv.GetMethodID (class_ref, "getScaleFactor", "()F");
                // CallFloatMethod returns the Java float directly; a primitive result needs no
                // wrapper or reference handling.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod (Handle, id_getScaleFactor);
                else
                    return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScaleFactor", "()F"));
            }
        }

        /// <summary>
        /// Delegate for the parameterless canScroll overload. The one-argument overload has its own
        /// slot because JNI tells them apart by descriptor.
        /// </summary>
        static Delegate cb_canScroll;
        static Delegate GetCanScrollHandler ()
        {
            if (cb_canScroll == null)
                cb_canScroll = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CanScroll);
            return cb_canScroll;
        }

        /// <summary>
        /// Forwards Java's canScroll() to the virtual C# method, so subclass overrides are honored.
        /// </summary>
        static bool n_CanScroll (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CanScroll ();
        }

        /// <summary>
        /// Id for canScroll with descriptor ()Z. It is kept apart from id_canScroll_I, which
        /// belongs to (I)Z.
        /// </summary>
        static IntPtr id_canScroll;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='canScroll' and count(parameter)=0]"
        [Register ("canScroll", "()Z", "GetCanScrollHandler")]
        public virtual bool CanScroll ()
        {
            if (id_canScroll == IntPtr.Zero)
                id_canScroll = JNIEnv.GetMethodID (class_ref, "canScroll", "()Z");
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_canScroll);
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "canScroll", "()Z"));
        }

        /// <summary>
        /// Delegate for the int-taking canScroll overload, registered under the (I)Z descriptor.
        /// </summary>
        static Delegate cb_canScroll_I;
        static Delegate GetCanScroll_IHandler ()
        {
            if (cb_canScroll_I == null)
                cb_canScroll_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_CanScroll_I);
            return cb_canScroll_I;
        }

        /// <summary>
        /// The int arrives as p0 and is passed unchanged to the C# overload CanScroll(int).
        /// </summary>
        static bool n_CanScroll_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CanScroll (p0);
        }

        static IntPtr id_canScroll_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='canScroll' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("canScroll", "(I)Z", "GetCanScroll_IHandler")]
        public virtual bool CanScroll (int p0)
        {
            if (id_canScroll_I == IntPtr.Zero)
                id_canScroll_I = JNIEnv.GetMethodID (class_ref, "canScroll", "(I)Z");
            // p0 is wrapped as a Java int argument. The cached id, not C# overload resolution,
            // fixes which Java overload runs.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_canScroll_I, new JValue (p0));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "canScroll", "(I)Z"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for getGestureListener callbacks. These return an object, so the result needs
        /// reference handling on the way back.
        /// </summary>
        static Delegate cb_getGestureListener;
        static Delegate GetGetGestureListenerHandler ()
        {
            if (cb_getGestureListener == null)
                cb_getGestureListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGestureListener);
            return cb_getGestureListener;
        }

        static IntPtr n_GetGestureListener (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle creates a local reference to the listener's Java object, which Java
            // receives as the return value. A null result becomes IntPtr.Zero, which is a Java
            // null.
            return JNIEnv.ToLocalJniHandle (__this.GetGestureListener ());
        }

        /// <summary>
        /// Id for the protected getGestureListener method. The return type in the descriptor is the
        /// nested OnGestureListener interface.
        /// </summary>
        static IntPtr id_getGestureListener;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='getGestureListener' and count(parameter)=0]"
        [Register ("getGestureListener", "()Landroid/view/GestureDetector$OnGestureListener;", "GetGetGestureListenerHandler")]
        protected virtual unsafe global::Android.Views.GestureDetector.IOnGestureListener GetGestureListener ()
        {
            if (id_getGestureListener == IntPtr.Zero)
                id_getGestureListener = JNIEnv.GetMethodID (class_ref, "getGestureListener", "()Landroid/view/GestureDetector$OnGestureListener;");
            // The returned local reference goes to GetObject with TransferLocalRef, which takes
            // ownership and gives back an interface wrapper. Both dispatch branches release the
            // reference this way.
            if (GetType () == ThresholdType)
                return Java.Lang.Object.GetObject<global::Android.Views.GestureDetector.IOnGestureListener> (JNIEnv.CallObjectMethod  (Handle, id_getGestureListener), JniHandleOwnership.TransferLocalRef);
            else
                return Java.Lang.Object.GetObject<global::Android.Views.GestureDetector.IOnGestureListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGestureListener", "()Landroid/view/GestureDetector$OnGestureListener;")), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for getScaleListener, mirroring the gesture listener callback.
        /// </summary>
        static Delegate cb_getScaleListener;
        static Delegate GetGetScaleListenerHandler ()
        {
            if (cb_getScaleListener == null)
                cb_getScaleListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScaleListener);
            return cb_getScaleListener;
        }

        static IntPtr n_GetScaleListener (IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Uses the same return path as n_GetGestureListener: a fresh local reference to the
            // listener, or a Java null.
            return JNIEnv.ToLocalJniHandle (__this.GetScaleListener ());
        }

        static IntPtr id_getScaleListener;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='getScaleListener' and count(parameter)=0]"
        [Register ("getScaleListener", "()Landroid/view/ScaleGestureDetector$OnScaleGestureListener;", "GetGetScaleListenerHandler")]
        protected virtual unsafe global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener GetScaleListener ()
        {
            if (id_getScaleListener == IntPtr.Zero)
                id_getScaleListener = JNIEnv.GetMethodID (class_ref, "getScaleListener", "()Landroid/view/ScaleGestureDetector$OnScaleGestureListener;");
            // Result handling matches GetGestureListener: ownership of the returned reference
            // moves into the wrapper.
            if (GetType () == ThresholdType)
                return Java.Lang.Object.GetObject<global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener> (JNIEnv.CallObjectMethod  (Handle, id_getScaleListener), JniHandleOwnership.TransferLocalRef);
            else
                return Java.Lang.Object.GetObject<global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScaleListener", "()Landroid/view/ScaleGestureDetector$OnScaleGestureListener;")), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for onDoubleTapPost, which takes three floats and returns a float. Hence the
        /// Func has five parameters and one result.
        /// </summary>
        static Delegate cb_onDoubleTapPost_FFF;
        static Delegate GetOnDoubleTapPost_FFFHandler ()
        {
            if (cb_onDoubleTapPost_FFF == null)
                cb_onDoubleTapPost_FFF = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, float, float, float>) n_OnDoubleTapPost_FFF);
            return cb_onDoubleTapPost_FFF;
        }

        /// <summary>
        /// The three floats are passed through in order as p0, p1 and p2, and the float result goes
        /// back to Java unchanged.
        /// </summary>
        static float n_OnDoubleTapPost_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.OnDoubleTapPost (p0, p1, p2);
        }

        /// <summary>
        /// Id for onDoubleTapPost with descriptor (FFF)F.
        /// </summary>
        static IntPtr id_onDoubleTapPost_FFF;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onDoubleTapPost' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
        [Register ("onDoubleTapPost", "(FFF)F", "GetOnDoubleTapPost_FFFHandler")]
        protected virtual float OnDoubleTapPost (float p0, float p1, float p2)
        {
            if (id_onDoubleTapPost_FFF == IntPtr.Zero)
                id_onDoubleTapPost_FFF = JNIEnv.GetMethodID (class_ref, "onDoubleTapPost", "(FFF)F");
            // Each float gets its own JValue in declaration order. The order must match the
            // descriptor, or Java receives the values shifted.
            if (GetType () == ThresholdType)
                return JNIEnv.CallFloatMethod (Handle, id_onDoubleTapPost_FFF, new JValue (p0), new JValue (p1), new JValue (p2));
            else
                return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDoubleTapPost", "(FFF)F"), new JValue (p0), new JValue (p1), new JValue (p2));
        }

        /// <summary>
        /// Delegate for onDown. Its MotionEvent parameter arrives from Java as a raw reference.
        /// </summary>
        static Delegate cb_onDown_Landroid_view_MotionEvent_;
        static Delegate GetOnDown_Landroid_view_MotionEvent_Handler ()
        {
            if (cb_onDown_Landroid_view_MotionEvent_ == null)
                cb_onDown_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnDown_Landroid_view_MotionEvent_);
            return cb_onDown_Landroid_view_MotionEvent_;
        }

        static bool n_OnDown_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The event reference belongs to the Java caller, so it is wrapped with DoNotTransfer
            // and the wrapper does not delete it.
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnDown (p0);
            return __ret;
        }

        /// <summary>
        /// Id for onDown, which takes an android.view.MotionEvent and returns a boolean.
        /// </summary>
        static IntPtr id_onDown_Landroid_view_MotionEvent_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onDown' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
        [Register ("onDown", "(Landroid/view/MotionEvent;)Z", "GetOnDown_Landroid_view_MotionEvent_Handler")]
        public virtual bool OnDown (global::Android.Views.MotionEvent p0)
        {
            if (id_onDown_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_onDown_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onDown", "(Landroid/view/MotionEvent;)Z");
            // The MotionEvent wrapper is passed as a JValue holding its Java reference, and the
            // boolean result comes straight from Java.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onDown_Landroid_view_MotionEvent_, new JValue (p0));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDown", "(Landroid/view/MotionEvent;)Z"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for onFling, which takes two MotionEvents and two floats and returns a boolean.
        /// </summary>
        static Delegate cb_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        static Delegate GetOnFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FFHandler ()
        {
            if (cb_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF == null)
                cb_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, float, float, bool>) n_OnFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF);
            return cb_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        }

        /// <summary>
        /// Both events are looked up as wrappers without taking ownership; the floats p2 and p3
        /// pass through unchanged.
        /// </summary>
        static bool n_OnFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            var p1 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnFling (p0, p1, p2, p3);
            return __ret;
        }

        /// <summary>
        /// Id for onFling. The descriptor lists the two MotionEvent parameters before the two
        /// floats.
        /// </summary>
        static IntPtr id_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onFling' and count(parameter)=4 and parameter[1][@type='android.view.MotionEvent'] and parameter[2][@type='android.view.MotionEvent'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
        [Register ("onFling", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z", "GetOnFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FFHandler")]
        public virtual bool OnFling (global::Android.Views.MotionEvent p0, global::Android.Views.MotionEvent p1, float p2, float p3)
        {
            if (id_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF == IntPtr.Zero)
                id_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF = JNIEnv.GetMethodID (class_ref, "onFling", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z");
            // Four JValues are built in parameter order to match the descriptor.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onFling_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onFling", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
        }

        /// <summary>
        /// Delegate for onScroll, which has the same parameter shape as onFling but is a separate
        /// Java method.
        /// </summary>
        static Delegate cb_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        static Delegate GetOnScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FFHandler ()
        {
            if (cb_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF == null)
                cb_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, float, float, bool>) n_OnScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF);
            return cb_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        }

        /// <summary>
        /// Mirrors the onFling callback: it wraps both events without ownership, then calls the
        /// virtual C# OnScroll.
        /// </summary>
        static bool n_OnScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            var p1 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnScroll (p0, p1, p2, p3);
            return __ret;
        }

        /// <summary>
        /// Id for onScroll. It shares the onFling descriptor but not the name, so the two ids
        /// differ.
        /// </summary>
        static IntPtr id_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onScroll' and count(parameter)=4 and parameter[1][@type='android.view.MotionEvent'] and parameter[2][@type='android.view.MotionEvent'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
        [Register ("onScroll", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z", "GetOnScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FFHandler")]
        public virtual bool OnScroll (global::Android.Views.MotionEvent p0, global::Android.Views.MotionEvent p1, float p2, float p3)
        {
            if (id_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF == IntPtr.Zero)
                id_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF = JNIEnv.GetMethodID (class_ref, "onScroll", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z");
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onScroll_Landroid_view_MotionEvent_Landroid_view_MotionEvent_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onScroll", "(Landroid/view/MotionEvent;Landroid/view/MotionEvent;FF)Z"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
        }

        /// <summary>
        /// Delegate for the onSingleTapConfirmed that takes a MotionEvent. It is distinct from the
        /// parameterless method of the single-tap listener interface further down.
        /// </summary>
        static Delegate cb_onSingleTapConfirmed_Landroid_view_MotionEvent_;
        static Delegate GetOnSingleTapConfirmed_Landroid_view_MotionEvent_Handler ()
        {
            if (cb_onSingleTapConfirmed_Landroid_view_MotionEvent_ == null)
                cb_onSingleTapConfirmed_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnSingleTapConfirmed_Landroid_view_MotionEvent_);
            return cb_onSingleTapConfirmed_Landroid_view_MotionEvent_;
        }

        /// <summary>
        /// Resolves the C# peer and the event wrapper, then calls the virtual OnSingleTapConfirmed.
        /// </summary>
        static bool n_OnSingleTapConfirmed_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnSingleTapConfirmed (p0);
            return __ret;
        }

        static IntPtr id_onSingleTapConfirmed_Landroid_view_MotionEvent_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onSingleTapConfirmed' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
        [Register ("onSingleTapConfirmed", "(Landroid/view/MotionEvent;)Z", "GetOnSingleTapConfirmed_Landroid_view_MotionEvent_Handler")]
        public virtual bool OnSingleTapConfirmed (global::Android.Views.MotionEvent p0)
        {
            if (id_onSingleTapConfirmed_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_onSingleTapConfirmed_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onSingleTapConfirmed", "(Landroid/view/MotionEvent;)Z");
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onSingleTapConfirmed_Landroid_view_MotionEvent_, new JValue (p0));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onSingleTapConfirmed", "(Landroid/view/MotionEvent;)Z"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for onSingleTapUp callbacks, built once by the connector below.
        /// </summary>
        static Delegate cb_onSingleTapUp_Landroid_view_MotionEvent_;
        static Delegate GetOnSingleTapUp_Landroid_view_MotionEvent_Handler ()
        {
            if (cb_onSingleTapUp_Landroid_view_MotionEvent_ == null)
                cb_onSingleTapUp_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnSingleTapUp_Landroid_view_MotionEvent_);
            return cb_onSingleTapUp_Landroid_view_MotionEvent_;
        }

        /// <summary>
        /// Wraps the borrowed event reference and returns the boolean from the virtual C#
        /// OnSingleTapUp.
        /// </summary>
        static bool n_OnSingleTapUp_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnSingleTapUp (p0);
            return __ret;
        }

        static IntPtr id_onSingleTapUp_Landroid_view_MotionEvent_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onSingleTapUp' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
        [Register ("onSingleTapUp", "(Landroid/view/MotionEvent;)Z", "GetOnSingleTapUp_Landroid_view_MotionEvent_Handler")]
        public virtual bool OnSingleTapUp (global::Android.Views.MotionEvent p0)
        {
            if (id_onSingleTapUp_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_onSingleTapUp_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onSingleTapUp", "(Landroid/view/MotionEvent;)Z");
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onSingleTapUp_Landroid_view_MotionEvent_, new JValue (p0));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onSingleTapUp", "(Landroid/view/MotionEvent;)Z"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for onUp, the last of the MotionEvent handlers bound here.
        /// </summary>
        static Delegate cb_onUp_Landroid_view_MotionEvent_;
        static Delegate GetOnUp_Landroid_view_MotionEvent_Handler ()
        {
            if (cb_onUp_Landroid_view_MotionEvent_ == null)
                cb_onUp_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnUp_Landroid_view_MotionEvent_);
            return cb_onUp_Landroid_view_MotionEvent_;
        }

        /// <summary>
        /// Follows the same pattern as onDown: borrowed references come in and a boolean goes out.
        /// </summary>
        static bool n_OnUp_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.OnUp (p0);
            return __ret;
        }

        static IntPtr id_onUp_Landroid_view_MotionEvent_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='onUp' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
        [Register ("onUp", "(Landroid/view/MotionEvent;)Z", "GetOnUp_Landroid_view_MotionEvent_Handler")]
        public virtual bool OnUp (global::Android.Views.MotionEvent p0)
        {
            if (id_onUp_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_onUp_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onUp", "(Landroid/view/MotionEvent;)Z");
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_onUp_Landroid_view_MotionEvent_, new JValue (p0));
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onUp", "(Landroid/view/MotionEvent;)Z"), new JValue (p0));
        }

        /// <summary>
        /// Delegate used when Java calls setDoubleTapListener on a subclass instance.
        /// </summary>
        static Delegate cb_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_;
        static Delegate GetSetDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_Handler ()
        {
            if (cb_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_ == null)
                cb_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_);
            return cb_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_;
        }

        static void n_SetDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java listener as the C# interface. If it has no C# peer, the invoker class
            // registered on the interface wraps it.
            var p0 = Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListener> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SetDoubleTapListener (p0);
        }

        /// <summary>
        /// Id for setDoubleTapListener. The $ in the descriptor names the nested
        /// OnImageViewTouchDoubleTapListener interface.
        /// </summary>
        static IntPtr id_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setDoubleTapListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouch.OnImageViewTouchDoubleTapListener']]"
        [Register ("setDoubleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener;)V", "GetSetDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_Handler")]
        public virtual void SetDoubleTapListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListener p0)
        {
            if (id_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_ == IntPtr.Zero)
                id_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_ = JNIEnv.GetMethodID (class_ref, "setDoubleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener;)V");
            // Passing null gives a Java null argument. The DoubleTap event's remove path relies on
            // this to detach its implementor.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setDoubleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchDoubleTapListener_, new JValue (p0));
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDoubleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener;)V"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for setScaleEnabled callbacks from Java.
        /// </summary>
        static Delegate cb_setScaleEnabled_Z;
        static Delegate GetSetScaleEnabled_ZHandler ()
        {
            if (cb_setScaleEnabled_Z == null)
                cb_setScaleEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScaleEnabled_Z);
            return cb_setScaleEnabled_Z;
        }

        static void n_SetScaleEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetScaleEnabled (p0);
        }

        static IntPtr id_setScaleEnabled_Z;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setScaleEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setScaleEnabled", "(Z)V", "GetSetScaleEnabled_ZHandler")]
        public virtual void SetScaleEnabled (bool p0)
        {
            // Calls the Java setter method rather than writing the mScaleEnabled field, so
            // whatever that Java method does runs too.
            if (id_setScaleEnabled_Z == IntPtr.Zero)
                id_setScaleEnabled_Z = JNIEnv.GetMethodID (class_ref, "setScaleEnabled", "(Z)V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setScaleEnabled_Z, new JValue (p0));
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScaleEnabled", "(Z)V"), new JValue (p0));
        }

        /// <summary>
        /// Delegate for setScrollEnabled callbacks from Java.
        /// </summary>
        static Delegate cb_setScrollEnabled_Z;
        static Delegate GetSetScrollEnabled_ZHandler ()
        {
            if (cb_setScrollEnabled_Z == null)
                cb_setScrollEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScrollEnabled_Z);
            return cb_setScrollEnabled_Z;
        }

        static void n_SetScrollEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetScrollEnabled (p0);
        }

        static IntPtr id_setScrollEnabled_Z;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setScrollEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setScrollEnabled", "(Z)V", "GetSetScrollEnabled_ZHandler")]
        public virtual void SetScrollEnabled (bool p0)
        {
            // Method-based counterpart of the MScrollEnabled field accessor: it calls Java's
            // setScrollEnabled instead of writing the field.
            if (id_setScrollEnabled_Z == IntPtr.Zero)
                id_setScrollEnabled_Z = JNIEnv.GetMethodID (class_ref, "setScrollEnabled", "(Z)V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setScrollEnabled_Z, new JValue (p0));
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScrollEnabled", "(Z)V"), new JValue (p0));
        }

        /// <summary>
        /// Delegate used when Java calls setSingleTapListener on a subclass instance.
        /// </summary>
        static Delegate cb_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_;
        static Delegate GetSetSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_Handler ()
        {
            if (cb_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_ == null)
                cb_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_);
            return cb_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_;
        }

        static void n_SetSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<ImageViewTouch> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java listener as the C# single-tap interface without taking ownership of
            // the reference.
            var p0 = Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListener> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SetSingleTapListener (p0);
        }

        static IntPtr id_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_;
        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/method[@name='setSingleTapListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouch.OnImageViewTouchSingleTapListener']]"
        [Register ("setSingleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener;)V", "GetSetSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_Handler")]
        public virtual void SetSingleTapListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListener p0)
        {
            // Id for setSingleTapListener, bound to the nested OnImageViewTouchSingleTapListener
            // interface.
            if (id_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_ == IntPtr.Zero)
                id_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_ = JNIEnv.GetMethodID (class_ref, "setSingleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener;)V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setSingleTapListener_Lit_norlarix_android_library_imagezoom_ImageViewTouch_OnImageViewTouchSingleTapListener_, new JValue (p0));
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSingleTapListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener;)V"), new JValue (p0));
        }

        /// <summary>
        /// Weak reference to the implementor currently installed for the DoubleTap event. Being
        /// weak, it does not by itself keep that implementor alive.
        /// </summary>
        WeakReference weak_implementor_SetDoubleTapListener;
        public event EventHandler DoubleTap {
            add {
                // EventHelper reuses the implementor still held by the weak reference. If there is
                // none, it creates one with the factory below, installs it through
                // SetDoubleTapListener, and then adds the handler to its Handler delegate. Several
                // C# handlers therefore share one Java listener.
                global::Java.Interop.EventHelper.AddEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListenerImplementor>(
                        ref weak_implementor_SetDoubleTapListener, 
                        __CreateIOnImageViewTouchDoubleTapListenerImplementor,
                        SetDoubleTapListener,
                        __h => __h.Handler += value);
            }
            remove {
                // Removal takes the handler off the implementor. Once __IsEmpty reports that no
                // handlers are left, the listener is cleared by calling SetDoubleTapListener with
                // null. For example, after adding A and B, removing A keeps the listener and
                // removing B clears it.
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListenerImplementor> (
                        ref weak_implementor_SetDoubleTapListener,
                        global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListenerImplementor.__IsEmpty,
                        __v => SetDoubleTapListener(null),
                        __h => __h.Handler -= value);
            }
        }

        /// <summary>
        /// Factory passed to EventHelper. It passes this view as the sender that every DoubleTap
        /// handler later receives.
        /// </summary>
        global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListenerImplementor __CreateIOnImageViewTouchDoubleTapListenerImplementor ()
        {
            return new global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListenerImplementor (this);
        }

        /// <summary>
        /// Weak reference to the installed single-tap implementor, with the same role as the
        /// double-tap one.
        /// </summary>
        WeakReference weak_implementor_SetSingleTapListener;
        public event EventHandler SingleTap {
            add {
                // Same add flow as DoubleTap, but through SetSingleTapListener. The first handler
                // creates and installs the implementor, and later ones reuse it while it is alive.
                global::Java.Interop.EventHelper.AddEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListenerImplementor>(
                        ref weak_implementor_SetSingleTapListener, 
                        __CreateIOnImageViewTouchSingleTapListenerImplementor,
                        SetSingleTapListener,
                        __h => __h.Handler += value);
            }
            remove {
                // Clears the Java listener with SetSingleTapListener(null) once the last handler
                // has been removed.
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListenerImplementor> (
                        ref weak_implementor_SetSingleTapListener,
                        global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListenerImplementor.__IsEmpty,
                        __v => SetSingleTapListener(null),
                        __h => __h.Handler -= value);
            }
        }

        /// <summary>
        /// Creates the single-tap implementor with this view as the sender.
        /// </summary>
        global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListenerImplementor __CreateIOnImageViewTouchSingleTapListenerImplementor ()
        {
            return new global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListenerImplementor (this);
        }

        // Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/interface[@name='ImageViewTouch.OnImageViewTouchDoubleTapListener']"
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener", "", "IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch/IOnImageViewTouchDoubleTapListenerInvoker")]
        public interface IOnImageViewTouchDoubleTapListener : IJavaObject {
            
            // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/interface[@name='ImageViewTouch.OnImageViewTouchDoubleTapListener']/method[@name='onDoubleTap' and count(parameter)=0]"
            [Register ("onDoubleTap", "()V", "GetOnDoubleTapHandler:IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch/IOnImageViewTouchDoubleTapListenerInvoker, ImageZoom.Android")]
            void OnDoubleTap ();
        }
        
        /// <summary>
        /// Wraps a Java object that implements the double-tap listener interface but has no C#
        /// peer, so C# code can call it through the interface.
        /// </summary>
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener", DoNotGenerateAcw=true)]
        internal class IOnImageViewTouchDoubleTapListenerInvoker : global::Java.Lang.Object, IOnImageViewTouchDoubleTapListener {

            /// <summary>
            /// Interface class resolved once by the type initializer; Validate checks incoming
            /// handles against it.
            /// </summary>
            static IntPtr java_class_ref = JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchDoubleTapListener");
            /// <summary>
            /// Per-instance global reference to the wrapped object's concrete Java class. It is
            /// used to look up method ids and is released in Dispose.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Returns the wrapper for the handle, existing or new, under the given ownership rule.
            /// </summary>
            public static IOnImageViewTouchDoubleTapListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnImageViewTouchDoubleTapListener> (handle, transfer);
            }

            static IntPtr Validate (IntPtr handle)
            {
                // Runs inside the base constructor call, before any wrapper state exists. A handle
                // of the wrong Java type is rejected with an InvalidCastException naming both
                // types.
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
                                JNIEnv.GetClassNameFromInstance (handle), "it.norlarix.android.library.imagezoom.ImageViewTouch.OnImageViewTouchDoubleTapListener"));
                return handle;
            }

            protected override void Dispose (bool disposing)
            {
                // The global class reference must be deleted explicitly. Clearing the field
                // afterwards makes a second Dispose skip the delete.
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                // Base disposal runs last, after the class reference has been released.
                base.Dispose (disposing);
            }

            /// <summary>
            /// Uses the concrete class of the wrapped object, not the interface class.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (IOnImageViewTouchDoubleTapListenerInvoker); }
            }

            public IOnImageViewTouchDoubleTapListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                // GetObjectClass returns a local reference. It is promoted to a global one so it
                // outlives this call, and then the local one is deleted.
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Delegate behind the GetOnDoubleTapHandler connector named in the interface's
            /// Register attribute, used when a C# class implements the interface and Java calls it.
            /// </summary>
            static Delegate cb_onDoubleTap;
            static Delegate GetOnDoubleTapHandler ()
            {
                if (cb_onDoubleTap == null)
                    cb_onDoubleTap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDoubleTap);
                return cb_onDoubleTap;
            }

            /// <summary>
            /// Finds the C# object implementing the interface for the Java this and calls its
            /// OnDoubleTap.
            /// </summary>
            static void n_OnDoubleTap (IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchDoubleTapListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnDoubleTap ();
            }

            /// <summary>
            /// An instance field, not static, because each invoker may wrap a different concrete
            /// class and method ids are resolved against that class.
            /// </summary>
            IntPtr id_onDoubleTap;
            public void OnDoubleTap ()
            {
                // Looks up onDoubleTap on the concrete class once per invoker, then calls it
                // virtually on the wrapped object.
                if (id_onDoubleTap == IntPtr.Zero)
                    id_onDoubleTap = JNIEnv.GetMethodID (class_ref, "onDoubleTap", "()V");
                JNIEnv.CallVoidMethod  (Handle, id_onDoubleTap);
            }

        }
        /// <summary>
        /// C# listener object with its own Java class name. The DoubleTap event installs it through
        /// SetDoubleTapListener so that Java double taps raise C# handlers.
        /// </summary>
        [global::Android.Runtime.Register ("mono/it/norlarix/android/library/imagezoom/ImageViewTouch_OnImageViewTouchDoubleTapListenerImplementor")]
        internal sealed class IOnImageViewTouchDoubleTapListenerImplementor : global::Java.Lang.Object, IOnImageViewTouchDoubleTapListener {
            /// <summary>
            /// Object handed to handlers as the sender; the event factory sets it to the owning
            /// view.
            /// </summary>
            object sender;

            /// <summary>
            /// Creates the Java side with the no-argument constructor and binds it in the base
            /// constructor call.
            /// </summary>
            public IOnImageViewTouchDoubleTapListenerImplementor (object sender)
                : base (
                    global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/it/norlarix/android/library/imagezoom/ImageViewTouch_OnImageViewTouchDoubleTapListenerImplementor", "()V"),
                    JniHandleOwnership.TransferLocalRef)
            {
                // Finishes Java construction before storing the sender, so the sender is null
                // until this line completes.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
                this.sender = sender;
            }

#pragma warning disable 0169
            /// <summary>
            /// Multicast delegate holding all DoubleTap subscribers; EventHelper adds and removes
            /// handlers on it.
            /// </summary>
            public EventHandler Handler;

            public void OnDoubleTap ()
            {
                // Reads the delegate once, so a handler removed between the check and the call
                // cannot cause a call through null. Each tap gets a fresh EventArgs.
                var __h = Handler;
                if (__h != null)
                    __h (sender, new EventArgs ());
            }

            /// <summary>
            /// The event's remove path uses this to decide when the Java listener can be cleared:
            /// it is true once every handler is gone.
            /// </summary>
            internal static bool __IsEmpty (IOnImageViewTouchDoubleTapListenerImplementor value)
            {
                return value.Handler == null;
            }
#pragma warning restore 0169
        }
        
        // Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/interface[@name='ImageViewTouch.OnImageViewTouchSingleTapListener']"
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener", "", "IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch/IOnImageViewTouchSingleTapListenerInvoker")]
        public interface IOnImageViewTouchSingleTapListener : IJavaObject {
            
            // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch']/interface[@name='ImageViewTouch.OnImageViewTouchSingleTapListener']/method[@name='onSingleTapConfirmed' and count(parameter)=0]"
            [Register ("onSingleTapConfirmed", "()V", "GetOnSingleTapConfirmedHandler:IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch/IOnImageViewTouchSingleTapListenerInvoker, ImageZoom.Android")]
            void OnSingleTapConfirmed ();
        }
        
        /// <summary>
        /// Invoker for Java objects that implement the single-tap listener interface, built the
        /// same way as the double-tap invoker.
        /// </summary>
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener", DoNotGenerateAcw=true)]
        internal class IOnImageViewTouchSingleTapListenerInvoker : global::Java.Lang.Object, IOnImageViewTouchSingleTapListener {

            /// <summary>
            /// Interface class handle, used only by Validate.
            /// </summary>
            static IntPtr java_class_ref = JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouch$OnImageViewTouchSingleTapListener");
            IntPtr class_ref;

            public static IOnImageViewTouchSingleTapListener GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IOnImageViewTouchSingleTapListener> (handle, transfer);
            }

            /// <summary>
            /// Rejects a handle whose Java object does not implement the single-tap interface,
            /// before the base constructor stores it.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
                                JNIEnv.GetClassNameFromInstance (handle), "it.norlarix.android.library.imagezoom.ImageViewTouch.OnImageViewTouchSingleTapListener"));
                return handle;
            }

            /// <summary>
            /// Releases the global class reference once and zeroes it, so repeated disposal does
            /// not delete it twice.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (IOnImageViewTouchSingleTapListenerInvoker); }
            }

            public IOnImageViewTouchSingleTapListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                // Caches the concrete Java class as a global reference for later method lookups,
                // and deletes the temporary local reference.
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Connector target for the single-tap interface's onSingleTapConfirmed, as named in
            /// its Register attribute.
            /// </summary>
            static Delegate cb_onSingleTapConfirmed;
            static Delegate GetOnSingleTapConfirmedHandler ()
            {
                if (cb_onSingleTapConfirmed == null)
                    cb_onSingleTapConfirmed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnSingleTapConfirmed);
                return cb_onSingleTapConfirmed;
            }

            /// <summary>
            /// Calls the parameterless OnSingleTapConfirmed on the C# implementor found for the
            /// Java this.
            /// </summary>
            static void n_OnSingleTapConfirmed (IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch.IOnImageViewTouchSingleTapListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnSingleTapConfirmed ();
            }

            /// <summary>
            /// Per-instance method id, resolved against this invoker's concrete class.
            /// </summary>
            IntPtr id_onSingleTapConfirmed;
            public void OnSingleTapConfirmed ()
            {
                if (id_onSingleTapConfirmed == IntPtr.Zero)
                    id_onSingleTapConfirmed = JNIEnv.GetMethodID (class_ref, "onSingleTapConfirmed", "()V");
                JNIEnv.CallVoidMethod  (Handle, id_onSingleTapConfirmed);
            }

        }
        /// <summary>
        /// C# listener with its own Java class, installed by the SingleTap event.
        /// </summary>
        [global::Android.Runtime.Register ("mono/it/norlarix/android/library/imagezoom/ImageViewTouch_OnImageViewTouchSingleTapListenerImplementor")]
        internal sealed class IOnImageViewTouchSingleTapListenerImplementor : global::Java.Lang.Object, IOnImageViewTouchSingleTapListener {
            object sender;

            /// <summary>
            /// Uses the same construction order as the double-tap implementor: allocate, bind, run
            /// the Java no-argument constructor, then keep the sender.
            /// </summary>
            public IOnImageViewTouchSingleTapListenerImplementor (object sender)
                : base (
                    global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/it/norlarix/android/library/imagezoom/ImageViewTouch_OnImageViewTouchSingleTapListenerImplementor", "()V"),
                    JniHandleOwnership.TransferLocalRef)
            {
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
                this.sender = sender;
            }

#pragma warning disable 0169
            /// <summary>
            /// Multicast delegate holding the SingleTap subscribers.
            /// </summary>
            public EventHandler Handler;

            public void OnSingleTapConfirmed ()
            {
                // The local copy guards against concurrent removal; handlers are raised with the
                // view as sender and empty EventArgs.
                var __h = Handler;
                if (__h != null)
                    __h (sender, new EventArgs ());
            }

            /// <summary>
            /// True when no SingleTap handlers remain, which leads the remove path to call
            /// SetSingleTapListener(null).
            /// </summary>
            internal static bool __IsEmpty (IOnImageViewTouchSingleTapListenerImplementor value)
            {
                return value.Handler == null;
            }
#pragma warning restore 0169
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch.GestureListener']"
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$GestureListener", DoNotGenerateAcw=true)]
        public class GestureListener : global::Android.Views.GestureDetector.SimpleOnGestureListener {
            /// <summary>
            /// Java class targeted by the nonvirtual branch for subclasses of this nested listener.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (GestureListener); }
            }

            /// <summary>
            /// Cache slot separate from the outer class's; new hides the inherited slot so each
            /// nested type resolves its own Java class.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    // The $ in the JNI name selects the nested Java class GestureListener inside
                    // ImageViewTouch.
                    return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouch$GestureListener", ref java_class_handle);
                }
            }

            /// <summary>
            /// Wraps an existing Java listener under the given ownership rule.
            /// </summary>
            protected GestureListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Constructor id for the form that takes the enclosing ImageViewTouch.
            /// </summary>
            static IntPtr id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_;
            // Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch.GestureListener']/constructor[@name='ImageViewTouch.GestureListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouch']]"
            [Register (".ctor", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch;)V", "")]
            public unsafe GestureListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A peer that is already bound is left alone.
                if (Handle != IntPtr.Zero)
                    return;

                if (GetType () != typeof (GestureListener)) {
                    // For a subclass, the descriptor is built from the JNI name of the runtime
                    // type's enclosing type. When that type is ImageViewTouch, the string becomes
                    // (Lit/norlarix/android/library/imagezoom/ImageViewTouch;)V, the same as on
                    // the cached-id path.
                    SetHandle (
                            global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
                            JniHandleOwnership.TransferLocalRef);
                    // The same descriptor is rebuilt for the finish call so both halves agree.
                    JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
                    return;
                }

                // On the exact-type path, the constructor taking the outer view is cached on first
                // use.
                if (id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_ == IntPtr.Zero)
                    id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch;)V");
                // __self, the ImageViewTouch instance, is passed as the single constructor
                // argument; allocation and binding happen before the constructor runs.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_, new JValue (__self)),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_, new JValue (__self));
            }

        }

        // Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch.ScaleListener']"
        [global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouch$ScaleListener", DoNotGenerateAcw=true)]
        public class ScaleListener : global::Android.Views.ScaleGestureDetector.SimpleOnScaleGestureListener {

            /// <summary>
            /// Field id for the ScaleListener's boolean mScaled, resolved against the nested
            /// class's own class_ref.
            /// </summary>
            static IntPtr mScaled_jfieldId;
            // Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch.ScaleListener']/field[@name='mScaled']"
            [Register ("mScaled")]
            protected bool MScaled {
                get {
                    if (mScaled_jfieldId == IntPtr.Zero)
                        mScaled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaled", "Z");
                    // Reads the raw Java boolean on this listener's handle; no Java method runs.
                    return JNIEnv.GetBooleanField (Handle, mScaled_jfieldId);
                }
                set {
                    if (mScaled_jfieldId == IntPtr.Zero)
                        mScaled_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaled", "Z");
                    // Writes the boolean straight into the Java field of this listener instance.
                    JNIEnv.SetField (Handle, mScaled_jfieldId, value);
                }
            }

            /// <summary>
            /// ThresholdClass and ThresholdType make subclasses of ScaleListener call its Java
            /// methods nonvirtually, as in the outer class.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (ScaleListener); }
            }

            /// <summary>
            /// Class cache slot for ScaleListener, independent of GestureListener's slot and the
            /// outer class's slot.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    // JNI name of the nested ScaleListener class.
                    return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouch$ScaleListener", ref java_class_handle);
                }
            }

            /// <summary>
            /// Wraps an existing Java ScaleListener without creating a new one.
            /// </summary>
            protected ScaleListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// Cached id for the constructor that takes the enclosing ImageViewTouch. It is
            /// separate from GestureListener's field of the same name because each nested class has
            /// its own statics.
            /// </summary>
            static IntPtr id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_;
            // Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouch.ScaleListener']/constructor[@name='ImageViewTouch.ScaleListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouch']]"
            [Register (".ctor", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch;)V", "")]
            public unsafe ScaleListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouch __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // An existing peer stops construction here.
                if (Handle != IntPtr.Zero)
                    return;

                // The subclass path builds the descriptor from the enclosing type of the runtime
                // type, as GestureListener does.
                if (GetType () != typeof (ScaleListener)) {
                    SetHandle (
                            global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
                    return;
                }

                // The exact-type path uses the cached constructor id.
                if (id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_ == IntPtr.Zero)
                    id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lit/norlarix/android/library/imagezoom/ImageViewTouch;)V");
                // Allocation and binding come before the Java constructor, so callbacks made
                // during construction find this peer.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_, new JValue (__self)),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lit_norlarix_android_library_imagezoom_ImageViewTouch_, new JValue (__self));
            }

        }
    }
}
