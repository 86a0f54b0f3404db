/*
 * Fills this collection with a flat list of ListItemLeaf entries that form a tree only through
 * parent references and short id strings. The entries describe a safety application's networks,
 * network comments, user function block ports and variable usages.
 * AppendTwinSAFEGroupLogicNetworks walks each network and calls the general, function block and
 * comment builders in that order. The function block builder hands user function blocks down to
 * the per-port methods. Collection order follows call order, with each parent added before its
 * children, and usage records are turned into model objects by resolvers built on
 * mSafetyProjectNode.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    using System;
    using System.Collections.ObjectModel;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// An ObservableCollection to store given IListItems and submit collectively.
    /// </summary>
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        /// <summary>
        /// Helper function to append Usage (external usage)
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="variable">Variable entry.</param>
        /// <param name="saftyApplication">The SafetyApplication.</param>
        /// <param name="desc">A description text.</param>
        private void AppendVariableUsageInfo(IListItem parent, Variable variable, VariableUsage usage, int index, SafetyApplication saftyApplication, string desc, bool external = false)
        {
            // Chooses the entry by the runtime type of usage. The external flag narrows the
            // output: in external mode only an alias device usage adds an entry, while port, group
            // port and unrecognized usages add nothing. Each entry is a single value leaf under
            // parent, named desc plus the one-based index; for example, desc "Usage" with index 0
            // gives the name "Usage 1".
            if (usage is AliasDeviceIoUsage)
            {
                if (!external)
                {
                     // The non-external alias entry uses "_" plus the index as its id, e.g. "_0",
                     // while every other branch of this method prefixes desc, e.g. "Usage_0". Its
                     // value is the fixed text "Alias Device IO" and navigation goes to the
                     // variable.
                     ListItemLeaf entry = new ListItemLeaf(
                          parent,
                          "_" + index.ToString(),
                          desc + " " + (index + 1),
                          true,
                          "Alias Device IO",
                          "Variable connected to Alias Device",
                          NavigateToType.SafetyApplicationVariable,
                          variable);

                     this.Add(entry);
                }
                else
                {
                    // External mode resolves the usage to the concrete alias device IO object so
                    // the entry can show which device the variable is connected to.
                    var usageINSTACE = usage as AliasDeviceIoUsage;

                    // A new resolver is built from mSafetyProjectNode on each call and invoked
                    // through its interface; a null result is handled below.
                    object slotmemberObject = ((IAliasDeviceIoUsageResolver)new AliasDeviceIoUsageResolver(mSafetyProjectNode)).Resolve(usageINSTACE);

                    string description = string.Empty;
                    // Four alias IO types are checked in turn, and each yields
                    // "DeviceName.BaseName"; for example, device "AD1" with base name "In0" gives
                    // "AD1.In0". A null result becomes "not existing anymore", and a resolved
                    // object of any other type leaves description empty, so the leaf still appears
                    // with a blank value.
                    if (slotmemberObject is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.EsiFsoeAliasDeviceIO)
                    {
                        description = (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.EsiFsoeAliasDeviceIO).AliasDevice.Name + "." + (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.EsiFsoeAliasDeviceIO).BaseName;
                    }
                    else if (slotmemberObject is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.CustomSafetyAliasDeviceIO)
                    {
                        description = (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.CustomSafetyAliasDeviceIO).AliasDevice.Name + "." + (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.CustomSafetyAliasDeviceIO).BaseName;
                    }
                    else if (slotmemberObject is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.LegacyKlFsoeAliasDeviceIO)
                    {
                        description = (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.LegacyKlFsoeAliasDeviceIO).AliasDevice.Name + "." + (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.LegacyKlFsoeAliasDeviceIO).BaseName;
                    }
                    else if (slotmemberObject is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDeviceIO)
                    {
                        description = (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDeviceIO).AliasDevice.Name + "." + (slotmemberObject as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDeviceIO).BaseName;
                    }
                    else if (slotmemberObject == null)
                    {
                        description = "not existing anymore";
                    }

                    // Unlike the non-external alias entry, this id carries the desc prefix; for
                    // example, desc "Usage" with index 2 gives id "Usage_2" and name "Usage 3".
                    ListItemLeaf deviceEntry = new ListItemLeaf(
                        parent,
                        desc + "_" + index.ToString(),
                        desc + " " + (index + 1),
                        true,
                        description, 
                        "Variable connected to Alias Device",
                        NavigateToType.SafetyApplicationVariable,
                        variable);

                    this.Add(deviceEntry);
                }
            }
            else if (usage is FbPortUsage)
            {
                if (!external)
                {
                    // FB port usages are listed only in non-external mode; the usage is resolved
                    // to the concrete port so that its full path can be built.
                    FbPortUsage fbPortUsage = usage as FbPortUsage;
                    FunctionBlockPort fBPort = ((IFbPortUsageResolver)new FbPortUsageResolver(mSafetyProjectNode)).Resolve(fbPortUsage);

                    // portPath stays empty when the resolved port is neither an InPort nor an
                    // OutPort, which includes a null result; the value then reads only " (FB
                    // Port)".
                    string portPath = string.Empty;

                    if (fBPort is InPort)
                    {
                        // The path is the application's model name followed by the network name,
                        // the block instance name and the port name, e.g. "App.Net1.Estop1.In1",
                        // which is shown as "App.Net1.Estop1.In1 (FB Port)".
                        string safetyApp = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName((fBPort as InPort).FunctionBlockBase.Network.SafetyApplication);

                        portPath = safetyApp + "." +
                            (fBPort as InPort).FunctionBlockBase.Network.Name + "." +
                            (fBPort as InPort).FunctionBlockBase.InstanceName + "." +
                            (fBPort as InPort).Name;
                    }
                    else if (fBPort is OutPort)
                    {
                        // Out ports build the same four-part path as in ports, read through the
                        // OutPort cast instead.
                        string safetyApp = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName((fBPort as OutPort).FunctionBlockBase.Network.SafetyApplication);

                        portPath = safetyApp + "." +
                            (fBPort as OutPort).FunctionBlockBase.Network.Name + "." +
                            (fBPort as OutPort).FunctionBlockBase.InstanceName + "." +
                            (fBPort as OutPort).Name;
                    }

                    // Navigation targets the resolved port itself rather than the variable, unlike
                    // the alias device entries.
                    ListItemLeaf entry = new ListItemLeaf(
                        parent,
                        desc + "_" + index.ToString(),
                        desc + " " + (index + 1),
                        true,
                        portPath + " (FB Port)",
                        "Variable connected to Function Block port",
                        NavigateToType.FunctionBlockPort,
                        fBPort);

                    this.Add(entry);
                }
            }
            else if (usage is GroupPortUsage)
            {
                if (!external)
                {
                    // Group port usages are listed only in non-external mode. The path is the
                    // owning application's model name and the port name, e.g. "App.GroupIn1 (Group
                    // Port)".
                    GroupPortUsage groupPortUsage = usage as GroupPortUsage;
                    TwinSAFEGroupAliasPort groupPort = ((IGroupPortUsageResolver)new GroupPortUsageResolver(mSafetyProjectNode)).Resolve(groupPortUsage);
                    string portPath = mTargetSystemConfigHSafetyPLC.ApplicationLanguage.GetModelName(groupPort.SafetyApplication) + "." + groupPort.Name;

                    ListItemLeaf entry = new ListItemLeaf(
                        parent,
                        desc + "_" + index.ToString(),
                        desc + " " + (index + 1),
                        true,
                        portPath + " (Group Port)",
                        "Variable connected to group port",
                        NavigateToType.GroupPort,
                        groupPort);

                    this.Add(entry);
                }
            }
            else
            {
                // Usages of any other type still get a placeholder leaf in non-external mode,
                // built with the shorter constructor that takes no navigation target.
                if (!external)
                { 
                    ListItemLeaf entry = new ListItemLeaf(
                        parent,
                        desc + "_" + index.ToString(),
                        desc + " " + (index + 1),
                        true,
                        "Unknown",
                        "Unknown entry");

                    this.Add(entry);
                }
            }
        }
        /// <summary>
        /// Helper function to append TwinSAFEGroup network elements information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        private void AppendTwinSAFEGroupLogicNetworks(
            IListItem parent,
            SafetyApplication safetyApplication)
        {
            // Top branch "_N" for all networks of the application. It is added before its
            // children, which keeps parents ahead of their entries in the collection.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_N",
                "Networks",
                false,
                null,
                "Information of all networks",
                NavigateToType.SafetyApplication,
                safetyApplication);

            this.Add(branch);

            // Each network becomes a branch whose id is "_" plus its Id and whose text is its
            // NetworkName. The same parent-relative ids "_G", "_F" and "_C" repeat under every
            // network branch.
            foreach (Network network in safetyApplication.Networks)
            {
                ListItemLeaf networkBranch = new ListItemLeaf(
                    branch,
                    "_" + network.Id.ToString(),
                    network.NetworkName,
                    false,
                    null,
                    "Information of network",
                    NavigateToType.Network,
                    network);

                this.Add(networkBranch);

                // These three calls fix the child order under each network: General, then Function
                // Blocks, then Comments when the network has any.
                this.AppendTwinSAFEGroupNWGeneral(networkBranch, safetyApplication, network);
                this.AppendTwinSAFEGroupLogicNetwork(networkBranch, safetyApplication, network);
                this.AppendTwinSAFEGroupLogicNetworkComments(networkBranch, safetyApplication, network);
            }
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup network general information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        private void AppendTwinSAFEGroupNWGeneral(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw)
        {
            // The General branch holds two value leaves, "_0" Name and "_1" Comment, and both
            // navigate to the network.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_G",
                "General",
                false,
                null,
                "General information of the network",
                NavigateToType.Network,
                nw);

            this.Add(branch);

            ListItemLeaf leaf;

            leaf = new ListItemLeaf(
                branch,
                "_0",
                "Name",
                true,
                nw.NetworkName,
                "Name of the network",
                NavigateToType.Network,
                nw);

            this.Add(leaf);

            // The comment leaf takes the network's Notes, not its Comments collection, which the
            // comments builder lists separately.
            leaf = new ListItemLeaf(
                branch,
                "_1",
                "Comment",
                true,
                nw.Notes,
                "Comment of the network",
                NavigateToType.Network,
                nw);

            this.Add(leaf);
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup network comments information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        private void AppendTwinSAFEGroupLogicNetworkComments(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw)
        {
            // A null or empty Comments collection adds nothing at all, not even the "_C" header,
            // so networks without comments have only General and Function Blocks below them.
            if (nw.Comments == null || nw.Comments.Count == 0)
            {
                return;
            }

            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_C",
                "Comments",
                false,
                null,
                "Comments of the network",
                NavigateToType.Network,
                nw);

            this.Add(branch);

            // CommentNo only numbers the display names; for example, the third comment is "Comment
            // 3". Ids come from comment.Id instead, so they do not depend on list position.
            int CommentNo = 0;
            foreach (Comment comment in nw.Comments)
            {
                ListItemLeaf commentBranch = new ListItemLeaf(
                    branch,
                    "_" + comment.Id.ToString(),
                    "Comment " + (CommentNo + 1),
                    false,
                    null,
                    "Comment",
                    NavigateToType.Comment,
                    comment);

                // The counter is bumped right after the branch is added, so the next comment gets
                // the next display number.
                this.Add(commentBranch);
                CommentNo = CommentNo + 1;

                // The Text leaf reuses the comment branch's id. It stays distinct because it sits
                // under the comment branch rather than beside it.
                ListItemLeaf commentLeaf = new ListItemLeaf(
                    commentBranch,
                    "_" + comment.Id.ToString(),
                    "Text",
                    true,
                    comment.Text,
                    "Comment",
                    NavigateToType.Comment,
                    comment);

                this.Add(commentLeaf);

                // The "_FBHeader" branch for connected blocks is added only when the comment links
                // at least one function block. A null or empty list leaves the comment with its
                // Text leaf alone.
                if (comment.FunctionBlockBases != null && comment.FunctionBlockBases.Count > 0)
                {
                    ListItemLeaf branchFaultReaction = new ListItemLeaf(
                        commentBranch,
                        "_FBHeader",
                        "Connected Function Blocks",
                        false,
                        null,
                        "Connected Function Blocks",
                        NavigateToType.Comment,
                        comment);

                    this.Add(branchFaultReaction);

                    int funcblockNo = 0;

                    foreach (FunctionBlockBase fb in comment.FunctionBlockBases)
                    {
                        // Each linked block gets id "_FB" plus a zero-based counter and a
                        // one-based name. For example, the second block has id "_FB1", name
                        // "Function Block 2" and value "NetworkName.InstanceName", taken from the
                        // block's own network.
                        ListItemLeaf functionBlockLeaf = new ListItemLeaf(
                                branchFaultReaction,
                                "_FB" + funcblockNo,
                                "Function Block " + (funcblockNo + 1),
                                true,
                                fb.Network.NetworkName + "." + fb.InstanceName,
                                "Connected Function Block",
                                NavigateToType.FunctionBlock,
                                fb);

                        this.Add(functionBlockLeaf);
                        funcblockNo = funcblockNo + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup network safety logic information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        private void AppendTwinSAFEGroupLogicNetwork(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw)
        {
            // The "_F" branch is always added, even when the network contains no function blocks.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_F",
                "Function Blocks",
                false,
                null,
                "Information of Function Blocks",
                NavigateToType.Network,
                nw);

            this.Add(branch);


            // Dispatch is by runtime type: FunctionBlock and UserFunctionBlock go to their own
            // builders. Any other FunctionBlockBase subtype adds no entry under the branch.
            foreach (FunctionBlockBase fb in nw.FunctionBlockBases)
            {
                if (fb is FunctionBlock)
                {
                    AppendTwinSAFEGroupLogicFB(branch, safetyApplication, nw, fb as FunctionBlock);
                }
                else if (fb is UserFunctionBlock)
                {
                    AppendTwinSAFEGroupLogicUserFB(branch, safetyApplication, nw, fb as UserFunctionBlock);
                }
            }
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic User function block information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        private void AppendTwinSAFEGroupLogicUserFB(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb)
        {
            // Each user function block gets a branch keyed by its Id and titled by its instance
            // name. The general details are appended before the specific ones, so they come first
            // under the branch.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_" + fb.Id.ToString(),
                fb.InstanceName,
                false,
                null,
                "User Function Block",
                NavigateToType.FunctionBlock,
                fb);

            this.Add(branch);

            this.AppendTwinSAFEGroupLogicUserFBGeneral(branch, safetyApplication, nw, fb);
            this.AppendTwinSAFEGroupLogicUserFBSpecific(branch, safetyApplication, nw, fb);
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic user function block out port information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicUserFBSpecificOutPort(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb,
            OutPort port)
        {
            // The out port branch is keyed by the port Id. Its children are "_0" for connected
            // state, "_1" and "_2" for the replacement values, an optional "_3" for the assigned
            // variable, and the wired links branch.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_" + port.Id.ToString(),
                port.PortName,
                false,
                null,
                "Outgoing port of the User Function Block",
                NavigateToType.FunctionBlockPort,
                port);

            this.Add(branch);

            ListItemLeaf leaf;

            leaf = new ListItemLeaf(
                branch,
                "_0",
                "Port Connected",
                true,
                port.IsConnected,
                "Port connected",
                NavigateToType.FunctionBlockPort,
                port);

            this.Add(leaf);

            // When PortHandledByMS reports the "ReplacementValue" property as handled, the leaf
            // shows the fixed text "handled by Multi Settings". It is then created with false as
            // its fourth argument, the same flag branches get, instead of true and the port's own
            // value.
            if (this.PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValue"))
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_1",
                    "Replacement Value",
                    false,
                    "handled by Multi Settings",
                    "Replacement value of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }
            else
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_1",
                    "Replacement Value",
                    true,
                    port.ReplacementValue,
                    "Replacement value of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }

            // The same choice is made for the "ReplacementValueGroupNotInRun" property, shown
            // under the label Custom Failsafe Value with id "_2".
            if (this.PortHandledByMS(safetyApplication, nw, fb, port, "ReplacementValueGroupNotInRun"))
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_2",
                    "Custom Failsafe Value",
                    false,
                    "handled by Multi Settings",
                    "Custom Failsafe value of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }
            else
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_2",
                    "Custom Failsafe Value",
                    true,
                    port.ReplacementValueGroupNotInRun,
                    "Custom Failsafe value of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }

            // An empty AssignedVariable skips this leaf, so id "_3" is absent and the next child
            // is the wired links branch.
            if (port.AssignedVariable != string.Empty)
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_3",
                    "Assigned Variable",
                    true,
                    port.AssignedVariable,
                    "Assigned variable of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }

            // The id passed is "_4", and the wired links method prepends another underscore, so
            // the branch id becomes "__4".
            this.AppendTwinSAFEGroupLogicUserFBPortWiredLinksOutPort(branch, safetyApplication, nw, fb, port, "_4");
        }
        
        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic user function block wired links information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        /// <param name="port">The port.</param>
        /// <param name="id">The branch id.</param>
        private void AppendTwinSAFEGroupLogicUserFBPortWiredLinksOutPort(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb,
            OutPort port,
            string id)
        {
            // One counter runs across both loops, so source links are numbered first and target
            // links continue. For example, two sources and one target give "Link 1", "Link 2" and
            // "Link 3", with ids "_0", "_1" and "_2".
            int wiredLinkNo = 0;

            // With no source and no target links the method adds nothing, not even the "Wired
            // Links" header.
            if (port.SourceFunctionBlockPorts.Count > 0 || port.TargetFunctionBlockPorts.Count > 0)
            {
                ListItemLeaf branchWiredLinks = new ListItemLeaf(
                    parent,
                    "_" + id,
                    "Wired Links",
                    false,
                    null,
                    "Wired links of the User Function Block",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(branchWiredLinks);

                foreach (FunctionBlockPort link in port.SourceFunctionBlockPorts)
                {
                    // The value names the linked port as the owning block's InstanceName, a dot
                    // and the PortName. Navigation, however, goes to the port being described, not
                    // to the linked one.
                    string parameter = link.FbBase.InstanceName + "." + link.PortName;

                    ListItemLeaf branchWiredLink = new ListItemLeaf(
                        branchWiredLinks,
                        "_" + wiredLinkNo.ToString(),
                        "Link " + (wiredLinkNo + 1),
                        true,
                        parameter,
                        "Wired link of the User Function Block",
                        NavigateToType.FunctionBlockPort,
                        port);

                    this.Add(branchWiredLink);
                    wiredLinkNo = wiredLinkNo + 1;
                }

                // Target links continue the numbering where the source loop stopped, so their ids
                // never collide with source link ids under the same header.
                foreach (FunctionBlockPort link in port.TargetFunctionBlockPorts)
                {
                    string parameter = link.FbBase.InstanceName + "." + link.PortName;

                    ListItemLeaf branchWiredLink = new ListItemLeaf(
                        branchWiredLinks,
                        "_" + wiredLinkNo.ToString(),
                        "Link " + (wiredLinkNo + 1),
                        true,
                        parameter,
                        "Wired link of the User Function Block",
                        NavigateToType.FunctionBlockPort,
                        port);

                    this.Add(branchWiredLink);
                    wiredLinkNo = wiredLinkNo + 1;
                }
            }
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic user function block specific in port information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicUserFBSpecificInPort(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb,
            InPort port)
        {
            // The in port branch holds "_0" for connected state, an optional "_1" for the assigned
            // variable, "_2" for the data type, "_3" for the port notes, and the wired links
            // branch. In ports have no replacement value leaves and no Multi Settings check.
            ListItemLeaf branch = new ListItemLeaf(
                parent,
                "_" + port.Id.ToString(),
                port.PortName,
                false,
                null,
                "Incoming port of the User Function Block",
                NavigateToType.FunctionBlockPort,
                port);

            this.Add(branch);

            ListItemLeaf leaf;

            leaf = new ListItemLeaf(
                branch,
                "_0",
                "Port Connected",
                true,
                port.IsConnected,
                "Port connected",
                NavigateToType.FunctionBlockPort,
                port);

            this.Add(leaf);

            // As with out ports, an empty AssignedVariable leaves a gap at "_1".
            if (port.AssignedVariable != string.Empty)
            {
                leaf = new ListItemLeaf(
                    branch,
                    "_1",
                    "Assigned Variable",
                    true,
                    port.AssignedVariable,
                    "Assigned variable of the port",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(leaf);
            }

            // The port data type is passed through sTypeConverter to get its string form before it
            // is stored as the leaf value.
            leaf = new ListItemLeaf(
                   branch,
                   "_2",
                   "Data Type",
                   true,
                   this.sTypeConverter.ConvertTo(port.PortDataType, typeof(string)),
                   "Data Type of the port",
                   NavigateToType.FunctionBlockPort,
                   port);

            this.Add(leaf);

            leaf = new ListItemLeaf(
                 branch,
                 "_3",
                 "Comment",
                 true,
                 port.Notes,
                 "Comment of the port",
                 NavigateToType.FunctionBlockPort,
                 port);

            this.Add(leaf);

            // As for out ports, "_4" becomes "__4" once the wired links method adds its prefix.
            this.AppendTwinSAFEGroupLogicUserFBPortWiredLinksInPort(branch, safetyApplication, nw, fb, port, "_4");
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic user function block wired links information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        /// <param name="port">The function block port.</param>
        /// <param name="id">The branch id.</param>
        private void AppendTwinSAFEGroupLogicUserFBPortWiredLinksInPort(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb,
            InPort port,
            string id)
        {
            // Same numbering as the out port version: one counter across source links and then
            // target links, with zero-based ids and one-based names.
            int wiredLinkNo = 0;

            if (port.SourceFunctionBlockPorts.Count > 0 || port.TargetFunctionBlockPorts.Count > 0)
            {
                ListItemLeaf branchWiredLinks = new ListItemLeaf(
                    parent,
                    "_" + id,
                    "Wired Links",
                    false,
                    null,
                    "Wired links of the User Function Block",
                    NavigateToType.FunctionBlockPort,
                    port);

                this.Add(branchWiredLinks);

                foreach (FunctionBlockPort link in port.SourceFunctionBlockPorts)
                {
                    // The value is the linked block's instance name and the linked port's name,
                    // e.g. "Estop1.Out1".
                    string parameter = link.FbBase.InstanceName + "." + link.PortName;

                    ListItemLeaf branchWiredLink = new ListItemLeaf(
                        branchWiredLinks,
                        "_" + wiredLinkNo.ToString(),
                        "Link " + (wiredLinkNo + 1),
                        true,
                        parameter,
                        "Wired link of the User Function Block",
                        NavigateToType.FunctionBlockPort,
                        port);

                    this.Add(branchWiredLink);
                    wiredLinkNo = wiredLinkNo + 1;
                }

                foreach (FunctionBlockPort link in port.TargetFunctionBlockPorts)
                {
                    string parameter = link.FbBase.InstanceName + "." + link.PortName;

                    ListItemLeaf branchWiredLink = new ListItemLeaf(
                        branchWiredLinks,
                        "_" + wiredLinkNo.ToString(),
                        "Link " + (wiredLinkNo + 1),
                        true,
                        parameter,
                        "Wired link of the User Function Block",
                        NavigateToType.FunctionBlockPort,
                        port);

                    this.Add(branchWiredLink);
                    wiredLinkNo = wiredLinkNo + 1;
                }
            }
        }

        /// <summary>
        /// Helper function to append TwinSAFEGroup Logic user function block specific param port information. 
        /// </summary>
        /// <param name="parent">Parent item.</param>
        /// <param name="safetyApplication">The safety application.</param>
        /// <param name="nw">The network.</param>
        /// <param name="fb">The user function block.</param>
        /// <param name="port">The port.</param>
        private void AppendTwinSAFEGroupLogicUserFBSpecificParamPort(
            IListItem parent,
            SafetyApplication safetyApplication,
            Network nw,
            UserFunctionBlock fb,
            ParameterPort port)
        {
            // Parameter ports are checked with string.Empty in place of the property name that the
            // out port checks pass. Each parameter port becomes one entry without children,
            // navigating to the block rather than to the port.
            if (this.PortHandledByMS(safetyApplication, nw, fb, port, string.Empty))
            {
                ListItemLeaf branch = new ListItemLeaf(
                    parent,
                    "_" + port.Id.ToString(),
                    port.PortName,
                    false,
                    "handled by Multi Settings",
                    "Parameter Port of the User Function Block",
                    NavigateToType.FunctionBlock,
                    fb);

                this.Add(branch);
            }
            else
            {
                // When the port is not handled by Multi Settings, the entry shows the port's
                // Timing value with true as the fourth argument.
                ListItemLeaf branch = new ListItemLeaf(
                    parent,
                    "_" + port.Id.ToString(),
                    port.PortName,
                    true,
                    port.Timing,
                    "Parameter Port of the User Function Block",
                    NavigateToType.FunctionBlock,
                    fb);

                this.Add(branch);
            }
        }
    }
}
