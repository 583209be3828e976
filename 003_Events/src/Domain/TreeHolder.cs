/*
 * Spatial index for placing scheduled items on a column grid. The holder keeps one Tree per
 * column, and Add registers each model's node in every column from X to X+Width-1. After each
 * batch every tree is sorted by the model's Y. Search walks the requested columns and
 * binary-searches each sorted tree for nodes that overlap a vertical range. Search needs a prior
 * Add, because the sorted arrays exist only after balancing, and Reset disposes item views and
 * drops the arrays.
 */
namespace Events.Domain 
{
    using Cirrious.CrossCore;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TreeHolder
    {
        #region Fields

        /// <summary>
        /// One tree per column. A model's X and Width index into this array, so they must stay
        /// within the count given to the constructor.
        /// </summary>
        Tree[] Trees;

        /// <summary>
        /// Running count of nodes across all Add calls, passed to the handler as each node's
        /// sequence number; Reset does not clear it.
        /// </summary>
        int length;

        #endregion

        #region Constructors and Destructors

        public TreeHolder(int locations)
        {
            this.Trees = new Tree[locations];
            for (int i = 0; i < locations; i++)
            {
                this.Trees[i] = new Tree();
            }
        }

        #endregion

        #region Public Methods and Operators

        public void Reset()
        {
            for (int i = 0; i < Trees.Length; i++)
            {
                Trees[i].Reset();
            }
            // The array itself is dropped, so the holder must not be used for Add or Search after
            // Reset.
            Trees = null;
        }

        public void Add(IEnumerable<ScheduledViewModel> models, Action<Node, int> userHandler = null)
        {
            foreach (var eventModel in models)
            {
                // The rectangle comes from an IRectExtension resolved from the Mvx container for
                // each model.
                var node = new Node(Mvx.Resolve<IRectExtension>().FromModel(eventModel), eventModel);
                if (userHandler != null)
                    userHandler(node, length);
                // A model with X 2 and Width 3 goes into trees 2, 3 and 4, which share the same
                // Node instance.
                for (int i = eventModel.X; i < eventModel.X + eventModel.Width; i++)
                {
                    Trees[i].Add(node);
                }
                length++;
            }
            // Every tree is re-sorted after the batch, including trees that got no new nodes.
            for (var i = 0; i < Trees.Length; i++)
            {
                Trees[i].Balanse();
            }
        }

        public List<Node> Search(int xMin, int xMax, int y, int height)
        {
            List<Node> results = new List<Node>();
            xMin = Math.Max(0, xMin);
            // Columns from xMin up to but not including xMax are scanned, clipped to the array:
            // xMin -1 and xMax 3 scan columns 0, 1 and 2. A node spanning several scanned columns
            // is added once per column.
            for (int i = xMin; i < xMax && i < Trees.Count(); i++)
            {
                if (i >= Trees.Length)
                    break;
                foreach (var x in Trees[i].Search(y, height))
                {
                    results.Add(x);
                }
            }

            return results;
        }

        #endregion
    }

    class Tree
    {	
        #region Fields

        /// <summary>
        /// Unsorted nodes collected by Add; NodesArray holds the sorted snapshot that searches use.
        /// </summary>
        List<Node> Nodes;

        Node[] NodesArray;

        #endregion

        #region Constructors and Destructors

        public Tree()
        {
            Nodes = new List<Node>();
        }

        #endregion

        #region Public Methods and Operators

        public void Reset()
        {
            // NodesArray is still null if Balanse was never called; nothing is then disposed.
            foreach (var node in this.NodesArray ?? new Node[0])
            {
                // A node shared by several columns is handled by the first tree that reaches it,
                // and later trees find its Model null and skip it.
                if (node.Model != null)
                {
                    var disposable = node.Model.View as System.IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    node.Model.View = null;
                    node.Model = null;
                }
            }
			
            NodesArray = null;
        }   

        /// <summary>
        /// Sorts by the model's Y, while the searches compare Rect.Top and Rect.Bottom, so the
        /// binary searches rely on rectangle order following Y order.
        /// </summary>
        public void Balanse()
        {
            this.NodesArray = Nodes
				.OrderBy(n => n.Model.Y)
					.ToArray();
        }

        public void Add(Node n)
        {
            this.Nodes.Add(n);
        }

        /// <summary>
        /// Returns the first index in [low, high) whose Rect.Top exceeds target, or high if there
        /// is none. Tops 0, 10, 20 with target 10: mid 1 has top 10, so low becomes 2; mid 2 has
        /// top 20, so high becomes 2, giving 2.
        /// </summary>
        int FindEnd(int target, int low, int high)
        {
            while (low != high)
            {
                int mid = (low + high) / 2;
                if (NodesArray[mid].Rect.Top <= target)
                {
                    low = mid + 1;
                }
                else
                    high = mid;
            }
            return low;
        }

        /// <summary>
        /// Returns the first index whose Rect.Bottom is at least target, assuming bottoms rise with
        /// the index. Bottoms 5, 15, 25 with target 10: mid 1 sets high to 1, mid 0 sets low to 1,
        /// giving 1. Mid stays below high, so passing Count as high is in range.
        /// </summary>
        int FindStart(int target, int low, int high)
        {
            while (low <= high)
            {
                if (low == high) return low;
                int mid = (low + high) / 2;
                if (NodesArray[mid].Rect.Bottom >= target)
                {
                    high = mid;
                }
                else
                    low = mid + 1;
            }
            return low;
        }

        #endregion
        #region Public Methods and Operators

        public IEnumerable<Node> Search(int y, int height)
        {
            // Nodes from min up to max are returned: those whose bottom reaches y and whose top is
            // at most y + height, so touching edges count as overlapping.
            int min = FindStart(y, 0, NodesArray.Count());
            int max = FindEnd(y + height, 0, NodesArray.Count());

            return NodesArray.Skip(min).Take(max - min);
        }

        #endregion
    }

    public class Node
    {	
        #region Constructors and Destructors

        public Node(NodeRect rect, ScheduledViewModel data)
        {
            this.Rect = rect;
            this.Model = data;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Not read or written in this file; a place for callers such as the Add handler to attach
        /// data.
        /// </summary>
        public object UserData { get; set; }

        public NodeRect Rect { get; set; }

        public ScheduledViewModel Model { get; set; }

        public override string ToString()
        {
            return string.Format("[Node: <Model={0}>]",
                                 this.Model != null
                                     ? this.Model.ToString()
                                     : "null");
        }

        #endregion
    }
    public struct NodeRect
    {
        #region Fields

        public int Left;

        public int Top;

        public int Right;

        public int Bottom;

        #endregion

        #region Constructors and Destructors

        public NodeRect(int l, int t, int r, int b)
        {
            this.Left = l;
            this.Right = r;
            this.Top = t;
            this.Bottom = b;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Absolute differences, so both sizes are non-negative even when the edges are swapped.
        /// </summary>
        public int Width()
        {
            return Math.Abs(Right - Left); 
        }

        public int Height()
        {
            return Math.Abs(Top - Bottom);
        }

        #endregion
    }
}
