/*
 * Converts a safety project into an XML export file and reports every problem as a
 * ConversionMessages entry instead of throwing. Export runs three pre-checks, builds an
 * ExportInfos with the project's resolvers, and calls CreateXML. Its gap check on execution orders
 * chooses between one FBs node per network and one merged list per group. CreateExportObject then
 * builds the header tree in a fixed order: project data, groups, connections, links.
 * CreateFileContent serializes that tree into memory before the file is written. The steps share
 * instance fields: mIndex hands out running XML ids, the group step fills the wrapper, network and
 * folder-node maps that connections and links read, and the link step fills the parent-id map for
 * standard devices, so the order of the steps is part of the output.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Xml;

    using System.Diagnostics;

    using Microsoft.VisualStudio.Shell.Interop;
    // Vsx namespace
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    // Utilities
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    // TC automation namespace
    using Privalix.SALDesigner.TC3CustomCode;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
    // TCatSysManager namespace
    using TCatSysManagerLib;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ImportExport;
    using System.Text.RegularExpressions;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;


    /// <summary>
    /// Class to represent the TC2Xml export interface.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.ISafetyProjectExporter))]
    public class Tc2XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Holds the context of one export: the project node, its active target config, the
        /// SafetyDsl reached through that config, the resolvers and the user FB hierarchies. Export
        /// creates one in a using block, and CreateXML stores it in mExportInfos. Every later step
        /// reads the resolvers and the DSL through it. Disposing only sets a flag, and the members
        /// stay readable afterwards.
        /// </summary>
        class ExportInfos : IDisposable
        {
            #region Members

            // Protected
            protected bool IsDisposed { get { return this.mIsDisposed; } }

            // Members
            private bool mIsDisposed;

            /// <summary>
            /// The node that the other members are derived from. The exporter also reads its system
            /// manager object, alias device directory and application language handler through the
            /// SafetyProjectNode property.
            /// </summary>
            private SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// Kept as the base config type, and connections read SafetyAliasDevices from it. The
            /// exporter separately casts the same active config to TargetSystemConfigEL6900 for its
            /// data sets.
            /// </summary>
            private TargetSystemConfig mTsc;
            private SafetyDsl mSafetyDsl;
            /// <summary>
            /// Expands meta ports of user FBs into their base ports and the user FBs around them.
            /// </summary>
            private UserFunctionBlockResolver mUserFunctionBlockResolver;
            /// <summary>
            /// Passed to GetConnectedFbPorts when GetLinkList pairs FB ports.
            /// </summary>
            private IGlobalRefLinkResolver mIGlobalRefLinkResolver;
            /// <summary>
            /// Passed to every lookup of connected IOs and FB ports, and to
            /// IsConnectedToLocalGroupFbPort.
            /// </summary>
            private IGlobalVariableReferenceResolver mIGlobalVariableReferenceResolver;
            /// <summary>
            /// The third resolver handed to GetConnectedFbPorts.
            /// </summary>
            private IFbPortUsageResolver mFbPortUsageResolver;
            /// <summary>
            /// Finds the alias device IOs connected to an FB port or a group alias port.
            /// </summary>
            private IAliasDeviceIoUsageResolver mIoResolver;

            private System.Collections.Generic.List<UserFbHierarchy> mUserFbHierarchies;

            #endregion

            #region Properties
            // Public
            public SafetyProjectNode SafetyProjectNode { get { return this.mSafetyProjectNode; } }

            /// <summary>
            /// Gets the target system configuration for the safety project.
            /// </summary>
            /// <value>Target system configuration</value>
            internal TargetSystemConfig TargetSystemConfig { get { return this.mTsc; } }

            /// <summary>
            /// Gets safety dsl.
            /// </summary>
            /// <value>Safety dsl.</value>
            public SafetyDsl SafetyDsl { get { return this.mSafetyDsl; } }

            public UserFunctionBlockResolver UserFunctionBlockResolver { get { return this.mUserFunctionBlockResolver; } }
            public IGlobalRefLinkResolver GlobalRefLinkResolver { get { return this.mIGlobalRefLinkResolver; } }
            public IGlobalVariableReferenceResolver GlobalVariableReferenceResolver { get { return this.mIGlobalVariableReferenceResolver; } }
            public IFbPortUsageResolver FbPortUsageResolver { get { return this.mFbPortUsageResolver; } }
            public IAliasDeviceIoUsageResolver IoResolver { get { return this.mIoResolver; } }

            /// <summary>
            /// The property is spelled UserFbHiearchies. The port and link searches filter it by
            /// GroupAppl.Id to get the hierarchies of one group.
            /// </summary>
            public System.Collections.Generic.List<UserFbHierarchy> UserFbHiearchies { get { return this.mUserFbHierarchies; } }

            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="Tc2XmlExporter.ExportInfos"/> class.
            /// </summary>
            /// <param name="safetyProjectNode">Safety project node.</param>
            public ExportInfos(SafetyProjectNode safetyProjectNode)
            {
                this.mSafetyProjectNode = safetyProjectNode;
                // The active config must be a TargetSystemConfigHSafetyPLC, or this cast throws.
                // Export's catch then reports it.
                this.mTsc = safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
                this.mSafetyDsl = ((TargetSystemConfigHSafetyPLC) this.mTsc).ApplicationLanguage;
                // Every resolver is built from the same project node. They are created once here,
                // so all lookups of one export share them.
                this.mUserFunctionBlockResolver = new UserFunctionBlockResolver(safetyProjectNode);
                this.mIGlobalRefLinkResolver = new GlobalRefLinkResolver(safetyProjectNode);
                this.mIGlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(safetyProjectNode);
                this.mFbPortUsageResolver = new FbPortUsageResolver(safetyProjectNode);
                this.mIoResolver = new AliasDeviceIoUsageResolver(safetyProjectNode);
                // The user FB hierarchies are read once here and reused for every port lookup.
                this.mUserFbHierarchies = safetyProjectNode.UserFbHandler.GetUserFbHierarchy();
            }

            /// <summary>
            /// Frees all resources before the <see cref="Tc2XmlExporter.ExportInfos"/> is reclaimed by <see cref="System.GC"/>.
            /// </summary>
            ~ExportInfos()
            {
                // Runs only when Dispose was never called, because Dispose suppresses
                // finalization. It passes false, but the flag is set either way.
                this.Dispose(false);
            }

            /// <summary>
            /// Dispose has been called.
            /// </summary>
            /// <param name="isDisposing">Is disposing flag.</param>
            protected virtual void Dispose(bool isDisposing)
            {
                // There is nothing to release. The flag is still set in finally so that repeated
                // calls stay harmless.
                try
                {
                    if (!this.IsDisposed)
                    {
                    }
                }
                finally
                {
                    this.mIsDisposed = true;
                }
            }

            #endregion

            #region IDisposable members

            /// <summary>
            /// Dispose has been called.
            /// </summary>
            public void Dispose()
            {
                // Finalization is suppressed after an explicit Dispose.
                this.Dispose(true);

                // Ensure that the destructor in the derived classes is suppressed
                GC.SuppressFinalize(this);
            }
            #endregion
        }

        #region Attributes

        // Private
        private int mIndex;
        /// <summary>
        /// The position of the current block in AllFunctionBlocks of the edited config.
        /// InitializeFBsInformation sets it, and InitializeFBInformation uses the same number as
        /// the position in GetFunctionblockDataSets, so the code treats both lists as having one
        /// shared order.
        /// </summary>
        private int mFbIndex;

        /// <summary>
        /// The active config cast to TargetSystemConfigEL6900 by CreateExportObject. It supplies
        /// the version, the address, the flag bits and the group, FB and connection data sets.
        /// </summary>
        private TargetSystemConfigEL6900 mTscEdit;
        /// <summary>
        /// Holds the info data vars collected from the system manager. The project, group, FB and
        /// connection steps filter its DataInfoToTreeItemTc2XmlInfo by RestoreLinksType.
        /// </summary>
        private Tc2XmlTCatSysManagerInfos mTc2XmlTCatSysManagerInfos;
        /// <summary>
        /// Resolves info var link paths to tree items so that their bit sizes can be read.
        /// </summary>
        private ITcSysManager6 mTCatSysManager;

        /// <summary>
        /// The context of the current export. All Initialize methods and port searches reach it.
        /// </summary>
        private ExportInfos mExportInfos;

        /// <summary>
        /// One entry per exported group: the model, its folder node ID and the group's XML id.
        /// Group links look entries up by model, and connections look them up by folder node ID.
        /// </summary>
        private System.Collections.Generic.List<Tuple<SafetyApplication, uint, int>> mSafetyApplicationRefFolderNodeId;

        /// <summary>
        /// The freshest models, one per group. Its order fixes the group order, the index into the
        /// group data sets and the link order.
        /// </summary>
        private System.Collections.Generic.List<SafetyApplication> mSafetyList;

        /// <summary>
        /// Maps a standard alias device SdsId to the ParentId written on its Standard links.
        /// GetAliasDeviceParentId fills it before any link is built.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> mSdsIdToParentIdTc2XmlInfo;

        // FunctionBlockWrapper of FunctionBlocksWrapper, FunctionBlockPort of FunctionBlockWrapper; FunctionBlockWrapper of FunctionBlocksWrapper, FunctionBlockPort of FunctionBlockWrapper
        private System.Collections.Generic.List<Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>> mFbPortVariableList;

        // FunctionBlockPort of FunctionBlockWrapper, AliasDeviceIO
        private System.Collections.Generic.Dictionary<FunctionBlockPort, System.Collections.Generic.List<IAliasDeviceIO>> mFbPortIOList;

        /// <summary>
        /// Each network with its wrappers, filled across all groups during the group step. Group
        /// filling and the link step pick out a group's networks by SafetyApplication Id and
        /// GroupOrderId.
        /// </summary>
        private System.Collections.Generic.Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>> mNetToFbListInfo;

        /// <summary>
        /// Maps each exported wrapper to its FB id. Its keys are also the only wrappers that the
        /// GetFunctionBlockWrapper searches consider.
        /// </summary>
        private System.Collections.Generic.Dictionary<FunctionBlockWrapper, int> mFbWrapperToXmlIdInfo;

        /// <summary>
        /// Accepts text made only of the digits 0 to 9. Timing values are parsed only when they
        /// match.
        /// </summary>
        private Regex mIntRegex = new Regex("^[0-9]*$", RegexOptions.Compiled);
        #endregion

        #region Properties

        /// <summary>
        /// A file dialog filter: the text shown, a bar, then the file pattern.
        /// </summary>
        public string SaveFileDialogFilter { get { return "TwinCAT 2 Xml Export Format (*.xml)|*.xml"; } }

        /// <summary>
        ///	Gets the identifier for the export object.
        /// </summary>
        public string IdentifierForAutomationInterface { get { return "TwinCAT 2 Xml Export Format"; } }

        #endregion

        #region Methods
        /// <summary>
        /// Export safety project node instance to file.
        /// </summary>
        /// <param name="safetyProjectNode">Safety project node.</param>
        /// <param name="fileName">Filename.</param>
        /// <returns>The result as conversion messages</returns>
        public ConversionMessages Export(SafetyProjectNode safetyProjectNode, string fileName)
        {
            // Collects every error, warning and info of this export. Later checks of
            // messages.Failed decide whether the next step runs.
            ConversionMessages messages = new ConversionMessages();

            // Verify current target system type and subtype
            if(!SUPPORTED_TARGET_TYPES.Contains(new Tuple<TargetSystemTypeEnum, string>(safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemType, safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemSubType)))
            {
                // Tuple equality compares both items by value, so the active config's subtype
                // string has to equal one of the listed strings exactly, case included.
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc2XmlExporter_ExportNotSupportedTargetTypes);
            }
            // Each pre-check returns straight after its own error, so at most one of the three
            // pre-check errors is reported.
            if (messages.Failed)
            {
                return messages;
            }

            // Verify minimum firmware version
            if (!safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile)
            {
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc2XmlExporter_ExportCanSaveBinFile);
            }
            if (messages.Failed)
            {
                return messages;
            }

            // Projects that use user FB libraries cannot be exported.
            if(safetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries.Count > 0)
            {
                messages.AddMessage(ConversionMessageKind.Error, ErrorLists.Tc2XmlExporter_ExportUsedUserFbLibraries);
            }
            if(messages.Failed)
            {
                return messages;
            }

            try
            {
                using (ExportInfos exportInfos = new ExportInfos(safetyProjectNode))
                {
                    Tc2XmlHeaderNode exportObject = null;

                    // CreateXML also sets mSafetyList and mExportInfos, which every later step
                    // reads, so it must run before CreateExportObject on both branches.
                    if (!this.CreateXML(exportInfos))
                    {
                        // A Yes/No query whose default button is the second one, No. Only an
                        // explicit No stops here; any other result goes on with the merged export.
                        if (MessageBoxHelper.ShowMessageBox(safetyProjectNode.Site,
                                                string.Format("{0} \n\n {1}", ErrorLists.Tc2XmlExporter_ExportExportInfos1, ErrorLists.Tc2XmlExporter_ExportExportInfos2),
                                                string.Format("{0} {1} {2}", "Export", safetyProjectNode.Caption, ErrorLists.Tc2XmlExporter_ExportExportInfos3),
                                                OLEMSGICON.OLEMSGICON_QUERY, OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND) ==
                            (int)System.Windows.Forms.DialogResult.No)
                        {

                            // A "No" answer returns without any error message, so the caller sees
                            // success although no file was written.
                            return messages;
                        }
                        // true exports each group as one merged "Function Block List" instead of
                        // one FBs node per network.
                        exportObject = this.CreateExportObject(messages, true);
                    }
                    else
                    {
                        // There are no gaps, so each network becomes its own FBs node.
                        exportObject = this.CreateExportObject(messages, false);
                    }

                    // The file is only written when no step failed. A failed build returns the
                    // messages and leaves the file system unchanged.
                    if (!messages.Failed)
                    {
                        // The same encoding goes to the XML writer, which names it in the XML
                        // declaration, and to the BinaryWriter.
                        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                        using (MemoryStream exportFileContent = this.CreateFileContent(messages, exportObject, encoding))
                        {
                            // FileMode.Create replaces an existing file. The file is opened only
                            // after the whole content has been built, so a failed build leaves any
                            // old file untouched.
                            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
                                {
                                    // The raw bytes are written as they are. The encoding given to
                                    // BinaryWriter does not apply to byte arrays, and the XML was
                                    // already encoded as UTF-8.
                                    writer.Write(exportFileContent.ToArray());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception during the build or write becomes an error message, so Export
                // itself does not throw.
                messages.AddMessage(ConversionMessageKind.Error, exception);
            }
            // The messages may hold warnings and infos even when the file was written.
            return messages;
        }

        /// <summary>
        /// Empties and then nulls the two link collections and the three group maps.
        /// CreateExportObject calls it right before recreating the maps. Later steps index those
        /// maps without null checks, so the recreation has to follow at once.
        /// </summary>
        private void Clear()
        {
            if (this.mSdsIdToParentIdTc2XmlInfo != null)
            {
                this.mSdsIdToParentIdTc2XmlInfo.Clear();
                this.mSdsIdToParentIdTc2XmlInfo = null;
            }

            if (this.mFbPortVariableList != null)
            {
                this.mFbPortVariableList.Clear();
                this.mFbPortVariableList = null;
            }

            if (this.mFbPortIOList != null)
            {
                this.mFbPortIOList.Clear();
                this.mFbPortIOList = null;
            }

            if (this.mNetToFbListInfo != null)
            {
                this.mNetToFbListInfo.Clear();
                this.mNetToFbListInfo = null;
            }

            if (this.mFbWrapperToXmlIdInfo != null)
            {
                this.mFbWrapperToXmlIdInfo.Clear();
                this.mFbWrapperToXmlIdInfo = null;
            }
        }

        /// <summary>
        /// Serializes the finished header tree to a new MemoryStream with indented output. The tree
        /// writes itself through exportObj.Write.
        /// </summary>
        private MemoryStream CreateFileContent(ConversionMessages messages, Tc2XmlHeaderNode exportObj, System.Text.Encoding encoding)
        {
            MemoryStream memoryStream = new MemoryStream();
            // Disposing the XmlTextWriter at the end of this block also closes the MemoryStream.
            // MemoryStream.ToArray still works on a closed stream, and Export relies on that.
            using (XmlTextWriter writer = new XmlTextWriter(memoryStream, encoding))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();

                // The format version is fixed at 1204.0, whatever version the project has.
                exportObj.Write(messages, writer, new Version(1204, 0)); // TC2: 11.1.x.y, TC3: 1204.0

                // When writing failed, the document is left unclosed. The caller then skips
                // writing the file because messages.Failed is set.
                if (!messages.Failed)
                {
                    writer.WriteEndDocument();
                }
            }
            // The stream is returned with its position at the end. The caller uses ToArray, which
            // does not depend on the position.
            return memoryStream;
        }

        /// <summary>
        /// Loads the current model of every group and checks, group by group, whether the execution
        /// orders in each network form one unbroken run. It returns at the first network with a
        /// gap, so later groups are not checked.
        /// </summary>
        private bool CreateXML(ExportInfos exportInfos)
        {
            // The list order returned here holds for the whole export: groups, their data sets,
            // their ids and their links all follow it.
            this.mSafetyList = ((SafetyDsl) exportInfos.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModels();
            this.mExportInfos = exportInfos;

            foreach (SafetyApplication safety in mSafetyList)
            {
                // GroupBy gives one entry per network with all its blocks, so ToDictionary never
                // meets a duplicate key.
                foreach(var kvp in mExportInfos.SafetyDsl.GetAllFunctionBlocksFromSafetyApp(safety).GroupBy(x => x.Network).ToDictionary(x => x.Key, x => x.ToList()))
                {
                    // A network passes only if its execution orders form one unbroken run.
                    // Example: orders 3, 4 and 6 give 6 - 3 + 1 = 4, which is more than the 3
                    // blocks, so the export must ask before merging. Repeated orders never trigger
                    // this test.
                    if (kvp.Value.Max(x => x.OrderOfExecution) - kvp.Value.Min(x => x.OrderOfExecution) + 1 > kvp.Value.Count)
                    {
                        return false;
                    }
                }
            }

            // An export with no groups or no blocks also passes.
            return true;
        }

        /// <summary>
        /// Builds the header tree in this order: project data, groups, connections, links. It
        /// returns the partial tree after the first step that fails, and Export then skips the
        /// write because messages.Failed is set.
        /// </summary>
        private Tc2XmlHeaderNode CreateExportObject(ConversionMessages messages, bool WithOneNetwork)
        {
            // The system manager object must implement ITcSysManager6, and the active config must
            // be an EL6900 config. Otherwise these casts throw.
            this.mTCatSysManager = (ITcSysManager6) this.mExportInfos.SafetyProjectNode._sysmanHierachy;
            this.mTscEdit = (TargetSystemConfigEL6900) this.mExportInfos.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            // These three settings on the active config are changed before the info data vars are
            // collected. They are not restored afterwards.
            this.mTscEdit.ConnectionInfoDataConfigOld = false;
            this.mTscEdit.TakeOverSafetyAliasDeviceNamesInProcessImage = false;
            this.mTscEdit.TakeOverStandardAliasDeviceNamesInProcessImage = false;

            // Wraps the system manager for collecting info data vars and for XML lookups by tree
            // item.
            this.mTc2XmlTCatSysManagerInfos = new Tc2XmlTCatSysManagerInfos(this.mTCatSysManager);

            this.mTc2XmlTCatSysManagerInfos.GetInfoDataVar(this.mTscEdit);

            // This is filled while groups are built. Connections and links look groups up in it,
            // so it must be created before the group step and not be cleared by Clear.
            this.mSafetyApplicationRefFolderNodeId = new System.Collections.Generic.List<Tuple<SafetyApplication, uint, int>>();

            // Clear nulls the link lists as well. They are rebuilt for each wrapper in the link
            // pass, so only the three maps below must exist before the groups are built.
            this.Clear();

            // Stays empty until the link step fills it in GetAliasDeviceParentId.
            this.mSdsIdToParentIdTc2XmlInfo = new System.Collections.Generic.Dictionary<int, int>();
            this.mNetToFbListInfo = new System.Collections.Generic.Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>>();
            this.mFbWrapperToXmlIdInfo = new System.Collections.Generic.Dictionary<FunctionBlockWrapper, int>();

            Tc2XmlHeaderNode exportObj = new Tc2XmlHeaderNode();

            // Project data takes no ids from mIndex, so it can run before the group step resets
            // the counter.
            this.InitializeProjectInformation(messages, exportObj);
            if (messages.Failed)
            {
                return exportObj;
            }

            // The Groups node is attached to the header before it is filled, so a failed group
            // step leaves a partial node in place.
            exportObj.GroupsInformation = new Groups(exportObj);
            if (WithOneNetwork)
            {
                this.InitializeGroupsWithOneNetworkInformation(messages, exportObj.GroupsInformation);
            }
            else
            {
                this.InitializeGroupsInformation(messages, exportObj.GroupsInformation);
            }
            if (messages.Failed)
            {
                return exportObj;
            }

            // Connections must be built before links. Safety IO links find their SlotId by SdsId
            // in ConnectionsInformation of the same header.
            exportObj.ConnectionsInformation = new Connections(exportObj);
            this.InitializeConnectionsInformation(messages, exportObj.ConnectionsInformation);
            if (messages.Failed)
            {
                return exportObj;
            }

            // Links come last because they need the FB ids in mFbWrapperToXmlIdInfo (filled by the
            // group step) and the connection ids.
            exportObj.LinksInformation = new Links(exportObj);
            this.InitializeLinksInformation(messages, exportObj.LinksInformation);
            if(messages.Failed)
            {
                return exportObj;
            }

            return exportObj;
        }

        /// <summary>
        /// Fills the header-level fields from the edited config: the version, the safety address, a
        /// packed flags word and one InfoDataVar per top-level device info var. Any exception
        /// becomes an error plus an info that names the node.
        /// </summary>
        private void InitializeProjectInformation(ConversionMessages messages, Tc2XmlHeaderNode projectInformation)
        {
            try
            {
                projectInformation.VersionNumber = this.mTscEdit.VersionNumber;
                projectInformation.SAddress = this.mTscEdit.FsoeAddress;

                // Shifting Needed by 8 moves it into the second byte, so the low four bits can
                // hold flags. Example: Needed = 1 with both map options off gives 0x100; setting
                // bit 1 gives 0x102.
                BitArray bitArr = new BitArray(BitConverter.GetBytes(this.mTscEdit.Needed << 8));
                // Bit 0 is always cleared and bit 1 always set. These are the fixed defaults of
                // the target format.
                bitArr.Set(0, false); // tc2 hat standartmässig false
                bitArr.Set(1, true); // tc2 hat standartmässig true

                bitArr.Set(2, this.mTscEdit.MapProjectCrc);
                bitArr.Set(3, this.mTscEdit.MapSerialNumber);

                // BitArray.CopyTo into an int array puts bit 0 of the array into the lowest bit of
                // arr[0].
                int[] arr = new int[1];
                bitArr.CopyTo(arr, 0);

                projectInformation.Flags = arr[0];

                // Only top-level device info vars become project-level entries. Sub vars are
                // handled under groups, FBs and connections.
                foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.DeviceInfo).Where(x => !x.Value.IsSubVar))
                {
                    // Each info var node is attached to the header first and filled afterwards. A
                    // fill that throws leaves it attached but incomplete, and the loop stops
                    // there.
                    InfoDataVar infoDataVarInformation = new InfoDataVar(projectInformation);
                    projectInformation.Add(infoDataVarInformation);
                    this.InitializeInfoDataVarInformation(messages, infoDataVarInformation, infoDataVar);
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "ProjectInformation"));
            }
        }

        /// <summary>
        /// Per-network mode: adds one Group per entry of mSafetyList, in list order. For each group
        /// it registers the group's networks in mNetToFbListInfo and then fills the group.
        /// </summary>
        private void InitializeGroupsInformation(ConversionMessages messages, Groups groupsInformation)
        {
            try
            {
                // mIndex is one running id shared by groups, connection lists, FBs nodes, single
                // FBs and, after this step, connections. Changing the build order changes every
                // exported id.
                this.mIndex = 1;
                // Counts groups from 0. The count becomes the group's index into the group data
                // sets.
                int groupCounter = 0;
                foreach (SafetyApplication safety in this.mSafetyList)
                {
                    Group groupInformation = new Group(groupsInformation);
                    groupsInformation.Add(groupInformation);

                   // Flags holds the zero-based group position for now. InitializeGroupInformation
                   // uses it as the index into GetGroupDataSets and then overwrites it with the
                   // real flags.
                   groupInformation.Flags = groupCounter; 

                    Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>> fbWrapperNetwork = new Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>>();
                    // The same grouping as the gap check in CreateXML: this group's blocks keyed
                    // by network.
                    fbWrapperNetwork = this.mExportInfos.SafetyDsl.GetAllFunctionBlocksFromSafetyApp(safety).GroupBy(x => x.Network).ToDictionary(x => x.Key, y => y.ToList());
                    foreach (Network network in fbWrapperNetwork.Keys)
                    {
                        // A Network already in the map gets the new blocks appended, so each
                        // Network object has one entry even when it is reached more than once.
                        if (this.mNetToFbListInfo.ContainsKey(network))
                        {
                            this.mNetToFbListInfo[network].AddRange(fbWrapperNetwork[network]);
                        }
                        else
                        {
                            this.mNetToFbListInfo.Add(network, fbWrapperNetwork[network]);
                        }
                    }

                    // Filling comes after the registration because InitializeGroupInformation
                    // reads this group's networks back from mNetToFbListInfo.
                    this.InitializeGroupInformation(messages, groupInformation, safety);

                    if (messages.Failed)
                    {
                        // A failed group adds a warning, and the loop still goes on with the next
                        // group. CreateExportObject only stops after the whole step.
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "group Information"));
                    }

                    groupCounter = groupCounter + 1;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "GroupsInformation"));
            }
        }

        /// <summary>
        /// Fills one group in per-network mode and draws its ids from mIndex in this order: group,
        /// connection list, then each FBs node followed by its FBs. Example: as the first group,
        /// with networks of 2 and 1 blocks, it gets group 1, connection list 2, FBs 3 with FBs 4
        /// and 5, and FBs 6 with FB 7. The next group then starts at 8.
        /// </summary>
        private void InitializeGroupInformation(ConversionMessages messages, Group groupInformation, SafetyApplication safety)
        {
            try
            {
                // The model path decides the group name below.
                FileInfo modelFileInfo = new FileInfo(this.mExportInfos.SafetyDsl.GetModelPath(safety));

                // The group name is the model file name cut at the first occurrence of its
                // extension. Example: "Group1.sal" gives "Group1".
                groupInformation.Name = modelFileInfo.Name.Substring(0, modelFileInfo.Name.IndexOf(modelFileInfo.Extension));
                groupInformation.Id = this.mIndex++;
                SafetyFolderNode safetyFolderNode = this.mExportInfos.SafetyDsl.GetFolderNodeByModel(safety);
                // Recorded before the vars and FBs, so that connections can map a device's folder
                // node to this group and group links can find their owner id.
                this.mSafetyApplicationRefFolderNodeId.Add(new Tuple<SafetyApplication, uint, int>(safety, safetyFolderNode.ID, groupInformation.Id));

                Vars varsInformation = groupInformation.Vars;

              for (int i = 0; i < 5; i++)
              {
                Var varInformation = new Var(varsInformation);
                varsInformation.Add(varInformation);

                // The five group vars take their names from TwinSAFEGroupAliasVar values 0 to 4
                // through the enum's type converter, and their ids from 1 to 5.
                this.InitializeVarInformation(messages, varInformation, System.ComponentModel.TypeDescriptor.GetConverter((TwinSAFEGroupAliasVar)i).ConvertToString((TwinSAFEGroupAliasVar)i), i);

                if (messages.Failed)
                {
                  messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "var Information"));
                }
              }

                // The connection list takes the id right after the group's own id.
                groupInformation.ConListId = this.mIndex++;
                groupInformation.ConListName = "TwinSAFE Connection List";

                // Networks are matched to this group by both Id and GroupOrderId, because
                // mNetToFbListInfo holds the networks of every group.
                foreach (KeyValuePair<Network, System.Collections.Generic.List<FunctionBlockWrapper>> network in this.mNetToFbListInfo.Where(x => x.Key.SafetyApplication.Id == safety.Id && x.Key.SafetyApplication.GroupOrderId == safety.GroupOrderId))
                {
                    // Each network becomes one FBs node named after the network. Nodes are added
                    // in the map's enumeration order.
                    FBs fbsInformation = new FBs(groupInformation);
                    groupInformation.Add(fbsInformation);
                    fbsInformation.Name = network.Key.NetworkName;

                    // FBs are written in execution order, which also sets the order of their ids.
                    this.InitializeFBsInformation(messages, fbsInformation, network.Value.OrderBy(x => x.OrderOfExecution).ToList());

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "Network Information"));
                    }
                }


                // Byte 11 of this group's data set gives the group flags. Widening to short gives
                // 16 bits, which always fit the one int that CopyTo fills.
                BitArray bitArr = new BitArray(BitConverter.GetBytes((short)this.mTscEdit.GetGroupDataSets.ElementAt(groupInformation.Flags)[11]));

                // ElementAt throws when there are fewer group data sets than groups. The catch
                // turns that into an error for this group.
                int[] arr = new int[1];
                bitArr.CopyTo(arr, 0);

                // Flags now holds the real group flags, and the group position is no longer
                // needed.
                groupInformation.Flags = arr[0];

                // Group info data is exported only when at least one flag bit is set.
                if (groupInformation.Flags > 0)
                {
                  foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.GroupInfo).Where(x => !x.Value.IsSubVar))
                  {
                    // Info vars are matched to the group by name.
                    if (infoDataVar.Value.CompareString == groupInformation.Name)
                    {
                      // The group's InfoDataVar already exists and is filled in place. It is not
                      // added again.
                      InfoDataVar infoDataVarInformation = groupInformation.InfoDataVar;

                      this.InitializeInfoDataVarInformation(messages, infoDataVarInformation, infoDataVar);

                      int BitOffs = 0;
                      int subBitSizeSum = 0;
                      foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> subVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.GroupInfo).Where(x => x.Value.IsSubVar))
                      {
                        // A sub var belongs to this info var when its path contains the info var's
                        // name and it carries the same group name.
                        if (subVar.Key.PathName.Contains(infoDataVar.Key.Name) && (subVar.Value.CompareString == groupInformation.Name))
                        {
                          SubVar subVarInformation = new SubVar(infoDataVarInformation);
                          // The sub var is filled before its offset is set, because the offset
                          // only needs the sizes of the sub vars before it.
                          this.InitializeSubVarInformation(messages, subVarInformation, subVar);
                          // subBitSizeSum stays 0, so offsets are the running sum of the sub var
                          // sizes before this one. Example: sizes 1, 1 and 8 give offsets 0, 1 and
                          // 2.
                          subVarInformation.BitOffs = (subBitSizeSum + BitOffs);
                          infoDataVarInformation.Add(subVarInformation);
                          BitOffs += subVarInformation.BitSize;
                        }
                      }
                    }
                  }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "GroupInformation"));
            }
        }

        /// <summary>
        /// Merged mode: the same per-group loop as InitializeGroupsInformation, with the same id
        /// reset and network registration. The difference is that each group gets one FBs node for
        /// all its blocks.
        /// </summary>
        private void InitializeGroupsWithOneNetworkInformation(ConversionMessages messages, Groups groupsInformation)
        {
            try
            {
                this.mIndex = 1;
                int groupCounter = 0;
                foreach (SafetyApplication safety in this.mSafetyList)
                {
                    Group groupInformation = new Group(groupsInformation);
                    groupsInformation.Add(groupInformation);

                    // As in per-network mode, Flags first carries the zero-based group position
                    // for the data set lookup.
                    groupInformation.Flags = groupCounter;

                    Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>> fbWrapperNetwork = new Dictionary<Network, System.Collections.Generic.List<FunctionBlockWrapper>>();
                    fbWrapperNetwork = this.mExportInfos.SafetyDsl.GetAllFunctionBlocksFromSafetyApp(safety).GroupBy(x => x.Network).ToDictionary(x => x.Key, y => y.ToList());
                    foreach (Network network in fbWrapperNetwork.Keys)
                    {
                        if (this.mNetToFbListInfo.ContainsKey(network))
                        {
                            this.mNetToFbListInfo[network].AddRange(fbWrapperNetwork[network]);
                        }
                        else
                        {
                            this.mNetToFbListInfo.Add(network, fbWrapperNetwork[network]);
                        }
                    }

                    this.InitializeGroupWithOneNetworkInformation(messages, groupInformation, safety);

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "group Information"));
                    }

                    groupCounter = groupCounter + 1;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "GroupsInformation"));
            }
        }

        /// <summary>
        /// Fills one group in merged mode. Ids run in this order: group, connection list, one FBs
        /// node, then the FBs. Group info data gets its InfoDataVar but, unlike the per-network
        /// path, no SubVar entries.
        /// </summary>
        private void InitializeGroupWithOneNetworkInformation(ConversionMessages messages, Group groupInformation, SafetyApplication safety)
        {
            try
            {
                FileInfo modelFileInfo = new FileInfo(this.mExportInfos.SafetyDsl.GetModelPath(safety));

                groupInformation.Name = modelFileInfo.Name.Substring(0, modelFileInfo.Name.IndexOf(modelFileInfo.Extension));
                groupInformation.Id = this.mIndex++;
                SafetyFolderNode safetyFolderNode = this.mExportInfos.SafetyDsl.GetFolderNodeByModel(safety);
                this.mSafetyApplicationRefFolderNodeId.Add(new Tuple<SafetyApplication, uint, int>(safety, safetyFolderNode.ID, groupInformation.Id));

                Vars varsInformation = groupInformation.Vars;

                for (int i = 0; i < 5; i++)
                {
                    Var varInformation = new Var(varsInformation);
                    varsInformation.Add(varInformation);

                    this.InitializeVarInformation(messages, varInformation, System.ComponentModel.TypeDescriptor.GetConverter((TwinSAFEGroupAliasVar)i).ConvertToString((TwinSAFEGroupAliasVar)i), i);

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "var Information"));
                    }
                }

                groupInformation.ConListId = this.mIndex++;
                groupInformation.ConListName = "TwinSAFE Connection List";

                // Example: as the first group with three blocks, this gives group 1, connection
                // list 2, FBs node 3, and FBs 4, 5 and 6.
                FBs fbsInformation = new FBs(groupInformation);
                groupInformation.Add(fbsInformation);
                fbsInformation.Name = "Function Block List";

                // In merged mode, the blocks of all this group's networks are collected into one
                // list and sorted by execution order. This relies on the gap check in CreateXML.
                System.Collections.Generic.List<FunctionBlockWrapper> fbWrapperList = this.mNetToFbListInfo.SelectMany(x => x.Value).Where(x => x.Network.SafetyApplication.Id == safety.Id && x.Network.SafetyApplication.GroupOrderId == safety.GroupOrderId).ToList();
                this.InitializeFBsInformation(messages, fbsInformation, fbWrapperList.OrderBy(x => x.OrderOfExecution).ToList());
                if (messages.Failed)
                {
                    messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "Network Information"));
                }


                // The same group data set lookup as in per-network mode, using the position held
                // in Flags.
                BitArray bitArr = new BitArray(BitConverter.GetBytes((short)this.mTscEdit.GetGroupDataSets.ElementAt(groupInformation.Flags)[11]));

                int[] arr = new int[1];
                bitArr.CopyTo(arr, 0);

                groupInformation.Flags = arr[0];

                // As in the per-network path, only the group info var with this group's name is
                // written into the InfoDataVar.
                if (groupInformation.Flags > 0)
                {
                    foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.GroupInfo).Where(x => !x.Value.IsSubVar).Where(x => x.Value.CompareString == groupInformation.Name))
                    {
                        InfoDataVar infoDataVarInformation = groupInformation.InfoDataVar;

                        this.InitializeInfoDataVarInformation(messages, infoDataVarInformation, infoDataVar);
                    }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "GroupInformation"));
            }
        }

        /// <summary>
        /// Fills a var that is not backed by a port: the five group vars and the single connection
        /// var. Active is always 1.
        /// </summary>
        private void InitializeVarInformation(ConversionMessages messages, Var varInformation, string name, int index)
        {
            try
            {
                varInformation.Name = name;
                // Var ids are 1-based.
                varInformation.Id = index + 1;
                varInformation.Active = 1;
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "VarInformation"));
            }
        }

        /// <summary>
        /// Fills an InfoDataVar from one collected info var: its name, its bit size from the tree
        /// item's XML, and one LinkInfoDataVar per system manager path. It has no catch of its own,
        /// so a failure ends the caller's loop through the caller's catch.
        /// </summary>
        private void InitializeInfoDataVarInformation(ConversionMessages messages, InfoDataVar infoDataVarInformation, KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar)
        {
            infoDataVarInformation.Name = infoDataVar.Value.ModuleFSOELastString;

            XmlDocument xmlDocument = this.mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(infoDataVar.Key);
            if (xmlDocument != null)
            {
                // BitSize stays unset when the tree item has no XML or no VarBitSize.
                if (xmlDocument.SelectSingleNode("//VarBitSize/text()") is XmlText xmlNodeVarBitSize)
                {
                    // XmlConvert.ToInt32 reads culture-independent integer text and throws on
                    // anything else.
                    infoDataVarInformation.BitSize = XmlConvert.ToInt32(xmlNodeVarBitSize.Value);
                }
            }
            // Links are added in the order of TaskSysManPathList. An empty list gives an
            // InfoDataVar with no links.
            foreach (string varInternalPath in infoDataVar.Value.TaskSysManPathList)
            {
                LinkInfoDataVar linkInfoDataInformation = new LinkInfoDataVar(infoDataVarInformation);
                this.InitializeLinkInfoDataVarInformation(messages, linkInfoDataInformation, varInternalPath);

                infoDataVarInformation.LinkInfoDataVarList.Add(linkInfoDataInformation);

            }
        }

        /// <summary>
        /// Fills one link of an info var or sub var from its path. Example of the name rule:
        /// "a^b^c" gives "c", and a path without '^' is used whole. Both offsets are always 0. Size
        /// is set only when the path resolves to a tree item whose XML has a VarBitSize.
        /// </summary>
        private void InitializeLinkInfoDataVarInformation(ConversionMessages messages, LinkInfoDataVar linkInfoDataInformation, string s)
        {
            // The link name is the last '^'-separated segment of the path.
            linkInfoDataInformation.Name = s.Split('^').Last();
            linkInfoDataInformation.OffsLocal = 0;
            linkInfoDataInformation.OffsRemote = 0;

            ITcSmTreeItem relatedTreeItem = null;
            // A path that the system manager cannot resolve leaves Size unset and reports nothing.
            if (this.mTCatSysManager.TryLookupTreeItem(s, out relatedTreeItem))
            {
                XmlDocument xmlDocument = this.mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(relatedTreeItem);
                if (xmlDocument != null)
                {
                    if (xmlDocument.SelectSingleNode("//VarBitSize/text()") is XmlText xmlNodeVarBitSize)
                    {
                        linkInfoDataInformation.Size = XmlConvert.ToInt32(xmlNodeVarBitSize.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a sub var from its tree item's XML: bit size, type code, low flag byte and links.
        /// When the tree item has no XML, only the name is set and no links are added.
        /// </summary>
        private void InitializeSubVarInformation(ConversionMessages messages, SubVar subVarInformation, KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> subVar)
        {
            try
            {
                subVarInformation.Name = subVar.Value.ModuleFSOELastString;

                XmlDocument xmlDocument = this.mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(subVar.Key);
                if (xmlDocument != null)
                {
                    if (xmlDocument.SelectSingleNode("//VarBitSize/text()") is XmlText xmlNodeVarBitSize)
                    {
                        subVarInformation.BitSize = XmlConvert.ToInt32(xmlNodeVarBitSize.Value);
                    }

                    if (xmlDocument.SelectSingleNode("//VarType/text()") is XmlText xmlNodeVarType)
                    {
                        // Enum.Parse is called without ignoreCase, so the XML type text must match
                        // a SysManDataType name exactly. An unknown name throws, and the catch
                        // reports it.
                        string varType = xmlNodeVarType.Value;

                        // The text "UINT" is swapped for "BOOL", so such sub vars carry the
                        // numeric value of SysManDataType.BOOL.
                        if (varType.Equals(nameof(SysManDataType.UINT)))
                        {
                            varType = "BOOL";
                        }

                        // The type name is parsed as a SysManDataType name, and its numeric value
                        // is written.
                        subVarInformation.VarType = Convert.ToInt32(Enum.Parse(typeof(SysManDataType), varType));
                    }

                    if (xmlDocument.SelectSingleNode("//VarFlags/text()") is XmlText xmlNodeVarFlags)
                    {
                        int varFlags;
                        // Only the low byte of the flags is kept. Example: 0x1234 becomes 0x34.
                        // Unparsable text gives 0.
                        if (StringParsing.TryParseHexDecValue(xmlNodeVarFlags.Value.Trim(), out varFlags))
                        {
                            subVarInformation.VarFlags = varFlags & 0xff;
                        }
                        else
                        {
                            subVarInformation.VarFlags = 0;
                        }
                    }

                  foreach (string varInternalPath in subVar.Value.TaskSysManPathList)
                  {
                    LinkInfoDataVar linkInfoDataInformation = new LinkInfoDataVar(subVarInformation);
                    this.InitializeLinkInfoDataVarInformation(messages, linkInfoDataInformation, varInternalPath);

                    subVarInformation.LinkInfoDataVarList.Add(linkInfoDataInformation);
                  }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "SubVarInformation"));
            }
        }

        /// <summary>
        /// Fills one FBs node from a wrapper list that is already in execution order. An exception
        /// ends the whole node and leaves the FBs added so far.
        /// </summary>
        private void InitializeFBsInformation(ConversionMessages messages, FBs fbsInformation, System.Collections.Generic.List<FunctionBlockWrapper> fbWrapperList)
        {
            try
            {
                // The FBs node takes the current id and each exported FB the next one. Example:
                // with mIndex at 8, the FBs node gets 8 and its first two FBs get 9 and 10.
                fbsInformation.Id = this.mIndex;
                this.mIndex++;
                foreach (FunctionBlockWrapper wrapper in fbWrapperList)
                {
                    // mFbIndex is read later by InitializeFBInformation to choose this block's
                    // data set, so it must be set right before that call. Blocks not found in
                    // AllFunctionBlocks are skipped and use no id.
                    this.mFbIndex = this.mTscEdit.ApplicationLanguage.AllFunctionBlocks.FindIndex(x => x.FunctionBlock.Id == wrapper.FunctionBlock.Id);
                    if (mFbIndex < 0)
                    {
                        continue;
                    }

                    FB fbInformation = new FB(fbsInformation);
                    fbsInformation.Add(fbInformation);

                    // InitializeFBInformation reads mIndex as the FB id, so the increment below
                    // has to come after the call.
                    this.InitializeFBInformation(messages, fbInformation, wrapper);

                    this.mIndex++;

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "FunctionBlock Information"));
                    }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "FBsInformation"));
            }
        }

        /// <summary>
        /// Fills one FB: its name and id, one Var per in port and then per out port, ModRef and
        /// Type from the block's domain class, flags from its data set, timing values, ByteCubeData
        /// for eight block classes, and FB info data. It relies on mFbIndex and mIndex as set by
        /// InitializeFBsInformation.
        /// </summary>
        private void InitializeFBInformation(ConversionMessages messages, FB fbInformation, FunctionBlockWrapper wrapper)
        {
            try
            {
                FunctionBlockBase fb = wrapper.FunctionBlock;
                fbInformation.Name = fb.InstanceName;
                fbInformation.Id = this.mIndex;
                // This map is the only source of the FB ids that links use. Adding a wrapper twice
                // throws and ends the FB with an error.
                this.mFbWrapperToXmlIdInfo.Add(wrapper, fbInformation.Id);

                Vars varsInformation = fbInformation.Vars;

                // Var ids come from the ports' VarIds, not from their positions.
                foreach (InPort inp in fb.InPorts)
                {
                    Var varInformation = new Var(varsInformation);
                    varsInformation.Add(varInformation);

                    this.InitializeVarInformation(messages, varInformation, inp);

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "var Information"));
                    }
                }

                foreach (OutPort outp in fb.OutPorts)
                {
                    Var varInformation = new Var(varsInformation);
                    varsInformation.Add(varInformation);

                    this.InitializeVarInformation(messages, varInformation, outp);

                    if (messages.Failed)
                    {
                        messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "var Information"));
                    }
                }

                // Unknown block classes keep ModRef 0 and an empty Type.
                Guid id = fb.GetDomainClass().Id;
                int modRef = 0;

                // Each block class maps to one fixed ModRef code here and to one Type string
                // further down. Both chains must list the same classes.
                if (id == FBAndBase.DomainClassId)
                {
                    modRef = 13;
                }
                else if (id == FBConnShutdownBase.DomainClassId)
                {
                    modRef = 27;
                }
                else if (id == FBDecoupleBase.DomainClassId)
                {
                    modRef = 15;
                }
                else if (id == FBEdmBase.DomainClassId)
                {
                    modRef = 21;
                }
                else if (id == FBEstopBase.DomainClassId)
                {
                    modRef = 11;
                }
                else if (id == FBMonBase.DomainClassId)
                {
                    modRef = 12;
                }
                else if (id == FBMutingBase.DomainClassId)
                {
                    modRef = 22;
                }
                else if (id == FBOpmodeBase.DomainClassId)
                {
                    modRef = 16;
                }
                else if (id == FBOrBase.DomainClassId)
                {
                    modRef = 14;
                }
                else if (id == FBRsBase.DomainClassId)
                {
                    modRef = 23;
                }
                else if (id == FBSrBase.DomainClassId)
                {
                    modRef = 24;
                }
                else if (id == FBTofBase.DomainClassId)
                {
                    modRef = 25;
                }
                else if (id == FBTonBase.DomainClassId)
                {
                    modRef = 26;
                }
                else if (id == FBTwohandBase.DomainClassId)
                {
                    modRef = 20;
                }
                fbInformation.ModRef = modRef;

                // Throws when there are fewer FB data sets than this position. The catch then ends
                // this FB with an error.
                byte[] funcBlockDataSet = this.mTscEdit.GetFunctionblockDataSets.ElementAt(mFbIndex);
                // Byte 61 of the block's data set holds its flags. For Emergency Stop and Machine
                // Monitoring, bit 2 is replaced by bit 7 of byte 1.
                BitArray bitArr = new BitArray(BitConverter.GetBytes((short)funcBlockDataSet[61]));

                if (fb is FBEstop || fb is FBMon)
                {
                    // Example: byte 61 = 0x01 and byte 1 = 0x80 give flags 0x05, because bit 7 of
                    // byte 1 is copied into bit 2.
                    BitArray bitArr2 = new BitArray(BitConverter.GetBytes((short)funcBlockDataSet[1]));
                    bitArr.Set(2, bitArr2[7]);
                }

                int[] arr = new int[1];
                bitArr.CopyTo(arr, 0);

                fbInformation.Flags = arr[0];

                string type = string.Empty;

                if (id == FBAndBase.DomainClassId)
                {
                    type = "AND";
                }
                else if (id == FBConnShutdownBase.DomainClassId)
                {
                    type = "Connection Shutdown";
                }
                else if (id == FBDecoupleBase.DomainClassId)
                {
                    type = "DECOUPLER";
                }
                else if (id == FBEdmBase.DomainClassId)
                {
                    type = "EDM";
                }
                else if (id == FBEstopBase.DomainClassId)
                {
                    type = "Emergency Stop";
                }
                else if (id == FBMonBase.DomainClassId)
                {
                    type = "Machine Monitoring";
                }
                else if (id == FBMutingBase.DomainClassId)
                {
                    type = "Muting";
                }
                else if (id == FBOpmodeBase.DomainClassId)
                {
                    type = "Operation Mode";
                }
                else if (id == FBOrBase.DomainClassId)
                {
                    type = "OR";
                }
                else if (id == FBRsBase.DomainClassId)
                {
                    type = "RS";
                }
                else if (id == FBSrBase.DomainClassId)
                {
                    type = "SR";
                }
                else if (id == FBTofBase.DomainClassId)
                {
                    type = "TOF";
                }
                else if (id == FBTonBase.DomainClassId)
                {
                    type = "TON";
                }
                else if (id == FBTwohandBase.DomainClassId)
                {
                    type = "Two Hand";
                }
                fbInformation.Type = type;

                // Blocks of class FBEstopBase or FBMonBase take DelayTime from their parameter
                // ports. A block with no parameter ports keeps DelayTime unset.
                if ((id == FBEstopBase.DomainClassId) || (id == FBMonBase.DomainClassId))
                {
                    System.Collections.Generic.IEnumerable<ParameterPort> ipparameterports = fb.ParameterPorts;
                    foreach (ParameterPort ipparameterport in ipparameterports)
                    {
                        int timing = 0;
                        // Only all-digit timings are parsed, and they are divided by 10. Example:
                        // "250" becomes 25. The last parameter port sets DelayTime.
                        if (mIntRegex.IsMatch(ipparameterport.Timing))
                        {
                            timing = int.Parse(ipparameterport.Timing) / 10;
                        }
                        fbInformation.DelayTime = timing;
                    }
                }

                // FunctionTest is 1 when ManualFunctionTest is set, and 0 otherwise.
                if (id == FBMonBase.DomainClassId)
                {
                    FBMon theMon = fb as FBMon;
                    fbInformation.FunctionTest = theMon.ManualFunctionTest ? 1 : 0;
                }

                // FBOpmodeBase blocks take DiscTime from their parameter ports in the same way.
                if (id == FBOpmodeBase.DomainClassId)
                {
                    System.Collections.Generic.IEnumerable<ParameterPort> ipparameterports = fb.ParameterPorts;
                    foreach (ParameterPort ipparameterport in ipparameterports)
                    {
                        int timing = 0;
                        if (mIntRegex.IsMatch(ipparameterport.Timing))
                        {
                            timing = int.Parse(ipparameterport.Timing) / 10;
                        }
                        // As with DelayTime, the last parameter port sets DiscTime.
                        fbInformation.DiscTime = timing;
                    }
                }

                // These eight classes get sixteen ByteCubeData entries each. Blocks of FBAndBase,
                // FBOrBase, FBDecoupleBase, FBEstopBase, FBMonBase and FBOpmodeBase get none.
                if ((id == FBTwohandBase.DomainClassId) || (id == FBEdmBase.DomainClassId) || (id == FBMutingBase.DomainClassId) || (id == FBConnShutdownBase.DomainClassId)
                    || (id == FBRsBase.DomainClassId) || (id == FBSrBase.DomainClassId) || (id == FBTofBase.DomainClassId) || (id == FBTonBase.DomainClassId))
                {
                    // Example: index 2 reads bytes 8 to 11, and the bytes 01 00 00 00 there give
                    // DataVal 1.
                    for (int i = 0; i < 16; i++)
                    {
                        ByteCubeData byteCubeDataInformation = new ByteCubeData(fbInformation);
                        fbInformation.Add(byteCubeDataInformation);
                        // The first 64 bytes of the data set are read as 16 little-endian ints,
                        // one for each ByteCubeData index 0 to 15. The data set must be at least
                        // 64 bytes long.
                        this.InitializeByteCubeDataInformation(messages, byteCubeDataInformation, i, BitConverter.ToInt32(funcBlockDataSet, 4 * i));
                        if (messages.Failed)
                        {
                            messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "ByteCubeData Information"));
                        }
                    }
                }


                // FB info data is exported only when at least one flag bit is set. It is matched
                // by instance name.
                if (fbInformation.Flags > 0)
                {
                    foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.FBInfo).Where(x => !x.Value.IsSubVar))
                    {
                        // FB info vars are matched by the block's instance name.
                        if (infoDataVar.Value.CompareString == fb.InstanceName)
                        {
                            InfoDataVar infoDataVarInformation = fbInformation.InfoDataVar;

                            this.InitializeInfoDataVarInformation(messages, infoDataVarInformation, infoDataVar);

                            int BitOffs = 0;
                            int subBitSizeSum = 0;
                            foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> subVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.FBInfo).Where(x => x.Value.IsSubVar))
                            {
                                if (subVar.Key.PathName.Contains(infoDataVar.Key.Name) && (subVar.Value.CompareString == fb.InstanceName))
                                {
                                    SubVar subVarInformation = new SubVar(infoDataVarInformation);
                                    this.InitializeSubVarInformation(messages, subVarInformation, subVar);

                                    subVarInformation.BitOffs = (subBitSizeSum + BitOffs);
                                    infoDataVarInformation.Add(subVarInformation);
                                    BitOffs += subVarInformation.BitSize;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "FBsInformation"));
            }
        }

        /// <summary>
        /// Fills the Var of one port. In ports get a name, VarId and Active, and a Mode and a
        /// DiscTime unless their block is an FBDecoupleBase or FBOpmodeBase block. Out ports get a
        /// name, VarId and Active 1. A port of any other type leaves the Var unfilled.
        /// </summary>
        private void InitializeVarInformation(ConversionMessages messages, Var varInformation, FunctionBlockPort port)
        {
            try
            {
                if (port is InPort inp)
                {
                    // The settings are reloaded before being read, so Mode and DiscTime reflect
                    // the port's current state.
                    inp.InPortSettings.ReloadCurrentState();

                    varInformation.Name = inp.PortName;
                    varInformation.Id = inp.VarId;

                    FunctionBlock fb = inp.FunctionBlock;

                    // Active is 1 or 0 from IsPortConnected. Output ports are always active.
                    varInformation.Active = this.IsPortConnected(inp, fb.GetDomainClass().Id) ? 1 : 0;

                    // Decoupler and Operation Mode inputs get no Mode and no DiscTime.
                    if ((fb.GetDomainClass().Id != FBDecoupleBase.DomainClassId) && (fb.GetDomainClass().Id != FBOpmodeBase.DomainClassId))
                    {
                        // id is reused below for the discrepancy time defaults.
                        Guid id = fb.GetDomainClass().Id;
                        if (id == FBEstopBase.DomainClassId)
                        {
                            // Restart and EDM inputs of Emergency Stop and Machine Monitoring, and
                            // Enable and EDM inputs of Muting, get an empty Mode.
                            if (!inp.PortName.Equals("Restart") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                            {
                                varInformation.Mode = this.GetMode(inp);
                            }
                            else
                            {
                                varInformation.Mode = string.Empty;
                            }
                        }
                        else if (id == FBMonBase.DomainClassId)
                        {
                            if (!inp.PortName.Equals("Restart") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                            {
                                varInformation.Mode = this.GetMode(inp);
                            }
                            else
                            {
                                varInformation.Mode = string.Empty;
                            }
                        }
                        else if (id == FBMutingBase.DomainClassId)
                        {
                            if (!inp.PortName.Equals("Enable") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                            {
                                varInformation.Mode = this.GetMode(inp);
                            }
                            else
                            {
                                varInformation.Mode = string.Empty;
                            }
                        }
                        else
                        {
                            // Blocks without special inputs take Mode from GetMode for every
                            // input.
                            varInformation.Mode = this.GetMode(inp);
                        }

                        {
                            if (!String.IsNullOrEmpty(inp.DiscrepancyTime))
                            {
                                // A port's own discrepancy time wins and is divided by 10.
                                // Example: "100" becomes 10. It must be an integer string.
                                varInformation.DiscTime = int.Parse(inp.DiscrepancyTime) / 10;
                            }
                            else
                            {
                                id = fb.GetDomainClass().Id;
                                if (id == FBEstopBase.DomainClassId)
                                {
                                    if (!inp.PortName.Equals("Restart") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                                    {
                                        FBEstop eStop = fb as FBEstop;

                                        // The second input of each pair takes its partner's time.
                                        // VarId 4, 6, 8 and 10 read InPorts[VarId - 3]; for
                                        // example, VarId 4 reads InPorts[1]. Without a time, the
                                        // default is 10.
                                        if ((inp.VarId == 4) || (inp.VarId == 6) || (inp.VarId == 8) || (inp.VarId == 10))
                                        {
                                            // Example: VarId 6 reads InPorts[3], and a time of
                                            // "50" there gives 5.
                                            if (!String.IsNullOrEmpty(eStop.InPorts[inp.VarId - 3].DiscrepancyTime))
                                            {
                                                varInformation.DiscTime = Convert.ToInt32(eStop.InPorts[inp.VarId - 3].DiscrepancyTime) / 10;
                                            }
                                            else
                                            {
                                                varInformation.DiscTime = 10;
                                            }
                                        }
                                        else
                                        {
                                            varInformation.DiscTime = 10;
                                        }
                                    }
                                    else
                                    {
                                        // Restart and EDM inputs have no discrepancy time, so 0 is
                                        // written.
                                        varInformation.DiscTime = 0;
                                    }
                                }
                                else if (id == FBMonBase.DomainClassId)
                                {
                                    if (!inp.PortName.Equals("Restart") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                                    {
                                        FBMon monOut = fb as FBMon;

                                        // In Machine Monitoring, VarId 5 and 7 read InPorts[VarId
                                        // - 4], and VarId 10 reads InPorts[5].
                                        if ((inp.VarId == 5) || (inp.VarId == 7))
                                        {
                                            if (!String.IsNullOrEmpty(monOut.InPorts[inp.VarId - 4].DiscrepancyTime))
                                            {
                                                // Example: VarId 7 reads InPorts[3], and "200" there
                                                // gives 20.
                                                varInformation.DiscTime = Convert.ToInt32(monOut.InPorts[inp.VarId - 4].DiscrepancyTime) / 10;
                                            }
                                            else
                                            {
                                                varInformation.DiscTime = 10;
                                            }
                                        }
                                        else if (inp.VarId == 10)
                                        {
                                            if (!String.IsNullOrEmpty(monOut.InPorts[inp.VarId - 5].DiscrepancyTime))
                                            {
                                                varInformation.DiscTime = Convert.ToInt32(monOut.InPorts[inp.VarId - 5].DiscrepancyTime) / 10;
                                            }
                                            else
                                            {
                                                varInformation.DiscTime = 10;
                                            }
                                        }
                                        else
                                        {
                                            varInformation.DiscTime = 10;
                                        }
                                    }
                                    else
                                    {
                                        varInformation.DiscTime = 0;
                                    }
                                }
                                else if (id == FBMutingBase.DomainClassId)
                                {
                                    if (!inp.PortName.Equals("Enable") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                                    {
                                        FBMuting monOut = fb as FBMuting;

                                        // In Muting, VarId 5, 7 and 9 read InPorts[VarId - 4].
                                        if ((inp.VarId == 5) || (inp.VarId == 7) || (inp.VarId == 9))
                                        {
                                            // Example: VarId 9 reads InPorts[5].
                                            if (!String.IsNullOrEmpty(monOut.InPorts[inp.VarId - 4].DiscrepancyTime))
                                            {
                                                varInformation.DiscTime = Convert.ToInt32(monOut.InPorts[inp.VarId - 4].DiscrepancyTime) / 10;
                                            }
                                            else
                                            {
                                                varInformation.DiscTime = 10;
                                            }
                                        }
                                        else
                                        {
                                            varInformation.DiscTime = 10;
                                        }
                                    }
                                    else
                                    {
                                        varInformation.DiscTime = 0;
                                    }
                                }
                                else if (id == FBTwohandBase.DomainClassId)
                                {
                                    // The Two Hand block is checked against "Enable", and VarId 2
                                    // and 4 read InPorts[VarId - 2].
                                    if (!inp.PortName.Equals("Enable") && !inp.PortName.Equals("EDM1") && !inp.PortName.Equals("EDM2"))
                                    {
                                        FBTwohand monOut = fb as FBTwohand;

                                        if ((inp.VarId == 2) || (inp.VarId == 4))
                                        {
                                            // Example: VarId 4 reads InPorts[2], and an empty time
                                            // there gives the default 10.
                                            if (!String.IsNullOrEmpty(monOut.InPorts[inp.VarId - 2].DiscrepancyTime))
                                            {
                                                varInformation.DiscTime = Convert.ToInt32(monOut.InPorts[inp.VarId - 2].DiscrepancyTime) / 10;
                                            }
                                            else
                                            {
                                                varInformation.DiscTime = 10;
                                            }
                                        }
                                        else
                                        {
                                            varInformation.DiscTime = 10;
                                        }
                                    }
                                    else
                                    {
                                        varInformation.DiscTime = 0;
                                    }
                                }
                                else
                                {
                                    // All other block types default to 10, which stands for 100
                                    // before the division by 10.
                                    varInformation.DiscTime = 10;
                                }
                            }
                        }
                    }
                }
                else if (port is OutPort outp)
                {
                    varInformation.Name = outp.PortName;
                    varInformation.Id = outp.VarId;

                    FunctionBlock fb = outp.FunctionBlock;
                    // Out ports are never checked for connections, so Active is 1 for each of
                    // them.
                    varInformation.Active = 1;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "VarInformation"));
            }
        }

        /// <summary>
        /// Sets the entry's index and gives it one Data child that holds the 32-bit value.
        /// </summary>
        private void InitializeByteCubeDataInformation(ConversionMessages messages, ByteCubeData byteCubeDataInformation, int index, int DataVal)
        {
            try
            {
                byteCubeDataInformation.Index = index;

                Data data = new Data(byteCubeDataInformation);
                byteCubeDataInformation.Data = data;
                data.DataVal = DataVal;
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "FBsInformation"));
            }
        }

        /// <summary>
        /// Builds all links. The parent ids of standard devices come first. Then, for each group,
        /// its alias port links are built, and for each wrapper in execution order its in-port
        /// links come before its out-port links. The collected links are copied into the Links node
        /// and reduced to distinct ones.
        /// </summary>
        private void InitializeLinksInformation(ConversionMessages messages, Links linksInformation)
        {
            try
            {
                // The links built here carry linksInformation as their parent but are not yet in
                // it. The copy loop below adds them.
                System.Collections.Generic.List<Link> unsortedLinks = new System.Collections.Generic.List<Link>();

                // The parent ids of standard alias devices must be known before any link is built.
                // Otherwise, standard links report a missing parent id.
                this.GetAliasDeviceParentId(this.mExportInfos);

                foreach (SafetyApplication safety in this.mSafetyList)
                {
                    System.Collections.Generic.List<Link> safeLinks = this.InitializeLinkInformation(messages, linksInformation, safety);
                    if (safeLinks.Count > 0)
                    {
                        unsortedLinks.AddRange(safeLinks);
                    }
                    if (messages.Failed)
                    {
                        // An early return leaves the Links node empty, because links are only
                        // added after collection ends.
                        return;
                    }

                    // Links are gathered per network in both modes, since mNetToFbListInfo is
                    // keyed by network either way.
                    foreach (KeyValuePair<Network, System.Collections.Generic.List<FunctionBlockWrapper>> network in this.mNetToFbListInfo.Where(x => x.Key.SafetyApplication.Id == safety.Id && x.Key.SafetyApplication.GroupOrderId == safety.GroupOrderId))
                    {
                        foreach (FunctionBlockWrapper wrapper in network.Value.OrderBy(x => x.OrderOfExecution).ToList())
                        {
                            // Source ports are computed for each wrapper from the whole group
                            // store and then filtered down to this wrapper.
                            System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> sourceInPorts = this.GetSourceInPorts(safety, wrapper);

                            // false selects the in-port directions, and only the in-port list is
                            // passed.
                            System.Collections.Generic.List<Link> inPorts = this.InitializeLinkInformation(messages, linksInformation, safety, wrapper, false, sourceInPorts, null);
                            if (inPorts.Count > 0)
                            {
                                unsortedLinks.AddRange(inPorts);
                            }

                            if (messages.Failed)
                            {
                                return;
                            }

                            System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> sourceOutPorts = this.GetSourceOutPorts(safety, wrapper);
                            // true selects the out-port directions, and only the out-port list is
                            // passed.
                            System.Collections.Generic.List<Link> outPorts = this.InitializeLinkInformation(messages, linksInformation, safety, wrapper, true, null, sourceOutPorts);
                            if (outPorts.Count > 0)
                            {
                                unsortedLinks.AddRange(outPorts);
                            }
                            if (messages.Failed)
                            {
                                return;
                            }
                        }
                    }
                }

                // Every collected link is copied into a new Link owned by linksInformation. Only
                // the fields marked as specified are copied.
                foreach (Link link in unsortedLinks)
                {
                    Link linkInformation = new Link(linksInformation);
                    linksInformation.Add(linkInformation);
                    this.InitializeLinkInformation(messages, linkInformation, link);
                    if (messages.Failed)
                    {
                        return;
                    }
                }
                // Links that are equal under LinkComparer are reduced to the first occurrence, and
                // the original order is kept. The same connection can be found from both ends.
                System.Collections.Generic.List<Link> unsortedLinks2 = linksInformation.Distinct(new LinkComparer()).ToList();

                // Distinct was already turned into a list by ToList, so clearing the node does not
                // affect the links about to be re-added.
                linksInformation.Clear();

                foreach (Link link in unsortedLinks2)
                {
                    linksInformation.Add(link);
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinksInformation"));
            }
        }

        /// <summary>
        /// Builds the links between this group's alias ports and the alias device IOs they reach.
        /// Each failure is reported for its IO and the loop goes on, so one bad port does not stop
        /// the rest.
        /// </summary>
        private System.Collections.Generic.List<Link> InitializeLinkInformation(ConversionMessages messages, Links linksInformation, SafetyApplication safety)
        {
            System.Collections.Generic.List<Link> safeLinks = new System.Collections.Generic.List<Link>();
            try
            {
                Tuple<SafetyApplication, uint, int> val = this.mSafetyApplicationRefFolderNodeId.Find(x => x.Item1 == safety);
                if (val != null)
                {
                    // The owner is the group's XML id saved by the group step. Groups that are not
                    // in the list produce no links.
                    int ownerId = val.Item3;
                    foreach (TwinSAFEGroupAliasPort p in safety.TwinSAFEGroupAliasPorts)
                    {
                        foreach (IAliasDeviceIO ioi in p.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver))
                        {
                            // A null IO is reported as a failed link for the port.
                            if (ioi != null)
                            {
                                // A group alias input is an "Out" link on the safety side and an
                                // "In" link on the standard side.
                                string direction = p.IsInput ? "Out" : "In";
                                string standardDirection = p.IsInput ? "In" : "Out";
                                // The owner var ids 1 to 5 are the group's vars of the port's
                                // name (TwinSAFEGroupAliasVar RunStop to OutErr, written by the
                                // group step); any other port type is reported and skipped.
                                TwinSAFEGroupAliasVar groupVar;
                                if (!Enum.TryParse(p.Type.ToString(), out groupVar))
                                {
                                    //Error
                                    string modelName = this.mExportInfos.SafetyDsl.GetModelName(safety);
                                    ExportMessages.UnsupportedGroupPort(messages, p.Type, modelName);
                                    continue;
                                }
                                // Example: a port whose type matches the third
                                // TwinSAFEGroupAliasVar value, 2, gets var id 3. That is the id
                                // the group step gave the third group var.
                                int varId = (int)groupVar + 1;
                                AliasDevice ad = ioi.AliasDevice;
                                if (ad != null)
                                {
                                    // The alias is the port's name, with no model prefix.
                                    string alias = (p.Name);

                                    // The two directions are passed crosswise: standardDirection
                                    // fills the safety-device parameter and direction fills the
                                    // standard-device one. For an input port, a safety IO link
                                    // therefore gets "In" and a standard IO link gets "Out".
                                    Link linkInformation = this.InitializeLinkInformation(messages, linksInformation, ioi, alias, ownerId, varId, standardDirection, direction);
                                    if (linkInformation != null)
                                    {
                                        safeLinks.Add(linkInformation);
                                    }
                                    else
                                    {
                                        //Link Creation failed
                                        string modelName = this.mExportInfos.SafetyDsl.GetModelName(safety);
                                        string fbName = string.Format("{0}.{1}", modelName, p.Name);
                                        string ioiName = string.Format("{0}.{1}", ad.Name, ioi.Name);
                                        ExportMessages.LinkCreationFailed(messages, fbName, ioiName);
                                    }
                                }
                                else
                                {
                                    //Link Creation failed
                                    string modelName = this.mExportInfos.SafetyDsl.GetModelName(safety);
                                    string fbName = string.Format("{0}.{1}", modelName, p.Name);
                                    ExportMessages.LinkCreationFailed(messages, fbName);
                                }
                            }
                            else
                            {
                                //Error
                                string modelName = this.mExportInfos.SafetyDsl.GetModelName(safety);
                                string fbName = string.Format("{0}.{1}", modelName, p.Name);
                                ExportMessages.LinkCreationFailed(messages, fbName);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinksInformation"));
            }
            return safeLinks;
        }

        /// <summary>
        /// Either inps or outps is given and the other is null. The flag only chooses the three
        /// direction strings, and the shared overload does the rest.
        /// </summary>
        private System.Collections.Generic.List<Link> InitializeLinkInformation(ConversionMessages messages, Links linksInformation, SafetyApplication safety, FunctionBlockWrapper wrapper, bool byOutPortsInsteadOfInPorts, System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> inps, System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> outps)
        {
            string inStr = "In";
            string outStr = "Out";

            string fbPortLinkDirection = null;
            string safetyAliasDeviceIoDirection = null;
            string standardAliasDeviceIoDirection = null;

            // For output ports, the FB link and the safety IO are "Out" and the standard IO is
            // "In". Input ports reverse this.
            if (byOutPortsInsteadOfInPorts)
            {
                fbPortLinkDirection = outStr;
                safetyAliasDeviceIoDirection = outStr;
                standardAliasDeviceIoDirection = inStr;
            }
            else
            {
                fbPortLinkDirection = inStr;
                safetyAliasDeviceIoDirection = inStr;
                standardAliasDeviceIoDirection = outStr;
            }

            // The shared overload takes wrapper before safety.
            return this.InitializeLinkInformation(messages, linksInformation, wrapper, safety, inps, outps, fbPortLinkDirection, safetyAliasDeviceIoDirection, standardAliasDeviceIoDirection);
        }

        /// <summary>
        /// Turns the pairs found by GetLinkList into Indicator links between FBs, and the recorded
        /// IOs into IO links owned by this wrapper's FB. Failures inside the loops are reported per
        /// IO. An exception ends this wrapper's links and returns those built so far.
        /// </summary>
        private System.Collections.Generic.List<Link> InitializeLinkInformation(ConversionMessages messages, Links linksInformation, FunctionBlockWrapper wrapper, SafetyApplication safety, System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> inps, System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> outps, string fbPortLinkDirection, string safetyAliasDeviceIoDirection, string standardAliasDeviceIoDirection)
        {
            System.Collections.Generic.List<Link> safeLinks = new System.Collections.Generic.List<Link>();
            try
            {
                // Both lists are recreated for each wrapper and side. GetLinkList fills them, and
                // they hold only this call's results.
                mFbPortVariableList = new System.Collections.Generic.List<Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>>();
                mFbPortIOList = new System.Collections.Generic.Dictionary<FunctionBlockPort, System.Collections.Generic.List<IAliasDeviceIO>>();

                GetLinkList(inps, outps, safety, wrapper);

                foreach (System.Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort> tuple in this.mFbPortVariableList)
                {
                    Link linkInformation = new Link(linksInformation);
                    // Example: instance "Fb1" and port "In1" give the alias "Fb1.In1".
                    linkInformation.Alias = wrapper.FunctionBlock.InstanceName + "." + tuple.Item2.PortName;
                    linkInformation.KindOfLink = KindOfLink.Indicator;
                    linkInformation.Direction = fbPortLinkDirection;
                    // The indexer throws when a wrapper has no exported FB. The catch below turns
                    // this into an error.
                    linkInformation.ParentId = this.mFbWrapperToXmlIdInfo[tuple.Item1];
                    // GetLinkList stores this side's wrapper and port first and the far end
                    // second. On either side, ParentId and VarId therefore describe this wrapper's
                    // port, and OwnerId and OwnerVarId describe the connected port.
                    linkInformation.VarId = tuple.Item2.VarId;
                    linkInformation.OwnerId = this.mFbWrapperToXmlIdInfo[tuple.Item3];
                    linkInformation.OwnerVarId = tuple.Item4.VarId;

                    if (tuple.Item2.IsMetaPort)
                    {
                        // A meta port of a user FB is replaced by the VarId of the last base port
                        // it resolves to.
                        System.Collections.Generic.List<FunctionBlockPort> basePorts = this.mExportInfos.UserFunctionBlockResolver.GetBasePortsFromMetaPort(tuple.Item2, true);
                        linkInformation.VarId = basePorts.Last().VarId;
                    }
                    if (tuple.Item4.IsMetaPort)
                    {
                        System.Collections.Generic.List<FunctionBlockPort> basePorts = this.mExportInfos.UserFunctionBlockResolver.GetBasePortsFromMetaPort(tuple.Item4, true);
                        linkInformation.OwnerVarId = basePorts.Last().VarId;
                    }
                    safeLinks.Add(linkInformation);
                }

                // Each IO of a port becomes one link.
                foreach (KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<IAliasDeviceIO>> fb in this.mFbPortIOList)
                {
                    if(fb.Key != null && fb.Value != null)
                    {
                        foreach (IAliasDeviceIO ioi in fb.Value)
                        {
                            AliasDevice ad = ioi.AliasDevice;
                            if (ad != null)
                            {
                                // A null IO name gives an alias that ends in the dot, such as
                                // "Dev1.".
                                string alias = string.Format("{0}.{1}", ad.Name, (ioi.Name != null) ? ioi.Name : string.Empty);
                                // IO links are owned by the current wrapper's FB, with the port's
                                // VarId as the owner var.
                                Link linkInformation = this.InitializeLinkInformation(messages, linksInformation, ioi, alias, this.mFbWrapperToXmlIdInfo[wrapper], fb.Key.VarId, safetyAliasDeviceIoDirection, standardAliasDeviceIoDirection);
                                if (linkInformation != null)
                                {
                                    safeLinks.Add(linkInformation);
                                }
                                else
                                {
                                    //Link Creation failed
                                    string modelName = this.mExportInfos.SafetyDsl.GetModelName(fb.Key.SafetyApplication);
                                    // Failure reports name the port by its model name and
                                    // LocalReferenceLinkPath.
                                    string fbName = string.Format("{0}.{1}", modelName, fb.Key.LocalReferenceLinkPath);
                                    string ioiName = string.Format("{0}.{1}", ad.Name, ioi.Name);
                                    ExportMessages.LinkCreationFailed(messages, fbName, ioiName);
                                }
                            }
                            else
                            {
                                //Link Creation failed
                                string modelName = this.mExportInfos.SafetyDsl.GetModelName(fb.Key.SafetyApplication);
                                string fbName = string.Format("{0}.{1}", modelName, fb.Key.LocalReferenceLinkPath);
                                ExportMessages.LinkCreationFailed(messages, fbName);
                            }
                        }
                    }
                    else
                    {
                        //ERROR
                        string modelName = this.mExportInfos.SafetyDsl.GetModelName(fb.Key.SafetyApplication);
                        string fbName = string.Format("{0}.{1}", modelName, fb.Key.LocalReferenceLinkPath);
                        ExportMessages.LinkCreationFailed(messages, fbName);
                    }
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinksInformation"));
            }
            return safeLinks;
        }

        /// <summary>
        /// Collects every in port of the group's store as a tuple: the order of the port's own
        /// block, the order of the wrapper it resolves to, and the resolved port. Meta ports are
        /// expanded into one entry per base port, and qualifying ports inside nested user FBs are
        /// added. Finally only the entries that belong to the wrapper are kept.
        /// </summary>
        private System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> GetSourceInPorts(SafetyApplication safety, FunctionBlockWrapper wrapper)
        {
            System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> result = new System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>>();
            {
                // FindElements returns the in ports of every network in the group's store, so the
                // wrapper filter at the end does the selection.
                foreach (InPort inp in safety.Store.ElementDirectory.FindElements<InPort>())
                {
                    int order = (int)inp.FunctionBlockBase.OrderOfExecution;
                    if (inp is MetaInPort)
                    {
                        // These are the exported wrappers that sit inside the user FB owning this
                        // meta port. The base port is then matched among them.
                        System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(i => i.UserFunctionBlock != null && i.UserFunctionBlock.Id == inp.FbBase.Id);
                        foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test in this.mExportInfos.UserFunctionBlockResolver.GetBasePortsAndUfbsFromMetaPort(inp))
                        {
                            FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(test2, test.Value, test.Key);
                            // Example: a meta port on a user FB at order 5, whose base port sits
                            // in a wrapper at order 7, gives (5, 7, base port).
                            result.Add(new KeyValuePair<InPort, Tuple<int, int, InPort>>(inp, Tuple.Create((int)inp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, (InPort)test.Key)));
                        }
                    }
                    else
                    {
                        // A plain port gives its block's order twice, plus the port itself.
                        result.Add(new KeyValuePair<InPort, Tuple<int, int, InPort>>(inp, Tuple.Create((int)inp.FbBase.OrderOfExecution, (int)order, inp)));
                    }
                }
                // Ports inside nested user FBs of this group are added by walking each hierarchy.
                foreach (UserFbHierarchy ufbh in this.mExportInfos.UserFbHiearchies.Where(i => i.GroupAppl.Id == safety.Id))
                {
                    System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(i => i.UserFunctionBlock != null && i.UserFunctionBlock.Id == ufbh.UserFb.Id);
                    AddInternalUserFbInPorts(ufbh, ref result, test2, this.mExportInfos.GlobalVariableReferenceResolver, this.mExportInfos.UserFunctionBlockResolver);
                }

                // Example: a range of 3 to 6 keeps (5, 4) and (3, 6) but drops (5, 7). A plain
                // wrapper at order 4 keeps only (4, 4) entries.
                if (wrapper.UserFunctionBlock != null)
                {
                    // For a user FB wrapper, a port is kept only when both its own order and its
                    // resolved block's order lie in the user FB's order range. A plain wrapper
                    // needs both orders to equal its own. Results are sorted by resolved order and
                    // then by VarId.
                    return result.Where(x => x.Value.Item1 >= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item1 && x.Value.Item1 <= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item2).Where(x => x.Value.Item2 >= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item1 && x.Value.Item2 <= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item2).OrderBy(k => k.Value.Item2).ThenBy(w => w.Key.VarId).ToList();
                }
                else
                {
                    return result.Where(x => x.Value.Item1 == wrapper.OrderOfExecution).Where(x => x.Value.Item2 == wrapper.OrderOfExecution).OrderBy(k => k.Value.Item2).ThenBy(w => w.Key.VarId).ToList();
                }
            }
        }

        /// <summary>
        /// Walks a user FB hierarchy depth first, parent before children. At each level it adds the
        /// in ports of that level's application that are wired to a local group FB port. The same
        /// internalFbws set is narrowed at each level by that level's MatchFbw.
        /// </summary>
        public void AddInternalUserFbInPorts(UserFbHierarchy ufbhParent, ref System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> inports, System.Collections.Generic.IEnumerable<FunctionBlockWrapper> internalFbws, IGlobalVariableReferenceResolver globalVariableReferenceResolver, UserFunctionBlockResolver ufbr)
        {
            foreach (InPort inp in ufbhParent.Application.Store.ElementDirectory.FindElements<InPort>())
            {
                // Only internal ports connected to a port of a local group FB are taken.
                if (inp.IsConnectedToLocalGroupFbPort(globalVariableReferenceResolver))
                {
                    if (inp.IsMetaPort)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test in ufbr.GetBasePortsAndUfbsFromMetaPort(inp))
                        {
                            // A meta port yields one entry per base port, each with the order of
                            // the wrapper found for it.
                            FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(internalFbws, ufbhParent, test.Value, test.Key);
                            inports.Add(new KeyValuePair<InPort, Tuple<int, int, InPort>>(inp, Tuple.Create((int)inp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, (InPort)test.Key)));
                        }
                    }
                    else
                    {
                        // A plain internal port is matched to a wrapper by its block id and this
                        // hierarchy level.
                        FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(internalFbws, ufbhParent, inp);
                        inports.Add(new KeyValuePair<InPort, Tuple<int, int, InPort>>(inp, Tuple.Create((int)inp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, inp)));
                    }
                }
            }
            foreach (UserFbHierarchy child in ufbhParent.Children)
            {
                AddInternalUserFbInPorts(child, ref inports, internalFbws, globalVariableReferenceResolver, ufbr);
            }
        }

        /// <summary>
        /// Mirror of GetSourceInPorts for out ports, with the same tuple layout, expansion,
        /// hierarchy walk and wrapper filter.
        /// </summary>
        private System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> GetSourceOutPorts(SafetyApplication safety, FunctionBlockWrapper wrapper)
        {
            System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> result = new System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>>();
            {
                foreach (OutPort outp in safety.Store.ElementDirectory.FindElements<OutPort>())
                {
                    int order = (int)outp.FunctionBlockBase.OrderOfExecution;
                    if (outp is MetaOutPort)
                    {
                        System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(i => i.UserFunctionBlock != null && i.UserFunctionBlock.Id == outp.FbBase.Id);
                        foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test in this.mExportInfos.UserFunctionBlockResolver.GetBasePortsAndUfbsFromMetaPort(outp))
                        {
                            FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(test2, test.Value, test.Key);
                            result.Add(new KeyValuePair<OutPort, Tuple<int, int, OutPort>>(outp, Tuple.Create((int)outp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, (OutPort)test.Key)));
                        }
                    }
                    else
                    {
                        result.Add(new KeyValuePair<OutPort, Tuple<int, int, OutPort>>(outp, Tuple.Create((int)outp.FbBase.OrderOfExecution, (int)order, outp)));
                    }
                }
                foreach (UserFbHierarchy ufbh in this.mExportInfos.UserFbHiearchies.Where(i => i.GroupAppl.Id == safety.Id))
                {
                    System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(i => i.UserFunctionBlock != null && i.UserFunctionBlock.Id == ufbh.UserFb.Id);
                    AddInternalUserFbOutPorts(ufbh, ref result, test2, this.mExportInfos.GlobalVariableReferenceResolver, this.mExportInfos.UserFunctionBlockResolver);
                }

                if (wrapper.UserFunctionBlock != null)
                {
                    return result.Where(x => x.Value.Item1 >= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item1 && x.Value.Item1 <= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item2).Where(x => x.Value.Item2 >= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item1 && x.Value.Item2 <= wrapper.UserFunctionBlock.OrderOfExecutionRange.Item2).OrderBy(k => k.Value.Item2).ThenBy(w => w.Key.VarId).ToList();
                }
                else
                {
                    return result.Where(x => x.Value.Item1 == wrapper.OrderOfExecution).Where(x => x.Value.Item2 == wrapper.OrderOfExecution).OrderBy(k => k.Value.Item2).ThenBy(w => w.Key.VarId).ToList();
                }
            }
        }

        /// <summary>
        /// Mirror of AddInternalUserFbInPorts for out ports.
        /// </summary>
        public void AddInternalUserFbOutPorts(UserFbHierarchy ufbhParent, ref System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> outports, System.Collections.Generic.IEnumerable<FunctionBlockWrapper> internalFbws, IGlobalVariableReferenceResolver globalVariableReferenceResolver, UserFunctionBlockResolver ufbr)
        {
            foreach (OutPort outp in ufbhParent.Application.Store.ElementDirectory.FindElements<OutPort>())
            {
                if (outp.IsConnectedToLocalGroupFbPort(globalVariableReferenceResolver))
                {
                    if (outp.IsMetaPort)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test2 in ufbr.GetBasePortsAndUfbsFromMetaPort(outp))
                        {
                            FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(internalFbws, ufbhParent, test2.Value, test2.Key);
                            outports.Add(new KeyValuePair<OutPort, Tuple<int, int, OutPort>>(outp, Tuple.Create((int)outp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, (OutPort)test2.Key)));
                        }
                    }
                    else
                    {
                        FunctionBlockWrapper fbw = this.GetFunctionBlockWrapper(internalFbws, ufbhParent, outp);
                        outports.Add(new KeyValuePair<OutPort, Tuple<int, int, OutPort>>(outp, Tuple.Create((int)outp.FbBase.OrderOfExecution, (int)fbw.OrderOfExecution, outp)));
                    }
                }
            }
            foreach (UserFbHierarchy child in ufbhParent.Children)
            {
                AddInternalUserFbOutPorts(child, ref outports, internalFbws, globalVariableReferenceResolver, ufbr);
            }
        }

        /// <summary>
        /// Finds the exported wrapper at a given execution order that holds a port's block.
        /// </summary>
        private FunctionBlockWrapper GetFunctionBlockWrapper(FunctionBlockPort port, int orderOfExecution)
        {
            FunctionBlockWrapper result = null;

            // Only exported wrappers are searched, so a block skipped by InitializeFBsInformation
            // never matches.
            System.Collections.Generic.IEnumerable<FunctionBlockWrapper> list = this.mFbWrapperToXmlIdInfo.Keys.Where(x => x.OrderOfExecution == orderOfExecution);
            // Wrappers are first selected by execution order. Then one is picked whose block, or
            // one of whose nesting user FBs, is the port's block. Null means no such wrapper.
            if (list.Count() > 0)
            {
                foreach (FunctionBlockWrapper wrapper in list)
                {
                    // A wrapper inside user FBs also matches when one of its enclosing user FBs is
                    // the port's block. Meta ports sit on such user FBs.
                    if (wrapper.UserFunctionBlock != null && wrapper.UserFunctionBlocks != null && wrapper.UserFunctionBlocks.Count > 0)
                    {
                        foreach (UserFunctionBlock ufb in wrapper.UserFunctionBlocks)
                        {
                            if (ufb.Id == port.FbBase.Id)
                            {
                                return wrapper;
                            }
                        }
                    }
                    if (wrapper.FunctionBlock != null && wrapper.FunctionBlock.Id == port.FbBase.Id)
                    {
                        return wrapper;
                    }
                }
            }
            else if (list.Count() == 1)
            {
                return list.ElementAt(0);
            }
            return result;
        }

        /// <summary>
        /// Resolves a base port found inside a user FB hierarchy to the wrapper of one instance,
        /// narrowed to this hierarchy level.
        /// </summary>
        private FunctionBlockWrapper GetFunctionBlockWrapper(System.Collections.Generic.IEnumerable<FunctionBlockWrapper> fbws, UserFbHierarchy ufbh, System.Collections.Generic.List<UserFunctionBlock> ufbs, FunctionBlockPort fbp)
        {
            FunctionBlockWrapper result = null;
            // Only wrappers of user FB instances whose block is the port's block stay. A single
            // match is returned at once. Otherwise, the first wrapper that contains every user FB
            // in the list is taken.
            fbws = fbws.Where(i => i.UserFunctionBlock != null && i.FunctionBlock.Id == fbp.FbBase.Id);
            // MatchFbw keeps only the wrappers that this hierarchy level accepts.
            fbws = fbws.Where(i => ufbh.MatchFbw(i));
            if (fbws.Count() == 1)
            {
                result = fbws.FirstOrDefault();
                return result;
            }
            foreach (FunctionBlockWrapper i in fbws)
            {
                // Example: with ufbs A and B, a wrapper nested in A, B and C matches, while one
                // nested only in A does not.
                bool match = true;
                foreach (UserFunctionBlock ufb in ufbs)
                {
                    if (i.UserFunctionBlocks.Any(j => j.Id == ufb.Id) == false)
                    {
                        match = false;
                        break;
                    }
                }
                if (match == true)
                {
                    result = i;
                    break;
                }
            }
            // Null when no wrapper contains every listed user FB.
            return result;
        }

        /// <summary>
        /// Like the hierarchy overload, but without the MatchFbw step. It is used for meta ports of
        /// the group's own store.
        /// </summary>
        private FunctionBlockWrapper GetFunctionBlockWrapper(System.Collections.Generic.IEnumerable<FunctionBlockWrapper> fbws, System.Collections.Generic.List<UserFunctionBlock> ufbs, FunctionBlockPort fbp)
        {
            FunctionBlockWrapper result = null;
            fbws = fbws.Where(i => i.UserFunctionBlock != null && i.FunctionBlock.Id == fbp.FbBase.Id);
            if (fbws.Count() == 1)
            {
                result = fbws.FirstOrDefault();
                return result;
            }
            foreach (FunctionBlockWrapper i in fbws)
            {
                bool match = true;
                foreach (UserFunctionBlock ufb in ufbs)
                {
                    if (i.UserFunctionBlocks.Any(j => j.Id == ufb.Id) == false)
                    {
                        match = false;
                        break;
                    }
                }
                if (match == true)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves a plain port inside a hierarchy level to its single wrapper.
        /// </summary>
        private FunctionBlockWrapper GetFunctionBlockWrapper(System.Collections.Generic.IEnumerable<FunctionBlockWrapper> fbws, UserFbHierarchy ufbh, FunctionBlockPort fbp)
        {
            FunctionBlockWrapper result = null;
            fbws = fbws.Where(i => i.UserFunctionBlock != null && i.FunctionBlock.Id == fbp.FbBase.Id);
            fbws = fbws.Where(i => ufbh.MatchFbw(i));
            // No match, or more than one match, gives null.
            if (fbws.Count() == 1)
            {
                result = fbws.FirstOrDefault();
            }
            return result;
        }

        /// <summary>
        /// For one side of one wrapper, fills mFbPortVariableList with FB-to-FB pairs and
        /// mFbPortIOList with port IOs. When inports has entries, only that branch runs. outports
        /// is used only when inports is null or empty.
        /// </summary>
        private void GetLinkList(System.Collections.Generic.List<KeyValuePair<InPort, Tuple<int, int, InPort>>> inports, System.Collections.Generic.List<KeyValuePair<OutPort, Tuple<int, int, OutPort>>> outports, SafetyApplication safety, FunctionBlockWrapper wrapper)
        {
            if (inports != null && inports.Count > 0)
            {
                foreach (KeyValuePair<InPort, Tuple<int, int, InPort>> i in inports)
                {
                    InPort inp = i.Key;
                    // Each in port is paired with every out port that the resolvers report as
                    // connected to it. Null entries are skipped.
                    foreach (OutPort outp in inp.GetConnectedFbPorts(this.mExportInfos.GlobalRefLinkResolver, this.mExportInfos.GlobalVariableReferenceResolver, this.mExportInfos.FbPortUsageResolver, true))
                    {
                        if (outp != null)
                        {
                            // The in port's wrapper is looked up at the order it resolved to,
                            // Item2.
                            FunctionBlockWrapper inpFbp = this.GetFunctionBlockWrapper(inp, i.Value.Item2);
                            // The far end is looked up at its own block's order.
                            FunctionBlockWrapper outpFbp = this.GetFunctionBlockWrapper(outp, (int)outp.FbBase.OrderOfExecution);
                            // When the other end sits in a user FB, the wrapper is searched
                            // through this group's user FB hierarchies, and the search stops at
                            // the first hierarchy that yields one. The continue skips the plain
                            // add below.
                            if (outpFbp == null || outp.FbBase is UserFunctionBlock)
                            {
                                outpFbp = null;
                                foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbHierarchy ufbh in this.mExportInfos.UserFbHiearchies.Where(h => h.GroupAppl.Id == safety.Id))
                                {
                                    System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(x => x.UserFunctionBlock != null && x.UserFunctionBlock.Id == ufbh.UserFb.Id);

                                    // The far end fits a hierarchy when it is wired to a local
                                    // group FB port, or when its block's user FB is that
                                    // hierarchy's user FB.
                                    if (outp.IsConnectedToLocalGroupFbPort(this.mExportInfos.GlobalVariableReferenceResolver) || ufbh.UserFb.Id == outp.FbBase.UserFunctionBlock.Id)
                                    {
                                        if (outp.IsMetaPort)
                                        {
                                            // A meta out port gives one pair per base port that
                                            // resolves to a wrapper.
                                            foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test3 in this.mExportInfos.UserFunctionBlockResolver.GetBasePortsAndUfbsFromMetaPort(outp))
                                            {
                                                outpFbp = this.GetFunctionBlockWrapper(test2, ufbh, test3.Value, test3.Key);
                                                if (inpFbp != null && outpFbp != null)
                                                {
                                                    this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(inpFbp, inp, outpFbp, outp));
                                                }
                                                else
                                                {
                                                    // A pair with an unresolved end is only traced, not
                                                    // reported, and no link is written for it.
                                                    Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            outpFbp = this.GetFunctionBlockWrapper(test2, ufbh, outp);
                                            if (inpFbp != null && outpFbp != null)
                                            {
                                                this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(inpFbp, inp, outpFbp, outp));
                                            }
                                            else
                                            {
                                                Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                                            }
                                        }
                                    }

                                    if (outpFbp != null)
                                    {
                                        break;
                                    }
                                }
                                continue;
                            }
                            // The plain case: both ends were found directly.
                            if (inpFbp != null && outpFbp != null)
                            {
                                this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(inpFbp, inp, outpFbp, outp));
                            }
                            else
                            {
                                Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                            }
                        }
                    }
                    if (inp.IsMetaPort)
                    {
                        FunctionBlockWrapper inpFbp = this.GetFunctionBlockWrapper(inp, i.Value.Item2);
                        // A meta input records its IOs only for the wrapper it resolves to. This
                        // keeps the same IOs from being added for every wrapper of the user FB.
                        if (wrapper.OrderOfExecution == inpFbp.OrderOfExecution)
                        {
                            System.Collections.Generic.IEnumerable<IAliasDeviceIO> test3 = inp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver);
                            if (test3.Count() > 0)
                            {
                                if (this.mFbPortIOList.ContainsKey(inp))
                                {
                                    this.mFbPortIOList[inp].AddRange(test3);
                                }
                                else
                                {
                                    // ToList copies the IOs, so later AddRange calls append to a
                                    // list that the map owns.
                                    this.mFbPortIOList.Add(inp, test3.ToList());
                                }
                            }
                        }
                    }
                    else
                    {
                        // IOs from several calls for the same port are appended to the same list.
                        System.Collections.Generic.IEnumerable<IAliasDeviceIO> test3 = inp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver);
                        if (test3.Count() > 0)
                        {
                            if (this.mFbPortIOList.ContainsKey(inp))
                            {
                                this.mFbPortIOList[inp].AddRange(test3);
                            }
                            else
                            {
                                this.mFbPortIOList.Add(inp, test3.ToList());
                            }
                        }
                    }
                }
            }
            else if (outports != null && outports.Count > 0)
            {
                // The out-port side runs the same steps with the roles swapped.
                foreach (KeyValuePair<OutPort, Tuple<int, int, OutPort>> i in outports)
                {
                    OutPort outp = i.Key;
                    foreach (InPort inp in outp.GetConnectedFbPorts(this.mExportInfos.GlobalRefLinkResolver, this.mExportInfos.GlobalVariableReferenceResolver, this.mExportInfos.FbPortUsageResolver, true))
                    {
                        if (inp != null)
                        {
                            // The out port's wrapper is looked up at its resolved order, and the
                            // far in port at its own block's order.
                            FunctionBlockWrapper outpFbp = this.GetFunctionBlockWrapper(outp, i.Value.Item2);
                            FunctionBlockWrapper inpFbp = this.GetFunctionBlockWrapper(inp, (int)inp.FbBase.OrderOfExecution);
                            if (inpFbp == null || inp.FbBase is UserFunctionBlock)
                            {
                                inpFbp = null;
                                foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbHierarchy ufbh in this.mExportInfos.UserFbHiearchies.Where(h => h.GroupAppl.Id == safety.Id))
                                {
                                    System.Collections.Generic.IEnumerable<FunctionBlockWrapper> test2 = this.mFbWrapperToXmlIdInfo.Keys.Where(x => x.UserFunctionBlock != null && x.UserFunctionBlock.Id == ufbh.UserFb.Id);

                                    // The same hierarchy test as on the in-port side, applied to
                                    // the far in port.
                                    if (inp.IsConnectedToLocalGroupFbPort(this.mExportInfos.GlobalVariableReferenceResolver) || ufbh.UserFb.Id == inp.FbBase.UserFunctionBlock.Id)
                                    {
                                        if (inp.IsMetaPort)
                                        {
                                            foreach (System.Collections.Generic.KeyValuePair<FunctionBlockPort, System.Collections.Generic.List<UserFunctionBlock>> test3 in this.mExportInfos.UserFunctionBlockResolver.GetBasePortsAndUfbsFromMetaPort(inp))
                                            {
                                                inpFbp = this.GetFunctionBlockWrapper(test2, ufbh, test3.Value, test3.Key);
                                                if (outpFbp != null && inpFbp != null)
                                                {
                                                    // The tuple puts the out side first, so the current
                                                    // wrapper stays in the first two items.
                                                    this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(outpFbp, outp, inpFbp, inp));
                                                }
                                                else
                                                {
                                                    Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            inpFbp = this.GetFunctionBlockWrapper(test2, ufbh, inp);
                                            if (outpFbp != null && inpFbp != null)
                                            {
                                                this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(outpFbp, outp, inpFbp, inp));
                                            }
                                            else
                                            {
                                                Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                                            }
                                        }
                                    }

                                    if (inpFbp != null)
                                    {
                                        break;
                                    }
                                }
                                continue;
                            }
                            if (outpFbp != null && inpFbp != null)
                            {
                                this.mFbPortVariableList.Add(new Tuple<FunctionBlockWrapper, FunctionBlockPort, FunctionBlockWrapper, FunctionBlockPort>(outpFbp, outp, inpFbp, inp));
                            }
                            else
                            {
                                Trace.WriteLine("FUNCTIONBLOCKWRAPPER == NULL !!!");
                            }
                        }
                    }
                    if (outp.IsMetaPort)
                    {
                        FunctionBlockWrapper outpFbp = this.GetFunctionBlockWrapper(outp, i.Value.Item2);
                        // As for meta inputs, IOs are recorded only for the wrapper that the
                        // output resolves to.
                        if (wrapper.OrderOfExecution == outpFbp.OrderOfExecution)
                        {
                            System.Collections.Generic.IEnumerable<IAliasDeviceIO> test3 = outp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver);
                            if (test3.Count() > 0)
                            {
                                if (this.mFbPortIOList.ContainsKey(outp))
                                {
                                    this.mFbPortIOList[outp].AddRange(test3);
                                }
                                else
                                {
                                    this.mFbPortIOList.Add(outp, test3.ToList());
                                }
                            }
                        }
                    }
                    else
                    {
                        System.Collections.Generic.IEnumerable<IAliasDeviceIO> test3 = outp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver);
                        if (test3.Count() > 0)
                        {
                            if (this.mFbPortIOList.ContainsKey(outp))
                            {
                                this.mFbPortIOList[outp].AddRange(test3);
                            }
                            else
                            {
                                this.mFbPortIOList.Add(outp, test3.ToList());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one IO link for a safety or standard alias device IO. A null IO or device returns
        /// null without a message. An unknown device kind reports UnsupportedAliasDeviceType.
        /// </summary>
        private Link InitializeLinkInformation(ConversionMessages messages, Links linksInformation, IAliasDeviceIO io, string alias, int ownerId, int ownerVarId, string safetyAliasDeviceIoDirection, string standardAliasDeviceIoDirection)
        {
            if (io == null)
            {
                return null;
            }
            AliasDevice ad = io.AliasDevice;
            if (ad == null)
            {
                return null;
            }
            // Safety devices give IO_Connection links that are placed by connection slot and
            // channel. Standard devices give Standard links that are placed by ParentId.
            if (ad is SafetyAliasDevice safetyAliasDevice)
            {
                Link linkInformation = new Link(linksInformation);

                linkInformation.Alias = alias;
                linkInformation.KindOfLink = KindOfLink.IO_Connection;
                linkInformation.Direction = safetyAliasDeviceIoDirection;

                // Without a header there is no connection list, so no slot is found and
                // SlotIdMissing is reported.
                Connections connectionsInformation = null;
                if (linksInformation.Tc2XmlHeaderNode != null)
                {
                    connectionsInformation = linksInformation.Tc2XmlHeaderNode.ConnectionsInformation;
                }

                // The slot is the id of the connection with the same SdsId. Devices left out of
                // the connections have no slot and are reported.
                Connection c = connectionsInformation?.FirstOrDefault(i => i.SdsId == ad.SdsId);
                if (c != null)
                {
                    // SlotId is the connection's XML id, not its ConNo.
                    linkInformation.SlotId = c.Id;
                }
                else
                {
                    // slot id missing
                    string adName = string.Format("{0}.{1}", ad.Name, io.Name);
                    ExportMessages.SlotIdMissing(messages, adName);
                }

                // Channels are 1-based. Example: BitOffsData 0 gives channel 1.
                linkInformation.Channel = io.BitOffsData + 1;
                linkInformation.OwnerId = ownerId;
                linkInformation.OwnerVarId = ownerVarId;
                // TreeItemId is always 0 on IO_Connection links.
                linkInformation.TreeItemId = 0;
                return linkInformation;
            }
            else if (ad is StandardAliasDevice standardAliasDevice)
            {
                Link linkInformation = new Link(linksInformation);

                linkInformation.Alias = alias;
                linkInformation.KindOfLink = KindOfLink.Standard;
                linkInformation.Direction = standardAliasDeviceIoDirection;

                int s = 0;
                // A missing parent id is only reported, and the link is still returned without
                // one.
                if (this.mSdsIdToParentIdTc2XmlInfo.TryGetValue(ad.SdsId, out s))
                {
                    linkInformation.ParentId = s;
                }
                else
                {
                    // parent id missing
                    string adName = string.Format("{0}.{1}", ad.Name, io.Name);
                    ExportMessages.ParentIdMissing(messages, adName);
                }
                linkInformation.OwnerId = ownerId;
                linkInformation.OwnerVarId = ownerVarId;
                // Standard links carry the device name. They get no SlotId and no Channel.
                linkInformation.StandardVarName = ad.Name;
                return linkInformation;
            }
            else
            {
                // unknown alias device type
                ExportMessages.UnsupportedAliasDeviceType(messages, ad.Type);
            }
            // Null makes the caller report a failed link.
            return null;
        }

        /// <summary>
        /// Gives each used standard alias device a ParentId. Used SdsIds are gathered from group
        /// alias ports and from the in and out ports of the blocks listed in each group's
        /// safety.Networks.
        /// </summary>
        private void GetAliasDeviceParentId(ExportInfos exportInfos)
        {
            int sfCounter = 0;
            int stdCounter = 0;

            System.Collections.Generic.HashSet<int> usedSdsIds = new System.Collections.Generic.HashSet<int>();
            foreach (SafetyApplication safety in mSafetyList)
            {
                foreach (TwinSAFEGroupAliasPort p in safety.TwinSAFEGroupAliasPorts)
                {
                    foreach (IAliasDeviceIO ioi in p.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver))
                    {
                        if (ioi != null)
                        {
                            usedSdsIds.Add(ioi.AliasDevice.SdsId);
                        }
                    }
                }

                foreach (InPort inp in safety.Networks.SelectMany(x => x.FunctionBlockBases).SelectMany(y => y.InPorts))
                {
                    foreach (IAliasDeviceIO ioi in inp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver))
                    {
                        if(ioi != null)
                        {
                            usedSdsIds.Add(ioi.AliasDevice.SdsId);
                        }
                    }
                }
                foreach (OutPort outp in safety.Networks.SelectMany(x => x.FunctionBlockBases).SelectMany(y => y.OutPorts))
                {
                    foreach (IAliasDeviceIO ioi in outp.GetConnectedIAliasDeviceIOs(this.mExportInfos.IoResolver, this.mExportInfos.GlobalVariableReferenceResolver))
                    {
                        if (ioi != null)
                        {
                            usedSdsIds.Add(ioi.AliasDevice.SdsId);
                        }
                    }
                }
            }
            // The order of StandardAliasDevices in the directory fixes the numbering.
            foreach (StandardAliasDevice stdAd in exportInfos.SafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices)
            {
                // Ids already present are kept, so a second call does not renumber devices.
                if (!this.mSdsIdToParentIdTc2XmlInfo.ContainsKey(stdAd.SdsId))
                {
                    // Input and analog input devices are numbered with one counter, and all other
                    // devices with another. Both counters start at 0.
                    bool isInput = ((StandardAliasDevice.StandardAliasDeviceSubType)stdAd.Type.SubType) == StandardAliasDevice.StandardAliasDeviceSubType.In_1 || ((StandardAliasDevice.StandardAliasDeviceSubType)stdAd.Type.SubType) == StandardAliasDevice.StandardAliasDeviceSubType.In_Analog;
                    // Only devices connected to a group alias port or to an FB port get a parent
                    // id. Example: used devices In, Out, In are given 0, 0 and 1.
                    if (usedSdsIds.Contains(stdAd.SdsId))
                    {
                        this.mSdsIdToParentIdTc2XmlInfo.Add(stdAd.SdsId, isInput ? sfCounter++ : stdCounter++);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one collected link into a new one attached to the Links node. Alias, Direction,
        /// OwnerId and OwnerVarId are always copied. The other fields are copied only when their
        /// Specified flag is set on the source.
        /// </summary>
        private void InitializeLinkInformation(ConversionMessages messages, Link linkInformation, Link l)
        {
            try
            {
                linkInformation.Alias = l.Alias;
                if (l.KindOfLinkSpecified)
                {
                    linkInformation.KindOfLink = l.KindOfLink;
                }
                linkInformation.Direction = l.Direction;
                linkInformation.OwnerId = l.OwnerId;
                linkInformation.OwnerVarId = l.OwnerVarId;
                if (l.ParentIdSpecified)
                {
                    linkInformation.ParentId = l.ParentId;
                }
                if (l.VarIdSpecified)
                {
                    linkInformation.VarId = l.VarId;
                }
                if (l.SlotIdSpecified)
                {
                    linkInformation.SlotId = l.SlotId;
                }
                if (l.ChannelSpecified)
                {
                    linkInformation.Channel = l.Channel;
                }
                if (l.TreeItemIdSpecified)
                {
                    linkInformation.TreeItemId = l.TreeItemId;
                }
                if (l.StandardVarNameSpecified)
                {
                    linkInformation.StandardVarName = l.StandardVarName;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "VarInformation"));
            }
        }

        /// <summary>
        /// Adds one Connection per safety alias device in ConnectionNo order and skips custom
        /// masters that have no safe user parameters. It then warns once about the skipped devices.
        /// </summary>
        private void InitializeConnectionsInformation(ConversionMessages messages, Connections connectionsInformation)
        {
            try
            {
                // Connections are exported in ascending ConnectionNo order, and this order sets
                // their ids.
                System.Linq.IOrderedEnumerable<SafetyAliasDevice> orderedSfDevices = this.mExportInfos.TargetSystemConfig.SafetyAliasDevices.OrderBy(x => x.ConnectionNo);

                System.Collections.Generic.List<string> tc2XmlIncompleteData = new System.Collections.Generic.List<string>();


                foreach (SafetyAliasDevice safetyDevice in orderedSfDevices)
                {
                    FsoeAliasDevice fsoeSafetyDevice = safetyDevice as FsoeAliasDevice;

                    // The bytes are read here only for the master check.
                    // InitializeSafeUserParaInformation reads them again.
                    byte[] connectionIoi = fsoeSafetyDevice.GetSafeUserParameterBytes();
                    bool addConnection = true;
                    if (safetyDevice.Type.Type == AliasDeviceTypeEnum.CustomFSoE)
                    {
                        // convert to tc2.xml enums
                        char[] arr = (safetyDevice as CustomFsoeAliasDevice).ConnectionMode.ToString().ToCharArray();
                        // Example: a mode named "master" becomes "Master". The rest of the name is
                        // kept as it is.
                        arr[0] = char.ToUpper(arr[0]);
                        string DevType = new string(arr);
                        // A custom FSoE master without safe user parameters is left out. Its name
                        // is listed in one combined warning, and links to it report a missing slot
                        // id.
                        if (connectionIoi.Count() == 0 && DevType == "Master")
                        {
                            tc2XmlIncompleteData.Add(safetyDevice.Name);
                            addConnection = false;
                        }
                    }
                    if (addConnection)
                    {
                        Connection connectionInformation = new Connection(connectionsInformation);
                        connectionsInformation.Add(connectionInformation);
                        // The connection is attached before it is filled, so a failed fill leaves
                        // a partial node in place.
                        this.InitializeConnectionInformation(messages, connectionInformation, safetyDevice);
                    }
                }
                if (tc2XmlIncompleteData.Count > 0)
                {
                    // One warning lists all skipped device names, one per line.
                    messages.AddMessage(ConversionMessageKind.Warning, ErrorLists.Tc2XmlExporter_InitializeConnectionsInformationWarning + "\n" + string.Join("\n", tc2XmlIncompleteData));
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "ConnectionsInformation"));
            }
        }

        /// <summary>
        /// Fills one connection: its id, numbers, one ERR Ack var, group id, address, watchdog,
        /// SIL, flags, optional info data, safe user parameters, mode and vendor. Depending on the
        /// device kind, it also sets ModuleIdent, Manual, ExternalDevice and the linked vars. Any
        /// exception ends this connection through the catch.
        /// </summary>
        private void InitializeConnectionInformation(ConversionMessages messages, Connection connectionInformation, SafetyAliasDevice safetyDevice)
        {
            try
            {
                connectionInformation.Name = safetyDevice.Name;
                // Connection ids continue the running mIndex after all groups and FBs.
                connectionInformation.Id = this.mIndex++;
                connectionInformation.SdsId = safetyDevice.SdsId;
                connectionInformation.ConNo = (uint)safetyDevice.ConnectionNo;

                Vars varsInformation = connectionInformation.Vars;
                Var varInformation = new Var(varsInformation);
                varsInformation.Add(varInformation);

                // Index 0 gives this var id 1.
                this.InitializeVarInformation(messages, varInformation, "ERR Ack", 0);

                if (messages.Failed)
                {
                    messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "var Information"));
                }

                // The connection's group is found through the folder node of its alias device,
                // which must exist. It is mapped to the group id that the group step recorded.
                SafetyFolderNode sfn = this.mExportInfos.SafetyProjectNode.AliasDeviceDirectory.AliasDevices.First(ad => ad.SdsId == safetyDevice.SdsId).GroupNode;

                // Item2 is the folder node ID recorded by the group step.
                Tuple<SafetyApplication, uint, int> val = this.mSafetyApplicationRefFolderNodeId.Find(x => x.Item2 == sfn.ID);
                connectionInformation.GroupId = val.Item3;

                connectionInformation.SAddress = (int)safetyDevice.SafeAddress;

                connectionInformation.SWatchdog = (ushort)safetyDevice.Watchdog;
                // SIL is always written as "2".
                connectionInformation.SSIL = XmlConvert.ToString(this.IoSafetyTypeToInt(IoSafetyType.SafetySil2));

                // ConId also selects the connection's info vars below.
                connectionInformation.ConId = (uint) safetyDevice.ConnectionId;

                connectionInformation.TreeItemId = 0;

                // ConNo is 1-based, so ConNo 1 reads data set 0. Byte 3 of that data set holds the
                // connection flags.
                BitArray bitArr = new BitArray(BitConverter.GetBytes((short)this.mTscEdit.GetConnectionDataSets.ElementAt((int)connectionInformation.ConNo - 1)[3]));

                int[] arr = new int[1];
                bitArr.CopyTo(arr, 0);

                connectionInformation.Flags = arr[0];

                // Connection info data is exported only when one of the low four flag bits is set.
                // It is matched by ConId parsed from CompareString.
                if ((connectionInformation.Flags & 0x00f) > 0)
                {
                    // Example: flags 0x30 have none of the low four bits set, so no info data is
                    // written. Flags 0x31 do.
                    foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.ConnectionInfo).Where(x => !x.Value.IsSubVar))
                    {
                        // Convert.ToUInt32 throws on text that is not an unsigned number, and the
                        // catch reports it.
                        if (Convert.ToUInt32(infoDataVar.Value.CompareString) == connectionInformation.ConId)
                        {
                            InfoDataVar infoDataVarInformation = connectionInformation.InfoDataVar;

                            this.InitializeInfoDataVarInformation(messages, infoDataVarInformation, infoDataVar);

                            int BitOffs = 0;
                            int subBitSizeSum = 0;
                            foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> subVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.ConnectionInfo).Where(x => x.Value.IsSubVar))
                            {
                                if (subVar.Key.PathName.Contains(infoDataVar.Key.Name) && Convert.ToUInt32(subVar.Value.CompareString) == connectionInformation.ConId)
                                {

                                    SubVar subVarInformation = new SubVar(infoDataVarInformation);
                                    this.InitializeSubVarInformation(messages, subVarInformation, subVar);

                                    subVarInformation.BitOffs  = subBitSizeSum + BitOffs;
                                    infoDataVarInformation.Add(subVarInformation);
                                    BitOffs += subVarInformation.BitSize;
                                }
                            }
                        }
                    }
                }

                // A SafeUserPara node is attached to every connection, even when it stays empty.
                SafeUserPara safeUserParaInformation = new SafeUserPara(connectionInformation);
                connectionInformation.SafeUserPara = safeUserParaInformation;
                this.InitializeSafeUserParaInformation(messages, safeUserParaInformation, safetyDevice);

                // convert to tc2.xml enum values
                char[] arr2 = safetyDevice.ConnectionMode.ToString().ToCharArray();
                arr2[0] = char.ToUpper(arr2[0]);
                connectionInformation.Mode = new string(arr2);
                connectionInformation.VendorId = (int)safetyDevice.Type.VendorId;
                if (safetyDevice is ProfiSafeAliasDevice)
                {
                    ProfiSafeAliasDevice pfad = safetyDevice as ProfiSafeAliasDevice;
                    // ModuleIdent is the device type's SubType.
                    connectionInformation.ModuleIdent = pfad.Type.SubType;
                    // Manual linking overrides the slave value: a slave gets 2, but it gets 1 when
                    // it is also linked manually.
                    if (pfad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                    {
                        // Example: a slave with automatic linking gets 2, and a slave linked
                        // manually gets 1. Other devices with automatic linking leave Manual
                        // unset.
                        connectionInformation.Manual = 2;
                    }
                    if (pfad.LinkingMode == LinkingModeEnum.Manual)
                    {
                        connectionInformation.Manual = 1;
                    }
                    // PROFIsafe and custom FSoE devices always get linked in and out vars. Legacy
                    // and ESI devices get them only when they are linked manually.
                    connectionInformation.ExternalDevice = true;
                    this.InitializeLinkedInOutInformation(messages, connectionInformation, safetyDevice);
                }
                else if (safetyDevice is LegacyKlFsoeAliasDevice)
                {
                    LegacyKlFsoeAliasDevice lkfad = safetyDevice as LegacyKlFsoeAliasDevice;
                    connectionInformation.ModuleIdent = lkfad.Type.SubType;
                    if (lkfad.LinkingMode == LinkingModeEnum.Manual)
                    {
                        connectionInformation.Manual = 1;
                        connectionInformation.ExternalDevice = true;
                        this.InitializeLinkedInOutInformation(messages, connectionInformation, safetyDevice);
                    }
                }
                else if (safetyDevice is EsiFsoeAliasDevice)
                {
                    EsiFsoeAliasDevice efad = safetyDevice as EsiFsoeAliasDevice;
                    connectionInformation.ModuleIdent = efad.Type.SubType;
                    if (efad.LinkingMode == LinkingModeEnum.Manual)
                    {
                        connectionInformation.Manual = 1;
                        connectionInformation.ExternalDevice = true;
                        this.InitializeLinkedInOutInformation(messages, connectionInformation, safetyDevice);
                    }
                }
                else if (safetyDevice is CustomFsoeAliasDevice)
                {
                    CustomFsoeAliasDevice cfpad = safetyDevice as CustomFsoeAliasDevice;
                    // A CustomFsoeAliasDevice takes its ModuleIdent from Tc2ConnectionType.
                    connectionInformation.ModuleIdent = cfpad.Tc2ConnectionType;
                    connectionInformation.ExternalDevice = true;
                    this.InitializeLinkedInOutInformation(messages, connectionInformation, safetyDevice);
                }
                else
                {
                    // Other device kinds get ModuleIdent 0 and no Manual, ExternalDevice or linked
                    // vars.
                    connectionInformation.ModuleIdent = 0;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "ConnectionsInformation"));
            }
        }

        /// <summary>
        /// Writes the device's safe user parameter bytes as hex binary text. Size counts bytes.
        /// </summary>
        private void InitializeSafeUserParaInformation(ConversionMessages messages, SafeUserPara safeUserParaInformation, SafetyAliasDevice safetyDevice)
        {
            try
            {
                FsoeAliasDevice fsoeSafetyDevice = safetyDevice as FsoeAliasDevice;

                byte[] safeUserPara = fsoeSafetyDevice.GetSafeUserParameterBytes();
                // Empty safe user parameters leave Data and Size unset.
                if (safeUserPara.Count() > 0)
                {
                    safeUserParaInformation.Data = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.ByteArrayHelper.ToHexBinaryString(safeUserPara);
                    safeUserParaInformation.Size = safeUserPara.Length;
                }
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "VarInformation"));
            }
        }

        /// <summary>
        /// Builds the linked in var first, then the linked out var. Each is attached even after its
        /// fill failed, with only a warning added.
        /// </summary>
        private void InitializeLinkedInOutInformation(ConversionMessages messages, Connection connectionInformation, SafetyAliasDevice safetyDevice)
        {
            try
            {
                LinkedInVar linkedInVarInformation = new LinkedInVar(connectionInformation);
                this.InitializeLinkedInVarInformation(messages, linkedInVarInformation, safetyDevice);
                if (messages.Failed)
                {
                    messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "LinkedInVar Information"));
                }
                connectionInformation.LinkedInVar = linkedInVarInformation;

                LinkedOutVar linkedOutVarInformation = new LinkedOutVar(connectionInformation);
                this.InitializeLinkedOutVarInformation(messages, linkedOutVarInformation, safetyDevice);
                if (messages.Failed)
                {
                    messages.AddMessage(ConversionMessageKind.Warning, string.Format(ErrorLists.GeneralString_No, "LinkedOutVar Information"));
                }
                connectionInformation.LinkedOutVar = linkedOutVarInformation;
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinkedInOutVarInformation"));
            }
        }

        private void InitializeLinkedInVarInformation(ConversionMessages messages, LinkedInVar linkedInVarInformation, SafetyAliasDevice safetyDevice)
        {
            try
            {
                DataType dataTypelinkedInVarInformation = new DataType(linkedInVarInformation);

                // Only the device's IOs with direction In go into this data type, in the device's
                // IO order.
                System.Collections.Generic.List<IAliasDeviceIO> aliasDeviceIoIList = safetyDevice.IOs.Where(ioi => ioi.Direction == IoDirection.In).ToList();
                // The data type size is the sum of the sizes of all IOs in this direction.
                dataTypelinkedInVarInformation.BitSize = aliasDeviceIoIList.Sum(x => x.BitSize);

                // The data type name starts as this default. It is replaced by the VarType of the
                // last matching info var whose XML has one.
                dataTypelinkedInVarInformation.Name.Text = "Default_In";

                // Linked input vars are taken from non-input info vars, and linked output vars
                // from input info vars.
                foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.External).Where(x => !x.Value.IsSubVar).Where(x => !x.Value.IsInput))
                {
                    if (infoDataVar.Value.TaskSysManPathList.Count > 0)
                    {
                        // The loop runs over all matching info vars, so the last one sets the text
                        // and type.
                        linkedInVarInformation.Text = infoDataVar.Value.TaskSysManPathList[0].Split('^').Last();
                    }
                    else
                    {
                        // When there is no path, the formatted message text itself becomes the
                        // linked var's text.
                        linkedInVarInformation.Text = string.Format(ErrorLists.GeneralString_No, "LinkedInVar Information");
                    }
                    XmlDocument xmlDocument = this.mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(infoDataVar.Key);
                    if (xmlDocument != null)
                    {
                        if (xmlDocument.SelectSingleNode("//VarType/text()") is XmlText xmlNodeVarType)
                            {
                                dataTypelinkedInVarInformation.Name.Text = xmlNodeVarType.Value;
                            }
                    }
                }

                // BitOffs is passed in as the start offset of each IO, and the loop then adds its
                // size. Example: sizes 8 and 16 give offsets 0 and 8.
                int BitOffs = 0;
                foreach (IAliasDeviceIO ioi in aliasDeviceIoIList)
                {
                    this.InitializeDataTypeInformation(messages, dataTypelinkedInVarInformation, ioi, ref BitOffs);
                    BitOffs += ioi.BitSize;
                }
                linkedInVarInformation.DataType = dataTypelinkedInVarInformation;
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinkedInVarInformation"));
            }
        }

        /// <summary>
        /// Mirror of InitializeLinkedInVarInformation for the device's Out IOs, with "Default_Out"
        /// as the default and input info vars as the source.
        /// </summary>
        private void InitializeLinkedOutVarInformation(ConversionMessages messages, LinkedOutVar linkedOutVarInformation, SafetyAliasDevice safetyDevice)
        {
            try
            {

                DataType dataTypelinkedOutVarInformation = new DataType(linkedOutVarInformation);

                System.Collections.Generic.List<IAliasDeviceIO> aliasDeviceIoIList = safetyDevice.IOs.Where(ioi => ioi.Direction == IoDirection.Out).ToList();
                dataTypelinkedOutVarInformation.BitSize = aliasDeviceIoIList.Sum(x => x.BitSize);

                dataTypelinkedOutVarInformation.Name.Text = "Default_Out";

                foreach (KeyValuePair<ITcSmTreeItem, InfoDataVarStringHelper> infoDataVar in this.mTc2XmlTCatSysManagerInfos.DataInfoToTreeItemTc2XmlInfo.Where(x => x.Value.RestoreLinksType == RestoreLinksTypeEnum.External).Where(x => !x.Value.IsSubVar).Where(x => x.Value.IsInput))
                {
                    if (infoDataVar.Value.TaskSysManPathList.Count > 0)
                    {
                        linkedOutVarInformation.Text = infoDataVar.Value.TaskSysManPathList[0].Split('^').Last();
                    }
                    else
                    {
                        linkedOutVarInformation.Text = string.Format(ErrorLists.GeneralString_No, "LinkedOutVar Information");
                    }
                    XmlDocument xmlDocument = this.mTc2XmlTCatSysManagerInfos.GetXmlDocumentByTreeItem(infoDataVar.Key);
                    if (xmlDocument != null)
                    {
                        if (xmlDocument.SelectSingleNode("//VarType/text()") is XmlText xmlNodeVarType)
                            {
                                dataTypelinkedOutVarInformation.Name.Text = xmlNodeVarType.Value;
                            }
                    }
                }

                int BitOffs = 0;
                foreach (IAliasDeviceIO ioi in aliasDeviceIoIList)
                {
                    this.InitializeDataTypeInformation(messages, dataTypelinkedOutVarInformation, ioi, ref BitOffs);
                    BitOffs += ioi.BitSize;
                }
                linkedOutVarInformation.DataType = dataTypelinkedOutVarInformation;

            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "LinkedOutVarInformation"));
            }
        }

        /// <summary>
        /// Adds one SubItem for an IO, with its name, type, size and the offset passed in. The
        /// offset is not changed here.
        /// </summary>
        private void InitializeDataTypeInformation(ConversionMessages messages, DataType dataTypeInformation, IAliasDeviceIO aliasDevice, ref int BitOffs)
        {
            try
            {
                SubItem subItem = new SubItem(dataTypeInformation);
                subItem.Name = aliasDevice.Name;
                subItem.Type = aliasDevice.DataType;
                subItem.BitSize = aliasDevice.BitSize;
                subItem.BitOffs = BitOffs;
                dataTypeInformation.Add(subItem);
            }
            catch (Exception exception)
            {
                messages.AddMessage(ConversionMessageKind.Error, exception);
                messages.AddMessage(ConversionMessageKind.Info, string.Format(ErrorLists.GeneralString_ErrorInitializeExportXmlNode, "DataTypeInformation"));
            }
        }

        /// <summary>
        /// Decides the Active value of an in port. Example: a deactivated port that can still be
        /// activated single channel returns false even when it is wired. A null port also returns
        /// false.
        /// </summary>
        public bool IsPortConnected(InPort port, Guid functionBlockTypeId)
        {
            if (port != null)
            {
                // An active port always counts as connected. A deactivated port counts only when
                // it cannot be activated at all and still has an assigned variable, a source or a
                // target.
                if (!port.InPortSettings.IsDeactivated)
                {
                    return true;
                }
                if (!port.InPortSettings.CanActivateSingleChannel
                        && !port.InPortSettings.CanActivateTwoChannel
                        && port.InPortSettings.IsDeactivated)
                {
                    if (string.IsNullOrEmpty(port.AssignedVariable))
                    {
                        if ((port.SourceFunctionBlockPorts != null)
                            && (port.SourceFunctionBlockPorts.Count > 0))
                        {
                            return true;
                        }
                        else if ((port.TargetFunctionBlockPorts != null)
                            && (port.TargetFunctionBlockPorts.Count > 0))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private int IoSafetyTypeToInt(IoSafetyType type)
        {
            // SIL1 and SIL2 both map to 2. Custom and unknown values map to 0.
            switch (type)
            {
                case IoSafetyType.SafetySil3:
                    return 3;
                case IoSafetyType.SafetySil1:
                case IoSafetyType.SafetySil2:
                    return 2;
                case IoSafetyType.SafetyCustom:
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// Maps the port's channel settings to a mode string. Two-channel is checked before
        /// single-channel, and break contact before make contact.
        /// </summary>
        private string GetMode(InPort inp)
        {
            if (inp.InPortSettings.IsActivatedTwoChannel)
            {
                if (inp.InPortSettings.IsBreakContact)
                {
                    return "Two channel break";
                }
                else if (inp.InPortSettings.IsMakeContact)
                {
                    return "Two channel make";
                }
            }
            else if (inp.InPortSettings.IsActivatedSingleChannel)
            {
                if (inp.InPortSettings.IsBreakContact)
                {
                    return "One channel break";
                }
                else if (inp.InPortSettings.IsMakeContact)
                {
                    return "One channel make";
                }
            }
            // Ports that are neither two-channel nor single-channel, or that have no contact kind,
            // are written as "One channel break".
            return "One channel break";
        }
        #endregion

        /// <summary>
        /// The equality that Distinct uses in the link step. A link is equal to itself, null
        /// differs from any link, and otherwise seven fields are compared.
        /// </summary>
        private class LinkComparer : System.Collections.Generic.IEqualityComparer<Link>
        {
            public bool Equals(Link x, Link y)
            {
                if ((object)x == (object)y)
                {
                    return true;
                }
                if (x == null || y == null)
                {
                    return false;
                }
                // Alias and Direction are not compared, so links that differ only in those count
                // as one.
                return (x.KindOfLink == y.KindOfLink
                        && x.OwnerId == y.OwnerId
                        && x.OwnerVarId == y.OwnerVarId
                        && x.ParentId == y.ParentId
                        && x.VarId == y.VarId
                        && x.Channel == y.Channel
                        && x.SlotId == y.SlotId);
            }

            public int GetHashCode(Link obj)
            {
                // A constant hash makes Distinct compare every pair with Equals. This is quadratic
                // in the number of links.
                return 0;
            }
        }

        /// <summary>
        /// The only supported targets are these subtypes of HSafetyPLC.
        /// </summary>
        private static Tuple<TargetSystemTypeEnum, string>[] SUPPORTED_TARGET_TYPES =
        {
            new Tuple<TargetSystemTypeEnum, string>(TargetSystemTypeEnum.HSafetyPLC, "EL6900"), // TC3
            new Tuple<TargetSystemTypeEnum, string>(TargetSystemTypeEnum.HSafetyPLC, "EL6930")  // TC3 Virtual
        };
    }
}
