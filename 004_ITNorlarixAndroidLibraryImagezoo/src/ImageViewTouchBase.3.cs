using System;
using Android.Runtime;

namespace IT.Norlarix.Android.Library.Imagezoom {
	[global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouchBase", DoNotGenerateAcw=true)]
	public abstract partial class ImageViewTouchBase : global::Android.Widget.ImageView, global::IT.Norlarix.Android.Library.Imagezoom.Utils.IDisposable {
#pragma warning disable 0169
		/// <summary>
		/// Java calls this only when it binds the native method named in the Register attribute on
		/// PanBy. The delegate is created lazily and then reused. It is kept in a static field so
		/// the garbage collector does not free it while Java still holds the native pointer.
		/// </summary>
		static Delegate GetPanBy_DDHandler ()
		{
			if (cb_panBy_DD == null)
				cb_panBy_DD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double>) n_PanBy_DD);
			return cb_panBy_DD;
		}

		/// <summary>
		/// Java calls in here when panBy runs on a Java object backed by a managed peer.
		/// DoNotTransfer leaves ownership of the incoming reference with the caller, so this method
		/// must not release it.
		/// </summary>
		static void n_PanBy_DD (IntPtr jnienv, IntPtr native__this, double p0, double p1)
		{
			// GetObject returns the managed peer already registered for this handle, or wraps it
			// if none exists. The call below then runs any managed override of PanBy.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PanBy (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// The JNI signature "(DD)V" takes two doubles and returns void. It must match the Java
		/// method exactly, or GetMethodID will not find it.
		/// </summary>
		[global::Android.Runtime.Register ("panBy", "(DD)V", "GetPanBy_DDHandler")]
		protected virtual unsafe void PanBy (double p0, double p1)
		{
			// The method ID is looked up once and cached in a static field. IntPtr.Zero means it
			// has not been resolved yet. Two threads may both resolve it, and both get the same
			// ID.
			if (id_panBy_DD == IntPtr.Zero)
				id_panBy_DD = JNIEnv.GetMethodID (class_ref, "panBy", "(DD)V");
			// Only an instance whose runtime type is exactly ThresholdType is a direct wrapper, so
			// a virtual Java call is used and any Java override runs. A managed subclass takes the
			// nonvirtual path instead, because a virtual call would go back through n_PanBy_DD
			// into the managed override and recurse without end.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_panBy_DD, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "panBy", "(DD)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		static Delegate GetPostScale_FFFHandler ()
		{
			if (cb_postScale_FFF == null)
				cb_postScale_FFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float>) n_PostScale_FFF);
			return cb_postScale_FFF;
		}

		/// <summary>
		/// The three floats arrive in Java order and are passed through unchanged. Reordering them
		/// here would swap the arguments seen by an override.
		/// </summary>
		static void n_PostScale_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostScale (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature "(FFF)V" must stay in step with the delegate type in
		/// GetPostScale_FFFHandler, which takes the same three floats after the env and this
		/// pointers.
		/// </summary>
		[global::Android.Runtime.Register ("postScale", "(FFF)V", "GetPostScale_FFFHandler")]
		protected virtual unsafe void PostScale (float p0, float p1, float p2)
		{
			if (id_postScale_FFF == IntPtr.Zero)
				id_postScale_FFF = JNIEnv.GetMethodID (class_ref, "postScale", "(FFF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_postScale_FFF, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postScale", "(FFF)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

#pragma warning disable 0169
		static Delegate GetPostTranslate_FFHandler ()
		{
			if (cb_postTranslate_FF == null)
				cb_postTranslate_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_PostTranslate_FF);
			return cb_postTranslate_FF;
		}

		static void n_PostTranslate_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostTranslate (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("postTranslate", "(FF)V", "GetPostTranslate_FFHandler")]
		protected virtual unsafe void PostTranslate (float p0, float p1)
		{
			if (id_postTranslate_FF == IntPtr.Zero)
				id_postTranslate_FF = JNIEnv.GetMethodID (class_ref, "postTranslate", "(FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_postTranslate_FF, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postTranslate", "(FF)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		static Delegate GetPrintMatrix_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_printMatrix_Landroid_graphics_Matrix_ == null)
				cb_printMatrix_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PrintMatrix_Landroid_graphics_Matrix_);
			return cb_printMatrix_Landroid_graphics_Matrix_;
		}

		static void n_PrintMatrix_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Matrix argument is wrapped without taking ownership of its reference. A null
			// Java reference gives a null Matrix, which is passed to PrintMatrix as is.
			global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PrintMatrix (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("printMatrix", "(Landroid/graphics/Matrix;)V", "GetPrintMatrix_Landroid_graphics_Matrix_Handler")]
		public virtual unsafe void PrintMatrix (global::Android.Graphics.Matrix p0)
		{
			if (id_printMatrix_Landroid_graphics_Matrix_ == IntPtr.Zero)
				id_printMatrix_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "printMatrix", "(Landroid/graphics/Matrix;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_printMatrix_Landroid_graphics_Matrix_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "printMatrix", "(Landroid/graphics/Matrix;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		static Delegate GetResetDisplayHandler ()
		{
			if (cb_resetDisplay == null)
				cb_resetDisplay = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetDisplay);
			return cb_resetDisplay;
		}

		static void n_ResetDisplay (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetDisplay ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("resetDisplay", "()V", "GetResetDisplayHandler")]
		public virtual unsafe void ResetDisplay ()
		{
			if (id_resetDisplay == IntPtr.Zero)
				id_resetDisplay = JNIEnv.GetMethodID (class_ref, "resetDisplay", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_resetDisplay);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetDisplay", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetResetMatrixHandler ()
		{
			if (cb_resetMatrix == null)
				cb_resetMatrix = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetMatrix);
			return cb_resetMatrix;
		}

		static void n_ResetMatrix (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetMatrix ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("resetMatrix", "()V", "GetResetMatrixHandler")]
		public virtual unsafe void ResetMatrix ()
		{
			if (id_resetMatrix == IntPtr.Zero)
				id_resetMatrix = JNIEnv.GetMethodID (class_ref, "resetMatrix", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_resetMatrix);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetMatrix", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetScrollBy_FFHandler ()
		{
			if (cb_scrollBy_FF == null)
				cb_scrollBy_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_ScrollBy_FF);
			return cb_scrollBy_FF;
		}

		static void n_ScrollBy_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollBy (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("scrollBy", "(FF)V", "GetScrollBy_FFHandler")]
		public virtual unsafe void ScrollBy (float p0, float p1)
		{
			if (id_scrollBy_FF == IntPtr.Zero)
				id_scrollBy_FF = JNIEnv.GetMethodID (class_ref, "scrollBy", "(FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_scrollBy_FF, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scrollBy", "(FF)V"), new JValue (p0), new JValue (p1));
		}

#pragma warning disable 0169
		/// <summary>
		/// This overload adds a long, which is J in the JNI signature. It has its own cached
		/// delegate and method ID, so it never collides with scrollBy(FF).
		/// </summary>
		static Delegate GetScrollBy_FFJHandler ()
		{
			if (cb_scrollBy_FFJ == null)
				cb_scrollBy_FFJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, long>) n_ScrollBy_FFJ);
			return cb_scrollBy_FFJ;
		}

		static void n_ScrollBy_FFJ (IntPtr jnienv, IntPtr native__this, float p0, float p1, long p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollBy (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overloads are told apart only by the JNI signature string. "(FFJ)V" and "(FF)V" must
		/// each map to their own ID field and handler.
		/// </summary>
		[global::Android.Runtime.Register ("scrollBy", "(FFJ)V", "GetScrollBy_FFJHandler")]
		protected virtual unsafe void ScrollBy (float p0, float p1, long p2)
		{
			if (id_scrollBy_FFJ == IntPtr.Zero)
				id_scrollBy_FFJ = JNIEnv.GetMethodID (class_ref, "scrollBy", "(FFJ)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_scrollBy_FFJ, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scrollBy", "(FFJ)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

#pragma warning disable 0169
		static Delegate GetSetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler ()
		{
			if (cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == null)
				cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_);
			return cb_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_;
		}

		static void n_SetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The DisplayType value arrives as a Java object reference, not as an integer. It is
			// mapped back to its managed wrapper without taking ownership.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0 = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetDisplayType (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The nested Java type is written with '$' in the signature, which is JNI's form for inner
		/// classes. Changing it to '.' would make the method lookup fail.
		/// </summary>
		[global::Android.Runtime.Register ("setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V", "GetSetDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_Handler")]
		public virtual unsafe void SetDisplayType (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.DisplayType p0)
		{
			if (id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ == IntPtr.Zero)
				id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_ = JNIEnv.GetMethodID (class_ref, "setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setDisplayType_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_DisplayType_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDisplayType", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		static Delegate GetSetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FFHandler ()
		{
			if (cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF == null)
				cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n_SetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF);
			return cb_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF;
		}

		/// <summary>
		/// The Bitmap and the Matrix are each wrapped separately from borrowed references. The two
		/// floats follow them in the same order as in the Java signature.
		/// </summary>
		static void n_SetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetImageBitmap (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// The two trailing floats are passed straight to Java with no range check here. Any limits
		/// on them are enforced only on the Java side.
		/// </summary>
		[global::Android.Runtime.Register ("setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V", "GetSetImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FFHandler")]
		public virtual unsafe void SetImageBitmap (global::Android.Graphics.Bitmap p0, global::Android.Graphics.Matrix p1, float p2, float p3)
		{
			if (id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF == IntPtr.Zero)
				id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF = JNIEnv.GetMethodID (class_ref, "setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImageBitmap_Landroid_graphics_Bitmap_Landroid_graphics_Matrix_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageBitmap", "(Landroid/graphics/Bitmap;Landroid/graphics/Matrix;FF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

#pragma warning disable 0169
		static Delegate GetSetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FFHandler ()
		{
			if (cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF == null)
				cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float, float>) n_SetImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF);
			return cb_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF;
		}

		/// <summary>
		/// This mirrors the Bitmap handler but takes a Drawable. The two must keep separate
		/// delegate and ID fields, because their signatures differ only in the first argument type.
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
			if (id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF == IntPtr.Zero)
				id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF = JNIEnv.GetMethodID (class_ref, "setImageDrawable", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImageDrawable_Landroid_graphics_drawable_Drawable_Landroid_graphics_Matrix_FF, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageDrawable", "(Landroid/graphics/drawable/Drawable;Landroid/graphics/Matrix;FF)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

#pragma warning disable 0169
		static Delegate GetSetMaxScale_FHandler ()
		{
			if (cb_setMaxScale_F == null)
				cb_setMaxScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxScale_F);
			return cb_setMaxScale_F;
		}

		static void n_SetMaxScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxScale (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// SetMaxScale and SetMinScale are separate Java calls. Nothing here checks that the
		/// minimum is less than or equal to the maximum, so the order of the two calls is left to
		/// the caller.
		/// </summary>
		[global::Android.Runtime.Register ("setMaxScale", "(F)V", "GetSetMaxScale_FHandler")]
		protected virtual unsafe void SetMaxScale (float p0)
		{
			if (id_setMaxScale_F == IntPtr.Zero)
				id_setMaxScale_F = JNIEnv.GetMethodID (class_ref, "setMaxScale", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMaxScale_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxScale", "(F)V"), new JValue (p0));
		}

#pragma warning disable 0169
		static Delegate GetSetMinScale_FHandler ()
		{
			if (cb_setMinScale_F == null)
				cb_setMinScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinScale_F);
			return cb_setMinScale_F;
		}

		static void n_SetMinScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMinScale (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setMinScale", "(F)V", "GetSetMinScale_FHandler")]
		protected virtual unsafe void SetMinScale (float p0)
		{
			if (id_setMinScale_F == IntPtr.Zero)
				id_setMinScale_F = JNIEnv.GetMethodID (class_ref, "setMinScale", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMinScale_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinScale", "(F)V"), new JValue (p0));
		}

#pragma warning disable 0169
		static Delegate GetSetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_Handler ()
		{
			if (cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ == null)
				cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_);
			return cb_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_;
		}

		static void n_SetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is wrapped as the managed interface type. The Java object is looked up
			// through its handle, and the caller keeps ownership of the reference.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener p0 = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDrawableChangedListener (p0);
		}
#pragma warning restore 0169
	}
}
