/*
 * Priority queue stored as a 1-based binary heap in a fixed array with slot 0 unused, so node i
 * has children 2i and 2i+1. Each node carries its own heap index, priority and insertion number.
 * Enqueue, Remove and UpdatePriority change a slot, then sift the moved node up or down by
 * comparing with HigherThan.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Events.Utils
{
    /// <summary>
    /// Binary heap of at most maxNodes nodes. The highest priority comes out first; among equal
    /// priorities, the node enqueued first. Not thread-safe.
    /// </summary>
    public sealed class HeapPriorityQueue<T> : IPriorityQueue<T> where T : class, IPriorityQueueNode
    {
        private readonly T[] _nodes;
        private int _count;
        /// <summary>
        /// Running count of enqueues, never reset by Clear, that breaks priority ties.
        /// </summary>
        private long _insertions;

        public HeapPriorityQueue(int maxNodes)
        {
            _nodes = new T[maxNodes + 1];
        }

        public int Count { get { return _count; } }

        public int MaxSize { get { return _nodes.Length - 1; } }

        public T First { get { return _count > 0 ? _nodes[1] : null; } }

        public void Clear()
        {
            Array.Clear(_nodes, 1, _count);
            _count = 0;
        }

        public bool Contains(T node)
        {
            // The index must be in range and the slot must hold this very node, so a node with a
            // stale index, as after Clear, reads as absent.
            return node.QueueIndex > 0 && node.QueueIndex <= _count && _nodes[node.QueueIndex] == node;
        }

        public void Enqueue(T node, double priority)
        {
            // Full at maxNodes: a queue made with 3 holds three nodes in slots 1 to 3.
            if (_count == MaxSize)
                throw new InvalidOperationException("Queue is full: " + MaxSize);
            node.Priority = priority;
            node.InsertionIndex = _insertions++;
            _nodes[++_count] = node;
            node.QueueIndex = _count;
            CascadeUp(node);
        }

        public T Dequeue()
        {
            var first = First;
            if (first != null)
                Remove(first);
            return first;
        }

        public void Remove(T node)
        {
            if (!Contains(node))
                return;
            // The last node fills the removed node's slot, keeping the array gap-free. It may
            // belong above or below there, so OnPriorityChanged picks the direction.
            var last = _nodes[_count];
            _nodes[_count--] = null;
            if (last != node)
            {
                Place(last, node.QueueIndex);
                OnPriorityChanged(last);
            }
            node.QueueIndex = 0;
        }

        public void UpdatePriority(T node, double priority)
        {
            node.Priority = priority;
            // A node not in the queue only gets its new priority stored.
            if (Contains(node))
                OnPriorityChanged(node);
        }

        private void OnPriorityChanged(T node)
        {
            var parent = node.QueueIndex / 2;
            if (parent > 0 && HigherThan(node, _nodes[parent]))
                CascadeUp(node);
            else
                CascadeDown(node);
        }

        private bool HigherThan(T a, T b)
        {
            // Example: two priorities of 5 with insertion numbers 2 and 7 make the first higher,
            // so equal priorities come out in enqueue order.
            return a.Priority > b.Priority || (a.Priority == b.Priority && a.InsertionIndex < b.InsertionIndex);
        }

        private void Place(T node, int index)
        {
            _nodes[index] = node;
            node.QueueIndex = index;
        }

        private void CascadeUp(T node)
        {
            var index = node.QueueIndex;
            // Parents that rank lower shift down one level into the hole, and the node is written
            // once at its final slot.
            while (index > 1 && HigherThan(node, _nodes[index / 2]))
            {
                Place(_nodes[index / 2], index);
                index /= 2;
            }
            Place(node, index);
        }

        private void CascadeDown(T node)
        {
            var index = node.QueueIndex;
            while (true)
            {
                var child = index * 2;
                if (child > _count)
                    break;
                if (child + 1 <= _count && HigherThan(_nodes[child + 1], _nodes[child]))
                    child++;
                if (!HigherThan(_nodes[child], node))
                    break;
                Place(_nodes[child], index);
                index = child;
            }
            Place(node, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 1; i <= _count; i++)
                yield return _nodes[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
