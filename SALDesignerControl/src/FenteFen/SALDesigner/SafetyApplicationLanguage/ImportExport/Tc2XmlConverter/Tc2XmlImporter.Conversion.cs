using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ImportExport;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// The run of a TC2 import, in the order of ISafetyProjectImporter: StartNewConversion checks
    /// the input, PreAggregate reads the file and writes the new project (alias devices, group
    /// models, block ports, wired links, project file), PostAggregate restores the links to the
    /// I/O tree on the created project node, EndConversion drops the run's data.
    /// </summary>
    internal partial class Tc2XmlImporter : ISafetyProjectImporter
    {
        #region Fields
        private ConversionMessages mCollectedMessages;
        private SafetyProjectImporterState mState;
        private SafetyApplicationLanguagePackage mPackage;
        private ITcSysManager6 mSysManHierarchy;
        private uint mSysManHierarchyItemId;
        private string mFileToConvert;
        private string mResultProjectFile;
        private ImportInfos mImportInfos;
        private Tc2XmlHeaderNode mExported;
        private Tc2XmlTCatSysManagerInfos mTc2XmlTCatSysManagerInfos;
        private SafetyProjectNode mSafetyProjectNode;
        private List<Group> mTwinSafeGroups = new List<Group>();
        private List<Connection> mSafetyAliasDevices = new List<Connection>();
        private List<Link> mStdAliasDevices = new List<Link>();
        private List<InPortImportInfo> mMakeContactDeactivatePorts = new List<InPortImportInfo>();
        #endregion

        #region Properties
        public string ResultProjectFolder
        {
            get { return mImportInfos == null ? null : mImportInfos.ResultProjectFolder; }
            private set { mImportInfos.ResultProjectFolder = value; }
        }

        public string ResultProjectFile
        {
            get { return mResultProjectFile; }
            private set { mResultProjectFile = value; }
        }
        #endregion

        #region ISafetyProjectImporter
        public ReadOnlyCollection<string> SupportedExtensions
        {
            get { return new ReadOnlyCollection<string>(mSupportedExtensions); }
        }

        public SafetyProjectImporterState State
        {
            get { return mState; }
            private set { mState = value; }
        }

        public bool HasCollectedMessages
        {
            get { return mCollectedMessages != null && mCollectedMessages.Count() > 0; }
        }

        public ConversionMessages CollectedMessages
        {
            get { return mCollectedMessages; }
            private set { mCollectedMessages = value; }
        }

        public bool IsExtensionSupported(string extension)
        {
            return mSupportedExtensions.Contains(extension.ToLower());
        }

        public void StartNewConversion(SafetyApplicationLanguagePackage package, ITcSysManager6 sysManHierarchy, uint idNestedNode, string fileName)
        {
            this.CollectedMessages = new ConversionMessages();
            if (State != SafetyProjectImporterState.None)
                throw new InvalidOperationException();
            if (String.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException("fileName");
            if (!this.IsExtensionSupported(System.IO.Path.GetExtension(fileName)))
                throw new ArgumentException();
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException();
            if (package == null)
                throw new ArgumentNullException("package");
            if (package.AliasDevicePrototypeDirectory == null)
                throw new ArgumentException("package does not provide an AliasDevicePrototypeDirectory");
            if (sysManHierarchy == null)
                throw new ArgumentNullException("sysManHierarchy");
            if (idNestedNode <= 0)
                throw new ArgumentException("idNestedNode");

            mPackage = package;
            mSysManHierarchy = sysManHierarchy;
            mSysManHierarchyItemId = idNestedNode;
            mFileToConvert = fileName;
            mImportInfos = new ImportInfos();
            State = SafetyProjectImporterState.Started;
        }

        public string PreAggregate()
        {
            if (SafetyProjectImporterState.Started != this.State)
                throw new InvalidOperationException();

            try
            {
                this.State = this.OnPreAggregate() ? SafetyProjectImporterState.Preaggregated : SafetyProjectImporterState.Error;
                return this.ResultProjectFile;
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(CollectedMessages, ex);
                this.State = SafetyProjectImporterState.Error;
                throw;
            }
        }

        public void PostAggregate(SafetyProjectNode safetyProjectNode)
        {
            if (SafetyProjectImporterState.Preaggregated != this.State)
                throw new InvalidOperationException();

            try
            {
                mSafetyProjectNode = safetyProjectNode;
                CollectedMessages.AddMessages(InitializeMappings());
                this.State = CollectedMessages.Failed ? SafetyProjectImporterState.Error : SafetyProjectImporterState.Postaggregated;
            }
            catch (Exception)
            {
                this.State = SafetyProjectImporterState.Error;
                throw;
            }
        }

        public void EndConversion()
        {
            this.ResultProjectFile = null;
            mFileToConvert = null;
            mSysManHierarchy = null;
            mSysManHierarchyItemId = 0;
            mSafetyProjectNode = null;
            mExported = null;
            mTc2XmlTCatSysManagerInfos = null;
            if (mImportInfos != null)
            {
                mImportInfos.Dispose();
                mImportInfos = null;
            }
            State = SafetyProjectImporterState.Finished;
        }
        #endregion

        /// <summary>
        /// The first step that fails stops the run: read the file, name the project, create the
        /// alias devices, the group models with their blocks, the wired links and mappings, then
        /// write the project.
        /// </summary>
        protected virtual bool OnPreAggregate()
        {
            mExported = new Tc2XmlHeaderNode();
            mExported.Load(CollectedMessages, mFileToConvert);
            if (CollectedMessages.Failed)
                return false;

            mTc2XmlTCatSysManagerInfos = new Tc2XmlTCatSysManagerInfos(mSysManHierarchy);

            CollectedMessages.AddMessages(InitializeProjectFileAndFolderName());
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeAliasDevices(mExported));
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeModels());
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeMappings(mExported));
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeBuildProject(mExported));
            if (CollectedMessages.Failed)
                return false;

            // The configuration of the EL6900 the project file names, from the header as the
            // exporter writes it (flags: bit 2 map project CRC, bit 3 map serial number, the
            // second byte the backup/restore need).
            var targetSystemConfig = mImportInfos.GetTargetSystemConfiguration();
            targetSystemConfig.TargetSystemSubType = SubTypeEnum.EL6900.ToString();
            if (mExported.SAddressSpecified)
                targetSystemConfig.FsoeAddress = mExported.SAddress;
            if (mExported.VersionNumberSpecified)
                targetSystemConfig.VersionNumber = mExported.VersionNumber;
            targetSystemConfig.MapProjectCrc = (mExported.Flags & 4) != 0;
            targetSystemConfig.MapSerialNumber = (mExported.Flags & 8) != 0;
            targetSystemConfig.Needed = mExported.Flags >> 8;

            CollectedMessages.AddMessages(WriteFiles(mExported));
            return !CollectedMessages.Failed;
        }

        /// <summary>
        /// The project goes into a new folder beside the solution, named after the imported file;
        /// "_1", "_2" .. are appended while that folder exists.
        /// </summary>
        private ConversionMessages InitializeProjectFileAndFolderName()
        {
            var messages = new ConversionMessages();

            string projectRootFolder = null;
            string solutionFullName;
            if (((Microsoft.VisualStudio.Shell.Interop.IVsProject)mSysManHierarchy).GetMkDocument(Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, out solutionFullName) == Microsoft.VisualStudio.VSConstants.S_OK)
            {
                projectRootFolder = System.IO.Path.GetDirectoryName(solutionFullName);
            }
            if (String.IsNullOrWhiteSpace(projectRootFolder) || !System.IO.Directory.Exists(projectRootFolder))
                ImportMessages.GettingSolutionFileNameFailed(messages, projectRootFolder);
            if (messages.Failed)
                return messages;

            string projectName = StringValidation.MakeCCompliant(System.IO.Path.GetFileNameWithoutExtension(mFileToConvert));
            string projectFolderName = projectName;
            uint suffix = 1;
            while (System.IO.Directory.Exists(System.IO.Path.Combine(projectRootFolder, projectFolderName)))
                projectFolderName = String.Format("{0}_{1}", projectName, suffix++);

            this.ResultProjectFolder = System.IO.Path.Combine(projectRootFolder, projectFolderName);
            this.ResultProjectFile = System.IO.Path.Combine(this.ResultProjectFolder, projectFolderName + ".splcproj");
            return messages;
        }

        /// <summary>
        /// Safety alias devices are the connections, each in the group its GroupId names. Standard
        /// alias devices are the standard links, one per ParentId and direction, in the group that
        /// holds the owning block (or is the owner).
        /// </summary>
        private ConversionMessages InitializeAliasDevices(Tc2XmlHeaderNode exported)
        {
            var messages = new ConversionMessages();

            mTwinSafeGroups = exported.GroupsInformation.Children.OfType<Group>().ToList();

            foreach (Connection connection in exported.ConnectionsInformation)
            {
                connection.Group = mTwinSafeGroups.FirstOrDefault(g => g.Id == connection.GroupId);
                if (connection.Group == null)
                {
                    ImportMessages.MissingNonOptionalElement(messages, "Group");
                    continue;
                }
                mSafetyAliasDevices.Add(connection);
                messages.AddMessages(InitializeAliasDevice(connection));
            }

            foreach (Link link in exported.LinksInformation.Where(l => l.KindOfLink == KindOfLink.Standard))
            {
                link.Group = mTwinSafeGroups.FirstOrDefault(g => g.Id == link.OwnerId)
                    ?? mTwinSafeGroups.FirstOrDefault(g => g.Children.OfType<FBs>().SelectMany(n => n.Children).OfType<FB>().Any(fb => fb.Id == link.OwnerId));
                if (link.Group == null || !link.StandardVarNameSpecified
                    || mStdAliasDevices.Any(l => l.ParentId == link.ParentId && l.Direction == link.Direction))
                {
                    continue;
                }
                mStdAliasDevices.Add(link);
                messages.AddMessages(InitializeAliasDevice(link));
            }

            return messages;
        }

        private ConversionMessages InitializeAliasDevice(Connection connection)
        {
            var messages = new ConversionMessages();

            // A device outside the I/O of the logic is a custom FSoE connection; a legacy KL
            // terminal has vendor 0 and its sub type as module ident (as the exporter writes it);
            // the others are found by vendor and module ident among the ESI devices.
            AliasDeviceType adType = connection.ExternalDevice
                ? new AliasDeviceType(AliasDeviceTypeEnum.CustomFSoE, 0, 0)
                : new AliasDeviceType(connection.VendorId == 0 ? AliasDeviceTypeEnum.LegacyKL : AliasDeviceTypeEnum.Esi, connection.ModuleIdent, (uint)connection.VendorId);
            if (!mPackage.AliasDevicePrototypeDirectory.IsSupported(adType))
                ImportMessages.SafetyAliasDeviceNotSupported(messages, adType);
            if (messages.Failed)
                return messages;

            SafetyAliasDeviceImportInfo importInfo = mImportInfos.GetImportInfo(connection);
            if (importInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(SafetyAliasDeviceImportInfo), connection.Name);
            if (messages.Failed)
                return messages;

            importInfo.AliasDeviceType = adType;
            var safetyAliasDevice = mPackage.AliasDevicePrototypeDirectory.GetPrototype(adType) as SafetyAliasDevice;
            if (safetyAliasDevice == null)
            {
                ImportMessages.AliasDeviceCreationFailed(messages, adType);
                return messages;
            }

            safetyAliasDevice.SetSdsId(importInfo.SdsId);
            if (connection.ConIdSpecified)
                safetyAliasDevice.ConnectionId = (int)connection.ConId;
            if (connection.SAddressSpecified)
                safetyAliasDevice.SafeAddress = (uint)connection.SAddress;
            if (connection.SWatchdogSpecified)
                safetyAliasDevice.Watchdog = connection.SWatchdog;

            importInfo.ImportedObject = safetyAliasDevice;
            connection.SafetyAliasDevice = safetyAliasDevice;
            return messages;
        }

        private ConversionMessages InitializeAliasDevice(Link link)
        {
            var messages = new ConversionMessages();

            // A standard link "Out" leaves the device towards a block input, so the device is an
            // input; "In" makes it an output. Standard devices are looked up with version 0.
            var subType = link.Direction == "Out"
                ? StandardAliasDevice.StandardAliasDeviceSubType.In_1
                : StandardAliasDevice.StandardAliasDeviceSubType.Out_1;
            var adType = new AliasDeviceType(AliasDeviceTypeEnum.Standard, (int)subType, 0);
            if (!mPackage.AliasDevicePrototypeDirectory.IsSupported(adType))
                ImportMessages.SafetyAliasDeviceNotSupported(messages, adType);
            if (messages.Failed)
                return messages;

            StdAliasDeviceImportInfo importInfo = mImportInfos.GetImportInfo(link);
            if (importInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(StdAliasDeviceImportInfo), link.StandardVarName);
            if (messages.Failed)
                return messages;

            importInfo.AliasDeviceType = adType;
            AliasDevice aliasDevice = mPackage.AliasDevicePrototypeDirectory.GetPrototype(adType);
            if (aliasDevice == null)
            {
                ImportMessages.AliasDeviceCreationFailed(messages, adType);
                return messages;
            }

            aliasDevice.SetSdsId(importInfo.SdsId);
            importInfo.ImportedObject = aliasDevice;
            return messages;
        }

        /// <summary>
        /// One store and safety application per group, built in one transaction: first every
        /// network of the group, then the blocks with their ports. A failed group is rolled back
        /// and its store disposed.
        /// </summary>
        private ConversionMessages InitializeModels()
        {
            var messages = new ConversionMessages();

            foreach (Group group in mTwinSafeGroups)
            {
                GroupImportInfo importInfo = mImportInfos.GetImportInfo(group);
                if (importInfo == null)
                {
                    ImportMessages.GettingImportInfoObjectFailed(messages, typeof(GroupImportInfo), group.Name);
                    return messages;
                }

                var store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
                try
                {
                    using (Transaction t = store.TransactionManager.BeginTransaction())
                    {
                        var safetyApplication = new SafetyApplication(store, new PropertyAssignment(SafetyApplication.GroupOrderIdDomainPropertyId, (UInt16)importInfo.OrderId));
                        importInfo.ImportedObject = safetyApplication;
                        group.SafetyApplication = safetyApplication;

                        IEnumerable<FBs> networks = group.Children.OfType<FBs>().ToList();
                        foreach (FBs network in networks)
                        {
                            messages.AddMessages(InitializeModel(network, safetyApplication));
                        }
                        foreach (FB fb in networks.SelectMany(n => n.Children).OfType<FB>())
                        {
                            if (messages.Failed)
                                break;
                            messages.AddMessages(InitializeModel(fb, mImportInfos.GetImportInfo((FBs)fb.Parent).ImportedObject));
                        }

                        if (messages.Failed)
                            t.Rollback();
                        else
                            t.Commit();
                    }
                }
                catch (Exception ex)
                {
                    ImportMessages.CriticalExceptionCaught(messages, ex);
                }

                if (messages.Failed)
                {
                    importInfo.ImportedObject = null;
                    store.Dispose();
                    return messages;
                }
            }

            return messages;
        }

        /// <summary>
        /// Creates the block the TC2 type names (with its default ports) in the network, then sets
        /// its ports from the block's variables.
        /// </summary>
        private ConversionMessages InitializeModel(FB functionBlock, Network network)
        {
            var messages = new ConversionMessages();

            FunctionBlockImportInfo fbInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            if (messages.Failed)
                return messages;

            var props = new[]
            {
                new PropertyAssignment(NamedElement.NameDomainPropertyId, fbInfo.Name),
                new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, fbInfo.Name),
                new PropertyAssignment(FunctionBlockBase.OrderOfExecutionDomainPropertyId, (long)functionBlock.Id),
            };
            Store store = network.Store;

            switch (functionBlock.Type)
            {
                case Tc2XmlFBType.FBAnd: return InitializeModel(AddBlock(new FBAnd(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBConnShutdown: return InitializeModel(AddBlock(new FBConnShutdown(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBDecouple: return InitializeModel(AddBlock(new FBDecouple(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBEdm: return InitializeModel(AddBlock(new FBEdm(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBEstop: return InitializeModel(AddBlock(new FBEstop(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBMon: return InitializeModel(AddBlock(new FBMon(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBMuting: return InitializeModel(AddBlock(new FBMuting(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBOpmode: return InitializeModel(AddBlock(new FBOpmode(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBOr: return InitializeModel(AddBlock(new FBOr(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBRs: return InitializeModel(AddBlock(new FBRs(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBSr: return InitializeModel(AddBlock(new FBSr(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBTof: return InitializeModel(AddBlock(new FBTof(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBTon: return InitializeModel(AddBlock(new FBTon(store, props), network, fbInfo), functionBlock);
                case Tc2XmlFBType.FBTwohand: return InitializeModel(AddBlock(new FBTwohand(store, props), network, fbInfo), functionBlock);
                default:
                    ImportMessages.ParsingElementValueFailed(messages, "Type", functionBlock.Type, typeof(FunctionBlock));
                    return messages;
            }
        }

        private T AddBlock<T>(T block, Network network, FunctionBlockImportInfo fbInfo) where T : FunctionBlock
        {
            new FunctionBlockInitializer().createBlock(block);
            network.FunctionBlocks.Add(block);
            fbInfo.ImportedObject = block;
            return block;
        }

        /// <summary>
        /// Maps an AND block: vars 2 to 9 go to AndIn1 to AndIn8, var 20 to AndOut, as for OR.
        /// </summary>
        private ConversionMessages InitializeModel(FBAnd fbAnd, FB functionBlock)
        {
            ConversionMessages messages = new ConversionMessages();
            try
            {
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();
                for (int i = 1; i <= 8; i++)
                {
                    Var inVar = vars.First(x => x.Id == i + 1);
                    var inPortInstance = fbAnd.InPorts.FirstOrDefault(p => p.PortName == "AndIn" + i);
                    inVar.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inVar.Alias = this.GetAssignedVariable(inVar);
                    messages.AddMessages(this.InitializePort(mImportInfos.GetImportInfo(inVar), inPortInstance));
                    if (messages.Failed) return messages;
                }

                var outPort = fbAnd.OutPorts.FirstOrDefault(p => p.PortName == "AndOut");
                Var outVar = vars.First(x => x.Id == 20);
                outVar.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                outVar.Alias = this.GetAssignedVariable(outVar);
                messages.AddMessages(this.InitializePort(mImportInfos.GetImportInfo(outVar, false), outPort));
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }
    }
}
