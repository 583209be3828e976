/*
 * Event arguments that carry a single item of type T, set once at construction.
 */
using System;

namespace Events.ViewModels.Common
{
	public class ItemClickEventSourceEventArgs<T> : EventArgs
	{
		public ItemClickEventSourceEventArgs(T item)
		{
			Item = item;
		}

		public T Item { get; private set; }
	}
}
