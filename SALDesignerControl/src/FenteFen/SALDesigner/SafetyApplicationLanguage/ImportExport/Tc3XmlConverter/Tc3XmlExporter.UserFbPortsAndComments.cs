/*
 * Converts designer model objects into the export object tree: user function block instances with
 * their parameter, input and output ports, ports of standard function blocks (single output,
 * single input, or a paired input), and application comments for groups and user FBs. Every port
 * it builds gets an Id made of the owning block's Id, a letter (p, i or o) and a 1-based position,
 * and is recorded in mExportInfos so later export steps can find the export port from its source
 * port. The definition Id lookups in mExportInfos must already hold entries for every referenced
 * user FB before InitializeFb runs. Comment collection resolves blocks and networks by name in the
 * export application, so those must already exist there.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        #region Intitialization functions

        /// <summary>
        /// Fills one exported user FB instance from its designer counterpart. It copies the
        /// execution order range and instance name, then resolves the definition Id: library blocks
        /// look it up by library guid and then schematic guid, and local blocks by schematic guid
        /// alone. Each port list (parameter, input, output) is built only when the source has at
        /// least one port, so an instance without ports leaves that collection unset.
        /// </summary>
        private void InitializeFb(UserFunctionBlock userFunctionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock ufb)
        {
            userFunctionBlock.MinOrderId = (uint)ufb.OrderOfExecutionRange.Item1;
            userFunctionBlock.MaxOrderId = (uint)ufb.OrderOfExecutionRange.Item2;
            userFunctionBlock.Name = ufb.InstanceName;
            if (ufb.IsFromLibrary)
            {
                // Library instances also carry the library Id, the schematic guid and the
                // definition CRC, so the export records which library definition they came from.
                userFunctionBlock.UserFbDefId = mExportInfos.UsedUserFbIdsinLibs[ufb.LibraryGuid][ufb.SchematicGuid];
                userFunctionBlock.UserFbLibId = mExportInfos.UsedUserFbLibIds[ufb.LibraryGuid];
                userFunctionBlock.UserFbDefIdFromLib = ufb.SchematicGuid;
                userFunctionBlock.UserFbDefCrcFromLib = ufb.UfbDefCrc;
            }
            else
            {
                userFunctionBlock.UserFbDefId = mExportInfos.UsedUserFbIds[ufb.SchematicGuid];
            }
            // Null or empty notes leave Comment unset rather than writing an empty comment.
            if (!String.IsNullOrEmpty(ufb.Notes))
            {
                userFunctionBlock.Comment = ufb.Notes;
            }

            if (ufb.ParameterPorts.Any())
            {
                var userFbParameterPorts = new UserFbParameterPorts(userFunctionBlock);
                // The counter follows enumeration order, not PortNum, so a block with Id "fb3"
                // gets "fb3_p1", "fb3_p2" and so on, while the port's own number goes separately
                // into Index.
                int cnt = 1;
                foreach (MetaParameterPort parameterPort in ufb.ParameterPorts)
                {
                    var userFbParameterPort = new UserFbParameterPort(userFbParameterPorts);
                    userFbParameterPort.Id = string.Format("{0}_p{1}", userFunctionBlock.Id, cnt);
                    userFbParameterPort.Name = parameterPort.Name;
                    userFbParameterPort.PortName = parameterPort.PortName;
                    // The parameter's value is taken from the source port's Timing property.
                    userFbParameterPort.Value = parameterPort.Timing;
                    userFbParameterPort.Override = parameterPort.UseInUserFb;
                    userFbParameterPort.ParentName = parameterPort.UserFbPortName;
                    if (ufb.IsFromLibrary)
                    {
                        // Only library instances record the schematic block and port Ids that the
                        // parameter maps to inside the library definition.
                        userFbParameterPort.UserFbDefFbIdFromLib = parameterPort.SchematicFunctionblockId;
                        userFbParameterPort.UserFbDefPpIdFromLib = parameterPort.SchematicPortId;
                    }
                    if (!String.IsNullOrEmpty(parameterPort.Notes))
                    {
                        userFbParameterPort.Comment = parameterPort.Notes;
                    }
                    userFbParameterPort.Index = parameterPort.PortNum;
                    userFbParameterPorts.Add(userFbParameterPort);
                    // Registered in the parameter-port map, which is kept apart from
                    // FbPortToExport used for input and output ports.
                    mExportInfos.FbParamPortToExport.Add(parameterPort, userFbParameterPort);

                    ++cnt;
                }
                userFunctionBlock.ParameterPorts = userFbParameterPorts;
            }

            if (ufb.InPorts.Any())
            {
                var userFbInports = new UserFbInports(userFunctionBlock);
                int cnt = 1;
                foreach (MetaInPort inPort in ufb.InPorts)
                {
                    var userFbInPort = new UserFbInPort(userFbInports);
                    userFbInPort.Id = string.Format("{0}_i{1}", userFunctionBlock.Id, cnt);
                    userFbInPort.PortName = inPort.PortName;
                    // An alias is set only when the port has exactly one usage with a display name
                    // that is not blank; no usages, several usages or a whitespace-only name leave
                    // Alias unset.
                    if (inPort.FbPortUsages != null && inPort.FbPortUsages.Count == 1)
                    {
                        FbPortUsage fbPortUsage = inPort.FbPortUsages.First();
                        if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                        {
                            userFbInPort.Alias = fbPortUsage.DisplayName;
                        }
                    }

                    // Sets Type from the port's data type; data types other than the five handled
                    // leave Type unchanged.
                    InitializeFbPortType(userFbInPort, inPort);
                    userFbInPort.MaxDeviation = inPort.MaxDeviation;
                    if (ufb.IsFromLibrary)
                    {
                        userFbInPort.UserFbDefVarIdFromLib = inPort.SchematicVarId;
                    }
                    if (!String.IsNullOrEmpty(inPort.Notes))
                    {
                        userFbInPort.Comment = inPort.Notes;
                    }
                    userFbInports.Add(userFbInPort);
                    mExportInfos.FbPortToExport.Add(inPort, userFbInPort);

                    ++cnt;
                }

                // Input port Ids use "_i" with their own counter, so the first input of block
                // "fb3" is "fb3_i1" even when parameter ports exist.
                userFunctionBlock.Inports = userFbInports;
            }

            if (ufb.OutPorts.Any())
            {
                var userFbOutports = new UserFbOutports(userFunctionBlock);
                int cnt = 1;
                foreach (MetaOutPort outPort in ufb.OutPorts)
                {
                    var userFbInPort = new UserFbOutPort(userFbOutports);
                    userFbInPort.Id = string.Format("{0}_o{1}", userFunctionBlock.Id, cnt);
                    userFbInPort.PortName = outPort.PortName;
                    if (outPort.FbPortUsages != null && outPort.FbPortUsages.Count == 1)
                    {
                        FbPortUsage fbPortUsage = outPort.FbPortUsages.First();
                        if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                        {
                            userFbInPort.Alias = fbPortUsage.DisplayName;
                        }
                    }
                    // Unlike standard block outputs, user FB outputs copy both substitute values
                    // without checking the group's settings.
                    userFbInPort.ObjectIndex = outPort.ObjectIndex;
                    InitializeFbPortType(userFbInPort, outPort);
                    userFbInPort.SubstituteValue = outPort.ReplacementValue;
                    userFbInPort.SubstituteValueGroupNotInRun = outPort.ReplacementValueGroupNotInRun;
                    if (ufb.IsFromLibrary)
                    {
                        userFbInPort.UserFbDefVarIdFromLib = outPort.SchematicVarId;
                    }
                    if (!String.IsNullOrEmpty(outPort.Notes))
                    {
                        userFbInPort.Comment = outPort.Notes;
                    }
                    userFbOutports.Add(userFbInPort);
                    mExportInfos.FbPortToExport.Add(outPort, userFbInPort);

                    ++cnt;
                }

                userFunctionBlock.Outports = userFbOutports;
            }
        }

        /// <summary>
        /// Maps the designer data type to the export type: BOOL becomes BIT and the four integer
        /// types map one to one. There is no default branch, so any other data type leaves
        /// fbPort.Type as it was.
        /// </summary>
        private void InitializeFbPortType(FBPort fbPort, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort salFbPort)
        {
            switch ((TwinSAFEFBPortDataType)salFbPort.PortDataType)
            {
                case TwinSAFEFBPortDataType.BOOL:
                    fbPort.Type = TypeEnum.BIT;
                    return;
                case TwinSAFEFBPortDataType.INT:
                    fbPort.Type = TypeEnum.INT;
                    return;
                case TwinSAFEFBPortDataType.UINT:
                    fbPort.Type = TypeEnum.UINT;
                    return;
                case TwinSAFEFBPortDataType.DINT:
                    fbPort.Type = TypeEnum.DINT;
                    return;
                case TwinSAFEFBPortDataType.UDINT:
                    fbPort.Type = TypeEnum.UDINT;
                    return;
            }
        }

        /// <summary>
        /// Fills one exported output port of a standard block from the source port with the given
        /// name. The name must match an existing output port; the Id uses its list position plus
        /// one, so the third output of block "fb7" becomes "fb7_o3".
        /// </summary>
        private void InitializeFbPort(FunctionBlock functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb, string salPortName, OutPort outPortExport)
        {
            FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort salPort = fb.OutPorts.FirstOrDefault(p => p.PortName == salPortName);
            int cnt = fb.OutPorts.FindIndex(p => p.PortName == salPortName) + 1;
            outPortExport.Id = string.Format("{0}_o{1}", functionBlock.Id, cnt);
            outPortExport.PortName = salPort.PortName;
            if (salPort.FbPortUsages != null && salPort.FbPortUsages.Count == 1)
            {
                FbPortUsage fbPortUsage = salPort.FbPortUsages.First();
                if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                {
                    outPortExport.Alias = fbPortUsage.DisplayName;
                }
            }
            InitializeFbPortType(outPortExport, salPort);

            // When the block belongs to a TwinSAFE group, the group's application settings decide
            // which substitute values are written; outside a group both are copied unchanged.
            if (functionBlock.Network.Application.TwinSafeGroup != null)
            {
                var appl = fb.Network.SafetyApplication;

                // The following settings should only be exported in case of export an EK1960 to sendif for P1/P2 category 4 E-Stop.
                // All other devices should ignore the replace values
                if (appl.PassificationAllowed || appl.PermamentDeactivationAllowed || appl.TemporaryDeactivationAllowed)
                {
                    outPortExport.SubstituteValue = salPort.ReplacementValue;
                }
                // The group-not-in-run substitute value is exported only when the application asks
                // for custom analog replacement values and the port carries an analog type.
                if (appl.AnalogFBOutputReplacementValues == TsGroupAnalogFbOutputReplaceValues.Custom
                   && ((TwinSAFEFBPortDataType)salPort.PortDataType).IsAnalogValue())
                {
                    outPortExport.SubstituteValueGroupNotInRun = salPort.ReplacementValueGroupNotInRun;
                }
            }
            else
            {
                outPortExport.SubstituteValue = salPort.ReplacementValue;
                outPortExport.SubstituteValueGroupNotInRun = salPort.ReplacementValueGroupNotInRun;
            }

            if (!String.IsNullOrEmpty(salPort.Notes))
            {
                outPortExport.Comment = salPort.Notes;
            }

            // Registers the source-to-export pair so the exported port can be found again from the
            // designer port.
            mExportInfos.FbPortToExport.Add(salPort, outPortExport);
        }

        /// <summary>
        /// Fills one exported input port of a standard block from the source port with the given
        /// name; the name must match an existing input port, and the Id is "_i" plus its position
        /// plus one.
        /// </summary>
        private void InitializeFbPort(FunctionBlock functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb, string salPortName, InPort inPortExport)
        {
            FenteFen.SALDesigner.SafetyApplicationLanguage.InPort salPort = fb.InPorts.FirstOrDefault(p => p.PortName == salPortName);
            int cnt = fb.InPorts.FindIndex(p => p.PortName == salPortName) + 1;
            inPortExport.Id = string.Format("{0}_i{1}", functionBlock.Id, cnt);
            inPortExport.PortName = salPort.PortName;
            if (salPort.FbPortUsages != null && salPort.FbPortUsages.Count == 1)
            {
                FbPortUsage fbPortUsage = salPort.FbPortUsages.First();
                if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                {
                    inPortExport.Alias = fbPortUsage.DisplayName;
                }
            }
            InitializeFbPortType(inPortExport, salPort);

            // Single-channel settings count as active only when ChannelInterface is exactly
            // "Activated"; every other settings type counts as active.
            bool active = false; // Default: Configuration in TC 3 GUI
            if ((salPort.InPortSettings is BreakContactOnlySingleChannelInPortSettings) ||
                (salPort.InPortSettings is SingleChannelInPortSettings))
            {
                if (salPort.ChannelInterface == "Activated")
                {
                    active = true;
                }
            }
            else
            {
                // TwoChannelInPortSettings & EK1960 settings
                active = true;
            }
            // The port must also be switched on in the designer. For example, single-channel
            // settings with ChannelInterface "Activated" but IsActivated false give Active false
            // and therefore Negated false.
            inPortExport.Active = (active && salPort.IsActivated);
            // Negated is set only for an active port whose first deactivation setting equals the
            // make-contact identifier from the resources.
            inPortExport.Negated = (inPortExport.Active &&
                          Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier == salPort.Deactivate1);

            if (functionBlock.Network.Application.TwinSafeGroup != null)
            {
                // Not visible in GUI (only for mon,2hz, estop)
                var appl = fb.Network.SafetyApplication;
                // Inside a group, MaxDeviation is written only for analog ports when the
                // application verifies analog inputs at start; outside a group it is always
                // copied.
                if (appl.VerifyAnalogFBInputsIfStart && ((TwinSAFEFBPortDataType)salPort.PortDataType).IsAnalogValue())
                {
                    inPortExport.MaxDeviation = salPort.MaxDeviation;
                }
            }
            else
            {
                inPortExport.MaxDeviation = salPort.MaxDeviation;
            }

            // Reset time is exported for every E-Stop and monitoring block port, and for muting
            // block ports other than the one named "Enable".
            if (fb.GetDomainClass().Id == FBEstopBase.DomainClassId ||
                fb.GetDomainClass().Id == FBMonBase.DomainClassId ||
                (fb.GetDomainClass().Id == FBMutingBase.DomainClassId && inPortExport.PortName != "Enable")
                )
            {
                inPortExport.ResetTime = salPort.ResetTime;
            }

            // Null or empty notes leave Comment unset.
            if (!String.IsNullOrEmpty(salPort.Notes))
            {
                inPortExport.Comment = salPort.Notes;
            }

            mExportInfos.FbPortToExport.Add(salPort, inPortExport);
        }

        /// <summary>
        /// Fills a pair of exported input ports that the designer configures through the first
        /// port. Both ports are typed BIT whatever their data type, and both Active flags and both
        /// Negated flags are read from the first port's settings. Each Id still uses its own port's
        /// position, so the pair may number, for example, "_i1" and "_i2".
        /// </summary>
        private void InitializeFbPort(FunctionBlock functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb, string salPort1Name, InPort inPort1Export, string salPort2Name, InPort inPort2Export)
        {
            FenteFen.SALDesigner.SafetyApplicationLanguage.InPort salPort1 = fb.InPorts.FirstOrDefault(p => p.PortName == salPort1Name);
            FenteFen.SALDesigner.SafetyApplicationLanguage.InPort salPort2 = fb.InPorts.FirstOrDefault(p => p.PortName == salPort2Name);

            int cnt1 = fb.InPorts.FindIndex(p => p.PortName == salPort1Name) + 1;
            inPort1Export.Id = string.Format("{0}_i{1}", functionBlock.Id, cnt1);
            inPort1Export.PortName = salPort1.PortName;
            if (salPort1.FbPortUsages != null && salPort1.FbPortUsages.Count == 1)
            {
                FbPortUsage fbPortUsage = salPort1.FbPortUsages.First();
                if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                {
                    inPort1Export.Alias = fbPortUsage.DisplayName;
                }
            }
            inPort1Export.Type = TypeEnum.BIT;

            int cnt2 = fb.InPorts.FindIndex(p => p.PortName == salPort2Name) + 1;
            inPort2Export.Id = string.Format("{0}_i{1}", functionBlock.Id, cnt2);
            inPort2Export.PortName = salPort2.PortName;
            if (salPort2.FbPortUsages != null && salPort2.FbPortUsages.Count == 1)
            {
                FbPortUsage fbPortUsage = salPort2.FbPortUsages.First();
                if (!String.IsNullOrWhiteSpace(fbPortUsage?.DisplayName))
                {
                    inPort2Export.Alias = fbPortUsage.DisplayName;
                }
            }
            inPort2Export.Type = TypeEnum.BIT;

            // Port 1 is active for single-channel-1, both-single-channels or two-channel
            // operation, so single-channel-2 activates only port 2 and two-channel activates both.
            inPort1Export.Active = (salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Activated ||
                                 salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Both_Activated ||
                                 salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel);
            inPort1Export.Negated = (inPort1Export.Active &&
                          salPort1.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier);

            // Port 2's active state comes from port 1's ChannelInterface as well, matching
            // single-channel-2, both-single-channels or two-channel.
            inPort2Export.Active = (salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel2_Activated ||
                                 salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Both_Activated ||
                                 salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel);
            // Port 2's negation is read from port 1's second deactivation setting, not from port
            // 2.
            inPort2Export.Negated = (inPort2Export.Active &&
                          salPort1.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier);

            int timing = 0;
            // The discrepancy time is parsed as an invariant-culture integer only in two-channel
            // mode. "500" gives 500, and text that does not parse throws FormatException. In any
            // other mode the stored text is ignored and DiscTime is 0.
            if (salPort1.ChannelInterface == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel &&
                !int.TryParse(salPort1.DiscrepancyTime, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out timing))
            {
                throw new FormatException();
            }
            inPort1Export.DiscTime = timing;
            //Port2 not visibe in GUI therefore no export

            if (!String.IsNullOrEmpty(salPort1.Notes))
            {
                inPort1Export.Comment = salPort1.Notes;
            }
            if (!String.IsNullOrEmpty(salPort2.Notes))
            {
                inPort2Export.Comment = salPort2.Notes;
            }

            // Both ports of the pair are registered individually, so each can be looked up from
            // its own source port.
            mExportInfos.FbPortToExport.Add(salPort1, inPort1Export);
            mExportInfos.FbPortToExport.Add(salPort2, inPort2Export);
        }

        /// <summary>
        /// Builds the group's comment list only when the source application has at least one
        /// comment; otherwise group.Comments stays unset. The group Id is passed as the fallback
        /// target for comments not linked to any block or network.
        /// </summary>
        private void InitializeGroupApplicationComments(TwinSafeGroup group, SafetyApplication appl)
        {
            if (appl.Comments.Count() > 0)
            {
                var comments = new Comments(group);
                CollectApplicationComments(ref comments, appl, group.Application, group.Id);
                group.Comments = comments;
            }
        }

        /// <summary>
        /// Same as the group case, but the comments are attached to a user FB and fall back to its
        /// Id.
        /// </summary>
        private void InitializeUserFbApplicationComments(UserFB userFb, SafetyApplication appl)
        {
            if (appl.Comments.Count() > 0)
            {
                var comments = new Comments(userFb);
                CollectApplicationComments(ref comments, appl, userFb.Application, userFb.Id);
                userFb.Comments = comments;
            }
        }

        /// <summary>
        /// Converts every source comment into an export comment with its assigned components. Each
        /// comment is assigned to one of three targets: its linked blocks, its single linked
        /// network, or the Id passed as applId.
        /// </summary>
        private void CollectApplicationComments(ref Comments comments, SafetyApplication appl, Application application, string applId)
        {
            foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.Comment cmt in appl.Comments)
            {
                Comment comment = new Comment(comments);
                comment.Text = cmt.Text;
                // This branch runs when the comment links at least one block or exactly one
                // network. A comment with no blocks and two networks falls to the else branch and
                // is assigned to applId.
                if (cmt.FunctionBlockBases.Count() > 0 || cmt.Networks.Count == 1)
                {
                    var assignedComponents = new AssignedComponents(comment);
                    foreach (var linkCommentToFb in cmt.FunctionBlockBases)
                    {
                        var assignedComponent = new AssignedComponent(assignedComponents);
                        // Each linked block is found first by network name and then by instance
                        // name in the export application; First throws InvalidOperationException
                        // if either name has no match.
                        var exportFb = application.First(nw => nw.Name == linkCommentToFb.Network.NetworkName)
                            .First(fb => linkCommentToFb.InstanceName == fb.Name);
                        assignedComponent.Id = exportFb.Id;
                        assignedComponents.Add(assignedComponent);
                    }
                    // Networks can only be assigned to comments when no function blocks are assigned. 
                    if (cmt.FunctionBlockBases.Count() == 0)
                    {
                        // Reached only with no linked blocks, so the branch condition guarantees
                        // exactly one network here; that network's export Id becomes the single
                        // assigned component.
                        var linkCommentToNetwork = cmt.Networks[0];
                        var assignedComponent = new AssignedComponent(assignedComponents);
                        var exportFb = application.First(nw => nw.Name == linkCommentToNetwork.NetworkName);
                        assignedComponent.Id = exportFb.Id;
                        assignedComponents.Add(assignedComponent);
                    }
                    comment.AssignedComponents = assignedComponents;
                }
                else
                {
                    // A comment with no usable block or network link is assigned to the owning
                    // group or user FB through applId.
                    var assignedComponents = new AssignedComponents(comment);
                    var assignedComponent = new AssignedComponent(assignedComponents);
                    assignedComponent.Id = applId;
                    assignedComponents.Add(assignedComponent);
                    comment.AssignedComponents = assignedComponents;
                }
                comments.Add(comment);
            }
        }
        #endregion
    }
}
