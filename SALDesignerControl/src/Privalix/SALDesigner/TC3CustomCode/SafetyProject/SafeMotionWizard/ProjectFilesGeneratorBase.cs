/*
 * Generates a new TwinSAFE safety project on disk for a list of target devices: a .splcproj
 * MSBuild project file, a target system config XML, a "User FBs" folder, per-group SAL model and
 * diagram files with their alias device files, and a multi-setting file when there is more than
 * one device. Run works in two phases. The Init steps build in-memory state in the protected
 * fields. Only then is the folder created, and the Write steps save files and register each one as
 * an item in the build project. Subclasses supply the GVL, group and backup/restore steps and use
 * the helpers here for group models, alias devices, port wiring and global references. If any step
 * throws, the new folder is deleted and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.Build.Construction;
using Microsoft.Build.Evaluation;
using TwinCAT.Ads;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands;
using Microsoft.VisualStudio.Modeling;
using StringParsing = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Base for SafeMotion project generators. State builds up in the fields during a Run. Nothing
    /// here clears mTargetDevices or mAliasDevices, so a second Run on the same instance adds to
    /// what the first one left.
    /// </summary>
    abstract class ProjectFilesGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Root folder of the project being generated. Run sets it, and every Write step combines
        /// it with the relative item paths.
        /// </summary>
        protected string mProjectFolder;
        protected string mProjectNameInternal;
        /// <summary>
        /// Both values come from Run and either may be null; InitBuildProject writes an empty
        /// string in that case.
        /// </summary>
        protected string mAuthor;

        /// <summary>
        /// Created only by InitMultiSettings when there are two or more target devices.
        /// WriteMultiSettings writes nothing while this is null.
        /// </summary>
        protected MultiSetting mMultiSetting;

        /// <summary>
        /// Target devices in the order given to Run. The first becomes mDeviceModel, and list order
        /// decides the multi-setting profile ids, which start at 1.
        /// </summary>
        protected List<DeviceModel> mTargetDevices;

        /// <summary>
        /// The first target device. It supplies the target system data, the TargetSystem build
        /// property and the channels read for multi-setting applications.
        /// </summary>
        protected DeviceModel mDeviceModel;

        /// <summary>
        /// InitTargetSystemConfig builds this before the project folder exists, and
        /// WriteTargetSystemConfig saves it later.
        /// </summary>
        internal TargetSystemConfigHSafetyPLCXml mTargetSystemConfig;

        /// <summary>
        /// Only InitErrAckAliasDevice and InitRunAliasDevice assign these.
        /// AddDefaultConnectionOfGroupErrAckGroupRun dereferences both, so both init methods must
        /// run before it.
        /// </summary>
        protected StandardAliasDevice mErrAckAliasDevice;
        protected StandardAliasDevice mRunStopAliasDevice;

        /// <summary>
        /// Maps each registered alias device to its file name inside a group's FSoE devices folder.
        /// Its Count is also the source of SDS ids: each new device gets Count after insertion, and
        /// NextSdsId is Count + 1. WriteGroup looks files up here, so every device passed to it
        /// must be registered.
        /// </summary>
        protected Dictionary<AliasDevice, string> mAliasDevices = new Dictionary<AliasDevice, string>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ProjectFilesGeneratorBase(SafetyApplicationLanguagePackage mPackage)
        {
            // Run refuses to start while Package is null, and the alias device init helpers take
            // their prototypes from it.
            Package = mPackage;
            mTargetDevices = new List<DeviceModel>();
            mAliasDevices = new Dictionary<AliasDevice, string>();
        }

        #endregion

        #region Properties

        public SafetyApplicationLanguagePackage Package { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Generates all SafeMotion project files at the specified path.
        /// </summary>
        /// <param name="targetDevices">The target devices to use for SafeMotion according to the configurator sequence.</param>
        /// <param name="projectFolder">The path where project files should be generated.</param>
        /// <param name="author">Specifies the 'Worker' name. May be 'null'.</param>
        /// <param name="projectNameInternal">Specifies the 'IntProjName' name. May be 'null'.</param>
        /// <param name="projectFile">The path to the executable project file on successful generation; otherwise 'null'.</param>
        /// <exception cref="InvalidOperationException"><see cref="Package"/> is not set.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="targetDevices"/> is 'null'.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="projectFolder"/> is 'null'.</exception>
        /// <exception cref="ArgumentException"><paramref name="projectFolder"/> already exists.</exception>
        /// <exception cref="ArgumentException"><paramref name="targetDevices"/> contains at least one 'null' element.</exception>
        /// <exception cref="SafeMotionWizardException">Some sort of operation has failed during execution of this method.</exception>
        protected void Run(IEnumerable<DeviceModel> targetDevices, string projectFolder, string author, string projectNameInternal, out string projectFile)
        {
            // All argument checks happen before any field is set or any folder is created, so
            // these exceptions leave the instance and the disk unchanged.
            if (null == Package)
                throw new InvalidOperationException("'Package' is not set.");

            if (null == targetDevices)
                throw new ArgumentNullException("targetDevices");

            if (null == projectFolder)
                throw new ArgumentNullException("projectFolder");

            // On failure, the catch block below deletes the project folder recursively. Requiring
            // a folder that does not exist yet keeps that cleanup from removing content that was
            // already there.
            if (Directory.Exists(projectFolder))
                throw new ArgumentException(String.Format("Folder '{0}' already exists.", projectFolder), "projectFolder");

            if (targetDevices.Any(d => null == d))
                throw new ArgumentException("'targetDevices' contains at least one 'null' element.", "targetDevices");

            try
            {
                // Set first, so projectFile stays null on every path that does not reach
                // WriteBuildProject, including an empty device list.
                projectFile = null;

                mProjectFolder = projectFolder;
                mProjectNameInternal = projectNameInternal;
                mAuthor = author;

                // Devices are appended rather than assigned, so devices left from an earlier Run
                // on this instance stay at the front of the list.
                mTargetDevices.AddRange(targetDevices);

                // With no devices nothing is generated: no folder is created and projectFile stays
                // null. FinalizeRun still runs.
                if (mTargetDevices.Any())
                {
                    mDeviceModel = mTargetDevices.First();

                    // The Init steps only build in-memory state and run before
                    // Directory.CreateDirectory, so a failure here leaves nothing on disk.
                    // InitMultiSettings reads mAliasDevices, so it runs after the subclass steps
                    // and includes any alias devices they registered.
                    InitTargetSystemConfig();

                    InitGvls();

                    // InitGroups receives 0 as the first group order id.
                    ushort groupOrderId = 0;
                    InitGroups(groupOrderId);

                    InitBackupRestore();

                    InitMultiSettings();

                    // Built after every Init step because NextSdsId is computed from
                    // mAliasDevices.Count at this point. Example: with two devices registered (SDS
                    // ids 1 and 2), NextSdsId is 3. A device registered later would get SDS id 3,
                    // the value already written as NextSdsId.
                    var buildProject = InitBuildProject();

                    // The folder is created only now, and every Write step below assumes it
                    // exists. WriteBuildProject must come last so the saved .splcproj contains the
                    // items added by the earlier steps.
                    Directory.CreateDirectory(mProjectFolder);

                    WriteTargetSystemConfig(buildProject);
                    WriteGvls(buildProject);
                    WriteUserFbs(buildProject);
                    WriteGroups(buildProject);
                    WriteMultiSettings(buildProject);
                    projectFile = WriteBuildProject(buildProject);
                }
            }
            catch (Exception e)
            {
                // Removes the partly written project. Failures in the Init steps happen before the
                // folder exists, so nothing is deleted for them.
                if (Directory.Exists(mProjectFolder))
                    Directory.Delete(mProjectFolder, true);

                throw e;
            }
            finally
            {
                // Runs on success, on failure after the catch cleanup, and on empty input.
                FinalizeRun();
            }
        }

        /// <summary>
        /// Called from Run's finally block after every run, including failed and empty ones.
        /// </summary>
        protected abstract void FinalizeRun();

        /// <summary>
        /// Run calls this after InitGroups and before InitMultiSettings.
        /// </summary>
        protected abstract void InitBackupRestore();

        /// <summary>
        /// Run calls this after InitTargetSystemConfig, so mDeviceModel and mTargetSystemConfig are
        /// already set.
        /// </summary>
        protected abstract void InitGvls();

        /// <summary>
        /// Called after WriteTargetSystemConfig, once the project folder exists.
        /// </summary>
        protected abstract void WriteGvls(Project buildProject);

        /// <summary>
        /// Run passes 0 as the first group order id.
        /// </summary>
        protected abstract void InitGroups(ushort initialGroupOrderId);

        /// <summary>
        /// Called after WriteUserFbs. WriteGroup is the helper that writes one group's files and
        /// registers its items.
        /// </summary>
        protected abstract void WriteGroups(Project buildProject);

        /// <summary>
        /// Initializes a new instance of an MsBuild project (see also: 
        /// http://msdn.microsoft.com/en-us/library/microsoft.build.evaluation.project.aspx).
        /// </summary>
        /// <returns>The initialized build project.</returns>
        protected Project InitBuildProject()
        {
            // The project exists only in memory until WriteBuildProject saves it.
            Project buildProject = new Project();
            buildProject.Xml.DefaultTargets = "Build";

            ProjectPropertyGroupElement basicPropertyGroup = buildProject.Xml.AddPropertyGroup();

            // The Condition makes Debug the configuration used when none is given at build time.
            basicPropertyGroup.SetProperty("Configuration", "Debug").Condition = "'$(Configuration)' == ''";
            basicPropertyGroup.SetProperty("SchemaVersion", "2.0");
            // Format "B" writes a new GUID in braces, so each generated project gets its own
            // ProjectGuid.
            basicPropertyGroup.SetProperty("ProjectGuid", Guid.NewGuid().ToString("B"));
            basicPropertyGroup.SetProperty("OutputType", "Exe");
            basicPropertyGroup.SetProperty("OldToolsVersion", "2.0");
            // Taken from the first target device, the same value InitTargetSystemConfig stores as
            // TargetSystemSubType.
            basicPropertyGroup.SetProperty("TargetSystem", mDeviceModel.TargetSystemSubType.Type);
            basicPropertyGroup.SetProperty("ProgrammingLanguage", "Graphical Editor");
            basicPropertyGroup.SetProperty("Worker", mAuthor ?? String.Empty);
            basicPropertyGroup.SetProperty("IntProjName", mProjectNameInternal ?? String.Empty);
            // One past the number of alias devices registered so far. With ErrAck and RunStop
            // registered (SDS ids 1 and 2), this writes 3.
            basicPropertyGroup.SetProperty("NextSdsId", XmlConvert.ToString(mAliasDevices.Count + 1));
            // ToString(4) writes four version components, which requires the version to define all
            // four.
            basicPropertyGroup.SetProperty("SPlcProjVersion", SafetyProjectNode.LatestSafetyProjectVersion.ToString(4));
            basicPropertyGroup.SetProperty("SortMode", XmlConvert.ToString((ushort)2));

            // This group applies only when building with Configuration Release.
            ProjectPropertyGroupElement releasePropertyGroup = buildProject.Xml.AddPropertyGroup();
            releasePropertyGroup.Condition = "'$(Configuration)' == 'Release'";

            releasePropertyGroup.SetProperty("DebugSymbols", "false");
            releasePropertyGroup.SetProperty("OutputPath", @"bin\Release\");
            releasePropertyGroup.SetProperty("EnableUnmanagedDebugging", "false");
            releasePropertyGroup.SetProperty("CodeAnalysisRuleSet", "AllRules.ruleset");

            // An empty ItemGroup completes the skeleton; the Write steps later add their entries
            // through Project.AddItem.
            buildProject.Xml.AddItemGroup();

            return buildProject;
        }

        /// <summary>
        /// Writes the build project (see also: http://msdn.microsoft.com/en-us/library/microsoft.build.evaluation.project.aspx).
        /// </summary>
        /// <param name="buildProject">The build project to write.</param>
        /// <returns>The path to the written build project file (extension: .splcproj).</returns>
        protected string WriteBuildProject(Project buildProject)
        {
            // The file is named after the folder's last path segment, so folder C:\Projects\Axis
            // gives C:\Projects\Axis\Axis.splcproj.
            string projectFile = Path.Combine(mProjectFolder, Path.GetFileName(mProjectFolder) + ".splcproj");
            try
            {
                buildProject.Save(projectFile);
            }
            catch (Exception e)
            {
                // Save errors are wrapped together with the target path. Run then deletes the
                // folder and rethrows the wrapped exception.
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingProjFile, projectFile), e);
            }

            return projectFile;
        }

        #region Target System Config

        /// <summary>
        /// A convenient method for initializing object <see cref="mTargetSystemConfig"/>.
        /// </summary>
        protected void InitTargetSystemConfig()
        {
            // Every value comes from mDeviceModel, the first target device. Missing data falls
            // back to fixed defaults instead of failing.
            var targetSystemConfig = new TargetSystemConfigHSafetyPLCXml();
            targetSystemConfig.TargetSystemType = TargetSystemTypeEnum.HSafetyPLC;
            targetSystemConfig.TargetSystemSubType = mDeviceModel.TargetSystemSubType.Type;
            targetSystemConfig.IsExternalDevice = false;
            targetSystemConfig.VersionNumber = 1;
            // An ObjectId that is absent or cannot be parsed in the device XML becomes -1.
            targetSystemConfig.TargetSystemObjectId = (int?)GetObjectId(mDeviceModel) ?? -1;
            // The name of the device's TwinCAT tree item, or an empty string when there is no tree
            // item.
            targetSystemConfig.TargetSystemObjectName = GetTargetSystemObjectName(mDeviceModel) ?? string.Empty;
            targetSystemConfig.AmsNetId = GetTargetSystemAmsNetId(mDeviceModel) ?? null;
            // Port 0 is stored when no AmsPort can be read from the XML.
            targetSystemConfig.AmsPort = (int)(GetTargetSystemAmsPort(mDeviceModel) ?? 0);
            targetSystemConfig.FsoeAddress = (int)mDeviceModel.LocalSafeAddress;
            targetSystemConfig.SoftwareVersion = mDeviceModel.LocalSoftwareVersion ?? String.Empty;
            // A missing serial number becomes -1.
            targetSystemConfig.SerialNumber = mDeviceModel.LocalSerialNumber == null ? -1 : (int)mDeviceModel.LocalSerialNumber;
            mTargetSystemConfig = targetSystemConfig;
        }

        /// <summary>
        /// Writes the 'TargetSystemConfig.xml' file.
        /// </summary>
        /// <param name="project">The build project containing supplementary data.</param>
        /// <exception cref="SafeMotionWizardException">Failed to create the target system config file.</exception>
        protected void WriteTargetSystemConfig(Project project)
        {
            // Saved at the project root under a fixed name. The item below is added with
            // Visible=false so it stays hidden in the project tree.
            string targetSystemConfigFile = "TargetSystemConfig.xml";
            string targetSystemConfigFilePath = Path.Combine(mProjectFolder, targetSystemConfigFile);
            try
            {
                mTargetSystemConfig.CreateTargetSystemConfigXml(targetSystemConfigFilePath);
            }
            catch (Exception e)
            {
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingTargetSystemConfigFile, targetSystemConfigFilePath), e);
            }

            Dictionary<string, string> metadata = new Dictionary<string, string>();
            // XmlConvert writes the lowercase literal "false".
            metadata.Add("Visible", XmlConvert.ToString(false));
            project.AddItem("None", ProjectCollection.Escape(targetSystemConfigFile), metadata);
        }

        #endregion

        /// <summary>
        /// Write "User FBs" folder to build project and project folder.
        /// </summary>
        /// <param name="buildProject">The build project to write.</param>
        /// <exception cref="SafeMotionWizardException">Failed to create needed folder.</exception>
        protected void WriteUserFbs(Project buildProject)
        {
            // Creates an empty folder on disk and registers it as a Folder item, so it shows in
            // the project even with no files in it.
            string userFbFolder = "User FBs";
            string userFbFolderPath = Path.Combine(mProjectFolder, userFbFolder);
            try
            {
                Directory.CreateDirectory(userFbFolderPath);
            }
            catch (Exception e)
            {
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingUserFbFolder, userFbFolderPath), e);
            }
            // ProjectCollection.Escape encodes characters MSBuild treats as special in item paths,
            // such as % ; * ?. A plain name like this one passes through unchanged.
            buildProject.AddItem("Folder", ProjectCollection.Escape(userFbFolder));
        }

        /// <summary>
        /// Writes all relevant files needed for a TwinSAFE group.
        /// </summary>
        /// <param name="buildProject">The build project to write.</param>
        /// <param name="groupName">The name of the group.</param>
        /// <param name="safetyApplication">The specifying <see cref="SafetyApplication"/>.</param>
        /// <param name="aliasDevices">The alias devices to write (optional).</param>
        /// <exception cref="SafeMotionWizardException">Failed create needed files in project folder.</exception>
        protected void WriteGroup(Project buildProject, string groupName, SafetyApplication safetyApplication, params AliasDevice[] aliasDevices)
        {
            // Create the needed files and folders in our project folder
            string groupFolder = groupName;
            // The group name is both the folder name and the SAL file base name, so it must be a
            // valid file name. Example: group "Group1" gives Group1\Group1.sal and
            // Group1\Group1.sal.diagram.
            string groupFolderPath = Path.Combine(mProjectFolder, groupFolder);
            try
            {
                Directory.CreateDirectory(groupFolderPath);
            }
            catch (Exception e)
            {
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingGroupFolder, groupName), e);
            }

            buildProject.AddItem("Folder", ProjectCollection.Escape(groupFolder));

            // Alias device files go into a subfolder of the group whose name comes from a resource
            // string.
            string aliasDevicesFolder = Path.Combine(groupFolder, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices);
            string aliasDevicesFolderPath = Path.Combine(mProjectFolder, aliasDevicesFolder);
            try
            {
                Directory.CreateDirectory(aliasDevicesFolderPath);
            }
            catch (Exception e)
            {
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingAliasDeviceFolder, groupName), e);
            }

            buildProject.AddItem("Folder", ProjectCollection.Escape(aliasDevicesFolder));

            string salFile = Path.Combine(groupFolder, groupFolder + ".sal");
            string salFilePath = Path.Combine(mProjectFolder, salFile);
            string salDiagramFile = salFile + ".diagram";
            string salDiagramFilePath = salFilePath + ".diagram";

            // Collects messages from saving. Errors can show up here as well as through
            // exceptions, so both are checked below.
            SerializationResult mSerializationMessages = new SerializationResult();

            // Get diagram of safety application (we expect there is only one)
            SafetyApplicationLanguageDiagram safetyApplicationDiagram = safetyApplication.Store.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().FirstOrDefault();
            // The diagram is the first one found in the store, or null if the store has none.
            // CreateGroupModel creates exactly one per store.
            try
            {
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(mSerializationMessages, safetyApplication, salFilePath, safetyApplicationDiagram, salDiagramFilePath, false);
            }
            catch (Exception e)
            {
                throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingGroupFiles, groupName), e);
            }

            // Only messages of kind Error are listed. The text starts with the formatted group
            // failure message and the errors label, then adds one " - " line per error, with
            // trailing whitespace trimmed.
            if (mSerializationMessages.Failed)
            {
                // Throw exception in error case, build the contained message
                var errorMessageBuilder = new StringBuilder();
                errorMessageBuilder.AppendFormat(Resources.SafeMotionWizard_Error_CreatingGroupFiles, groupName).Append(Resources.SafeMotionWizard_Error_ErrorsLabel).AppendLine();
                foreach (var error in mSerializationMessages.Where(m => SerializationMessageKind.Error == m.Kind))
                    errorMessageBuilder.Append(" - ").AppendLine(error.Message);

                throw new SafeMotionWizardException(errorMessageBuilder.ToString().TrimEnd());
            }

            // Gracefully release resources
            safetyApplication.Store.Dispose();

            // Add the SAL file to our project's ItemGroup
            buildProject.AddItem("None", ProjectCollection.Escape(salFile));

            // Add the SAL diagram file to our project's ItemGroup
            Dictionary<string, string> metadata = new Dictionary<string, string>();
            // The store was disposed just above, after saving, so callers must not use
            // safetyApplication or its diagram after WriteGroup returns. Visible=false and
            // DependentUpon nest the hidden diagram file under its SAL file.
            metadata.Add("Visible", XmlConvert.ToString(false));
            metadata.Add("DependentUpon", ProjectCollection.Escape(salFile));
            buildProject.AddItem("None", ProjectCollection.Escape(salDiagramFile), metadata);

            // A params array is empty when no devices are passed. It is null only when a caller
            // passes null explicitly.
            if (null != aliasDevices)
            {
                foreach (AliasDevice aliasDevice in aliasDevices)
                {
                    // The dictionary indexer throws KeyNotFoundException for a device that was
                    // never registered in mAliasDevices.
                    string aliasDeviceFileName = mAliasDevices[aliasDevice];
                    string aliasDeviceFile = Path.Combine(aliasDevicesFolder, aliasDeviceFileName);
                    string aliasDeviceFilePath = Path.Combine(aliasDevicesFolderPath, aliasDeviceFileName);

                    // The device is serialized to memory first, so a ToXml failure throws before
                    // any file exists. Only a successful result is copied to disk, and
                    // FileMode.Create overwrites an existing file.
                    using (var targetStream = new MemoryStream())
                    {
                        if (!aliasDevice.ToXml(targetStream))
                            throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingAliasDevice, Path.GetFileNameWithoutExtension(aliasDeviceFile)));

                        try
                        {
                            using (FileStream fileStream = new FileStream(aliasDeviceFilePath, FileMode.Create))
                            {
                                targetStream.WriteTo(fileStream);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingAliasDevice, aliasDeviceFilePath), e);
                        }
                    }

                    // Registered with its path relative to the project folder, below the group's
                    // alias device subfolder.
                    buildProject.AddItem("None", ProjectCollection.Escape(aliasDeviceFile));
                }
            }
        }

        /// <summary>
        /// A convenient method for initializing a custom group to work with.
        /// </summary>
        /// <param name="safetyApplication">The specifying <see cref="SafetyApplication"/>.</param>
        protected void AddDefaultConnectionOfGroupErrAckGroupRun(SafetyApplication safetyApplication)
        {
            // All changes happen in one transaction on the group's store. If a step throws, the
            // transaction is disposed without Commit and none of the ports or variable usages are
            // kept.
            var mStore = safetyApplication.Store;
            using (var transaction = mStore.TransactionManager.BeginTransaction())
            {
                // The port name is the enum name, so the ports are named "ErrAck" and "RunStop".
                var aliasPortType = TwinSAFEGroupAliasPortType.ErrAck;
                // Each port gets the enum name as its Name and the enum value as its Type.
                var aliasPort = new TwinSAFEGroupAliasPort(mStore, new PropertyAssignment[]
                {
                    new PropertyAssignment(TwinSAFEGroupAliasPort.NameDomainPropertyId, aliasPortType.ToString()),
                    new PropertyAssignment(TwinSAFEGroupAliasPort.TypeDomainPropertyId, aliasPortType),
                });

                // Add port to safetyApplication
                safetyApplication.TwinSAFEGroupAliasPorts.Add(aliasPort);

                // Only the first IO of the ErrAck alias device is wired. If the device has no IOs,
                // the wrapper receives null.
                var aliasErrackDeviceSpecifier = new AliasDeviceIOSpecifierWrapper(mErrAckAliasDevice.IOs.FirstOrDefault());
                // GetOrCreate returns the existing global variable of this name if there is one.
                // The alias device IO and the new port are then both added as usages of the same
                // variable, which ties them together.
                var globalErackVariable = Variable.GetOrCreate(Resources.SafeMotionWizard_GroupPortErrAck, safetyApplication) as Variable;

                globalErackVariable.AddUsage(aliasErrackDeviceSpecifier);
                globalErackVariable.AddUsage(aliasPort);

                // The same steps are repeated for RunStop, reusing the local variables.
                aliasPortType = TwinSAFEGroupAliasPortType.RunStop;
                aliasPort = new TwinSAFEGroupAliasPort(mStore, new PropertyAssignment[]
                {
                    new PropertyAssignment(TwinSAFEGroupAliasPort.NameDomainPropertyId, aliasPortType.ToString()),
                    new PropertyAssignment(TwinSAFEGroupAliasPort.TypeDomainPropertyId, aliasPortType),
                });

                // Add port to safetyApplication
                safetyApplication.TwinSAFEGroupAliasPorts.Add(aliasPort);

                var aliasRunStopDeviceSpecifier = new AliasDeviceIOSpecifierWrapper(mRunStopAliasDevice.IOs.FirstOrDefault());
                var globalRunVariable = Variable.GetOrCreate(Resources.SafeMotionWizard_GroupPortRun, safetyApplication) as Variable;

                globalRunVariable.AddUsage(aliasRunStopDeviceSpecifier);
                globalRunVariable.AddUsage(aliasPort);

                transaction.Commit();
            }
        }

        /// <summary>
        /// A convenient method for initializing a custom alias device (NOTE: assigned to <see cref="mRunStopAliasDevice"/>) to work with.
        /// </summary>
        /// <param name="aliasDeviceName">Specifies the name.</param>
        protected void InitRunAliasDevice(string aliasDeviceName)
        {
            // ErrAck and RunStop both use this same standard alias device type, and the prototype
            // directory supplies the instance.
            var aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.Standard, 1, 0u);
            StandardAliasDevice runAliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(aliasDeviceType) as StandardAliasDevice;
            // aliasDeviceName is a format string whose {0} receives the extension, so "RunStop{0}"
            // gives "RunStop.sds". A name without {0} is used unchanged and gets no extension.
            string filePath = String.Format(aliasDeviceName, ".sds");

            // Dictionary.Add throws if this same device instance is already registered.
            mAliasDevices.Add(runAliasDevice, filePath);

            // The SDS id is the map size after insertion, so registration order decides the ids:
            // the first device gets 1, the second 2.
            runAliasDevice.SetSdsId(mAliasDevices.Count);

            mRunStopAliasDevice = runAliasDevice;
        }

        /// <summary>
        /// A convenient method for initializing a custom alias device (NOTE: assigned to <see cref="mErrAckAliasDevice"/>) to work with.
        /// </summary>
        /// <param name="aliasDeviceName">Specifies the name.</param>
        protected void InitErrAckAliasDevice(string aliasDeviceName)
        {
            // Same steps as InitRunAliasDevice; the only difference is the field that receives the
            // device.
            var aliasDeviceType = new AliasDeviceType(AliasDeviceTypeEnum.Standard, 1, 0u);
            StandardAliasDevice errAckAliasDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(aliasDeviceType) as StandardAliasDevice;
            string filePath = String.Format(aliasDeviceName, ".sds");

            mAliasDevices.Add(errAckAliasDevice, filePath);

            errAckAliasDevice.SetSdsId(mAliasDevices.Count);

            mErrAckAliasDevice = errAckAliasDevice;
        }

        #region Multi Settings

        /// <summary>
        /// A convenient method to initialize this instance of multi-setting with data.
        /// </summary>
        protected void InitMultiSettings()
        {
            // Multi-setting data is built only for two or more target devices. With one device,
            // mMultiSetting is not created here and WriteMultiSettings writes nothing.
            if (mTargetDevices.Count > 1)
            {
                var mMultiSettingHandler = new MultiSettingHandler();
                mMultiSetting = new MultiSetting(mMultiSettingHandler);
                // Profiles are numbered from 1 in target device order, and each device is tagged
                // with its profile id. Three devices get ids 1, 2 and 3.
                int id = 1;
                foreach (var item in mTargetDevices)
                {
                    var profileData = new MsProjectData();
                    profileData.Id = id;
                    item.MultiSettingId = (uint)profileData.Id;
                    // Only the first profile gets a comment, which marks it as the base
                    // configuration.
                    if (id == 1)
                    {
                        profileData.Comment = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MultiSetting_BaseProjectConfiguration;
                    }
                    var prepareMsTargetSystemItem = new MsTargetSystem();
                    prepareMsTargetSystemItem.SubType = item.TargetSystemSubType.Type;
                    // A local safe address of 0 is stored as null.
                    prepareMsTargetSystemItem.SafeAddress = item.LocalSafeAddress == 0u ? default(uint?) : item.LocalSafeAddress;
                    prepareMsTargetSystemItem.ObjectId = GetObjectId(item);
                    profileData.TargetSystem = prepareMsTargetSystemItem;

                    // Filling Safety - Alias Device list
                    // Filling Safe Addresses for internal devices
                    var msSafetyAliasDevices = new List<MsSafetyAliasDevice>();
                    // Only registered alias devices that are SafetyAliasDevice instances get a
                    // profile entry. Watchdog is copied; safe address, object id and custom
                    // connection start as null.
                    foreach (var aliasdevice in mAliasDevices.Keys.OfType<SafetyAliasDevice>())
                    {
                        MsSafetyAliasDevice tmp = new MsSafetyAliasDevice();
                        tmp.SdsId = aliasdevice.SdsId;
                        tmp.SafeAddress = null;
                        tmp.Watchdog = (uint)aliasdevice.Watchdog;
                        tmp.ObjectId = null;
                        tmp.CustomFsoeConnectionGuid = null;
                        // Locally linked ESI FSoE alias devices get per-channel parameters. Every
                        // other safety alias device instead takes this profile device's external
                        // safe address and, when it is not empty, its custom connection GUID.
                        if (LinkingModeEnum.Local == aliasdevice.LinkingMode && aliasdevice is EsiFsoeAliasDevice)
                        {
                            var safetyAd = aliasdevice as EsiFsoeAliasDevice;
                            tmp.Parameters = new List<MsSafeParameter>();
                            foreach (var channel in item.Channels)
                            {
                                // A channel adds a parameter only if it has feedback with a
                                // nonzero encoder type and at least one selected safety function
                                // other than STO_SS1.
                                bool channelHasFeedback = channel.Feedback != null
                                    && (uint)channel.Feedback.SafeEncoderType > 0;
                                bool channelHasSafetyFunction = channel.SafetyFunctions.Any(
                                    s => s.IsSelected && ("STO_SS1" != s.FunctionName));

                                if (!(channelHasFeedback && channelHasSafetyFunction))
                                    continue;

                                var fpCrc = channel.Feedback.FeedbackParameterCrc;

                                ObjectTypeItem objType = null;

                                // ProjectGenerationFlavour decides how the parameter object is
                                // found. The flavours listed without a lookup add no parameter.
                                // Any unlisted flavour throws NotImplementedException, which
                                // aborts Run before the folder is created.
                                switch (channel.ProjectGenerationFlavour)
                                {
                                    case 1581785:
                                    case 1581786:
                                    case 6815856:
                                    case 6815857:
                                    case 6881392:
                                    case 6881393:
                                    case 6946928:
                                    case 6946929:
                                        // Looks up this channel's user parameter that is flagged
                                        // as the sync container.
                                        objType = safetyAd.InternalSafetyUserParameters.FirstOrDefault(
                                            x => x.Channel == channel.ChannelIndex && x.EsiProfileDefinedMeaningFlag == EsiProfileDefinedMeaningFlag.SAFE_PARAMETER_SYNC_CONTAINER);
                                        break;
                                    case 6750320:
                                    case 6750321:
                                        // The object is found by index and subindex, with index =
                                        // 49728 + 640 × channel index. Channel 0 uses 49728 and
                                        // channel 1 uses 50368, both with subindex 27.
                                        int packageBaseIndex = 49728;
                                        int index = packageBaseIndex + 640 * channel.ChannelIndex;
                                        int subIndex = 27;
                                        objType = safetyAd.InternalSafetyUserParameters.FirstOrDefault(x => index == x.Index && subIndex == x.SubIndex);
                                        break;
                                    case 6815858:
                                    case 6815859:
                                    case 6881394:
                                    case 6881395:
                                        break;
                                    default:
                                        throw new NotImplementedException(string.Format("Case '{0}' not implemented (yet).", channel.ProjectGenerationFlavour));
                                }

                                // Nothing is added when no matching object exists.
                                if (null != objType)
                                {
                                    #region Security Parameters

                                    // Hint: We are interested only in the bit sizes of the safety parameters, NOT in the values.
                                    // Furthermore, we need the parameter name only for unique name generation.

                                    int size = objType.BitSize;
                                    // Only index, subindex, bit size and bit offset are used, and
                                    // only to build a unique name. Index 50368, subindex 27, 32
                                    // bits at offset 0 give "50368_27_32_0". Invariant culture
                                    // keeps the numbers free of locale formatting.
                                    int offset = objType.BitOffs;
                                    string paramName =
                                        String.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}", objType.Index, objType.SubIndex, size, offset);

                                    // Setup parameter object
                                    MsSafeParameter param = new MsSafeParameter();
                                    param.Name = paramName;
                                    // The stored value is the channel's feedback parameter CRC,
                                    // not a value read from the object.
                                    param.Value = fpCrc;

                                    // Add parameter to application task.
                                    tmp.Parameters.Add(param);

                                    #endregion
                                }
                            }
                        }
                        else
                        {
                            // Takes the external safe address of the device for the current
                            // profile.
                            tmp.SafeAddress = item.ExternalSafeAddress;
                            if (Guid.Empty != item.CustomFsoeConnectionGuid)
                            {
                                tmp.CustomFsoeConnectionGuid = item.CustomFsoeConnectionGuid;
                            }
                        }
                        msSafetyAliasDevices.Add(tmp);
                    }
                    // The list is assigned only when it is not empty; otherwise SafetyAliasDevices
                    // is left unset. Applications below follows the same rule.
                    if (msSafetyAliasDevices.Any())
                    {
                        profileData.SafetyAliasDevices = msSafetyAliasDevices;
                    }

                    // Filling Safety - Applications (list) for each safety function
                    var msSafetyApplications = new List<MsSafetyApplication>();
                    // Channels come from mDeviceModel, the first target device, on every pass
                    // rather than from the current item. Each profile therefore gets its
                    // parameters from the same channels.
                    foreach (var channel in mDeviceModel.Channels)
                    {
                        foreach (var sf in channel.SafetyFunctions.Where(i => i.IsSelected))
                        {
                            var msSafetyApplication = new MsSafetyApplication();
                            var fs = sf.SafetyApplication;

                            // Safety functions without a SafetyApplication are skipped.
                            if (fs != null)
                            {
                                msSafetyApplication.ApplicationId = sf.SafetyApplication.Id;

                                switch (sf.FunctionName)
                                {
                                    // Each function name has its own FB lookup and collects only
                                    // certain instance indexes. Instances that are not collected
                                    // leave Fbs null and are dropped at the end.
                                    case "STO_SS1":
                                        if (0 == sf.InstanceIndex)
                                        {
                                            msSafetyApplication.Fbs = new List<MsFunctionblock>();
                                            // The SS1 FB is the first monitoring-base FB whose
                                            // instance name starts with "SS1". Only its "Delay
                                            // Time (ms)" port is exported, and the FB is added
                                            // only when that port exists.
                                            var ss1Fb = fs.Functionblocks.FirstOrDefault(i => i.GetDomainClass().Id == FBMonBase.DomainClassId &&
                                                                                              i.InstanceName.StartsWith("SS1")) as FunctionBlockBase;
                                            if (null != ss1Fb)
                                            {
                                                MsFunctionblock msFb = new MsFunctionblock();
                                                msFb.FbId = ss1Fb.Id;
                                                msFb.Parameters = new List<MsFbParameter>();
                                                var delayTPort = ss1Fb.ParameterPorts.FirstOrDefault(i => i.PortName == "Delay Time (ms)")
                                                                                            as ParameterPort;
                                                if (null != delayTPort)
                                                {
                                                    MsFbParameter param = new MsFbParameter();
                                                    param.PortId = delayTPort.Id;
                                                    param.Value = delayTPort.Timing;
                                                    msFb.Parameters.Add(param);

                                                    msSafetyApplication.Fbs.Add(msFb);
                                                }
                                            }
                                        }
                                        break;
                                    case "SS2_SOS":
                                        if (0 == sf.InstanceIndex)
                                        {
                                            msSafetyApplication.Fbs = new List<MsFunctionblock>();
                                            // For SS2_SOS the first monitoring-base FB is taken
                                            // without a name check, then the first SLI2 FB. Each
                                            // is added only when all its named ports are found, so
                                            // Fbs can end up with zero, one or two entries.
                                            var sosFb = fs.Functionblocks.FirstOrDefault(i => i.GetDomainClass().Id == FBMonBase.DomainClassId) as FunctionBlockBase;
                                            if (null != sosFb)
                                            {
                                                MsFunctionblock msFb = new MsFunctionblock();
                                                msFb.FbId = sosFb.Id;
                                                msFb.Parameters = new List<MsFbParameter>();
                                                var delayTPort = sosFb.ParameterPorts.FirstOrDefault(i => i.PortName == "Delay Time (ms)") as ParameterPort;
                                                if (null != delayTPort)
                                                {
                                                    MsFbParameter param = new MsFbParameter();
                                                    param.PortId = delayTPort.Id;
                                                    param.Value = delayTPort.Timing;
                                                    msFb.Parameters.Add(param);

                                                    msSafetyApplication.Fbs.Add(msFb);
                                                }
                                            }
                                            var safSLIFb = fs.Functionblocks.FirstOrDefault(i => i.GetDomainClass().Id == FBSLI2Base.DomainClassId) as FunctionBlockBase;
                                            if (null != safSLIFb)
                                            {
                                                MsFunctionblock msFb2 = new MsFunctionblock();
                                                msFb2.FbId = safSLIFb.Id;
                                                msFb2.Parameters = new List<MsFbParameter>();
                                                // "Limit pos" fills minParam and "Limit neg" fills
                                                // maxParam, and they are added in that order.
                                                var minPort = safSLIFb.ParameterPorts.FirstOrDefault(i => i.PortName == "Limit pos") as ParameterPort;
                                                var maxPort = safSLIFb.ParameterPorts.FirstOrDefault(i => i.PortName == "Limit neg") as ParameterPort;

                                                if (null != minPort && null != maxPort)
                                                {
                                                    MsFbParameter minParam = new MsFbParameter();
                                                    minParam.PortId = minPort.Id;
                                                    minParam.Value = minPort.Timing;
                                                    MsFbParameter maxParam = new MsFbParameter();
                                                    maxParam.PortId = maxPort.Id;
                                                    maxParam.Value = maxPort.Timing;
                                                    msFb2.Parameters.Add(minParam);
                                                    msFb2.Parameters.Add(maxParam);
                                                    msSafetyApplication.Fbs.Add(msFb2);
                                                }
                                            }
                                        }
                                        break;
                                    case "SSR":
                                        // SSR collects instance 0, SSM instances 0 and 1, SLS
                                        // instances 0 to 3, and SLP instances 0 to 3. Each helper
                                        // replaces Fbs with a new list.
                                        if (0 == sf.InstanceIndex)
                                        {
                                            // Initials LIMIT Fb parameter for speed monitoring
                                            InitialMultiSettingFbLimitMinMaxParameter(sf, msSafetyApplication);
                                        }
                                        break;
                                    case "SSM":
                                        if (0 == sf.InstanceIndex || 1 == sf.InstanceIndex)
                                        {
                                            // Initials LIMIT Fb parameter for speed monitoring
                                            InitialMultiSettingFbLimitMinMaxParameter(sf, msSafetyApplication);
                                        }
                                        break;
                                    case "SLS":
                                        if (0 == sf.InstanceIndex || 1 == sf.InstanceIndex ||
                                            2 == sf.InstanceIndex || 3 == sf.InstanceIndex)
                                        {
                                            // Initials LIMIT Fb parameter for speed monitoring
                                            InitialMultiSettingFbLimitMinMaxParameter(sf, msSafetyApplication);
                                        }
                                        break;
                                    case "SLP":
                                        if (0 <= sf.InstanceIndex && 4 > sf.InstanceIndex)
                                        {
                                            InitialMultiSettingFbSlpLimitsParameter(sf, msSafetyApplication);
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                // Add created safety applications to list of profile item
                                if (null != msSafetyApplication.Fbs)
                                {
                                    // A safety application is kept only when at least one FB entry
                                    // was collected.
                                    if (msSafetyApplication.Fbs.Any())
                                        msSafetyApplications.Add(msSafetyApplication);
                                }
                            }
                        }
                    }

                    if (msSafetyApplications.Any())
                    {
                        profileData.Applications = msSafetyApplications;
                    }

                    // Add single profile item to the complete multi-profile list
                    mMultiSetting.ProjectDataList.Add(profileData);
                    // The id advances once per target device, matching the MultiSettingId set
                    // above.
                    id++; // Prepare for next ID.
                }
            }
        }

        /// <summary>
        /// Replaces Fbs with a new list, then adds the first LIMIT FB with its "Minimum Value" and
        /// "Maximum Value" ports. If either port is missing, the list stays empty and the caller
        /// drops the application. Both values come from the ports' Timing property.
        /// </summary>
        private void InitialMultiSettingFbLimitMinMaxParameter(SafetyFunction sf, MsSafetyApplication msSafetyApplication)
        {
            msSafetyApplication.Fbs = new List<MsFunctionblock>();
            var limitFb = sf.SafetyApplication.Functionblocks.FirstOrDefault(i => i.GetDomainClass().Id == FBLimitBase.DomainClassId) as FunctionBlockBase;
            if (null != limitFb)
            {
                MsFunctionblock msFb = new MsFunctionblock();
                msFb.FbId = limitFb.Id;
                msFb.Parameters = new List<MsFbParameter>();

                var minPort = limitFb.ParameterPorts.FirstOrDefault(i => i.PortName == "Minimum Value") as ParameterPort;
                var maxPort = limitFb.ParameterPorts.FirstOrDefault(i => i.PortName == "Maximum Value") as ParameterPort;

                if (null != minPort && null != maxPort)
                {
                    MsFbParameter minParam = new MsFbParameter();
                    minParam.PortId = minPort.Id;
                    minParam.Value = minPort.Timing;
                    MsFbParameter maxParam = new MsFbParameter();
                    maxParam.PortId = maxPort.Id;
                    maxParam.Value = maxPort.Timing;
                    msFb.Parameters.Add(minParam);
                    msFb.Parameters.Add(maxParam);
                    msSafetyApplication.Fbs.Add(msFb);
                }
            }
        }

        private void InitialMultiSettingFbSlpLimitsParameter(SafetyFunction sf, MsSafetyApplication msSafetyApplication)
        {
            // Same pattern for the first SLP FB, except that parameters are picked by port number
            // instead of name.
            msSafetyApplication.Fbs = new List<MsFunctionblock>();
            var limitFb = sf.SafetyApplication.Functionblocks.FirstOrDefault(i => i.GetDomainClass().Id == FBSLPBase.DomainClassId) as FunctionBlockBase;
            if (null != limitFb)
            {
                MsFunctionblock msFb = new MsFunctionblock();
                msFb.FbId = limitFb.Id;
                msFb.Parameters = new List<MsFbParameter>();

                // Ports 8, 9, 12 and 13 are looked up and missing ones are skipped. The FB is
                // added only if at least one of them was found.
                var portNums = new[]
                    {
                        8,
                        9,
                        12,
                        13
                    };
                foreach (var portNum in portNums)
                {
                    var paraPort = limitFb.ParameterPorts.FirstOrDefault(p => portNum == p.PortNum) as ParameterPort;
                    if (null != paraPort)
                    {
                        MsFbParameter param = new MsFbParameter();
                        param.PortId = paraPort.Id;
                        param.Value = paraPort.Timing;
                        msFb.Parameters.Add(param);
                    }
                }
                if (0 < msFb.Parameters.Count)
                {
                    msSafetyApplication.Fbs.Add(msFb);
                }
            }
        }

        protected void WriteMultiSettings(Project buildProject)
        {
            if (mMultiSetting != null)
            {
                // The file name constant is used as the whole name at the project root.
                // Path.Combine with a single element returns it unchanged, so the item path equals
                // the name.
                string multiSettingFile = MultiSetting.FILE_NAME_EXTENSION;
                string multiSettingFilePath = Path.Combine(mProjectFolder, multiSettingFile);
                string multiSettingPathRel = Path.Combine(new[] { multiSettingFile });
                try
                {
                    // Writes the profiles collected by InitMultiSettings to the absolute path.
                    mMultiSetting.CreateFromImportData(multiSettingFilePath);
                }
                catch (Exception e)
                {
                    throw new SafeMotionWizardException(String.Format(Resources.SafeMotionWizard_Error_CreatingMultiSetting, multiSettingFilePath), e);
                }
                buildProject.AddItem("None", ProjectCollection.Escape(multiSettingPathRel));
            }
        }

        #endregion

        /// <summary>
        /// A convenient method for initializing a group (aka. <see cref="SafetyApplication"/>) to work with.
        /// </summary>
        /// <param name="groupOrderId">The group order id.</param>
        /// <param name="safetyApplication">The <see cref="SafetyApplication"/> to create.</param>
        /// <param name="diagram">The <see cref="SafetyApplicationLanguageDiagram"/> to create.</param>
        protected void CreateGroupModel(ushort groupOrderId, out SafetyApplication safetyApplication, out SafetyApplicationLanguageDiagram diagram)
        {
            // Each group gets its own Store, which WriteGroup disposes after saving. The core
            // design surface model is loaded alongside the language model so the diagram can be
            // created.
            Microsoft.VisualStudio.Modeling.Store mStore = new Microsoft.VisualStudio.Modeling.Store();
            mStore.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(mStore);

            // While we create the model, the input ports may not represent their correct state
            // Disable InPortActivationRule.
            mStore.RuleManager.DisableRule(typeof(InPortActivationRule));

            // Nothing here enables the rule again, so it stays off for the whole life of this
            // store, not just this transaction. The application is created with its group order id
            // and linked as the diagram's model element within one committed transaction.
            using (var transaction = mStore.TransactionManager.BeginTransaction())
            {
                var propertyAssignment = new List<PropertyAssignment>();

                propertyAssignment.Add(new PropertyAssignment(SafetyApplicationBase.GroupOrderIdDomainPropertyId, groupOrderId));
                safetyApplication = new SafetyApplication(mStore, propertyAssignment.ToArray());

                diagram = new SafetyApplicationLanguageDiagram(mStore, new PropertyAssignment[0]);

                // NOTE: Link to merely one SafetyApplication -> assure link
                diagram.ModelElement = safetyApplication;

                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets the object id for the specified TwinCAT tree device (NOTE: if assigned to group folder).
        /// </summary>
        /// <param name="device">The specified device to handle.</param>
        /// <returns>A <see cref="uint"/> value if object id exists in XML; otherwise <see langword="null"/>.</returns>
        protected uint? GetObjectId(DeviceModel device)
        {
            // Takes the first ObjectId text anywhere in the produced XML and parses it with
            // StringParsing.TryParseHexDecValue. Missing XML, a missing node or a failed parse
            // returns null.
            uint? objId = default(UInt32?);

            if (null != device.TcTreeItemXml && null != device.TcTreeItemXml &&
                null != device.TcTreeItemXml.ProducedXml)
            {
                XmlText textNode = device.TcTreeItemXml.ProducedXml.SelectSingleNode("//ObjectId/text()") as XmlText;
                uint idValue = 0U;
                if (null != textNode && null != textNode.Value && StringParsing.TryParseHexDecValue(textNode.Value, out idValue))
                    objId = idValue;
            }

            return objId;
        }

        /// <summary>
        /// A null device, tree item XML or tree item gives null, which InitTargetSystemConfig turns
        /// into an empty name.
        /// </summary>
        private string GetTargetSystemObjectName(DeviceModel device)
        {
            string objName = null;

            if (null != device && null != device.TcTreeItemXml &&
                null != device.TcTreeItemXml.TcTreeItem)
            {
                objName = device.TcTreeItemXml.TcTreeItem.Name;
            }

            return objName;
        }

        private AmsNetId GetTargetSystemAmsNetId(DeviceModel device)
        {
            AmsNetId amsNetId = null;

            if (null != device && null != device.TcTreeItemXml &&
                null != device.TcTreeItemXml.ProducedXml)
            {
                // Read from the fixed path /TreeItem/EtherCAT/AmsAddress/AmsNetId. Whitespace is
                // trimmed before parsing, and a value that cannot be parsed gives null.
                var textNode = device.TcTreeItemXml.ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsNetId/text()") as XmlText;
                AmsNetId parsedAmsNetId = null;
                if (null != textNode && null != textNode.Value && AmsNetId.TryParse(textNode.Value.Trim(), out parsedAmsNetId))
                    amsNetId = parsedAmsNetId;
            }

            return amsNetId;
        }

        private uint? GetTargetSystemAmsPort(DeviceModel device)
        {
            uint? amsPort = default(UInt32?);

            if (null != device && null != device.TcTreeItemXml &&
                null != device.TcTreeItemXml.ProducedXml)
            {
                // Read from the same path ending in AmsPort and parsed with TryParseHexDecValue
                // after trimming. Any failure gives null, which InitTargetSystemConfig turns into
                // port 0.
                var textNode = device.TcTreeItemXml.ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsPort/text()") as XmlText;
                uint parsedAmsPort;
                if (null != textNode && null != textNode.Value && StringParsing.TryParseHexDecValue(textNode.Value.Trim(), out parsedAmsPort))
                    amsPort = parsedAmsPort;
            }

            return amsPort;
        }

        /// <summary>
        /// Links two ports with a pair of global reference links. Each side stores the other port's
        /// path as group.network.instance.port, for example "Group2.Network1.FB3.Input1". Each link
        /// is added in a transaction on the store of the port that receives it, because ports of
        /// different groups belong to different stores.
        /// </summary>
        protected void CreateGlobalReference(OutPort outPort, string outPortGroupName, InPort inPort, string inPortGroupName)
        {
            if (null != outPort)
            {
                Store mOutPortStore = null;
                if (null != outPort.FunctionBlock)
                    mOutPortStore = outPort.FunctionBlock.Store;
                string globalReferenceString = String.Format("{0}.{1}.{2}.{3}",
                    inPortGroupName,
                    inPort.FunctionBlock.Network.Name,
                    inPort.FunctionBlock.InstanceName,
                    inPort.PortName);
                using (Transaction mTransaction = mOutPortStore.TransactionManager.BeginTransaction())
                {
                    outPort.AddGlobalRefLink(inPort, globalReferenceString);
                    mTransaction.Commit();
                }

            }
            if (null != inPort)
            {
                Store mInPortStore = null;
                if (null != inPort.FunctionBlock)
                    mInPortStore = inPort.FunctionBlock.Store;
                string globalReferenceString = String.Format("{0}.{1}.{2}.{3}",
                    outPortGroupName,
                    outPort.FunctionBlock.Network.Name,
                    outPort.FunctionBlock.InstanceName,
                    outPort.PortName);
                // After linking, the input port's settings are reloaded, switched to a single
                // channel, set to break contact and stored back, in that order, inside the same
                // transaction.
                using (Transaction mTransaction = mInPortStore.TransactionManager.BeginTransaction())
                {
                    inPort.AddGlobalRefLink(outPort, globalReferenceString);
                    inPort.InPortSettings.ReloadCurrentState();
                    inPort.InPortSettings.ActivateSingleChannel();
                    inPort.InPortSettings.BreakContact();
                    inPort.InPortSettings.SetCurrentState();
                    mTransaction.Commit();
                }
            }
        }
        #endregion
    }
}
