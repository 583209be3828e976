/*
 * Lets an object subscribe an instance method to an event without the event keeping that object
 * alive. MakeWeak wraps the handler in a WeakEventHandler whose type argument is the method's
 * declaring type, and returns the wrapper's own delegate for subscribing. When an event fires
 * after the subscriber was collected, the wrapper passes that delegate to the unregister callback
 * once and then drops the callback.
 */
using System;
using System.Reflection;

namespace Events.Android.Utils
{
    public class WeakEventHandler<T, E> : IWeakEventHandler<E> where T : class
                                                               where E : EventArgs
    {
        delegate void OpenEventHandler(T @this, object sender, E e);

        WeakReference _target;
        OpenEventHandler _openHandler;
        EventHandler<E> _handler;
        UnregisterCallback<E> _unsibscriber;

        public WeakEventHandler(EventHandler<E> eventHandler, UnregisterCallback<E> unsibscriber)
        {
            _target = new WeakReference(eventHandler.Target);
            // A null target makes an open delegate that takes the object as its first argument, so
            // no strong reference to the subscriber is stored.
            _openHandler = (OpenEventHandler)Delegate.CreateDelegate(typeof(OpenEventHandler), null, eventHandler.Method);
            // Cached once so the delegate passed to the callback is the same instance that was
            // subscribed, which event removal needs to match.
            _handler = Invoke;
            _unsibscriber = unsibscriber;
        }

        public void Invoke(object sender, E args)
        {
            T target = (T)_target.Target;

            if (target != null)
                _openHandler(target, sender, args);
            else if (_unsibscriber != null)
            {
                _unsibscriber(_handler);
                _unsibscriber = null;
            }
        }

        EventHandler<E> IWeakEventHandler<E>.Handler
        {
            get { return _handler; }
        }

        public static implicit operator EventHandler<E>(WeakEventHandler<T, E> @this)
        {
            return @this._handler;
        }
    }

    public static class EventHandlerUtils
    {
        public static EventHandler<E> MakeWeak<E>(EventHandler<E> eventHandler, UnregisterCallback<E> unregister) where E : EventArgs
        {
            if (eventHandler == null)
                throw new ArgumentNullException("eventHandler");
            if (eventHandler.Method.IsStatic || eventHandler.Target == null)
                throw new ArgumentException("Only instance methods are supported.", "eventHandler");

            var wHandlerType = typeof(WeakEventHandler<,>).MakeGenericType(eventHandler.Method.DeclaringType, typeof(E));
            var ctor = wHandlerType.GetConstructor(new Type[] { typeof(EventHandler<E>), typeof(UnregisterCallback<E>) });
            var wHandler = (IWeakEventHandler<E>)ctor.Invoke(new object[] { eventHandler, unregister });

            return wHandler.Handler;
        }
    }
}
