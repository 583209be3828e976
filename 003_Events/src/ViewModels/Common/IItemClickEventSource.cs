/*
 * Raises ItemClicked with typed event args when an item is clicked.
 */
using System;

namespace Events.ViewModels.Common
{
    public interface IItemClickEventSource<T>
    {
        event EventHandler<ItemClickEventSourceEventArgs<T>> ItemClicked;
    }
}
