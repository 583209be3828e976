/*
 * Gives C# access to a Java image view class that extends Android's ImageView, going through JNI.
 * Each property and method looks up a Java method or field ID the first time it is used, keeps it
 * in a static, and then calls the Java object behind Handle. Calls from Java run the other way.
 * For a C# subclass that overrides a member, the runtime uses the matching Get...Handler to
 * register an n_ callback. That callback finds the managed wrapper and calls the virtual member,
 * so the C# override runs. The nested listener interfaces and implementor classes turn Java
 * listener callbacks into .NET EventHandler calls.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using IT.Norlarix.Android.Library.Imagezoom.Utils;

namespace IT.Norlarix.Android.Library.Imagezoom
{
	[global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouchBase", DoNotGenerateAcw=true)]
	public abstract partial class ImageViewTouchBase : global::Android.Widget.ImageView, global::IT.Norlarix.Android.Library.Imagezoom.Utils.IDisposable
	{
		/// <summary>
		/// Holds the class reference that JNIEnv.FindClass stores through the ref argument. While
		/// it is IntPtr.Zero the class has not been resolved yet. Once set, later reads of
		/// class_ref reuse it instead of searching for the class again.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method and field ID in this class is looked up against this class reference. The
		/// JNI name here is the same slash-separated name as in the Register attribute on the type,
		/// so the two strings must stay in step if either is changed.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouchBase", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that the nonvirtual branch of each member targets. Because it returns
		/// class_ref, a nonvirtual call always runs the body that this Java class defines, never an
		/// override declared further down the Java hierarchy.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares GetType() with this type to pick its call path. An exact match
		/// makes a normal virtual JNI call. Any other runtime type, such as a C# subclass, takes
		/// the nonvirtual path on ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ImageViewTouchBase); }
		}

		/// <summary>
		/// The JNI descriptor "()F" means no arguments and a float result, so the call goes through
		/// the float variants of the JNIEnv call methods. Changing the descriptor without changing
		/// the call variant would read the wrong return type.
		/// </summary>
		public virtual float BaseScale {
			[Register ("getBaseScale", "()F", "GetGetBaseScaleHandler")]
			get {
				// The ID comes from class_ref, not from the runtime class. It can therefore be
				// cached in one static and shared by every instance and subclass.
				if (id_getBaseScale == IntPtr.Zero)
					id_getBaseScale = JNIEnv.GetMethodID (class_ref, "getBaseScale", "()F");
				// Why two paths: when a C# subclass overrides BaseScale, its Java peer routes
				// getBaseScale back into managed code through n_GetBaseScale. If base.BaseScale
				// then made a virtual JNI call, it would land in the override again and recurse
				// without end. The nonvirtual call on ThresholdClass runs this class's Java body
				// directly. That branch looks up its method ID on every call rather than using the
				// cached one.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getBaseScale);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBaseScale", "()F"));
			}
		}

		/// <summary>
		/// "()Z" is a method with no arguments that returns a JNI boolean, which is why
		/// CallBooleanMethod and CallNonvirtualBooleanMethod are used.
		/// </summary>
		public virtual bool BitmapChanged {
			[Register ("getBitmapChanged", "()Z", "GetGetBitmapChangedHandler")]
			get {
				if (id_getBitmapChanged == IntPtr.Zero)
					id_getBitmapChanged = JNIEnv.GetMethodID (class_ref, "getBitmapChanged", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_getBitmapChanged);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBitmapChanged", "()Z"));
			}
		}

		/// <summary>
		/// The descriptor "()Landroid/graphics/RectF;" returns an object. CallObjectMethod hands
		/// back a local reference, and GetObject with TransferLocalRef takes ownership of it and
		/// releases it. That is why this getter, unlike the field setters, does not call
		/// DeleteLocalRef itself.
		/// </summary>
		public virtual global::Android.Graphics.RectF BitmapRect {
			[Register ("getBitmapRect", "()Landroid/graphics/RectF;", "GetGetBitmapRectHandler")]
			get {
				if (id_getBitmapRect == IntPtr.Zero)
					id_getBitmapRect = JNIEnv.GetMethodID (class_ref, "getBitmapRect", "()Landroid/graphics/RectF;");
				// Both branches wrap the returned handle the same way. Only the way the Java
				// method is dispatched differs between them.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (JNIEnv.CallObjectMethod  (Handle, id_getBitmapRect), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBitmapRect", "()Landroid/graphics/RectF;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Protected, so only subclasses read it. It follows the same object-returning pattern as
		/// BitmapRect, with a PointF wrapper around the Java reference.
		/// </summary>
		protected virtual global::Android.Graphics.PointF Center {
			[Register ("getCenter", "()Landroid/graphics/PointF;", "GetGetCenterHandler")]
			get {
				if (id_getCenter == IntPtr.Zero)
					id_getCenter = JNIEnv.GetMethodID (class_ref, "getCenter", "()Landroid/graphics/PointF;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (JNIEnv.CallObjectMethod  (Handle, id_getCenter), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCenter", "()Landroid/graphics/PointF;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Unlike the properties above, this binds a Java instance field, not a method. Reads and
		/// writes touch the field directly through GetObjectField and SetField, so no Java method
		/// body runs and no Java-side checks apply.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mBitmapRectTmp")]
		protected global::Android.Graphics.RectF MBitmapRectTmp {
			get {
				// The getter and the setter share one static field ID, so whichever runs first
				// does the lookup. The type descriptor must be identical in both places.
				if (mBitmapRectTmp_jfieldId == IntPtr.Zero)
					mBitmapRectTmp_jfieldId = JNIEnv.GetFieldID (class_ref, "mBitmapRectTmp", "Landroid/graphics/RectF;");
				// GetObjectField yields a local reference that the next line hands over to the
				// wrapper with TransferLocalRef.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mBitmapRectTmp_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					// The setter's order matters. It turns the wrapper into a new local reference,
					// stores that in the Java field, then deletes the local reference. The field
					// keeps its own reference to the Java object, so only the temporary local
					// reference is released.
					set {
				if (mBitmapRectTmp_jfieldId == IntPtr.Zero)
					mBitmapRectTmp_jfieldId = JNIEnv.GetFieldID (class_ref, "mBitmapRectTmp", "Landroid/graphics/RectF;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mBitmapRectTmp_jfieldId, native_value);
				// Without this deletion each assignment would leave a local reference open in the
				// current JNI frame until the frame returns. A loop of many sets could then run
				// out of local reference slots.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A field holding an android.graphics.PointF. The get-wrap and set-store-delete steps are
		/// the same as for MBitmapRectTmp.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mCenter")]
		protected global::Android.Graphics.PointF MCenter {
			get {
				if (mCenter_jfieldId == IntPtr.Zero)
					mCenter_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter", "Landroid/graphics/PointF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mCenter_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mCenter_jfieldId == IntPtr.Zero)
					mCenter_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter", "Landroid/graphics/PointF;");
				// Creates the temporary local reference that SetField needs. It is released two
				// lines later, after the field has taken its own reference.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mCenter_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The RectF-typed field read and written under the name "mCenterRect". It is separate from
		/// the mCenter PointF field, and setting one leaves the other unchanged.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mCenterRect")]
		protected global::Android.Graphics.RectF MCenterRect {
			get {
				if (mCenterRect_jfieldId == IntPtr.Zero)
					mCenterRect_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenterRect", "Landroid/graphics/RectF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mCenterRect_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mCenterRect_jfieldId == IntPtr.Zero)
					mCenterRect_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenterRect", "Landroid/graphics/RectF;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mCenterRect_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A primitive int field, descriptor "I". Primitives travel by value through GetIntField
		/// and SetField, so the setter has no local reference to create or delete.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mDefaultAnimationDuration")]
		protected int MDefaultAnimationDuration {
			get {
				if (mDefaultAnimationDuration_jfieldId == IntPtr.Zero)
					mDefaultAnimationDuration_jfieldId = JNIEnv.GetFieldID (class_ref, "mDefaultAnimationDuration", "I");
				// Returns the int stored in the Java field at the time of the call. Nothing is
				// cached on the C# side, so each read crosses JNI again.
				return JNIEnv.GetIntField (Handle, mDefaultAnimationDuration_jfieldId);
			}
					set {
				if (mDefaultAnimationDuration_jfieldId == IntPtr.Zero)
					mDefaultAnimationDuration_jfieldId = JNIEnv.GetFieldID (class_ref, "mDefaultAnimationDuration", "I");
				JNIEnv.SetField (Handle, mDefaultAnimationDuration_jfieldId, value);
			}
		}

		/// <summary>
		/// Reads the Java field itself. The public DisplayMatrix property further down calls the
		/// Java method getDisplayMatrix instead, so code that needs whatever that method does
		/// should use DisplayMatrix, not this field.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mDisplayMatrix")]
		protected global::Android.Graphics.Matrix MDisplayMatrix {
			get {
				if (mDisplayMatrix_jfieldId == IntPtr.Zero)
					mDisplayMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mDisplayMatrix", "Landroid/graphics/Matrix;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDisplayMatrix_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mDisplayMatrix_jfieldId == IntPtr.Zero)
					mDisplayMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mDisplayMatrix", "Landroid/graphics/Matrix;");
				// Storing a Matrix wrapper puts its Java object into the field. The C# wrapper and
				// the Java field then refer to the same Java Matrix.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mDisplayMatrix_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The field's descriptor is the Java interface type "Ljava/lang/Runnable;". That is why
		/// the getter asks GetObject for IRunnable rather than for a concrete class.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mLayoutRunnable")]
		protected Java.Lang.IRunnable MLayoutRunnable {
			get {
				if (mLayoutRunnable_jfieldId == IntPtr.Zero)
					mLayoutRunnable_jfieldId = JNIEnv.GetFieldID (class_ref, "mLayoutRunnable", "Ljava/lang/Runnable;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mLayoutRunnable_jfieldId);
				// GetObject returns a wrapper that implements IRunnable for whatever Java object
				// is stored, taking ownership of the local reference as the other getters do.
				return Java.Lang.Object.GetObject<Java.Lang.IRunnable> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mLayoutRunnable_jfieldId == IntPtr.Zero)
					mLayoutRunnable_jfieldId = JNIEnv.GetFieldID (class_ref, "mLayoutRunnable", "Ljava/lang/Runnable;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mLayoutRunnable_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A Java float array field, descriptor "[F" (a one-dimensional array of JNI floats). The
		/// property exposes it as IList&lt;float&gt; instead of a Java object wrapper.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMatrixValues")]
		#pragma warning disable 3009
		protected IList<float> MMatrixValues {
			get {
				if (mMatrixValues_jfieldId == IntPtr.Zero)
					mMatrixValues_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatrixValues", "[F");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatrixValues_jfieldId);
				// JavaArray<float>.FromJniHandle builds the IList<float> view from the array
				// handle. TransferLocalRef lets it release the local reference that GetObjectField
				// produced.
				return JavaArray<float>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mMatrixValues_jfieldId == IntPtr.Zero)
					mMatrixValues_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatrixValues", "[F");
				// The list is turned into a Java float[] handle. After SetField stores it,
				// DeleteLocalRef on the next lines releases only the temporary local reference.
				IntPtr native_value = JavaArray<float>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mMatrixValues_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// An int field read and written with the "I" descriptor, with no reference handling, the
		/// same as MDefaultAnimationDuration.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMaxFlingVelocity")]
		protected int MMaxFlingVelocity {
			get {
				if (mMaxFlingVelocity_jfieldId == IntPtr.Zero)
					mMaxFlingVelocity_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxFlingVelocity", "I");
				return JNIEnv.GetIntField (Handle, mMaxFlingVelocity_jfieldId);
			}
					set {
				if (mMaxFlingVelocity_jfieldId == IntPtr.Zero)
					mMaxFlingVelocity_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxFlingVelocity", "I");
				JNIEnv.SetField (Handle, mMaxFlingVelocity_jfieldId, value);
			}
		}

		/// <summary>
		/// A float field, descriptor "F". GetFloatField and the float overload of SetField move the
		/// value without any conversion.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMaxZoom")]
		protected float MMaxZoom {
			get {
				if (mMaxZoom_jfieldId == IntPtr.Zero)
					mMaxZoom_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxZoom", "F");
				return JNIEnv.GetFloatField (Handle, mMaxZoom_jfieldId);
			}
					set {
				if (mMaxZoom_jfieldId == IntPtr.Zero)
					mMaxZoom_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxZoom", "F");
				JNIEnv.SetField (Handle, mMaxZoom_jfieldId, value);
			}
		}

		/// <summary>
		/// A boolean field, descriptor "Z". It is a separate Java field from mMaxZoom, so writing
		/// one through these properties leaves the other as it was.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMaxZoomDefined")]
		protected bool MMaxZoomDefined {
			get {
				if (mMaxZoomDefined_jfieldId == IntPtr.Zero)
					mMaxZoomDefined_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxZoomDefined", "Z");
				return JNIEnv.GetBooleanField (Handle, mMaxZoomDefined_jfieldId);
			}
					set {
				if (mMaxZoomDefined_jfieldId == IntPtr.Zero)
					mMaxZoomDefined_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxZoomDefined", "Z");
				JNIEnv.SetField (Handle, mMaxZoomDefined_jfieldId, value);
			}
		}

		/// <summary>
		/// An int field with the same mechanics as MMaxFlingVelocity. The two fields are
		/// independent, and nothing here checks how one value relates to the other.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMinFlingVelocity")]
		protected int MMinFlingVelocity {
			get {
				if (mMinFlingVelocity_jfieldId == IntPtr.Zero)
					mMinFlingVelocity_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinFlingVelocity", "I");
				return JNIEnv.GetIntField (Handle, mMinFlingVelocity_jfieldId);
			}
					set {
				if (mMinFlingVelocity_jfieldId == IntPtr.Zero)
					mMinFlingVelocity_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinFlingVelocity", "I");
				JNIEnv.SetField (Handle, mMinFlingVelocity_jfieldId, value);
			}
		}

		/// <summary>
		/// The float field paired by name with MMinZoomDefined. As with the max pair, each property
		/// writes only its own field.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMinZoom")]
		protected float MMinZoom {
			get {
				if (mMinZoom_jfieldId == IntPtr.Zero)
					mMinZoom_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinZoom", "F");
				return JNIEnv.GetFloatField (Handle, mMinZoom_jfieldId);
			}
					set {
				if (mMinZoom_jfieldId == IntPtr.Zero)
					mMinZoom_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinZoom", "F");
				JNIEnv.SetField (Handle, mMinZoom_jfieldId, value);
			}
		}

		/// <summary>
		/// A boolean field, descriptor "Z", read and written directly with no call into Java code.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mMinZoomDefined")]
		protected bool MMinZoomDefined {
			get {
				if (mMinZoomDefined_jfieldId == IntPtr.Zero)
					mMinZoomDefined_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinZoomDefined", "Z");
				return JNIEnv.GetBooleanField (Handle, mMinZoomDefined_jfieldId);
			}
					set {
				if (mMinZoomDefined_jfieldId == IntPtr.Zero)
					mMinZoomDefined_jfieldId = JNIEnv.GetFieldID (class_ref, "mMinZoomDefined", "Z");
				JNIEnv.SetField (Handle, mMinZoomDefined_jfieldId, value);
			}
		}

		/// <summary>
		/// A second Matrix-typed field next to mDisplayMatrix and mSuppMatrix. Each has its own
		/// static field ID, so a typo in one descriptor affects only that property.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mNextMatrix")]
		protected global::Android.Graphics.Matrix MNextMatrix {
			get {
				if (mNextMatrix_jfieldId == IntPtr.Zero)
					mNextMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mNextMatrix", "Landroid/graphics/Matrix;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mNextMatrix_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mNextMatrix_jfieldId == IntPtr.Zero)
					mNextMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mNextMatrix", "Landroid/graphics/Matrix;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mNextMatrix_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The descriptor "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;"
		/// names DisplayType nested inside ImageViewTouchBase. JNI writes a nested class as
		/// Outer$Inner, so the C# side maps it to the nested type ImageViewTouchBase.DisplayType.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mScaleType")]
		protected global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType MScaleType {
			get {
				if (mScaleType_jfieldId == IntPtr.Zero)
					mScaleType_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleType", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mScaleType_jfieldId);
				return global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mScaleType_jfieldId == IntPtr.Zero)
					mScaleType_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleType", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
				// The DisplayType wrapper becomes a local reference for SetField, then is
				// released. This is the same sequence as the other object-typed fields.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mScaleType_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A boolean field, descriptor "Z". Reading it through this property does not clear or
		/// change it.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mScaleTypeChanged")]
		protected bool MScaleTypeChanged {
			get {
				if (mScaleTypeChanged_jfieldId == IntPtr.Zero)
					mScaleTypeChanged_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleTypeChanged", "Z");
				return JNIEnv.GetBooleanField (Handle, mScaleTypeChanged_jfieldId);
			}
					set {
				if (mScaleTypeChanged_jfieldId == IntPtr.Zero)
					mScaleTypeChanged_jfieldId = JNIEnv.GetFieldID (class_ref, "mScaleTypeChanged", "Z");
				JNIEnv.SetField (Handle, mScaleTypeChanged_jfieldId, value);
			}
		}

		/// <summary>
		/// A PointF field, handled with the same get-wrap and set-store-delete steps as mCenter.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mScrollPoint")]
		protected global::Android.Graphics.PointF MScrollPoint {
			get {
				if (mScrollPoint_jfieldId == IntPtr.Zero)
					mScrollPoint_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollPoint", "Landroid/graphics/PointF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mScrollPoint_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mScrollPoint_jfieldId == IntPtr.Zero)
					mScrollPoint_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollPoint", "Landroid/graphics/PointF;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mScrollPoint_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Another Matrix field. The getter returns a wrapper around the Java object currently in
		/// the field, so the result reflects the value at the time of the read.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mSuppMatrix")]
		protected global::Android.Graphics.Matrix MSuppMatrix {
			get {
				if (mSuppMatrix_jfieldId == IntPtr.Zero)
					mSuppMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mSuppMatrix", "Landroid/graphics/Matrix;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mSuppMatrix_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mSuppMatrix_jfieldId == IntPtr.Zero)
					mSuppMatrix_jfieldId = JNIEnv.GetFieldID (class_ref, "mSuppMatrix", "Landroid/graphics/Matrix;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mSuppMatrix_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A boolean field read with GetBooleanField. The setter only stores the new value, with no
		/// callback into Java.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mUserScaled")]
		protected bool MUserScaled {
			get {
				if (mUserScaled_jfieldId == IntPtr.Zero)
					mUserScaled_jfieldId = JNIEnv.GetFieldID (class_ref, "mUserScaled", "Z");
				return JNIEnv.GetBooleanField (Handle, mUserScaled_jfieldId);
			}
					set {
				if (mUserScaled_jfieldId == IntPtr.Zero)
					mUserScaled_jfieldId = JNIEnv.GetFieldID (class_ref, "mUserScaled", "Z");
				JNIEnv.SetField (Handle, mUserScaled_jfieldId, value);
			}
		}

		/// <summary>
		/// A RectF field. It and mViewPortOld below are separate fields with separate IDs, and
		/// assigning one does not copy into the other.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mViewPort")]
		protected global::Android.Graphics.RectF MViewPort {
			get {
				if (mViewPort_jfieldId == IntPtr.Zero)
					mViewPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mViewPort", "Landroid/graphics/RectF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mViewPort_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mViewPort_jfieldId == IntPtr.Zero)
					mViewPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mViewPort", "Landroid/graphics/RectF;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mViewPort_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The second RectF field of the pair. Reads and writes go straight to the Java field with
		/// no Java method running.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("mViewPortOld")]
		protected global::Android.Graphics.RectF MViewPortOld {
			get {
				if (mViewPortOld_jfieldId == IntPtr.Zero)
					mViewPortOld_jfieldId = JNIEnv.GetFieldID (class_ref, "mViewPortOld", "Landroid/graphics/RectF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mViewPortOld_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mViewPortOld_jfieldId == IntPtr.Zero)
					mViewPortOld_jfieldId = JNIEnv.GetFieldID (class_ref, "mViewPortOld", "Landroid/graphics/RectF;");
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mViewPortOld_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

#pragma warning disable 169
		/// <summary>
		/// The Register attribute on BaseScale names this method as its connector. When a C#
		/// subclass overrides BaseScale, the runtime calls it while registering that subclass's
		/// native methods. The delegate is built once and kept in a static field, so it stays
		/// reachable for as long as native code may call it. Func&lt;IntPtr, IntPtr, float&gt;
		/// matches the JNI environment, the Java this, and the float result.
		/// </summary>
		static Delegate GetGetBaseScaleHandler ()
		{
			if (cb_getBaseScale == null)
				cb_getBaseScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetBaseScale);
			return cb_getBaseScale;
		}

		/// <summary>
		/// Entry point when Java calls getBaseScale on a Java peer of a C# subclass. DoNotTransfer
		/// is used because native__this belongs to the JNI call, not to the wrapper. Reading the
		/// virtual property then runs the C# override.
		/// </summary>
		static float n_GetBaseScale (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BaseScale;
		}
#pragma warning restore 169

#pragma warning disable 169
		/// <summary>
		/// The connector for BitmapChanged. Its delegate type ends in bool to match the "()Z"
		/// descriptor of getBitmapChanged.
		/// </summary>
		static Delegate GetGetBitmapChangedHandler ()
		{
			if (cb_getBitmapChanged == null)
				cb_getBitmapChanged = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetBitmapChanged);
			return cb_getBitmapChanged;
		}

		/// <summary>
		/// Resolves the managed object behind the Java this and returns its BitmapChanged value.
		/// JNI receives that value as the boolean result.
		/// </summary>
		static bool n_GetBitmapChanged (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BitmapChanged;
		}
#pragma warning restore 169

#pragma warning disable 169
		/// <summary>
		/// Object results come back to Java as a handle, so the delegate's return type is IntPtr
		/// rather than RectF.
		/// </summary>
		static Delegate GetGetBitmapRectHandler ()
		{
			if (cb_getBitmapRect == null)
				cb_getBitmapRect = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBitmapRect);
			return cb_getBitmapRect;
		}

		/// <summary>
		/// ToLocalJniHandle creates a new local reference for the RectF. JNI passes it to Java as
		/// the method's return value, and it is released when the native frame ends.
		/// </summary>
		static IntPtr n_GetBitmapRect (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BitmapRect);
		}
#pragma warning restore 169

#pragma warning disable 169
		/// <summary>
		/// The connector for Center. It has the same IntPtr-returning shape as the BitmapRect
		/// handler.
		/// </summary>
		static Delegate GetGetCenterHandler ()
		{
			if (cb_getCenter == null)
				cb_getCenter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCenter);
			return cb_getCenter;
		}

		/// <summary>
		/// Returns the Center PointF as a fresh local reference for Java to receive.
		/// </summary>
		static IntPtr n_GetCenter (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Center);
		}
#pragma warning restore 169

#pragma warning disable 169
		/// <summary>
		/// The connector that the getDisplayMatrix Register attribute on the DisplayMatrix property
		/// refers to, further down in this class.
		/// </summary>
		static Delegate GetGetDisplayMatrixHandler ()
		{
			if (cb_getDisplayMatrix == null)
				cb_getDisplayMatrix = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayMatrix);
			return cb_getDisplayMatrix;
		}

		/// <summary>
		/// Runs the managed DisplayMatrix getter, so a C# override is used, and hands the resulting
		/// Matrix back to Java as a local reference.
		/// </summary>
		static IntPtr n_GetDisplayMatrix (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DisplayMatrix);
		}
#pragma warning restore 169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getDefaultScale' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouchBase.DisplayType']]"
		[global::Android.Runtime.RegisterAttribute ("getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F", "GetGetDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler")]
		protected virtual unsafe float GetDefaultScale (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0)
		{
			// The descriptor
			// "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F" takes
			// one DisplayType object and returns a float. The ID is cached under the mangled name
			// that encodes that signature.
			if (id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == IntPtr.Zero)
				id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNIEnv.GetMethodID (class_ref, "getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F");
			float __ret;
			// new JValue(p0) packs the wrapper's Java handle as the single object argument. The
			// same JValue is passed on both the virtual and the nonvirtual path.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F"), new JValue (p0));
			// The float result is held in __ret so that both branches share one return statement.
			return __ret;
		}

		/// <summary>
		/// Declared next to its handler. Like the other cb_ statics it stays null until the runtime
		/// first asks for the handler.
		/// </summary>
		static Delegate cb_getDisplayType;
#pragma warning disable 0169
		/// <summary>
		/// The connector for GetDisplayType. It returns IntPtr because the Java method returns a
		/// DisplayType object.
		/// </summary>
		static Delegate GetGetDisplayTypeHandler ()
		{
			if (cb_getDisplayType == null)
				cb_getDisplayType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayType);
			return cb_getDisplayType;
		}

		/// <summary>
		/// Resolves the managed object, runs its virtual GetDisplayType, and returns the result to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_GetDisplayType (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetDisplayType ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getDisplayType' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;", "GetGetDisplayTypeHandler")]
		public virtual unsafe global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType GetDisplayType ()
		{
			// "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;" takes no
			// arguments and returns a DisplayType object.
			if (id_getDisplayType == IntPtr.Zero)
				id_getDisplayType = JNIEnv.GetMethodID (class_ref, "getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
			// In both branches GetObject takes the returned local reference with TransferLocalRef.
			// It hands back a DisplayType wrapper, or reuses one that already exists for that Java
			// object.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (JNIEnv.CallObjectMethod  (Handle, id_getDisplayType), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Holds the delegate for getImageViewMatrix once
		/// GetGetImageViewMatrix_Landroid_graphics_Matrix_Handler has built it.
		/// </summary>
		static Delegate cb_getImageViewMatrix_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		/// <summary>
		/// Func&lt;IntPtr, IntPtr, IntPtr, IntPtr&gt; is the JNI environment, the Java this, the
		/// Matrix argument handle, and the Matrix result handle.
		/// </summary>
		static Delegate GetGetImageViewMatrix_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_getImageViewMatrix_Landroid_graphics_Matrix_ == null)
				cb_getImageViewMatrix_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetImageViewMatrix_Landroid_graphics_Matrix_);
			return cb_getImageViewMatrix_Landroid_graphics_Matrix_;
		}

		/// <summary>
		/// Both incoming handles belong to the Java caller, so both are wrapped with DoNotTransfer.
		/// The managed result is turned into a new local reference for the return.
		/// </summary>
		static IntPtr n_GetImageViewMatrix_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Matrix argument without taking ownership, so the caller's reference is
			// left valid after this method returns.
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageViewMatrix (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getImageViewMatrix' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[global::Android.Runtime.RegisterAttribute ("getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;", "GetGetImageViewMatrix_Landroid_graphics_Matrix_Handler")]
		public virtual unsafe global::Android.Graphics.Matrix GetImageViewMatrix (global::Android.Graphics.Matrix p0)
		{
			// "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;" takes one Matrix and returns
			// a Matrix.
			if (id_getImageViewMatrix_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_getImageViewMatrix_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;");
			// The argument is passed as a JValue, and the returned handle is taken over with
			// TransferLocalRef, in both branches.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallObjectMethod  (Handle, id_getImageViewMatrix_Landroid_graphics_Matrix_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// The cached delegate for getProperBaseMatrix. Its name carries the full parameter list,
		/// so it stays distinct if an overload of the same name is added.
		/// </summary>
		static Delegate cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_;
#pragma warning disable 0169
		/// <summary>
		/// An Action, not a Func, because the Java method returns void "V". The five IntPtr
		/// parameters are the environment, this, and three object arguments.
		/// </summary>
		static Delegate GetGetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_Handler ()
		{
			if (cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ == null)
				cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_);
			return cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_;
		}

		/// <summary>
		/// Wraps the Drawable, Matrix and RectF handles without transferring ownership, then calls
		/// the virtual method so a C# override receives them.
		/// </summary>
		static void n_GetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.RectF p2 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.GetProperBaseMatrix (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getProperBaseMatrix' and count(parameter)=3 and parameter[1][@type='android.graphics.drawable.Drawable'] and parameter[2][@type='android.graphics.Matrix'] and parameter[3][@type='android.graphics.RectF']]"
		[global::Android.Runtime.RegisterAttribute ("getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V", "GetGetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_Handler")]
		protected virtual unsafe void GetProperBaseMatrix (global::Android.Graphics.Drawables.Drawable p0, global::Android.Graphics.Matrix p1, global::Android.Graphics.RectF p2)
		{
			// "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V"
			// takes a Drawable, a Matrix and a RectF in that order and returns nothing. The JValue
			// arguments below must keep that order.
			if (id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ == IntPtr.Zero)
				id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V");
			// CallVoidMethod and CallNonvirtualVoidMethod match the void return. The three JValue
			// arguments follow the descriptor's order.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// The delegate cached for getScale with a Matrix parameter.
		/// </summary>
		static Delegate cb_getScale_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		/// <summary>
		/// Func&lt;IntPtr, IntPtr, IntPtr, float&gt; is the environment, this, the Matrix handle,
		/// and the float result.
		/// </summary>
		static Delegate GetGetScale_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_getScale_Landroid_graphics_Matrix_ == null)
				cb_getScale_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_GetScale_Landroid_graphics_Matrix_);
			return cb_getScale_Landroid_graphics_Matrix_;
		}

		/// <summary>
		/// Wraps the Matrix argument, runs the virtual GetScale, and returns its float directly.
		/// Primitive results need no local reference.
		/// </summary>
		static float n_GetScale_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			float __ret = __this.GetScale (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getScale' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[global::Android.Runtime.RegisterAttribute ("getScale", "(Landroid/graphics/Matrix;)F", "GetGetScale_Landroid_graphics_Matrix_Handler")]
		protected virtual unsafe float GetScale (global::Android.Graphics.Matrix p0)
		{
			// "(Landroid/graphics/Matrix;)F" takes one Matrix and returns a float.
			if (id_getScale_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_getScale_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "getScale", "(Landroid/graphics/Matrix;)F");
			float __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getScale_Landroid_graphics_Matrix_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScale", "(Landroid/graphics/Matrix;)F"), new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// The delegate for getValue, whose mangled name ends in "I" for its int parameter.
		/// </summary>
		static Delegate cb_getValue_Landroid_graphics_Matrix_I;
#pragma warning disable 0169
		/// <summary>
		/// The int parameter arrives as a plain C# int in the delegate, so only the Matrix needs an
		/// IntPtr slot.
		/// </summary>
		static Delegate GetGetValue_Landroid_graphics_Matrix_IHandler ()
		{
			if (cb_getValue_Landroid_graphics_Matrix_I == null)
				cb_getValue_Landroid_graphics_Matrix_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, float>) n_GetValue_Landroid_graphics_Matrix_I);
			return cb_getValue_Landroid_graphics_Matrix_I;
		}

		/// <summary>
		/// p1 is used as received, since JNI passes ints by value. Only the Matrix handle is
		/// wrapped.
		/// </summary>
		static float n_GetValue_Landroid_graphics_Matrix_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			float __ret = __this.GetValue (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getValue' and count(parameter)=2 and parameter[1][@type='android.graphics.Matrix'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("getValue", "(Landroid/graphics/Matrix;I)F", "GetGetValue_Landroid_graphics_Matrix_IHandler")]
		protected virtual unsafe float GetValue (global::Android.Graphics.Matrix p0, int p1)
		{
			// "(Landroid/graphics/Matrix;I)F" takes a Matrix and an int and returns a float, so
			// two JValues are passed.
			if (id_getValue_Landroid_graphics_Matrix_I == IntPtr.Zero)
				id_getValue_Landroid_graphics_Matrix_I = JNIEnv.GetMethodID (class_ref, "getValue", "(Landroid/graphics/Matrix;I)F");
			float __ret;
			// new JValue(p1) carries the int as a primitive. new JValue(p0) carries the Matrix
			// handle.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getValue_Landroid_graphics_Matrix_I, new JValue (p0), new JValue (p1));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getValue", "(Landroid/graphics/Matrix;I)F"), new JValue (p0), new JValue (p1));
			return __ret;
		}

		/// <summary>
		/// The delegate cached for init with a Context, an AttributeSet and an int.
		/// </summary>
		static Delegate cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I;
#pragma warning disable 0169
		/// <summary>
		/// Action&lt;IntPtr, IntPtr, IntPtr, IntPtr, int&gt; is the environment, this, the Context
		/// handle, the AttributeSet handle, and the int.
		/// </summary>
		static Delegate GetInit_Landroid_content_Context_Landroid_util_AttributeSet_IHandler ()
		{
			if (cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I == null)
				cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_Init_Landroid_content_Context_Landroid_util_AttributeSet_I);
			return cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I;
		}

		/// <summary>
		/// AttributeSet is a Java interface, so its handle is wrapped as IAttributeSet. The Context
		/// handle becomes a Context wrapper, and both use DoNotTransfer.
		/// </summary>
		static void n_Init_Landroid_content_Context_Landroid_util_AttributeSet_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Util.IAttributeSet p1 = global::Java.Lang.Object.GetObject<global::Android.Util.IAttributeSet> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Init (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "GetInit_Landroid_content_Context_Landroid_util_AttributeSet_IHandler")]
		protected virtual unsafe void Init (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
		{
			// "(Landroid/content/Context;Landroid/util/AttributeSet;I)V" takes those three
			// arguments in that order and returns void.
			if (id_init_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_init_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			// Passes the three arguments as JValues, with the int last, matching the descriptor.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_init_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// The delegate for the protected onDrawableChanged hook. The listener interface's
		/// onDrawableChanged further down is a separate method and uses no connector.
		/// </summary>
		static Delegate cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_;
#pragma warning disable 0169
		/// <summary>
		/// An Action with one IntPtr argument after the environment and this, because the hook
		/// takes a Drawable and returns void.
		/// </summary>
		static Delegate GetOnDrawableChanged_Landroid_graphics_drawable_Drawable_Handler ()
		{
			if (cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_ == null)
				cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDrawableChanged_Landroid_graphics_drawable_Drawable_);
			return cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_;
		}

		/// <summary>
		/// Wraps the Drawable without ownership and calls the virtual hook, so a C# subclass can
		/// react to the change.
		/// </summary>
		static void n_OnDrawableChanged_Landroid_graphics_drawable_Drawable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDrawableChanged (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onDrawableChanged' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
		[global::Android.Runtime.RegisterAttribute ("onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V", "GetOnDrawableChanged_Landroid_graphics_drawable_Drawable_Handler")]
		protected virtual unsafe void OnDrawableChanged (global::Android.Graphics.Drawables.Drawable p0)
		{
			// "(Landroid/graphics/drawable/Drawable;)V" takes one Drawable and returns nothing.
			if (id_onDrawableChanged_Landroid_graphics_drawable_Drawable_ == IntPtr.Zero)
				id_onDrawableChanged_Landroid_graphics_drawable_Drawable_ = JNIEnv.GetMethodID (class_ref, "onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onDrawableChanged_Landroid_graphics_drawable_Drawable_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V"), new JValue (p0));
		}

		/// <summary>
		/// The delegate for onImageMatrixChanged, which takes no arguments.
		/// </summary>
		static Delegate cb_onImageMatrixChanged;
#pragma warning disable 0169
		/// <summary>
		/// Action&lt;IntPtr, IntPtr&gt; has only the environment and this, matching "()V".
		/// </summary>
		static Delegate GetOnImageMatrixChangedHandler ()
		{
			if (cb_onImageMatrixChanged == null)
				cb_onImageMatrixChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnImageMatrixChanged);
			return cb_onImageMatrixChanged;
		}

		/// <summary>
		/// Nothing is wrapped besides this, since the Java method has no parameters.
		/// </summary>
		static void n_OnImageMatrixChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnImageMatrixChanged ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onImageMatrixChanged' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("onImageMatrixChanged", "()V", "GetOnImageMatrixChangedHandler")]
		protected virtual unsafe void OnImageMatrixChanged ()
		{
			// "()V" takes no arguments and returns nothing. Both branches call it without JValues.
			if (id_onImageMatrixChanged == IntPtr.Zero)
				id_onImageMatrixChanged = JNIEnv.GetMethodID (class_ref, "onImageMatrixChanged", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onImageMatrixChanged);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onImageMatrixChanged", "()V"));
		}

		/// <summary>
		/// The delegate for onLayoutChanged, whose mangled name lists four "I" ints.
		/// </summary>
		static Delegate cb_onLayoutChanged_IIII;
#pragma warning disable 0169
		/// <summary>
		/// Four int parameters follow the environment and this, one per "I" in "(IIII)V".
		/// </summary>
		static Delegate GetOnLayoutChanged_IIIIHandler ()
		{
			if (cb_onLayoutChanged_IIII == null)
				cb_onLayoutChanged_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_OnLayoutChanged_IIII);
			return cb_onLayoutChanged_IIII;
		}

		/// <summary>
		/// The ints pass straight through in their received order p0 to p3.
		/// </summary>
		static void n_OnLayoutChanged_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnLayoutChanged (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onLayoutChanged' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("onLayoutChanged", "(IIII)V", "GetOnLayoutChanged_IIIIHandler")]
		protected virtual unsafe void OnLayoutChanged (int p0, int p1, int p2, int p3)
		{
			// "(IIII)V" takes four ints and returns void, so four JValues are built in order.
			if (id_onLayoutChanged_IIII == IntPtr.Zero)
				id_onLayoutChanged_IIII = JNIEnv.GetMethodID (class_ref, "onLayoutChanged", "(IIII)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onLayoutChanged_IIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onLayoutChanged", "(IIII)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

		/// <summary>
		/// The delegate for onViewPortChanged, which takes four floats.
		/// </summary>
		static Delegate cb_onViewPortChanged_FFFF;
#pragma warning disable 0169
		/// <summary>
		/// Four float parameters, matching the "F" entries of "(FFFF)V".
		/// </summary>
		static Delegate GetOnViewPortChanged_FFFFHandler ()
		{
			if (cb_onViewPortChanged_FFFF == null)
				cb_onViewPortChanged_FFFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float, float>) n_OnViewPortChanged_FFFF);
			return cb_onViewPortChanged_FFFF;
		}

		/// <summary>
		/// Passes the four floats to the virtual method unchanged and in their original order.
		/// </summary>
		static void n_OnViewPortChanged_FFFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2, float p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnViewPortChanged (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onViewPortChanged' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[global::Android.Runtime.RegisterAttribute ("onViewPortChanged", "(FFFF)V", "GetOnViewPortChanged_FFFFHandler")]
		protected virtual unsafe void OnViewPortChanged (float p0, float p1, float p2, float p3)
		{
			// "(FFFF)V" takes four floats and returns nothing.
			if (id_onViewPortChanged_FFFF == IntPtr.Zero)
				id_onViewPortChanged_FFFF = JNIEnv.GetMethodID (class_ref, "onViewPortChanged", "(FFFF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onViewPortChanged_FFFF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onViewPortChanged", "(FFFF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

		/// <summary>
		/// The delegate for onZoom with one float argument.
		/// </summary>
		static Delegate cb_onZoom_F;
#pragma warning disable 0169
		/// <summary>
		/// Action&lt;IntPtr, IntPtr, float&gt; matches "(F)V".
		/// </summary>
		static Delegate GetOnZoom_FHandler ()
		{
			if (cb_onZoom_F == null)
				cb_onZoom_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_OnZoom_F);
			return cb_onZoom_F;
		}

		/// <summary>
		/// Hands the float to the virtual OnZoom so a C# override receives it.
		/// </summary>
		static void n_OnZoom_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnZoom (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onZoom' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.RegisterAttribute ("onZoom", "(F)V", "GetOnZoom_FHandler")]
		protected virtual unsafe void OnZoom (float p0)
		{
			// "(F)V" takes one float and returns void.
			if (id_onZoom_F == IntPtr.Zero)
				id_onZoom_F = JNIEnv.GetMethodID (class_ref, "onZoom", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onZoom_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onZoom", "(F)V"), new JValue (p0));
		}

		/// <summary>
		/// The delegate for onZoomAnimationCompleted, which has the same "(F)V" shape as onZoom.
		/// </summary>
		static Delegate cb_onZoomAnimationCompleted_F;
#pragma warning disable 0169
		/// <summary>
		/// A separate cached delegate from onZoom, even though the signatures match, because each
		/// Java method is registered on its own.
		/// </summary>
		static Delegate GetOnZoomAnimationCompleted_FHandler ()
		{
			if (cb_onZoomAnimationCompleted_F == null)
				cb_onZoomAnimationCompleted_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_OnZoomAnimationCompleted_F);
			return cb_onZoomAnimationCompleted_F;
		}

		/// <summary>
		/// Forwards the float to the virtual OnZoomAnimationCompleted.
		/// </summary>
		static void n_OnZoomAnimationCompleted_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnZoomAnimationCompleted (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onZoomAnimationCompleted' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.RegisterAttribute ("onZoomAnimationCompleted", "(F)V", "GetOnZoomAnimationCompleted_FHandler")]
		protected virtual unsafe void OnZoomAnimationCompleted (float p0)
		{
			// "(F)V" takes one float. The ID is cached apart from id_onZoom_F because the method
			// name differs.
			if (id_onZoomAnimationCompleted_F == IntPtr.Zero)
				id_onZoomAnimationCompleted_F = JNIEnv.GetMethodID (class_ref, "onZoomAnimationCompleted", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onZoomAnimationCompleted_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onZoomAnimationCompleted", "(F)V"), new JValue (p0));
		}


#pragma warning disable 0169
		/// <summary>
		/// The connector for panBy. "D" in JNI is a 64-bit double, so the delegate carries two
		/// doubles.
		/// </summary>
		static Delegate GetPanBy_DDHandler ()
		{
			if (cb_panBy_DD == null)
				cb_panBy_DD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double>) n_PanBy_DD);
			return cb_panBy_DD;
		}

		/// <summary>
		/// Forwards the two doubles to the virtual PanBy without narrowing them to float.
		/// </summary>
		static void n_PanBy_DD (IntPtr jnienv, IntPtr native__this, double p0, double p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PanBy (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("panBy", "(DD)V", "GetPanBy_DDHandler")]
		protected virtual unsafe void PanBy (double p0, double p1)
		{
			// "(DD)V" takes two doubles and returns void. Unlike most movement methods here, it
			// does not take floats.
			if (id_panBy_DD == IntPtr.Zero)
				id_panBy_DD = JNIEnv.GetMethodID (class_ref, "panBy", "(DD)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_panBy_DD, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "panBy", "(DD)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for postScale with three float arguments.
		/// </summary>
		static Delegate GetPostScale_FFFHandler ()
		{
			if (cb_postScale_FFF == null)
				cb_postScale_FFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float>) n_PostScale_FFF);
			return cb_postScale_FFF;
		}

		/// <summary>
		/// Forwards the three floats, in order, to the virtual PostScale.
		/// </summary>
		static void n_PostScale_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostScale (p0, p1, p2);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("postScale", "(FFF)V", "GetPostScale_FFFHandler")]
		protected virtual unsafe void PostScale (float p0, float p1, float p2)
		{
			// "(FFF)V" takes three floats. The JValues keep the order p0, p1, p2.
			if (id_postScale_FFF == IntPtr.Zero)
				id_postScale_FFF = JNIEnv.GetMethodID (class_ref, "postScale", "(FFF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_postScale_FFF, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postScale", "(FFF)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for postTranslate, which takes two floats.
		/// </summary>
		static Delegate GetPostTranslate_FFHandler ()
		{
			if (cb_postTranslate_FF == null)
				cb_postTranslate_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_PostTranslate_FF);
			return cb_postTranslate_FF;
		}

		/// <summary>
		/// Forwards the two floats to the virtual PostTranslate.
		/// </summary>
		static void n_PostTranslate_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostTranslate (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("postTranslate", "(FF)V", "GetPostTranslate_FFHandler")]
		protected virtual unsafe void PostTranslate (float p0, float p1)
		{
			// "(FF)V" takes two floats and returns void.
			if (id_postTranslate_FF == IntPtr.Zero)
				id_postTranslate_FF = JNIEnv.GetMethodID (class_ref, "postTranslate", "(FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_postTranslate_FF, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postTranslate", "(FF)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for printMatrix with one Matrix argument.
		/// </summary>
		static Delegate GetPrintMatrix_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_printMatrix_Landroid_graphics_Matrix_ == null)
				cb_printMatrix_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PrintMatrix_Landroid_graphics_Matrix_);
			return cb_printMatrix_Landroid_graphics_Matrix_;
		}

		/// <summary>
		/// Wraps the Matrix with DoNotTransfer and runs the virtual PrintMatrix.
		/// </summary>
		static void n_PrintMatrix_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PrintMatrix (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("printMatrix", "(Landroid/graphics/Matrix;)V", "GetPrintMatrix_Landroid_graphics_Matrix_Handler")]
		public virtual unsafe void PrintMatrix (global::Android.Graphics.Matrix p0)
		{
			// "(Landroid/graphics/Matrix;)V" takes one Matrix and returns nothing.
			if (id_printMatrix_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_printMatrix_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "printMatrix", "(Landroid/graphics/Matrix;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_printMatrix_Landroid_graphics_Matrix_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "printMatrix", "(Landroid/graphics/Matrix;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for resetDisplay, which takes no arguments.
		/// </summary>
		static Delegate GetResetDisplayHandler ()
		{
			if (cb_resetDisplay == null)
				cb_resetDisplay = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetDisplay);
			return cb_resetDisplay;
		}

		/// <summary>
		/// Calls the virtual ResetDisplay, so a C# override runs when Java calls resetDisplay.
		/// </summary>
		static void n_ResetDisplay (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetDisplay ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("resetDisplay", "()V", "GetResetDisplayHandler")]
		public virtual unsafe void ResetDisplay ()
		{
			// "()V" is a call with no arguments and no result.
			if (id_resetDisplay == IntPtr.Zero)
				id_resetDisplay = JNIEnv.GetMethodID (class_ref, "resetDisplay", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_resetDisplay);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetDisplay", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for resetMatrix. It is a separate Java method from resetDisplay, with its
		/// own delegate and ID.
		/// </summary>
		static Delegate GetResetMatrixHandler ()
		{
			if (cb_resetMatrix == null)
				cb_resetMatrix = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetMatrix);
			return cb_resetMatrix;
		}

		/// <summary>
		/// Calls the virtual ResetMatrix on the managed object.
		/// </summary>
		static void n_ResetMatrix (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetMatrix ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("resetMatrix", "()V", "GetResetMatrixHandler")]
		public virtual unsafe void ResetMatrix ()
		{
			// "()V": no arguments, no result.
			if (id_resetMatrix == IntPtr.Zero)
				id_resetMatrix = JNIEnv.GetMethodID (class_ref, "resetMatrix", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_resetMatrix);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetMatrix", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for the two-float scrollBy. JNI tells overloads apart by descriptor, so
		/// each one needs its own handler.
		/// </summary>
		static Delegate GetScrollBy_FFHandler ()
		{
			if (cb_scrollBy_FF == null)
				cb_scrollBy_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_ScrollBy_FF);
			return cb_scrollBy_FF;
		}

		/// <summary>
		/// Forwards to the public two-argument ScrollBy overload.
		/// </summary>
		static void n_ScrollBy_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollBy (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("scrollBy", "(FF)V", "GetScrollBy_FFHandler")]
		public virtual unsafe void ScrollBy (float p0, float p1)
		{
			// "(FF)V" takes two floats. It is cached in id_scrollBy_FF, apart from the
			// three-argument overload.
			if (id_scrollBy_FF == IntPtr.Zero)
				id_scrollBy_FF = JNIEnv.GetMethodID (class_ref, "scrollBy", "(FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_scrollBy_FF, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scrollBy", "(FF)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for scrollBy "(FFJ)V". "J" in JNI is a 64-bit long, so the delegate's last
		/// parameter is a C# long.
		/// </summary>
		static Delegate GetScrollBy_FFJHandler ()
		{
			if (cb_scrollBy_FFJ == null)
				cb_scrollBy_FFJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, long>) n_ScrollBy_FFJ);
			return cb_scrollBy_FFJ;
		}

		/// <summary>
		/// Forwards the two floats and the long to the protected three-argument ScrollBy overload.
		/// </summary>
		static void n_ScrollBy_FFJ (IntPtr jnienv, IntPtr native__this, float p0, float p1, long p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollBy (p0, p1, p2);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("scrollBy", "(FFJ)V", "GetScrollBy_FFJHandler")]
		protected virtual unsafe void ScrollBy (float p0, float p1, long p2)
		{
			// "(FFJ)V" takes two floats and a long. Looking it up with the two-float descriptor
			// would bind the other overload instead.
			if (id_scrollBy_FFJ == IntPtr.Zero)
				id_scrollBy_FFJ = JNIEnv.GetMethodID (class_ref, "scrollBy", "(FFJ)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_scrollBy_FFJ, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scrollBy", "(FFJ)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setDisplayType with a DisplayType argument.
		/// </summary>
		static Delegate GetSetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler ()
		{
			if (cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == null)
				cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_);
			return cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_;
		}

		/// <summary>
		/// Wraps the incoming DisplayType handle without ownership and calls the virtual
		/// SetDisplayType.
		/// </summary>
		static void n_SetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0 = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetDisplayType (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V", "GetSetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler")]
		public virtual unsafe void SetDisplayType (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0)
		{
			// The descriptor takes one ImageViewTouchBase$DisplayType object and returns void.
			if (id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == IntPtr.Zero)
				id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNIEnv.GetMethodID (class_ref, "setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setImageBitmap. After the environment and this come the Bitmap handle,
		/// the Matrix handle and two floats.
		/// </summary>
		static Delegate GetSetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FFHandler ()
		{
			if (cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF == null)
				cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n_SetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF);
			return cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF;
		}

		/// <summary>
		/// Both object arguments are wrapped with DoNotTransfer. The two floats pass straight
		/// through.
		/// </summary>
		static void n_SetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetImageBitmap (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V", "GetSetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FFHandler")]
		public virtual unsafe void SetImageBitmap (global::Android.Graphics.Bitmap p0, global::Android.Graphics.Matrix p1, float p2, float p3)
		{
			// "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V" takes a Bitmap, a Matrix
			// and two floats, so four JValues are built in that order.
			if (id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF == IntPtr.Zero)
				id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF = JNIEnv.GetMethodID (class_ref, "setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setImageDrawable. It has the same shape as setImageBitmap, except the
		/// first argument is a Drawable.
		/// </summary>
		static Delegate GetSetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FFHandler ()
		{
			if (cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF == null)
				cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n_SetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF);
			return cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF;
		}

		/// <summary>
		/// Wraps the Drawable and the Matrix, then passes them with the two floats to the virtual
		/// SetImageDrawable.
		/// </summary>
		static void n_SetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetImageDrawable (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setImageDrawable", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V", "GetSetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FFHandler")]
		public virtual unsafe void SetImageDrawable (global::Android.Graphics.Drawables.Drawable p0, global::Android.Graphics.Matrix p1, float p2, float p3)
		{
			// "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V" takes a
			// Drawable, a Matrix and two floats.
			if (id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF == IntPtr.Zero)
				id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF = JNIEnv.GetMethodID (class_ref, "setImageDrawable", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageDrawable", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setMaxScale with one float.
		/// </summary>
		static Delegate GetSetMaxScale_FHandler ()
		{
			if (cb_setMaxScale_F == null)
				cb_setMaxScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxScale_F);
			return cb_setMaxScale_F;
		}

		/// <summary>
		/// Forwards the float to the virtual SetMaxScale.
		/// </summary>
		static void n_SetMaxScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxScale (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setMaxScale", "(F)V", "GetSetMaxScale_FHandler")]
		protected virtual unsafe void SetMaxScale (float p0)
		{
			// "(F)V" takes one float and returns nothing.
			if (id_setMaxScale_F == IntPtr.Zero)
				id_setMaxScale_F = JNIEnv.GetMethodID (class_ref, "setMaxScale", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMaxScale_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxScale", "(F)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setMinScale. It has its own delegate apart from setMaxScale, although
		/// their shapes match.
		/// </summary>
		static Delegate GetSetMinScale_FHandler ()
		{
			if (cb_setMinScale_F == null)
				cb_setMinScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinScale_F);
			return cb_setMinScale_F;
		}

		/// <summary>
		/// Forwards the float to the virtual SetMinScale.
		/// </summary>
		static void n_SetMinScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMinScale (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setMinScale", "(F)V", "GetSetMinScale_FHandler")]
		protected virtual unsafe void SetMinScale (float p0)
		{
			// "(F)V" takes one float and returns nothing.
			if (id_setMinScale_F == IntPtr.Zero)
				id_setMinScale_F = JNIEnv.GetMethodID (class_ref, "setMinScale", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMinScale_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinScale", "(F)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// The connector for setOnDrawableChangedListener. Its delegate takes the listener handle
		/// after the environment and this.
		/// </summary>
		static Delegate GetSetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_Handler ()
		{
			if (cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ == null)
				cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_);
			return cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_;
		}

		/// <summary>
		/// The listener handle is wrapped as IOnDrawableChangeListener with DoNotTransfer before
		/// being passed to the managed SetOnDrawableChangedListener.
		/// </summary>
		static void n_SetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener p0 = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDrawableChangedListener (p0);
		}
#pragma warning restore 0169
		/// <summary>
		/// The wrapper of an existing Java object: the runtime builds it when GetObject meets an
		/// ImageViewTouchBase created in Java, and subclasses chain to it.
		/// </summary>
		protected ImageViewTouchBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getDisplayMatrix' and count(parameter)=0]"
		public virtual global::Android.Graphics.Matrix DisplayMatrix {
			// Connects the getter to GetGetDisplayMatrixHandler and n_GetDisplayMatrix, so Java
			// calls to getDisplayMatrix on a C# subclass run this property's override.
			[Register ("getDisplayMatrix", "()Landroid/graphics/Matrix;", "GetGetDisplayMatrixHandler")]
			get {
				// "()Landroid/graphics/Matrix;" takes no arguments and returns a Matrix, taken
				// over with TransferLocalRef.
				if (id_getDisplayMatrix == IntPtr.Zero)
					id_getDisplayMatrix = JNIEnv.GetMethodID (class_ref, "getDisplayMatrix", "()Landroid/graphics/Matrix;");
				// The same virtual-or-nonvirtual choice as the other members. Here it decides
				// whether getDisplayMatrix can dispatch to a Java override or must run this
				// class's body.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallObjectMethod  (Handle, id_getDisplayMatrix), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDisplayMatrix", "()Landroid/graphics/Matrix;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Method IDs, looked up on class_ref at a member's first call.
		static IntPtr id_getBaseScale;
		static IntPtr id_getBitmapChanged;
		static IntPtr id_getBitmapRect;
		static IntPtr id_getCenter;
		static IntPtr id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_;
		static IntPtr id_getDisplayMatrix;
		static IntPtr id_getDisplayType;
		static IntPtr id_getImageViewMatrix_Landroid_graphics_Matrix_;
		static IntPtr id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_;
		static IntPtr id_getScale_Landroid_graphics_Matrix_;
		static IntPtr id_getValue_Landroid_graphics_Matrix_I;
		static IntPtr id_init_Landroid_content_Context_Landroid_util_AttributeSet_I;
		static IntPtr id_onDrawableChanged_Landroid_graphics_drawable_Drawable_;
		static IntPtr id_onImageMatrixChanged;
		static IntPtr id_onLayoutChanged_IIII;
		static IntPtr id_onViewPortChanged_FFFF;
		static IntPtr id_onZoomAnimationCompleted_F;
		static IntPtr id_onZoom_F;
		static IntPtr id_panBy_DD;
		static IntPtr id_postScale_FFF;
		static IntPtr id_postTranslate_FF;
		static IntPtr id_printMatrix_Landroid_graphics_Matrix_;
		static IntPtr id_resetDisplay;
		static IntPtr id_resetMatrix;
		static IntPtr id_scrollBy_FF;
		static IntPtr id_scrollBy_FFJ;
		static IntPtr id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_;
		static IntPtr id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF;
		static IntPtr id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF;
		static IntPtr id_setMaxScale_F;
		static IntPtr id_setMinScale_F;
		static IntPtr id_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_;
		static IntPtr id_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_;
		static IntPtr id_stopAllAnimations;
		static IntPtr id_updateDrawable_Landroid_graphics_drawable_Drawable_;
		static IntPtr id_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_;
		static IntPtr id_zoomTo_F;
		static IntPtr id_zoomTo_FFF;
		static IntPtr id_zoomTo_FFFJ;
		static IntPtr id_zoomTo_FJ;

		// Field IDs, shared by each field's getter and setter.
		static IntPtr mBitmapRectTmp_jfieldId;
		static IntPtr mCenterRect_jfieldId;
		static IntPtr mCenter_jfieldId;
		static IntPtr mDefaultAnimationDuration_jfieldId;
		static IntPtr mDisplayMatrix_jfieldId;
		static IntPtr mLayoutRunnable_jfieldId;
		static IntPtr mMatrixValues_jfieldId;
		static IntPtr mMaxFlingVelocity_jfieldId;
		static IntPtr mMaxZoomDefined_jfieldId;
		static IntPtr mMaxZoom_jfieldId;
		static IntPtr mMinFlingVelocity_jfieldId;
		static IntPtr mMinZoomDefined_jfieldId;
		static IntPtr mMinZoom_jfieldId;
		static IntPtr mNextMatrix_jfieldId;
		static IntPtr mScaleTypeChanged_jfieldId;
		static IntPtr mScaleType_jfieldId;
		static IntPtr mScrollPoint_jfieldId;
		static IntPtr mSuppMatrix_jfieldId;
		static IntPtr mUserScaled_jfieldId;
		static IntPtr mViewPortOld_jfieldId;
		static IntPtr mViewPort_jfieldId;

		// Delegates of the native callbacks, created once by their Get...Handler methods.
		static Delegate cb_getBaseScale;
		static Delegate cb_getBitmapChanged;
		static Delegate cb_getBitmapRect;
		static Delegate cb_getCenter;
		static Delegate cb_getDisplayMatrix;
		static Delegate cb_panBy_DD;
		static Delegate cb_postScale_FFF;
		static Delegate cb_postTranslate_FF;
		static Delegate cb_printMatrix_Landroid_graphics_Matrix_;
		static Delegate cb_resetDisplay;
		static Delegate cb_resetMatrix;
		static Delegate cb_scrollBy_FF;
		static Delegate cb_scrollBy_FFJ;
		static Delegate cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_;
		static Delegate cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF;
		static Delegate cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF;
		static Delegate cb_setMaxScale_F;
		static Delegate cb_setMinScale_F;
		static Delegate cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_;
		static Delegate cb_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_;
		static Delegate cb_stopAllAnimations;
		static Delegate cb_updateDrawable_Landroid_graphics_drawable_Drawable_;
		static Delegate cb_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_;
		static Delegate cb_zoomTo_F;
		static Delegate cb_zoomTo_FFF;
		static Delegate cb_zoomTo_FFFJ;
		static Delegate cb_zoomTo_FJ;

		// The implementors behind the DrawableChanged and LayoutChange events.
		WeakReference weak_implementor_SetOnDrawableChangedListener;
		WeakReference weak_implementor_SetOnLayoutChangeListener;

		// Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/interface[@name='ImageViewTouchBase.OnDrawableChangeListener']"
		[Register ("it/norlarix/android/library/imagezoom/ImageViewTouchBase$OnDrawableChangeListener", "", "")]
		public interface IOnDrawableChangeListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/interface[@name='ImageViewTouchBase.OnDrawableChangeListener']/method[@name='onDrawableChanged' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V", "")]
			void OnDrawableChanged (global::Android.Graphics.Drawables.Drawable p0);
		}

		/// <summary>
		/// The generated Java class behind the DrawableChanged event: its onDrawableChanged raises Handler.
		/// </summary>
		[global::Android.Runtime.Register ("mono/it/norlarix/android/library/imagezoom/ImageViewTouchBase_OnDrawableChangeListenerImplementor")]
		internal sealed class IOnDrawableChangeListenerImplementor : global::Java.Lang.Object, IOnDrawableChangeListener {
			/// <summary>
			/// The object passed as the sender argument of every Handler call, set once in the
			/// constructor.
			/// </summary>
			object sender;

			/// <summary>
			/// The Java object is created in two steps. StartCreateInstance yields the handle that
			/// the base constructor takes over with TransferLocalRef. FinishCreateInstance then
			/// completes construction with the "()V" no-argument signature on Handle, which is why
			/// it has to come after the base call.
			/// </summary>
			public IOnDrawableChangeListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/it/norlarix/android/library/imagezoom/ImageViewTouchBase_OnDrawableChangeListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0169
			/// <summary>
			/// A public delegate field, not an event. Combining delegates into it lets several
			/// handlers receive one Java callback.
			/// </summary>
			public EventHandler<DrawableChangeEventArgs> Handler;

			public void OnDrawableChanged (global::Android.Graphics.Drawables.Drawable p0)
			{
				// Copying Handler into a local first means the null check and the call see the
				// same delegate. If another thread cleared the field in between, the call still
				// cannot throw a NullReferenceException.
				var __h = Handler;
				if (__h != null)
					__h (sender, new DrawableChangeEventArgs (p0));
			}

			/// <summary>
			/// True once the delegate list is empty, that is, after every handler has been removed
			/// from Handler.
			/// </summary>
			internal static bool __IsEmpty (IOnDrawableChangeListenerImplementor value)
			{
				return value.Handler == null;
			}
#pragma warning restore 0169
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/interface[@name='ImageViewTouchBase.OnLayoutChangeListener']"
		[Register ("it/norlarix/android/library/imagezoom/ImageViewTouchBase$OnLayoutChangeListener", "", "")]
		public interface IOnLayoutChangeListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/interface[@name='ImageViewTouchBase.OnLayoutChangeListener']/method[@name='onLayoutChanged' and count(parameter)=4]"
			[Register ("onLayoutChanged", "(IIII)V", "")]
			void OnLayoutChanged (int p0, int p1, int p2, int p3);
		}

		/// <summary>
		/// The generated Java class behind the LayoutChange event: its onLayoutChanged raises Handler.
		/// </summary>
		[global::Android.Runtime.Register ("mono/it/norlarix/android/library/imagezoom/ImageViewTouchBase_OnLayoutChangeListenerImplementor")]
		internal sealed class IOnLayoutChangeListenerImplementor : global::Java.Lang.Object, IOnLayoutChangeListener {
			/// <summary>
			/// The sender reported to LayoutChange handlers. It is stored once in the constructor
			/// below.
			/// </summary>
			object sender;

			/// <summary>
			/// Same two-step creation as the drawable implementor: the base takes the handle from
			/// StartCreateInstance, then FinishCreateInstance runs the "()V" constructor.
			/// </summary>
			public IOnLayoutChangeListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/it/norlarix/android/library/imagezoom/ImageViewTouchBase_OnLayoutChangeListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0169
			/// <summary>
			/// A combinable delegate field that receives every onLayoutChanged call Java makes on
			/// this listener.
			/// </summary>
			public EventHandler<LayoutChangeEventArgs> Handler;

			/// <summary>
			/// Java calls this through the IOnLayoutChangeListener interface. It returns silently
			/// when Handler is null.
			/// </summary>
			public void OnLayoutChanged (int p0, int p1, int p2, int p3)
			{
				var __h = Handler;
				// Inside the view class LayoutChangeEventArgs is the inherited View.LayoutChangeEventArgs; the
				// listener reports only the new bounds, so they stand for the old ones too.
				if (__h != null)
					__h (sender, new LayoutChangeEventArgs (p0, p1, p2, p3, p0, p1, p2, p3));
			}

			/// <summary>
			/// Reports whether no LayoutChange handler is left.
			/// </summary>
			internal static bool __IsEmpty (IOnLayoutChangeListenerImplementor value)
			{
				return value.Handler == null;
			}
#pragma warning restore 0169
		}
	}

	// Event args of ImageViewTouchBase.DrawableChanged: the listener's arguments.
	public partial class DrawableChangeEventArgs : global::System.EventArgs {

		/// <summary>
		/// Keeps the Drawable that the listener received, so handlers can read it through P0.
		/// </summary>
		public DrawableChangeEventArgs (global::Android.Graphics.Drawables.Drawable p0)
		{
			this.p0 = p0;
		}

		/// <summary>
		/// Set only in the constructor, so the Drawable seen by a handler cannot be replaced
		/// afterwards.
		/// </summary>
		global::Android.Graphics.Drawables.Drawable p0;
		/// <summary>
		/// A read-only view of the Drawable passed to
		/// IOnDrawableChangeListenerImplementor.OnDrawableChanged.
		/// </summary>
		public global::Android.Graphics.Drawables.Drawable P0 {
			get { return p0; }
		}
	}
}
