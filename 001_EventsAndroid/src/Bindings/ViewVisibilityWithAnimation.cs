/*
 * Binds a ViewStates value to a view's visibility with a 100 ms alpha fade. Showing makes the view
 * visible at alpha 0 and fades it to 1. Hiding fades it to 0 while it stays visible, and a
 * listener applies the requested state once the animation ends.
 */
using System;
using Android.Animation;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Events.Android.Bindings
{
    sealed class ViewVisibilityWithAnimation : MvxAndroidTargetBinding
    {
        public ViewVisibilityWithAnimation(View target) : base(target) { }

        public override Type TargetType { get { return typeof(ViewStates); } }

        /// <summary>
        /// Holds the target state and applies it only in OnAnimationEnd; the other callbacks do
        /// nothing.
        /// </summary>
        sealed class AnimationListener : Java.Lang.Object, Animator.IAnimatorListener
        {
            private readonly View _view;
            private readonly ViewStates _finalState;

            public AnimationListener(View view, ViewStates finalState)
            {
                _view = view;
                _finalState = finalState;
            }

            public void OnAnimationCancel(Animator animation)
            {
            }

            public void OnAnimationEnd(Animator animation)
            {
                _view.Visibility = _finalState;
            }

            public void OnAnimationRepeat(Animator animation)
            {

            }

            public void OnAnimationStart(Animator animation)
            {
            }

        }

        protected override void SetValueImpl(object target, object value)
        {
            var view = (View)target;
            var state = (ViewStates)value;
            // Visible fades to 1, and any other state, Gone or Invisible, fades to 0. For example,
            // Gone gives final 0 and start 1.
            var final = state == ViewStates.Visible ? 1f : 0f;
            var start = state == ViewStates.Visible ? 0f : 1f;
            if (state == ViewStates.Visible)
            {
                // The view has to be visible before the fade starts, or the fade-in would not be
                // seen. Starting at alpha 0 keeps it from showing at full opacity first.
                view.Alpha = 0;
                view.Visibility = ViewStates.Visible;
            }

            view.Animate()
                .AlphaBy(start)
                .Alpha(final)
                .SetListener(new AnimationListener(view, state))
                .SetDuration(100)
                .Start();
        }
    }
}
