/*
 * Turns mappings read from a TwinCAT project into connections in the safety-language model, using
 * a set of overloads of InitializeMapping, one for each combination of source and target type.
 * Each overload checks its arguments, then looks up import-info records in mImportInfos that pair
 * each deserialized element with the model object created for it. Problems go into a
 * ConversionMessages collection, and the method returns early whenever that collection reports
 * Failed. Depending on the mapping and on where the two ends sit, a mapping becomes a global
 * variable usage, a local or default variable usage, a wired link, a reference link or a pair of
 * global reference links. Mappings onto input ports switch InPortActivationRule off while the
 * store is changed and switch it back on before the method returns.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using AliasDeviceHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Methods

        #region Map Functions

        #region Map Input Functions

        /// <summary>
        /// Connects a function-block output port to an input port. The link kind is tried in a
        /// fixed order: a named global variable, then a named local variable, then a direct wired
        /// link when both ports share a network, then a reference link when they share a group or
        /// user FB instance, and otherwise a global reference link in each direction. The messages
        /// collected along the way are returned, and callers read Failed to tell whether the
        /// mapping was applied.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, OutPort source, InPort target)
        {
            ConversionMessages messages = new ConversionMessages();

            // Both null checks run before the first return, so a call with two null arguments
            // reports both of them at once.
            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }
            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            // None of these lookups stops at its own failure. Each missing record adds its own
            // message, and the single Failed check further down ends the method, so one call can
            // report every absent record together.
            OutPortImportInfo srcOutPortInfo = mImportInfos.GetImportInfo(source);
            if (srcOutPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(OutPortImportInfo), source.PortName);
            }
            InPortImportInfo targetInPortInfo = mImportInfos.GetImportInfo(target);
            if (targetInPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(InPortImportInfo), target.PortName);
            }
            FunctionBlockImportInfo targetFBInfo = mImportInfos.GetFunctionBlockImportInfo(target);
            if (targetFBInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), "target");
            }
            FunctionBlockImportInfo srcFBInfo = mImportInfos.GetFunctionBlockImportInfo(source);
            if (srcFBInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), "source");
            }
            NetworkImportInfo targetNetworkInfo = mImportInfos.GetNetworkImportInfo(target);
            if (targetNetworkInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(NetworkImportInfo), "target");
            }
            NetworkImportInfo srcNetworkInfo = mImportInfos.GetNetworkImportInfo(source);
            if (srcNetworkInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(NetworkImportInfo), "source");
            }
            // A port sits either in a group or in a user FB instance. The user FB record is looked
            // up only when there is no group record, and both failures are reported when neither
            // record exists. For example, a target inside a user FB gives targetGroupInfo null and
            // targetUserFbInfo set, and that sends the later same-container tests to the user FB
            // case.
            GroupImportInfo targetGroupInfo = mImportInfos.GetGroupImportInfo(target);
            UserFbImportInfo targetUserFbInfo = null;
            if (targetGroupInfo == null)
            {
                targetUserFbInfo = mImportInfos.GetUserFbImportInfo(target);
                if (targetUserFbInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(UserFbImportInfo), "target");
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupImportInfo), "target");
                }
            }
            GroupImportInfo srcGroupInfo = mImportInfos.GetGroupImportInfo(source);
            UserFbImportInfo srcUserFbInfo = null;
            if (srcGroupInfo == null)
            {
                srcUserFbInfo = mImportInfos.GetUserFbImportInfo(source);
                if (srcUserFbInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(UserFbImportInfo), "source");
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupImportInfo), "source");
                }
            }
            // Past this check the port, function block and network records of both sides are
            // present, and each side has at least one of its group or user FB records set.
            if (messages.Failed)
            {
                return messages;
            }

            //Disable InPortActivationRule, because its handling could change too much things introducing
            //nasty side effects while importing data from TwinCAT-project.
            srcOutPortInfo.ImportedObject.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
            // The rule is switched off on the store of each port. From here on, every return path
            // switches it back on for both stores before leaving, so a rejected mapping does not
            // leave the rule switched off.
            targetInPortInfo.ImportedObject.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

            #region Connection to Global Variable
            // A named global variable takes priority over every other link kind. Both ports become
            // usages of the project-wide variable, and each port also stores the variable's id and
            // name as a reference.
            if (mapping.GlobalVarNameSpecified)
            {
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable globalVar =
                    mImportInfos.GetGlobalVariable(mapping.GlobalVarName);
                globalVar.AddUsage(srcOutPortInfo.ImportedObject);
                srcOutPortInfo.ImportedObject.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);
                globalVar.AddUsage(targetInPortInfo.ImportedObject);
                targetInPortInfo.ImportedObject.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);
            }
            #endregion Connection to Global Variable

            #region Use LocalVariable if the port is in a group
            else if (mapping.LocalVarNameSpecified)
            {
                #region The FB is in a GroupInstance
                // A local variable is only used when both ports come from the same deserialized
                // group element. It is then fetched or created by name in that group.
                if (targetGroupInfo != null)
                {
                    if (targetGroupInfo.DeserializedElement == srcGroupInfo.DeserializedElement)
                    {
                        // Mappings that name the same local variable pass the same name and group
                        // to GetOrCreate. A null result is reported as a missing variable.
                        Variable localVar = Variable.GetOrCreate(mapping.LocalVarName, targetGroupInfo.ImportedObject);
                        if (localVar != null)
                        {
                            localVar.AddUsage(srcOutPortInfo.ImportedObject);
                            localVar.AddUsage(targetInPortInfo.ImportedObject);
                        }
                        else
                        {
                            // The method stops here only when the message marks the result as
                            // failed. Otherwise it goes on to the rule re-enable at the end
                            // without adding any usage.
                            string groupName = targetGroupInfo.Name;
                            ImportMessages.MissingVariable(messages, mapping.LocalVarName, groupName, source, target);
                            if (messages.Failed)
                            {
                                srcOutPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                                targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                                return messages;
                            }
                        }
                    }
                }
                #endregion The FB is in a GroupInstance

                #region The FB is in a UserFbInstance
                else if (targetUserFbInfo != null)
                {
                    // This mirrors the group case for user FB instances, but here the variable is
                    // changed inside an explicit transaction, and Commit makes the change take
                    // effect.
                    if (targetUserFbInfo.DeserializedElement == srcUserFbInfo.DeserializedElement)
                    {
                        Variable localVar = Variable.GetOrCreate(mapping.LocalVarName, targetUserFbInfo.ImportedObject);
                        if (localVar != null)
                        {
                            using (Microsoft.VisualStudio.Modeling.Transaction transaction = targetUserFbInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                            {
                                // The |= can only set IsLocal. A mapping without Local, or with
                                // Local false, leaves the variable as it was, so one mapping
                                // marked local is enough to keep the shared variable local.
                                localVar.IsLocal |= (mapping.LocalSpecified && mapping.Local.Value);
                                localVar.AddUsage(srcOutPortInfo.ImportedObject);
                                localVar.AddUsage(targetInPortInfo.ImportedObject);
                                transaction.Commit();
                            }
                        }
                        else
                        {
                            string groupName = targetUserFbInfo.Name;
                            ImportMessages.MissingVariable(messages, mapping.LocalVarName, groupName, source, target);
                            if (messages.Failed)
                            {
                                srcOutPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                                targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                                return messages;
                            }
                        }
                    }
                }
                #endregion The FB is in a UserFbInstance

                #region Source and target are not in the same group
                else
                {
                    ImportMessages.MappingHasLocalVarNameSpecifiedButSourceGroupAndTargetGroupDiffers(messages,
                        mapping.SourceId, mapping.TargetId, mapping.LocalVarName);
                    if (messages.Failed)
                    {
                        srcOutPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                        targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                        return messages;
                    }
                }
                #endregion Source and target are not in the same group
            }
            #endregion Use LocalVariable if the port is in a group

            #region Connection without Variable
            else if (targetNetworkInfo.DeserializedElement == srcNetworkInfo.DeserializedElement)
            {
                // Ports in the same deserialized network are joined by a WiredLink model element.
                // The two role assignments put the input port at the link's target end and the
                // output port at its source end.
                Store store = srcOutPortInfo.ImportedObject.Store;
                using (Transaction transaction = store.TransactionManager.BeginTransaction())
                {
                    RoleAssignment[] roleAssignments = new RoleAssignment[]
                    {
                        new RoleAssignment(WiredLink.TargetFunctionBlockPortDomainRoleId, targetInPortInfo.ImportedObject),
                        new RoleAssignment(WiredLink.SourceFunctionBlockPortDomainRoleId, srcOutPortInfo.ImportedObject)
                    };
                    #region Workaround for Defect 11929
                    // The channel interface of the target's master port is read before the link is
                    // created, and the port itself is used when GetMaster returns null. That way
                    // the value can be written back afterwards.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort master =
                        targetInPortInfo.ImportedObject.GetMaster() ?? targetInPortInfo.ImportedObject;
                    string masterChannelInterface = master.ChannelInterface;
                    #endregion Workaround for Defect 11929
                    new WiredLink(store, roleAssignments);
                    // The saved channel interface is written back only for a target that the
                    // imported data explicitly marks inactive. When Active is unspecified or true,
                    // the port keeps whatever the link creation left in place.
                    if (targetInPortInfo.DeserializedElement.ActiveSpecified && !targetInPortInfo.DeserializedElement.Active)
                    {
                        #region Workaround for Defect 11929
                        master.ChannelInterface = masterChannelInterface;
                        #endregion Workaround for Defect 11929
                    }
                    // The link and any restored channel interface are committed as one change.
                    // Leaving the using block without Commit would discard both.
                    transaction.Commit();
                }
            }
            #endregion Connection without Variable

            #region Connection with UsedFBs are localy used in same Group
            else if ((targetGroupInfo != null &&
                        targetGroupInfo.DeserializedElement == srcGroupInfo.DeserializedElement) ||
                     (targetUserFbInfo != null &&
                        targetUserFbInfo.DeserializedElement == srcUserFbInfo.DeserializedElement))
            {
                // Ports in different networks but inside the same group or user FB instance get a
                // reference link from the input port to the output port, not a wired link.
                using (Transaction transaction = srcOutPortInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                {
                    #region Workaround for Defect 11929
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort master =
                        targetInPortInfo.ImportedObject.GetMaster() ?? targetInPortInfo.ImportedObject;
                    string masterChannelInterface = master.ChannelInterface;
                    #endregion Workaround for Defect 11929
                    targetInPortInfo.ImportedObject.AddRefLink(srcOutPortInfo.ImportedObject);
                    if (targetInPortInfo.DeserializedElement.ActiveSpecified && !targetInPortInfo.DeserializedElement.Active)
                    {
                        #region Workaround for Defect 11929
                        master.ChannelInterface = masterChannelInterface;
                        #endregion Workaround for Defect 11929
                    }
                    transaction.Commit();
                }
            }
            #endregion Connection with UsedFBs are localy used in same Group

            #region  Connection with cross group usage
            else
            {
                // Ports in different groups address each other by a dotted path of group, network,
                // function block instance and port name. For example, group "G1", network "N2",
                // instance "FB3" and port "Out1" give "G1.N2.FB3.Out1".
                string srcGlobalRef = string.Format("{0}.{1}.{2}.{3}",
                    srcGroupInfo.Name, srcNetworkInfo.ImportedObject.NetworkName,
                        srcFBInfo.ImportedObject.InstanceName, srcOutPortInfo.ImportedObject.PortName);
                string targetGlobalRef = string.Format("{0}.{1}.{2}.{3}",
                    targetGroupInfo.Name, targetNetworkInfo.ImportedObject.NetworkName,
                        targetFBInfo.ImportedObject.InstanceName, targetInPortInfo.ImportedObject.PortName);
                using (Transaction transaction = targetInPortInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                {
                    #region Workaround for Defect 11929
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort master =
                        targetInPortInfo.ImportedObject.GetMaster() ?? targetInPortInfo.ImportedObject;
                    string masterChannelInterface = master.ChannelInterface;
                    #endregion Workaround for Defect 11929
                    // The input port stores the output port together with the source's path. The
                    // second transaction below stores the target's path on the output port, so
                    // each end of a cross-group link refers to the other.
                    targetInPortInfo.ImportedObject.AddGlobalRefLink(srcOutPortInfo.ImportedObject, srcGlobalRef);
                    if (targetInPortInfo.DeserializedElement.ActiveSpecified && !targetInPortInfo.DeserializedElement.Active)
                    {
                        #region Workaround for Defect 11929
                        master.ChannelInterface = masterChannelInterface;
                        #endregion Workaround for Defect 11929
                    }
                    transaction.Commit();
                }

                // The second transaction repeats the save and restore of the target master's
                // channel interface, this time around the link added on the output port.
                using (Transaction transaction = srcOutPortInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                {
                    #region Workaround for Defect 11929
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort master =
                        targetInPortInfo.ImportedObject.GetMaster() ?? targetInPortInfo.ImportedObject;
                    string masterChannelInterface = master.ChannelInterface;
                    #endregion Workaround for Defect 11929
                    srcOutPortInfo.ImportedObject.AddGlobalRefLink(targetInPortInfo.ImportedObject, targetGlobalRef);
                    if (targetInPortInfo.DeserializedElement.ActiveSpecified && !targetInPortInfo.DeserializedElement.Active)
                    {
                        #region Workaround for Defect 11929
                        master.ChannelInterface = masterChannelInterface;
                        #endregion Workaround for Defect 11929
                    }
                    transaction.Commit();
                }
            }
            #endregion Connection with cross group usage

            //Enable InPortActivationRule again, after its handling have been disabled while importing data from TwinCAT-project.
            srcOutPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
            // The rule is switched back on in both stores, which undoes the DisableRule calls made
            // before the link kind was chosen.
            targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));

            return messages;
        }

        /// <summary>
        /// Connects an output port to a group alias port, and only when that group port is an
        /// input. The group's alias port with the type named in the import info is looked up and
        /// created when absent. The output port and the alias port are then tied together through a
        /// global variable, a named local variable or a default variable.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, OutPort source, GroupPort target)
        {
            ConversionMessages messages = new ConversionMessages();

            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }
            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            // Mappings to group ports that are not inputs are rejected with an unsupported-mapping
            // message before any import info is looked up.
            if (!target.IsInPort)
            {
                ImportMessages.UnsupportedMappingType(messages, source, target);
            }
            if (messages.Failed)
            {
                return messages;
            }

            OutPortImportInfo srcOutPortInfo = mImportInfos.GetImportInfo(source);
            if (srcOutPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(OutPortImportInfo), source.PortName);
            }
            // The "source" group is resolved from the output port, so the same-group test further
            // down compares the group of the output port with the group of the alias port.
            GroupImportInfo srcGroupInfo = mImportInfos.GetGroupImportInfo(source);
            if (srcGroupInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupImportInfo), "source");
            }
            // The import info of the group port supplies the alias port type used for the lookup,
            // for the creation and for any generated variable name.
            GroupPortImportInfo targetImportInfo = mImportInfos.GetImportInfo(target);
            if (targetImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupPortImportInfo), "target");
            }
            GroupImportInfo targetGroupInfo = mImportInfos.GetGroupImportInfo(target);
            if (targetGroupInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupImportInfo), "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            // The alias port is created in the store of the target group's model object, so the
            // port and the group share one store.
            Store store = targetGroupInfo.ImportedObject.Store;
            //Get GroupPort.
            TwinSAFEGroupAliasPort grpPort = (targetGroupInfo.ImportedObject as SafetyApplicationBase).
                TwinSAFEGroupAliasPorts.FirstOrDefault(gp => gp.Type == targetImportInfo.TwinSAFEGroupAliasPortType);
            //Create GroupPort if it does not exist.
            if (grpPort == null)
            {
                // The new alias port is named after the text of its type and carries that type. A
                // later mapping to the same alias type therefore finds it through the
                // FirstOrDefault lookup above instead of creating a second one.
                string tmpName = string.Format("{0}", targetImportInfo.TwinSAFEGroupAliasPortType.ToString());
                var propAssignments = new PropertyAssignment[]
                {
                    new PropertyAssignment(NamedElement.NameDomainPropertyId, tmpName),
                    new PropertyAssignment(TwinSAFEGroupAliasPort.TypeDomainPropertyId,
                        targetImportInfo.TwinSAFEGroupAliasPortType)
                };
                using (Transaction transaction = store.TransactionManager.BeginTransaction())
                {
                    grpPort = new TwinSAFEGroupAliasPort(store, propAssignments);
                    (targetGroupInfo.ImportedObject as SafetyApplicationBase).TwinSAFEGroupAliasPorts.Add(grpPort);
                    transaction.Commit();
                    // After the commit, the alias port is also added to the imported object of the
                    // group port's import info.
                    targetImportInfo.ImportedObject.Add(grpPort);
                }
            }
            if (grpPort == null)
            {
                string grpName = targetGroupInfo.Name;
                ImportMessages.GettingGroupPortFailed(messages, grpName, targetImportInfo.TwinSAFEGroupAliasPortType);
                return messages;
            }
            #region Source and target are in the same group
            // Only mappings where the output port and the alias port sit in the same deserialized
            // group are carried out. An output port from another group falls through to the
            // unsupported-mapping message at the end.
            if (targetGroupInfo.DeserializedElement == srcGroupInfo.DeserializedElement)
            {
                #region Use global variable if the port is in a global variable mapping
                // With a global variable, both the output port and the alias port become usages of
                // it, and each stores the variable's id and name as a reference.
                if (mapping.GlobalVarNameSpecified)
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable globalVar =
                        mImportInfos.GetGlobalVariable(mapping.GlobalVarName);
                    globalVar.AddUsage(srcOutPortInfo.ImportedObject);
                    srcOutPortInfo.ImportedObject.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);

                    globalVar.AddUsage(grpPort);
                    grpPort.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);
                }
                #endregion Use global variable if the port is in a global variable mapping

                #region Use local variable if the port is in a MappingInfo
                else if (mapping.LocalVarNameSpecified)
                {
                    #region Target group is equal to source group
                    if (targetGroupInfo.DeserializedElement == srcGroupInfo.DeserializedElement)
                    {
                        // The named local variable is fetched or created in the target group,
                        // which is also the output port's group on this path.
                        Variable localVar = Variable.GetOrCreate(mapping.LocalVarName, targetGroupInfo.ImportedObject);
                        if (localVar != null)
                        {
                            localVar.AddUsage(srcOutPortInfo.ImportedObject);
                            localVar.AddUsage(grpPort);
                        }
                        else
                        {
                            string groupName = targetGroupInfo.Name;
                            ImportMessages.MissingVariable(messages, mapping.LocalVarName, groupName, source, target);
                            if (messages.Failed)
                            {
                                return messages;
                            }
                        }
                    }
                    #endregion Target group is equal to source group

                    #region Target group is not equal to source group
                    else
                    {
                        ImportMessages.MappingHasLocalVarNameSpecifiedButSourceGroupAndTargetGroupDiffers(messages,
                            mapping.SourceId, mapping.TargetId, mapping.LocalVarName);
                        if (messages.Failed)
                        {
                            return messages;
                        }
                    }
                    #endregion Target group is not equal to source group
                }
                #endregion Use local variable if the port is in a MappingInfo

                #region Neither global variable nor local variable is specified
                else
                {
                    // The variable name is chosen in this order: the group port's default
                    // variable, then the output port's default variable, then a generated name.
                    // For example, an alias port type X gives the base "Grp_X", which is passed to
                    // the group's CreateAutoVarName with false.
                    string tmpVarName = null;
                    if (mapping.LocalVarNameSpecified)
                    {
                        tmpVarName = mapping.LocalVarName;
                    }
                    else if (targetImportInfo.DefaultVariableSpecified)
                    {
                        tmpVarName = targetImportInfo.DefaultVariable;
                    }
                    else if (srcOutPortInfo.DefaultVariableSpecified)
                    {
                        tmpVarName = srcOutPortInfo.DefaultVariable;
                    }
                    else
                    {
                        tmpVarName = string.Format("Grp_{0}", targetImportInfo.TwinSAFEGroupAliasPortType);
                        tmpVarName = targetGroupInfo.ImportedObject.CreateAutoVarName(tmpVarName, false);
                        // The generated name is kept on the group port's import info as its
                        // default variable, which is the first place the selection above looks.
                        targetImportInfo.DefaultVariable = tmpVarName;
                    }
                    // A null variable is reported as missing and ends the method before any usage
                    // is added, so the alias port exists without a connection.
                    Variable tmpVar = Variable.GetOrCreate(tmpVarName, targetGroupInfo.ImportedObject);
                    if (tmpVar == null)
                    {
                        string groupName = targetGroupInfo.Name;
                        ImportMessages.MissingVariable(messages, tmpVarName, groupName, source, target);
                        return messages;
                    }
                    // Making the alias port and the output port usages of the same variable is
                    // what connects them.
                    tmpVar.AddUsage(grpPort);
                    tmpVar.AddUsage(srcOutPortInfo.ImportedObject);
                }
                #endregion Neither global variable nor local variable is specified
            }
            #endregion
            #region Source and target are not in the same group
            else
            {
                ImportMessages.UnsupportedMappingType(messages, source, target);
            }
            #endregion
            return messages;
        }

        #endregion Map Input Functions

        #region Map Output Functions

        /// <summary>
        /// Connects an output port to a process data item. When the item's Pdo belongs to an alias
        /// device, the device's output I/O at the item's bit offset is found and tied to the port
        /// through a global, local or default variable. Items of a target system throw an
        /// exception, and any other item is reported as unsupported.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, OutPort source, PdoItem target)
        {
            ConversionMessages messages = new ConversionMessages();

            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }
            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            OutPortImportInfo srcOutPortInfo = mImportInfos.GetImportInfo(source);
            if (srcOutPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(OutPortImportInfo), source.PortName);
            }
            if (messages.Failed)
            {
                return messages;
            }
            // A found import info can still lack its model object. This is checked on its own
            // because every branch below uses srcOutPortInfo.ImportedObject.
            if (srcOutPortInfo.ImportedObject == null)
            {
                ImportMessages.MissingImportedObject(messages,
                    typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort),
                    source.PortName);
            }

            if (messages.Failed)
            {
                return messages;
            }

            #region Connection to AliasDevice
            if (target.Pdo.AliasDevice != null)
            {
                // The alias device's import info is needed for the I/O lookup and for the SdsId
                // used by default-variable mappings. When it is missing, the message names the
                // device by its alias name, or by an empty string when the device has none.
                AliasDeviceImportInfo targetAliasDeviceInfo = mImportInfos.GetImportInfo(target.Pdo.AliasDevice);
                if (targetAliasDeviceInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(AliasDeviceImportInfo),
                        target.Pdo.AliasDevice.AliasNameSpecified ? target.Pdo.AliasDevice.AliasName : string.Empty);
                }
                if (messages.Failed)
                {
                    return messages;
                }

                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIO;
                // TryGetIO looks for the device I/O in the Out direction at target.BitOffs. On
                // failure, the message names the device by its alias name, or by the import info
                // name when no alias name is set, and passes false as its flag.
                if (!TryGetIO(targetAliasDeviceInfo,
                    AliasDeviceHandling.IoDirection.Out, target.BitOffs, out aliasDeviceIO))
                {
                    ImportMessages.GettingIOFailed(messages,
                        target.Pdo.AliasDevice.AliasNameSpecified ?
                            target.Pdo.AliasDevice.AliasName :
                            targetAliasDeviceInfo.Name,
                        false, target.BitOffs);
                }
                if (messages.Failed)
                {
                    return messages;
                }

                #region Use global variable if the port is in a global variable mapping
                // With a global variable, the output port becomes a usage and stores the
                // reference. The device I/O is wrapped in AliasDeviceIOSpecifierWrapper so that it
                // can be added as the variable's other usage.
                if (mapping.GlobalVarNameSpecified)
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable globalVar =
                        mImportInfos.GetGlobalVariable(mapping.GlobalVarName);
                    globalVar.AddUsage(srcOutPortInfo.ImportedObject);
                    srcOutPortInfo.ImportedObject.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);

                    globalVar.AddUsage(new SafetyApplicationLanguage.VariableMapping.Commands.
                        AliasDeviceIOSpecifierWrapper(aliasDeviceIO));
                }
                #endregion Use global variable if the port is in a global variable mapping

                #region Use local variable if the port is in a local variable mapping
                else if (mapping.LocalVarNameSpecified)
                {
                    // Local variables for alias-device mappings are fetched or created in the
                    // output port's SafetyApplication, not in a group.
                    Variable localVar = Variable.GetOrCreate(mapping.LocalVarName, srcOutPortInfo.ImportedObject.SafetyApplication);
                    if (localVar != null)
                    {
                        localVar.AddUsage(srcOutPortInfo.ImportedObject);
                        localVar.AddUsage(new SafetyApplicationLanguage.VariableMapping.Commands.
                            AliasDeviceIOSpecifierWrapper(aliasDeviceIO));
                    }
                    else
                    {
                        // The missing-variable message names the output port's group when one is
                        // found, and uses an empty name otherwise.
                        string SourceName = string.Empty;
                        GroupImportInfo grpInfo = mImportInfos.GetGroupImportInfo(source);
                        if (grpInfo != null)
                        {
                            SourceName = grpInfo.Name;
                        }
                        ImportMessages.MissingVariable(messages, mapping.LocalVarName, SourceName, source, target);
                        if (messages.Failed)
                        {
                            return messages;
                        }
                    }
                }
                #endregion Use local variable if the port is in a local variable mapping

                #region Neither global variable nor local variable is specified
                else
                {
                    // The variable name is the output port's default variable when one is set.
                    // Otherwise the safety application's CreateAutoVarName generates a name from
                    // the base "outputMapping" with true, and that name is saved as the port's
                    // default variable.
                    string tmpVarName = null;
                    if (mapping.LocalVarNameSpecified)
                    {
                        tmpVarName = mapping.LocalVarName;
                    }
                    else if (srcOutPortInfo.DefaultVariableSpecified)
                    {
                        tmpVarName = srcOutPortInfo.DefaultVariable;
                    }
                    else
                    {
                        tmpVarName = srcOutPortInfo.ImportedObject.SafetyApplication.
                            CreateAutoVarName("outputMapping", true);
                        srcOutPortInfo.DefaultVariable = tmpVarName;
                    }

                    Variable tmpVar = Variable.GetOrCreate(tmpVarName, srcOutPortInfo.ImportedObject.SafetyApplication);
                    if (tmpVar == null)
                    {
                        string SourceName = string.Empty;
                        GroupImportInfo grpInfo = mImportInfos.GetGroupImportInfo(source);
                        if (grpInfo != null)
                        {
                            SourceName = grpInfo.Name;
                        }
                        ImportMessages.MissingVariable(messages, tmpVarName, SourceName, source, target);
                        return messages;
                    }
                    // The port becomes a plain usage. The device side is not added through a
                    // wrapper but registered among the variable's target usages, using the
                    // device's SdsId, a bit offset and the I/O's FunctionId.
                    tmpVar.AddUsage(srcOutPortInfo.ImportedObject);
                    // The bit offset registered is one above the I/O's data bit offset, so a
                    // BitOffsData of 0 is stored as 1 and a BitOffsData of 7 as 8.
                    int bitOffsSdsMap = aliasDeviceIO.BitOffsData + 1;
                    tmpVar.TargetUsages.AddUsage(targetAliasDeviceInfo.SdsId, bitOffsSdsMap, aliasDeviceIO.FunctionId, false);
                }
                #endregion Neither global variable nor local variable is specified
            #endregion Connection to AliasDevice

            }
            #region Connection to TargetSystem
            else if (target.Pdo.TargetSystemConfiguration != null)
            {
                // Target-system outputs raise NotImplementedException instead of adding a message,
                // so the exception passes up through the caller of this method.
                throw new NotImplementedException("Connection from a FunctionBlock's OutPort to a TargetSystem's" +
                    " Port is not implemented yet.");
            }
            #endregion Connection to TargetSystem

            #region Other Connection types
            else
            {
                ImportMessages.UnsupportedMappingType(messages, source, target);
            }
            #endregion Other Connection types

            return messages;
        }

        /// <summary>
        /// Connects an output port to the communication-error acknowledge input of a safety alias
        /// device, provided the device supports that input.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, OutPort source,
            SafetyAliasDeviceComErrAck target)
        {
            ConversionMessages messages = new ConversionMessages();

            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }
            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }

            // The device is taken from the acknowledge element itself, and its import info yields
            // the model object that receives the acknowledge.
            AliasDeviceImportInfo targetAliasDeviceInfo =
                mImportInfos.GetImportInfo(target.SafetyAliasDevice);
            if (targetAliasDeviceInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(AliasDeviceImportInfo),
                    target.SafetyAliasDevice.AliasNameSpecified ?
                        target.SafetyAliasDevice.AliasName : string.Empty);
            }
            OutPortImportInfo srcOutPortInfo = mImportInfos.GetImportInfo(source);
            if (srcOutPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(OutPortImportInfo), "source");
            }
            if (messages.Failed)
            {
                return messages;
            }

            // The cast checks that the imported object has the language's OutPort type, since the
            // acknowledge object is built from that type.
            FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort targetFBPort =
                    srcOutPortInfo.ImportedObject as FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort;
            if (targetFBPort == null)
            {
                ImportMessages.MissingImportedObject(messages,
                    typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort), srcOutPortInfo.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            // The cast to SafetyAliasDevice gives access to IsComErrAckSupported and to the
            // ComErrAck property used below.
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice targetAliasDevice =
                targetAliasDeviceInfo.ImportedObject as AliasDeviceHandling.SafetyAliasDevice;
            if (targetAliasDevice == null)
            {
                ImportMessages.MissingImportedObject(messages, typeof(AliasDeviceHandling.SafetyAliasDevice),
                    targetAliasDeviceInfo.Name);
            }

            if (messages.Failed)
            {
                return messages;
            }

            // A device without ComErrAck support is reported as an invalid setting and is left
            // unchanged.
            if (!targetAliasDevice.IsComErrAckSupported)
            {
                ImportMessages.InvalidSetting(messages, "ComErrAck",
                    targetAliasDevice);
            }
            if (messages.Failed)
            {
                return messages;
            }
            // The acknowledge is set to a new object wrapping the port. This assignment replaces
            // any acknowledge the device already had, so the last mapping applied to a device
            // decides its source.
            targetAliasDevice.ComErrAck = new AliasDeviceHandling.SafetyAliasDeviceComErrAck(targetFBPort);

            return messages;
        }
        #endregion Map Output Functions

        /// <summary>
        /// Dispatches a mapping whose source is a process data item according to the target's
        /// runtime type. The tests run in the order listed and the first match picks the overload,
        /// so a target that passes several tests goes to the earliest one. A target that passes
        /// none gets an unsupported-mapping message.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source,
            SerializationIdElement target)
        {
            ConversionMessages messages = new ConversionMessages();

            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }

            if (messages.Failed)
            {
                return messages;
            }

            #region Map Port element to input port
            if (target is InPort)
            {
                // The as-cast cannot yield null here, because the is-test on the line above has
                // just passed for the same object.
                return InitializeMapping(mapping, source, target as InPort);
            }
            #endregion Map Port element to input port
            #region Map Port element to Group port
            else if (target is GroupPort)
            {
                return InitializeMapping(mapping, source, target as GroupPort);
            }
            #endregion Map Port element to Group port
            #region Map Port element to AliasDeviceComErrAck
            else if (target is SafetyAliasDeviceComErrAck)
            {
                return InitializeMapping(mapping, source, target as SafetyAliasDeviceComErrAck);
            }
            #endregion Map Port element to AliasDeviceComErrAck
            #region Map Port element to AliasDeviceIn
            else if (target is SafetyAliasDeviceDynPortionSafeAddress)
            {
                return InitializeMapping(mapping, source, target as SafetyAliasDeviceDynPortionSafeAddress);
            }
            #endregion Map Port element to AliasDeviceIn
            #region Map Port element to AliasDeviceOut
            else if(target is PdoItem)
            {
                return InitializeMapping(mapping, source, target as PdoItem);
            }


            #endregion Map Port element to AliasDeviceOut
            #region Other System Link is unsupported
            else
            {
                ImportMessages.UnsupportedMappingType(messages, source, target);
            }
            return messages;
            #endregion Other System Link is unsupported
        }

        /// <summary>
        /// Connects a process data item to an input port, in the direction opposite to the
        /// output-port-to-item case. Alias-device items are tied to the port through a global,
        /// local or default variable, target-system items throw, and any other item is reported as
        /// unsupported.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, PdoItem source,
            InPort target)
        {
            ConversionMessages messages = new ConversionMessages();

            if (source == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "source");
            }

            if (target == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "target");
            }

            if (messages.Failed)
            {
                return messages;
            }

            InPortImportInfo targetInPortInfo = mImportInfos.GetImportInfo(target);
            if (targetInPortInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(InPortImportInfo), target.PortName);
            }
            if (messages.Failed)
            {
                return messages;
            }

            #region Connection from AliasDevice
            // The rule is switched off only inside this branch, and every return inside it
            // switches the rule back on first.
            if (source.Pdo.AliasDevice != null)
            {
                //Disable InPortActivationRule, because its handling could change too much things introducing
                //nasty side effects while importing data from TwinCAT-project. 
                targetInPortInfo.ImportedObject.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                AliasDeviceImportInfo srcAliasDeviceInfo = mImportInfos.GetImportInfo(source.Pdo.AliasDevice);
                if (srcAliasDeviceInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(AliasDeviceImportInfo),
                        source.Pdo.AliasDevice.AliasNameSpecified ? source.Pdo.AliasDevice.AliasName : string.Empty);
                }
                if (messages.Failed)
                {
                    targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    return messages;
                }
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO aliasDeviceIO;
                // The I/O is looked up in the In direction at source.BitOffs. On failure, the
                // message gets true as its flag, where the output mapping passes false.
                if (!TryGetIO(srcAliasDeviceInfo,
                    AliasDeviceHandling.IoDirection.In, source.BitOffs, out aliasDeviceIO))
                {
                    ImportMessages.GettingIOFailed(messages,
                        source.Pdo.AliasDevice.AliasNameSpecified ?
                            source.Pdo.AliasDevice.AliasName :
                            srcAliasDeviceInfo.Name,
                        true, source.BitOffs);
                }
                if (messages.Failed)
                {
                    targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    return messages;
                }

                #region Use global variable if the port is in a global variable mapping
                // With a global variable, the wrapped device I/O and the input port both become
                // usages, and the port stores the variable's id and name as a reference.
                if (mapping.GlobalVarNameSpecified)
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable globalVar =
                        mImportInfos.GetGlobalVariable(mapping.GlobalVarName);
                    globalVar.AddUsage(new SafetyApplicationLanguage.VariableMapping.Commands.
                        AliasDeviceIOSpecifierWrapper(aliasDeviceIO));
                    globalVar.AddUsage(targetInPortInfo.ImportedObject);
                    targetInPortInfo.ImportedObject.AddGlobalVariableReference(globalVar.Id, mapping.GlobalVarName);
                }
                #endregion Use global variable if the port is in a global variable mapping

                #region Use local variable if the port is in a local variable mapping
                else if (mapping.LocalVarNameSpecified)
                {
                    // The named local variable is fetched or created in the input port's
                    // SafetyApplication.
                    Variable localVar = Variable.GetOrCreate(mapping.LocalVarName,
                        targetInPortInfo.ImportedObject.SafetyApplication);
                    if (localVar != null)
                    {
                        localVar.AddUsage(new SafetyApplicationLanguage.VariableMapping.Commands.
                            AliasDeviceIOSpecifierWrapper(aliasDeviceIO));
                        localVar.AddUsage(targetInPortInfo.ImportedObject);
                    }
                    else
                    {
                        // The missing-variable message names the input port's group when one is
                        // found, and uses an empty name otherwise.
                        string targetName = string.Empty;
                        GroupImportInfo grpInfo = mImportInfos.GetGroupImportInfo(target);
                        if (grpInfo != null)
                        {
                            targetName = grpInfo.Name;
                        }
                        ImportMessages.MissingVariable(messages, mapping.LocalVarName, targetName, source, target);
                        if (messages.Failed)
                        {
                            targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                            return messages;
                        }
                    }
                }
                #endregion Use local variable if the port is in a local variable mapping

                #region Neither global variable nor local variable is specified
                else
                {
                    // The variable name is the input port's default variable when one is set.
                    // Otherwise a name is generated from the base "inputMapping" and saved as the
                    // port's default variable.
                    string tmpVarName = null;
                    if (mapping.LocalVarNameSpecified)
                    {
                        tmpVarName = mapping.LocalVarName;
                    }
                    else if (targetInPortInfo.DefaultVariableSpecified)
                    {
                        tmpVarName = targetInPortInfo.DefaultVariable;
                    }
                    else
                    {
                        tmpVarName = targetInPortInfo.ImportedObject.SafetyApplication.
                            CreateAutoVarName("inputMapping", true);
                        targetInPortInfo.DefaultVariable = tmpVarName;
                    }
                    Variable tmpVar = Variable.GetOrCreate(tmpVarName,
                        targetInPortInfo.ImportedObject.SafetyApplication);
                    if (tmpVar == null)
                    {
                        string targetName = string.Empty;
                        GroupImportInfo grpInfo = mImportInfos.GetGroupImportInfo(target);
                        if (grpInfo != null)
                        {
                            targetName = grpInfo.Name;
                        }
                        ImportMessages.MissingVariable(messages, tmpVarName, targetName, source, target);
                        targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                        return messages;
                    }
                    // The port becomes a plain usage, while the device side is registered among
                    // the variable's source usages. This is the opposite of the output case, which
                    // registers the device among the target usages.
                    tmpVar.AddUsage(targetInPortInfo.ImportedObject);
                    // As in the output mapping, the registered bit offset is the I/O's data bit
                    // offset plus one, so a BitOffsData of 15 is stored as 16.
                    int bitOffsSdsMap = aliasDeviceIO.BitOffsData + 1;
                    tmpVar.SourceUsages.AddUsage(srcAliasDeviceInfo.SdsId, bitOffsSdsMap, aliasDeviceIO.FunctionId, false);
                }
                #endregion Neither global variable nor local variable is specified

                //Enable InPortActivationRule again, after its handling have been disabled while importing
                //data from TwinCAT-project. 
                targetInPortInfo.ImportedObject.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
            }
            #endregion Connection from AliasDevice

            #region Connection from TargetSystem
            else if (source.Pdo.TargetSystemConfiguration != null)
            {
                // Target-system inputs raise NotImplementedException, and the rule was never
                // switched off on this path, so nothing needs to be restored.
                throw new NotImplementedException( "Connection from a TargetSystem's input to a FunctionBlock's" +
                    " InPort is not implemented yet.");
            }
            #endregion Connection from TargetSystem

            #region Other Connection types
            else
            {
                // Items that belong to neither an alias device nor a target system are reported as
                // an unsupported mapping type.
                ImportMessages.UnsupportedMappingType(messages, source, target);
            }
            #endregion Other Connection types

            return messages;
        }

        #endregion Map Functions
        #endregion Methods
    }
}
