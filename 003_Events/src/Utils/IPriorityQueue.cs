/*
 * Priority queue over nodes that carry their own priority, insertion index and queue index;
 * besides enqueue and dequeue it can remove, reprioritize or find a given node, and it reports
 * Count and MaxSize.
 */
using System.Collections.Generic;

namespace Events.Utils
{
    public interface IPriorityQueueNode
    {
        double Priority { get; set; }

        long InsertionIndex { get; set; }

        int QueueIndex { get; set; }
    }

    public interface IPriorityQueue<T> : IEnumerable<T>
        where T : IPriorityQueueNode
    {
        void Remove(T node);

        void UpdatePriority(T node, double priority);

        void Enqueue(T node, double priority);

        T Dequeue();

        T First { get; }

        int Count { get; }

        int MaxSize { get; }

        void Clear();

        bool Contains(T node);
    }
}
