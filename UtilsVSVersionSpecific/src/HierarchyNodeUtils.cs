namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific
{
    #region Using

    using System;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using System.Linq;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Project;

    #endregion

    /// <summary>
    /// This class implements utilities for HierarchyNode.
    /// </summary>
    public static class HierarchyNodeUtils
    {
        /// <summary>
        /// Sorts the child nodes of the specified <see cref="HierarchyNode"/>.
        /// </summary>
        /// <param name="parent">The parent <see cref="HierarchyNode"/>.</param>
        /// <param name="nodeSelector">The node selector (can be <c>null</c>).</param>
        /// <param name="comparer">A <see cref="IComparer&lt;HierarchyNode&gt;"/>. Must not be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <b>parent</b> and/or <b>comparer</b> is <c>null</c>.
        /// </para>
        /// </exception>
        public static void Sort(this HierarchyNode parent, Predicate<HierarchyNode> nodeSelector, IComparer<HierarchyNode> comparer)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // Only the selected children are collected; unselected children keep their positions
            // and the selected ones are permuted among the slots they already occupy.
            List<HierarchyNode> nodesToSort = new List<HierarchyNode>();
            for (HierarchyNode childNode = parent.FirstChild; childNode != null; childNode = childNode.NextSibling)
            {
                if (nodeSelector == null || nodeSelector(childNode))
                {
                    nodesToSort.Add(childNode);
                }
            }

            Sort(nodesToSort, comparer);
        }
        
        /// <summary>
        /// Sorts the specified list in ascending order.
        /// </summary>
        /// <param name="nodesToSort">The list to sort.</param>
        /// <param name="comparer">A <see cref="IComparer&lt;HierarchyNode&gt;"/>. Must not be <c>null</c>.</param>
        private static void Sort(List<HierarchyNode> nodesToSort, IComparer<HierarchyNode> comparer)
        {
            ListSort(nodesToSort, comparer);
        }

        private static void ListSort(List<HierarchyNode> nodesToSort, IComparer<HierarchyNode> comparer)
        {
            if (nodesToSort == null)
            {
                throw new ArgumentNullException("nodesToSort");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // Empty or single-element lists need no work and skip building the maps.
            if (nodesToSort.Count <= 1)
            {
                return;
            }

            // Both maps track which node sits in which slot of the original order while swaps move
            // nodes in the sibling chain. Nodes must be distinct, because Dictionary.Add throws on
            // a duplicate.
            var nodeToOriginalPositionMapper = new Dictionary<HierarchyNode, int>();
            var originalPositionToNodeMapper = new Dictionary<int, HierarchyNode>();
            for (int i = 0; i < nodesToSort.Count; i++)
            {
                originalPositionToNodeMapper.Add(i, nodesToSort[i]);
                nodeToOriginalPositionMapper.Add(nodesToSort[i], i);
            }

            // This sorts only the list. The tree is then rearranged slot by slot by swapping nodes
            // into place.
            nodesToSort.Sort(comparer);
            // The last slot needs no pass, since after n-1 placements the last node is already
            // correct.
            for (int i = 0; i < nodesToSort.Count - 1; i++)
            {
                HierarchyNode node = originalPositionToNodeMapper[i];
                HierarchyNode sortedNode = nodesToSort[i];
                if (!ReferenceEquals(node, sortedNode))
                {
                    // Example: slots [C,A,B] sorted to [A,B,C]. At i=0, C and A swap, giving
                    // [A,C,B]. At i=1, C and B swap, giving [A,B,C]. Both maps are then updated so
                    // later slots see the current placement.
                    Swap(node, sortedNode);
                    var temp1 = nodeToOriginalPositionMapper[sortedNode];
                    originalPositionToNodeMapper[i] = sortedNode;
                    originalPositionToNodeMapper[temp1] = node;
                    nodeToOriginalPositionMapper[sortedNode] = i;
                    nodeToOriginalPositionMapper[node] = temp1;
                }
            }
        }
        
        /// <summary>
        /// Swaps the two specified nodes.
        /// </summary>
        /// <param name="node1">The first <see cref="HierarchyNode"/>. Must not be <c>null</c>.</param>
        /// <param name="node2">The second <see cref="HierarchyNode"/>. Must not be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <b>node1</b> and/or <b>node2</b> is <c>null</c>.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para>
        /// At least one node has no <see cref="HierarchyNode.Parent"/>.
        /// </para>
        /// <para>-or-</para>
        /// <para>
        /// At least one node has no <see cref="ProjectNode"/>.
        /// </para>
        /// <para>-or-</para>
        /// <para>
        /// The nodes have not the same parent node or are not from the same projects.
        /// </para>
        /// </exception>
        public static void Swap(HierarchyNode node1, HierarchyNode node2)
        {
            if (node1 == null)
            {
                throw new ArgumentNullException("node1");
            }

            if (node2 == null)
            {
                throw new ArgumentNullException("node2");
            }

            if (node1.ProjectMgr == null)
            {
                throw new ArgumentException("'ProjectMgr' is not set.", "node1");
            }

            if (node2.ProjectMgr == null)
            {
                throw new ArgumentException("'ProjectMgr' is not set.", "node2");
            }

            if (node1.ProjectMgr != node2.ProjectMgr)
            {
                throw new ArgumentException("Nodes are not from the same project");
            }

            if (node1.Parent == null)
            {
                throw new ArgumentException("'Parent' is not set.", "node1");
            }

            if (node2.Parent == null)
            {
                throw new ArgumentException("'Parent' is not set.", "node2");
            }

            if (node1.Parent != node2.Parent)
            {
                throw new ArgumentException("Nodes do not have the same parent");
            }

            // The identity test comes after the parent checks, so swapping a node with itself
            // still validates the node.
            if (node1 == node2)
            {   // No swap necessary
                return;
            }


            // All four neighbours are captured before any link changes, because the rewiring below
            // overwrites NextSibling.
            HierarchyNode parentNode = node1.Parent;
            HierarchyNode previousSibling1 = node1.PreviousSibling;
            HierarchyNode nextSibling1 = node1.NextSibling;
            HierarchyNode previousSibling2 = node2.PreviousSibling;
            HierarchyNode nextSibling2 = node2.NextSibling;

            // Adjacent nodes need separate handling; the general branch would link a node to
            // itself. Example: P,A,B,N becomes P,B,A,N.
            if (nextSibling1 == node2 && node1 == previousSibling2)
            {   // The nodes are in the correct order -> only one node will be changed
                if (previousSibling1 != null)
                {
                    previousSibling1.NextSibling = node2;
                }

                node2.NextSibling = node1;
                node1.NextSibling = nextSibling2;
            }
            else if (previousSibling1 == node2 && node1 == nextSibling2)
            {   // The nodes are not in the correct order -> only one node will be changed
                if (previousSibling2 != null)
                {
                    previousSibling2.NextSibling = node1;
                }

                node1.NextSibling = node2;
                node2.NextSibling = nextSibling1;
            }
            else
            {
                if (previousSibling1 != null)
                {
                    previousSibling1.NextSibling = node2;
                }

                node2.NextSibling = nextSibling1;

                if (previousSibling2 != null)
                {
                    previousSibling2.NextSibling = node1;
                }

                node1.NextSibling = nextSibling2;
            }

            // FirstChild and LastChild are patched after the sibling links so the parent's ends
            // follow the new order. Only NextSibling is written here; PreviousSibling must be
            // derived from it for the checks above to hold.
            if (parentNode.FirstChild == node1)
            {
                parentNode.FirstChild = node2;
            }
            else if (parentNode.FirstChild == node2)
            {
                parentNode.FirstChild = node1;
            }

            if (parentNode.LastChild == node1)
            {
                parentNode.LastChild = node2;
            }
            else if (parentNode.LastChild == node2)
            {
                parentNode.LastChild = node1;
            }
        }

        /// <summary>
        /// Gets the expanded state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="isExpanded">The expand state.</param>
        /// <returns>
        /// The expanded state (for possible errors) of the specified UI hierarchy item.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if expanded state can be queried; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c>, hidden or disposed (or ProjectMgr or Site of ProjectMgr is not available), 
        /// then <b>false</b> is returned and <paramref name="isExpanded"/> is <b>false</b>.
        /// </para>
        /// </remarks>
        public static bool GetExpandedState(HierarchyNode hierarchyNode, out bool isExpanded)
        {
            bool ret = true;
            isExpanded = false;

            try
            {
                // The public getters and setters pass a null window, so the Solution Explorer
                // window is looked up per call.
                ret = GetExpandedState(hierarchyNode, out isExpanded, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool GetExpandedState(HierarchyNode hierarchyNode, out bool isExpanded, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;
            isExpanded = false;

            try
            {
                ret = GetState(hierarchyNode, __VSHIERARCHYITEMSTATE.HIS_Expanded, out isExpanded, hierarchyWindow);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        /// <summary>
        /// Gets the selection state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="isSelected">The selection state.</param>
        /// <returns>
        /// The selection state (for possible errors) of the specified UI hierarchy item.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if selection state can be queried; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c>, hidden or disposed (or ProjectMgr or Site of ProjectMgr is not available), 
        /// then <b>false</b> is returned and <paramref name="isSelected"/> is <b>false</b>.
        /// </para>
        /// </remarks>
        public static bool GetSelectionState(HierarchyNode hierarchyNode, out bool isSelected)
        {
            bool ret = true;
            isSelected = false;

            try
            {
                ret = GetSelectionState(hierarchyNode, out isSelected, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool GetSelectionState(HierarchyNode hierarchyNode, out bool isSelected, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;
            isSelected = false;

            try
            {
                ret = GetState(hierarchyNode, __VSHIERARCHYITEMSTATE.HIS_Selected, out isSelected, hierarchyWindow);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }
        
        private static bool GetState(HierarchyNode hierarchyNode, __VSHIERARCHYITEMSTATE flag, out bool isFlagSet)
        {
            bool ret = true;
            isFlagSet = false;

            try
            {
                ret = GetState(hierarchyNode, flag, out isFlagSet, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }
        
        /// <summary>
        /// Gets the state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="flag">The state to query.</param>
        /// <param name="isFlagSet">The state.</param>
        /// <param name="hierarchyWindow">The hierarchy window (if <c>null</c>, the Solution Explorer window is used).</param>
        /// <returns>
        /// The state (for possible errors) of the specified UI hierarchy item.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if state can be queried; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c>, hidden or disposed (or ProjectMgr or Site of ProjectMgr is not available), 
        /// then <b>false</b> is returned and <paramref name="isFlagSet"/> is <b>false</b>.
        /// </para>
        /// </remarks>
        private static bool GetState(HierarchyNode hierarchyNode, __VSHIERARCHYITEMSTATE flag, out bool isFlagSet, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;
            isFlagSet = false;

            try
            {
                if (hierarchyNode == null)
                {
                    return false;
                }

                if (hierarchyNode.IsHidden)
                {
                    return false;
                }

                ProjectNode projectNode = hierarchyNode.ProjectMgr;
                if (projectNode == null)
                {
                    return false;
                }

                // A caller-supplied window is reused. This lets a recursive save or restore avoid
                // looking up the window for every node.
                hierarchyWindow = hierarchyWindow ?? GetSolutionExplorerWindow(hierarchyNode);
                if (hierarchyWindow == null)
                {
                    return false;
                }

                uint itemState;
                int hr = hierarchyWindow.GetItemState(projectNode, hierarchyNode.ID, (uint)flag, out itemState);
                // itemState is masked by the flag, so equality with the flag means the bit is set.
                isFlagSet = (uint)flag == itemState;
                // isFlagSet is filled in before the HRESULT is checked; callers should rely on it
                // only when the return value is true.
                ret = ErrorHandler.Succeeded(hr);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        /// <summary>
        /// Sets the expanded state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="expand">The expand state.</param>
        /// <returns>
        /// <c>true</c> if the expanded state of the specified UI hierarchy item could be set. Otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if expanded state was set; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c> or disposed, ProjectMgr or Site of ProjectMgr is not available then <b>false</b> is returned.
        /// If hierarchy node is hidden, then <b>true</b> is returned but method takes no effect.
        /// </para>
        /// </remarks>
        public static bool SetExpandedState(HierarchyNode hierarchyNode, bool expand)
        {
            bool ret = true;

            try
            {
                ret = SetExpandedState(hierarchyNode, expand, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool SetExpandedState(HierarchyNode hierarchyNode, bool expand, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;

            try
            {
                EXPANDFLAGS exFlags = expand ? EXPANDFLAGS.EXPF_ExpandFolder : EXPANDFLAGS.EXPF_CollapseFolder;
                // Expanding also expands the parents, so the node becomes reachable; collapsing
                // leaves the parents untouched.
                bool expandParents = expand;
                ret = SetState(hierarchyNode, exFlags, expandParents, hierarchyWindow);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        /// <summary>
        /// Sets the selected state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="select">The selected state.</param>
        /// <returns>
        /// <c>true</c> if the selected state of the specified UI hierarchy item could be set. Otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if selected state was set; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c> or disposed, ProjectMgr or Site of ProjectMgr is not available then <b>false</b> is returned.
        /// If hierarchy node is hidden, then <b>true</b> is returned but method takes no effect.
        /// </para>
        /// </remarks>
        public static bool SetSelectionState(HierarchyNode hierarchyNode, bool select)
        {
            bool ret = true;

            try
            {
                ret = SetSelectionState(hierarchyNode, select, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool SetSelectionState(HierarchyNode hierarchyNode, bool select, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;

            try
            {
                ret = SetSelectionState(hierarchyNode, select, false, hierarchyWindow);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        /// <summary>
        /// Sets the selected state of the specified UI hierarchy item.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="select">The selected state.</param>
        /// <param name="addToSelection">
        /// <c>true</c> if the specified <paramref name="hierarchyNode"/> should add into the current selection; 
        /// otherwise <c>false</c> indicates that <paramref name="hierarchyNode"/> should be the only selected item.
        /// </param>
        /// <returns>
        /// <c>true</c> if the selected state of the specified UI hierarchy item could be set. Otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if selected state was set; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c> or disposed, ProjectMgr or Site of ProjectMgr is not available then <b>false</b> is returned.
        /// If hierarchy node is hidden, then <b>true</b> is returned but method takes no effect.
        /// </para>
        /// </remarks>
        public static bool SetSelectionState(HierarchyNode hierarchyNode, bool select, bool addToSelection)
        {
            bool ret = true;

            try
            {
                ret = SetSelectionState(hierarchyNode, select, addToSelection, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool SetSelectionState(HierarchyNode hierarchyNode, bool select, bool addToSelection, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;

            try
            {
                EXPANDFLAGS exFlags = EXPANDFLAGS.EXPF_UnSelectItem;
                if (select)
                {
                    exFlags = addToSelection ? EXPANDFLAGS.EXPF_AddSelectItem : EXPANDFLAGS.EXPF_SelectItem;
                }

                // Selecting expands the parents so the selected node is visible; unselecting does
                // not.
                bool expandParents = select;
                ret = SetState(hierarchyNode, exFlags, expandParents, hierarchyWindow);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        /// <summary>
        /// Sets the specified state on the specified UI hierarchy item, and optionally expand the parent node.
        /// </summary>
        /// <param name="hierarchyNode">The UI hierarchy item.</param>
        /// <param name="flags">The flags to set.</param>
        /// <param name="expandParents">
        /// If <c>true</c>, parent will be expanded; otherwise parent is left untouched.
        /// </param>
        /// <returns>
        /// <c>true</c> if the state of the specified UI hierarchy item could be set. Otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Caller must ensure to call this method in main thread.
        /// </para>
        /// <para>
        /// <b>true</b> is returned if state was set; otherwise <b>false</b>.
        /// If hierarchy node is <c>null</c> or disposed, ProjectMgr or Site of ProjectMgr is not available then <b>false</b> is returned.
        /// If hierarchy node is hidden then <b>true</b> is returned but method takes no effect.
        /// </para>
        /// </remarks>
        private static bool SetState(HierarchyNode hierarchyNode, EXPANDFLAGS flags, bool expandParents)
        {
            bool ret = true;

            try
            {
                ret = SetState(hierarchyNode, flags, expandParents, null);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }

        private static bool SetState(HierarchyNode hierarchyNode, EXPANDFLAGS flags, bool expandParents, IVsUIHierarchyWindow hierarchyWindow)
        {
            bool ret = true;

            try
            {
                if (hierarchyNode == null)
                {
                    return false;
                }

                if (hierarchyNode.IsDisposed)
                {
                    return false;
                }

                // A hidden node reports success without any effect, so callers restoring states do
                // not treat it as a failure.
                if (hierarchyNode.IsHidden)
                {
                    return true;
                }

                ProjectNode projectNode = hierarchyNode.ProjectMgr;
                if (projectNode == null)
                {
                    return false;
                }

                hierarchyWindow = hierarchyWindow ?? GetSolutionExplorerWindow(hierarchyNode);
                if (hierarchyWindow == null)
                {
                    return false;
                }

                if (expandParents && hierarchyNode.Parent != null)
                {
                    // This recurses up through SetExpandedState, which again expands the parents,
                    // so every ancestor up to the root is expanded. Its result is ignored.
                    SetExpandedState(hierarchyNode.Parent, true, hierarchyWindow);
                }

                int hr = hierarchyWindow.ExpandItem(projectNode, hierarchyNode.ID, flags);
                ret = ErrorHandler.Succeeded(hr);
            }
            catch (Exception)
            {
                ret = false;  // Ignore error
            }

            return ret;
        }



        /// <summary>
        /// Gets the UI hierarchy window, from the specified hierarchy node. 
        /// If the hierarchy node is not available (i.e. hierarchy node is disposed or ProjectMgr or Site of is not available) 
        /// then <c>null</c> is returned.
        /// </summary>
        /// <param name="hierarchyNode">The hierarchy node.</param>
        /// <returns>
        /// The <see cref="IVsUIHierarchyWindow"/>; or <c>null</c> if the
        /// hierarchy node is not available (i.e. hierarchy node is disposed or ProjectMgr or Site of is not available).
        /// </returns>
        /// <remarks>
        /// Access and cast to <see cref="IVsUIHierarchy"/> are not allowed in an automation function.
        /// </remarks>
        private static IVsUIHierarchyWindow GetSolutionExplorerWindow(HierarchyNode hierarchyNode)
        {
            try
            {
                if (hierarchyNode == null)
                {
                    return null;
                }

                if (hierarchyNode.IsDisposed)
                {
                    return null;
                }

                ProjectNode projectNode = hierarchyNode.ProjectMgr;
                var serviceProvider = projectNode?.Site;
                if (serviceProvider == null)
                {
                    return null;
                }

                // Under automation no UI window is returned, so every get and set call returns
                // false without touching the UI.
                if (Utilities.IsInAutomationFunction(serviceProvider))
                {
                    return null;
                }

                IVsUIHierarchyWindow hierarchyWindow = UIHierarchyUtilities.GetUIHierarchyWindow(serviceProvider, HierarchyNode.SolutionExplorer);
                return hierarchyWindow;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a scope that records expand and selection states at creation and restores the
        /// expand states on Dispose. Use it in a using block around reloads.
        /// </summary>
        public static IDisposable CreateKeepExpandStateContext(this HierarchyNode node, bool keepExpandStates = true)
        {
            return new KeepExpandStateContext(node, keepExpandStates);
        }

        /// <summary>
        /// Remembers the project and item id rather than node objects, so states can be restored by
        /// id after nodes are recreated.
        /// </summary>
        class KeepExpandStateContext : IDisposable
        {
            #region ExpandState
            
            private struct ExpandState
            {
                public uint ItemID;

                public bool IsExpanded;

                public bool IsSelected;
            }
            
            #endregion

            #region SaveDirectionFlags
            
            [Flags]
            private enum SaveDirectionFlags
            {
                None = 0,
                Up = 1,
                Down = 2,
                Both = Up | Down,
            }
            
            #endregion

            #region Fields
            
            /// <summary>
            /// Stores the item ids of the child nodes together with expanded and selected states.
            /// </summary>
            private IList<ExpandState> mExpandStates = null;

            /// <summary>
            /// Indicates whether the current instance is disposed.
            /// </summary>
            private bool mIsDisposed = false;
            
            #endregion
            
            #region Properties
            
            /// <summary>
            /// Gets the <see cref="ProjectNode"/>.
            /// </summary>
            public ProjectNode ProjectNode { get; private set; }

            /// <summary>
            /// Gets the item identifier.
            /// </summary>
            public uint ItemId { get; private set; }

            #endregion

            #region Create / Destroy

            /// <summary>
            /// Initializes a new instance of the <see cref="KeepExpandStateContext"/> class.
            /// </summary>
            /// <param name="node">The node to keep its expand and select states.</param>
            /// <param name="keepExpandStates">if set to <c>true</c> the expand states will be kept.</param>
            /// <exception cref="System.ArgumentNullException">node;<b>node</b> is <c>null</c>.</exception>
            /// <exception cref="System.ArgumentException">
            ///   <para><b>node</b> is disposed.</para>
            ///   <para>-or-</para>
            ///   <para><b>node.ProjectMgr</b> is <c>null</c>.</para>
            ///   <para>-or-</para>
            ///   <para><b>node.ProjectMgr</b> is disposed.</para>
            ///   <para>-or-</para>
            ///   <para><b>node.ProjectMgr.Site</b> is <c>null</c>.</para>
            /// </exception>
            public KeepExpandStateContext(HierarchyNode node, bool keepExpandStates)
            {
                if (node == null)
                {
                    throw new ArgumentNullException("node");
                }

                if (node.IsDisposed)
                {
                    throw new ArgumentException("'node' is disposed.");
                }

                if (node.ProjectMgr == null)
                {
                    throw new ArgumentException("'ProjectMgr' is not set.", "node");
                }

                if (node.ProjectMgr.IsDisposed)
                {
                    throw new ArgumentException("'node.ProjectMgr' is disposed.", "node");
                }

                if (node.ProjectMgr.Site == null)
                {
                    throw new ArgumentException("'node.ProjectMgr.Site' is not set.", "node");
                }
                
                this.ProjectNode = node.ProjectMgr;
                this.ItemId = node.ID;

                if (keepExpandStates)
                {
                    // With keepExpandStates false, mExpandStates stays null and Dispose restores
                    // nothing.
                    this.SaveExpandStates(node);
                }
            }

            #endregion

            /// <summary>
            /// Saves the expand and select states of the node and its child nodes.
            /// </summary>
            /// <param name="node">The node whose expand and states should be saved. Must not be <c>null</c>.</param>
            private void SaveExpandStates(HierarchyNode node)
            {
                if (this.ProjectNode != null &&
                    !this.ProjectNode.IsDisposed &&
                    this.ProjectNode.Site != null &&
                    !Utilities.IsInAutomationFunction(this.ProjectNode.Site))
                {   // Call this code only if not in automation mode
                    IVsUIHierarchyWindow solutionExplorerWindow = GetSolutionExplorerWindow(node);
                    // Both directions are saved: the whole visible subtree below the node and the
                    // chain of ancestors above it.
                    this.mExpandStates = this.GetExpandStates(node, SaveDirectionFlags.Both, solutionExplorerWindow);
                }
            }

            private IList<ExpandState> GetExpandStates(HierarchyNode node, SaveDirectionFlags saveFlags, IVsUIHierarchyWindow hierarchyWindow)
            {
                var ret = new List<ExpandState>();


                // Get expand and select states of child nodes.
                if (saveFlags.HasFlag(SaveDirectionFlags.Down))
                {   // Get states of child nodes too
                    // Children are visited depth-first before the node itself, so child entries
                    // come first in the list.
                    for (HierarchyNode childNode = node.FirstVisibleChild; childNode != null; childNode = childNode.NextVisibleSibling)
                    {
                        // Recursive calls carry only Down, so the subtree walk never climbs back
                        // up to the parents.
                        ret.AddRange(this.GetExpandStates(childNode, SaveDirectionFlags.Down, hierarchyWindow));
                    }
                }

                // Get states whether a child node is selected
                bool childIsSelected = ret.Any(f => f.IsSelected);


                if (HierarchyNodeUtils.GetExpandedState(node, out bool isExpanded, hierarchyWindow))
                {   // Get expanded state of node
                    HierarchyNodeUtils.GetSelectionState(node, out bool isSelected, hierarchyWindow);
                    ret.Add(new ExpandState()
                    {
                        ItemID     = node.ID,
                        IsExpanded = isExpanded,
                        IsSelected = isSelected,
                    });

                    if (childIsSelected && !isSelected)
                    {   // At least one child node is selected but the current node isn't.
                        // -> Select the current node too => The node auto-expands after reload
                        //    because of the selected child node(s).
                        HierarchyNodeUtils.SetSelectionState(node, true, true);
                    }
                }


                // Get expand and select states of parent nodes.
                if (node.Parent != null && saveFlags.HasFlag(SaveDirectionFlags.Up))
                {   // Get states of parent nodes too
                    // Ancestors carry only Up, so sibling subtrees of the ancestors are not saved.
                    // The walk stops at the root, where Parent is null.
                    ret.AddRange(this.GetExpandStates(node.Parent, SaveDirectionFlags.Up, hierarchyWindow));
                }

                return ret;
            }

            /// <summary>
            /// Loads the expand and select states of the child nodes.
            /// </summary>
            private void LoadExpandStates()
            {
                if (this.mExpandStates != null &&
                    !this.ProjectNode.IsDisposed &&
                    this.ProjectNode.Site != null &&
                    !Utilities.IsInAutomationFunction(this.ProjectNode.Site))
                {   // Call this code only if not in automation mode
                    // The window is looked up from the project node, because the original node may
                    // no longer exist after the reload.
                    IVsUIHierarchyWindow solutionExplorerWindow = GetSolutionExplorerWindow(this.ProjectNode);
                    this.LoadExpandStates(solutionExplorerWindow);
                }
            }

            private void LoadExpandStates(IVsUIHierarchyWindow solutionExplorerWindow)
            {
                if (solutionExplorerWindow != null)
                {
                    // An id may appear more than once in the list. Only the first entry that
                    // applies successfully wins; later duplicates are skipped.
                    HashSet<uint> finished = new HashSet<uint>();

                    foreach (ExpandState state in this.mExpandStates)
                    {
                        if (!finished.Contains(state.ItemID))
                        {
                            try
                            {
                                HierarchyNode node = this.ProjectNode.NodeFromItemId(state.ItemID);
                                if (node != null && HierarchyNodeUtils.SetExpandedState(node, state.IsExpanded, solutionExplorerWindow))
                                {   // The state isn't set if the node has currently no SolutionExplorer instance -> shared nodes
                                    finished.Add(state.ItemID);
                                }
                            }
                            catch (Exception)
                            {   // Ignore this node.
                                // This can occur if the node isn't part of a hierarchy (i.e. it's node ID is invalid).
                                // This is to be expected in case of dependent nodes, which are shared by projects.
                            }
                        }
                    }
                }
            }

            #region IDisposable Members

            /// <summary>
            /// Gets a value indicating whether the instance is disposed.
            /// </summary>
            /// <value>If <c>true</c> the instance is disposed; otherwise <c>false</c>.</value>
            public bool IsDisposed
            {
                get { return this.mIsDisposed; }
            }

            /// <summary>
            /// Disposes the current instance.
            /// </summary>
            /// <param name="disposing">If <c>true</c> the current instance is disposing; otherwise <c>false</c>.</param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.IsDisposed)
                {
                    if (disposing)
                    {
                        // Free managed resources
                        if (this.mExpandStates != null)
                        {
                            // States are restored before the list is cleared; a second Dispose
                            // does nothing because of the mIsDisposed guard.
                            this.LoadExpandStates();

                            this.mExpandStates.Clear();
                            this.mExpandStates = null;
                        }

                        if (this.ProjectNode != null)
                        {
                            this.ProjectNode = null;
                        }
                    }

                    this.mIsDisposed = true;
                }
            }
            #endregion

            #region IDisposable Members
            /// <summary>
            /// Free all resources of the current instance.
            /// </summary>
            public void Dispose()
            {
                // Do not change this code. Cleanup in Dispose(bool disposing) above.
                this.Dispose(true);
            }
            #endregion
        }
    }
}
