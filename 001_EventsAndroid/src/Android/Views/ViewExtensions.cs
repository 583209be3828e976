/*
 * Extension helpers for Android views. Some of them choose between the pre-API-16 call and the
 * newer one. AddOnGlobalLayoutAction registers a listener that runs once: on its first layout pass
 * it unregisters itself through SafeRemoveOnGlobalLayoutListener and then runs the action.
 * UpdateParams returns a builder that changes the view's current layout parameters object, and the
 * view only sees the result when Apply is called.
 */
using System;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Events.Android.Utils;
using Java.Lang;

namespace Android.Views
{
    using System;

    using Object = Java.Lang.Object;

    internal static class ViewExtensions
	{
		public static void SafeRemoveOnGlobalLayoutListener(this ViewTreeObserver self, ViewTreeObserver.IOnGlobalLayoutListener listener)
		{
			// A ViewTreeObserver can stop being alive, and Android throws IllegalStateException if
			// a listener is removed from a dead one, so in that case the call does nothing.
			if (self.IsAlive)
			{
				// API 16 renamed RemoveGlobalOnLayoutListener to RemoveOnGlobalLayoutListener, and
				// older devices only have the old name.
				if ((int)Build.VERSION.SdkInt < 16)
				{
					self.RemoveGlobalOnLayoutListener(listener);
				}
				else
				{
					self.RemoveOnGlobalLayoutListener(listener);
				}
			}
		}

		public static void SetBackground(this View self, Drawable background)
		{
			// The Background setter maps to setBackground, which only exists from API 16, so older
			// devices use the older setter.
			if ((int)Build.VERSION.SdkInt < 16)
			{
				self.SetBackgroundDrawable(background);
			}
			else
			{
				self.Background = background;
			}
		}

		public static void AddOnGlobalLayoutAction(this View self, Action action)
		{
			// The observer is fetched again through a lambda instead of being captured, because a
			// view can hand out a different ViewTreeObserver later, and the listener must remove
			// itself from the current one.
			self.ViewTreeObserver.AddOnGlobalLayoutListener(new OnGlobalLayoutListenerImpl(() => self.ViewTreeObserver, action));
		}

		public static void RemoveFromParent(this View view)
		{
			// A detached view, or one whose parent is not a ViewGroup, throws here, so callers
			// must check Parent first if that can happen.
			var viewGroup = view.Parent as ViewGroup;
			if (viewGroup == null)
			{
				throw new InvalidOperationException("RemoveFromParent: view parent is null or its type != ViewGroup");
			}

			viewGroup.RemoveView(view);
		}

		public static void ToggleVisibility(this View @this)
		{
			if (@this == null)
			{
				throw new ArgumentNullException("this");
			}

			// Visible becomes Gone, not Invisible, and any other state, Invisible included,
			// becomes Visible.
			if (@this.Visibility == ViewStates.Visible)
			{
				@this.Visibility = ViewStates.Gone;
			}
			else
			{
				@this.Visibility = ViewStates.Visible;
			}
		}

		public static ViewMargins Margins(this View self)
		{
			var layoutParams = self.LayoutParameters as ViewGroup.MarginLayoutParams;
			// Views without layout parameters, or whose parameters are not MarginLayoutParams,
			// report ViewMargins.Empty.
			return layoutParams != null ? new ViewMargins(layoutParams.LeftMargin, layoutParams.TopMargin, layoutParams.RightMargin, layoutParams.BottomMargin) : ViewMargins.Empty;
		}

		public static ILayoutParamsUpdate UpdateParams<TParams>(this View self) where TParams : ViewGroup.LayoutParams
		{
			return new LayoutParamsUpdate<TParams>(self);
		}

		private sealed class LayoutParamsUpdate<TParams> : ILayoutParamsUpdate where TParams : ViewGroup.LayoutParams
		{
			private readonly View _view;

			private readonly TParams _params;

			public LayoutParamsUpdate(View view)
			{
				_view = view;
				// Requires the view's LayoutParameters to be of type TParams; otherwise _params is
				// null and the Update calls throw.
				_params = _view.LayoutParameters as TParams;
			}

			public ILayoutParamsUpdate UpdateHeight(int height)
			{
				_params.Height = height;
				return this;
			}

			public ILayoutParamsUpdate UpdateWidth(int width)
			{
				_params.Width = width;
				return this;
			}

			public void Apply()
			{
				// Assigning the property again makes Android request a new layout; changing the
				// object in place would not do that by itself.
				_view.LayoutParameters = _params;
			}
		}

		private class OnGlobalLayoutListenerImpl : Object, ViewTreeObserver.IOnGlobalLayoutListener
		{
			private readonly Action _action;
			private readonly Func<ViewTreeObserver> _observerFactory;

			public OnGlobalLayoutListenerImpl(Func<ViewTreeObserver> observerFactory, Action action)
			{
				_action = action;
				_observerFactory = observerFactory;
			}

			public void OnGlobalLayout()
			{
				// Unregisters before running the action, so the action runs only once even if it
				// triggers another layout pass.
				_observerFactory().SafeRemoveOnGlobalLayoutListener(this);
				_action();
			}
		}

		public interface ILayoutParamsUpdate
		{
			ILayoutParamsUpdate UpdateWidth(int width);

			ILayoutParamsUpdate UpdateHeight(int height);

			void Apply();
		}
	}
}
