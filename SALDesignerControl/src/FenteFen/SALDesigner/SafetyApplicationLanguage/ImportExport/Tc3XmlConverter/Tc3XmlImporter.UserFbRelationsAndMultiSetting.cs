/*
 * Completes a TwinCAT XML import by linking model objects that were created earlier. It sets the
 * library or definition identifiers of user function block instances, points user FB ports at the
 * schematic variable, function block or parameter port they stand for, and turns multi-setting
 * variants into project data. Both methods read the deserialised export, find the matching model
 * objects through mImportInfos, and write to them inside store transactions. Elements whose import
 * info is absent or has no imported object are skipped. A null export is reported as an invalid
 * argument and ends the method at once, and each method returns its own ConversionMessages.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Importer from XML serialisation to currently active SafetyApplication from TcSdsPlc
    /// </summary>
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Runs in two passes over the export. First each user function block instance is bound to
        /// its definition. Then each port relation is applied, setting the schematic ids on the
        /// imported user FB ports.
        /// </summary>
        private ConversionMessages InitializeUserFbRelations(TwinCATExport exported)
        {
            var conversionMessages = new ConversionMessages();
            if (exported == null) { ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "exported"); }

            if (conversionMessages.Failed) { return conversionMessages; }

            // This return skips the binding pass too, not just the relation pass, so instances are
            // bound only when the export also has port relations.
            if (!exported.ApplicationConfiguration.UserFbPortRelationsSpecified) { return conversionMessages; }

            // Applications of every safety group come first, then those inside user FB
            // definitions, so instances nested in a definition are bound as well.
            var allApplications = new List<Application>();
            foreach (var safetyGroup in exported.ApplicationConfiguration.TwinSafeGroups) { allApplications.Add(safetyGroup.Application); }
            if (exported.ApplicationConfiguration.UserFBsSpecified) { foreach (var userFB in exported.ApplicationConfiguration.UserFBs) { allApplications.Add(userFB.Application); } }

            #region UserFbBinding
            foreach (var source in allApplications)
            {
                // The Where filter, together with the typed foreach, walks only the user function
                // block elements of each application.
                foreach (UserFunctionBlock userFunctionBlock in source.FunctionBlocks.Where(i => i is UserFunctionBlock))
                {
                    // There are two binding paths. A library user FB carries a library reference
                    // id, and a project-local one carries the id of a UserFB definition in this
                    // same export.
                    if (userFunctionBlock.UserFbLibIdSpecified)
                    {
                        var refIdElement = exported.ResolveRefId(userFunctionBlock.UserFbLibId);
                        // Only a Reference counts here. Any other resolved type, or null, leaves
                        // the instance unbound and adds no message.
                        if (refIdElement is Reference)
                        {
                            var reference = refIdElement as Reference;
                            // The exported instance is the lookup key for the model object created
                            // for it earlier in the import.
                            var importInfo = mImportInfos.GetImportInfo((FunctionBlockBase)userFunctionBlock);
                            if (importInfo != null && importInfo.ImportedObject != null)
                            {
                                // Property changes on store elements are made inside a transaction
                                // and kept by Commit. Disposing the transaction without committing
                                // rolls them back.
                                using (var trans = importInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                {
                                    var importedUserFunctionBlock = importInfo.ImportedObject as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
                                    // The reference's ID becomes the library guid. The definition
                                    // id and CRC from the library are copied only when present in
                                    // the XML; otherwise the current values stay.
                                    importedUserFunctionBlock.LibraryGuid = reference.ID;
                                    if (userFunctionBlock.UserFbDefIdFromLibSpecified) { importedUserFunctionBlock.SchematicGuid = userFunctionBlock.UserFbDefIdFromLib.Value; }
                                    if (userFunctionBlock.UserFbDefCrcFromLibSpecified) { importedUserFunctionBlock.UfbDefCrc = userFunctionBlock.UserFbDefCrcFromLib.Value; }
                                    trans.Commit();
                                }
                            }
                        }                        
                    }
                    else
                    {
                        // For a local definition, the id must resolve to a UserFB whose
                        // application has been imported. That application's UserFbId then becomes
                        // the instance's schematic guid.
                        if (userFunctionBlock.UserFbDefIdSpecified)
                        {
                            var refIdElement = exported.ResolveRefId(userFunctionBlock.UserFbDefId);
                            if (refIdElement is UserFB)
                            {
                                var userFB = refIdElement as UserFB;
                                // The import info of the UserFB definition holds the imported
                                // SafetyApplication, whose UserFbId is read below.
                                var importInfo = mImportInfos.GetImportInfo(userFB);
                                if (importInfo != null && importInfo.ImportedObject != null)
                                {
                                    var fbImportInfo = mImportInfos.GetImportInfo((FunctionBlockBase)userFunctionBlock);
                                    if (fbImportInfo != null && fbImportInfo.ImportedObject != null)
                                    {
                                        using (var trans = fbImportInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                        {
                                            var importedUserFunctionBlock = fbImportInfo.ImportedObject as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
                                            //SchematicGuid cannot be validated because of initialisation order.
                                            importedUserFunctionBlock.SchematicGuid = (importInfo.ImportedObject as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication).UserFbId;
                                            trans.Commit();
                                        }
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
            #endregion UserFbBinding

            #region UserFbPortRelation
            // Each relation pairs a port of a user FB definition (Id) with the element it stands
            // for inside the definition's schematic (BaseId). The branches cover out ports,
            // unresolved out ports, in ports, unresolved in ports and parameter ports. Any other
            // combination is ignored without a message.
            foreach (var userFbPortRelation in exported.ApplicationConfiguration.UserFbPortRelations)
            {
                var fbPortBase = exported.ResolveRefId(userFbPortRelation.Id);
                var refIdPortBase = exported.ResolveRefId(userFbPortRelation.BaseId);

                // The base out port lives in the definition's schematic. A variable named after
                // the relation is fetched from, or created in, that port's application, and the
                // base port is added as one of its usages.
                if (fbPortBase is UserFbOutPort && refIdPortBase is OutPort)
                {
                    var outPortBase = refIdPortBase as OutPort;
                    var importInfo = mImportInfos.GetImportInfo(outPortBase);
                    if (userFbPortRelation.NameSpecified && importInfo != null && importInfo.ImportedObject != null)
                    {
                        var variable = Variable.GetOrCreate(userFbPortRelation.Name, importInfo.ImportedObject.SafetyApplication);
                        if (variable != null)
                        {
                            variable.AddUsage(importInfo.ImportedObject);

                            var fbPortOutPort = fbPortBase as UserFbOutPort;

                            // Casting to OutPort picks the out-port lookup. The imported user FB
                            // port is then cast through object to MetaOutPort so the variable's Id
                            // can be stored as its SchematicVarId.
                            var fbImportInfo = mImportInfos.GetImportInfo((OutPort)fbPortOutPort);
                            if (fbImportInfo != null && fbImportInfo.ImportedObject != null)
                            {
                                using (var trans = fbImportInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                {
                                    ((MetaOutPort)(object)fbImportInfo.ImportedObject).SchematicVarId = variable.Id;
                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
                else if (fbPortBase is UserFbOutPort && refIdPortBase == null)
                {
                    // OK, we can't resolve the output port from library.

                    var split = userFbPortRelation.BaseId.Split('_');
                    // Fallback for a library definition: BaseId must split on underscores into at
                    // least five parts, and its first part must resolve to a Reference. For
                    // example, 'a_b_c_d_e' resolves 'a'. The variable id then comes from the
                    // library attribute, not from a variable found here.
                    if (split.Length >= 5)
                    {
                        refIdPortBase = exported.ResolveRefId(split[0]);
                        if (refIdPortBase is Reference)
                        {
                            var fbPortOutPort = fbPortBase as UserFbOutPort;

                            var fbImportInfo = mImportInfos.GetImportInfo((OutPort)fbPortOutPort);
                            // Without UserFbDefVarIdFromLib nothing is set, even though the
                            // reference resolved.
                            if (fbPortOutPort.UserFbDefVarIdFromLibSpecified && fbImportInfo != null && fbImportInfo.ImportedObject != null)
                            {
                                var ufbOutPort = (object)fbImportInfo.ImportedObject as MetaOutPort;

                                using (var trans = ufbOutPort.Store.TransactionManager.BeginTransaction())
                                {
                                    ufbOutPort.SchematicVarId = fbPortOutPort.UserFbDefVarIdFromLib.Value;
                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
                else if (fbPortBase is UserFbInPort && refIdPortBase is InPort)
                {
                    // Mirrors the out port case. The only difference is that InPortActivationRule
                    // is disabled on the store before the base in port becomes a usage of the
                    // variable.
                    var outPortBase = refIdPortBase as InPort;
                    var importInfo = mImportInfos.GetImportInfo(outPortBase);
                    if (userFbPortRelation.NameSpecified && importInfo != null && importInfo.ImportedObject != null)
                    {
                        var variable = Variable.GetOrCreate(userFbPortRelation.Name, importInfo.ImportedObject.SafetyApplication);
                        if (variable != null)
                        {
                            // disable InPortActivationRule for this initial variable attachment because we don't know the correct order of variables and the creation/import of InPorts
                            importInfo.ImportedObject.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                            variable.AddUsage(importInfo.ImportedObject);

                            var fbPortInPort = fbPortBase as UserFbInPort;

                            // The cast to InPort picks the in-port lookup, and the variable's Id
                            // is stored as the imported port's SchematicVarId.
                            var fbImportInfo = mImportInfos.GetImportInfo((InPort)fbPortInPort);
                            if (fbImportInfo != null && fbImportInfo.ImportedObject != null)
                            {
                                using (var trans = fbImportInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                {
                                    ((MetaInPort)(object)fbImportInfo.ImportedObject).SchematicVarId = variable.Id;
                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
                else if (fbPortBase is UserFbInPort && refIdPortBase == null)
                {
                    // OK, we can't resolve the input port from library.

                    var split = userFbPortRelation.BaseId.Split('_');
                    // The same five-part fallback as for out ports, setting the in port's
                    // SchematicVarId from the library value.
                    if (split.Length >= 5)
                    {
                        refIdPortBase = exported.ResolveRefId(split[0]);
                        if (refIdPortBase is Reference)
                        {
                            var fbPortInPort = fbPortBase as UserFbInPort;

                            var fbImportInfo = mImportInfos.GetImportInfo((InPort)fbPortInPort);
                            if (fbPortInPort.UserFbDefVarIdFromLibSpecified && fbImportInfo != null && fbImportInfo.ImportedObject != null)
                            {
                                var ufbInPort = (object)fbImportInfo.ImportedObject as MetaInPort;

                                using (var trans = ufbInPort.Store.TransactionManager.BeginTransaction())
                                {
                                    ufbInPort.SchematicVarId = fbPortInPort.UserFbDefVarIdFromLib.Value;
                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
                else if (fbPortBase is UserFbParameterPort)
                {
                    var fbPort = fbPortBase as UserFbParameterPort;

                    // For a local definition, BaseId has four underscore parts. The first three,
                    // joined again, form the id of the base function block. The fourth is one
                    // leading character followed by a 1-based port number. For example, 'x_y_z_p3'
                    // resolves 'x_y_z' and gives port index 3, which selects ParameterPorts[2].
                    var split = userFbPortRelation.BaseId.Split('_');
                    if (split.Length == 4)
                    {
                        var refId = String.Format("{0}_{1}_{2}", split[0], split[1], split[2]);
                        refIdPortBase = exported.ResolveRefId(refId);
                        int portIndex;
                        // If parsing fails or the base element is not a function block, the
                        // relation is skipped silently.
                        if (Int32.TryParse(split[3].Remove(0, 1), out portIndex) && refIdPortBase is FunctionBlockBase)
                        {
                            var baseFbImportInfo = mImportInfos.GetImportInfo(refIdPortBase as FunctionBlockBase);
                            if (baseFbImportInfo != null && baseFbImportInfo.ImportedObject != null)
                            {
                                var fbPortImportInfo = mImportInfos.GetImportInfo((FbParameterPort)(fbPortBase as UserFbParameterPort));
                                if (fbPortImportInfo != null && fbPortImportInfo.ImportedObject != null)
                                {
                                    using (var trans = fbPortImportInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                    {
                                        var ufbPort = (object)fbPortImportInfo.ImportedObject as MetaParameterPort;

                                        // The user FB parameter port records the Id of the
                                        // imported base function block.
                                        ufbPort.SchematicFunctionblockId = baseFbImportInfo.ImportedObject.Id;

                                        var port = baseFbImportInfo.ImportedObject.ParameterPorts[portIndex - 1];

                                        if (port != null)
                                        {
                                            // The base port is flagged for use in the user FB and
                                            // takes the user FB port's name. This inner
                                            // transaction commits before the outer one.
                                            using (var transPort = port.Store.TransactionManager.BeginTransaction())
                                            {
                                                port.UseInUserFb = true;
                                                port.UserFbPortName = ufbPort.PortName;
                                                transPort.Commit();
                                            }

                                            // SchematicPortId is set only when a base port was
                                            // found at that index; otherwise only the function
                                            // block id is kept.
                                            ufbPort.SchematicPortId = port.Id;
                                        }

                                        trans.Commit();
                                    }
                                }
                            }
                        }
                    }
                    else if (split.Length == 5 && fbPort.UserFbDefFbIdFromLibSpecified && fbPort.UserFbDefPpIdFromLibSpecified)
                    {
                        refIdPortBase = exported.ResolveRefId(split[0]);
                        if (refIdPortBase is Reference)
                        {
                            var fbPortImportInfo = mImportInfos.GetImportInfo((FbParameterPort)(fbPortBase as UserFbParameterPort));
                            if (fbPortImportInfo != null && fbPortImportInfo.ImportedObject != null)
                            {
                                using (var trans = fbPortImportInfo.ImportedObject.Store.TransactionManager.BeginTransaction())
                                {
                                    var ufbPort = (object)fbPortImportInfo.ImportedObject as MetaParameterPort;

                                    ufbPort.SchematicFunctionblockId = fbPort.UserFbDefFbIdFromLib.Value;

                                    ufbPort.SchematicPortId = fbPort.UserFbDefPpIdFromLib.Value;

                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
            }
            #endregion UserFbPortRelation

            // Apart from the null-argument check, this method adds no messages; unresolved
            // relations and instances are skipped silently.
            return conversionMessages;
        }

        /// <summary>
        /// Converts each exported multi-setting project into MsProjectData and appends the results
        /// to the multi-setting object held by mImportInfos. It returns without change unless the
        /// export has a target system process image, an application configuration and a non-empty
        /// multi-setting list.
        /// </summary>
        private ConversionMessages InitializeMultiSetting(TwinCATExport exported)
        {
            var conversionMessages = new ConversionMessages();
            if (exported == null) { ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "exported"); }

            if (conversionMessages.Failed) { return conversionMessages; }

            if (!exported.TargetSystemProcessImageSpecified) { return conversionMessages; }

            if (!exported.ApplicationConfigurationSpecified) { return conversionMessages; }

            if (!exported.MultiSettingSpecified) { return conversionMessages; }

            // An empty list returns here as well, so no variant with id 1 is built in that case.
            if (!exported.MultiSetting.Any()) { return conversionMessages; }

            var multiSetting = mImportInfos.GetMultiSetting();

            var projectDataList = new List<MsProjectData>();
            foreach (var project in exported.MultiSetting)
            {
                var projectData = new MsProjectData();
                #region Id
                if (project.IdSpecified)
                {
                    // Ids look like 'ms_3'. The prefix is removed and the rest is trimmed and
                    // parsed, giving 3. A non-numeric rest is reported and leaves Id unset, but
                    // the project is still converted.
                    var id = project.Id.Replace("ms_", "").Trim();
                    int outValue = 0;
                    if (Int32.TryParse(id, out outValue))
                    {
                        projectData.Id = outValue;
                    }
                    else
                    {
                        ImportMessages.ParsingAttributeValueFailed(conversionMessages, "MultiSetting: ProjectData Id", id, typeof(System.Int32));
                    }
                }
                #endregion Id
                #region TargetSystem
                // it's currently not possible to change System and Device. This will be confused by ADS xml import, because of missing TwinCAT and Plc reference
                if (project.TargetSystemSpecified && exported.TargetSystemConfiguration.Id == project.TargetSystem.BaseId)
                {
                    // SubType and the TakeFsoeConnAddress flag come from the export's target
                    // system configuration, while the safe address and IO path come from the
                    // variant.
                    var targetSystem = new MsTargetSystem();
                    if (exported.TargetSystemConfiguration.SubTypeSpecified) { targetSystem.SubType = exported.TargetSystemConfiguration.SubType; }
                    if (project.TargetSystem.SafeAddressSpecified) { targetSystem.SafeAddress = (uint)project.TargetSystem.SafeAddress; }
                    // When the FSoE connection address is taken, any safe address read from the
                    // variant just above is replaced with null.
                    if (exported.TargetSystemConfiguration.TakeFsoeConnAddressSpecified && exported.TargetSystemConfiguration.TakeFsoeConnAddress) { targetSystem.SafeAddress = null; }
                    if (project.TargetSystem.IoPathSpecified)
                    {
                        // GetObjectIdFromIoPath is given the message list. A null result leaves
                        // ObjectId unset.
                        var targetSystemObjectId = GetObjectIdFromIoPath(conversionMessages, project.TargetSystem.IoPath);
                        if (targetSystemObjectId != null) { targetSystem.ObjectId = (uint)targetSystemObjectId; }
                    }
                    projectData.TargetSystem = targetSystem;
                }
                #endregion TargetSystem
                #region SafetyAliasDevices
                // Only Tc3XmlMsSafetyAliasDevice entries whose BaseId maps to an imported alias
                // device are kept; others are dropped without a message. The list is assigned even
                // if every entry was dropped.
                if (project.AliasDevicesSpecified && project.AliasDevices.Any())
                {
                    var safetyAliasDevices = new List<MsSafetyAliasDevice>();
                    foreach (var aliasDevice in project.AliasDevices)
                    {
                        if (aliasDevice is Tc3XmlMsSafetyAliasDevice)
                        {
                            var safetyAliasDevice = aliasDevice as Tc3XmlMsSafetyAliasDevice;
                            var safetyDeviceImportInfo = mImportInfos.GetAliasDeviceImportInfoById(safetyAliasDevice.BaseId);
                            if (safetyDeviceImportInfo != null && safetyDeviceImportInfo.ImportedObject != null)
                            {
                                var msSafetyAliasDevice = new MsSafetyAliasDevice();
                                // The imported device's SdsId links this variant entry to the
                                // device in the model.
                                msSafetyAliasDevice.SdsId = safetyDeviceImportInfo.ImportedObject.SdsId;
                                if (safetyAliasDevice.SafeAddressSpecified) { msSafetyAliasDevice.SafeAddress = (uint)safetyAliasDevice.SafeAddress; }
                                if (safetyAliasDevice.WatchdogSpecified) { msSafetyAliasDevice.Watchdog = (uint)safetyAliasDevice.Watchdog; }
                                if (safetyAliasDevice.IoPathSpecified)
                                {
                                    var aliasDeviceObjectId = GetObjectIdFromIoPath(conversionMessages, safetyAliasDevice.IoPath);
                                    if (aliasDeviceObjectId != null) { msSafetyAliasDevice.ObjectId = (uint)aliasDeviceObjectId; }
                                }
                                if (safetyAliasDevice.CustomFsoeConnectionGuidSpecified) { msSafetyAliasDevice.CustomFsoeConnectionGuid = safetyAliasDevice.CustomFsoeConnectionGuid; }
                                // Each safe parameter is copied with whichever of its name and
                                // value is present, so an entry can have neither.
                                if (safetyAliasDevice.SafeParametersSpecified && safetyAliasDevice.SafeParameters.Any())
                                {
                                    msSafetyAliasDevice.Parameters = new List<MsSafeParameter>();
                                    foreach (var safeParameter in safetyAliasDevice.SafeParameters)
                                    {
                                        var msSafeParameter = new MsSafeParameter();
                                        if (safeParameter.NameSpecified) { msSafeParameter.Name = safeParameter.Name; }
                                        if (safeParameter.ValueSpecified) { msSafeParameter.Value = safeParameter.Value; }
                                        msSafetyAliasDevice.Parameters.Add(msSafeParameter);
                                    }
                                }
                                safetyAliasDevices.Add(msSafetyAliasDevice);
                            }
                        }
                    }
                    projectData.SafetyAliasDevices = safetyAliasDevices;
                }
                #endregion SafetyAliasDevices
                #region FbParameters
                if (project.FbParametersSpecified && project.FbParameters.Any())
                {
                    var msFbParameters = new List<MsFbParameter>();
                    foreach (var fbParameter in project.FbParameters)
                    {
                        FunctionBlockPort port = null;
                        // A parameter without a name is looked up only as an FB parameter port.
                        // A named one is tried as an input port, then as an output port.
                        if (!fbParameter.NameSpecified)
                        {
                            // The lookups are by the exported BaseId and return the imported port.
                            // If none matches, the parameter is dropped.
                            var fbParamImportInfo = mImportInfos.GetFbParamImportInfoById(fbParameter.BaseId);
                            if (fbParamImportInfo != null) { port = fbParamImportInfo.ImportedObject; }
                        }
                        else
                        {
                            var inPortImportInfo = mImportInfos.GetInPortImportInfoById(fbParameter.BaseId);
                            if (inPortImportInfo != null) { port = inPortImportInfo.ImportedObject; }
                            else
                            {
                                var outPortImportInfo = mImportInfos.GetOutPortImportInfoById(fbParameter.BaseId);
                                if (outPortImportInfo != null) { port = outPortImportInfo.ImportedObject; }
                            }
                        }
                        if (port != null)
                        {
                            // The ids of the owning application and function block are read from
                            // the imported port and drive the grouping below.
                            var msFbParameter = new MsFbParameter(port.SafetyApplication.Id, port.FbBase.Id);
                            msFbParameter.PortId = port.Id;

                            if (fbParameter.NameSpecified) { msFbParameter.Name = fbParameter.Name; }
                            if (fbParameter.ValueSpecified) { msFbParameter.Value = fbParameter.Value; }

                            msFbParameters.Add(msFbParameter);
                        }
                    }

                    // Parameters are grouped first by application id and then by function block
                    // id, giving one MsSafetyApplication per application and one MsFunctionblock
                    // per block. For example, three parameters of application 1 on blocks 7, 7 and
                    // 9 give one application with two blocks, holding two parameters and one.
                    // Groups keep the order in which their keys first appear.
                    var msApplications = new List<MsSafetyApplication>();
                    foreach (var sApp in msFbParameters.GroupBy(i => i.ApplicationId))
                    {
                        var msApplication = new MsSafetyApplication();
                        msApplication.ApplicationId = sApp.Key;
                        msApplication.Fbs = new List<MsFunctionblock>();
                        foreach (var sFb in sApp.GroupBy(i => i.FbId))
                        {
                            var msFunctionblock = new MsFunctionblock(msApplication);
                            msFunctionblock.FbId = sFb.Key;
                            msFunctionblock.Parameters = new List<MsFbParameter>(sFb);

                            msApplication.Fbs.Add(msFunctionblock);
                        }

                        msApplications.Add(msApplication);
                    }

                    // The list is assigned even when no parameter resolved to a port, leaving it
                    // empty.
                    projectData.Applications = msApplications;
                }
                #endregion FbParameters
                #region Comment
                if (project.CommentSpecified)
                {
                    projectData.Comment = project.Comment;
                }
                #endregion Comment

                // Every exported project adds one entry, including one whose id failed to parse.
                projectDataList.Add(projectData);
            }

            // When no variant has id 1, a first variant is built from the base project and put
            // first. The imported variants follow in ascending id order.
            if (projectDataList.FirstOrDefault(i => i.Id == 1) == null)
            {
                // CreateMS_1FromBaseProjectData receives the export and the multi-setting. A null
                // result adds no first variant.
                var ms1 = CreateMS_1FromBaseProjectData(exported, multiSetting);
                if (ms1 != null) { multiSetting.ProjectDataList.Add(ms1); }
            }

            // OrderBy is a stable sort, so variants with equal ids keep their export order. They
            // are appended after anything already in ProjectDataList.
            multiSetting.ProjectDataList.AddRange(projectDataList.OrderBy(i => i.Id));

            // The messages here can come from the null check, id parsing and
            // GetObjectIdFromIoPath.
            return conversionMessages;
        }

    }
}
