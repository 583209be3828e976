using System.Linq;
using Events.Utils;
using Xunit;

namespace Events.Tests.Core
{
    public class SchedulingTests
    {
        private sealed class Node : PriorityQueueNode
        {
            public string Name;
        }

        [Fact]
        public void DownloadsAreServedByPriorityThenInOrderOfArrival()
        {
            var queue = new HeapPriorityQueue<Node>(10);
            foreach (var node in new[] { new Node { Name = "a" }, new Node { Name = "icon" }, new Node { Name = "b" }, new Node { Name = "about" } })
                queue.Enqueue(node, node.Name == "about" ? 7 : 1);
            queue.UpdatePriority(queue.First(n => n.Name == "b"), 5);

            Assert.Equal(new[] { "about", "b", "a", "icon" }, Enumerable.Range(0, 4).Select(i => queue.Dequeue().Name));
            Assert.Null(queue.Dequeue());
        }
    }
}
