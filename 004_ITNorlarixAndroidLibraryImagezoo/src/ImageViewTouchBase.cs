using System;
using System.Collections.Generic;
using Android.Runtime;
using IT.Norlarix.Android.Library.Imagezoom.Utils;

namespace IT.Norlarix.Android.Library.Imagezoom
{
	public abstract partial class ImageViewTouchBase : global::Android.Widget.ImageView, global::IT.Norlarix.Android.Library.Imagezoom.Utils.IDisposable
	{
		/// <summary>
		/// Resolves the Java class once and keeps the handle in java_class_handle. Every method and
		/// field ID below is looked up against it, so the name string must match the Java class
		/// exactly, with slashes as package separators.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouchBase", ref java_class_handle);
			}
		}

		/// <summary>
		/// The binding base uses this class and ThresholdType to tell an instance of exactly this
		/// wrapper from a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ImageViewTouchBase); }
		}

		public virtual float BaseScale {
			[Register ("getBaseScale", "()F", "GetGetBaseScaleHandler")]
			get {
				// A method ID stays valid while the class is loaded, so only the first lookup is
				// needed. A concurrent first lookup just stores the same ID twice.
				if (id_getBaseScale == IntPtr.Zero)
					id_getBaseScale = JNIEnv.GetMethodID (class_ref, "getBaseScale", "()F");
				// A managed subclass may override this property. A virtual Java call from a
				// subclass instance could route back into that override and recurse, so subclass
				// instances call the Java implementation non-virtually on ThresholdClass instead.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getBaseScale);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBaseScale", "()F"));
			}
		}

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

		public virtual global::Android.Graphics.RectF BitmapRect {
			[Register ("getBitmapRect", "()Landroid/graphics/RectF;", "GetGetBitmapRectHandler")]
			get {
				if (id_getBitmapRect == IntPtr.Zero)
					id_getBitmapRect = JNIEnv.GetMethodID (class_ref, "getBitmapRect", "()Landroid/graphics/RectF;");
				// The wrapper takes ownership of the returned local reference and releases it, so
				// the reference is not deleted here.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (JNIEnv.CallObjectMethod  (Handle, id_getBitmapRect), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBitmapRect", "()Landroid/graphics/RectF;")), JniHandleOwnership.TransferLocalRef);
			}
		}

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

		[global::Android.Runtime.RegisterAttribute ("mBitmapRectTmp")]
		protected global::Android.Graphics.RectF MBitmapRectTmp {
			get {
				// Field IDs are cached like method IDs. The getter and setter share one ID, so
				// either may do the first lookup.
				if (mBitmapRectTmp_jfieldId == IntPtr.Zero)
					mBitmapRectTmp_jfieldId = JNIEnv.GetFieldID (class_ref, "mBitmapRectTmp", "Landroid/graphics/RectF;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mBitmapRectTmp_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mBitmapRectTmp_jfieldId == IntPtr.Zero)
					mBitmapRectTmp_jfieldId = JNIEnv.GetFieldID (class_ref, "mBitmapRectTmp", "Landroid/graphics/RectF;");
				// A fresh local reference to the value is made only for the SetField call. The
				// field itself then keeps the object reachable on the Java side.
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mBitmapRectTmp_jfieldId, native_value);
				// Local references are not freed until the native frame returns and the table of
				// them is limited. Without this delete, repeated sets within one frame keep piling
				// up references.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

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
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mCenter_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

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

		[global::Android.Runtime.RegisterAttribute ("mDefaultAnimationDuration")]
		protected int MDefaultAnimationDuration {
			get {
				if (mDefaultAnimationDuration_jfieldId == IntPtr.Zero)
					mDefaultAnimationDuration_jfieldId = JNIEnv.GetFieldID (class_ref, "mDefaultAnimationDuration", "I");
				return JNIEnv.GetIntField (Handle, mDefaultAnimationDuration_jfieldId);
			}
					set {
				if (mDefaultAnimationDuration_jfieldId == IntPtr.Zero)
					mDefaultAnimationDuration_jfieldId = JNIEnv.GetFieldID (class_ref, "mDefaultAnimationDuration", "I");
				// Primitive fields are written by value, so unlike the object fields there is no
				// local reference to release.
				JNIEnv.SetField (Handle, mDefaultAnimationDuration_jfieldId, value);
			}
		}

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
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mDisplayMatrix_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("mLayoutRunnable")]
		protected Java.Lang.IRunnable MLayoutRunnable {
			get {
				if (mLayoutRunnable_jfieldId == IntPtr.Zero)
					mLayoutRunnable_jfieldId = JNIEnv.GetFieldID (class_ref, "mLayoutRunnable", "Ljava/lang/Runnable;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mLayoutRunnable_jfieldId);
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

		[global::Android.Runtime.RegisterAttribute ("mMatrixValues")]
		#pragma warning disable 3009
		protected IList<float> MMatrixValues {
			get {
				if (mMatrixValues_jfieldId == IntPtr.Zero)
					mMatrixValues_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatrixValues", "[F");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatrixValues_jfieldId);
				// The list wraps whichever Java array the field held at the time of the call.
				// Assigning the field later does not change a list that was already returned.
				return JavaArray<float>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
					set {
				if (mMatrixValues_jfieldId == IntPtr.Zero)
					mMatrixValues_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatrixValues", "[F");
				IntPtr native_value = JavaArray<float>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mMatrixValues_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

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
		/// The '$' in the field signature marks DisplayType as a nested Java class. The signature
		/// must match the Java field's type exactly, or GetFieldID fails.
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
				IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mScaleType_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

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
		/// The Register attribute on BaseScale names this method as a string. The runtime finds it
		/// by that name when Java needs the native callback, so renaming either side breaks the
		/// link. The delegate is built once and reused.
		/// </summary>
		static Delegate GetGetBaseScaleHandler ()
		{
			if (cb_getBaseScale == null)
				cb_getBaseScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetBaseScale);
			return cb_getBaseScale;
		}

		static float n_GetBaseScale (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference to this belongs to the Java caller. The
			// wrapper lookup must not release it.
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads through the virtual property, so Java sees the result of any managed override
			// of BaseScale.
			return __this.BaseScale;
		}
#pragma warning restore 169

#pragma warning disable 169
		static Delegate GetGetBitmapChangedHandler ()
		{
			if (cb_getBitmapChanged == null)
				cb_getBitmapChanged = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetBitmapChanged);
			return cb_getBitmapChanged;
		}

		static bool n_GetBitmapChanged (IntPtr jnienv, IntPtr native__this)
		{
			// As with BaseScale, Java's this reference stays owned by the caller.
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BitmapChanged;
		}
#pragma warning restore 169

#pragma warning disable 169
		static Delegate GetGetBitmapRectHandler ()
		{
			if (cb_getBitmapRect == null)
				cb_getBitmapRect = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBitmapRect);
			return cb_getBitmapRect;
		}

		static IntPtr n_GetBitmapRect (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result goes back as a new local reference, which the JNI return hands to the
			// Java caller.
			return JNIEnv.ToLocalJniHandle (__this.BitmapRect);
		}
#pragma warning restore 169

#pragma warning disable 169
		static Delegate GetGetCenterHandler ()
		{
			if (cb_getCenter == null)
				cb_getCenter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCenter);
			return cb_getCenter;
		}

		static IntPtr n_GetCenter (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Center is protected, yet still reachable from Java through this callback. The result
			// is returned as a local reference, as with BitmapRect.
			return JNIEnv.ToLocalJniHandle (__this.Center);
		}
#pragma warning restore 169

#pragma warning disable 169
		/// <summary>
		/// Follows the same pattern as the other handlers: the delegate is created on first request
		/// and returned unchanged afterwards.
		/// </summary>
		static Delegate GetGetDisplayMatrixHandler ()
		{
			if (cb_getDisplayMatrix == null)
				cb_getDisplayMatrix = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayMatrix);
			return cb_getDisplayMatrix;
		}

		static IntPtr n_GetDisplayMatrix (IntPtr jnienv, IntPtr native__this)
		{
			IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads DisplayMatrix through the managed property, so a subclass override is what
			// Java receives.
			return JNIEnv.ToLocalJniHandle (__this.DisplayMatrix);
		}
#pragma warning restore 169
	}
}
