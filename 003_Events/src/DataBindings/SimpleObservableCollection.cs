/*
 * ObservableCollection with item-by-item range operations and two in-place quicksorts. All changes
 * go through Add, Remove and the indexer, so each change raises its own CollectionChanged event: a
 * range of n items raises n events, and every swap during a sort raises Replace events. One sort
 * takes an IComparer and partitions around the middle element from both ends. The other takes a
 * key selector and partitions around the last element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Events.DataBindings
{
    public class SimpleObservableCollection<T> : ObservableCollection<T>, IObservableCollection<T>
    {
        /// <summary>
        /// Nothing in this class locks on this object. It is only stored and handed out through
        /// SyncContext.
        /// </summary>
        private object _syncContext = new object();

        public SimpleObservableCollection(List<T> source) 
            : base(source)
        {
            
        }

        public SimpleObservableCollection (IEnumerable<T> source)
            : base(source)
        {
        }

        public SimpleObservableCollection()
        {
        }

        public object SyncContext
        {
            get
            {
                return _syncContext;
            }
            set
            {
                _syncContext = value;
            }
        }

        public void AddRange (IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                // Each Add raises its own notification, so bound views update once per item
                // instead of once per range.
                Add (item);
            }
        }

        public void RemoveRange (IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                // Remove takes out only the first equal occurrence, and an item that is not
                // present is skipped without error.
                Remove (item);
            }
        }

        public void Sort(IComparer<T> comparer)
        {
            // When the collection is empty, right is -1; with one element, right is 0. In both
            // cases the left >= right check returns at once.
            QuickSort(comparer, 0, Count - 1);
        }

        private void QuickSort(IComparer<T> comparer, int left, int right)
        {
            if (left >= right)
            {
                return;
            }

            var i = left;
            var j = right;
            // The pivot value is copied before the scan, so later swaps that move the middle slot
            // do not change what each element is compared against. Example: [3,1,2] has pivot 1; a
            // swap gives [1,3,2], and the recursion on [3,2] then gives [1,2,3].
            var t = this[(left + right) / 2];

            while (i <= j)
            {
                // Both scans stop at an element equal to the pivot, which keeps i and j inside the
                // range without explicit bound checks, provided the comparer is consistent.
                for (; comparer.Compare(this[i], t) < 0; i++) ;
                for (; comparer.Compare(this[j], t) > 0; j--) ;
                if (i <= j)
                {
                    //swap
                    var tmp = this[i];
                    this[i] = this[j];
                    this[j] = tmp;
                    i++;
                    j--;
                }
            }

            // After the loop, j < i, so left..j and i..right are the two parts still to sort.
            // Elements between them already equal the pivot.
            if (left < j)
            {
                QuickSort(comparer, left, j);
            }

            if (i < right)
            {
                QuickSort(comparer, i, right);
            }
        }

        public void Sort (Func<T, IComparable> keySelector)
        {
            QuickSort(keySelector, 0, Count - 1);
        }

        private void QuickSort (Func<T, IComparable> keySelector, int left, int right)
        {
            if (left < right)
            {
                // The pivot ends up at its final index, so the recursive calls leave that index
                // out.
                int pivot = Partition (keySelector, left, right);
                QuickSort (keySelector, left, pivot - 1);
                QuickSort (keySelector, pivot + 1, right);
            }
        }

        private int Partition (Func<T, IComparable> keySelector, int left, int right)
        {
            // The last element is the pivot. Its key is computed once, while the key of every
            // other element is computed again at each comparison.
            T pivot = this[right];
            IComparable pivotKey = keySelector(pivot);
            int pos = left;
            for (var i = left; i < right; i++)
            {
                // The non-generic CompareTo is used, so keys must be comparable with each other at
                // runtime. Elements whose key equals the pivot key go to the left part.
                if (keySelector(this[i]).CompareTo((object)pivotKey) <= 0)
                {
                    T tmp = this[i];
                    this[i] = this[pos];
                    this[pos] = tmp;
                    pos++;
                }
            }

            // Moves the first larger element into the slot the pivot took, then puts the pivot at
            // pos. Every element before pos has a key less than or equal to the pivot key.
            this[right] = this[pos];
            this[pos] = pivot;

            return pos;


        }
    }
}
