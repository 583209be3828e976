/*
 * Exposes the EventHandler<E> delegate this object provides for subscription.
 */
using System;

namespace Events.Android.Utils
{
    public interface IWeakEventHandler<E> where E : EventArgs
    {
        EventHandler<E> Handler { get; }
    }
}
