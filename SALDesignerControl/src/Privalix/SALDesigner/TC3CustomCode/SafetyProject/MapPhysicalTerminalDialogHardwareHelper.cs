/*
 * Builds the terminal tree for the map-terminal dialog from the TwinCAT System Manager tree. It
 * marks as selectable every item whose detected module ident equals ModuleIdent, and preselects
 * the item whose object ID equals ItemIdToSelect. GetTerminalTreeNodes queries the candidate
 * items, groups them by root logic device and picks sub-type settings from the package. It then
 * hands each group to either a full recursive walk or a walk limited to the grouped items. Both
 * walks build nodes through a CreateTerminalTreeNode closure, which reads device data from the
 * item's XML through RetrieveTerminalInfo, and both descend through
 * EnumChildrenSkippingThroughFolders. A limited walk that completes switches the helper to full
 * exploration for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using VTcSysMan = TCatSysManagerLib;
using VTgtSys = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Helper for the map-terminal dialog to calculate the terminals of the machine / logic device.
    /// </summary>
    public class MapPhysicalTerminalDialogHardwareHelper
        : MapPhysicalTerminalDialogTargetSystemTypeDependentHelper
    {
        #region Fields
        // static strings for localization
        private static string EXTERNAL_SELECTION_GROUPBOX_TEXT = Resources.TargetSystem_EnterCredentialsForExternalDevice;
        private static string IS_EXTERNAL_CHECKBOX_TEXT = Resources.TargetSystem_ExternalDevice;
        private static string ONE_TIME_REFRESH_TOOLTIP_TEXT = Resources.TargetSystem_MapTargetSystem_RefreshTerminalsButtonTooltip;
        private static string TARGET_LABEL_TEXT = Resources.TargetSystem_Device_Colon;
        private static string TARGET_SELECTION_GROUPBOX_TEXT = Resources.TargetSystem_ChooseLocalDevice;
        private static string DIALOG_TITLE_TEXT = Resources.TargetSystem_ChoosePhysicalTerminalForMapping;
        /// <summary>
        /// Returned through QueryTreeItemText; unlike the other texts this is a fixed string, not a
        /// localized resource.
        /// </summary>
        private const string QUERY_TREE_ITEMS_TEXT = "TwinSAFELogic";
        /// <summary>
        /// Obtained with an 'as' cast in the first constructor, so it may be null;
        /// GetTerminalTreeNodes then returns false without walking and no wait cursor is shown.
        /// </summary>
        private SafetyApplicationLanguagePackage mPackage;
        /// <summary>
        /// Chooses between the full walk and the walk limited to the queried items;
        /// GetTerminalTreeNodes sets it to true once a limited walk completes, so later calls take
        /// the full walk.
        /// </summary>
        private bool mUseFullSysManExploration;
        #endregion

        #region Properties
        public override string DialogTitleText
        {
            get
            {
                return DIALOG_TITLE_TEXT;
            }
        }

        public override string ExternalSelectionGroupBoxText
        {
            get
            {
                return EXTERNAL_SELECTION_GROUPBOX_TEXT;
            }
        }

        public override string IsExternalCheckBoxText
        {
            get
            {
                return IS_EXTERNAL_CHECKBOX_TEXT;
            }
        }

        public override string OneTimeRefreshTooltipText
        {
            get
            {
                return ONE_TIME_REFRESH_TOOLTIP_TEXT;
            }
        }

        /// <summary>
        /// Sub-type identifier that nodes must carry to be selectable; it also filters the
        /// template's sub-types before any walk, so a value absent from the settings yields an
        /// empty tree.
        /// </summary>
        public string ModuleIdent { get; set; }

        public override string TargetLabelText
        {
            get
            {
                return TARGET_LABEL_TEXT;
            }
        }

        public override string TargetSelectionGroupBoxText
        {
            get
            {
                return TARGET_SELECTION_GROUPBOX_TEXT;
            }
        }

        public override string QueryTreeItemText
        {
            get
            {
                return QUERY_TREE_ITEMS_TEXT;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Reads the package and the System Manager hierarchy from the project node and delegates
        /// to the next constructor; node must not be null, since its members are read directly.
        /// </summary>
        internal MapPhysicalTerminalDialogHardwareHelper(SafetyProjectNode node, TerminalTreeNode selectedTerminalNode, string moduleIdent, bool externalDeviceDownloadPossible, bool externalDevicePanelShown, bool useFullSysManExploration = false)
            : this(node.Package as SafetyApplicationLanguagePackage,
            node.GetSysManagerHierarchy(),
            selectedTerminalNode,
            moduleIdent,
            externalDeviceDownloadPossible, externalDevicePanelShown, useFullSysManExploration)
        {
        }

        /// <summary>
        /// Seeds the preselection from the previously mapped terminal node by parsing its AMS Net
        /// ID, port and item ID; each falls back to AmsNetId.Empty or 0 when the node is null, the
        /// text is blank or the parse fails.
        /// </summary>
        internal MapPhysicalTerminalDialogHardwareHelper(SafetyApplicationLanguagePackage package, VTcSysMan.ITcSysManager4 sysMan, TerminalTreeNode selectedTerminalNode, string moduleIdent, bool externalDeviceDownloadPossible, bool externalDevicePanelShown, bool useFullSysManExploration=false)
            : this(package, sysMan, useFullSysManExploration)
        {
            this.IsExternalDeviceVisible = externalDeviceDownloadPossible;
            // The external-device box starts checked only when both flags are true; for example,
            // download possible but panel not shown gives a visible but unchecked box.
            this.IsExternalDeviceChecked = externalDeviceDownloadPossible && externalDevicePanelShown;
            this.ModuleIdent = moduleIdent;
            AmsNetId selectedNetId;
            if (selectedTerminalNode == null || string.IsNullOrWhiteSpace(selectedTerminalNode.AmsNetID) ||
                !AmsNetId.TryParse(selectedTerminalNode.AmsNetID, out selectedNetId))
                selectedNetId = AmsNetId.Empty;
            this.AmsNetId = selectedNetId;
            UInt32 selectedPort;
            // Port text is trimmed before it is parsed by StringParsing.TryParseHexDecValue, so
            // surrounding whitespace does not make the parse fail.
            if (selectedTerminalNode == null || string.IsNullOrWhiteSpace(selectedTerminalNode.AmsPort) ||
                    !StringParsing.TryParseHexDecValue(selectedTerminalNode.AmsPort.Trim(), out selectedPort))
                selectedPort = 0;
            this.AmsPort = selectedPort;
            int selectedItemId;
            if (selectedTerminalNode == null || string.IsNullOrWhiteSpace(selectedTerminalNode.ItemID) ||
                    !StringParsing.TryParseHexDecValue(selectedTerminalNode.ItemID.Trim(), out selectedItemId))
                selectedItemId = 0;
            // The walks later compare this value with each matching node's parsed ItemID to choose
            // the node to preselect.
            this.ItemIdToSelect = selectedItemId;
        }

        /// <summary>
        /// The base constructor receives the System Manager; the one-time refresh is allowed only
        /// when the helper starts in limited mode.
        /// </summary>
        internal MapPhysicalTerminalDialogHardwareHelper(SafetyApplicationLanguagePackage package, VTcSysMan.ITcSysManager4 sysMan, bool useFullSysManExploration = false)
            : base(sysMan)
        {
            this.mPackage = package;
            this.mUseFullSysManExploration = useFullSysManExploration;
            this.OneTimeRefreshAllowed = !useFullSysManExploration;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Fills rootTerminalTreeNodes with one node per root logic device whose walk kept
        /// something, and sets selectedTerminalTreeNode to the first node whose item ID equals
        /// ItemIdToSelect. Returns false when the base query or grouping returns null, when the
        /// package or its template settings are missing, or when an exception is thrown; in that
        /// last case the out values hold whatever was built before the failure.
        /// </summary>
        public override bool GetTerminalTreeNodes(out IEnumerable<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            List<TerminalTreeNode> ttns = new List<TerminalTreeNode>();
            // The out list is the same object the walks fill through ref, so the caller sees every
            // node added before any later step throws.
            rootTerminalTreeNodes = ttns;
            selectedTerminalTreeNode = null;

            IEnumerable<VTcSysMan.ITcSmTreeItem> targetTcTreeItems = this.QueryTcTreeItems();
            if (targetTcTreeItems == null)
                return false;

            // groupedTargets is keyed by root items, each with a set of queried items; the walks
            // use each key as a tree root and its set as the items allowed to match the AX891x and
            // membership rules.
            Dictionary<VTcSysMan.ITcSmTreeItem, HashSet<VTcSysMan.ITcSmTreeItem>> groupedTargets = this.GroupTargetsByRoots(targetTcTreeItems);
            if (groupedTargets == null)
                return false;

            bool recurOk = false;
            // Any exception during the walks is swallowed here and reported as false.
            try
            {
                if (mPackage != null && mPackage.TargetSystemTemplateSettings != null)
                {
                    TargetSystemTemplateSettings.TargetSystemType hsafetyPLCTargetSystemType = null;
                    // An HSafetyPLC target system type, when configured, is preferred, and its
                    // sub-type objects are matched by EtherCAT vendor ID and product code; without
                    // it, the template's plain sub-type strings are matched against
                    // ItemSubTypeName prefixes.
                    if (mPackage.TargetSystemTemplateSettings.TargetSystemSettings != null)
                        hsafetyPLCTargetSystemType = mPackage.TargetSystemTemplateSettings.TargetSystemSettings.SupportedTargetSystemTypes.FirstOrDefault(i => { return i.Type == TargetSystemTypeEnum.HSafetyPLC; });
                    if (this.mUseFullSysManExploration)
                    {
                        // In full mode the root reached from the "TIID" item is added with an
                        // empty set, so it is walked even when the query found nothing under it;
                        // with an empty set, only sub-types that pass the Types() check can match
                        // there.
                        VTcSysMan.ITcSmTreeItem tiidRoot = this.SysManager.LookupTreeItem("TIID");
                        VTcSysMan.ITcSmTreeItem rootLogicDevice = this.GetRoot(tiidRoot);
                        if (rootLogicDevice != null && !groupedTargets.ContainsKey(rootLogicDevice))
                            groupedTargets.Add(rootLogicDevice, new HashSet<VTcSysMan.ITcSmTreeItem>());
                        if (hsafetyPLCTargetSystemType != null)
                            this.GetTerminals_FullRecursive(groupedTargets, hsafetyPLCTargetSystemType, ref ttns, out selectedTerminalTreeNode);
                        else
                            this.GetTerminals_FullRecursive(groupedTargets, mPackage.TargetSystemTemplateSettings, ref ttns, out selectedTerminalTreeNode);
                    }
                    else
                    {
                        if (hsafetyPLCTargetSystemType != null)
                            this.GetTerminals_IterativeToGivenLogicDevices(groupedTargets, hsafetyPLCTargetSystemType, ref ttns, out selectedTerminalTreeNode);
                        else
                            this.GetTerminals_IterativeToGivenLogicDevices(groupedTargets, mPackage.TargetSystemTemplateSettings, ref ttns, out selectedTerminalTreeNode);
                        // Once the limited walk finishes, later calls on this helper use the full
                        // walk.
                        if (ttns != null)
                            this.mUseFullSysManExploration = true;
                    }
                    // The result reflects only that the list exists; a logic device whose walk
                    // found nothing is simply left out of the list rather than failing the call.
                    recurOk = ttns != null;
                }
            }
            catch (Exception)
            {
            }
            return recurOk;
        }
        #endregion

        #region Private methods (Tree item related)
        /// <summary>
        /// Builds a node for one tree item. When the item's ItemSubTypeName starts with one of the
        /// given sub-type strings, it records that sub-type as ModuleIdent and loads device data
        /// from the item's XML. "AX891x" is matched by the prefix "AX8" and accepted only for items
        /// in logicTcTreeItems; any other sub-type is accepted when
        /// VTgtSys.TargetSystemSubType.Types() lists it or when the item is in that set. The first
        /// accepted sub-type wins.
        /// </summary>
        private TerminalTreeNode CreateTerminalTreeNode(VTcSysMan.ITcSmTreeItem tcTreeItem, HashSet<VTcSysMan.ITcSmTreeItem> logicTcTreeItems, IEnumerable<string> targetSystemSubTypes)
        {
            TerminalTreeNode terminalNode = new TerminalTreeNode
            {
                Text = tcTreeItem.Name,
                Name = tcTreeItem.Name,
                TerminalName = tcTreeItem.Name
            };

            bool retrieveTerminalInfo = false;
            if (targetSystemSubTypes != null)
            {
                string itemSubTypeName = tcTreeItem.ItemSubTypeName;
                if (itemSubTypeName != null)
                {
                    foreach (string subType in targetSystemSubTypes)
                    {
                        // For example, with subType "AX891x" an item whose sub-type name begins
                        // with "AX8" passes the prefix test, but the isAX891x flag then makes
                        // membership in logicTcTreeItems the only way to be accepted.
                        bool isAX891x = ("AX891x" == subType);
                        string subType_x = isAX891x ? "AX8" : subType;
                        if (itemSubTypeName.StartsWith(subType_x))
                        {
                            if ((!isAX891x && VTgtSys.TargetSystemSubType.Types().Contains(subType)) ||
                                ((logicTcTreeItems != null) && logicTcTreeItems.Contains(tcTreeItem)))
                            {
                                terminalNode.ModuleIdent = subType;
                                retrieveTerminalInfo = true;
                                break;
                            }
                        }
                    }
                }
            }

            // The node keeps its ModuleIdent whatever RetrieveTerminalInfo returns; TerminalName
            // is overwritten from the XML and becomes an empty string if no ItemName is found.
            if (retrieveTerminalInfo)
                this.RetrieveTerminalInfo(tcTreeItem, terminalNode);

            return terminalNode;
        }

        /// <summary>
        /// Variant used with target system sub-type objects, and only EtherCAT slave items are
        /// examined. The first sub-type whose device list contains the slave's vendor ID and
        /// product code is chosen. ModuleIdent is set only when RetrieveTerminalInfo succeeds and
        /// the same AX891x and Types() rules as the string variant hold. Non-slave items return a
        /// node holding just the name.
        /// </summary>
        private TerminalTreeNode CreateTerminalTreeNode(VTcSysMan.ITcSmTreeItem tcTreeItem, HashSet<VTcSysMan.ITcSmTreeItem> logicTcTreeItems, IEnumerable<TargetSystemTemplateSettings.TargetSystemSubType> targetSystemSubTypes)
        {
            TerminalTreeNode terminalNode = new TerminalTreeNode
            {
                Text = tcTreeItem.Name,
                Name = tcTreeItem.Name,
                TerminalName = tcTreeItem.Name
            };

            var etherCATSlave = tcTreeItem as VTcSysMan.ITcEtherCATSlave;
            if (etherCATSlave != null)
            {
                int venderId = (int)etherCATSlave.vendorId;
                int productCode = (int)etherCATSlave.ProductCode;
                // A device entry must match both the vendor ID and the product code; a matching
                // vendor ID alone does not select the sub-type.
                TargetSystemTemplateSettings.TargetSystemSubType subType = targetSystemSubTypes.FirstOrDefault(i => { return i.Devices.DeviceList.Any(j => j.VendorId == venderId && j.ProductCode == productCode); });

                if (subType != null)
                {
                    // Device data is loaded before the sub-type rules are checked, so a matching
                    // slave keeps its XML fields even when it does not receive a ModuleIdent.
                    if (this.RetrieveTerminalInfo(tcTreeItem, terminalNode))
                    {
                        if ((subType.Type != "AX891x" && VTgtSys.TargetSystemSubType.Types().Contains(subType.Type)) ||
                            ((logicTcTreeItems != null) && logicTcTreeItems.Contains(tcTreeItem)))
                        {
                            terminalNode.ModuleIdent = subType.Type;
                        }
                    }
                }
            }
            return terminalNode;
        }

        /// <summary>
        /// Full walk driven by the template's plain sub-type strings; only entries equal to
        /// ModuleIdent are kept. Each root logic device gets a node whose subtree comes from the
        /// recursive overload, and that root node is added only when its walk kept at least one
        /// descendant. Returns true only when there is at least one root and every root's walk kept
        /// something.
        /// </summary>
        private bool GetTerminals_FullRecursive(Dictionary<VTcSysMan.ITcSmTreeItem, HashSet<VTcSysMan.ITcSmTreeItem>> groupedTargets, TargetSystemTemplateSettings targetSystemTemplateSettings, ref List<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            selectedTerminalTreeNode = null;
            bool recurOk = false;
            if ((targetSystemTemplateSettings != null) && (targetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes != null))
            {
                List<string> lt = targetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes.Where(subType => { return subType == this.ModuleIdent; }).ToList();
                if (lt.Count > 0)
                {
                    recurOk = (groupedTargets.Count > 0);
                    foreach (VTcSysMan.ITcSmTreeItem logicDevice in groupedTargets.Keys)
                    {
                        HashSet<VTcSysMan.ITcSmTreeItem> targetTcTreeItems = groupedTargets[logicDevice];
                        // The closure captures this root's item set, so membership checks in
                        // CreateTerminalTreeNode use the set of the device currently being walked.
                        Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNode = (VTcSysMan.ITcSmTreeItem tcTreeItem) => { return this.CreateTerminalTreeNode(tcTreeItem, targetTcTreeItems, lt); };
                        TerminalTreeNode logicNode = createTerminalNode(logicDevice);
                        TerminalTreeNode terminalNodeSelected = null;
                        bool subRecurOk = this.GetTerminals_FullRecursive(logicDevice, ref logicNode, createTerminalNode, out terminalNodeSelected);
                        if (subRecurOk)
                        {
                            rootTerminalTreeNodes.Add(logicNode);
                            // The ?? operator lets an earlier root's selection take precedence
                            // over any later root's.
                            selectedTerminalTreeNode = selectedTerminalTreeNode ?? terminalNodeSelected;
                        }
                        recurOk &= subRecurOk;
                    }
                }
            }
            return recurOk;
        }

        /// <summary>
        /// Same full walk as the overload above, but matching uses the HSafetyPLC type's sub-type
        /// objects, filtered to those whose Type equals ModuleIdent.
        /// </summary>
        private bool GetTerminals_FullRecursive(Dictionary<VTcSysMan.ITcSmTreeItem, HashSet<VTcSysMan.ITcSmTreeItem>> groupedTargets, TargetSystemTemplateSettings.TargetSystemType targetSystemType, ref List<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            selectedTerminalTreeNode = null;
            bool recurOk = false;
            if ((targetSystemType != null) && (targetSystemType.TargetSystemSubTypes != null))
            {
                List<TargetSystemTemplateSettings.TargetSystemSubType> tsts = targetSystemType.TargetSystemSubTypes.Where(subType => { return subType.Type == this.ModuleIdent; }).ToList();
                if (tsts.Count > 0)
                {
                    recurOk = (groupedTargets.Count > 0);
                    foreach (VTcSysMan.ITcSmTreeItem logicDevice in groupedTargets.Keys)
                    {
                        HashSet<VTcSysMan.ITcSmTreeItem> targetTcTreeItems = groupedTargets[logicDevice];
                        Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNode = (VTcSysMan.ITcSmTreeItem tcTreeItem) => { return this.CreateTerminalTreeNode(tcTreeItem, targetTcTreeItems, tsts); };
                        TerminalTreeNode logicNode = createTerminalNode(logicDevice);
                        TerminalTreeNode terminalNodeSelected = null;
                        bool subRecurOk = this.GetTerminals_FullRecursive(logicDevice, ref logicNode, createTerminalNode, out terminalNodeSelected);
                        if (subRecurOk)
                        {
                            rootTerminalTreeNodes.Add(logicNode);
                            selectedTerminalTreeNode = selectedTerminalTreeNode ?? terminalNodeSelected;
                        }
                        recurOk &= subRecurOk;
                    }
                }
            }
            return recurOk;
        }

        /// <summary>
        /// Recursively adds to terminalNode every child (with folders skipped) that is itself a
        /// match or has a match below it, so the result is the item tree pruned to paths leading to
        /// selectable terminals. Returns true when any child was added. selectedTerminalNode is the
        /// first match in this subtree whose parsed ItemID equals ItemIdToSelect. Each call sets
        /// the wait cursor through the Visual Studio shell service when the package provides it.
        /// </summary>
        private bool GetTerminals_FullRecursive(VTcSysMan.ITcSmTreeItem tcTreeItem, ref TerminalTreeNode terminalNode, Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNode, out TerminalTreeNode selectedTerminalNode)
        {
            selectedTerminalNode = null;
            IVsUIShell vsShell = null;
            if (this.mPackage != null)
                if (this.mPackage != null)
                    vsShell = ((System.IServiceProvider)mPackage).GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (vsShell != null)
                vsShell.SetWaitCursor();

            bool recurOk = false;
            if (tcTreeItem != null && terminalNode != null && createTerminalNode != null)
            {
                //  by default, start at the root item and go down the hierarchy
                foreach (VTcSysMan.ITcSmTreeItem childTcTreeItem in this.EnumChildrenSkippingThroughFolders(tcTreeItem))
                {
                    if (childTcTreeItem != null)
                    {
                        TerminalTreeNode childTerminalNode = createTerminalNode(childTcTreeItem);

                        bool terminalNodeAddedAsChild = false;
                        if (childTerminalNode.ModuleIdent == this.ModuleIdent)
                        {
                            childTerminalNode.IsSelectableTarget = true;
                            // Starting from the bitwise complement ensures no match when ItemID is
                            // blank, because ~x never equals x; for example, an ItemIdToSelect of
                            // 0 gives -1.
                            int nodeItemId = ~ItemIdToSelect;
                            if (!string.IsNullOrWhiteSpace(childTerminalNode.ItemID))
                                nodeItemId = StringParsing.ParseHexDecValue(childTerminalNode.ItemID);
                            if (nodeItemId == this.ItemIdToSelect)
                            {
                                selectedTerminalNode = selectedTerminalNode ?? childTerminalNode;
                                // Only the node that became this call's selection is flagged; a
                                // later match with the same ID in the same loop keeps the flag
                                // false.
                                childTerminalNode.IsLastSelectedTarget = (selectedTerminalNode == childTerminalNode);
                            }
                            terminalNodeAddedAsChild = true;
                        }

                        TerminalTreeNode terminalNodeSelected = null;
                        // The child is walked even when it matched itself, so matches nested below
                        // another match are still found.
                        if (this.GetTerminals_FullRecursive(childTcTreeItem, ref childTerminalNode, createTerminalNode, out terminalNodeSelected))
                        {
                            selectedTerminalNode = selectedTerminalNode ?? terminalNodeSelected;
                            terminalNodeAddedAsChild = true;
                        }

                        if (terminalNodeAddedAsChild)
                        {
                            terminalNode.Nodes.Add(childTerminalNode);
                            recurOk = true;
                            // Disabled is read from the System Manager item only for nodes that
                            // are kept; any nonzero value marks the node.
                            childTerminalNode.IsDisabledInSysMan = ((uint)childTcTreeItem.Disabled != 0);
                        }
                    }
                }
            }
            return recurOk;
        }

        /// <summary>
        /// Limited walk driven by plain sub-type strings. It works per root like the full walk, but
        /// builds only the paths from each root to its own grouped items, using the iterative
        /// overload.
        /// </summary>
        private bool GetTerminals_IterativeToGivenLogicDevices(Dictionary<VTcSysMan.ITcSmTreeItem, HashSet<VTcSysMan.ITcSmTreeItem>> groupedTargets, TargetSystemTemplateSettings targetSystemTemplateSettings, ref List<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            selectedTerminalTreeNode = null;
            bool recurOk = false;
            if ((targetSystemTemplateSettings != null) && (targetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes != null))
            {
                List<string> lt = targetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes.Where(subType => { return subType == this.ModuleIdent; }).ToList();
                if (lt.Count > 0)
                {
                    recurOk = (groupedTargets.Count > 0);
                    foreach (VTcSysMan.ITcSmTreeItem logicDevice in groupedTargets.Keys)
                    {
                        HashSet<VTcSysMan.ITcSmTreeItem> targetTcTreeItems = groupedTargets[logicDevice];
                        Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNode = (VTcSysMan.ITcSmTreeItem tcTreeItem) => { return this.CreateTerminalTreeNode(tcTreeItem, targetTcTreeItems, lt); };
                        TerminalTreeNode logicNode = createTerminalNode(logicDevice);
                        TerminalTreeNode terminalNodeSelected = null;
                        bool subRecurOk = this.GetTerminals_IterativeToGivenLogicDevices(logicDevice, ref logicNode, createTerminalNode, targetTcTreeItems, out terminalNodeSelected);
                        if (subRecurOk)
                        {
                            rootTerminalTreeNodes.Add(logicNode);
                            selectedTerminalTreeNode = selectedTerminalTreeNode ?? terminalNodeSelected;
                        }
                        recurOk &= subRecurOk;
                    }
                }
            }
            return recurOk;
        }

        /// <summary>
        /// Limited walk for the HSafetyPLC sub-type objects; otherwise it follows the overload
        /// above.
        /// </summary>
        private bool GetTerminals_IterativeToGivenLogicDevices(Dictionary<VTcSysMan.ITcSmTreeItem, HashSet<VTcSysMan.ITcSmTreeItem>> groupedTargets, TargetSystemTemplateSettings.TargetSystemType targetSystemType, ref List<TerminalTreeNode> rootTerminalTreeNodes, out TerminalTreeNode selectedTerminalTreeNode)
        {
            selectedTerminalTreeNode = null;
            bool recurOk = false;
            if ((targetSystemType != null) && (targetSystemType.TargetSystemSubTypes != null))
            {
                List<TargetSystemTemplateSettings.TargetSystemSubType> tsts = targetSystemType.TargetSystemSubTypes.Where(subType => { return subType.Type == this.ModuleIdent; }).ToList();
                if (tsts.Count > 0)
                {
                    recurOk = (groupedTargets.Count > 0);
                    foreach (VTcSysMan.ITcSmTreeItem logicDevice in groupedTargets.Keys)
                    {
                        HashSet<VTcSysMan.ITcSmTreeItem> targetTcTreeItems = groupedTargets[logicDevice];
                        Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNode = (VTcSysMan.ITcSmTreeItem tcTreeItem) => { return this.CreateTerminalTreeNode(tcTreeItem, targetTcTreeItems, tsts); };
                        TerminalTreeNode logicNode = createTerminalNode(logicDevice);
                        TerminalTreeNode terminalNodeSelected = null;
                        bool subRecurOk = this.GetTerminals_IterativeToGivenLogicDevices(logicDevice, ref logicNode, createTerminalNode, targetTcTreeItems, out terminalNodeSelected);
                        if (subRecurOk)
                        {
                            rootTerminalTreeNodes.Add(logicNode);
                            selectedTerminalTreeNode = selectedTerminalTreeNode ?? terminalNodeSelected;
                        }
                        recurOk &= subRecurOk;
                    }
                }
            }
            return recurOk;
        }

        /// <summary>
        /// Builds the tree under rootTerminalNode from the grouped items alone. First, every item
        /// in logicTcTreeItems becomes a node, and those whose ModuleIdent equals ModuleIdent
        /// become targets, keyed by item and remembered by PathName. It then walks down from the
        /// root, entering only children that are targets or whose path is a prefix of a remaining
        /// target path. It stops once all targets are placed or no branch is left. Returns true
        /// when at least one target was reached.
        /// </summary>
        private bool GetTerminals_IterativeToGivenLogicDevices(VTcSysMan.ITcSmTreeItem rootTcTreeItem, ref TerminalTreeNode rootTerminalNode, Func<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> createTerminalNodeFunc, HashSet<VTcSysMan.ITcSmTreeItem> logicTcTreeItems, out TerminalTreeNode selectedTerminalTreeNode)
        {
            selectedTerminalTreeNode = null;
            bool recurOk = false;
            if (rootTcTreeItem != null && rootTerminalNode != null && createTerminalNodeFunc != null && logicTcTreeItems != null)
            {
                Dictionary<VTcSysMan.ITcSmTreeItem, TerminalTreeNode> terminalNodeByTcTreeItems = new Dictionary<VTcSysMan.ITcSmTreeItem, TerminalTreeNode>();
                // The map resolves a dequeued tree item to the node its children are added to; the
                // root is seeded so the first step finds its node.
                terminalNodeByTcTreeItems.Add(rootTcTreeItem, rootTerminalNode);

                HashSet<VTcSysMan.ITcSmTreeItem> targetTcTreeItemsSet = new HashSet<VTcSysMan.ITcSmTreeItem>();
                List<string> targetTcTreeItemsPath = new List<string>();
                foreach (VTcSysMan.ITcSmTreeItem terminalTcTreeItem in logicTcTreeItems)
                {
                    if (terminalTcTreeItem != null)
                    {
                        TerminalTreeNode terminalNode = createTerminalNodeFunc(terminalTcTreeItem);
                        if (terminalNode.ModuleIdent == this.ModuleIdent)
                        {
                            terminalNode.IsSelectableTarget = true;
                            // An item matching here must differ from rootTcTreeItem and appear
                            // once, because Dictionary.Add throws on a key already present.
                            terminalNodeByTcTreeItems.Add(terminalTcTreeItem, terminalNode);
                            targetTcTreeItemsSet.Add(terminalTcTreeItem);
                            targetTcTreeItemsPath.Add(terminalTcTreeItem.PathName);
                            terminalNode.Text = terminalTcTreeItem.Name;
                            // As in the full walk, the complement of ItemIdToSelect can never
                            // equal it, so a node with a null ItemID is never preselected.
                            int nodeItemId = ~ItemIdToSelect;
                            if (terminalNode.ItemID != null)
                                nodeItemId = StringParsing.ParseHexDecValue(terminalNode.ItemID);
                            if (nodeItemId == this.ItemIdToSelect)
                            {
                                selectedTerminalTreeNode = selectedTerminalTreeNode ?? terminalNode;
                                terminalNode.IsLastSelectedTarget = (selectedTerminalTreeNode == terminalNode);
                            }
                        }
                    }
                }

                // olist is the work list, and the item at index 0 is always taken next.
                List<VTcSysMan.ITcSmTreeItem> olist = new List<VTcSysMan.ITcSmTreeItem>();
                olist.Add(rootTcTreeItem); // seed with root (logic device) node
                while ((olist.Count > 0) && (targetTcTreeItemsSet.Count > 0))
                {
                    int ctr = 0;
                    VTcSysMan.ITcSmTreeItem parentTcTreeItem = olist[ctr];
                    // Children of the removed item are inserted from index 0 upward in enumeration
                    // order, so they are handled before items already waiting; the walk therefore
                    // runs depth first, in tree order.
                    olist.RemoveAt(ctr);
                    TerminalTreeNode parentTerminalNode = terminalNodeByTcTreeItems[parentTcTreeItem];
                    foreach (VTcSysMan.ITcSmTreeItem childTcTreeItem in this.EnumChildrenSkippingThroughFolders(parentTcTreeItem))
                    {
                        // PathName is compared as a plain string prefix against the remaining
                        // target paths to decide whether a branch can still lead to a target.
                        string childTcTreeItemFullName = childTcTreeItem.PathName;
                        TerminalTreeNode childTerminalNode = null;
                        if (targetTcTreeItemsSet.Contains(childTcTreeItem))
                        {
                            // Removing the target shrinks both the set that ends the loop and the
                            // path list that keeps branches open.
                            targetTcTreeItemsSet.Remove(childTcTreeItem);
                            targetTcTreeItemsPath.Remove(childTcTreeItemFullName);
                            childTerminalNode = terminalNodeByTcTreeItems[childTcTreeItem];
                            recurOk = true;
                            // For example, with remaining target paths X and XY, where XY begins
                            // with X, finding the target at X queues it again so XY can be reached
                            // below it; a target with no deeper target path is not explored
                            // further.
                            if (targetTcTreeItemsPath.Any(p => { return p.StartsWith(childTcTreeItemFullName); }))
                            {
                                //  if more target tree items are possible children, add tree item 
                                //  to list to search more children
                                olist.Insert(ctr++, childTcTreeItem);
                            }
                        }
                        else if (targetTcTreeItemsPath.Any(p => { return p.StartsWith(childTcTreeItemFullName); }))
                        {
                            // An item on the way to a target that is not itself a target gets a
                            // bare node with only its name and no device data.
                            childTerminalNode = new TerminalTreeNode
                            {
                                Text = childTcTreeItem.Name,
                                Name = childTcTreeItem.Name,
                                TerminalName = childTcTreeItem.Name
                            };
                            terminalNodeByTcTreeItems.Add(childTcTreeItem, childTerminalNode);
                            //  add tree item to list to search children
                            olist.Insert(ctr++, childTcTreeItem);
                        }
                        //  if terminal to add to node tree
                        if (childTerminalNode != null)
                        {
                            // Items that are neither targets nor on a target path get no node, so
                            // the result holds only the targets and the items between them and the
                            // root.
                            parentTerminalNode.Nodes.Add(childTerminalNode);
                            if ((uint)childTcTreeItem.Disabled != 0)
                                childTerminalNode.IsDisabledInSysMan = true;
                        }
                    }
                }
                terminalNodeByTcTreeItems.Clear();
                targetTcTreeItemsSet.Clear();
            }
            return recurOk;
        }

        /// <summary>
        /// Lazily yields the children of an item, replacing each child that IsFolder accepts with
        /// that child's own children, recursively; folders never appear, but their contents keep
        /// their place in the order. A null item yields nothing, and null children are skipped.
        /// </summary>
        private IEnumerable<VTcSysMan.ITcSmTreeItem> EnumChildrenSkippingThroughFolders(VTcSysMan.ITcSmTreeItem tcTreeItem)
        {
            if (tcTreeItem != null)
                foreach (VTcSysMan.ITcSmTreeItem childTcTreeItem in tcTreeItem)
                    if (childTcTreeItem != null)
                    {
                        if (!this.IsFolder(childTcTreeItem))
                            yield return childTcTreeItem;
                        else
                        {
                            foreach (VTcSysMan.ITcSmTreeItem childAfterChildTcTreeItem in this.EnumChildrenSkippingThroughFolders(childTcTreeItem))
                                yield return childAfterChildTcTreeItem;
                        }
                    }
        }

        /// <summary>
        /// An item counts as a folder only when its ItemType is 0, its parent's ItemType is 17 and
        /// at least one of its children has ItemType 2. Any exception while reading the type or the
        /// parent makes it count as not a folder.
        /// </summary>
        private bool IsFolder(VTcSysMan.ITcSmTreeItem tcTreeItem)
        {
            if (tcTreeItem == null)
                return false;
            bool parentIsTwinSAFE = false;
            try
            {
                parentIsTwinSAFE = (tcTreeItem.ItemType == 0 &&
                    tcTreeItem.Parent != null && 17 == tcTreeItem.Parent.ItemType);
            }
            catch
            {
            }
            
            if (parentIsTwinSAFE)
            {
                foreach (VTcSysMan.ITcSmTreeItem childTcTreeItem in tcTreeItem)
                {
                    if (childTcTreeItem != null && 2 == childTcTreeItem.ItemType)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads device data for a tree item from its ProduceXml(true) description. If that call
        /// throws, "&lt;TreeItem/&gt;" is parsed instead so that every field is still set to an
        /// empty string, and the method returns false. It returns true only when the XML was both
        /// produced and parsed; null arguments throw ArgumentNullException.
        /// </summary>
        private bool RetrieveTerminalInfo(VTcSysMan.ITcSmTreeItem tcTreeItem, TerminalTreeNode terminalNode)
        {
            if (tcTreeItem == null)
                throw new ArgumentNullException("tcTreeItem");
            if (terminalNode == null)
                throw new ArgumentNullException("terminalNode");

            bool hasSmTcTreeItem = false;
            string xmlDesc = null;
            try
            {
                xmlDesc = tcTreeItem.ProduceXml(true);
                hasSmTcTreeItem = true;
            }
            catch (Exception)
            {
                xmlDesc = "<TreeItem/>";
            }
            bool retrieveTerminalInfoOk = this.RetrieveTerminalInfo(xmlDesc, terminalNode);
            return hasSmTcTreeItem && retrieveTerminalInfoOk;
        }

        /// <summary>
        /// Parses the XML and copies eight text values, found by fixed XPath expressions, into the
        /// node; a missing element or a parse failure leaves that field as an empty string, never
        /// null. XmlDescr receives the document object even when loading failed. Returns whether
        /// parsing and all lookups ran without an exception.
        /// </summary>
        private bool RetrieveTerminalInfo(string xmlDesc, TerminalTreeNode terminalNode)
        {
            XmlDocument xmlDoc = null;
            XmlText vendorTextElement = null;
            XmlText deviceTextElement = null;
            XmlText revisionTextElement = null;
            XmlText portTextElement = null;
            XmlText nameTextElement = null;
            XmlText subTypeTextElement = null;
            XmlText itemIdTextElement = null;
            XmlText netIdTextElement = null;
            bool loadTreeItemOk = false;
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlDesc);
                vendorTextElement = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlText;
                deviceTextElement = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlText;
                revisionTextElement = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/RevisionNo/text()") as XmlText;
                // The AMS port and Net ID come from the EtherCAT AmsAddress element; the
                // constructor parses these strings back when such a node is passed in as the
                // previous selection.
                portTextElement = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsPort/text()") as XmlText;
                nameTextElement = xmlDoc.SelectSingleNode("/TreeItem/ItemName/text()") as XmlText;
                subTypeTextElement = xmlDoc.SelectSingleNode("/TreeItem/ItemSubTypeName/text()") as XmlText;
                // ObjectId is stored as ItemID, the value the walks parse and compare with
                // ItemIdToSelect to choose the preselected node.
                itemIdTextElement = xmlDoc.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
                netIdTextElement = xmlDoc.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsNetId/text()") as XmlText;
                loadTreeItemOk = true;
            }
            catch (Exception)
            {
            }

            terminalNode.XmlDescr = xmlDoc;
            terminalNode.VendorID = (vendorTextElement != null && vendorTextElement.Value != null) ? vendorTextElement.Value : string.Empty;
            terminalNode.ProductCode = (deviceTextElement != null && deviceTextElement.Value != null) ? deviceTextElement.Value : string.Empty;
            terminalNode.RevisionNo = (revisionTextElement != null && revisionTextElement.Value != null) ? revisionTextElement.Value : string.Empty;
            terminalNode.AmsPort = (portTextElement != null && portTextElement.Value != null) ? portTextElement.Value : string.Empty;
            terminalNode.TerminalName = (nameTextElement != null && nameTextElement.Value != null) ? nameTextElement.Value : string.Empty;
            terminalNode.ItemSubTypeName = (subTypeTextElement != null && subTypeTextElement.Value != null) ? subTypeTextElement.Value : string.Empty;
            terminalNode.ItemID = (itemIdTextElement != null && itemIdTextElement.Value != null) ? itemIdTextElement.Value : string.Empty;
            terminalNode.AmsNetID = (netIdTextElement != null && netIdTextElement.Value != null) ? netIdTextElement.Value : string.Empty;
            return loadTreeItemOk;
        }
        #endregion
    }
}
