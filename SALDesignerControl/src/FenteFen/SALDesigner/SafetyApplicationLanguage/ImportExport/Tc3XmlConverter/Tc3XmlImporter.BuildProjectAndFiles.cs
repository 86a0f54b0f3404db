/*
 * Turns an already imported TwinCAT export into a safety project on disk: it fills an empty
 * MSBuild project with its property groups, writes the model, diagram, alias device, global
 * variable list, target system and multi-setting files, and registers each one as a project item.
 * All methods share the registry mImportInfos, which holds the build project and the objects
 * created during import, and they write below ResultProjectFolder. WriteFiles(TwinCATExport) is
 * the top-level writer and hands each group, user FB, alias device and global variable list to its
 * own overload, merging the ConversionMessages they return instead of throwing.
 * InitializeUserFbCrcs can only use the CRCs that WriteFiles(UserFB) has read back from the saved
 * .ufb files, so its work depends on those files having been written first.
 * CreateMS_1FromBaseProjectData separately builds base multi-setting data from the first exported
 * multi-setting and the imported objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using AliasDeviceHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using StringUtils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Microsoft.Build.Construction;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Private implementation

        /// <summary>
        /// Builds the multi-setting data set with Id 1 from the first exported multi-setting,
        /// taking values from the objects the import created rather than from the XML. If the
        /// export has no multi-setting entry, the new MsProjectData is returned untouched.
        /// </summary>
        private MsProjectData CreateMS_1FromBaseProjectData(TwinCATExport exported, MultiSetting ms)
        {
            var convMsgs = new ConversionMessages();
            var result = new MsProjectData();

            // Only the first multi-setting entry is treated as the base; any further entries are
            // not read here.
            var baseMs = exported.MultiSetting.FirstOrDefault();
            if (baseMs != null)
            {
                result.Id = 1;
                result.TargetSystem = new MsTargetSystem();
                if (exported.TargetSystemConfiguration != null)
                {
                    if (!string.IsNullOrEmpty(exported.TargetSystemConfiguration.IoPath))
                    {
                        // try to find out objectid for io descriptor to set the target system option correctly
                        var foundTargetId = GetObjectIdFromIoPath(convMsgs, exported.TargetSystemConfiguration.IoPath);
                        // A null id from the IoPath lookup leaves the target system ObjectId at
                        // whatever MsTargetSystem starts with.
                        if (foundTargetId != null)
                        {
                            result.TargetSystem.ObjectId = (uint)foundTargetId;
                        }
                    }

                    // SafeAddress is cast to uint and SubType is copied even when IoPath is empty.
                    result.TargetSystem.SafeAddress = (uint)exported.TargetSystemConfiguration.SafeAddress;
                    result.TargetSystem.SubType = exported.TargetSystemConfiguration.SubType;
                }

                // Both the Specified flag and a non-empty list are required; otherwise
                // SafetyAliasDevices keeps whatever value MsProjectData starts with.
                if (baseMs.AliasDevicesSpecified && baseMs.AliasDevices.Any())
                {
                    result.SafetyAliasDevices = new List<MsSafetyAliasDevice>();
                    // Only safety alias devices are taken; other alias device kinds in the XML are
                    // skipped.
                    foreach (var xmlAd in baseMs.AliasDevices.Where(i => i is Tc3XmlMsSafetyAliasDevice))
                    {
                        var xmlSafetyAd = xmlAd as Tc3XmlMsSafetyAliasDevice;
                        // BaseId links the XML entry to the alias device created earlier in the
                        // import; entries with no imported object are dropped without a message.
                        var imported = mImportInfos.GetAliasDeviceImportInfoById(xmlSafetyAd.BaseId);
                        if (imported != null && imported.ImportedObject != null)
                        {
                            var alias = imported.ImportedObject as AliasDeviceHandling.SafetyAliasDevice;
                            var msAlias = new MsSafetyAliasDevice();
                            msAlias.SdsId = alias.SdsId;
                            msAlias.SafeAddress = alias.SafeAddress;
                            msAlias.Watchdog = (uint)alias.Watchdog;
                            msAlias.ObjectId = alias.ObjectId;
                            // Only custom FSoE alias devices carry a connection GUID, so other
                            // devices leave it unset.
                            if (alias is CustomFsoeAliasDevice)
                            {
                                msAlias.CustomFsoeConnectionGuid = ((CustomFsoeAliasDevice)alias).CustomFsoeConnectionGuid;
                            }
                            // The Parameters list is created as soon as the XML names any
                            // parameter, so it can stay empty when none of the names match.
                            if (xmlSafetyAd.SafeParametersSpecified && xmlSafetyAd.SafeParameters.Any())
                            {
                                msAlias.Parameters = new List<MsSafeParameter>();
                                IList<Tuple<string, string, object, IEnumerable<object>>> msParams;
                                // The alias device supplies its own parameter tuples of name,
                                // display name and value (the fourth item is not read here); XML
                                // parameter names only select which tuples are copied, so values
                                // come from the imported device.
                                if (alias.GetMultiSettingParameters(out msParams))
                                {
                                    foreach (var xmlSafeParam in xmlSafetyAd.SafeParameters)
                                    {
                                        // Names match by exact, case-sensitive string comparison
                                        // and the first matching tuple wins; e.g. an XML name with
                                        // no tuple of that Item1 adds nothing.
                                        var found = msParams.FirstOrDefault(i => i.Item1 == xmlSafeParam.Name);
                                        if (found != null)
                                        {
                                            var msSafeParam = new MsSafeParameter();
                                            msSafeParam.Name = found.Item1;
                                            msSafeParam.DisplayName = found.Item2;
                                            msSafeParam.Value = found.Item3;
                                            msAlias.Parameters.Add(msSafeParam);
                                        }
                                    }
                                }
                            }
                            // The alias device is added whether or not any of its parameters
                            // matched.
                            result.SafetyAliasDevices.Add(msAlias);
                        }
                    }
                }

                // FBs and Ports
                if (baseMs.FbParametersSpecified && baseMs.FbParameters.Any())
                {
                    // Parameters are first gathered into one flat list and then grouped by
                    // application and function block below.
                    var lstTmpParam = new List<MsFbParameter>();
                    foreach (var t in baseMs.FbParameters)
                    {
                        FunctionBlockPort port = null;
                        // Unnamed entries are looked up as FB parameter ports; named entries are
                        // looked up as input ports first and, if none is found, as output ports.
                        if (!t.NameSpecified)
                        {
                            port = mImportInfos.GetFbParamImportInfoById(t.BaseId).ImportedObject;
                        }
                        else
                        {
                            var inImport = mImportInfos.GetInPortImportInfoById(t.BaseId);
                            if (inImport != null)
                            {
                                port = inImport.ImportedObject;
                            }
                            else
                            {
                                var outImport = mImportInfos.GetOutPortImportInfoById(t.BaseId);
                                if (outImport != null)
                                {
                                    port = outImport.ImportedObject;
                                }
                            }
                        }

                        if (port != null)
                        {
                            // The application id and function block id taken from the port are the
                            // keys used for grouping further down.
                            var msFbParameter = new MsFbParameter(port.SafetyApplication.Id, port.FbBase.Id);
                            msFbParameter.PortId = port.Id;

                            if (t.NameSpecified)
                            {
                                msFbParameter.Name = t.Name;
                            }

                            // The stored value depends on the port kind: a ParameterPort gives its
                            // Timing, an InPort its MaxDeviation as text, and an OutPort one of
                            // its replacement values chosen by the entry name.
                            if (port is ParameterPort)
                            {
                                msFbParameter.Value = ((ParameterPort)port).Timing;
                            }
                            else if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                            {
                                msFbParameter.Value = ((FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)port).MaxDeviation.ToString();
                            }
                            else if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                            {
                                // For an OutPort whose name is neither replacement value name,
                                // Value is left unset but the parameter is still added.
                                if (msFbParameter.Name == "ReplacementValue")
                                {
                                    msFbParameter.Value = ((FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)port).ReplacementValue.ToString();
                                }
                                else if (msFbParameter.Name == "ReplacementValueGroupNotInRun")
                                {
                                    msFbParameter.Value = ((FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)port).ReplacementValueGroupNotInRun.ToString();
                                }
                            }

                            lstTmpParam.Add(msFbParameter);
                        }
                    }

                    // Grouping example: parameters keyed (app 5, fb 2), (app 5, fb 2) and (app 5,
                    // fb 7) give one application with two function blocks, the first holding two
                    // parameters; groups keep the order in which keys first appear.
                    var applications = new List<MsSafetyApplication>();
                    foreach (var app in lstTmpParam.GroupBy(i => i.ApplicationId))
                    {
                        var appMs = new MsSafetyApplication();
                        appMs.ApplicationId = app.Key;
                        appMs.Fbs = new List<MsFunctionblock>();
                        foreach (var fb in app.GroupBy(i => i.FbId))
                        {
                            // Each function block is given its parent application object.
                            var fbMs = new MsFunctionblock(appMs);
                            fbMs.FbId = fb.Key;
                            // The group is copied into a new list so the function block owns its
                            // own parameter collection.
                            fbMs.Parameters = new List<MsFbParameter>(fb);
                            appMs.Fbs.Add(fbMs);
                        }

                        applications.Add(appMs);
                    }

                    // Applications is only assigned when FB parameters were specified; otherwise
                    // it keeps its initial value.
                    result.Applications = applications;
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the shared build project with a general property group, a Release property group
        /// and an empty item group, and records a failure when exported is null, the project is
        /// missing or already has property groups, the target system is not supported, or anything
        /// throws.
        /// </summary>
        private ConversionMessages InitializeBuildProject(TwinCATExport exported)
        {
            var convMsgs = new ConversionMessages();
            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "exported");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            var buildProject = mImportInfos.GetBuildProject();
            // A project that already has property groups has been initialized before; that case is
            // recorded as a failure message.
            if (buildProject == null || buildProject.Xml.PropertyGroups.Count > 0)
            {
                ImportMessages.BuildProjectInitializationFailed(convMsgs);
            }

            try
            {
                buildProject.Xml.DefaultTargets = "Build";

                // general information
                ProjectPropertyGroupElement generalInformationGroup = buildProject.Xml.AddPropertyGroup();
                // The condition makes Debug the configuration only when none is supplied from
                // outside, such as on the command line.
                generalInformationGroup.SetProperty("Configuration", "Debug").Condition = "'$(Configuration)' == ''";
                generalInformationGroup.SetProperty("SchemaVersion", "2.0");
                // Each imported project gets a fresh GUID; the "B" format encloses it in braces.
                generalInformationGroup.SetProperty("ProjectGuid", Guid.NewGuid().ToString("B"));
                generalInformationGroup.SetProperty("OutputType", "Exe");
                generalInformationGroup.SetProperty("OldToolsVersion", "2.0");

                //TwinSafe---Target System
                if (!SupportedTargetTypes().Contains(Tuple.Create(exported.TargetSystemConfiguration.Type, exported.TargetSystemConfiguration.SubType)))
                {
                    ImportMessages.TargetSystemTypeNotSupported(convMsgs, exported.TargetSystemConfiguration.Type, exported.TargetSystemConfiguration.SubType);
                }
                // Returning here leaves TargetSystem unwritten; the properties already set above
                // remain in the project.
                if (convMsgs.Failed)
                {
                    return convMsgs;
                }
                generalInformationGroup.SetProperty("TargetSystem",exported.TargetSystemConfiguration.SubType.ToString());

                //TwinSafe---ProgrammingLanguage
                generalInformationGroup.SetProperty("ProgrammingLanguage", "Graphical Editor");

                //TwinSafe---Worker
                generalInformationGroup.SetProperty("Worker", exported.GeneralInformation.AuthorSpecified ? exported.GeneralInformation.Author : string.Empty);

                //TwinSafe---IntProjName
                generalInformationGroup.SetProperty("IntProjName", exported.GeneralInformation.ProjectNameInternalSpecified ? exported.GeneralInformation.ProjectNameInternal : string.Empty);

                //TwinSafe---NextSdsId
                generalInformationGroup.SetProperty("NextSdsId", XmlConvert.ToString(mImportInfos.GetAliasCount() + 1));

                //TwinSafe---SPlcProjVersion
                generalInformationGroup.SetProperty("SPlcProjVersion", SafetyProjectNode.LatestSafetyProjectVersion.ToString(4));

                // release configuration
                var releaseGroup = buildProject.Xml.AddPropertyGroup();
                // These settings apply only when the configuration is Release; no Debug-specific
                // group is added.
                releaseGroup.Condition = "'$(Configuration)' == 'Release'";
                releaseGroup.SetProperty("DebugSymbols", "false");
                releaseGroup.SetProperty("OutputPath", "bin\\Release\\");
                releaseGroup.SetProperty("EnableUnmanagedDebugging", "false");
                releaseGroup.SetProperty("CodeAnalysisRuleSet", "AllRules.ruleset");

                buildProject.Xml.AddItemGroup();
            }
            catch (Exception ex)
            {
                // Any exception is turned into two messages, a critical exception and an
                // initialization failure, instead of being rethrown.
                ImportMessages.CriticalExceptionCaught(convMsgs, ex);
                ImportMessages.BuildProjectInitializationFailed(convMsgs);
                return convMsgs;
            }

            return convMsgs;
        }

        /// <summary>
        /// Writes every project file and then saves the project file itself; each stage returns
        /// early on failure, so the project file is only saved when all earlier stages succeeded,
        /// though files already written stay on disk.
        /// </summary>
        private ConversionMessages WriteFiles(TwinCATExport exported)
        {
            var convMsgs = new ConversionMessages();
            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "exported");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            // The same build project instance is fetched by every overload, so all added items
            // accumulate in one project.
            var buildProject = mImportInfos.GetBuildProject();

            // create base folders
            Directory.CreateDirectory(ResultProjectFolder);
            // The bare file name is used for the project item and the full path for writing the
            // file.
            const string fileNameOfTargetSystemConfiguration = @"TargetSystemConfig.xml";
            var fileNameOfTargetSystemConfigurationWithFullPath = Path.Combine(ResultProjectFolder , fileNameOfTargetSystemConfiguration);
            mImportInfos.GetTargetSystemConfiguration().CreateTargetSystemConfigXml(fileNameOfTargetSystemConfigurationWithFullPath);
            // Visible set to false hides the item in the Visual Studio Solution Explorer.
            var metaData = new[] {new KeyValuePair<string, string>("Visible", XmlConvert.ToString(false))};
            buildProject.AddItem("None", ProjectCollection.Escape(fileNameOfTargetSystemConfiguration), metaData); // needed to avoid exception while opening due to missing items

            // Every group is written before failure is checked, so one failing group does not stop
            // the others from being written.
            foreach (var exportedTwinSafeGroup in exported.ApplicationConfiguration.TwinSafeGroups)
            {
                convMsgs.AddMessages(WriteFiles(exportedTwinSafeGroup));
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            // Global variable lists come from the import registry rather than from the export
            // object.
            var gvls = mImportInfos.GetGvls();
            foreach (var gvl in gvls)
            {
                convMsgs.AddMessages(WriteFiles(gvl));
            }

            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            // user fbs
            Directory.CreateDirectory(Path.Combine(ResultProjectFolder, "User FBs"));
            // The User FBs folder and its item are created even when the export specifies no user
            // FBs.
            buildProject.AddItem("Folder", "User FBs");

            if (exported.ApplicationConfiguration.UserFBsSpecified)
            {
                foreach (var userFb in exported.ApplicationConfiguration.UserFBs)
                {
                    convMsgs.AddMessages(WriteFiles(userFb));
                }

                if (convMsgs.Failed)
                {
                    return convMsgs;
                }
            }

            // multi setting
            if (exported.MultiSettingSpecified)
            {
                // The multi-setting file has a fixed name and is written from the import data; its
                // item carries no Visible metadata, so it stays shown.
                var fileName = @"Multi Setting.sms";
                var fileNameWithFullPath = Path.Combine(ResultProjectFolder, fileName);
                mImportInfos.GetMultiSetting().CreateFromImportData(fileNameWithFullPath);
                buildProject.AddItem("None", ProjectCollection.Escape(fileName));
            }

            //References
            if (exported.ReferencesSpecified)
            {
                // References go into their own new item group; each becomes a
                // UserFbLibraryReference item named by its path, carrying company, name, version,
                // id and CRC as metadata.
                var group = buildProject.Xml.AddItemGroup();
                foreach (Reference r in exported.References)
                {
                    var item = group.AddItem("UserFbLibraryReference", r.Path);
                    item.AddMetadata("Company", r.Company);
                    item.AddMetadata("Name", r.Name);
                    item.AddMetadata("Version", r.Version);
                    item.AddMetadata("Id", r.ID.ToString());
                    item.AddMetadata("Crc", r.Crc.ToString());
                }
            }

            // save build project
            buildProject.Save(ResultProjectFile);
            // Reached only when no stage failed, after the project file has been saved to
            // ResultProjectFile.
            return convMsgs;
        }

        /// <summary>
        /// Saves one imported user FB as a .ufb model with a newly created diagram, registers both
        /// files, then reads the Crc attribute back from the saved model and stores it in the
        /// import info as CrcOfModelFile.
        /// </summary>
        private ConversionMessages WriteFiles(UserFB userFB)
        {
            var convMsgs = new ConversionMessages();
            if (userFB == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "userFB");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            var buildProject = mImportInfos.GetBuildProject();
            var importInfo = mImportInfos.GetImportInfo(userFB);
            var importedUserFb = importInfo.ImportedObject;

            SafetyApplicationLanguageDiagram diagram = null;
            // Creating a diagram changes the modeling Store, which requires an open transaction.
            using (var t = importedUserFb.Store.TransactionManager.BeginTransaction())
            {
                diagram = new SafetyApplicationLanguageDiagram(importInfo.ImportedObject.Store);
                t.Commit();
            }

            // save files
            var relativeFilename = Path.Combine(importInfo.RelativePath, importInfo.Name) + ".ufb";
            var absoluteFilename = Path.Combine(ResultProjectFolder, relativeFilename);
            var relativeDiagramFilename = relativeFilename + ".diagram";
            var absoluteDiagramFilename = Path.Combine(ResultProjectFolder, relativeDiagramFilename);
            var serializationResults = new SerializationResult();
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResults, importedUserFb, absoluteFilename, diagram, absoluteDiagramFilename);
            // Serialization problems are gathered in SerializationResult and converted into a
            // single save failure message.
            if (serializationResults.Failed)
            {
                ImportMessages.SaveModelAndDiagramFailed(convMsgs, absoluteFilename, absoluteDiagramFilename);
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            // add saved files to build project
            buildProject.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeFilename));
            // The diagram item is hidden and nested under the model file through DependentUpon.
            var metaData = new[] {new KeyValuePair<string, string>("Visible", XmlConvert.ToString(false)), new KeyValuePair<string, string>("DependentUpon", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeFilename))};
            buildProject.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeDiagramFilename), metaData);

            // store crc in import model
            var crcOfFileOnDisk = 0u;
            using (var fs = File.OpenRead(absoluteFilename))
            {
                // A file of five bytes or fewer is not read at all; CrcOfModelFile then stays
                // unset and no message is recorded.
                if (fs.Length > 5)
                {
                    try
                    {
                        var readerSettings = new XmlReaderSettings();
                        using (var reader = XmlReader.Create(fs, readerSettings))
                        {
                            // Read followed by MoveToContent positions the reader on the root
                            // element, so GetAttribute reads the root's Crc attribute.
                            reader.Read();
                            reader.MoveToContent();
                            var hexValue = reader.GetAttribute("Crc");
                            // A missing or unparseable Crc attribute is reported as a save
                            // failure, and CrcOfModelFile stays unset.
                            if (hexValue != null && StringUtils.StringParsing.TryParseHexDecValue(hexValue, out crcOfFileOnDisk))
                            {
                                importInfo.CrcOfModelFile = crcOfFileOnDisk;
                            }
                            else
                            {
                                ImportMessages.SaveModelAndDiagramFailed(convMsgs, absoluteFilename, absoluteDiagramFilename);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception while reading the saved XML is recorded as a save failure
                        // instead of propagating; opening the file happens outside this try block.
                        ImportMessages.SaveModelAndDiagramFailed(convMsgs, absoluteFilename, absoluteDiagramFilename);
                    }
                }
            }

            return convMsgs;
        }

        /// <summary>
        /// Writes one TwinSAFE group: creates its folder and FSoE devices subfolder, saves its
        /// application as a .sal model with a new diagram, registers them, then writes every alias
        /// device of the group.
        /// </summary>
        private ConversionMessages WriteFiles(TwinSafeGroup twinSafeGroup)
        {
            var convMsgs = new ConversionMessages();
            if (twinSafeGroup == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "twinSafeGroup");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            var buildProject = mImportInfos.GetBuildProject();
            var importInfo = mImportInfos.GetImportInfo(twinSafeGroup);

            // create group folders
            string relativePath = importInfo.RelativePath;
            // CreateDirectory does nothing if the folder already exists, but the Folder item is
            // added on every call.
            Directory.CreateDirectory(Path.Combine(ResultProjectFolder, relativePath));
            buildProject.AddItem("Folder", ProjectCollection.Escape(relativePath));

            // The FSoE devices folder name comes from resources and sits inside the group folder.
            var fsoeDevicesFolderFullPath = Path.Combine(relativePath, Resources.FOLDER_FSOEDevices);
            Directory.CreateDirectory(Path.Combine(ResultProjectFolder, fsoeDevicesFolderFullPath));
            buildProject.AddItem("Folder", ProjectCollection.Escape(fsoeDevicesFolderFullPath));

            var importedApplication = importInfo.ImportedObject;

            SafetyApplicationLanguageDiagram diagram = null;
            using (var t = importedApplication.Store.TransactionManager.BeginTransaction())
            {
                diagram = new SafetyApplicationLanguageDiagram(importInfo.ImportedObject.Store);
                t.Commit();
            }

            // save files
            var relativeFilename = Path.Combine(importInfo.RelativePath, importInfo.Name) + ".sal";
            var absoluteFilename = Path.Combine(ResultProjectFolder, relativeFilename);
            var relativeDiagramFilename = relativeFilename + ".diagram";
            var absoluteDiagramFilename = Path.Combine(ResultProjectFolder, relativeDiagramFilename);
            var serializationResults = new SerializationResult();
            SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResults, importedApplication, absoluteFilename, diagram, absoluteDiagramFilename);
            if (serializationResults.Failed)
            {
                ImportMessages.SaveModelAndDiagramFailed(convMsgs, absoluteFilename, absoluteDiagramFilename);
            }
            if (convMsgs.Failed)
            {
                // A failed save returns before any alias device of this group is written.
                return convMsgs;
            }

            // add saved files to build project
            buildProject.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeFilename));
            var metaData = new[] {new KeyValuePair<string, string>("Visible", XmlConvert.ToString(false)), new KeyValuePair<string, string>("DependentUpon", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeFilename))};
            buildProject.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeDiagramFilename), metaData);

            // create alias device files
            foreach (var aliasDevice in twinSafeGroup.AliasDevices)
            {
                // Alias device messages are merged but not checked here; the caller checks Failed
                // after all groups.
                convMsgs.AddMessages(WriteFiles(aliasDevice));
            }

            return convMsgs;
        }

        /// <summary>
        /// Writes one imported alias device, using its RelativePath as the full relative file path
        /// including the file name, and registers it as a project item.
        /// </summary>
        private ConversionMessages WriteFiles(AliasDevice aliasDevice)
        {
            var convMsgs = new ConversionMessages();
            if (aliasDevice == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "aliasDevice");
            }

            var buildProject = mImportInfos.GetBuildProject();
            var importInfo = mImportInfos.GetImportInfo(aliasDevice);

            // create files
            string relativeFilename = importInfo.RelativePath;
            var absoluteFilename = Path.Combine(ResultProjectFolder, relativeFilename);
            var importedAliasDevice = importInfo.ImportedObject;
            // The device is serialized to memory first, so a failed serialization creates no file
            // on disk.
            using (var ms = new MemoryStream())
            {
                if (!importedAliasDevice.ToXml(ms))
                {
                    // Serialization failure throws an XmlException instead of adding a message,
                    // naming the device by its AliasName without extension.
                    throw new XmlException(string.Format("Saving of alias device \"{0}\" failed due to a serialization failure.", Path.GetFileNameWithoutExtension(aliasDevice.AliasName)));
                }

                // FileMode.Create overwrites any existing file at that path.
                using (var fileStream = new FileStream(absoluteFilename, FileMode.Create))
                {
                    ms.WriteTo(fileStream);
                }
            }

            // add saved files to build project
            buildProject.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativeFilename));

            return convMsgs;
        }

        /// <summary>
        /// Writes one global variable list as a .sgvl file into the shared global variable list
        /// folder and registers it as a project item.
        /// </summary>
        private ConversionMessages WriteFiles(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList gvl)
        {
            var convMsgs = new ConversionMessages();
            if (gvl == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "gvl");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }

            var buildProject = mImportInfos.GetBuildProject();
            var gvlFolderName = Resources.FOLDER_GlobalVariableLists;
            var gvlFolder = Path.Combine(ResultProjectFolder, gvlFolderName);

            // The folder and its Folder item are created only when the folder does not exist on
            // disk yet, so the first list written adds the item and later lists do not.
            if (!Directory.Exists(gvlFolder))
            {
                Directory.CreateDirectory(gvlFolder);
                buildProject.AddItem("Folder", ProjectCollection.Escape(gvlFolderName));
            }

            // For example, a list whose VariableContainerName is "Main" is written as "Main.sgvl"
            // inside the global variable list folder.
            var gvlFilename = gvl.VariableContainerName + ".sgvl";
            string subFilePath = Path.Combine(gvlFolderName, gvlFilename);
            var fileName = Path.Combine(ResultProjectFolder, subFilePath);

            // MemoryStream.WriteTo copies the stream's whole contents regardless of its current
            // position.
            using (var ms = gvl.SaveToMemoryStream())
            {
                using (var fileStream = new FileStream(fileName, FileMode.Create))
                {
                    ms.WriteTo(fileStream);
                }
            }

            buildProject.AddItem("None", ProjectCollection.Escape(subFilePath));

            return convMsgs;
        }

        /// <summary>
        /// Sets the definition CRC on imported user FB instances whose definition is part of this
        /// export, using the CRC read back by WriteFiles(UserFB), and saves each model that
        /// changed.
        /// </summary>
        private ConversionMessages InitializeUserFbCrcs(TwinCATExport exported)
        {
            var convMsgs = new ConversionMessages();
            if (exported == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "exported");
            }
            if (exported.ApplicationConfiguration == null)
            {
                ImportMessages.InvalidArgumentNull(convMsgs, GetType().Name, "ApplicationConfiguration");
            }
            if (convMsgs.Failed)
            {
                return convMsgs;
            }


            // Without user FB port relations in the export, no CRC is set and no model is saved.
            if (!exported.ApplicationConfiguration.UserFbPortRelationsSpecified)
            {
                return convMsgs;
            }

            var allApps = new List<Application>();
            if (exported.ApplicationConfiguration.UserFBs != null)
            {
                foreach (var userFb in exported.ApplicationConfiguration.UserFBs)
                {
                    // Only applications that contain at least one user FB instance are collected,
                    // from both user FB definitions and TwinSAFE groups.
                    if (userFb.Application.FunctionBlocks.Any(i => i is UserFunctionBlock))
                    {
                        allApps.Add(userFb.Application);
                    }
                }
            }
            if (exported.ApplicationConfiguration.TwinSafeGroups != null)
            {
                foreach (var tsp in exported.ApplicationConfiguration.TwinSafeGroups)
                {
                    if (tsp.Application.FunctionBlocks.Any(i => i is UserFunctionBlock))
                    {
                        allApps.Add(tsp.Application);
                    }
                }
            }

            // set CRCs of ufb definitions
            foreach (var app in allApps)
            {
                // Tracks whether any instance in this application changed, so only changed models
                // are saved again.
                var storeChanged = false;
                foreach (UserFunctionBlock usedUserFB in app.FunctionBlocks.Where(i => i is UserFunctionBlock))
                {
                    // Instances with a library id are skipped; only instances whose definition is
                    // referenced by id within the export are handled.
                    if(usedUserFB.UserFbDefIdSpecified && !usedUserFB.UserFbLibIdSpecified)
                    {
                        var resolvedUserFbDefinition = exported.ResolveRefId(usedUserFB.UserFbDefId);
                        // A reference that resolves to anything other than a user FB definition is
                        // skipped.
                        if (resolvedUserFbDefinition is UserFB)
                        {
                            // its definition exists within project
                            var userFbImportInfo = mImportInfos.GetImportInfo(resolvedUserFbDefinition as UserFB);
                            if (userFbImportInfo != null)
                            {
                                // The CRC is only present when WriteFiles(UserFB) could read it
                                // from the saved file.
                                if (userFbImportInfo.CrcOfModelFile.HasValue && userFbImportInfo.ImportedObject != null)
                                {
                                    // The cast to FunctionBlockBase picks the lookup for the
                                    // created function block instance rather than the one for the
                                    // user FB definition.
                                    var createdUserFb = mImportInfos.GetImportInfo((FunctionBlockBase)usedUserFB);
                                    if (createdUserFb != null && createdUserFb.ImportedObject != null)
                                    {
                                        // Each CRC assignment runs in its own transaction on the
                                        // instance's Store.
                                        using (var t = createdUserFb.ImportedObject.Store.TransactionManager.BeginTransaction())
                                        {
                                            ((FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)createdUserFb.ImportedObject).UfbDefCrc = userFbImportInfo.CrcOfModelFile.Value;
                                            storeChanged = true;
                                            t.Commit();
                                        }
                                    }
                                }
                            }
                        }
                    }                    
                }

                // A changed application is saved through its owning TwinSAFE group's import info,
                // or otherwise through its user FB's import info.
                if (storeChanged)
                {
                    // save stored models
                    if (app.TwinSafeGroup != null)
                    {
                        var safetyProjectImportInfo = mImportInfos.GetImportInfo(app.TwinSafeGroup);
                        if (safetyProjectImportInfo != null)
                        {
                            safetyProjectImportInfo.SaveModel(ResultProjectFolder);
                        }
                    }
                    else if (app.UserFB != null)
                    {
                        var userfbImportInfo = mImportInfos.GetImportInfo(app.UserFB);
                        if (userfbImportInfo != null)
                        {
                            userfbImportInfo.SaveModel(ResultProjectFolder);
                        }
                    }
                }
            }

            return convMsgs;
        }

        #endregion Private implementation
    }
}
