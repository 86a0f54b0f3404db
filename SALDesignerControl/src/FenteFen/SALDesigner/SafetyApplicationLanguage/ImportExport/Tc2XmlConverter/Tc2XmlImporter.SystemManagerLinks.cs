/*
 * Restores the I/O links of an imported safety project in the TwinCAT System Manager tree, fills
 * in the MSBuild project, and writes the converted project files to disk. InitializeMappings
 * collects link wrappers from four restore sources and shows a dialog for the ones still unmapped.
 * It then sends each kind of wrapper to its own Initialize*Mappings method, which builds a
 * variable path and links it through mSysManHierarchy. InitializeBuildProject writes the property
 * groups of the build project held by mImportInfos. The WriteFiles overloads add items to that
 * same project and save it only after every TwinSAFE group has been written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ImportExport;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.Build.Construction;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

    /// <summary>
    /// Class Tc2XmlImporter
    /// </summary>
    partial class Tc2XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Returns a message set that nothing in this method adds to, so callers learn nothing
        /// about link failures from it. The per-kind methods below also swallow their own errors.
        /// </summary>
        private ConversionMessages InitializeMappings()
        {
            var messages = new ConversionMessages();

            // Hands the alias device lists and the grouped variable names to the System Manager
            // info object before the restore sources read its variable info collections.
            mTc2XmlTCatSysManagerInfos.SafetyAliasDevices = mSafetyAliasDevices.ToList();
            mTc2XmlTCatSysManagerInfos.StdAliasDevices = mStdAliasDevices.ToList();
            mTc2XmlTCatSysManagerInfos.GroupingVariableNames(mExported);


            IRestoreLinks instance = null;


            // Each restore source reads one slice of the System Manager info: safety variables,
            // standard inputs and outputs, external inputs and outputs, and device info paths.
            // Their wrappers are concatenated into one list that the first source creates.
            instance = new RestoreSafetyLinks(mTc2XmlTCatSysManagerInfos.SafetyVarInfo, mSafetyProjectNode);
            var restoreLinks = instance.GetRestoreLinkParameters();
            instance = new RestoreStandardLinks(mTc2XmlTCatSysManagerInfos.StdVarInInfo, mTc2XmlTCatSysManagerInfos.StdVarOutInfo);
            restoreLinks.AddRange(instance.GetRestoreLinkParameters());
            instance = new RestoreExternalLinks(mTc2XmlTCatSysManagerInfos.StdVarExternalInInfo, mTc2XmlTCatSysManagerInfos.StdVarExternalOutInfo); ;
            restoreLinks.AddRange(instance.GetRestoreLinkParameters());
            instance = new RestoreDeviceInfoLinks(mTc2XmlTCatSysManagerInfos.DeviceInfoDataToPathNameInfo);
            restoreLinks.AddRange(instance.GetRestoreLinkParameters());

            // Links whose safety alias device is a CustomFsoeAliasDevice are dropped before the
            // dialog, so they are neither offered to the user nor restored.
            restoreLinks.RemoveAll(x => x.SafetyAliasDevice is CustomFsoeAliasDevice);
            if (restoreLinks.Count > 0)
            {
                // The dialog is built and shown only when at least one wrapper is unmapped. It is
                // modal, so the type filters below run only after it has closed.
                if (restoreLinks.Where(x => !x.IsMapped).ToList().Count > 0)
                {
                    var dialog = new RestoreLinksDialog(restoreLinks.Where(x => !x.IsMapped).ToList(), mSafetyProjectNode, mSysManHierarchy);
                    DialogHelper.ShowModal(mSafetyProjectNode.Site, dialog);
                }
            }
            // Any exception from this call is ignored and its result discarded, so a failure here
            // does not stop the link restoration below.
            try
            {
                mImportInfos.GetTargetSystemConfiguration();
            }
            catch
            {
            }
            // Wrappers are split by RestoreLinksType. Safety wrappers are all passed on. Standard
            // wrappers need a Link and external wrappers need a Connection. The four info kinds
            // pass only when IsMapped is true.
            InitializeSafetyMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.Safety).ToList());
            InitializeStdMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.Standard).Where(x => x.Link != null).ToList());
            InitializeExternalDeviceMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.External).Where(x => x.Connection != null).ToList());
            InitializeDeviceInfoDataMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.DeviceInfo).Where(x => x.IsMapped).ToList());
            InitializeTwinSAFEGroupInfoDataMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.GroupInfo).Where(x => x.IsMapped).ToList());
            InitializeFunctionBlockInfoDataMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.FBInfo).Where(x => x.IsMapped).ToList());
            InitializeConnectionInFoDataMappings(restoreLinks.Where(x => x.RestoreLinksType == RestoreLinksTypeEnum.ConnectionInfo).Where(x => x.IsMapped).ToList());
            return messages;
        }
        /// <summary>
        /// Initializes the safety mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns>ConversionMessages.</returns>
        ConversionMessages InitializeSafetyMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Copies object ids from the System Manager onto the matching safety alias devices.
            // Target system updates stay switched off while the loop runs.
            var messages = new ConversionMessages();
            try
            {
                // The finally block calls Update, so the target system handler is refreshed once
                // at the end, even if a device edit throws.
                mSafetyProjectNode.TargetSystemHandler.ActivateUpdate = false;
                foreach (var wrapper in wrappers)
                {
                    // Looks the device up by the SdsId of the wrapper's alias device. A lookup
                    // that returns null or a device that is not a SafetyAliasDevice is skipped
                    // without a message.
                    var aliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(wrapper.SafetyAliasDevice.SdsId, true) as SafetyAliasDevice;
                    if (aliasDevice != null)
                    {
                        if (wrapper.TreeItem != null)
                        {
                            // When a tree item is present, the id comes from the first ObjectId
                            // text node anywhere in that item's XML document, and the id stored in
                            // the wrapper is not used.
                            var doc = mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(wrapper.TreeItem);
                            if (doc != null)
                            {
                                uint newObjectId;
                                var newObjectIdNode = doc.SelectSingleNode("//ObjectId/text()") as XmlText;
                                // The text must parse through StringParsing.TryParseHexDecValue. A
                                // missing node or text that fails to parse leaves ObjectId
                                // unchanged and adds a failure message.
                                if (newObjectIdNode != null && StringParsing.TryParseHexDecValue(newObjectIdNode.Value, out newObjectId))
                                {
                                    aliasDevice.ObjectId = newObjectId;
                                }
                                else
                                {
                                    ImportMessages.ImportValueFromTreeItemFailed(messages, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlImporter_InitializeSafetyMappingsImportValueFromTreeItemFailed);
                                }
                            }
                            else
                            {
                                ImportMessages.ImportValueFromTreeItemFailed(messages, "//ObjectId/text()");
                            }
                        }
                        else if (wrapper.ObjectId > 0)
                        {
                            aliasDevice.ObjectId = wrapper.ObjectId;
                        }
                        // Save and EndEdit run for every device that was found, including those
                        // whose ObjectId was not changed.
                        aliasDevice.Save();
                        aliasDevice.EndEdit();
                    }
                }
            }
            finally
            {
                mSafetyProjectNode.TargetSystemHandler.Update();
            }
            return messages;
        }
        /// <summary>
        /// Initializes the standard mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages InitializeStdMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Links standard variables. For each wrapper, the import info of its Link supplies the
            // SdsId that MappingStandardPath turns into the path of the project-side variable.
            var messages = new ConversionMessages();

            foreach (var wrapper in wrappers)
            {
                // An exception for one wrapper, such as a failed lookup or link, is swallowed and
                // the loop goes on with the next wrapper.
                try
                {
                    var stdDstInfo = mImportInfos.GetImportInfo(wrapper.Link);
                    AppendMappingInfos(wrapper.MappingStandardPath(stdDstInfo.SdsId, mExported.IoPath), wrapper.TreeItem);
                }
                catch
                {
                }
            }
            return messages;
        }

        /// <summary>
        /// Links a variable path to a partner tree item, but only if both resolve to ITcVariable
        /// and are not already linked to each other.
        /// </summary>
        private void AppendMappingInfos(string variablePath, ITcSmTreeItem partnerTreeItem)
        {
            // When the path resolves, it is replaced by the tree item's own PathName, so
            // LinkVariables receives the form the System Manager reports. If it does not resolve,
            // the cast below yields null and nothing is linked.
            var variableTreeItem = this.mSysManHierarchy.LookupTreeItem(variablePath);
            if (variableTreeItem != null)
            {
                variablePath = variableTreeItem.PathName;
            }
            var linkedDstVariables = variableTreeItem as ITcVariable;
            var linkedSrcVariable = partnerTreeItem as ITcVariable;
            bool variablesAlreadyLinked = false;
            if (linkedDstVariables != null && linkedSrcVariable != null)
            {
                // Walks every existing link of the target variable. A link index that throws is
                // skipped, and the flag stays set once any partner equals the given tree item.
                for (int i = 0; i < linkedDstVariables.LinkCount; i++)
                {
                    try
                    {
                        var linkPartner = linkedDstVariables.GetLinkedVariable(i);
                        // The == here compares references, because both operands are
                        // interface-typed.
                        variablesAlreadyLinked |= linkPartner == partnerTreeItem;
                    }
                    catch
                    {

                    }
                }

            }
            if (!variablesAlreadyLinked && linkedDstVariables != null && linkedSrcVariable != null)
            {

                // The two zero arguments are passed as given to LinkVariables for every link that
                // this file creates.
                this.mSysManHierarchy.LinkVariables(variablePath, partnerTreeItem.PathName, 0, 0, 0);
            }
        }


        /// <summary>
        /// Initializes the external device mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages InitializeExternalDeviceMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Works like InitializeStdMappings, but the import info is looked up from the
            // wrapper's Connection. The path is built from that SdsId, the exported I/O path and
            // the wrapper's IsInput flag.
            var messages = new ConversionMessages();

            foreach (var wrapper in wrappers)
            {
                try
                {
                    var safetyAliasDevice = mImportInfos.GetImportInfo(wrapper.Connection);
                    AppendMappingInfos(wrapper.MappingExternalDevicePath(safetyAliasDevice.SdsId, mExported.IoPath, wrapper.IsInput), wrapper.TreeItem);
                }
                catch
                {
                }
            }
            return messages;
        }

        /// <summary>
        /// Initializes the device information data mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages InitializeDeviceInfoDataMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Links each device info variable directly from MappingDeviceInfoPath to the wrapper's
            // SysManPath. No check for an existing link is made here, unlike AppendMappingInfos.
            var messages = new ConversionMessages();
            foreach (var wrapper in wrappers)
            {
                // A failing link throws into an empty catch, so that wrapper is silently skipped.
                try
                {
                    this.mSysManHierarchy.LinkVariables(wrapper.MappingDeviceInfoPath(mExported.IoPath), wrapper.SysManPath, 0, 0, 0);
                }
                catch
                {
                }
            }
            return messages;
        }
        /// <summary>
        /// Initializes the twin safe group information data mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns>ConversionMessages.</returns>
        ConversionMessages InitializeTwinSAFEGroupInfoDataMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Links TwinSAFE group info variables the same way as device info, using
            // MappingGroupInfoPath as the project-side path.
            ConversionMessages messages = new ConversionMessages();
            foreach (var wrapper in wrappers)
            {
                try
                {
                    this.mSysManHierarchy.LinkVariables(wrapper.MappingGroupInfoPath(mExported.IoPath), wrapper.SysManPath, 0, 0, 0);
                }
                catch
                {

                }
            }
            return messages;
        }
        /// <summary>
        /// Initializes the function block information data mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns>ConversionMessages.</returns>
        ConversionMessages InitializeFunctionBlockInfoDataMappings(List<RestoreLinksWrapper> wrappers)
        {
            // For function block info, the import info of the wrapper's Network supplies the name
            // that MappingFunctionBlockInfoPath places in the project-side path.
            var messages = new ConversionMessages();
            foreach (var wrapper in wrappers)
            {
                try
                {
                    // If the Network has no import info, or the link fails, the exception is
                    // swallowed and the wrapper is skipped.
                    var fbMappings = mImportInfos.GetImportInfo(wrapper.Network);
                    this.mSysManHierarchy.LinkVariables(wrapper.MappingFunctionBlockInfoPath(mExported.IoPath, fbMappings.Name), wrapper.SysManPath, 0, 0, 0);
                }
                catch
                {

                }
            }
            return messages;
        }
        /// <summary>
        /// Initializes the connection information data mappings.
        /// </summary>
        /// <param name="wrappers">The wrappers.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages InitializeConnectionInFoDataMappings(List<RestoreLinksWrapper> wrappers)
        {
            // Links connection info variables. The bit layout of each connection's process image
            // is computed once and cached by Connection, so wrappers that share a connection reuse
            // the same list.
            var messages = new ConversionMessages();
            var offsetStartForDictionary = new Dictionary<Connection, List<Tuple<string, int, int>>>();
            var offsetStart = new List<Tuple<string, int, int>>();
            foreach (var wrapper in wrappers)
            {
                try
                {
                    // A connection whose import info is null is skipped. Wrappers whose lookup
                    // throws are swallowed by the catch below.
                    var aliasDevice = mImportInfos.GetImportInfo(wrapper.Connection);
                    if (aliasDevice != null)
                    {
                        // On a cache hit, TryGetValue puts the stored layout into offsetStart,
                        // which goes straight to the path builder. Only the first wrapper of a
                        // connection has its SafetyAliasDevice replaced.
                        if (!offsetStartForDictionary.TryGetValue(wrapper.Connection, out offsetStart))
                        {
                            var importedAdafAliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(aliasDevice.SdsId);
                            wrapper.SafetyAliasDevice = (SafetyAliasDevice)importedAdafAliasDevice;
                            int intOffsetIn = 0;
                            int intOffsetOut = 0;
                            const string inputSafeDataFormat = "Input Safe Data {0}";
                            const string outputSafeDataFormat = "Output Safe Data {0}";
                            // Each entry holds a name, a bit size and a start bit offset. The
                            // offset is the running sum of the sizes before it, so the order of
                            // the blocks below fixes every later offset.
                            offsetStart = new List<Tuple<string, int, int>>();
                            // State and Diag take 8 bits each when mapped. For example, with both
                            // mapped and one 16-bit safe input X, the list is State 8 at 0, Diag 8
                            // at 8, and Input Safe Data X 16 at 16.
                            if (wrapper.SafetyAliasDevice.MapState)
                            {
                                offsetStart.Add(new Tuple<string, int, int>("State", 8, intOffsetOut + intOffsetIn));
                                intOffsetIn += 8;
                            }
                            if (wrapper.SafetyAliasDevice.MapDiag)
                            {
                                offsetStart.Add(new Tuple<string, int, int>("Diag", 8, intOffsetOut + intOffsetIn));
                                intOffsetIn += 8;
                            }
                            if (wrapper.SafetyAliasDevice.MapInputs)
                            {
                                // Only inputs whose SafetyType shares a bit with SafetyAny are
                                // counted. Regular IOs come first, then InternalIOs.
                                foreach (var aliasDevice_in in importedAdafAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                {
                                    offsetStart.Add(new Tuple<string, int, int>(inputSafeDataFormat.Frmt(aliasDevice_in.Name), aliasDevice_in.BitSize, intOffsetOut + intOffsetIn));
                                    intOffsetIn += aliasDevice_in.BitSize;
                                }
                                foreach (var aliasDevice_in in importedAdafAliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                {
                                    offsetStart.Add(new Tuple<string, int, int>(inputSafeDataFormat.Frmt(aliasDevice_in.Name), aliasDevice_in.BitSize, intOffsetOut + intOffsetIn));
                                    intOffsetIn += aliasDevice_in.BitSize;
                                }
                            }
                            if (wrapper.SafetyAliasDevice.MapOutputs)
                            {
                                // Output entries keep counting from where the inputs ended,
                                // because intOffsetIn is the counter that grows here as well. A
                                // 16-bit output after the example above would start at bit 32.
                                foreach (var aliasDevice_out in importedAdafAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                {
                                    offsetStart.Add(new Tuple<string, int, int>(outputSafeDataFormat.Frmt(aliasDevice_out.Name), aliasDevice_out.BitSize, intOffsetOut + intOffsetIn));
                                    intOffsetIn += aliasDevice_out.BitSize;
                                }
                                foreach (var aliasDevice_out in importedAdafAliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0))
                                {
                                    offsetStart.Add(new Tuple<string, int, int>(outputSafeDataFormat.Frmt(aliasDevice_out.Name), aliasDevice_out.BitSize, intOffsetOut + intOffsetIn));
                                    intOffsetIn += aliasDevice_out.BitSize;
                                }
                            }
                            // The layout is cached only after it has been fully built. An
                            // exception before this point leaves the connection uncached, and the
                            // next wrapper for it tries again.
                            offsetStartForDictionary.Add(wrapper.Connection, offsetStart);
                        }
                        // MappingConnectionInfoPath receives the layout list together with the
                        // SdsId, so it can pick the variable that matches this wrapper.
                        mSysManHierarchy.LinkVariables(wrapper.MappingConnectionInfoPath(aliasDevice.SdsId, mExported.IoPath, offsetStart), wrapper.SysManPath, 0, 0, 0);
                    }
                }
                catch
                {
                }
            }

            return messages;
        }
        /// <summary>
        /// Initializes the build project.
        /// </summary>
        /// <param name="exported">The exported.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages InitializeBuildProject(Tc2XmlHeaderNode exported)
        {
            // Fills an empty build project with its default property groups and returns failure
            // messages rather than throwing.
            var messages = new ConversionMessages();
            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "exported");
            }
            if (messages.Failed)
            {
                return messages;
            }

            var buildProject = mImportInfos.GetBuildProject();
            // The project must exist and must not have property groups yet. Otherwise a failure
            // message is added, but the method does not return here.
            if (buildProject == null || buildProject.Xml.PropertyGroups.Count > 0)
            {
                ImportMessages.BuildProjectInitializationFailed(messages);
            }

            try
            {
                // Initialize default property groups.
                buildProject.Xml.DefaultTargets = "Build";

                var propertyGroup = buildProject.Xml.AddPropertyGroup();
                // The condition sets Configuration to Debug only when no configuration was passed
                // to MSBuild.
                propertyGroup.SetProperty("Configuration", "Debug").Condition = "'$(Configuration)' == ''";
                propertyGroup.SetProperty("SchemaVersion", "2.0");
                // The "B" format writes a new GUID in braces, so every import gets a fresh
                // ProjectGuid.
                propertyGroup.SetProperty("ProjectGuid", Guid.NewGuid().ToString("B"));
                propertyGroup.SetProperty("OutputType", "Exe");
                propertyGroup.SetProperty("OldToolsVersion", "2.0");
                // If EL6900 hardware is not in the supported type list, the method returns here.
                // The first property group then holds only the properties already set.
                if (!mSupportedTypeSubTypes.Contains(Tuple.Create(TypeEnum.Hardware, SubTypeEnum.EL6900)))
                {
                    ImportMessages.TargetSystemTypeNotSupported(messages, TypeEnum.Hardware, SubTypeEnum.EL6900);
                }
                if (messages.Failed)
                {
                    return messages;
                }
                propertyGroup.SetProperty("TargetSystem", SubTypeEnum.EL6900.ToString());
                propertyGroup.SetProperty("ProgrammingLanguage", "Graphical Editor");
                propertyGroup.SetProperty("Worker", "Name of the author");
                var info = new FileInfo(mResultProjectFile);
                // The project name is the file name cut at the first occurrence of its extension.
                // For example, Project.ext gives Project.
                var name = info.Name.Substring(0, info.Name.IndexOf(info.Extension));
                propertyGroup.SetProperty("IntProjName", name);
                // NextSdsId is one more than the alias count. With 3 aliases the value written is
                // 4.
                propertyGroup.SetProperty("NextSdsId", System.Xml.XmlConvert.ToString(mImportInfos.GetAliasCount() + 1));
                // The version is written with all four of its components.
                propertyGroup.SetProperty("SPlcProjVersion", SafetyProjectNode.LatestSafetyProjectVersion.ToString(4));

                propertyGroup = buildProject.Xml.AddPropertyGroup();
                // The second property group applies only when Configuration is Release.
                propertyGroup.Condition = "'$(Configuration)' == 'Release'";
                propertyGroup.SetProperty("DebugSymbols", "false");
                propertyGroup.SetProperty("OutputPath", "bin\\Release\\");
                propertyGroup.SetProperty("EnableUnmanagedDebugging", "false");
                propertyGroup.SetProperty("CodeAnalysisRuleSet", "AllRules.ruleset");
                buildProject.Xml.AddItemGroup();
            }
            catch (Exception ex)
            {
                // Any exception while filling the groups is reported as critical, followed by an
                // initialization failure message.
                ImportMessages.CriticalExceptionCaught(messages, ex);
                ImportMessages.BuildProjectInitializationFailed(messages);
            }
            return messages;
        }

        /// <summary>
        /// Writes the files.
        /// </summary>
        /// <param name="exported">The exported.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages WriteFiles(Tc2XmlHeaderNode exported)
        {
            // Writes the target system configuration and every group, then saves the build
            // project. If any group fails, the method returns early and the project file is not
            // saved.
            var messages = new ConversionMessages();
            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "exported");
            }
            if (messages.Failed)
            {
                return messages;
            }

            var buildProject = mImportInfos.GetBuildProject();
            // The output folder is created first, because the config XML and all group files are
            // written under it.
            System.IO.Directory.CreateDirectory(ResultProjectFolder);
            var targetSystemConfigFileName = "TargetSystemConfig.xml";
            var targetSystemConfigFilePath = Path.Combine(ResultProjectFolder, targetSystemConfigFileName);
            mImportInfos.GetTargetSystemConfiguration().CreateTargetSystemConfigXml(targetSystemConfigFilePath);
            var metaData = new[] { new KeyValuePair<string, string>("Visible", System.Xml.XmlConvert.ToString(false)) };
            // The config file is added as a None item whose Visible metadata is false, which keeps
            // it out of the Solution Explorer view.
            buildProject.AddItem("None", @"{0}".Frmt(ProjectCollection.Escape(targetSystemConfigFileName)), metaData);


            // crawling through every group
            foreach (var exportedGroup in exported.GroupsInformation)
            {
                // Every group is written before the failure check, so messages from all groups are
                // collected, not just those of the first failure.
                messages.AddMessages(WriteFiles(exportedGroup));
            }
            if (messages.Failed)
            {
                return messages;
            }


            buildProject.AddItem("Folder", "User FBs");
            // Saving comes last, so the project file lists only items whose files have already
            // been written.
            buildProject.Save(ResultProjectFile);
            return messages;
        }

        /// <summary>
        /// Writes the files.
        /// </summary>
        /// <param name="twinSafeGroup">The twin safe group.</param>
        /// <returns><see cref="ConversionMessages" />.</returns>
        ConversionMessages WriteFiles(Group twinSafeGroup)
        {
            // Writes one TwinSAFE group: its folders, its model and diagram, and the files of the
            // alias devices that belong to it. Each is registered in the build project.
            var messages = new ConversionMessages();
            if (twinSafeGroup == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "twinSafeGroup");
            }
            if (messages.Failed)
            {
                return messages;
            }

            var buildProject = mImportInfos.GetBuildProject();
            var twinSafeGroupInfos = mImportInfos.GetImportInfo(twinSafeGroup);
            // RelativePath from the group's import info is the root of everything this method
            // writes, both on disk and as project items.
            var relativeGroupFolder = twinSafeGroupInfos.RelativePath;

            // create group sub folder
            Directory.CreateDirectory(Path.Combine(ResultProjectFolder, relativeGroupFolder));
            buildProject.AddItem("Folder", ProjectCollection.Escape(relativeGroupFolder));

            // create subfolder for alias devices
            var relativeAliasDevicesFolder = Path.Combine(relativeGroupFolder, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices);
            Directory.CreateDirectory(Path.Combine(ResultProjectFolder, relativeAliasDevicesFolder));
            // Folder items are added with escaped paths, so characters that are special to MSBuild
            // in the resource-based folder name stay literal.
            buildProject.AddItem("Folder", ProjectCollection.Escape(relativeAliasDevicesFolder));

            // save diagram and model of twinsafe group
            var safetyApplication = twinSafeGroupInfos.ImportedObject;

            SafetyApplicationLanguageDiagram diagram = null;
            // The diagram is created inside a committed transaction, because a Modeling store
            // accepts new elements only within one.
            using (var t = safetyApplication.Store.TransactionManager.BeginTransaction())
            {
                
                diagram = new SafetyApplicationLanguageDiagram(twinSafeGroupInfos.ImportedObject.Store);
                t.Commit();
            }

            // Model and diagram paths come from the group name. For example, RelativePath G1 with
            // Name G1 gives G1\G1.sal and G1\G1.sal.diagram.
            var relativeModelFilePath = Path.Combine(twinSafeGroupInfos.RelativePath, twinSafeGroupInfos.Name) + ".sal";
            var fullModelFilePath = Path.Combine(ResultProjectFolder, relativeModelFilePath);
            var relativeDiagramFilePath = relativeModelFilePath + ".diagram";
            var fullDiagramFilePath = Path.Combine(ResultProjectFolder, relativeDiagramFilePath);
            var result = new SerializationResult();

            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(result, safetyApplication, fullModelFilePath, diagram, fullDiagramFilePath);

            // If serialization fails, the method returns before any model, diagram or alias device
            // items are added to the project.
            if (result.Failed)
            {
                ImportMessages.SaveModelAndDiagramFailed(messages, fullModelFilePath, fullDiagramFilePath);
            }
            if (messages.Failed)
            {
                return messages;
            }

            buildProject.AddItem("None", ProjectCollection.Escape(relativeModelFilePath));
            // DependentUpon nests the hidden diagram under its model file in Solution Explorer.
            var metaData = new[] { new KeyValuePair<string, string>("Visible", XmlConvert.ToString(false)),
                                   new KeyValuePair<string, string>("DependentUpon", ProjectCollection.Escape(relativeModelFilePath)) };
            buildProject.AddItem("None", ProjectCollection.Escape(relativeDiagramFilePath), metaData);

            // Alias devices are matched to this group by Group.Id. Each match is written through
            // the WriteFiles overload for its type, and its messages are merged.
            foreach (var safetyAliasDevice in mSafetyAliasDevices)
            {
                if (twinSafeGroup.Id == safetyAliasDevice.Group.Id)
                {
                    messages.AddMessages(WriteFiles(safetyAliasDevice));
                }
            }

            // Standard alias devices are handled the same way, after all safety alias devices of
            // the group.
            foreach (var stdAliasDevice in mStdAliasDevices)
            {
                if (twinSafeGroup.Id == stdAliasDevice.Group.Id)
                {
                    messages.AddMessages(WriteFiles(stdAliasDevice));
                }
            }

            return messages;
        }
    }
}
