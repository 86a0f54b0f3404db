/*
 * Builds the tree of tasks that a target can be mapped to. The base helper's QueryTcTreeItems
 * supplies the system manager's tree items, and GetTerminalTreeNodes turns each one into a
 * selectable TerminalTreeNode under a single "Tasks" root. Each node's label joins the item's name
 * with its ObjectId, which is read from the item's XML and rewritten as eight hex digits when it
 * parses. A node whose parsed id equals ItemIdToSelect is flagged as the last selected target and
 * returned as the preselection. The dialog texts are resource strings read once into static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class MapPhysicalTerminalDialogSoftwareHelper : MapPhysicalTerminalDialogTargetSystemTypeDependentHelper
    {
        private const string QUERY_TREE_ITEMS_TEXT = "TcAddTask";

        #region Fields

        private static string DIALOG_TITLE_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_ChooseTaskForMapping;
        private static string EXTERNAL_SELECTION_GROUPBOX_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_EnterCredentialsForExternalTask;
        private static string IS_EXTERNAL_CHECKBOX_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_ExternalTask;
        private static string ONE_TIME_REFRESH_TOOLTIP_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_RefreshTasksButtonTooltip;
        private static string TARGET_LABEL_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_Tasks_Colon;
        private static string TARGET_SELECTION_GROUPBOX_TEXT = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_MapTargetSystem_ChooseTask;
        #endregion

        public override string DialogTitleText { get { return DIALOG_TITLE_TEXT; } }

        /// <summary>
        /// Gets the Text for the GroupBox "External Selection"
        /// </summary>
        public override string ExternalSelectionGroupBoxText { get { return EXTERNAL_SELECTION_GROUPBOX_TEXT; } }

        /// <summary>
        /// Gets the Text for the CheckBox "External Device"
        /// </summary>
        public override string IsExternalCheckBoxText { get { return IS_EXTERNAL_CHECKBOX_TEXT; } }

        /// <summary>
        /// Gets the Text for the tooltip of the button "Refresh"
        /// </summary>
        public override string OneTimeRefreshTooltipText { get { return ONE_TIME_REFRESH_TOOLTIP_TEXT; } }

        /// <summary>
        /// Gets the Text for the label for the text input fields
        /// </summary>
        public override string TargetLabelText { get { return TARGET_LABEL_TEXT; } }

        /// <summary>
        /// Gets the Text for the GroupBox "Target Selection"
        /// </summary>
        public override string TargetSelectionGroupBoxText { get { return TARGET_SELECTION_GROUPBOX_TEXT; } }

        public override string QueryTreeItemText { get { return QUERY_TREE_ITEMS_TEXT; } }

        public MapPhysicalTerminalDialogSoftwareHelper(ITcSysManager4 sysMan)
            : base(sysMan)
        {
            // The flag belongs to the base class; this helper switches one-time refreshing off.
            OneTimeRefreshAllowed = false;
        }

        /// <summary>
        /// Returns false when the query yields null or when any step throws, for example on XML
        /// that LoadXml rejects. Otherwise it returns true, even when there are no tasks, and the
        /// root list is then empty.
        /// </summary>
        public override bool GetTerminalTreeNodes(out IEnumerable<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            // Both out parameters are set before the try block, so they are assigned on every
            // return path. rootTerminalTreeNodes is this same list object, and the root is added
            // only just before returning true, so the list stays empty on failure.
            var tmpRootTreeNodes = new List<TerminalTreeNode>();
            rootTerminalTreeNodes = tmpRootTreeNodes;
            selectedTerminalTreeNode = null;

            try
            {
                var treeItems = QueryTcTreeItems();
                if (treeItems == null)
                {
                    return false;
                }

                TerminalTreeNode rootTreeNode = new TerminalTreeNode
                {
                    Text = "Tasks",
                    Name = "Tasks",
                    TerminalName = "Tasks"
                };

                foreach (var treeItem in treeItems)
                {
                    string itemId = treeItem.ProduceXml(true);
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(itemId);
                    // ProduceXml(true) serializes the item, and only the text of
                    // /TreeItem/ObjectId is used. A missing node or text gives an empty id.
                    var itemIdXmlNode = xmlDoc.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
                    string itemValue = (itemIdXmlNode != null && itemIdXmlNode.Value != null) ? itemIdXmlNode.Value : string.Empty;
                    // The bitwise complement can never equal ItemIdToSelect. An item with a blank
                    // id skips parsing and so is never marked as the last selected target.
                    int decValueOfItemValue = ~ItemIdToSelect;
                    if (!string.IsNullOrWhiteSpace(itemValue)
                        &&
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(itemValue, out decValueOfItemValue))
                    {
                        // Rewrites the id as 0x plus eight uppercase hex digits, so a parsed 4660
                        // becomes 0x00001234 and ids read in different forms display alike.
                        itemValue = string.Format("0x{0:X8}", decValueOfItemValue);
                    }

                    // Gives a label such as "Name (0x00001234)", which also serves as Name and
                    // TerminalName.
                    var tmpText = string.Format("{0} ({1})", treeItem.Name, itemValue);

                    TerminalTreeNode newTreeNode = new TerminalTreeNode
                    {
                        Text = tmpText,
                        Name = tmpText,
                        TerminalName = tmpText,
                        ItemID = itemValue,
                        IsLastSelectedTarget = (decValueOfItemValue == ItemIdToSelect),
                        IsDisabledInSysMan = (uint)treeItem.Disabled != 0,
                        IsSelectableTarget = true,
                    };

                    if (newTreeNode.IsLastSelectedTarget)
                    {
                        // If several tasks match ItemIdToSelect, the first one is kept.
                        selectedTerminalTreeNode = selectedTerminalTreeNode ?? newTreeNode;
                    }

                    rootTreeNode.Nodes.Add(newTreeNode);
                }

                // An empty root is not offered, so when there are no tasks the list stays empty
                // but the result is still true.
                if (rootTreeNode.Nodes.Count > 0)
                {
                    tmpRootTreeNodes.Add(rootTreeNode);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
