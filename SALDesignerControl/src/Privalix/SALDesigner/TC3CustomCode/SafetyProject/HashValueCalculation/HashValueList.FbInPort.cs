/*
 * Adds to this list the items that describe one input port of a function block, picking a layout
 * from the block's domain class and the port's name. For a two-channel input, the port named as
 * channel 1 is paired with a partner port found by ObjectIndex: one higher, or eight higher for
 * the Xor block. A single group item then holds the settings of both ports. Other recognised ports
 * get a one-port group, and unrecognised ports add nothing. Each group item is added before its
 * children, and each group ends with a call to AppendTwinSAFEGroupLogicFBPortWiredLinksInPort,
 * which receives the group as parent, the next free id suffix and a channel number.
 */
using System;
using System.Collections.ObjectModel;
using SafetyApplication = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
using Network = FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
using FunctionBlock = FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock;
using InPort = FenteFen.SALDesigner.SafetyApplicationLanguage.InPort;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public partial class HashValueList : ObservableCollection<IListItem>
    {

        /// <summary>
        /// Appends the twin safe group logic FB specific in port.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="fb">The fb.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicFBSpecificInPort(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb, InPort port)
        {
            // The branches form one else-if chain over the block's domain class id, compared with
            // each base class's DomainClassId, so a block whose class matches none of them gets no
            // items for this port. Every branch casts port, and any partner it finds, to
            // FunctionBlockPort, so a port of another type throws InvalidCastException. Each
            // ListItemLeaf takes a parent, an id suffix, a label, a flag, a value, a description,
            // a navigation kind and the port to navigate to. The flag is false for group items,
            // which carry a null value, and true for value leaves.
            if (fb.GetDomainClass().Id == FBEstopBase.DomainClassId)
            {
                // Nonzero marks the port as the first channel of a pair. In this branch the number
                // is only compared with zero and never read for its value.
                int counterEstopIn1to8 = 0;
                // Pair suffix appended to "EstopIn " in the group label. It stays empty when the
                // port is not a first channel, but it is then never used.
                string nameEstopIn1to8 = string.Empty;

                // Only the odd-numbered inputs open a pair. Any other name, including the second
                // input of each pair, falls through to the else branch below. There it is either
                // shown as a single port or dropped.
                switch (((FunctionBlockPort)port).PortName)
                {
                    // Example: EStopIn1 sets the flag to 1 and the suffix to "1/2", so its group
                    // is labelled "EstopIn 1/2".
                    case "EStopIn1":
                        counterEstopIn1to8 = 1;
                        nameEstopIn1to8 = "1/2";
                        break;
                    case "EStopIn3":
                        counterEstopIn1to8 = 3;
                        nameEstopIn1to8 = "3/4";
                        break;
                    case "EStopIn5":
                        counterEstopIn1to8 = 5;
                        nameEstopIn1to8 = "5/6";
                        break;
                    case "EStopIn7":
                        counterEstopIn1to8 = 7;
                        nameEstopIn1to8 = "7/8";
                        break;
                }

                // Only a recognised first channel builds the two-channel group. Every leaf in it
                // reads both the port and its partner.
                if (counterEstopIn1to8 != 0)
                {
                    // Stays null if no in port carries the partner index. The code below reads it
                    // without a null check, so the block must have an in port at ObjectIndex + 1
                    // for each first-channel port.
                    InPort secondPortEstopIn1to8 = null;

                    // The loop scans every in port instead of stopping at the first match, so if
                    // several ports share the partner index, the last one in ascending ObjectIndex
                    // order is kept. OrderBy is a stable sort, so among equal indices the
                    // collection's own order decides.
                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        // The partner is matched by index alone, not by name. Example: EStopIn3 at
                        // ObjectIndex 4 is paired with whatever in port has ObjectIndex 5.
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortEstopIn1to8 = inPort;
                        }
                    }
                       
                    // The group id is "_" plus the first port's ObjectIndex, and the label joins
                    // "EstopIn " with the pair suffix. For EStopIn3 at ObjectIndex 4 this gives id
                    // "_4" and label "EstopIn 3/4". The group itself has no value and navigates to
                    // the first port.
                    ListItemLeaf portGroupEstop1to8 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, "EstopIn " + nameEstopIn1to8, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    // The group is added before its children, so the list order follows the tree
                    // from each group down to its leaves.
                    this.Add(portGroupEstop1to8);

                    // Child ids "_0" to "_15" are fixed per field. A field keeps its id whether or
                    // not the optional assigned-variable leaves "_8" and "_9" exist, so a skipped
                    // leaf leaves a gap instead of shifting later ids.
                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupEstop1to8, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // Channel 2 leaves take their value from the partner and navigate to it.
                    // Channel 1 leaves use port for both.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupEstop1to8, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortEstopIn1to8).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                    this.Add(portConnected2);

                    // IsActivated is read through the InPort type directly, while IsConnected
                    // needs the FunctionBlockPort cast.
                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupEstop1to8, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    // The partner found above is used here without the cast, as an InPort.
                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupEstop1to8, "_3", "Port Activated Channel 2", true, secondPortEstopIn1to8.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                    this.Add(portActivated2);

                    // Channel interface and discrepancy time are single leaves for the whole pair.
                    // Both values are read from the first port only.
                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupEstop1to8, "_4", "Channel Interface", true, port.ChannelInterface, "Channel Interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupEstop1to8, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the two ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    // Both make/break values come from the first port, as Deactivate1 and
                    // Deactivate2. The channel 2 leaf differs from channel 1 only in navigating to
                    // the partner.
                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupEstop1to8, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupEstop1to8, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                    this.Add(deactivate2);

                    // Assigned-variable leaves are optional: an empty string skips the leaf and
                    // leaves id "_8" unused. A null value is not equal to string.Empty, so a null
                    // AssignedVariable would still produce a leaf holding null.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupEstop1to8, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    // Checked apart from channel 1, so either channel can show a variable leaf
                    // without the other.
                    if (((FunctionBlockPort)secondPortEstopIn1to8).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupEstop1to8, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortEstopIn1to8).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                        this.Add(portAssignedVariable2);
                    }

                    // PortDataType is cast to the TwinSAFEFBPortDataType enum and handed to
                    // sTypeConverter with string as the target type, so the leaf holds text rather
                    // than the enum. The (string) cast throws InvalidCastException if the
                    // converter returns a non-string object.
                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupEstop1to8, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    // Same conversion for the partner. The two channels may show different data
                    // types, since each reads its own port.
                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupEstop1to8, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortEstopIn1to8).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                    this.Add(portDataType2);

                    // Notes are copied as they are, with no empty check. So comment leaves, unlike
                    // variable leaves, are always present.
                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupEstop1to8, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupEstop1to8, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortEstopIn1to8).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortEstopIn1to8);
                    this.Add(portComment2);

                    // Wired links for both channels continue the numbering at "_14" and "_15". The
                    // last argument is 1 for the first port and 2 for the partner, while the
                    // one-port layouts pass 0.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupEstop1to8, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupEstop1to8, safetyApplication, nw, fb, secondPortEstopIn1to8, "_15", 2);
                }
                else
                {
                    // A port that is neither a first channel nor one of these three names returns
                    // without adding anything. This is where each second channel ends up, so it
                    // appears only inside its partner's group.
                    if (((FunctionBlockPort)port).PortName != "Restart" &&
                        ((FunctionBlockPort)port).PortName != "EDM1" &&
                        ((FunctionBlockPort)port).PortName != "EDM2")
                    {
                        return;
                    }

                    // One-port group: the label is the port's own name, and the id is again "_"
                    // plus its ObjectIndex. Example: Restart at ObjectIndex 9 gives id "_9" and
                    // label "Restart".
                    ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroup);
                    // One-port children use ids "_0" to "_4". "_2" is missing when no variable is
                    // assigned, and wired links follow at "_5".
                    ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected);

                    ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated);

                    // Same optional rule as the paired layout: an empty string omits the leaf,
                    // while null does not.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable);
                    }

                    // Data type text comes from the same sTypeConverter conversion as in the
                    // paired layout.
                    ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType);

                    ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment);

                    // Channel 0 marks a port that is not part of a pair.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
                }
            }

            else if (fb.GetDomainClass().Id == FBEdmBase.DomainClassId)
            {
                // In this block only Mon1 opens a pair, labelled "Mon 1/2". There is no else
                // branch, so every other in port of this block, including Mon1's partner, adds
                // nothing here.
                int counterEDM = 0;
                string nameEDM = string.Empty;

                if (((FunctionBlockPort)port).PortName == "Mon1")
                {
                    counterEDM = 1;
                    nameEDM = "1/2";
                }

                // The flag is set only by the Mon1 check above, so this test is false for every
                // other port name.
                if (counterEDM != 0)
                {
                    // Partner search as in the EStop layout: ObjectIndex + 1, last match in sorted
                    // order wins, and the result is read below without a null check.
                    InPort secondPortEDM = null;

                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortEDM = inPort;
                        }
                    }

                    // Example: Mon1 at ObjectIndex 2 gives group id "_2" labelled "Mon 1/2" and
                    // pairs with the in port at ObjectIndex 3.
                    ListItemLeaf portGroupMon1 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, "Mon " + nameEDM, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupMon1);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupMon1, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // The partner must exist: the cast and the IsConnected read run on it
                    // directly.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupMon1, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortEDM).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortEDM);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupMon1, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupMon1, "_3", "Port Activated Channel 2", true, secondPortEDM.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortEDM);
                    this.Add(portActivated2);

                    // This layout has no discrepancy-time leaf, so from make/break onward the ids
                    // are one lower than in the EStop layout. Make/break uses "_5"/"_6", variables
                    // "_7"/"_8", data types "_9"/"_10", comments "_11"/"_12", and wired links
                    // "_13"/"_14".
                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupMon1, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    // Both make/break values are again read from the first port; only the channel
                    // 2 leaf's navigation target is the partner.
                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupMon1, "_5", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupMon1, "_6", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortEDM);
                    this.Add(deactivate2);

                    // An empty string skips id "_7", and the partner's check below skips "_8". The
                    // other ids stay fixed either way.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupMon1, "_7", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    if (((FunctionBlockPort)secondPortEDM).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupMon1, "_8", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortEDM).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortEDM);
                        this.Add(portAssignedVariable2);
                    }

                    // The data type of each channel is converted on its own port, as in the other
                    // paired layouts.
                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupMon1, "_9", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupMon1, "_10", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortEDM).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortEDM);
                    this.Add(portDataType2);

                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupMon1, "_11", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupMon1, "_12", "Comment Channel 2", true, ((FunctionBlockPort)secondPortEDM).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortEDM);
                    this.Add(portComment2);

                    // Wired links start at "_13" here because of the missing discrepancy leaf.
                    // Channel numbers 1 and 2 are the same as elsewhere.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMon1, safetyApplication, nw, fb, port, "_13", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMon1, safetyApplication, nw, fb, secondPortEDM, "_14", 2);
                }
            }

            else if (fb.GetDomainClass().Id == FBAndBase.DomainClassId ||
                fb.GetDomainClass().Id == FBOrBase.DomainClassId)
            {
                // And and Or blocks list every in port as its own group, with no pairing and no
                // name filter. So every input of these blocks appears, whatever its name.
                ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                this.Add(portGroup);
                // Connected and activated leaves keep ids "_0" and "_1", as in every one-port
                // layout.
                ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                this.Add(portConnected);

                ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                this.Add(portActivated);

                // Unlike the other one-port layouts, this one has a make/break leaf at "_2" taken
                // from Deactivate1. This pushes the variable to "_3", data type to "_4" and
                // comment to "_5".
                ListItemLeaf deactivate = new ListItemLeaf(portGroup, "_2", "Make/Break Contact", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(deactivate);

                // An empty variable leaves "_3" unused. The data type and comment ids do not move.
                if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                {
                    ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_3", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portAssignedVariable);
                }

                ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_4", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portDataType);

                ListItemLeaf portComment = new ListItemLeaf(portGroup, "_5", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portComment);

                // Wired links sit at "_6", one later than in the other one-port layouts, because
                // of the extra make/break leaf.
                AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_6", 0);
            }

            else if (fb.GetDomainClass().Id == FBConnShutdownBase.DomainClassId)
            {
                // In the connection shutdown block only Deactivate1 opens a pair, labelled
                // "Deactivate 1/2". There is no else branch, so all other in ports of this block
                // add nothing.
                int counterDeactivate = 0;
                string nameDeactivate = string.Empty;

                if (((FunctionBlockPort)port).PortName == "Deactivate1")
                {
                    counterDeactivate = 1;
                    nameDeactivate = "1/2";
                }

                // The flag is nonzero only for Deactivate1.
                if (counterDeactivate != 0)
                {
                    // Same partner search: the in port at ObjectIndex + 1, with the last match in
                    // sorted order kept. A null result is not guarded below.
                    InPort secondPortDeactivate = null;

                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortDeactivate = inPort;
                        }
                    }

                    // Ids and fields follow the EStop paired layout, "_0" to "_13" with a
                    // discrepancy-time leaf at "_5". Example: Deactivate1 at ObjectIndex 1 gives
                    // id "_1" and pairs with index 2.
                    ListItemLeaf portGroupDeactivate = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, "Deactivate " + nameDeactivate, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupDeactivate);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupDeactivate, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // Channel 2 values and navigation come from the partner found above.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupDeactivate, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortDeactivate).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupDeactivate, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupDeactivate, "_3", "Port Activated Channel 2", true, secondPortDeactivate.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                    this.Add(portActivated2);

                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupDeactivate, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    // Discrepancy time is read once, from the first port.
                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupDeactivate, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupDeactivate, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    // Deactivate2 is taken from the first port, like Deactivate1; only navigation
                    // points at the partner.
                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupDeactivate, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                    this.Add(deactivate2);

                    // Optional leaves "_8" and "_9" are skipped independently on empty strings.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupDeactivate, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    if (((FunctionBlockPort)secondPortDeactivate).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupDeactivate, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortDeactivate).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                        this.Add(portAssignedVariable2);
                    }

                    // Both data types go through sTypeConverter, each on its own port.
                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupDeactivate, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupDeactivate, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortDeactivate).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                    this.Add(portDataType2);

                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupDeactivate, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupDeactivate, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortDeactivate).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortDeactivate);
                    this.Add(portComment2);

                    // Wired links at "_14" and "_15", with channels 1 and 2.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupDeactivate, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupDeactivate, safetyApplication, nw, fb, secondPortDeactivate, "_15", 2);
                }
            }

            else if (fb.GetDomainClass().Id == FBDecoupleBase.DomainClassId)
            {
                // The Decouple layout's group id uses the prefix "PortName_" instead of "_".
                // Example: a port at ObjectIndex 3 gives "PortName_3". Every in port of this block
                // is listed, with no pairing or name filter.
                ListItemLeaf portGroup = new ListItemLeaf(parent, "PortName_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                this.Add(portGroup);
                // The children use the standard one-port ids "_0" to "_4".
                ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                this.Add(portConnected);

                ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                this.Add(portActivated);

                // An empty variable leaves "_2" unused.
                if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                {
                    ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portAssignedVariable);
                }

                ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portDataType);

                ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portComment);

                // Wired links at "_5" with channel 0, as in the standard one-port layout.
                AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
            }

            else if (fb.GetDomainClass().Id == FBMonBase.DomainClassId)
            {
                // The monitoring block pairs MonIn1, MonIn3 and Secure1. The value 5 is read again
                // below to pick the "Secure " prefix, so it must stay distinct from the MonIn
                // values.
                int counterMon = 0;
                string nameMon = string.Empty;

                // Names outside these three cases leave the flag at 0 and go to the single-port
                // filter in the else branch.
                switch (((FunctionBlockPort)port).PortName)
                {
                    case "MonIn1":
                        counterMon = 1;
                        nameMon = "1/2";
                        break;
                    case "MonIn3":
                        counterMon = 3;
                        nameMon = "3/4";
                        break;
                    // Secure1 reuses the "1/2" suffix, so only the label prefix tells its group
                    // apart from the MonIn1 group.
                    case "Secure1":
                        counterMon = 5;
                        nameMon = "1/2";
                        break;
                }

                // Any of the three first-channel names builds the paired layout below.
                if (counterMon != 0)
                {
                    InPort secondPortMon = null;

                    // The partner is the in port at ObjectIndex + 1, and the last match in sorted
                    // order wins. It is dereferenced below without a null check.
                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortMon = inPort;
                        }
                    }

                    // Prefix choice: MonIn1 gives "MonIn 1/2", MonIn3 gives "MonIn 3/4", and
                    // Secure1 gives "Secure 1/2".
                    string MonName = "MonIn ";

                    if (counterMon == 5)
                    {
                        MonName = "Secure ";
                    }

                    // Id "_" plus the first port's ObjectIndex, so the two MonIn groups and the
                    // Secure group differ by id as well as label.
                    ListItemLeaf portGroupMon1to4 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, MonName + nameMon, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupMon1to4);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupMon1to4, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // The channel 2 leaves read the partner and navigate to it.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupMon1to4, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortMon).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortMon);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupMon1to4, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupMon1to4, "_3", "Port Activated Channel 2", true, secondPortMon.IsActivated, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortMon);
                    this.Add(portActivated2);

                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupMon1to4, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    // Discrepancy time at "_5", so this layout's ids match the EStop paired
                    // layout.
                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupMon1to4, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupMon1to4, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    // The make/break value for channel 2 is still read from the first port.
                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupMon1to4, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortMon);
                    this.Add(deactivate2);

                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupMon1to4, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    // The partner's variable leaf "_9" is optional on its own, apart from channel
                    // 1's "_8".
                    if (((FunctionBlockPort)secondPortMon).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupMon1to4, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortMon).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortMon);
                        this.Add(portAssignedVariable2);
                    }

                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupMon1to4, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    // Each channel's data type is converted separately.
                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupMon1to4, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortMon).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortMon);
                    this.Add(portDataType2);

                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupMon1to4, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupMon1to4, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortMon).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortMon);
                    this.Add(portComment2);

                    // Wired links at "_14" and "_15", with channel numbers 1 and 2.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMon1to4, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMon1to4, safetyApplication, nw, fb, secondPortMon, "_15", 2);
                }
                else
                {
                    // Only Restart, EDM1 and EDM2 get a one-port group. Other names, including the
                    // partners of the pairs above, return with nothing added.
                    if (((FunctionBlockPort)port).PortName != "Restart" &&
                        ((FunctionBlockPort)port).PortName != "EDM1" &&
                        ((FunctionBlockPort)port).PortName != "EDM2")
                    {
                        return;
                    }

                    // One-port group with id "_" plus ObjectIndex and the port name as label.
                    ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroup);
                    ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected);

                    ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated);

                    // An empty variable leaves "_2" unused; later ids are unchanged.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable);
                    }

                    ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType);

                    ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment);

                    // Channel 0 for an unpaired port.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
                }
            }

            else if (fb.GetDomainClass().Id == FBOpmodeBase.DomainClassId ||
                fb.GetDomainClass().Id == FBRsBase.DomainClassId ||
                fb.GetDomainClass().Id == FBSrBase.DomainClassId ||
                fb.GetDomainClass().Id == FBTofBase.DomainClassId ||
                fb.GetDomainClass().Id == FBTon2Base.DomainClassId ||
                fb.GetDomainClass().Id == FBTonBase.DomainClassId)
            {
                // For the six block classes listed, every in port gets the one-port layout,
                // without pairing or a name filter.
                ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                this.Add(portGroup);
                // Children use "_0" to "_4", with wired links at "_5", as in the other one-port
                // groups.
                ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                this.Add(portConnected);

                ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                this.Add(portActivated);

                // The assigned variable is skipped only when it equals string.Empty.
                if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                {
                    ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portAssignedVariable);
                }

                // The data type text comes from sTypeConverter.
                ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portDataType);

                ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                this.Add(portComment);

                // Wired links close each group with channel 0.
                AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
            }

            else if (fb.GetDomainClass().Id == FBMutingBase.DomainClassId)
            {
                // The muting block pairs Muting1, Muting3 and OSSDIn1. The value 5 marks OSSDIn1
                // and is read again below to switch the label prefix.
                int counterMuting = 0;
                string nameMuting = string.Empty;

                // Other names keep the flag at 0 and fall through to the single-port filter, which
                // here accepts Enable in place of Restart.
                switch (((FunctionBlockPort)port).PortName)
                {
                    case "Muting1":
                        counterMuting = 1;
                        nameMuting = "1/2";
                        break;
                    case "Muting3":
                        counterMuting = 3;
                        nameMuting = "3/4";
                        break;
                    // OSSDIn1 reuses the "1/2" suffix; the prefix set below distinguishes it.
                    case "OSSDIn1":
                        counterMuting = 5;
                        nameMuting = "1/2";
                        break;
                }

                // Paired layout for any of the three first-channel names.
                if (counterMuting != 0)
                {
                    InPort secondPortMuting = null;

                    // Partner at ObjectIndex + 1, last match kept, and read below with no null
                    // check.
                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortMuting = inPort;
                        }
                    }

                    // Labels: Muting1 gives "Muting 1/2", Muting3 gives "Muting 3/4", and OSSDIn1
                    // gives "OSSDIn 1/2".
                    string mutingName = "Muting ";

                    if (counterMuting == 5)
                    {
                        mutingName = "OSSDIn ";
                    }

                    // The group id comes from the first port's ObjectIndex. Example: Muting3 at
                    // ObjectIndex 5 gives "_5" and pairs with index 6.
                    ListItemLeaf portGroupMuting1to4 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, mutingName + nameMuting, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupMuting1to4);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupMuting1to4, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // Channel 2 leaves read the partner and navigate to it.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupMuting1to4, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortMuting).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortMuting);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupMuting1to4, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupMuting1to4, "_3", "Port Activated Channel 2", true, secondPortMuting.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortMuting);
                    this.Add(portActivated2);

                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupMuting1to4, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    // Discrepancy leaf at "_5", matching the EStop paired layout's ids.
                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupMuting1to4, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupMuting1to4, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    // Deactivate2 is read from the first port.
                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupMuting1to4, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortMuting);
                    this.Add(deactivate2);

                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupMuting1to4, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    // The partner's variable leaf "_9" is optional on its own.
                    if (((FunctionBlockPort)secondPortMuting).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupMuting1to4, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortMuting).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortMuting);
                        this.Add(portAssignedVariable2);
                    }

                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupMuting1to4, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    // Each channel's data type is converted on its own port.
                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupMuting1to4, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortMuting).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortMuting);
                    this.Add(portDataType2);

                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupMuting1to4, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupMuting1to4, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortMuting).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortMuting);
                    this.Add(portComment2);

                    // Wired links "_14" and "_15", with channels 1 and 2.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMuting1to4, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupMuting1to4, safetyApplication, nw, fb, secondPortMuting, "_15", 2);
                }
                else
                {
                    // For muting, the accepted single ports are Enable, EDM1 and EDM2. Any other
                    // name, including second channels of the pairs, returns with nothing added.
                    if (((FunctionBlockPort)port).PortName != "Enable" &&
                        ((FunctionBlockPort)port).PortName != "EDM1" &&
                        ((FunctionBlockPort)port).PortName != "EDM2")
                    {
                        return;
                    }

                    // One-port group keyed by "_" plus ObjectIndex.
                    ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroup);
                    ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected);

                    ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated);

                    // An empty variable skips "_2".
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable);
                    }

                    ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType);

                    ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment);

                    // Channel 0, with wired links at "_5".
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
                }
            }

            else if (fb.GetDomainClass().Id == FBTwohandBase.DomainClassId)
            {
                // The two-hand block pairs TwoHand1 and TwoHand3; the flag is otherwise used only
                // as nonzero.
                int counterTwohand = 0;
                string nameTwohand = string.Empty;

                // Other names go to the single-port filter with Restart, EDM1 and EDM2.
                switch (((FunctionBlockPort)port).PortName)
                {
                    case "TwoHand1":
                        counterTwohand = 1;
                        nameTwohand = "1/2";
                        break;
                    case "TwoHand3":
                        counterTwohand = 3;
                        nameTwohand = "3/4";
                        break;
                }

                // Paired layout for the two first-channel names.
                if (counterTwohand != 0)
                {
                    InPort secondPortTwohand = null;

                    // Partner at ObjectIndex + 1, last match kept, with no null check below.
                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 1)
                        {
                            secondPortTwohand = inPort;
                        }
                    }

                    // The prefix is the same for both pairs, so only the suffix and the id differ.
                    // TwoHand1 gives "TwoHand1 1/2".
                    string twoHandName = "TwoHand1 ";

                    // The id is "_" plus the first port's ObjectIndex, so the two groups still get
                    // distinct ids.
                    ListItemLeaf portGroupTwoHand1to4 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, twoHandName + nameTwohand, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupTwoHand1to4);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupTwoHand1to4, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // The channel 2 leaves read the partner and navigate to it.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupTwoHand1to4, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortTwohand).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortTwohand);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupTwoHand1to4, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupTwoHand1to4, "_3", "Port Activated Channel 2", true, secondPortTwohand.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortTwohand);
                    this.Add(portActivated2);

                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupTwoHand1to4, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    // Discrepancy time at "_5", as in the EStop paired layout.
                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupTwoHand1to4, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupTwoHand1to4, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    // Deactivate2 is again read from the first port.
                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupTwoHand1to4, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortTwohand);
                    this.Add(deactivate2);

                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupTwoHand1to4, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    // The partner's variable leaf "_9" is skipped on an empty string.
                    if (((FunctionBlockPort)secondPortTwohand).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupTwoHand1to4, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortTwohand).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortTwohand);
                        this.Add(portAssignedVariable2);
                    }

                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupTwoHand1to4, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    // Each channel's data type goes through sTypeConverter on its own port.
                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupTwoHand1to4, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortTwohand).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortTwohand);
                    this.Add(portDataType2);

                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupTwoHand1to4, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupTwoHand1to4, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortTwohand).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortTwohand);
                    this.Add(portComment2);

                    // Wired links "_14" and "_15", with channels 1 and 2.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupTwoHand1to4, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupTwoHand1to4, safetyApplication, nw, fb, secondPortTwohand, "_15", 2);
                }
                else
                {
                    // Only Restart, EDM1 and EDM2 pass; other names return with nothing added.
                    if (((FunctionBlockPort)port).PortName != "Restart" &&
                        ((FunctionBlockPort)port).PortName != "EDM1" &&
                        ((FunctionBlockPort)port).PortName != "EDM2")
                    {
                        return;
                    }

                    // One-port group, id "_" plus ObjectIndex, labelled with the port name.
                    ListItemLeaf portGroup = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, ((FunctionBlockPort)port).PortName, false, null, "Port information", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroup);
                    ListItemLeaf portConnected = new ListItemLeaf(portGroup, "_0", "Port Connected", true, ((FunctionBlockPort)port).IsConnected, "Port connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected);

                    ListItemLeaf portActivated = new ListItemLeaf(portGroup, "_1", "Port Activated", true, port.IsActivated, "Port activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated);

                    // An empty variable skips "_2".
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable = new ListItemLeaf(portGroup, "_2", "Assigned Variable", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable);
                    }

                    ListItemLeaf portDataType = new ListItemLeaf(portGroup, "_3", "Data Type", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType);

                    ListItemLeaf portComment = new ListItemLeaf(portGroup, "_4", "Comment", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment);

                    // Channel 0, with wired links at "_5".
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroup, safetyApplication, nw, fb, port, "_5", 0);
                }
            }

            else if (fb.GetDomainClass().Id == FBXorBase.DomainClassId)
            {
                // The Xor block has eight first-channel names, Xor1In1 to Xor1In8. Their flag
                // values are the odd numbers 1 to 15, but the value is only compared with zero.
                // There is no else branch, so any other in port of this block adds nothing.
                int counterXorPlus8 = 0;
                string nameXorPlus8 = string.Empty;

                // The pair name doubles as the whole group label, with no prefix added.
                switch (((FunctionBlockPort)port).PortName)
                {
                    case "Xor1In1":
                        counterXorPlus8 = 1;
                        nameXorPlus8 = "Xor1In1/Xor2In1";
                        break;
                    case "Xor1In2":
                        counterXorPlus8 = 3;
                        nameXorPlus8 = "Xor1In2/Xor2In2";
                        break;
                    case "Xor1In3":
                        counterXorPlus8 = 5;
                        nameXorPlus8 = "Xor1In3/Xor2In3";
                        break;
                    case "Xor1In4":
                        counterXorPlus8 = 7;
                        nameXorPlus8 = "Xor1In4/Xor2In4";
                        break;
                    case "Xor1In5":
                        counterXorPlus8 = 9;
                        nameXorPlus8 = "Xor1In5/Xor2In5";
                        break;
                    case "Xor1In6":
                        counterXorPlus8 = 11;
                        nameXorPlus8 = "Xor1In6/Xor2In6";
                        break;
                    case "Xor1In7":
                        counterXorPlus8 = 13;
                        nameXorPlus8 = "Xor1In7/Xor2In7";
                        break;
                    case "Xor1In8":
                        counterXorPlus8 = 15;
                        nameXorPlus8 = "Xor1In8/Xor2In8";
                        break;
                }

                // Paired layout for any of the eight names.
                if (counterXorPlus8 != 0)
                {
                    InPort secondPortXorPlus8 = null;

                    // The partner is the in port at ObjectIndex + 8 rather than + 1. Example:
                    // Xor1In1 at ObjectIndex 3 pairs with the port at ObjectIndex 11. The label
                    // names Xor2InN, but the match is made by index alone, and the last match in
                    // sorted order wins.
                    foreach (InPort inPort in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                    {
                        if (((FunctionBlockPort)inPort).ObjectIndex == ((FunctionBlockPort)port).ObjectIndex + 8)
                        {
                            secondPortXorPlus8 = inPort;
                        }
                    }
                    
                    // Example: Xor1In2 at ObjectIndex 4 gives id "_4" and label "Xor1In2/Xor2In2".
                    ListItemLeaf portGroupXor1to8 = new ListItemLeaf(parent, "_" + ((FunctionBlockPort)port).ObjectIndex, nameXorPlus8, false, null, "Input group of Function Block", NavigateToType.FunctionBlockPort, port);
                    this.Add(portGroupXor1to8);

                    ListItemLeaf portConnected1 = new ListItemLeaf(portGroupXor1to8, "_0", "Port Connected Channel 1", true, ((FunctionBlockPort)port).IsConnected, "Port Channel 1 connected", NavigateToType.FunctionBlockPort, port);
                    this.Add(portConnected1);

                    // The partner found eight places up must exist; it is cast and read here
                    // without a check.
                    ListItemLeaf portConnected2 = new ListItemLeaf(portGroupXor1to8, "_1", "Port Connected Channel 2", true, ((FunctionBlockPort)secondPortXorPlus8).IsConnected, "Port Channel 2 connected", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                    this.Add(portConnected2);

                    ListItemLeaf portActivated1 = new ListItemLeaf(portGroupXor1to8, "_2", "Port Activated Channel 1", true, port.IsActivated, "Port Channel 1 activated", NavigateToType.FunctionBlockPort, port);
                    this.Add(portActivated1);

                    ListItemLeaf portActivated2 = new ListItemLeaf(portGroupXor1to8, "_3", "Port Activated Channel 2", true, secondPortXorPlus8.IsActivated, "Port Channel 2 activated", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                    this.Add(portActivated2);

                    // Channel interface and discrepancy time are single leaves for the pair, read
                    // from the first port.
                    ListItemLeaf channelInterface = new ListItemLeaf(portGroupXor1to8, "_4", "Channel Interface", true, port.ChannelInterface, "Channel interface of the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(channelInterface);

                    ListItemLeaf discrepancyTime = new ListItemLeaf(portGroupXor1to8, "_5", "Discrepancy Time", true, port.DiscrepancyTime, "Discrepancy time between the ports", NavigateToType.FunctionBlockPort, port);
                    this.Add(discrepancyTime);

                    ListItemLeaf deactivate1 = new ListItemLeaf(portGroupXor1to8, "_6", "Make/Break Contact Channel 1", true, port.Deactivate1, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(deactivate1);

                    // Both make/break values are read from the first port; the channel 2 leaf
                    // navigates to the partner.
                    ListItemLeaf deactivate2 = new ListItemLeaf(portGroupXor1to8, "_7", "Make/Break Contact Channel 2", true, port.Deactivate2, "Make/Break configuration of the port", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                    this.Add(deactivate2);

                    // Variable leaves "_8" and "_9" are skipped independently when empty.
                    if (((FunctionBlockPort)port).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable1 = new ListItemLeaf(portGroupXor1to8, "_8", "Assigned Variable Channel 1", true, ((FunctionBlockPort)port).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, port);
                        this.Add(portAssignedVariable1);
                    }

                    if (((FunctionBlockPort)secondPortXorPlus8).AssignedVariable != string.Empty)
                    {
                        ListItemLeaf portAssignedVariable2 = new ListItemLeaf(portGroupXor1to8, "_9", "Assigned Variable Channel 2", true, ((FunctionBlockPort)secondPortXorPlus8).AssignedVariable, "Assigned variable of the port", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                        this.Add(portAssignedVariable2);
                    }

                    // Each channel's data type is converted from its own port.
                    ListItemLeaf portDataType1 = new ListItemLeaf(portGroupXor1to8, "_10", "Data Type Channel 1", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)port).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portDataType1);

                    ListItemLeaf portDataType2 = new ListItemLeaf(portGroupXor1to8, "_11", "Data Type Channel 2", true, (string)sTypeConverter.ConvertTo((TwinSAFEFBPortDataType)((FunctionBlockPort)secondPortXorPlus8).PortDataType, typeof(string)), "Data Type of the port", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                    this.Add(portDataType2);

                    // Notes are copied without an empty check, so both comment leaves always
                    // appear.
                    ListItemLeaf portComment1 = new ListItemLeaf(portGroupXor1to8, "_12", "Comment Channel 1", true, ((FunctionBlockPort)port).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, port);
                    this.Add(portComment1);

                    ListItemLeaf portComment2 = new ListItemLeaf(portGroupXor1to8, "_13", "Comment Channel 2", true, ((FunctionBlockPort)secondPortXorPlus8).Notes, "Comment of the port", NavigateToType.FunctionBlockPort, secondPortXorPlus8);
                    this.Add(portComment2);

                    // Wired links "_14" and "_15" close the group, with channels 1 and 2.
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupXor1to8, safetyApplication, nw, fb, port, "_14", 1);
                    AppendTwinSAFEGroupLogicFBPortWiredLinksInPort(portGroupXor1to8, safetyApplication, nw, fb, secondPortXorPlus8, "_15", 2);
                }
            }
        }
    }
}
