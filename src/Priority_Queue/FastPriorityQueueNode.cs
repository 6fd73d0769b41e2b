namespace Priority_Queue
{
	/// <summary>
	/// Each node stores one queue position, so it can belong to only one queue at a time.
	/// </summary>
	public class FastPriorityQueueNode
    {
        /// <summary>
        /// The Priority to insert this node at.  Must be set BEFORE adding
        /// a node to the queue (ideally just once, using the constructor).
        /// Cannot be changed without manually removing the node from
        /// the queue first.
        /// </summary>
        public double Priority { get; set; }
        public long InsertionIndex { get; set; }
        /// <summary>
        /// Represents the current position in the queue
        /// </summary>
        public int QueueIndex { get; set; }
    }
}
