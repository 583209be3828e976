using System;
using Android.Runtime;

namespace IT.Norlarix.Android.Library.Imagezoom {
	public abstract partial class ImageViewTouchBase : global::Android.Widget.ImageView, global::IT.Norlarix.Android.Library.Imagezoom.Utils.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getDefaultScale' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouchBase.DisplayType']]"
		[global::Android.Runtime.RegisterAttribute ("getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F", "GetGetDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler")]
		protected virtual unsafe float GetDefaultScale (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0)
		{
			// The method ID is looked up once against class_ref and kept in a static field. Two
			// threads racing here both store the same ID, so the unguarded check is harmless. The
			// descriptor string must match the Java declaration exactly, or the lookup fails.
			if (id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == IntPtr.Zero)
				id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNIEnv.GetMethodID (class_ref, "getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F");
			float __ret;
			// An exact match means no managed subclass is involved, so a virtual call is safe.
			// Otherwise a managed subclass may override this method, and a virtual call would come
			// back through the registered callback into that override and recurse. The nonvirtual
			// call on ThresholdClass runs the Java implementation directly.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getDefaultScale_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDefaultScale", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)F"), new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Keeping the delegate in a static field means it is created once and stays reachable for
		/// as long as the Java side may call through it.
		/// </summary>
		static Delegate cb_getDisplayType;
#pragma warning disable 0169
		static Delegate GetGetDisplayTypeHandler ()
		{
			if (cb_getDisplayType == null)
				cb_getDisplayType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayType);
			return cb_getDisplayType;
		}

		/// <summary>
		/// This is entered from Java when getDisplayType is dispatched to an instance whose managed
		/// type overrides GetDisplayType.
		/// </summary>
		static IntPtr n_GetDisplayType (IntPtr jnienv, IntPtr native__this)
		{
			// The jobject reference belongs to the calling JNI frame, so the wrapper is obtained
			// with DoNotTransfer and must not release it.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// This hands Java a new local reference as the return value. The managed DisplayType
			// keeps its own reference.
			return JNIEnv.ToLocalJniHandle (__this.GetDisplayType ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getDisplayType' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;", "GetGetDisplayTypeHandler")]
		public virtual unsafe global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType GetDisplayType ()
		{
			if (id_getDisplayType == IntPtr.Zero)
				id_getDisplayType = JNIEnv.GetMethodID (class_ref, "getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (JNIEnv.CallObjectMethod  (Handle, id_getDisplayType), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDisplayType", "()Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;")), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getImageViewMatrix_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		static Delegate GetGetImageViewMatrix_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_getImageViewMatrix_Landroid_graphics_Matrix_ == null)
				cb_getImageViewMatrix_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetImageViewMatrix_Landroid_graphics_Matrix_);
			return cb_getImageViewMatrix_Landroid_graphics_Matrix_;
		}

		static IntPtr n_GetImageViewMatrix_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument matrix is wrapped without taking ownership, for the same reason as the
			// instance.
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Whatever Matrix the override returns is converted to a fresh local reference for
			// Java. Returning p0 itself is allowed, since the caller keeps its own reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetImageViewMatrix (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getImageViewMatrix' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[global::Android.Runtime.RegisterAttribute ("getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;", "GetGetImageViewMatrix_Landroid_graphics_Matrix_Handler")]
		public virtual unsafe global::Android.Graphics.Matrix GetImageViewMatrix (global::Android.Graphics.Matrix p0)
		{
			if (id_getImageViewMatrix_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_getImageViewMatrix_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallObjectMethod  (Handle, id_getImageViewMatrix_Landroid_graphics_Matrix_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageViewMatrix", "(Landroid/graphics/Matrix;)Landroid/graphics/Matrix;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_;
#pragma warning disable 0169
		static Delegate GetGetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_Handler ()
		{
			if (cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ == null)
				cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_);
			return cb_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_;
		}

		/// <summary>
		/// The Java method returns void, so results can only come back through the arguments.
		/// </summary>
		static void n_GetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.RectF p2 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p2, JniHandleOwnership.DoNotTransfer);
			// p1 and p2 wrap the same Java objects the caller passed in. Any change the override
			// makes through their methods is therefore seen by the Java caller after this returns.
			__this.GetProperBaseMatrix (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getProperBaseMatrix' and count(parameter)=3 and parameter[1][@type='android.graphics.drawable.Drawable'] and parameter[2][@type='android.graphics.Matrix'] and parameter[3][@type='android.graphics.RectF']]"
		[global::Android.Runtime.RegisterAttribute ("getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V", "GetGetProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_Handler")]
		protected virtual unsafe void GetProperBaseMatrix (global::Android.Graphics.Drawables.Drawable p0, global::Android.Graphics.Matrix p1, global::Android.Graphics.RectF p2)
		{
			if (id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ == IntPtr.Zero)
				id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_getProperBaseMatrix_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_Landroid_graphics_RectF_, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getProperBaseMatrix", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;Landroid/graphics/RectF;)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		static Delegate cb_getScale_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		static Delegate GetGetScale_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_getScale_Landroid_graphics_Matrix_ == null)
				cb_getScale_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_GetScale_Landroid_graphics_Matrix_);
			return cb_getScale_Landroid_graphics_Matrix_;
		}

		static float n_GetScale_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The float goes back to Java unchanged.
			float __ret = __this.GetScale (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='getScale' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[global::Android.Runtime.RegisterAttribute ("getScale", "(Landroid/graphics/Matrix;)F", "GetGetScale_Landroid_graphics_Matrix_Handler")]
		protected virtual unsafe float GetScale (global::Android.Graphics.Matrix p0)
		{
			if (id_getScale_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_getScale_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "getScale", "(Landroid/graphics/Matrix;)F");
			float __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getScale_Landroid_graphics_Matrix_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScale", "(Landroid/graphics/Matrix;)F"), new JValue (p0));
			return __ret;
		}

		static Delegate cb_getValue_Landroid_graphics_Matrix_I;
#pragma warning disable 0169
		static Delegate GetGetValue_Landroid_graphics_Matrix_IHandler ()
		{
			if (cb_getValue_Landroid_graphics_Matrix_I == null)
				cb_getValue_Landroid_graphics_Matrix_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, float>) n_GetValue_Landroid_graphics_Matrix_I);
			return cb_getValue_Landroid_graphics_Matrix_I;
		}

		/// <summary>
		/// The int index arrives as a plain JNI int and is passed through unwrapped. Only object
		/// arguments need GetObject.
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
			if (id_getValue_Landroid_graphics_Matrix_I == IntPtr.Zero)
				id_getValue_Landroid_graphics_Matrix_I = JNIEnv.GetMethodID (class_ref, "getValue", "(Landroid/graphics/Matrix;I)F");
			float __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallFloatMethod  (Handle, id_getValue_Landroid_graphics_Matrix_I, new JValue (p0), new JValue (p1));
			else
				__ret = JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getValue", "(Landroid/graphics/Matrix;I)F"), new JValue (p0), new JValue (p1));
			return __ret;
		}

		static Delegate cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I;
#pragma warning disable 0169
		static Delegate GetInit_Landroid_content_Context_Landroid_util_AttributeSet_IHandler ()
		{
			if (cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I == null)
				cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_Init_Landroid_content_Context_Landroid_util_AttributeSet_I);
			return cb_init_Landroid_content_Context_Landroid_util_AttributeSet_I;
		}

		/// <summary>
		/// The three parameters map in order to Context, AttributeSet and int.
		/// </summary>
		static void n_Init_Landroid_content_Context_Landroid_util_AttributeSet_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// IAttributeSet is an interface, so GetObject produces an interface wrapper over the
			// Java object rather than a class instance.
			global::Android.Util.IAttributeSet p1 = global::Java.Lang.Object.GetObject<global::Android.Util.IAttributeSet> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Init (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "GetInit_Landroid_content_Context_Landroid_util_AttributeSet_IHandler")]
		protected virtual unsafe void Init (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
		{
			if (id_init_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_init_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			// The same dispatch rule applies to init. A managed subclass overriding Init would
			// recurse here if the call were virtual.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_init_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		static Delegate cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_;
#pragma warning disable 0169
		static Delegate GetOnDrawableChanged_Landroid_graphics_drawable_Drawable_Handler ()
		{
			if (cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_ == null)
				cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDrawableChanged_Landroid_graphics_drawable_Drawable_);
			return cb_onDrawableChanged_Landroid_graphics_drawable_Drawable_;
		}

		static void n_OnDrawableChanged_Landroid_graphics_drawable_Drawable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The drawable is wrapped without ownership. It refers to the caller's Java object for
			// the duration of the callback.
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDrawableChanged (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onDrawableChanged' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
		[global::Android.Runtime.RegisterAttribute ("onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V", "GetOnDrawableChanged_Landroid_graphics_drawable_Drawable_Handler")]
		protected virtual unsafe void OnDrawableChanged (global::Android.Graphics.Drawables.Drawable p0)
		{
			if (id_onDrawableChanged_Landroid_graphics_drawable_Drawable_ == IntPtr.Zero)
				id_onDrawableChanged_Landroid_graphics_drawable_Drawable_ = JNIEnv.GetMethodID (class_ref, "onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onDrawableChanged_Landroid_graphics_drawable_Drawable_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDrawableChanged", "(Landroid/graphics/drawable/Drawable;)V"), new JValue (p0));
		}

		static Delegate cb_onImageMatrixChanged;
#pragma warning disable 0169
		static Delegate GetOnImageMatrixChangedHandler ()
		{
			if (cb_onImageMatrixChanged == null)
				cb_onImageMatrixChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnImageMatrixChanged);
			return cb_onImageMatrixChanged;
		}

		/// <summary>
		/// There are no arguments besides the instance, so only the view itself is resolved.
		/// </summary>
		static void n_OnImageMatrixChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed override runs on the thread that made the Java call.
			__this.OnImageMatrixChanged ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='onImageMatrixChanged' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("onImageMatrixChanged", "()V", "GetOnImageMatrixChangedHandler")]
		protected virtual unsafe void OnImageMatrixChanged ()
		{
			if (id_onImageMatrixChanged == IntPtr.Zero)
				id_onImageMatrixChanged = JNIEnv.GetMethodID (class_ref, "onImageMatrixChanged", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onImageMatrixChanged);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onImageMatrixChanged", "()V"));
		}

		static Delegate cb_onLayoutChanged_IIII;
#pragma warning disable 0169
		static Delegate GetOnLayoutChanged_IIIIHandler ()
		{
			if (cb_onLayoutChanged_IIII == null)
				cb_onLayoutChanged_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_OnLayoutChanged_IIII);
			return cb_onLayoutChanged_IIII;
		}

		/// <summary>
		/// The four ints are forwarded in the same order the Java side passed them. The "(IIII)V"
		/// signature gives no names, so their meaning rests on the Java method.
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
			if (id_onLayoutChanged_IIII == IntPtr.Zero)
				id_onLayoutChanged_IIII = JNIEnv.GetMethodID (class_ref, "onLayoutChanged", "(IIII)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onLayoutChanged_IIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onLayoutChanged", "(IIII)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

		static Delegate cb_onViewPortChanged_FFFF;
#pragma warning disable 0169
		static Delegate GetOnViewPortChanged_FFFFHandler ()
		{
			if (cb_onViewPortChanged_FFFF == null)
				cb_onViewPortChanged_FFFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float, float>) n_OnViewPortChanged_FFFF);
			return cb_onViewPortChanged_FFFF;
		}

		/// <summary>
		/// The floats arrive as JNI floats and are forwarded unchanged. The order must stay as in
		/// "(FFFF)V".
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
			if (id_onViewPortChanged_FFFF == IntPtr.Zero)
				id_onViewPortChanged_FFFF = JNIEnv.GetMethodID (class_ref, "onViewPortChanged", "(FFFF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onViewPortChanged_FFFF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onViewPortChanged", "(FFFF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

		static Delegate cb_onZoom_F;
#pragma warning disable 0169
		static Delegate GetOnZoom_FHandler ()
		{
			if (cb_onZoom_F == null)
				cb_onZoom_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_OnZoom_F);
			return cb_onZoom_F;
		}

		/// <summary>
		/// The float is forwarded as received.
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
			if (id_onZoom_F == IntPtr.Zero)
				id_onZoom_F = JNIEnv.GetMethodID (class_ref, "onZoom", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onZoom_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onZoom", "(F)V"), new JValue (p0));
		}

		static Delegate cb_onZoomAnimationCompleted_F;
#pragma warning disable 0169
		static Delegate GetOnZoomAnimationCompleted_FHandler ()
		{
			if (cb_onZoomAnimationCompleted_F == null)
				cb_onZoomAnimationCompleted_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_OnZoomAnimationCompleted_F);
			return cb_onZoomAnimationCompleted_F;
		}

		/// <summary>
		/// This follows the same shape as OnZoom, with its own cached delegate and method ID, so
		/// the two callbacks can be overridden independently.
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
			if (id_onZoomAnimationCompleted_F == IntPtr.Zero)
				id_onZoomAnimationCompleted_F = JNIEnv.GetMethodID (class_ref, "onZoomAnimationCompleted", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onZoomAnimationCompleted_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onZoomAnimationCompleted", "(F)V"), new JValue (p0));
		}

	}
}
