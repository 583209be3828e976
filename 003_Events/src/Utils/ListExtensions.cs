/*
 * Wraps a list in a ReadOnlyCollection exposed as IReadOnlyCollection; the wrapper is a view, so
 * later changes to the list show through it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Events.Utils
{
	public static class ListExtensions
	{
		public static IReadOnlyCollection<T> AsReadonly<T>(this IList<T> self)
		{
			return new ReadOnlyCollection<T>(self);
		}
	}
}
