/*
 * Extends a list with change notification, a sync context object, range add and remove, and
 * sorting by a key selector or a comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Events.DataBindings
{
    public interface IObservableCollection<T> : IList<T>, IEnumerable<T>, IEnumerable, INotifyCollectionChanged
    {
        object SyncContext { get; }

        void AddRange(IEnumerable<T> collection);

        void RemoveRange(IEnumerable<T> collection);

        void Sort(Func<T, IComparable> keySelector);

        void Sort(IComparer<T> comparer);
    }
}
