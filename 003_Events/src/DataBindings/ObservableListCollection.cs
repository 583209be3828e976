/*
 * A List<T> that raises CollectionChanged, always with a Reset action, only when
 * NotifyCollectionChanged is called, either directly or at the end of RemoveRange.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Events.DataBindings
{
    public class ObservableListCollection<T> : List<T>, IObservableCollection<T>
    {
        public ObservableListCollection()
            : base()
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void RemoveRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                // Each item removes only the first equal element and absent items are skipped:
                // removing [2, 2] from [1, 2, 2, 2] leaves [1, 2]. One Reset follows even if
                // nothing was removed.
                this.Remove(item);
            }

            NotifyCollectionChanged();
        }

        public object SyncContext
        {
            get
            {
                return new NotImplementedException();
            }
        }

        public void NotifyCollectionChanged()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #region IObservableCollection<T> Members

        /// <summary>
        /// This member and the Sort members below change the list without raising
        /// CollectionChanged; listeners learn of it only through a later NotifyCollectionChanged.
        /// </summary>
        void IObservableCollection<T>.AddRange(IEnumerable<T> collection)
        {
            base.AddRange(collection);
        }

        void IObservableCollection<T>.Sort(IComparer<T> comparer)
        {
            base.Sort(comparer);
        }

        void IObservableCollection<T>.Sort(Func<T, IComparable> keySelector)
        {
            // A null key for any element throws NullReferenceException during the sort.
            base.Sort((x, y) => keySelector(x).CompareTo(keySelector(y)));
        }

        #endregion
    }
}
