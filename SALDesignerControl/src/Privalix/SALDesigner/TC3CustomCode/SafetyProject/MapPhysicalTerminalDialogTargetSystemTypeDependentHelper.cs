/*
 * Serves as the base for helpers that fill a terminal-mapping dialog from the system manager's
 * tree and then format the tree view that shows the result. Subclasses supply the dialog texts,
 * the query string used by QueryTcTreeItems, and GetTerminalTreeNodes, which builds the terminal
 * nodes. The base class offers protected helpers that list the matching tree items and find each
 * item's topmost ancestor, either grouped or one at a time. Once the nodes are in a TreeView,
 * AdaptTreeNodeFormatting walks the view to decorate the last selected terminals and the disabled
 * ones. All queries go through the system manager given to the constructor.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using global::TwinCAT.Ads;
    using TcSysManager = TCatSysManagerLib.ITcSysManager4;
    using TcTreeItem = TCatSysManagerLib.ITcSmTreeItem;
    using TcTreeItemPubOpt = TCatSysManagerLib.ITcSmTreeItemPubOpt2;
    using TcGroupTreeItem = TCatSysManagerLib.ITcSmTreeItem22;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    public abstract class MapPhysicalTerminalDialogTargetSystemTypeDependentHelper
    {
        /// <summary>
        /// These format strings are read from resources once, when the type is initialized, and
        /// each takes the node's current text as argument {0}.
        /// </summary>
        protected static string FORMAT_TEXT_DECORATOR_SELECTED = Resources.TargetSystem_MapTargetSystem_Format_SelectedTextDecorator;
        protected static string FORMAT_TEXT_DECORATOR_DISABLED = Resources.TargetSystem_MapTargetSystem_Format_DisabledTextDecorator;
        protected static string NO_TARGET_TEXT = Resources.TargetSystem_MapTargetSystem_NoTargetAvailable;
        protected static string NO_MATCHING_TARGET_TEXT = Resources.TargetSystem_MapTargetSystem_NoMatchingTargetFound;

        public abstract string DialogTitleText { get; }

        public abstract string ExternalSelectionGroupBoxText { get; }

        public abstract string IsExternalCheckBoxText { get; }

        public abstract string OneTimeRefreshTooltipText { get; }

        public abstract string TargetLabelText { get; }
        public abstract string TargetSelectionGroupBoxText { get; }
        public abstract string QueryTreeItemText { get; }
        /// <summary>
        /// Returns a success flag, and through the out parameters it returns the top-level nodes
        /// and the node that should start out selected.
        /// </summary>
        public abstract bool GetTerminalTreeNodes(out IEnumerable<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode);
        
        /// <summary>
        /// Null and 0 are the defaults until a caller assigns a target address and port.
        /// </summary>
        public AmsNetId AmsNetId { get; set; } = null;

        public uint AmsPort { get; set; } = 0;

        /// <summary>
        /// Defines whether checkbox for selection between Physical terminals (from System Manager) and External devices is visible   
        /// </summary>
        public bool IsExternalDeviceVisible { get; set; } = false;

        public bool IsExternalDeviceChecked { get; set; } = false;

        /// <summary>
        /// This is the TreeNodeCollection index of the TreeNode to select.
        /// </summary>
        public int ItemIdToSelect { get; set; } = -1;

        public virtual string NoTargetText => NO_TARGET_TEXT;

        public virtual string NoMatchingTargetText => NO_MATCHING_TARGET_TEXT;

        /// <summary>
        /// Indicates whether the one-time refresh option is allowed.
        /// </summary>
        public bool OneTimeRefreshAllowed { get; protected set; } = false;

        /// <summary>
        /// The System Manager the helper is constructed from.
        /// </summary>
        public TcSysManager SysManager { get; private set; }

        /// <summary>
        /// Throws ArgumentNullException on a null manager, so every helper method can use
        /// SysManager without checking it.
        /// </summary>
        public MapPhysicalTerminalDialogTargetSystemTypeDependentHelper(TcSysManager sysMan)
        {
            if (sysMan == null)
            {
                throw new ArgumentNullException(nameof(sysMan));
            }

            SysManager = sysMan;
        }

        /// <summary>
        /// Returns null, not a partial list, if the query or any enumeration step throws, so
        /// callers must be ready for a null result.
        /// </summary>
        protected virtual IEnumerable<TcTreeItem> QueryTcTreeItems()
        {
            try
            {
                var enumTcTreeItem = SysManager.QueryTreeItems(QueryTreeItemText);

                var result = new List<TcTreeItem>();
                // The enumerator is read one item at a time, and a null item marks the end of the
                // sequence.
                enumTcTreeItem.Next(1, out TcTreeItem tcTreeItem, out _);
                while (tcTreeItem != null)
                {
                    result.Add(tcTreeItem);
                    enumTcTreeItem.Next(1, out tcTreeItem, out _);
                }
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Groups each target under its topmost ancestor. For example, targets A under R→X and B
        /// under R produce the single key R with the set {A, B}. Null targets are skipped, and a
        /// target listed twice is stored once because each group is a HashSet.
        /// </summary>
        protected virtual Dictionary<TcTreeItem, HashSet<TcTreeItem>> GroupTargetsByRoots(IEnumerable<TcTreeItem> targetTcTreeItems)
        {
            Dictionary<TcTreeItem, HashSet<TcTreeItem>> result = new Dictionary<TcTreeItem, HashSet<TcTreeItem>>();
            foreach (TcTreeItem targetTcTreeItem in targetTcTreeItems)
            {
                if (targetTcTreeItem == null)
                {
                    continue;
                }

                var curTreeItem = targetTcTreeItem;
                TcTreeItem rootTreeItem = null;
                // The upward walk stops early if it reaches an item that is already a key. A
                // target can therefore be grouped under an existing key instead of under its own
                // true root.
                while (rootTreeItem == null)
                {
                    if (result.ContainsKey(curTreeItem))
                    {
                        rootTreeItem = curTreeItem;
                    }
                    else
                    {
                        TcTreeItem parent = null;
                        try
                        {
                            // Reading Parent can throw at the top of the tree, so an exception is
                            // treated as having no parent.
                            parent = curTreeItem.Parent;
                        }
                        catch
                        {
                            // there is no parent
                        }

                        if (parent == null)
                        {
                            rootTreeItem = curTreeItem;
                        }
                        else
                        {
                            curTreeItem = parent;
                        }
                    }
                }

                // At this point curTreeItem is the root that was found, and it becomes a new key
                // unless it already is one.
                if (!result.ContainsKey(curTreeItem))
                {
                    result.Add(curTreeItem, new HashSet<TcTreeItem>());
                }
                result[curTreeItem].Add(targetTcTreeItem);
            }

            return result;
        }

        /// <summary>
        /// Follows Parent links until none remains and returns the last item reached. A null input
        /// returns null, and an exception from Parent counts as the top of the tree.
        /// </summary>
        protected TcTreeItem GetRoot(TcTreeItem tcTreeItem)
        {
            if (tcTreeItem == null)
            {
                return null;
            }

            var curTreeItem = tcTreeItem;
            TcTreeItem rootTreeItem = null;
            while (rootTreeItem == null)
            {
                TcTreeItem parent = null;
                try
                {
                    parent = curTreeItem.Parent;
                }
                catch
                {
                    // there is no parent
                }

                if (parent == null)
                {
                    rootTreeItem = curTreeItem;
                }
                else
                {
                    curTreeItem = parent;
                }
            }

            return rootTreeItem;
        }

        internal void AdaptTreeNodeFormatting(TreeView treeView)
        {
            if (treeView == null)
            {
                throw new ArgumentNullException(nameof(treeView));
            }

            if (treeView.Nodes != null)
            {
                AdaptTreeNodeFormatting(treeView, treeView.Nodes);
            }
        }

        /// <summary>
        /// Visits nodes depth-first, recursing into each node's children, so terminal nodes at any
        /// depth are formatted.
        /// </summary>
        internal void AdaptTreeNodeFormatting(TreeView treeView, TreeNodeCollection startNodes)
        {
            if (treeView == null)
            {
                throw new ArgumentNullException(nameof(treeView));
            }
            if (startNodes == null)
            {
                throw new ArgumentNullException(nameof(startNodes));
            }

            foreach (TreeNode treeNode in startNodes)
            {
                if (treeNode == null)
                {
                    continue;
                }

                if (treeNode is TerminalTreeNode terminalTreeNode)
                {
                    // A node can be both the last selected target and disabled. In that case its
                    // text is wrapped first by the selected decorator and then by the disabled
                    // one, and it gets the bold font as well as gray text.
                    if (terminalTreeNode.IsLastSelectedTarget)
                    {
                        AdaptSelectedTerminalTreeNode(treeView, ref terminalTreeNode);
                    }

                    if (terminalTreeNode.IsDisabledInSysMan)
                    {
                        AdaptDisabledTerminalTreeNode(treeView, ref terminalTreeNode);
                    }
                }

                if (treeNode != null && treeNode.Nodes != null)
                {
                    AdaptTreeNodeFormatting(treeView, treeNode.Nodes);
                }
            }
        }

        protected virtual void AdaptSelectedTerminalTreeNode(TreeView treeView, ref TerminalTreeNode terminalTreeNode)
        {
            terminalTreeNode.Text = string.Format(FORMAT_TEXT_DECORATOR_SELECTED, terminalTreeNode.Text);

            System.Drawing.Font boldFont = null;
            // The font is taken from the node first, then from the tree view, and finally from the
            // system default font.
            var curFont = terminalTreeNode.NodeFont ?? treeView.Font;
            if (curFont == null)
            {
                curFont = System.Drawing.SystemFonts.DefaultFont;
            }

            if (curFont != null)
            {
                var curFontStyle = curFont.Style;
                // The XOR toggles bold rather than setting it, so a font that is already bold ends
                // up not bold. Each call creates a new Font object.
                curFontStyle ^= System.Drawing.FontStyle.Bold;
                boldFont = new System.Drawing.Font(curFont, curFontStyle);
            }

            if (boldFont != null)
            {
                terminalTreeNode.NodeFont = boldFont;
            }
        }

        protected virtual void AdaptDisabledTerminalTreeNode(TreeView treeView, ref TerminalTreeNode terminalTreeNode)
        {
            // Graying the text and decorating it mark the node as disabled in the system manager,
            // but the node can still be selected.
            terminalTreeNode.ForeColor = System.Drawing.SystemColors.GrayText;
            terminalTreeNode.Text = string.Format(FORMAT_TEXT_DECORATOR_DISABLED, terminalTreeNode.Text);
        }
    }

}
