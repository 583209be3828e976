/*
 * Turns an event subscription into an IDisposable. Subscribe attaches the handler through the
 * given callback at once and returns an object whose Dispose passes the same handler to the
 * unsubscribe callback. For example, handler.Subscribe(h => button.Click += h, h => button.Click
 * -= h) inside a using block keeps the handler attached only for that block.
 */
using System;

namespace Events.Utils
{
    public static class EventHandlerExtensions
    {
        private class Subscription<T> : IDisposable
        {
            private readonly T _target;
            private readonly Action<T> _unsubscribe;

            public Subscription(T target, Action<T> unsubscribe)
            {
                _target = target;
                _unsubscribe = unsubscribe;
            }

            void IDisposable.Dispose()
            {
                // Disposing twice calls the unsubscribe callback twice.
                _unsubscribe(_target);
            }
        }

        public static System.IDisposable Subscribe(this EventHandler @this, Action<EventHandler> subscribe, Action<EventHandler> unsibscribe)
        {
            subscribe(@this);
            return new Subscription<EventHandler>(@this, unsibscribe);
        }

        public static System.IDisposable Subscribe<T>(this EventHandler<T> @this, Action<EventHandler<T>> subscribe, Action<EventHandler<T>> unsibscribe) where T : EventArgs
        {
            subscribe(@this);
            return new Subscription<EventHandler<T>>(@this, unsibscribe);
        }
    }
}
