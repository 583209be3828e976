namespace Events.Utils
{
	/// <summary>
	/// Represents the base class for priority queue nodes. Inherits from this class or implement IPriorityQueueNode
	/// for enqueuing objects in the PriorityQueue.
	/// </summary>
	public class PriorityQueueNode : IPriorityQueueNode
    {
        /// <summary>
        /// The Priority to insert this node at. Must be set BEFORE adding a node to the queue (ideally just once, in the node's constructor).
        /// Should not be manually edited once the node has been enqueued - use queue.UpdatePriority() instead.
        /// </summary>
        public double Priority { get; set; }

        /// <summary>
        /// Represents the order the node was inserted in
        /// </summary>
        public long InsertionIndex { get; set; }

        /// <summary>
        /// Represents the current position in the queue
        /// </summary>
        public int QueueIndex { get; set; }
    }
}
