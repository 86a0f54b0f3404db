/*
 * Builds a TwinSAFE safe motion project from a device model: a connection inputs group, a
 * connection outputs group and one group per selected safety function of each channel, plus one
 * global variable list per channel. Run passes the project description to the base class run, then
 * hands out the external FSoE slave alias device that the overrides built along the way. The
 * overrides share state through instance fields that the constructor creates once.
 * InitExternalFsoeSlaveConnectionAliasDevice lays out 32-bit input and output process images from
 * the selected functions' IOs, fills gaps with unnamed padding entries, and rebinds each
 * function's IOs to the device's entries. FinalizeRun disposes the group models and clears the
 * per-run fields so the instance can run again.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.Build.Evaluation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Generates the files for a TwinSAFE project.
    /// </summary>
    internal partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
        #region [Fields]

        /// <summary>
        /// The alias device for the external FSoE slave connection.
        /// </summary>
        private CustomFsoeAliasDevice mExternalConnectionAliasDevice;

        /// <summary>
        /// The local safety alias device.
        /// </summary>
        private EsiFsoeAliasDevice mLocalSafetyAliasDevice;

        /// <summary>
        /// The standard alias devices for the SS1 to NC mapping.
        /// </summary>
        private Dictionary<int, StandardAliasDevice> mSs1ToNcAliasDevices;

        /// <summary>
        /// The <see cref="GlobalVariableList"/>s, one per channel index.
        /// </summary>
        private Dictionary<int, GlobalVariableList> mGvls;

        #region [Model fields]

        /// <summary>
        /// The model for the connection inputs.
        /// </summary>
        private SafetyApplication mConnectionInputsModel;

        /// <summary>
        /// The model for the connection outputs.
        /// </summary>
        private SafetyApplication mConnectionOutputsModel;

        /// <summary>
        /// Name of the connection inputs group.
        /// </summary>
        private string mConnectionInputsGroupName;

        /// <summary>
        /// Name of the connection outputs group.
        /// </summary>
        private string mConnectionOutputsGroupName;

        /// <summary>
        /// Names of the error handling groups.
        /// </summary>
        private Dictionary<int, string> mErrorHandlingGroupName;

        /// <summary>
        /// The AND function blocks for safe motion 0.
        /// </summary>
        private Dictionary<int, FBAnd> mFbAndsSafeMotion0;

        /// <summary>
        /// The AND function blocks for safe motion 1.
        /// </summary>
        private Dictionary<int, FBAnd> mFbAndsSafeMotion1;

        /// <summary>
        /// The monitoring function blocks for SS1.
        /// </summary>
        private Dictionary<int, FBMon> mFbMonSS1;
        #endregion

        #endregion [Fields]

        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the <see cref="SafeMotionProjectFilesGenerator" /> class.
        /// </summary>
        /// <param name="mPackage">The <see cref="SafetyApplicationLanguagePackage"/>.</param>
        public SafeMotionProjectFilesGenerator(SafetyApplicationLanguagePackage mPackage)
            : base(mPackage)
        {
            // These dictionaries are created once and only cleared in FinalizeRun, so the same
            // instances serve every run of this generator.
            mSs1ToNcAliasDevices = new Dictionary<int, StandardAliasDevice>();
            mGvls = new Dictionary<int, GlobalVariableList>();
            mErrorHandlingGroupName = new Dictionary<int, string>();
            mFbAndsSafeMotion0 = new Dictionary<int, FBAnd>();
            mFbAndsSafeMotion1 = new Dictionary<int, FBAnd>();
            mFbMonSS1 = new Dictionary<int, FBMon>();
        }

        #endregion [Constructors]

        #region [Methods]

        #region [Base class implementation]

        /// <summary>
        /// Runs the generation of a TwinSAFE project file.
        /// </summary>
        /// <param name="project">The model describing the project to generate.</param>
        /// <param name="projectFile">
        /// Out: Path of the generated TwinSAFE project file.
        /// Returns <c>null</c> if generation failed.
        /// </param>
        /// <param name="externalAliasDevice">
        /// Out: The <see cref="Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.CustomFsoeAliasDevice"/> that shall be used to setup the backup restore file.
        /// </param>
        public void Run(ProjectModel project, out string projectFile, out CustomFsoeAliasDevice externalAliasDevice)
        {
            // The project folder is the System Manager project folder combined with the project
            // name.
            Run(project.TargetDevices, Path.Combine(project.SystemManagerProjectFolder, project.ProjectName), project.Author, project.ProjectNameInternal, out projectFile);
            // FinalizeRun does not clear this field, so it still holds the device built during the
            // run. Clearing it after handing it out keeps a later run from returning a stale
            // device.
            externalAliasDevice = mExternalConnectionAliasDevice;
            mExternalConnectionAliasDevice = null;
        }

        /// <summary>
        /// Finalizes the process of generating a TwinSAFE project file.
        /// </summary>
        protected override void FinalizeRun()
        {
            // This must come before mDeviceModel is set to null below, because DisposeGroupModels
            // walks mDeviceModel.Channels.
            DisposeGroupModels();

            mProjectFolder = null;
            mProjectNameInternal = null;
            mAuthor = null;
            mTargetDevices.Clear();
            mDeviceModel = null;
            mTargetSystemConfig = null;
            // The multi setting is disposed before its reference is dropped; when it is already
            // null, only the null assignment runs.
            if (null != mMultiSetting)
            {
                mMultiSetting.Dispose();
            }
            mMultiSetting = null;
            mAliasDevices.Clear();
            mErrAckAliasDevice = null;
            mRunStopAliasDevice = null;
            mLocalSafetyAliasDevice = null;
            mSs1ToNcAliasDevices.Clear();
            mGvls.Clear();
            mConnectionInputsModel = null;
            mConnectionOutputsModel = null;
            mConnectionInputsGroupName = null;
            mConnectionOutputsGroupName = null;
            mErrorHandlingGroupName.Clear();
            mFbAndsSafeMotion0.Clear();
            mFbAndsSafeMotion1.Clear();
            mFbMonSS1.Clear();
        }

        /// <summary>
        /// Initializes the backup and restore configuration for the external connection alias device.
        /// </summary>
        protected override void InitBackupRestore()
        {
            // Backup/restore is set up only when the model selects it and both the target system
            // config and the external connection device exist. Otherwise the config is left
            // untouched.
            if (mDeviceModel.BackupRestoreIsSelected)
            {
                if ((null != mTargetSystemConfig) && (null != mExternalConnectionAliasDevice))
                {
                    mTargetSystemConfig.Activated = true;
                    // Any existing list is replaced, so after this the list holds exactly the
                    // external device's entry.
                    mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();

                    SafetyAliasDeviceBackupRestoreObject sds = new SafetyAliasDeviceBackupRestoreObject(
                        mExternalConnectionAliasDevice.SdsId,
                        mExternalConnectionAliasDevice.Name,
                        false,
                        false,
                        true,
                        true);

                    mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Add(sds);

                    // Needed equals the list count, which is 1 here.
                    mTargetSystemConfig.Needed = mTargetSystemConfig.SafetyAliasDeviceBackupRestoreObjectList.Count;
                }
            }
        }

        /// <summary>
        /// Initializes the global variable lists.
        /// </summary>
        protected override void InitGvls()
        {
            // One list per channel, keyed by ChannelIndex. Dictionary.Add throws ArgumentException
            // if two channels share an index.
            foreach (Channel channel in mDeviceModel.Channels)
            {
                GlobalVariableList gvl = new GlobalVariableList();
                gvl.VariableContainerName = channel.Name;
                // The callback accepts every change query.
                gvl.QueryCanChangeCallback = delegate
                {
                    return true;
                };
                mGvls.Add(channel.ChannelIndex, gvl);
            }
        }

        /// <summary>
        /// Writes the global variable lists and adds them to the build project..
        /// </summary>
        /// <param name="buildProject">The build project.</param>
        /// <exception cref="SafeMotionWizardException">Thrown if folder or one of the files could not be created.</exception>
        protected override void WriteGvls(Microsoft.Build.Evaluation.Project buildProject)
        {
            string folderGVLNameExternal = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_GlobalVariableLists;
            string folderGVLPath = System.IO.Path.Combine(mProjectFolder, folderGVLNameExternal);
            try
            {
                // CreateDirectory does nothing if the folder already exists. Any failure is
                // rethrown as SafeMotionWizardException with the folder path.
                System.IO.Directory.CreateDirectory(folderGVLPath);
            }
            catch (Exception ex)
            {
                throw new SafeMotionWizardException(string.Format(Resources.SafeMotionWizard_Error_CreatingGvlFolder, folderGVLPath), ex);
            }

            foreach (int channelIndex in mGvls.Keys)
            {
                GlobalVariableList gvl = mGvls[channelIndex];
                // The file is named after the channel name given in InitGvls. For example, channel
                // "Axis1" gives "Axis1.sgvl".
                string gvlFileName = gvl.VariableContainerName + ".sgvl";
                string filePathMap = System.IO.Path.Combine(folderGVLPath, gvlFileName);
                // The project item uses the path relative to the project folder. It is escaped
                // with ProjectCollection.Escape so that MSBuild special characters such as % or ;
                // in a channel name are kept literally.
                string gvlRelativePathTwinSafeProj = System.IO.Path.Combine(folderGVLNameExternal, gvlFileName);
                using (MemoryStream memoryStream = gvl.SaveToMemoryStream())
                {
                    try
                    {
                        // FileMode.Create overwrites an existing file of the same name.
                        using (System.IO.FileStream fsMap = new System.IO.FileStream(filePathMap, System.IO.FileMode.Create))
                        {
                            memoryStream.WriteTo(fsMap);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new SafeMotionWizardException(string.Format(Resources.SafeMotionWizard_Error_CreatingGvlFile, filePathMap), ex);
                    }
                }
                //Add file to project
                buildProject.AddItem("None", ProjectCollection.Escape(gvlRelativePathTwinSafeProj));
            }
        }

        /// <summary>
        /// Initializes the groups.
        /// </summary>
        /// <param name="groupOrderId">The group order id for the first group. All subsequent groups receive increasing ids.</param>
        protected override void InitGroups(ushort groupOrderId)
        {
            // The inputs group takes the first id; the post-increment leaves groupOrderId at the
            // first safety function id.
            InitConnectionInputsGroup(groupOrderId++);
            // This counts the selected safety functions over all channels; each gets one group id
            // between the inputs and outputs groups.
            var connectionOutputGroupOrderId = mDeviceModel.Channels
                .SelectMany(c => c.SafetyFunctions)
                .Count(sf => sf.IsSelected);
            // Worked example: start 10, channel A with two plain functions and one STO_SS1,
            // channel B with one plain function. Inputs gets 10 and outputs gets 11 + 4 = 15. A's
            // plain functions get 11 and 12, its STO_SS1 gets 13, and B's function gets 14.
            InitConnectionOutputsGroup((ushort)(groupOrderId + connectionOutputGroupOrderId));
            foreach (Channel channel in mDeviceModel.Channels)
            {
                var safetyFunctionsWithSS1 = channel.SafetyFunctions
                    .Where(sf => sf.IsSelected && "STO_SS1" == sf.FunctionName)
                    .ToList();
                var safetyFunctionsWithoutSS1 = channel.SafetyFunctions
                    .Where(sf => sf.IsSelected && "STO_SS1" != sf.FunctionName)
                    .ToList();
                // STO_SS1 functions are numbered after the channel's other selected functions,
                // offset by the count of those functions.
                for (var i = 0; i < safetyFunctionsWithSS1.Count; i++)
                {
                    var sf = safetyFunctionsWithSS1[i];
                    InitSafetyFunctionGroup(channel, sf, (ushort)(groupOrderId + i + safetyFunctionsWithoutSS1.Count));
                }

                // The post-increment assigns consecutive ids to the non-SS1 functions and advances
                // groupOrderId past them.
                foreach (var sf in safetyFunctionsWithoutSS1)
                {
                    InitSafetyFunctionGroup(channel, sf, groupOrderId++);
                }
                // This skips the ids already given to the SS1 functions, so the next channel
                // continues right after them.
                groupOrderId = (ushort)(groupOrderId + safetyFunctionsWithSS1.Count);
            }
        }

        #region WriteGroups

        /// <summary>
        /// Writes the configured groups to the given project.
        /// </summary>
        /// <param name="buildProject">The build project.</param>
        /// <exception cref="SafeMotionWizardException">Thrown when an error occurs while creating a folder, a file or updating a group (can be caused by aliasdevice).</exception>
        protected override void WriteGroups(Project buildProject)
        {
            // The inputs and outputs groups are written first, then each selected safety function
            // in channel order.
            WriteConnectionInputsGroup(buildProject);
            WriteConnectionOutputsGroup(buildProject);
            foreach (Channel channel in mDeviceModel.Channels)
            {
                foreach (var sf in channel.SafetyFunctions.Where(sf => sf.IsSelected))
                {
                    // Selected functions whose SafetyApplication is null are skipped and produce
                    // no group file.
                    if (sf.SafetyApplication != null)
                    {
                        WriteGroup(buildProject, sf.GroupName, sf.SafetyApplication);
                    }
                }
            }
        }
        #endregion

        #endregion [Base class implementation]

        /// <summary>
        /// Disposes all group models, if they're not <c>null</c>.
        /// </summary>
        private void DisposeGroupModels()
        {
            // This is a deferred query that is enumerated twice below. It covers every safety
            // function, selected or not.
            var safetyFunctions = mDeviceModel.Channels.SelectMany(channel => channel.SafetyFunctions);
            var models = new List<SafetyApplication>
            {
                mConnectionInputsModel,
                mConnectionOutputsModel
            };
            // Models may be null here; the null check in the loop filters them out.
            models.AddRange(safetyFunctions.Select(sf => sf.SafetyApplication));

            foreach (var model in models)
            {
                // Only the model's Store is disposed; a model without a store is simply dropped.
                if (model != null && model.Store != null)
                {
                    model.Store.Dispose();
                }
            }
            // References are cleared after all stores are disposed, so a second call finds nothing
            // left to dispose.
            mConnectionInputsModel = null;
            mConnectionOutputsModel = null;
            foreach (var sf in safetyFunctions)
            {
                sf.SafetyApplication = null;
            }
        }

        #region Connection Inputs Group

        /// <summary>
        /// Initializes the connection inputs group.
        /// </summary>
        /// <param name="groupOrderId">The initial order id that is used to initialize other group order ids.</param>
        private void InitConnectionInputsGroup(ushort groupOrderId)
        {
            // Channel names are joined with "_" and inserted into the group name format. For
            // example, "Axis1" and "Axis2" give "Axis1_Axis2".
            string channels = string.Join("_", mDeviceModel.Channels.Select(c => c.Name));
            mConnectionInputsGroupName = string.Format(Resources.SafeMotionWizard_ConnectionInput, channels);
            // The external device is created first. If mAliasDevices is empty at that point, its
            // SDS id becomes 1.
            InitExternalFsoeSlaveConnectionAliasDevice();
            InitRunAliasDevice(Resources.SafeMotionWizard_RunFsoeConnectionFileName);
            InitErrAckAliasDevice(Resources.SafeMotionWizard_ErrAckFsoeConnectionFileName);
            InitLocalSafetyAliasDevice();
            InitConnectionInputsGroupModel(groupOrderId);
        }

        /// <summary>
        /// Initializes the external FSoE slave connection alias device.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "PackageAdapter employs \"throw new Exception\". No odea what they're doing in detail.")]
        private void InitExternalFsoeSlaveConnectionAliasDevice()
        {
            // The prototype directory is looked up with a CustomFSoE type key whose two numeric
            // parts are zero. The `as` cast yields null if the prototype is of another type.
            var key = new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0);
            CustomFsoeAliasDevice esi = Package.AliasDevicePrototypeDirectory.GetPrototype(key) as CustomFsoeAliasDevice;

            string fileName = string.Format(
                Resources.SafeMotionWizard_SafeMotionFsoeConnectionFileName,
                ".sds");

            // The device is registered before its SDS id is set, because the id is taken from the
            // registry count after this Add.
            mAliasDevices.Add(esi, fileName);

            esi.SetSdsId(mAliasDevices.Count);

            mExternalConnectionAliasDevice = esi;

            esi.Watchdog = esi.DefaultWatchdog;
            // The project-defined external safe address is used only when the model asks for it;
            // otherwise the address is 0.
            esi.SafeAddress = mDeviceModel.UseProjectDefinedSafeAddressInFsoeConnection
                ? (uint)mDeviceModel.ExternalSafeAddress
                : 0;
            esi.ConnectionId = 1;
            esi.ConnectionTypeAndMode = ConnectionTypeAndModeEnum.FSoE_slave;

            esi.CreateMappingTo(mDeviceModel.CustomFsoeConnectionGuid);

            if (mDeviceModel.Tc2ConnectionType.HasValue)
            {
                esi.Tc2ConnectionType = mDeviceModel.Tc2ConnectionType.Value;
            }

            ICustomizableProcessImageAliasDevice processImageAliasDevice = esi;

            var safetyFunctions = mDeviceModel.Channels
                .SelectMany(c => c.SafetyFunctions)
                .Where(sf => sf.IsSelected)
                .ToList();

            // This collects the IOs of all selected safety functions across all channels, both
            // directions.
            var ioInput = safetyFunctions
                .SelectMany(sf => (IEnumerable<IAliasDeviceIO>)sf.IOs)
                .ToList();
            // The input process image is fixed at 32 bits. Its entries are sorted by bit offset so
            // that gaps can be found in a single pass.
            var inLength = 32;
            var insInput = ioInput
                .Where(io => io.Direction == IoDirection.In)
                .OrderBy(io => io.BitOffsData)
                .ToList();
            var count = 0;
            // count holds the first bit after the previous entry. A gap before an entry gets an
            // unnamed padding entry. For example, entries at 0/1 bit and 4/2 bits become 0/1, pad
            // 1/3, 4/2, and the tail step then adds pad 6/26.
            for(var i = 0; i < insInput.Count; i++)
            {
                var ioAdi = insInput[i] as ConfiguringAliasDeviceIO;
                if (count < ioAdi.BitOffsData)
                {
                    var io = new ConfiguringAliasDeviceIO
                    {
                        Name = string.Empty,
                        Direction = IoDirection.In,
                        BitOffsData = count,
                        BitSize = ioAdi.BitOffsData - count,
                        DataType = string.Empty
                    };
                    // Inserting at i and post-incrementing keeps ioAdi, now at i, as the current
                    // entry, so the loop does not revisit it.
                    insInput.Insert(i++, io);
                }
                // When count already reaches or passes an entry's offset, no padding is added and
                // count moves to that entry's end.
                count = ioAdi.BitOffsData + ioAdi.BitSize;
            }

            // This pads the tail so the entries cover bits up to inLength. No tail padding is
            // added once count reaches 32.
            if (count < inLength)
            {
                var io = new ConfiguringAliasDeviceIO
                {
                    Name = string.Empty,
                    Direction = IoDirection.In,
                    BitOffsData = count,
                    BitSize = inLength - count,
                    DataType = string.Empty
                };
                insInput.Add(io);
            }

            // The ordered list, padding included, becomes the device's input process image.
            processImageAliasDevice.SetDataIOs(IoDirection.In, inLength, insInput);

            // The output image repeats the input steps for Out IOs, again with a fixed length of
            // 32 bits.
            var outLength = 32;
            var insOutput = ioInput
                .Where(io => io.Direction == IoDirection.Out)
                .OrderBy(io => io.BitOffsData)
                .ToList();
            var countOut = 0;
            for (var i = 0; i < insOutput.Count; i++)
            {
                var ioAdi = insOutput[i] as ConfiguringAliasDeviceIO;
                if (countOut < ioAdi.BitOffsData)
                {
                    var io = new ConfiguringAliasDeviceIO
                    {
                        Name = string.Empty,
                        Direction = IoDirection.Out,
                        BitOffsData = countOut,
                        BitSize = ioAdi.BitOffsData - countOut,
                        DataType = string.Empty
                    };
                    insOutput.Insert(i++, io);
                }
                countOut = ioAdi.BitOffsData + ioAdi.BitSize;
            }

            if (countOut < outLength)
            {
                var io = new ConfiguringAliasDeviceIO
                {
                    Name = string.Empty,
                    Direction = IoDirection.Out,
                    BitOffsData = countOut,
                    BitSize = outLength - countOut,
                    DataType = string.Empty
                };
                insOutput.Add(io);
            }

            processImageAliasDevice.SetDataIOs(IoDirection.Out, outLength, insOutput);

            // After both images are set, each safety function's IO slots are pointed at the
            // device's own IO objects. A slot matches on direction, bit offset, bit size and data
            // type.
            foreach(var safety in safetyFunctions)
            {
                for (var i = 0; i < safety.IOs.Count; i++)
                {
                    var configIo = safety.IOs[i];
                    var matchingIo = esi.IOs.FirstOrDefault(io => io.Direction == configIo.Direction
                                        && io.BitOffsData == configIo.BitOffsData
                                        && io.BitSize == configIo.BitSize
                                        && io.DataType == configIo.DataType);
                    // FirstOrDefault stores null in the slot when the device has no IO matching
                    // all four properties.
                    safety.IOs[i] = matchingIo;
                }
            }
        }
        #endregion Connection Inputs Group

        #endregion [Methods]

    }
}
