/*
 * Exposes a Java image view's zoom, redraw and listener methods to C#, and lets C# subclasses
 * override them. Each wrapper method looks up and caches its JNI method ID, then calls into Java.
 * Each static n_ callback is reached through a delegate that its Get…Handler builds once and
 * caches. The callback rebuilds managed objects from the raw handles and calls the same virtual
 * method, so a C# override runs when Java invokes it. The DrawableChanged and LayoutChange events
 * sit on top of the two listener setters, and the nested DisplayType class wraps a Java enum
 * through cached static field IDs.
 */
using System;
using Android.Runtime;

namespace IT.Norlarix.Android.Library.Imagezoom
{
	// Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']"
	public abstract partial class ImageViewTouchBase : global::Android.Widget.ImageView, global::IT.Norlarix.Android.Library.Imagezoom.Utils.IDisposable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='setOnDrawableChangedListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouchBase.OnDrawableChangeListener']]"
		[Register ("setOnDrawableChangedListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnDrawableChangeListener;)V", "GetSetOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_Handler")]
		public virtual void SetOnDrawableChangedListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener p0)
		{
			// The method ID is looked up only once, on the first call, and kept in a static field;
			// IntPtr.Zero marks "not yet resolved".
			if (id_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ == IntPtr.Zero)
				id_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_ = JNIEnv.GetMethodID (class_ref, "setOnDrawableChangedListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnDrawableChangeListener;)V");
			// An exact match means no C# subclass is involved, so a normal virtual call lets Java
			// pick the implementation. Otherwise a managed override exists, and the nonvirtual
			// call on ThresholdClass runs the Java base method directly. Take a C# subclass that
			// overrides this and calls base: a virtual call would go to the Java override that
			// forwards back to the C# code, and it would loop.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setOnDrawableChangedListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnDrawableChangeListener_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnDrawableChangedListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnDrawableChangeListener;)V"), new JValue (p0));
		}

		/// <summary>
		/// The Register attribute names this method as the way to fetch the native callback for
		/// setOnLayoutChangeListener. The delegate is created on first request and then reused.
		/// </summary>
		static Delegate GetSetOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_Handler ()
		{
			// Caching keeps one delegate alive in a static field, so the function pointer handed
			// to Java is never collected while Java may still call it.
			if (cb_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_ == null)
				cb_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_);
			return cb_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_;
		}

		/// <summary>
		/// Runs when Java calls setOnLayoutChangeListener on an object whose Java side belongs to a
		/// C# subclass. It routes the call into the managed virtual method so overrides take
		/// effect.
		/// </summary>
		private static void n_SetOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer means the wrapper does not take ownership of the JNI reference Java
			// passed in, because that reference belongs to the native call frame.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A null Java listener handle becomes a null managed listener, which is then passed on
			// as is.
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListener p0 = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnLayoutChangeListener (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='setOnLayoutChangeListener' and count(parameter)=1 and parameter[1][@type='it.norlarix.android.library.imagezoom.ImageViewTouchBase.OnLayoutChangeListener']]"
		[Register ("setOnLayoutChangeListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnLayoutChangeListener;)V", "GetSetOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_Handler")]
		public virtual void SetOnLayoutChangeListener (global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListener p0)
		{
			// The same lazy method-ID cache pattern as the drawable listener setter, keyed to the
			// layout listener signature.
			if (id_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_ == IntPtr.Zero)
				id_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_ = JNIEnv.GetMethodID (class_ref, "setOnLayoutChangeListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnLayoutChangeListener;)V");
			// For the base type this is a virtual Java call. For a C# subclass it is a nonvirtual
			// call, so a base call from an override does not re-enter that override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setOnLayoutChangeListener_Lit_norlarix_android_library_imagezoom_ImageViewTouchBase_OnLayoutChangeListener_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnLayoutChangeListener", "(Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$OnLayoutChangeListener;)V"), new JValue (p0));
		}

		/// <summary>
		/// Supplies the native callback for stopAllAnimations, a method that takes no arguments, so
		/// the delegate carries only the environment and object handles.
		/// </summary>
		static Delegate GetStopAllAnimationsHandler ()
		{
			if (cb_stopAllAnimations == null)
				cb_stopAllAnimations = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopAllAnimations);
			return cb_stopAllAnimations;
		}

		/// <summary>
		/// Java reaches this when stopAllAnimations is invoked on a C#-subclassed instance; it
		/// forwards to the protected virtual method.
		/// </summary>
		static void n_StopAllAnimations (IntPtr jnienv, IntPtr native__this)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopAllAnimations ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='stopAllAnimations' and count(parameter)=0]"
		[Register ("stopAllAnimations", "()V", "GetStopAllAnimationsHandler")]
		protected virtual void StopAllAnimations ()
		{
			// Resolves the ID from class_ref with the empty-argument, void-return signature "()V".
			if (id_stopAllAnimations == IntPtr.Zero)
				id_stopAllAnimations = JNIEnv.GetMethodID (class_ref, "stopAllAnimations", "()V");
			// With no arguments, both branches pass only the object handle and the method ID.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_stopAllAnimations);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopAllAnimations", "()V"));
		}

		/// <summary>
		/// Builds and caches the delegate that Java uses to reach the managed UpdateDrawable
		/// override.
		/// </summary>
		static Delegate GetUpdateDrawable_Landroid_graphics_drawable_Drawable_Handler ()
		{
			if (cb_updateDrawable_Landroid_graphics_drawable_Drawable_ == null)
				cb_updateDrawable_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateDrawable_Landroid_graphics_drawable_Drawable_);
			return cb_updateDrawable_Landroid_graphics_drawable_Drawable_;
		}

		/// <summary>
		/// Receives three raw pointers: the JNI environment, the Java object, and the Drawable
		/// argument.
		/// </summary>
		static void n_UpdateDrawable_Landroid_graphics_drawable_Drawable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Drawable is wrapped without taking ownership. If Java passed null, the managed
			// argument is null.
			global::Android.Graphics.Drawables.Drawable p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UpdateDrawable (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='updateDrawable' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
		[Register ("updateDrawable", "(Landroid/graphics/drawable/Drawable;)V", "GetUpdateDrawable_Landroid_graphics_drawable_Drawable_Handler")]
		protected virtual void UpdateDrawable (global::Android.Graphics.Drawables.Drawable p0)
		{
			// The signature takes one android.graphics.drawable.Drawable and returns void,
			// matching the Register attribute above.
			if (id_updateDrawable_Landroid_graphics_drawable_Drawable_ == IntPtr.Zero)
				id_updateDrawable_Landroid_graphics_drawable_Drawable_ = JNIEnv.GetMethodID (class_ref, "updateDrawable", "(Landroid/graphics/drawable/Drawable;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_updateDrawable_Landroid_graphics_drawable_Drawable_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "updateDrawable", "(Landroid/graphics/drawable/Drawable;)V"), new JValue (p0));
		}

		/// <summary>
		/// The delegate type has four IntPtr parameters: environment, object, RectF and PointF.
		/// </summary>
		static Delegate GetUpdateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_Handler ()
		{
			if (cb_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_ == null)
				cb_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_UpdateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_);
			return cb_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_;
		}

		/// <summary>
		/// Both graphics arguments arrive as raw handles and are wrapped before UpdateRect is
		/// called, keeping their original order.
		/// </summary>
		static void n_UpdateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.RectF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.PointF p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.UpdateRect (p0, p1);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='updateRect' and count(parameter)=2 and parameter[1][@type='android.graphics.RectF'] and parameter[2][@type='android.graphics.PointF']]"
		[Register ("updateRect", "(Landroid/graphics/RectF;Landroid/graphics/PointF;)V", "GetUpdateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_Handler")]
		protected virtual void UpdateRect (global::Android.Graphics.RectF p0, global::Android.Graphics.PointF p1)
		{
			// "(Landroid/graphics/RectF;Landroid/graphics/PointF;)V" picks the RectF, PointF
			// overload; the parameter order in the signature must match the JValue order below.
			if (id_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_ = JNIEnv.GetMethodID (class_ref, "updateRect", "(Landroid/graphics/RectF;Landroid/graphics/PointF;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_updateRect_Landroid_graphics_RectF_Landroid_graphics_PointF_, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "updateRect", "(Landroid/graphics/RectF;Landroid/graphics/PointF;)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// ZoomTo has four overloads, and each keeps its own delegate and method-ID caches,
		/// distinguished by JNI signature suffixes (F, FFF, FFFJ, FJ).
		/// </summary>
		static Delegate GetZoomTo_FHandler ()
		{
			if (cb_zoomTo_F == null)
				cb_zoomTo_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_ZoomTo_F);
			return cb_zoomTo_F;
		}

		/// <summary>
		/// The float argument is passed by value straight from Java, so only the object handle
		/// needs wrapping.
		/// </summary>
		static void n_ZoomTo_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ZoomTo (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='zoomTo' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("zoomTo", "(F)V", "GetZoomTo_FHandler")]
		protected virtual void ZoomTo (float p0)
		{
			// "(F)V" selects the one-float overload; using the signature of another overload here
			// would resolve a different Java method.
			if (id_zoomTo_F == IntPtr.Zero)
				id_zoomTo_F = JNIEnv.GetMethodID (class_ref, "zoomTo", "(F)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_zoomTo_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "zoomTo", "(F)V"), new JValue (p0));
		}

		/// <summary>
		/// The delegate shape (IntPtr, IntPtr, float, float, float) has to match the three-float
		/// Java signature exactly, or the native call would read its arguments wrongly.
		/// </summary>
		static Delegate GetZoomTo_FFFHandler ()
		{
			if (cb_zoomTo_FFF == null)
				cb_zoomTo_FFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float>) n_ZoomTo_FFF);
			return cb_zoomTo_FFF;
		}

		/// <summary>
		/// The three floats are forwarded in the order Java supplied them.
		/// </summary>
		static void n_ZoomTo_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ZoomTo (p0, p1, p2);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='zoomTo' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("zoomTo", "(FFF)V", "GetZoomTo_FFFHandler")]
		protected virtual void ZoomTo (float p0, float p1, float p2)
		{
			if (id_zoomTo_FFF == IntPtr.Zero)
				id_zoomTo_FFF = JNIEnv.GetMethodID (class_ref, "zoomTo", "(FFF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_zoomTo_FFF, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "zoomTo", "(FFF)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// In JNI signatures J denotes a Java long, which maps to a C# long in the delegate type.
		/// </summary>
		static Delegate GetZoomTo_FFFJHandler ()
		{
			if (cb_zoomTo_FFFJ == null)
				cb_zoomTo_FFFJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float, long>) n_ZoomTo_FFFJ);
			return cb_zoomTo_FFFJ;
		}

		/// <summary>
		/// Mixes three floats and one long; the primitives need no wrapping or ownership handling.
		/// </summary>
		static void n_ZoomTo_FFFJ (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2, long p3)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ZoomTo (p0, p1, p2, p3);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='zoomTo' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='long']]"
		[Register ("zoomTo", "(FFFJ)V", "GetZoomTo_FFFJHandler")]
		protected virtual void ZoomTo (float p0, float p1, float p2, long p3)
		{
			// Resolves "(FFFJ)V"; each JValue below wraps one primitive in the signature's order.
			if (id_zoomTo_FFFJ == IntPtr.Zero)
				id_zoomTo_FFFJ = JNIEnv.GetMethodID (class_ref, "zoomTo", "(FFFJ)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_zoomTo_FFFJ, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "zoomTo", "(FFFJ)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
		}

		/// <summary>
		/// The callback for the float-and-long overload, the only ZoomTo overload that is public
		/// here.
		/// </summary>
		static Delegate GetZoomTo_FJHandler ()
		{
			if (cb_zoomTo_FJ == null)
				cb_zoomTo_FJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, long>) n_ZoomTo_FJ);
			return cb_zoomTo_FJ;
		}

		/// <summary>
		/// Forwards to the public virtual ZoomTo(float, long), so a C# override of it also receives
		/// calls that start in Java.
		/// </summary>
		static void n_ZoomTo_FJ (IntPtr jnienv, IntPtr native__this, float p0, long p1)
		{
			global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase __this = global::Java.Lang.Object.GetObject<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ZoomTo (p0, p1);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase']/method[@name='zoomTo' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='long']]"
		[Register ("zoomTo", "(FJ)V", "GetZoomTo_FJHandler")]
		public virtual void ZoomTo (float p0, long p1)
		{
			// Follows the same cache and threshold dispatch as the other overloads, with signature
			// "(FJ)V".
			if (id_zoomTo_FJ == IntPtr.Zero)
				id_zoomTo_FJ = JNIEnv.GetMethodID (class_ref, "zoomTo", "(FJ)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_zoomTo_FJ, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "zoomTo", "(FJ)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Turns the single Java listener slot into a multicast C# event; it depends on
		/// SetOnDrawableChangedListener and the weak implementor field staying in step.
		/// </summary>
		public event EventHandler<DrawableChangeEventArgs> DrawableChanged {
			add {
				// If no live implementor is held in the weak reference, a new one is built through
				// the factory and passed to SetOnDrawableChangedListener. The handler is then
				// added to that implementor, so later subscribers reuse it.
				global::Java.Interop.EventHelper.AddEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListenerImplementor>(
						ref weak_implementor_SetOnDrawableChangedListener,
						__CreateIOnDrawableChangeListenerImplementor,
						SetOnDrawableChangedListener,
						(__h) => __h.Handler += value);
			}
			// Removing a handler that was never added leaves the implementor unchanged.
			remove {
				// After the handler is removed, __IsEmpty is checked. Once no handlers remain, the
				// Java listener is cleared by passing null to the setter.
				global::Java.Interop.EventHelper.RemoveEventHandler<ImageViewTouchBase.IOnDrawableChangeListener, ImageViewTouchBase.IOnDrawableChangeListenerImplementor> (
						ref weak_implementor_SetOnDrawableChangedListener,
						(w) => global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnDrawableChangeListenerImplementor.__IsEmpty (w),
						(t) => SetOnDrawableChangedListener (null),
						(__h) => __h.Handler -= value);
			}
		}
		/// <summary>
		/// The factory gives the implementor this view as its sender, which is the object raised
		/// with each event.
		/// </summary>
		ImageViewTouchBase.IOnDrawableChangeListenerImplementor __CreateIOnDrawableChangeListenerImplementor ()
		{
			return new ImageViewTouchBase.IOnDrawableChangeListenerImplementor (this);
		}

		/// <summary>
		/// Works like DrawableChanged, but for the layout listener, with its own weak implementor
		/// field.
		/// </summary>
		public event EventHandler<LayoutChangeEventArgs> LayoutChange {
			add {
				// The first subscription installs the Java listener through
				// SetOnLayoutChangeListener; later ones only add to the Handler chain.
				global::Java.Interop.EventHelper.AddEventHandler<global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListener, global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListenerImplementor>(
						ref weak_implementor_SetOnLayoutChangeListener,
						__CreateIOnLayoutChangeListenerImplementor,
						SetOnLayoutChangeListener,
						(__h) => __h.Handler += value);
			}
			// Clearing the last handler calls SetOnLayoutChangeListener(null), so Java stops
			// calling back into an empty implementor.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<ImageViewTouchBase.IOnLayoutChangeListener, ImageViewTouchBase.IOnLayoutChangeListenerImplementor> (
						ref weak_implementor_SetOnLayoutChangeListener,
						(w) => global::IT.Norlarix.Android.Library.Imagezoom.ImageViewTouchBase.IOnLayoutChangeListenerImplementor.__IsEmpty (w),
						(t) => SetOnLayoutChangeListener (null),
						(__h) => __h.Handler -= value);
			}
		}
		/// <summary>
		/// Passes this view as the sender for LayoutChange events.
		/// </summary>
		ImageViewTouchBase.IOnLayoutChangeListenerImplementor __CreateIOnLayoutChangeListenerImplementor ()
		{
			return new ImageViewTouchBase.IOnLayoutChangeListenerImplementor (this);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase.DisplayType']"
		[global::Android.Runtime.Register ("it/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType", DoNotGenerateAcw=true)]
		public sealed partial class DisplayType : global::Java.Lang.Enum
		{
			/// <summary>
			/// Holds the cached class handle that JNIEnv.FindClass fills in through its ref
			/// parameter.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Each read goes through FindClass with the cached handle, so the class lookup happens
			/// once.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("it/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType", ref java_class_handle);
				}
			}
			/// <summary>
			/// DisplayType is sealed, so ThresholdClass and ThresholdType both point to the enum
			/// class itself.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			protected override global::System.Type ThresholdType {
				get { return typeof (ImageViewTouchBase.DisplayType); }
			}

			/// <summary>
			/// Only the runtime builds these wrappers, from an existing Java reference, because
			/// Java enum constants cannot be created from C#.
			/// </summary>
			internal DisplayType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Caches the ID of the static valueOf method.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase.DisplayType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;", "")]
			public static ImageViewTouchBase.DisplayType ValueOf (string /* plain java.lang.String */ p0)
			{
				// GetStaticMethodID is needed because valueOf is static; its return type in the
				// signature is the enum class.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
				// Creates a Java string as a local reference, which is freed after the call
				// returns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// As with any Java enum's valueOf, an unknown name makes Java throw
				// IllegalArgumentException instead of returning.
				var __ret = JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0));
				// TransferLocalRef hands the returned local reference to the wrapper, so it must
				// not be deleted separately.
				var __rsval = Java.Lang.Object.GetObject<ImageViewTouchBase.DisplayType> (__ret, JniHandleOwnership.TransferLocalRef);
				// The string argument is deleted only after the call, because Java needs it while
				// valueOf runs.
				JNIEnv.DeleteLocalRef (native_p0);
				return __rsval;
			}

			static IntPtr id_values;
			/// <summary>
			/// Caches the static field ID for FIT_IF_BIGGER; it is shared by both the getter and
			/// the setter.
			/// </summary>
			static IntPtr FIT_IF_BIGGER_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase.DisplayType']/field[@name='FIT_IF_BIGGER']"
			[Register ("FIT_IF_BIGGER")]
			public static ImageViewTouchBase.DisplayType FitIfBigger {
				// Each read fetches the current static field value from Java, so the result
				// reflects any value written through the setter.
				get {
					if (FIT_IF_BIGGER_jfieldId == IntPtr.Zero)
						FIT_IF_BIGGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FIT_IF_BIGGER", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					// GetStaticObjectField returns a new local reference, which the next line
					// transfers to the wrapper.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FIT_IF_BIGGER_jfieldId);
					return Java.Lang.Object.GetObject<ImageViewTouchBase.DisplayType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				// Writing needs the same field ID, so the setter resolves it too if the getter has
				// not run yet.
				set {
					if (FIT_IF_BIGGER_jfieldId == IntPtr.Zero)
						FIT_IF_BIGGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FIT_IF_BIGGER", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					// Turns the managed value into a temporary local reference for the JNI call; a
					// null value gives a null handle.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, FIT_IF_BIGGER_jfieldId, native_value);
					// SetStaticField stores its own reference in the field, so the temporary local
					// reference can be freed right away.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Follows the same read and write pattern as FitIfBigger, for the FIT_TO_SCREEN
			/// constant.
			/// </summary>
			static IntPtr FIT_TO_SCREEN_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase.DisplayType']/field[@name='FIT_TO_SCREEN']"
			[Register ("FIT_TO_SCREEN")]
			public static ImageViewTouchBase.DisplayType FitToScreen {
				get {
					if (FIT_TO_SCREEN_jfieldId == IntPtr.Zero)
						FIT_TO_SCREEN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FIT_TO_SCREEN", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FIT_TO_SCREEN_jfieldId);
					return Java.Lang.Object.GetObject<ImageViewTouchBase.DisplayType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (FIT_TO_SCREEN_jfieldId == IntPtr.Zero)
						FIT_TO_SCREEN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FIT_TO_SCREEN", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, FIT_TO_SCREEN_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// The field ID cache for NONE, resolved lazily and used for both reading and writing.
			/// </summary>
			static IntPtr NONE_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='it.norlarix.android.library.imagezoom']/class[@name='ImageViewTouchBase.DisplayType']/field[@name='NONE']"
			[Register ("NONE")]
			public static ImageViewTouchBase.DisplayType None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId);
					return Java.Lang.Object.GetObject<ImageViewTouchBase.DisplayType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lit/norlarix/android/library/imagezoom/ImageViewTouchBase$DisplayType;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NONE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

		}
	}
}
