/*
 * Delegate type that takes an EventHandler<E> in order to unregister that handler.
 */
using System;

namespace Events.Android.Utils
{
    public delegate void UnregisterCallback<E>(EventHandler<E> eventHandler) where E : EventArgs;
}
