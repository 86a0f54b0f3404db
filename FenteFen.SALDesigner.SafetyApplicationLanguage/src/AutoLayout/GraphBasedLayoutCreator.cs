/*
 * Turns the function blocks of a SafetyApplication into forests of trees for layout.
 * GetConnectedComponents groups all blocks, across every network, by any port link. Graph.Create
 * then turns each group into a Graph: a list of root FunctionBlockGraphNode trees grown
 * depth-first along out-port links in order of execution. A block that is reached again is not
 * duplicated; a ConnectionGraphNode under the reaching node marks it instead, and that can raise
 * the target's GraphLevel. Nodes link both ways through Parent and Children, and the search
 * methods walk the tree in every direction, skipping the node they came from.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    /// <summary>
    /// Holds only the graph model and a constructor; deriving creators still implement
    /// LayoutWithoutTransaction and decide how nodes map to positions.
    /// </summary>
    public abstract class GraphBasedLayoutCreator : AbstractLayoutCreator
    {
        #region Constructor

        protected GraphBasedLayoutCreator()
        {
        }

        #endregion Constructor

        #region Inner Classes

        /// <summary>
        /// Common tree node: Parent and Children form the tree, and GraphLevel gives a column
        /// index. The two-argument search methods take the node that issued the call, so a
        /// recursive walk never steps back along the edge it came in on.
        /// </summary>
        protected abstract class GraphNode
        {
            #region Properties

            public abstract int GraphLevel { get; }

            public virtual GraphNode Parent
            {
                get;
                protected set;
            }

            /// <summary>
            /// Follows Parent links up to the node without a parent; for nodes built by
            /// Graph.Create this is the node of the tree's start block.
            /// </summary>
            public virtual GraphNode Root
            {
                get
                {
                    GraphNode root = this;
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }

                    return root;
                }
            }

            /// <summary>
            /// Read-only view over mChildren, so children are added only through derived-class
            /// code. Each deriving constructor must create both the list and this wrapper, because
            /// the base constructor leaves them null.
            /// </summary>
            public virtual ReadOnlyCollection<GraphNode> Children
            {
                get;
                protected set;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Passing this as calledFrom lets the walk go to both children and parent, so the
            /// whole tree the node belongs to is searched, not just its subtree.
            /// </summary>
            public virtual bool Contains(FunctionBlockBase functionBlock)
            {
                return this.Contains(functionBlock, this);
            }

            public abstract bool Contains(FunctionBlockBase functionBlock, GraphNode calledFrom);

            /// <summary>
            /// Same whole-tree search as Contains, but returns the node that holds the block, or
            /// null when the tree has none.
            /// </summary>
            public virtual GraphNode GetsGraphNode(FunctionBlockBase functionBlock)
            {
                return GetsGraphNode(functionBlock, this);
            }

            public abstract GraphNode GetsGraphNode(FunctionBlockBase functionBlock, GraphNode calledFrom);

            #endregion Methods

            #region Fields

            protected List<GraphNode> mChildren;

            #endregion Fields

            #region Constructor

            protected GraphNode()
            {
            }

            #endregion Constructor
        }

        /// <summary>
        /// Tree node for one function block; ConnectionsFrom lists the ConnectionGraphNodes
        /// elsewhere in the forest that point at it.
        /// </summary>
        protected class FunctionBlockGraphNode : GraphNode
        {
            #region Properties

            public FunctionBlockBase FunctionBlock { get; private set; }

            public virtual ReadOnlyCollection<ConnectionGraphNode> ConnectionsFrom
            {
                get;
                private set;
            }

            /// <summary>
            /// Column index is the larger of one past the parent's level and one past the level of
            /// each connection pointing here. Example: a node whose parent is at level 0, targeted
            /// by a connection under a level-3 node, gets Max(1, 3 + 1) = 4. A root with no
            /// incoming connections is at level 0.
            /// </summary>
            public override int GraphLevel
            {
                get
                {
                    int parentLevel = 0;
                    if (Parent != null)
                    {
                        parentLevel = Parent.GraphLevel + 1;
                    }

                    int childLevel = 0;
                    foreach (var input in ConnectionsFrom)
                    {
                        childLevel = Math.Max(input.GraphLevel + 1, childLevel);
                    }

                    return Math.Max(parentLevel, childLevel);
                }
            }

            /// <summary>
            /// Depth in the tree, counted in parent steps up to the root: the root is 0 and its
            /// children are 1. Unlike GraphLevel, it ignores connections.
            /// </summary>
            public virtual int SubGraphLevel
            {
                get
                {
                    var level = 0;
                    var parent = Parent;
                    while (parent != null)
                    {
                        ++level;
                        parent = parent.Parent;
                    }

                    return level;
                }
            }

            /// <summary>
            /// Number of rows the subtree needs: the sum of its function-block children's breadths,
            /// at least 1, with connection children ignored. Example: a node with one leaf child
            /// and one child that has two leaves has breadth 1 + 2 = 3.
            /// </summary>
            public virtual int Breadth
            {
                get
                {
                    var childrenBreadth = 0;
                    foreach (var child in Children)
                    {
                        var childFunctionBlockNode = child as FunctionBlockGraphNode;
                        if (childFunctionBlockNode != null)
                        {
                            childrenBreadth += childFunctionBlockNode.Breadth;
                        }
                    }
                    return Math.Max(1, childrenBreadth);
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Only appends to Children; the child's Parent is set by its own constructor. Callers
            /// must do both to keep the links consistent, as Graph.Create does right after
            /// constructing each node.
            /// </summary>
            public virtual void AddChild(GraphNode child)
            {
                mChildren.Add(child);
            }

            public virtual void AddConnectionFrom(ConnectionGraphNode connectionFrom)
            {
                // Ensures the connection really targets this node, so ConnectionsFrom and the
                // connection's ConnectionTo agree.
                if (connectionFrom.ConnectionTo != this)
                {
                    throw new ArgumentException(ErrorLists.GraphBasedLayoutCreator_AddConnectionFrom);
                }

                mConnectionsFrom.Add(connectionFrom);
            }

            /// <summary>
            /// Checks this node's own block first, then the children, then the parent, skipping
            /// whichever neighbour made the call. Because the links form a tree, each node is
            /// reached at most once and the recursion cannot loop.
            /// </summary>
            public override bool Contains(FunctionBlockBase functionBlock, GraphNode calledFrom)
            {
                if (FunctionBlock == functionBlock)
                {
                    return true;
                }

                foreach (var child in Children)
                {
                    if (child != calledFrom)
                    {
                        if (child.Contains(functionBlock, this))
                        {
                            return true;
                        }
                    }
                }

                if (Parent != null && Parent != calledFrom)
                {
                    if (Parent.Contains(functionBlock, this))
                    {
                        return true;
                    }
                }


                return false;
            }

            /// <summary>
            /// Same walk as the Contains overload; returns the first matching node (children are
            /// searched before the parent), or null.
            /// </summary>
            public override GraphNode GetsGraphNode(FunctionBlockBase functionBlock, GraphNode calledFrom)
            {
                if (FunctionBlock == functionBlock)
                {
                    return this;
                }

                foreach (var child in Children)
                {
                    if (child != calledFrom)
                    {
                        var result = child.GetsGraphNode(functionBlock, this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (Parent != null && Parent != calledFrom)
                {
                    var result = Parent.GetsGraphNode(functionBlock, this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            #endregion

            #region Fields

            protected List<ConnectionGraphNode> mConnectionsFrom;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Creates a parentless node with empty lists. Each list shares storage with its
            /// read-only wrapper, so later additions show up in Children and ConnectionsFrom.
            /// </summary>
            public FunctionBlockGraphNode(FunctionBlockBase functionBlock)
            {
                Parent = null;
                mChildren = new List<GraphNode>();
                Children = new ReadOnlyCollection<GraphNode>(mChildren);
                mConnectionsFrom = new List<ConnectionGraphNode>();
                ConnectionsFrom = new ReadOnlyCollection<ConnectionGraphNode>(mConnectionsFrom);
                this.FunctionBlock = functionBlock;
            }

            public FunctionBlockGraphNode(FunctionBlockGraphNode parent, FunctionBlockBase functionBlock) : this(functionBlock)
            {
                // parent.Contains searches the whole tree that parent belongs to, so a block
                // appears at most once per tree and a second reach must become a
                // ConnectionGraphNode. The check runs before Parent is set, and the new node is
                // not added to parent's Children here.
                if (parent.Contains(functionBlock))
                {
                    throw new ArgumentException(ErrorLists.GraphBasedLayoutCreator_FunctionBlockGraphNode);
                }

                Parent = parent;
            }

            #endregion

        }

        /// <summary>
        /// Leaf that marks an extra edge from its parent's block to a block already placed; it sits
        /// in the parent's Children and never gets children of its own.
        /// </summary>
        protected class ConnectionGraphNode : GraphNode
        {
            #region Properties

            public FunctionBlockGraphNode ConnectionTo { get; private set; }

            /// <summary>
            /// Takes its parent's level without adding one. The target's GraphLevel adds one per
            /// incoming connection, so the target ends up at least one column right of the
            /// referencing block.
            /// </summary>
            public override int GraphLevel
            {
                get
                {
                    int level = 0;
                    if (Parent != null)
                    {
                        level = Parent.GraphLevel;
                    }

                    return level;
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Only forwards to the parent and never follows ConnectionTo, so searches stay inside
            /// one tree.
            /// </summary>
            public override bool Contains(FunctionBlockBase functionBlock, GraphNode calledFrom)
            {
                if (Parent != null && Parent != calledFrom)
                {
                    return Parent.Contains(functionBlock, this);
                }

                return false;
            }

            public override GraphNode GetsGraphNode(FunctionBlockBase functionBlock, GraphNode calledFrom)
            {
                if (Parent != null && Parent != calledFrom)
                {
                    return Parent.GetsGraphNode(functionBlock, this);
                }

                return null;
            }

            #endregion

            #region Constructor

            /// <summary>
            /// ConnectionTo must be assigned before AddConnectionFrom, whose check compares it with
            /// the target. The call registers this node in the target's ConnectionsFrom, so the
            /// target's GraphLevel takes it into account.
            /// </summary>
            public ConnectionGraphNode(FunctionBlockGraphNode parent, FunctionBlockGraphNode connectTo)
            {
                mChildren = new List<GraphNode>();
                Children = new ReadOnlyCollection<GraphNode>(mChildren);
                Parent = parent;
                ConnectionTo = connectTo;
                ConnectionTo.AddConnectionFrom(this);
            }

            #endregion
        }

        /// <summary>
        /// Forest for one connected component; each item is a root tree, in the order Graph.Create
        /// started them. The private parameterless constructor means instances come from Create or
        /// from copying another Graph.
        /// </summary>
        protected class Graph : List<FunctionBlockGraphNode>
        {
            #region Constructors

            private Graph()
            {
            }

            /// <summary>
            /// Copies the list of root references, not the nodes, so both graphs share the same
            /// trees.
            /// </summary>
            public Graph(Graph other) : base(other)
            {
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Builds one Graph per connected component, in the order the components were found; an
            /// application without function blocks gives an empty list.
            /// </summary>
            public static List<Graph> Create(SafetyApplication safetyApplication)
            {
                var result = new List<Graph>();
                var connectedComponents = GetConnectedComponents(safetyApplication);
                foreach (var connectedComponent in connectedComponents)
                {
                    result.Add(Graph.Create(connectedComponent));
                }

                return result;
            }

            /// <summary>
            /// Repeatedly picks a start block among the unplaced ones, grows a tree from it
            /// depth-first and appends the root, until every block of the component is placed.
            /// Blocks that earlier roots cannot reach through out-port links start trees of their
            /// own.
            /// </summary>
            public static Graph Create(List<FunctionBlockBase> connectedComponent)
            {
                var result = new Graph();
                var nodesToLayout = new List<FunctionBlockBase>(connectedComponent);
                while (nodesToLayout.Count > 0)
                {
                    var startNode = result.GetSubGraphStartNode(nodesToLayout);
                    nodesToLayout.Remove(startNode);
                    var startGraphNode = new FunctionBlockGraphNode(startNode);
                    // Each entry pairs the tree node an edge leaves from with the block it
                    // reaches, so the block is attached under the right node when the entry is
                    // popped.
                    var stack = new Stack<Tuple<FunctionBlockGraphNode, FunctionBlockBase>>();
                    // Successors are pushed in descending order of execution so the lowest pops
                    // first, and children are added in ascending order. Example: successors
                    // ordered 5, 2 and 9 are pushed as 9, 5, 2 and popped as 2, 5, 9.
                    foreach (var graphEdge in result.GetSuccessors(startNode).OrderByDescending(x => x.OrderOfExecution).ToList())
                    {
                        stack.Push(Tuple.Create(startGraphNode, graphEdge));
                    }
                    while (stack.Count > 0)
                    {
                        var currentEdge = stack.Pop();
                        var fromNode = currentEdge.Item1;
                        var node = currentEdge.Item2;
                        // First case: an unplaced block becomes a new child, and its successors
                        // are pushed so the depth-first walk continues from it.
                        if (nodesToLayout.Contains(node))
                        {
                            var newNode = new FunctionBlockGraphNode(fromNode, node);
                            fromNode.AddChild(newNode);
                            nodesToLayout.Remove(node);
                            foreach (var graphEdge in result.GetSuccessors(node).OrderByDescending(x => x.OrderOfExecution).ToList())
                            {
                                stack.Push(Tuple.Create(newNode, graphEdge));
                            }
                        }
                        else if (startGraphNode.Contains(node))
                        {
                            // Second case: the block is already in the current tree. A connection
                            // is added only when the existing node is at least as deep as the
                            // source. In A→B→C, an edge C→A (depth 0 against 2) is dropped, while
                            // an edge A→C (2 against 0) becomes a connection.
                            var existingNode = startGraphNode.GetsGraphNode(node) as FunctionBlockGraphNode;
                            if (existingNode != null && existingNode.SubGraphLevel >= fromNode.SubGraphLevel)
                            {
                                ConnectionGraphNode newNode = new ConnectionGraphNode(fromNode, existingNode);
                                fromNode.AddChild(newNode);
                            }
                        }
                        else
                        {
                            // Third case: the block lies in a tree started earlier in this Graph,
                            // and the edge becomes a connection into that tree without any depth
                            // test.
                            var existingGraphNode = result.GetsGraphNode(node);
                            if (existingGraphNode != null)
                            {
                                ConnectionGraphNode newNode = new ConnectionGraphNode(fromNode, existingGraphNode);
                                fromNode.AddChild(newNode);
                            }
                        }
                    }

                    // The root is appended only after its tree is complete, so while it is being
                    // built, only startGraphNode.Contains covers it, not result.
                    result.Add(startGraphNode);
                }

                return result;
            }

            /// <summary>
            /// Breadth-first search over every block of every network, following links of both
            /// in-ports and out-ports, so edge direction plays no part. Blocks are taken in order
            /// of execution, so each component starts from its lowest-ordered remaining block.
            /// </summary>
            protected static List<List<FunctionBlockBase>> GetConnectedComponents(SafetyApplication safetyApplication)
            {
                List<List<FunctionBlockBase>> connectedComponents = new List<List<FunctionBlockBase>>();
                var nodesToLayout = safetyApplication.Networks.SelectMany(x => x.FunctionBlockBases).ToList().OrderBy(x => x.OrderOfExecution).ToList();
                while (nodesToLayout.Count > 0)
                {
                    var connectedComponent = new List<FunctionBlockBase>();

                    var startNode = nodesToLayout[0];
                    nodesToLayout.Remove(startNode);

                    var queue = new Queue<FunctionBlockBase>();
                    queue.Enqueue(startNode);
                    while (queue.Count > 0)
                    {
                        FunctionBlockBase fb = queue.Dequeue();
                        connectedComponent.Add(fb);

                        var allEndpoints = new List<FunctionBlockPort>();
                        allEndpoints.AddRange(fb.InPorts);
                        allEndpoints.AddRange(fb.OutPorts);
                        foreach (var endpoint in allEndpoints)
                        {
                            var allAssignedPorts = new List<FunctionBlockPort>();
                            // Either port list may be null and is then skipped.
                            if (endpoint.SourceFunctionBlockPorts != null)
                            {
                                allAssignedPorts.AddRange(endpoint.SourceFunctionBlockPorts);
                            }
                            if (endpoint.TargetFunctionBlockPorts != null)
                            {
                                allAssignedPorts.AddRange(endpoint.TargetFunctionBlockPorts);
                            }

                            foreach (var assigned in allAssignedPorts)
                            {
                                var newBase = assigned.FbBase;
                                // Ports not attached to a block are ignored.
                                if (newBase != null)
                                {
                                    // A block is removed from nodesToLayout when it is enqueued,
                                    // not when dequeued, so it can never be queued twice.
                                    if (nodesToLayout.Contains(newBase))
                                    {
                                        queue.Enqueue(newBase);
                                        nodesToLayout.Remove(newBase);
                                    }
                                }
                            }
                        }
                    }

                    connectedComponents.Add(connectedComponent);
                }

                return connectedComponents;
            }

            /// <summary>
            /// Find a function block which is eligable to start a layout on. 
            /// This method takes all candidates, which are not referenced by any other candidate.
            /// If there are no such node, this method takes the first one by order of execution.
            /// </summary>
            /// <param name="candidates"></param>
            /// <returns></returns>
            protected FunctionBlockBase GetSubGraphStartNode(List<FunctionBlockBase> candidates)
            {
                FunctionBlockBase result = null;
                var sortedCandidates = candidates.OrderBy(x => x.OrderOfExecution).ToList();
                foreach (var candidate in sortedCandidates)
                {
                    // Defaults to the lowest-ordered candidate, which is kept when every candidate
                    // is referenced; an empty list returns null.
                    if (result == null)
                    {
                        result = candidate;
                    }

                    bool isReferenced = false;
                    foreach (var source in candidate.InPorts)
                    {
                        var allConncetions = new List<FunctionBlockPort>();
                        if (source.SourceFunctionBlockPorts != null)
                        {
                            allConncetions.AddRange(source.SourceFunctionBlockPorts);
                        }
                        if (source.TargetFunctionBlockPorts != null)
                        {
                            allConncetions.AddRange(source.TargetFunctionBlockPorts);
                        }
                        foreach (var port in allConncetions)
                        {
                            if (port != null)
                            {
                                // A candidate counts as referenced as soon as any in-port links to
                                // a port of a different block, whether or not that block is still
                                // a candidate; links to the candidate itself do not count.
                                if (port.FbBase != candidate)
                                {
                                    isReferenced = true;
                                }
                            }
                        }
                    }

                    // Example: with candidates A (order 1, fed by X) and B (order 2, no linked
                    // in-ports), B is returned.
                    if (!isReferenced)
                    {
                        result = candidate;
                        break;
                    }
                }


                return result;
            }

            /// <summary>
            /// Collects the distinct blocks linked to any out-port, reading both its target and
            /// source lists, in first-seen order. The block itself and ports without a block are
            /// skipped, so a self-loop yields no successor.
            /// </summary>
            private List<FunctionBlockBase> GetSuccessors(FunctionBlockBase startNode)
            {
                var result = new List<FunctionBlockBase>();

                foreach (var outPort in startNode.OutPorts)
                {
                    var allConncetions = new List<FunctionBlockPort>();
                    if (outPort.TargetFunctionBlockPorts != null)
                    {
                        allConncetions.AddRange(outPort.TargetFunctionBlockPorts);
                    }
                    if (outPort.SourceFunctionBlockPorts != null)
                    {
                        allConncetions.AddRange(outPort.SourceFunctionBlockPorts);
                    }

                    foreach (var connection in allConncetions)
                    {
                        if (connection.FbBase != null && startNode != connection.FbBase)
                        {
                            if (!result.Contains(connection.FbBase))
                            {
                                result.Add(connection.FbBase);
                            }
                        }
                    }
                }
                return result;
            }

            #endregion

            #region Queries

            /// <summary>
            /// Searches each root's whole tree in order and is true as soon as one tree holds the
            /// block.
            /// </summary>
            public virtual bool Contains(FunctionBlockBase functionBlock)
            {
                foreach (var graphNode in this)
                {
                    if (graphNode.Contains(functionBlock))
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns the node from the first root tree that holds the block, or null;
            /// Graph.Create uses this to point connections into earlier trees.
            /// </summary>
            public virtual FunctionBlockGraphNode GetsGraphNode(FunctionBlockBase functionBlock)
            {
                foreach (FunctionBlockGraphNode graphNode in this)
                {
                    FunctionBlockGraphNode foundGraphNode = graphNode.GetsGraphNode(functionBlock) as FunctionBlockGraphNode;
                    if (foundGraphNode != null)
                    {
                        return foundGraphNode;
                    }
                }

                return null;
            }

            #endregion
        }

        #endregion Inner Classes
    }
}
