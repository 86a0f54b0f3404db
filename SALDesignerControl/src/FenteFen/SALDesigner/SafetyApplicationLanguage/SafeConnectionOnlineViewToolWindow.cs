/*
 * Builds and shows a tree of live diagnostic data for a safety project in a tool window. Each
 * group gets one top node, with State, Diag, Inputs, Outputs, Alias Devices and Function Blocks
 * below it. UpdateGroupInfo walks the groups in the given order and reads three flat online data
 * lists with running indexes. It colours each node through shared frozen brushes and pushes error
 * colours up to the parent names. Every finished tree reaches the view through SetRootItem, which
 * switches to the control's dispatcher thread when needed, and is then cached per project node.
 * StopOnlineView and SwapToDiagramOfProject clear the view, but only StopOnlineView called with a
 * project drops that project's cache entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using System.Windows.Media;
using System.Windows;
using System.Linq;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using OnlineViewHSafetyPLC = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Tool window that hosts a SafeConnectionOnlineView control and fills it with the online tree;
    /// the Guid gives the window class a fixed type identity.
    /// </summary>
    [Guid("CF2098A1-AB04-4A52-944C-F3DB99ACD511")]
    public class SafeConnectionOnlineViewToolWindow : ToolWindow
    {
        /// <summary>
        /// Created once in the constructor and set as the window content; every tree update reaches
        /// it through SetRootItem.
        /// </summary>
        private SafeConnectionOnlineView mControl;
        /// <summary>
        /// Project node whose tree was drawn last. If UpdateGroupInfo gets a different node, it
        /// first shows that node's cached tree; null means no project is shown.
        /// </summary>
        private SafetyProjectNode mLastUpdatedProjectNode;
        /// <summary>
        /// The brushes are static and shared by all instances, and the colour checks below compare
        /// them by reference. Any Foreground or NameForeground that must match a check has to be
        /// one of these exact instances, not an equal new brush.
        /// </summary>
        private static SolidColorBrush mOkColorBrush = SystemColors.WindowTextBrush; //black
        /// <summary>
        /// Default foreground of group and connection nodes; nothing below changes it on those
        /// nodes.
        /// </summary>
        private static SolidColorBrush mInactiveColorBrush = new SolidColorBrush(Colors.SlateGray);
        /// <summary>
        /// An error state colour, or set low diagnosis bits, turns node names red, and the red
        /// climbs to the parent nodes.
        /// </summary>
        private static SolidColorBrush mErrorColorBrush = new SolidColorBrush(Color.FromRgb(239, 0, 0)); // Some red similar like #EF0000
        /// <summary>
        /// Marks benign information: non-zero diagnosis words, input bits at their unexpected
        /// level, set output bits above bit 2, and connections not in an OK state.
        /// </summary>
        private static SolidColorBrush mInfoColorBrush = new SolidColorBrush(Colors.Blue);
        /// <summary>
        /// Fallback colour: states whose colour maps to Invalid or to any undefined value, and
        /// input or output bits that lie beyond the received data.
        /// </summary>
        private static SolidColorBrush mInfoErrorBrush = new SolidColorBrush(Colors.Purple);

        /// <summary>
        /// Colour codes returned by the OnlineViewer state colour methods; GetStateColor turns them
        /// into brushes.
        /// </summary>
        public enum ColorBrushs : uint
        {
            Ok = 1,
            Error = 2,
            Info = 3,
            Invalid = 4
        }

        /// <summary>
        /// Last tree built for each project node, so switching back to a project shows its previous
        /// data at once instead of an empty view. Entries are removed only by StopOnlineView called
        /// with that node.
        /// </summary>
        private Dictionary<SafetyProjectNode, SafeConnectionOnlineViewItem> mDictProjectNodeToLastUpdate = new Dictionary<SafetyProjectNode, SafeConnectionOnlineViewItem>();

        public SafeConnectionOnlineViewToolWindow(IServiceProvider serviceProvider) : base(serviceProvider) 
        {
            mControl = new SafeConnectionOnlineView();
            this.Content = mControl;

            // Freezing makes the shared brushes immutable and usable from any thread, which
            // matters because trees may be built off the UI thread and then handed to the
            // dispatcher. CanFreeze guards Freeze, which throws on brushes that cannot be frozen.
            // Once the brushes are frozen, later instances skip the call.
            if (mOkColorBrush.IsFrozen == false && mOkColorBrush.CanFreeze == true)
            {
                mOkColorBrush.Freeze();
            }

            if (mInactiveColorBrush.IsFrozen == false && mInactiveColorBrush.CanFreeze == true)
            {
                mInactiveColorBrush.Freeze();
            }

            if (mErrorColorBrush.IsFrozen == false && mErrorColorBrush.CanFreeze == true)
            {
                mErrorColorBrush.Freeze();
            }

            if (mInfoColorBrush.IsFrozen == false && mInfoColorBrush.CanFreeze == true)
            {
                mInfoColorBrush.Freeze();
            }

            if (mInfoErrorBrush.IsFrozen == false && mInfoErrorBrush.CanFreeze == true)
            {
                mInfoErrorBrush.Freeze();
            }
        }

        /// <summary>
        /// Clears the view with an empty root and forgets the last drawn project. With a non-null
        /// project its cached tree is also dropped; null keeps every cache entry.
        /// </summary>
        public void StopOnlineView(SafetyProjectNode projectStoppingOnlineView)
        {
            // Reset everything to the start
            SetRootItem(new SafeConnectionOnlineViewItem(), false);
            // With this cleared, the next UpdateGroupInfo for any project counts as a project
            // change and first restores that project's cached tree.
            mLastUpdatedProjectNode = null;

            // Remove the cached data for this projectNode
            if (projectStoppingOnlineView != null && mDictProjectNodeToLastUpdate.ContainsKey(projectStoppingOnlineView))
            {
                mDictProjectNodeToLastUpdate.Remove(projectStoppingOnlineView);
            }
        }

        /// <summary>
        /// Calling the same project again leaves the view untouched. Because StopOnlineView gets
        /// null here, all cached trees survive, so the next UpdateGroupInfo for a project shows its
        /// last tree before building the new one.
        /// </summary>
        public void SwapToDiagramOfProject(SafetyProjectNode nextProject)
        {
            // If there is no next project or it is a different one than the last updated project ...
            if (nextProject == null || nextProject != mLastUpdatedProjectNode)
            {
                // ... so stop for this last project
                StopOnlineView(null);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from one snapshot of online data. connsAndFbsPerGroup is keyed
        /// by each group's position in groupsInOrder. The three lists in onlineDataInfo must hold
        /// one entry per group, per connection and per function block, in that same group order,
        /// because they are read with running indexes.
        /// </summary>
        public void UpdateGroupInfo(SafetyProjectNode projectNodeToUpdate, OnlineViewHSafetyPLC.OnlineDataInformation onlineDataInfo, 
                                    List<string> groupsInOrder, 
                                    Dictionary<int, Tuple<List<Tuple<string, int, int, string>>, List<FunctionBlockWrapper>>> connsAndFbsPerGroup)
        {
            // projectNodeToUpdate must not be null, since its stored target system config is read
            // first. This config decides which group state, diagnosis, input, output and FB
            // diagnosis children are built.
            var targetSystemConfigLanguageBase = projectNodeToUpdate.TargetSystemHandler.StoredTargetSystemConfig;
            // On a project change, the new project's cached tree (or an empty one on first use) is
            // shown before the rebuild, with true passed on to UpdateOnlineData. The rebuilt tree
            // replaces it at the end of this method.
            if (projectNodeToUpdate != null && projectNodeToUpdate != mLastUpdatedProjectNode)
            {
                // A new project node was set: It may have been an old diagram, for each key project node needs different cache
                if (!mDictProjectNodeToLastUpdate.ContainsKey(projectNodeToUpdate))
                {
                    // Add a first project specific cache
                    mDictProjectNodeToLastUpdate[projectNodeToUpdate] = new SafeConnectionOnlineViewItem();
                }

                var dataSetLastUpdate = mDictProjectNodeToLastUpdate[projectNodeToUpdate];

                // Now set it!
                SetRootItem(dataSetLastUpdate, true);
            }

            // Read by idGrpItem, idConnItem and idFbItem. The last two never reset per group, so
            // the connection and FB entries of all groups lie back to back. Example: groups with 2
            // and 3 connections read connection entries 0-1 for the first group and 2-4 for the
            // second.
            var groupDataSetList = onlineDataInfo.GroupDataSetList;
            var tsConnDataSetList = onlineDataInfo.TsConnDataSetList;
            var fbDataSetList = onlineDataInfo.FbDataSetList;
            // Build a new Dataset
            var rootNode = new SafeConnectionOnlineViewItem();
            // One slot per group, filled at that group's index in groupsInOrder.
            var groupItems = new SafeConnectionOnlineViewItem[groupsInOrder.Count];
            int idFbItem = 0;
            int idGrpItem = 0;
            int idConnItem = 0;
            // for each group
            foreach(var currGroupPath in groupsInOrder)
            {
                // The group name is the file name cut at its extension: a path ending in
                // "Main.sal" gives "Main".
                var file = new FileInfo(currGroupPath);
                var currGroupItem = new SafeConnectionOnlineViewItem();
                currGroupItem.Name = file.Name.Substring(0, file.Name.IndexOf(file.Extension));
                currGroupItem.Value = String.Empty;
                currGroupItem.Foreground = mInactiveColorBrush; // Default: State is unknown
                // Each entry must be a GroupOnlineData, because the as cast gives null for any
                // other type and the fields are read below.
                OnlineViewHSafetyPLC.GroupOnlineData groupData = groupDataSetList[idGrpItem] as OnlineViewHSafetyPLC.GroupOnlineData;
                var groupChilds = new List<SafeConnectionOnlineViewItem>();
                // The State and Diag children and the start of the overview text are built only
                // when the target supports group info data. Without it, the group name colour is
                // not set here.
                if (targetSystemConfigLanguageBase.GroupInfoDataSupported)
                {
                    var groupStateItem = new SafeConnectionOnlineViewItem();
                    groupStateItem.Name = "State";
                    // The colour comes from the target's own mapping of the state byte. The value
                    // shows the state in hex followed by its text; for example, state 3 gives
                    // "0x03 (text)".
                    groupStateItem.Foreground = GetStateColor(targetSystemConfigLanguageBase.OnlineViewer.GetTSGroupStateColor(groupData.State));
                    groupStateItem.Value = String.Format("0x{0:X2} ({1})", groupData.State, 
                                                                           targetSystemConfigLanguageBase.OnlineViewer.GetTSGroupStateInfo(groupData.State));
                    groupChilds.Add(groupStateItem);
                    // The group Value is built piece by piece: state text, then " (", connection
                    // counts, error count, FB count and ")". The order of these appends fixes the
                    // overview line.
                    currGroupItem.Value += String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionOnlineViewToolBox_GroupOverview_State, 
                                                         targetSystemConfigLanguageBase.OnlineViewer.GetTSGroupStateInfo(groupData.State));
                    currGroupItem.Value += " (";
                    if (targetSystemConfigLanguageBase.GroupInfoDiagSupported)
                    {
                        var groupDiagItem = new SafeConnectionOnlineViewItem();
                        groupDiagItem.Name = "Diag";
                        byte[] diagData = groupData.DiagData;
                        // Reads the first two bytes as a 16-bit value in the machine's byte order,
                        // so DiagData needs at least two bytes. On a little-endian machine, bytes
                        // 05 00 give 5, shown as "0x05 (00000101₂)".
                        short groupDiag = BitConverter.ToInt16(diagData, 0);
                        if(groupDiag != 0)
                        {
                            groupDiagItem.Foreground = mInfoColorBrush; // Make this information as "not about an actual error, but some benign information"
                        }
                        groupDiagItem.Value = String.Format("0x{0:X2} ({1}₂)", groupDiag, Convert.ToString(groupDiag, 2).PadLeft(8, '0'));
                        // Only positive values get readable text. A word with its top bit set is
                        // negative as a short and shows only hex and binary.
                        if(groupDiag > 0)
                        {
                            // Show some human readable information
                            groupDiagItem.Value += ", " + String.Format(targetSystemConfigLanguageBase.OnlineViewer.GetTSGroupDiagInfo(groupDiag));
                        }
                        groupChilds.Add(groupDiagItem);
                    }

                    // This reference check works because GetStateColor returns the static
                    // instances. A red group state makes the group name red before connections and
                    // FBs are examined; those later steps only keep that colour or raise it, never
                    // lower it.
                    if (groupStateItem.Foreground == mErrorColorBrush)
                    {
                        currGroupItem.NameForeground = mErrorColorBrush;
                    }
                    else
                    {
                        currGroupItem.NameForeground = System.Windows.SystemColors.WindowTextBrush;
                    }
                }

                var groupInputs = new SafeConnectionOnlineViewItem();
                groupInputs.Name = "Inputs";
                // BitArray counts from the least significant bit of the first byte, so index 0 is
                // bit 0 of InputData[0]. Count is eight per byte, and an empty array gives zero
                // bits.
                var statusBits = new BitArray(groupData.InputData);
                // Fixed targets show two input bits, RUN and Error Acknowledgement; customizable
                // targets add Module Fault as a third.
                var groupInputArray = new SafeConnectionOnlineViewItem[2];
                int inputDataCount = 2;
                if (targetSystemConfigLanguageBase.IsTargetSystemCustomizable)
                {
                    groupInputArray = new SafeConnectionOnlineViewItem[3];
                    inputDataCount = 3;
                }
                for(int i = 0; i < inputDataCount; i++)
                {
                    // A bit beyond the received data still gets a node, shown as "0" in purple, so
                    // the list length depends only on the target kind.
                    var hasBitInput = i < statusBits.Count;
                    var bitstate = hasBitInput ? statusBits[i] : false;
                    var groupInputBitItem = new SafeConnectionOnlineViewItem();
                    groupInputBitItem.Value = bitstate ? "1" : "0";
                    if (!hasBitInput)
                    {
                        groupInputBitItem.Foreground = mInfoErrorBrush; // This input is not defined in the data
                    }

                    // Each bit is marked blue at its unexpected level: RUN at 0, acknowledgement
                    // or module fault at 1. The default branch cannot be reached while
                    // inputDataCount is at most 3.
                    switch(i)
                    {
                        // Bit 0
                        case 0:
                            groupInputBitItem.Name = "RUN";
                            if (bitstate == false && hasBitInput)
                            {
                                // Bit0 set as a benign Info
                                groupInputBitItem.Foreground = mInfoColorBrush;
                            }
                            break;
                        //Bit 1
                        case 1:
                            groupInputBitItem.Name = "Error Acknowledgement";
                            if (bitstate == true && hasBitInput)
                            {
                                // Bit1 set as a benign Info
                                groupInputBitItem.Foreground = mInfoColorBrush;
                            }
                            break;
                        //Bit 2
                        case 2:
                            groupInputBitItem.Name = "Module Fault";
                            if (bitstate == true && hasBitInput)
                            {
                                // Bit2 set as a benign Info
                                groupInputBitItem.Foreground = mInfoColorBrush;
                            }
                            break;
                        // All other are not implemented
                        default: throw new NotImplementedException(String.Format("Input bit {0}'s Name is not specified yet.", i));
                    }

                    groupInputArray[i] = groupInputBitItem;
                }
                groupInputs.SubItems = groupInputArray;
                groupChilds.Add(groupInputs);

                var groupOutputs = new SafeConnectionOnlineViewItem();
                groupOutputs.Name = "Outputs";
                statusBits = new BitArray(groupData.OutputData);
                // Fixed targets show three error bits. Customizable targets read eight bits but
                // skip bit 3, so seven slots hold bits 0-2 and 4-7, with bit 4 in slot 3 through
                // bit 7 in slot 6.
                var groupOutputArray = new SafeConnectionOnlineViewItem[3];
                int outputDataCount = 3;
                if (targetSystemConfigLanguageBase.IsTargetSystemCustomizable)
                {
                    outputDataCount = 8;
                    groupOutputArray = new SafeConnectionOnlineViewItem[7];
                }
                for(int i=0; i < outputDataCount; i++)
                {
                    var hasBitOutput = i < statusBits.Count;
                    var bitstate = hasBitOutput ? statusBits[i] : false;
                    var groupOutputBitItem = new SafeConnectionOnlineViewItem();
                    groupOutputBitItem.Value = bitstate ? "1" : "0";
                    if (!hasBitOutput)
                    {
                        groupOutputBitItem.Foreground = mInfoErrorBrush; // This output is not defined in the data
                    }
                    // First three bits are always errors if set
                    else if (bitstate == true && i < 3)
                    {
                        groupOutputBitItem.Foreground = mErrorColorBrush;
                    }
                    // Other bits are benign infos
                    else if (bitstate == true && hasBitOutput && i > 2)
                    {
                        groupOutputBitItem.Foreground = mInfoColorBrush;
                    }

                    // Case order does not matter here, because each case writes its own fixed
                    // slot. Case 3 builds a node that is never stored. The red of output bits
                    // stays on the bit node and does not reach the group name.
                    switch (i)
                    {
                        // Bit 3 is not shown
                        case 3: break;
                        // Error Signalisation: Some Bit is 1
                        case 0:
                            groupOutputBitItem.Name = "Fb Err"; groupOutputArray[0] = groupOutputBitItem; break;
                        case 1:
                            groupOutputBitItem.Name = "Com Err"; groupOutputArray[1] = groupOutputBitItem; break;
                        case 2:
                            // The same bit-2 slot gets a different label depending on the target
                            // kind.
                            if (targetSystemConfigLanguageBase.IsTargetSystemCustomizable)
                            {
                                groupOutputBitItem.Name = "Other Err"; groupOutputArray[2] = groupOutputBitItem; break;
                            }
                            else
                            {
                                groupOutputBitItem.Name = "Out Err"; groupOutputArray[2] = groupOutputBitItem; break;
                            }
                        // Bits 4 to 7
                        case 4:
                            groupOutputBitItem.Name = "Com Startup"; groupOutputArray[3] = groupOutputBitItem; break;
                        case 5:
                            groupOutputBitItem.Name = "FB Deactive"; groupOutputArray[4] = groupOutputBitItem; break;
                        case 6:
                            groupOutputBitItem.Name = "FB Run"; groupOutputArray[5] = groupOutputBitItem; break;
                        case 7:
                            groupOutputBitItem.Name = "In Run"; groupOutputArray[6] = groupOutputBitItem; break;
                        // All other are not implemented
                        default: throw new NotImplementedException(String.Format("Input bit {0}'s Name is not specified yet.", i));
                    }
                }
                groupOutputs.SubItems = groupOutputArray;
                groupChilds.Add(groupOutputs);

                // Conns as childs left to groups
                var groupConnsItem = new SafeConnectionOnlineViewItem();
                groupConnsItem.Name = "Alias Devices";
                // One tuple per connection: the node name, the connection number and the
                // connection name are taken from Item1, Item2 and Item4.
                var connNamesAndNumbersInGroup = connsAndFbsPerGroup[idGrpItem].Item1;
                var groupConnsArray = new SafeConnectionOnlineViewItem[connNamesAndNumbersInGroup.Count];
                // Counters for the overview text. OK means state 104 or 1; error means a non-zero
                // low nibble in the connection's diagnosis word.
                int conCountOkInGroup = 0;
                int conCountErrInGroup = 0;
                // a specified number of conns 
                for(int i=0; i < connNamesAndNumbersInGroup.Count; i++)
                {
                    // For all conns get a name to set
                    var connItem = new SafeConnectionOnlineViewItem();
                    var returnTouple = connNamesAndNumbersInGroup[i];
                    connItem.Name = returnTouple.Item1;
                    // Conn Name
                    connItem.Value = String.Format("Conn-Name: {0}", returnTouple.Item4);
                    // Conn Number
                    connItem.Value += String.Format(", Conn-No: {0}", returnTouple.Item2);
                    connItem.Foreground = mInactiveColorBrush; // Default: State is unknown
                    // Running index across all groups. The entry must be a TsConnOnlineData for
                    // the fields read below.
                    OnlineViewHSafetyPLC.TsConnOnlineData connData = tsConnDataSetList[idConnItem] as OnlineViewHSafetyPLC.TsConnOnlineData;
                    var groupConnsChildItems = new SafeConnectionOnlineViewItem[2];
                    var groupConnStateItem = new SafeConnectionOnlineViewItem();
                    groupConnStateItem.Name = "State";
                    // Colour and text depend on the connection type as well as the state byte, so
                    // the same state can look different on different connection types.
                    groupConnStateItem.Foreground = GetStateColor(targetSystemConfigLanguageBase.OnlineViewer.GetConnectionStateColor(connData.Type, connData.State));
                    groupConnStateItem.Value = String.Format("0x{0:X2} ({1})", connData.State, 
                                                                               targetSystemConfigLanguageBase.OnlineViewer.GetConnectionStateInfo(connData.Type, connData.State).Trim());
                    groupConnsChildItems[0] = groupConnStateItem;
                    // Found an ok conn
                    if (connData.State == 104 || connData.State == 1)
                    {
                        conCountOkInGroup++;
                    }
                    var groupConnDiagItem = new SafeConnectionOnlineViewItem();
                    groupConnDiagItem.Name = "Diag";
                    byte[] diagData = connData.DiagData;
                    // Read as a short and widened to int, so the sign is kept. A word with its top
                    // bit set stays negative, fails the check below, gets no sub-items and leaves
                    // lowBits at 0.
                    int connDiag = BitConverter.ToInt16(diagData, 0);
                    if (connDiag != 0)
                    {
                        groupConnDiagItem.Foreground = mInfoColorBrush; // Make this information as "not about an actual error, but some benign information"
                    }
                    groupConnDiagItem.Value = String.Format("0x{0:X2} ({1}₂)", connDiag, Convert.ToString(connDiag, 2).PadLeft(8, '0'));
                    int lowBits = 0;
                    if(connDiag > 0)
                    {
                        // Show some human readable information
                        var diagChilds = new ArrayList();

                        // Display the low bits first
                        var groupConnDiagLowItem = new SafeConnectionOnlineViewItem();
                        // The low nibble is one diagnosis code, passed whole to
                        // GetLowBitsDiagInfo, while bits 4-7 are handled one by one below.
                        // Example: 0x23 gives lowBits 3 and the name "xxxx 0011₂".
                        lowBits = connDiag & 0xF;
                        string formatLowBits = Convert.ToString(lowBits, 2).PadLeft(4, '0'); // Formatted to a string
                        groupConnDiagLowItem.Name = "xxxx " + formatLowBits + "₂";
                        groupConnDiagLowItem.Value = targetSystemConfigLanguageBase.OnlineViewer.GetLowBitsDiagInfo(connData.Type, lowBits);
                        diagChilds.Add(groupConnDiagLowItem);

                        // Add all available high bits
                        BitArray connDiagBits = new BitArray(new byte[1] { diagData[0] });
                        for(int b=7; b> 3; b--)
                        {
                            if (connDiagBits[b] == true)
                            {
                                var groupConnDiagHighItem = new SafeConnectionOnlineViewItem();
                                switch(b)
                                {
                                    case 7: groupConnDiagHighItem.Name = "1xxx xxxx₂"; break;
                                    case 6: groupConnDiagHighItem.Name = "x1xx xxxx₂"; break;
                                    case 5: groupConnDiagHighItem.Name = "xx1x xxxx₂"; break;
                                    case 4: groupConnDiagHighItem.Name = "xxx1 xxxx₂"; break;
                                }
                                int currBit = (1 << b);
                                groupConnDiagHighItem.Value = targetSystemConfigLanguageBase.OnlineViewer.GetHighBitsDiagInfo(connData.Type, connDiag & currBit);
                                diagChilds.Add(groupConnDiagHighItem);
                            }
                        }

                        groupConnDiagItem.SubItems = (SafeConnectionOnlineViewItem[])diagChilds.ToArray(typeof(SafeConnectionOnlineViewItem));
                    }
                    groupConnsChildItems[1] = groupConnDiagItem;
                    connItem.SubItems = groupConnsChildItems;
                    groupConnsArray[i] = connItem;
                    idConnItem++;
                    // Found an err conn
                    if (lowBits > 0)
                    {
                        conCountErrInGroup++;
                    }

                    // Set the Group item to red
                    if (lowBits > 0 && currGroupItem.NameForeground != mErrorColorBrush)
                    {
                        connItem.NameForeground = mErrorColorBrush;
                        currGroupItem.NameForeground = mErrorColorBrush;
                        groupConnsItem.NameForeground = mErrorColorBrush;
                    }
                    else if (lowBits > 0 && currGroupItem.NameForeground == mErrorColorBrush)
                    {
                        connItem.NameForeground = mErrorColorBrush;
                        groupConnsItem.NameForeground = mErrorColorBrush;
                    }
                    else if (connData.State != 104 && connData.State != 1 && groupConnStateItem.Foreground != mInfoErrorBrush)
                    {
                        connItem.NameForeground = mInfoColorBrush;
                        if (currGroupItem.NameForeground != mErrorColorBrush)
                        {
                            currGroupItem.NameForeground = mInfoColorBrush;
                        }
                        if (groupConnsItem.NameForeground != mErrorColorBrush)
                        {
                            groupConnsItem.NameForeground = mInfoColorBrush;
                        }
                    }
                    else
                    {
                        connItem.NameForeground = System.Windows.SystemColors.WindowTextBrush;
                    }
                }
                groupConnsItem.SubItems = groupConnsArray;

                // The resource format takes the OK count and the total; the error count follows as
                // fixed English text. Example: 3 connections, 2 OK and 1 in error, add the
                // resource text for 2 of 3 and then ", 1/3 connections in error".
                currGroupItem.Value += String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionOnlineViewToolBox_GroupOverview_Connections, conCountOkInGroup, connNamesAndNumbersInGroup.Count);
                currGroupItem.Value += ", ";
                currGroupItem.Value += $"{conCountErrInGroup}/{connNamesAndNumbersInGroup.Count} connections in error";
                groupChilds.Add(groupConnsItem);
                currGroupItem.Value += ", ";
                // FBs as childs left to groups
                var groupFbsItem = new SafeConnectionOnlineViewItem();
                groupFbsItem.Name = "Function Blocks";
                // The group's FB wrappers, matched one to one with fbDataSetList through the
                // running idFbItem.
                var fbsInGroup = connsAndFbsPerGroup[idGrpItem].Item2;
                var groupFbsList = new List<SafeConnectionOnlineViewItem>();
                int fbCountOkInGroup = 0;
                // a specified number of fbs
                for (int i=0; i < fbsInGroup.Count; i++)
                {
                    // For all fbs get a name to set (name is set twice: instance-name (function-name) )
                    var fbWrapper = fbsInGroup[i];
                    var fb = fbWrapper.FunctionBlock;
                    var fbItem = new SafeConnectionOnlineViewItem();
                    fbItem.Name = string.Format("{0} ({1})", fb.InstanceName, fb.FunctionName);
                    // Domain class id of the fb
                    var currFbProperties = (Guid)fb.GetDomainClass().Id;
                    OnlineViewHSafetyPLC.FBOnlineData fbData = fbDataSetList[idFbItem] as OnlineViewHSafetyPLC.FBOnlineData;
                    SafeConnectionOnlineViewItem[] fbChilds;
                    uint fbDiagnoseByteLength = targetSystemConfigLanguageBase.FbDiagnoseByteLength(currFbProperties);
                    if (fbDiagnoseByteLength > 0)
                    {
                        fbChilds = new SafeConnectionOnlineViewItem[2];
                    }
                    else
                    {
                        fbChilds = new SafeConnectionOnlineViewItem[1];
                    }
                    var fbStateItem = new SafeConnectionOnlineViewItem();
                    fbStateItem.Name = "State";
                    fbStateItem.Foreground = GetStateColor(targetSystemConfigLanguageBase.OnlineViewer.GetFunctionBlockStateColor(fbData.Type, fbData.State));
                    fbStateItem.Value = String.Format("0x{0:X2} ({1})", fbData.State,
                                                                               targetSystemConfigLanguageBase.OnlineViewer.GetFunctionBlockStateInfo(fbData.Type, fbData.State).Trim());
                    fbChilds[0] = fbStateItem;
                    // Found an ok FB
                    if (fbData.State == 4 || fbData.State == 0)
                    {
                        fbCountOkInGroup++;
                    }
                    if (fbDiagnoseByteLength > 0)
                    {
                        var fbDiagItem = new SafeConnectionOnlineViewItem();
                        fbDiagItem.Name = "Diag";
                        byte[] diagData = fbData.DiagData;
                        int fbDiag = BitConverter.ToInt16(diagData, 0); ;
                        if (fbDiag != 0)
                        {
                            fbDiagItem.Foreground = mInfoColorBrush; // Make this information as "not about an actual error, but some benign information"
                        }

                        // Bit and nibble counts come from the byte length: 1 byte gives 8 bits and
                        // 2 nibbles, 2 bytes give 16 bits and 4 nibbles.
                        int bitsToParse = (int)fbDiagnoseByteLength << 3;
                        int nibblesToParse = (int)fbDiagnoseByteLength << 1;

                        // One byte shows only the low byte of the value, two bytes the full word:
                        // for 0x0105 that is "0x05 (00000101₂)" versus "0x0105
                        // (0000000100000101₂)". Other lengths leave Value unset here.
                        if(fbDiagnoseByteLength == 1)
                        {
                            fbDiagItem.Value = String.Format("0x{0:X2} ({1}₂)", (byte)fbDiag, Convert.ToString((byte)fbDiag, 2).PadLeft(bitsToParse, '0'));
                        }
                        else if (fbDiagnoseByteLength == 2)
                        {
                            fbDiagItem.Value = String.Format("0x{0:X4} ({1}₂)", fbDiag, Convert.ToString(fbDiag, 2).PadLeft(bitsToParse, '0'));
                        }

                        if (fbDiag > 0)
                        {
                            // Show some human readable information
                            if (targetSystemConfigLanguageBase.OnlineViewer.DiagnosisMessageAsBitInterpretation(fb) == true)
                            {
                                var diagChilds = new List<SafeConnectionOnlineViewItem>();

                                // Each set bit k gives a child whose name places a 1 at that bit
                                // among x's, split into nibbles. Example with 8 bits and k = 2:
                                // PadLeft gives "xxxxx1", PadRight gives "xxxxx1xx", shown as
                                // "xxxx x1xx₂". The Value comes from the mask 0x04.
                                for (int k = 0; k < bitsToParse; k++)
                                {
                                    var curBitInDiag = fbDiag & (0x01 << k);
                                    if (curBitInDiag != 0)
                                    {
                                        var groupFbDiagItem = new SafeConnectionOnlineViewItem();
                                        // Display the bit integer in binary format first
                                        // Here we are interessted in how long the Name of the diag-Bit-Interpretation should be ...
                                        var curBitName = 1.ToString().PadLeft(bitsToParse - k, 'x'); // The activated bit is a 1 preceded by x´s
                                        curBitName = curBitName.PadRight(bitsToParse, 'x'); // Now we complete the remaining x´s at the end
                                        for(int j=0; j < nibblesToParse; j++)
                                        {
                                            groupFbDiagItem.Name += string.Format("{0}", curBitName.Substring(4 * j, 4));
                                            // Separate the nibbles by a space
                                            if((j+1) < nibblesToParse)
                                            {
                                                groupFbDiagItem.Name += " ";
                                            }
                                        }
                                        groupFbDiagItem.Name = string.Format("{0}₂", groupFbDiagItem.Name);
                                        groupFbDiagItem.Value = targetSystemConfigLanguageBase.OnlineViewer.GetFunctionBlockDiagInfo(
                                                                                                                            fbData.Type, curBitInDiag);
                                        diagChilds.Add(groupFbDiagItem);
                                    }
                                }

                                fbDiagItem.SubItems = diagChilds.ToArray();
                            }
                            else
                            {
                                var diagChilds = new List<SafeConnectionOnlineViewItem>();

                                var groupFbDiagItem = new SafeConnectionOnlineViewItem();
                                // Display the bit integer in binary format first
                                // Here we are interessted in how long the Name of the diag-Bit-Interpretation should be ...
                                var binaryFormatString = Convert.ToString(fbDiag, 2).PadLeft(bitsToParse, '0'); // Show all the leading 0´s
                                for (int j = 0; j < nibblesToParse; j++)
                                {
                                    groupFbDiagItem.Name += string.Format("{0}", binaryFormatString.Substring(4 * j, 4));
                                    // Separate the nibbles by a space
                                    if ((j + 1) < nibblesToParse)
                                    {
                                        groupFbDiagItem.Name += " ";
                                    }
                                }
                                groupFbDiagItem.Name = $"{groupFbDiagItem.Name}₂";
                                groupFbDiagItem.Value = targetSystemConfigLanguageBase.OnlineViewer.GetFunctionBlockDiagInfo(fbData.Type, fbDiag);
                                diagChilds.Add(groupFbDiagItem);

                                fbDiagItem.SubItems = diagChilds.ToArray();
                            }
                        }
                        fbChilds[1] = fbDiagItem;
                    }
                    fbItem.SubItems = fbChilds;

                    // FBs that come from a user FB are grouped under a path node named after
                    // LocalPathOfUserFBsBeforeOriginalFb; all other FBs go straight under
                    // "Function Blocks".
                    if (fbWrapper.UserFunctionBlock != null)
                    {
                        string fbGroupName = $@"{fbWrapper.LocalPathOfUserFBsBeforeOriginalFb}";

                        // Whether this group is already created
                        var fbPathItem = groupFbsList.FirstOrDefault(gfb => gfb.Name.CompareTo(fbGroupName) == 0);
                        if (fbPathItem != null && fbWrapper.CanDebug)
                        {
                            // Function block is debuggable
                            // create new item in path
                            var pathItems = fbPathItem.SubItems.ToList();
                            pathItems.Add(fbItem);
                            fbPathItem.SubItems = pathItems.ToArray();
                        }
                        else if(!fbWrapper.CanDebug)
                        {
                            // Function block is not debuggable
                            // create no item in path
                            if (fbPathItem == null)
                            {
                                // Do not create an empty path entry, when a non-debuggable project is loaded
                                bool createFbPathItem = true;
                                var splitName = fbGroupName.Split('.');
                                if (splitName.Length > 1)
                                {
                                    var parentPathItem = groupFbsList.FirstOrDefault(j => j.Name.StartsWith(splitName[0]));
                                    if (parentPathItem != null && parentPathItem.SubItems != null && parentPathItem.SubItems.Any() == false)
                                    {
                                        createFbPathItem = false;
                                    }
                                }

                                // The node is built even when it is not added, because the colour
                                // code below sets its NameForeground.
                                fbPathItem = new SafeConnectionOnlineViewItem();
                                fbPathItem.Name = fbGroupName;
                                fbPathItem.Value = "Debug Mode = False";
                                if (createFbPathItem)
                                {
                                    groupFbsList.Add(fbPathItem);
                                }
                            }
                        }
                        else
                        {
                            // Group does not exist yet
                            // create new
                            fbPathItem = new SafeConnectionOnlineViewItem();
                            fbPathItem.Name = fbGroupName;

                            var pathItems = fbPathItem.SubItems.ToList();
                            pathItems.Add(fbItem);
                            fbPathItem.SubItems = pathItems.ToArray();
                            groupFbsList.Add(fbPathItem);
                        }
                        // Red set!
                        if (fbStateItem.Foreground == mErrorColorBrush && currGroupItem.NameForeground != mErrorColorBrush)
                        {
                            fbItem.NameForeground = mErrorColorBrush;
                            fbPathItem.NameForeground = mErrorColorBrush;
                            currGroupItem.NameForeground = mErrorColorBrush;
                        }
                        else if (fbStateItem.Foreground == mErrorColorBrush && currGroupItem.NameForeground == mErrorColorBrush)
                        {
                            fbItem.NameForeground = mErrorColorBrush;
                            fbPathItem.NameForeground = mErrorColorBrush;
                        }
                        else
                        {
                            fbItem.NameForeground = System.Windows.SystemColors.WindowTextBrush;
                            if (fbPathItem.SubItems.ToList().Any(item => item.NameForeground == mErrorColorBrush))
                            {
                                fbPathItem.NameForeground = mErrorColorBrush;
                            }
                            else
                            {
                                fbPathItem.NameForeground = System.Windows.SystemColors.WindowTextBrush;
                            }
                        }
                    }
                    // No user function block
                    else
                    {
                        groupFbsList.Add(fbItem);

                        // The same red propagation as above, without a path node in between.
                        if (fbStateItem.Foreground == mErrorColorBrush && currGroupItem.NameForeground != mErrorColorBrush)
                        {
                            fbItem.NameForeground = mErrorColorBrush;
                            currGroupItem.NameForeground = mErrorColorBrush;
                        }
                        else if (fbStateItem.Foreground == mErrorColorBrush && currGroupItem.NameForeground == mErrorColorBrush)
                        {
                            fbItem.NameForeground = mErrorColorBrush;
                        }
                        else
                        {
                            fbItem.NameForeground = System.Windows.SystemColors.WindowTextBrush;
                        }
                    }
                    idFbItem++;
                }
                // "Function Blocks" turns red when any direct child name is red, whether that
                // child is an FB or a path node.
                if (groupFbsList.Any(i => i.NameForeground == mErrorColorBrush))
                {
                    groupFbsItem.NameForeground = mErrorColorBrush;
                }
                groupFbsItem.SubItems = groupFbsList.ToArray();
                groupChilds.Add(groupFbsItem);
                // Closes the overview text that was started with the group state.
                currGroupItem.Value += String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionOnlineViewToolBox_GroupOverview_FunctionBlocks, fbCountOkInGroup, fbsInGroup.Count);
                currGroupItem.Value += ")";
                currGroupItem.SubItems = groupChilds.ToArray();
                // idGrpItem ties this group to its slot, its online data entry and its key in
                // connsAndFbsPerGroup.
                groupItems[idGrpItem] = currGroupItem;
                idGrpItem++;
            }
            // Groups in root
            rootNode.SubItems = groupItems;
            // Draw
            SetRootItem(rootNode);
            // The new tree replaces the project's cached one only after it has been handed to the
            // view. It becomes the tree restored on the next switch to this project.
            if (projectNodeToUpdate != null)
            {
                mDictProjectNodeToLastUpdate[projectNodeToUpdate] = rootNode;
            }
            // Recorded last, so the next call for the same project skips the cache restore.
            mLastUpdatedProjectNode = projectNodeToUpdate;
        }

        /// <summary>
        /// Fixed caption of the tool window.
        /// </summary>
        public override string WindowTitle
        {
            get
            {
                return "Safety Project Online View";
            }
        }

        /// <summary>
        /// Resource id and index that select the tool window's icon.
        /// </summary>
        protected override int BitmapResource
        {
            get
            {
                return 105;
            }
        }

        protected override int BitmapIndex
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps a colour code to one of the shared brushes; Invalid and any undefined value give
        /// purple.
        /// </summary>
        private SolidColorBrush GetStateColor(ColorBrushs aliasName)
        {
            switch(aliasName)
            {
                case ColorBrushs.Ok:
                    return mOkColorBrush;
                case ColorBrushs.Info:
                    return mInfoColorBrush;
                case ColorBrushs.Error:
                    return mErrorColorBrush;
                default: return mInfoErrorBrush;
            }
        }

        /// <summary>
        /// Typed delegate so that SetRootItem can be passed to Dispatcher.Invoke together with its
        /// two arguments.
        /// </summary>
        private delegate void SetRootItemDel(SafeConnectionOnlineViewItem root, bool takeOverIsExpanded);

        /// <summary>
        /// Updates the view on the control's dispatcher thread. From another thread, Invoke runs
        /// this method again on that thread and blocks until it finishes, so the caller continues
        /// only after the view holds the new tree. The flag is passed on to UpdateOnlineData and
        /// defaults to false.
        /// </summary>
        private void SetRootItem(SafeConnectionOnlineViewItem root, bool takeOverIsExpandedDirectionFlag = false)
        {
            if (mControl.Dispatcher.CheckAccess())
            {
                mControl.UpdateOnlineData(root, takeOverIsExpandedDirectionFlag);
            }
            else
            {
                mControl.Dispatcher.Invoke(new SetRootItemDel(this.SetRootItem), root, takeOverIsExpandedDirectionFlag);
            }
        }
    }
}
