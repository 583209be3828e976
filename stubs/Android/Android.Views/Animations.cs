// Stand-in for Android.Views.Animations, Android.Animation and Android.Views.InputMethods: animations end at once (their final frame is applied and their end listeners run from the main looper); there is no keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator { }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { }

    public static class AnimationUtils
    {
        public static IInterpolator LoadInterpolator(Context context, int id)
        {
            // Any id other than the linear interpolator's gives an accelerate-decelerate
            // interpolator here, without looking the resource up; Android loads whatever
            // interpolator the id names and throws for an unknown one.
            return id == Android.Resource.Interpolator.Linear ? new LinearInterpolator() : new AccelerateDecelerateInterpolator();
        }
    }

    public class Transformation : Java.Lang.Object
    {
        public float Alpha { get; set; } = 1;
    }

    public abstract class Animation : Java.Lang.Object
    {
        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; private set; }
        }

        protected Animation() { }

        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator Interpolator { get; set; }
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }

        // Started on a view: from the main looper it jumps to its last frame and, unless it repeats forever, ends.
        internal void Run(View view)
        {
            AndroidHost.Enqueue(view, this, () =>
            {
                var t = new Transformation();
                ApplyTransformation(1f, t);
                if (FillAfter) view.Alpha = t.Alpha;
                if (RepeatCount < 0) return;
                if (AnimationEnd != null) AnimationEnd(this, new AnimationEndEventArgs(this));
            }, 0);
        }
    }

    public class AlphaAnimation : Animation
    {
        readonly float from, to;
        public AlphaAnimation(float fromAlpha, float toAlpha) { from = fromAlpha; to = toAlpha; }
        protected override void ApplyTransformation(float interpolatedTime, Transformation t) { t.Alpha = from + (to - from) * interpolatedTime; }
    }

    public class RotateAnimation : Animation
    {
        /// <summary>
        /// All four arguments are dropped and the transformation is left untouched, so running this
        /// animation leaves the view as it was; Android rotates the view's drawing around the
        /// pivot.
        /// </summary>
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { }
    }

}

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject { }

    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        public virtual long Duration { get; set; } = 300;
        /// <summary>
        /// The interpolator is not kept, unlike Android's animators, which store it and shape their
        /// timing with it.
        /// </summary>
        public virtual void SetInterpolator(ITimeInterpolator value) { }
        protected virtual void ApplyEnd() { }

        // Ends at once: from the main looper it takes its end values.
        public virtual void Start() { AndroidHost.Post(ApplyEnd); }
    }

    public class ValueAnimator : Animator
    {
        protected float[] Values = new float[0];
    }

    // Sets the named property of its target (a view's alpha, translationX/Y, scaleX/Y, rotation, x, y or a C# property) to its last value.
    public sealed class ObjectAnimator : ValueAnimator
    {
        public Java.Lang.Object Target { get; set; }
        public string PropertyName { get; set; }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            return new ObjectAnimator { Target = target, PropertyName = propertyName, Values = values };
        }

        protected override void ApplyEnd()
        {
            if (Values.Length == 0 || Target == null) return;
            var v = Values[Values.Length - 1];
            var view = Target as View;
            switch (PropertyName.ToLowerInvariant())
            {
                case "x": if (view != null) view.SetX(v); return;
                case "y": if (view != null) view.SetY(v); return;
            }
            var p = Target.GetType().GetProperties().FirstOrDefault(x => string.Equals(x.Name, PropertyName, StringComparison.OrdinalIgnoreCase) && x.PropertyType == typeof(float) && x.CanWrite);
            if (p != null) p.SetValue(Target, v);
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> children = new List<Animator>();
        public void PlayTogether(params Animator[] items) { children.AddRange(items); }
        public new AnimatorSet SetDuration(long duration) { Duration = duration; foreach (var c in children) c.Duration = duration; return this; }
        public override void SetInterpolator(ITimeInterpolator value) { foreach (var c in children) c.SetInterpolator(value); }
        public override void Start() { foreach (var c in children) c.Start(); base.Start(); }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Go = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0 }

    [Flags]
    public enum ShowSoftInputFlags { None = 0 }

    // There is no soft keyboard: showing and hiding it only records whether it would be up.
    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();
        public bool IsActive { get; private set; }
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { var was = IsActive; IsActive = false; return was; }
        public void ToggleSoftInputFromWindow(IBinder windowToken, ShowSoftInputFlags showFlags, HideSoftInputFlags hideFlags) { IsActive = !IsActive; }
        protected override void Dispose(bool disposing) { }
    }
}
