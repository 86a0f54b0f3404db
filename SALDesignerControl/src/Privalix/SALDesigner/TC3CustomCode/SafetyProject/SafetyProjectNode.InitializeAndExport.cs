/*
 * Reads a safety project file into memory and checks its CRC, builds the project's handlers when
 * Visual Studio initializes it, and exports the project through registered exporters.
 * InitializeForOuter starts a documents listener, runs the base load, then creates the handlers in
 * order and checks the stored target system. For a project flagged as newly created it runs a
 * one-time setup and save. It then registers the project with the package and the cross-file
 * reference updater. Every Export overload narrows exporters, types or an identifier down to one
 * exporter and ends in Export(fileName, exporter, overwritePrompt).
 */
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using MessageBox = System.Windows.Forms.MessageBox;
using Microsoft.VisualStudio;
using Microsoft.Build.Execution;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public partial class SafetyProjectNode :
        ProjectNode,
        IVsProjectUpgrade,
        ISafetyProjectNode,
        ISafetyHierarchyNode,
        TCatSysManagerLib.ITcNestedProject,
        TCatSysManagerLib.ITcNestedProjectAO,
        IVsProjectTextImageProvider,
        IComparer<HierarchyNode>
    {
        /// <summary>
        /// Gets the project file as a memory stream, from the delegate when one is given and
        /// otherwise straight from disk. When a project node is passed, the file's CRC is checked
        /// and the result is stored in that node's flags. A non-null result is returned positioned
        /// at its start.
        /// </summary>
        private static MemoryStream GetProjectMemoryStreamCrcChecking(string filename,
            ProjectNode.GetProjectMemoryStream delegateLoadMsBuildFile, SafetyProjectNode projectNode)
        {
            MemoryStream ret = null;

            if (delegateLoadMsBuildFile != null)
            {
                ret = delegateLoadMsBuildFile(filename);
            }
            else
            {
                ret = GetProjectMemoryStreamFallback(filename);
            }

            if (ret != null)
            {
                // Rewound so the XML load below reads the whole file, whatever position the source
                // stream was left at.
                ret.Seek(0, SeekOrigin.Begin);

                if (projectNode != null)
                {
                    try
                    {
                        // Both flags are reset before the check, so a failure recorded on an
                        // earlier load does not carry over into this one.
                        projectNode.mIsProjectFileCrcVerificationFailed = false;
                        projectNode.mIsProjectFileCrcVerifiedInReloading = true;
                        XmlDocument projectXmlDoc = new XmlDocument();
                        // With no resolver, loading resolves no external DTDs or entities
                        // referenced by the file.
                        projectXmlDoc.XmlResolver = null;
                        projectXmlDoc.Load(ret);
                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(projectXmlDoc.NameTable);
                        nsmgr.AddNamespace("ns", "http://schemas.microsoft.com/developer/msbuild/2003");

                        // The CRC is checked only when the document contains a Project element in
                        // the MSBuild namespace. A file without one passes with the failure flag
                        // still false.
                        if ((projectXmlDoc.SelectSingleNode("//ns:Project", nsmgr) is XmlElement) &&
                            (!new ProjectFileCrcVerifier().Verify(projectXmlDoc)))
                        {
                            var siteParam = projectNode.Site;
                            string message = string.Format("The calculated CRC checksum of the project file for the project \"{0}\" does not match the saved CRC checksum. Please verify the project file.", Path.GetFileNameWithoutExtension(filename));
                            if (siteParam != null)
                            {
                                // Done this to get a nicer MessageBox.
                                // No hierarchy node can be used here out of the safety
                                //   project node since the project is in a corrupted but
                                //   UI relevant state.
                                MessageBoxHelper.ShowMessageBox(siteParam, message, string.Empty,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, DialogResult.OK);
                            }

                            // Set whether or not a site was available for the message.
                            projectNode.mIsProjectFileCrcVerificationFailed = true;
                        }
                    }
                    catch
                    {
                        // Any exception while parsing or verifying, such as content that is not
                        // XML, counts as a failed verification, but no message is shown for it.
                        projectNode.mIsProjectFileCrcVerificationFailed = true;
                    }

                    // Loading consumed the stream, so it is rewound again and the caller gets the
                    // content from the beginning.
                    ret.Seek(0, SeekOrigin.Begin);
                    // Redrawn after the flags are final, on success and on failure alike.
                    projectNode.ReDraw(UIHierarchyElement.Icon);
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies the whole file into memory and closes the file before returning. A missing file
        /// makes the FileStream constructor throw to the caller.
        /// </summary>
        private static MemoryStream GetProjectMemoryStreamFallback(string filename)
        {
            var ret = new MemoryStream();
            using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                fileStream.CopyTo(ret);
            }

            ret.Seek(0, SeekOrigin.Begin);
            return ret;
        }

        /// <summary>
        /// Everything after the base call runs in a try block. With a site outside automation, a
        /// failure shows an error box and returns E_FAIL; otherwise the exception is thrown again.
        /// </summary>
        public override int InitializeForOuter(string filename, string location, string name, uint flags, ref Guid iid, out IntPtr projectPointer, out int canceled)
        {
            // The listener is created and initialized before the base initialization, so it
            // already exists while the base load runs.
            this.mSafetyProjectListener = new SafetyProjectDocumentsListener(this);
            this.mSafetyProjectListener.Init();

            int hr = base.InitializeForOuter(filename, location, name, flags, ref iid, out projectPointer, out canceled);

            try
            {
                var pkg = this.Package as SafetyApplicationLanguagePackage;

                this.UserFbLibraryHandler = new UserFbLibraryHandler(this);
                this.UserFbHandler = new UserFbHandler(this, true);
                this.DocumentationHandler = new DocumentationHandler(this);

                this.ApplicationLanguageHandler = new ApplicationLanguageHandler(this);
                // A SafetyDsl whose model element ids are not unique makes the project unloadable.
                // The message ends with the error code in hex, in the form "text (0x…)".
                if (this.ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl &&
                    ((SafetyDsl)this.ApplicationLanguageHandler.ApplicationLanguage).IsIdUniquenessViolated)
                {
                    string exceptionMessage =
                        string.Format("{0} (0x{1:X})", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_SafetyProjectInvalidAndUnloadable, (uint)Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.ErrorCodes.GroupModelElementIdsNotUnique);
                    throw new Exception(exceptionMessage);
                }

                mGlobalVariablesDirectory = new GlobalVariablesDirectory(this);
                mAliasDeviceDirectory = new AliasDeviceDirectory(this);
                // The target system configuration is always read from TargetSystemConfig.xml next
                // to the project file, not from the location argument.
                this.TargetSystemHandler = new TargetSystemHandler(Path.Combine(Path.GetDirectoryName(filename), "TargetSystemConfig.xml"), this);
                // Lets the alias device connection numbers be recalculated whenever a saved
                // configuration changes the target type or subtype.
                this.TargetSystemHandler.Saved += TargetSystemHandler_Saved;

                // Only HSafetyPLC targets are checked here. First, the subtype must appear in the
                // package's template settings. If it does, an EL6910 configuration that supports
                // group input module faults must have a TwinSAFE logic module. Either failure
                // aborts initialization with its message.
                if (this.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC)
                {
                    bool isTargetSystemAllowedInSr =
                        pkg.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes
                            .Any(i => i == this.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemSubType);
                    string errMsg = null;
                    if (!isTargetSystemAllowedInSr)
                    {
                        errMsg = string.Format(
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystem_SubTypeNotConfiguredCorrectly,
                            pkg.TargetSystemTemplateSettings.TargetSystemSettingsFile,
                            this.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemSubType);
                    }
                    else
                    {
                        TargetSystemConfigEL6910 tscEl6910 =
                            this.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigEL6910;
                        if (tscEl6910 != null && tscEl6910.IsSupportedGroupInputModuleFault && tscEl6910.ModuleTwinSAFELogic == null)
                        {
                            errMsg = String.Format(
                                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_SubTypeIsNotSupported,
                                tscEl6910.TargetSystemSubType);
                        }
                    }

                    if (!String.IsNullOrEmpty(errMsg))
                    {
                        throw new Exception(errMsg);
                    }
                }

                // These fields refer to the config handlers the TargetSystemHandler created, so
                // both sides share the same instances.
                this.MultiSettingHandler = new MultiSettingHandler(this);
                this.mGroupConfigHandler = this.TargetSystemHandler.GroupConfigHandler;
                this.mProjectLUTSConfigHandler = this.TargetSystemHandler.ProjectLUTSConfigHandler;
                this.mProjectDTSConfigHandler = this.TargetSystemHandler.ProjectDTSConfigHandler;

                // The in-memory upgrade runs only after the language, target system and
                // directories exist.
                this.ApplicationLanguageHandler.ApplicationLanguage.PerformInMemoryUpgrade();

                int nrSuccessfulUpdates;
                int nrTotalUpdates;
                // The update counts are not used further here.
                this.mAliasDeviceDirectory.UpdateITcSmTreeItems(out nrSuccessfulUpdates, out nrTotalUpdates);

                //Will ensure that a new TargetSystemConfig (Id=0) has a correct CRC.
                this.TargetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();

                // Group and alias device folders are sorted once during load. Later alias device
                // changes re-sort through the event subscribed at the end.
                SortGroupFolders(true);

                this.SortAliasDeviceFolders(null, true);

                // Project configuring without wizard
                string isNewCreated = GetProjectProperty("IsNewCreated", false);
                bool isNewCreatFlag = default(bool);

                // A missing or unparsable IsNewCreated property counts as not new. The flag is
                // cleared and saved first, so the one-time setup below does not repeat on the next
                // load; the saved project already lists the data type and lookup table files that
                // an upgrade would add (none for an HSafetyPLC target).
                if (StringParsing.TryParseBool(isNewCreated, out isNewCreatFlag) && isNewCreatFlag)
                {
                    SetProjectProperty("IsNewCreated", XmlConvert.ToString(false));
                    this.EnsureProjectDTSConfigurationExists();
                    this.EnsureProjectLUTSConfigurationExists();
                    this.Save(this.Url, 1, 0);
                    // Breadth-first walk over every hierarchy node, starting at the project node.
                    // Each node that implements IVsFileUpgrade is asked whether it needs an
                    // upgrade and is upgraded if so, with no backup and no logger. Children are
                    // queued even for nodes that cannot be upgraded, and the result of UpgradeFile
                    // is ignored.
                    var allNodesQueue = new Queue<HierarchyNode>();
                    allNodesQueue.Enqueue(this);
                    while(allNodesQueue.Count > 0)
                    {
                        var currnetHierarchyNode = allNodesQueue.Dequeue();
                        if (currnetHierarchyNode != null)
                        {
                            var upgradeVs = currnetHierarchyNode as IVsFileUpgrade;
                            if (upgradeVs != null)
                            {
                                // The project caption is passed as the upgrade's first path
                                // argument for every file.
                                string mBOrgPath = this.Caption;

                                string mkDocument = currnetHierarchyNode.GetMkDocument();
                                int noBackup = 1;
                                IVsUpgradeLogger pLogger = null;
                                int upgradeRequired = 0;
                                if (ErrorHandler.Succeeded(upgradeVs.UpgradeFile_CheckOnly(mBOrgPath, mkDocument, noBackup, pLogger, out upgradeRequired)) && upgradeRequired != 0)
                                {
                                    upgradeVs.UpgradeFile(mBOrgPath, mkDocument, noBackup, pLogger, out upgradeRequired);
                                }
                            }

                            for (var childNode = currnetHierarchyNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                            {
                                allNodesQueue.Enqueue(childNode);
                            }
                        }
                    }

                    // Set device information if needed and save the project
                    if (pkg.TwinSafeOptionsInfoData.DeviceInfoProjectCrc ||
                        pkg.TwinSafeOptionsInfoData.DeviceInfoSerialNumber ||
                        pkg.TwinSafeOptionsInfoData.DeviceInfoId)
                    {
                        // Device info is written into the editable clone first. Saving then writes
                        // the clone and refreshes the stored object that the rest of the code
                        // reads.
                        this.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit.SetDeviceInfo();
                        this.TargetSystemHandler.SaveTscEditAndRefreshTscStoredObject();
                    }

                    // Set group information if needed
                    if (pkg.TwinSafeOptionsInfoData.GroupInfoDiag ||
                        pkg.TwinSafeOptionsInfoData.GroupInfoState)
                    {
                        var applications = this.ApplicationLanguageHandler.ApplicationLanguage.GetAllApplicationNames();
                        // Group info is set only when there is exactly one application. With zero
                        // or several applications the step is skipped, because none is chosen.
                        if (applications.Count == 1)
                        {
                            this.ApplicationLanguageHandler.ApplicationLanguage.SetGroupInfo(applications.First());
                        }
                    }
                }

                this.mClearErrorList = new ClearErrorList(this);

                // The project is added to the package only after every check above has passed. An
                // exception before this point leaves it unregistered.
                pkg.AddProject(this);

                // The updater gets three participants: alias devices, global variables and the
                // application language.
                this.mCrossFileRereferenceUpdator = new CrossFileReferenceUpdator(this);
                this.mCrossFileRereferenceUpdator.Register(this.AliasDeviceDirectory);
                this.mCrossFileRereferenceUpdator.Register(this.GlobalVariablesDirectory);
                this.mCrossFileRereferenceUpdator.Register(this.ApplicationLanguageHandler);

                // Subscribed last, so the alias device sorting done during load does not trigger
                // it.
                this.AliasDeviceDirectory.AliasDeviceDirectoryChanged += this.AliasDeviceDirectory_AliasDeviceDirectoryChanged_TriggerAliasDeviceSorting;
            }
            catch (Exception ex)
            {
                // The base call's result is replaced, so any failure in the handler setup reports
                // E_FAIL.
                hr = VSConstants.E_FAIL;
                // Outside automation and with a site, the error is shown instead of thrown. For
                // example, the message is the header naming the project file, a blank line, then
                // the exception text, and the trailing newline is trimmed. With no site, or in
                // automation, the exception propagates to the caller.
                if (Site != null && !Utilities.IsInAutomationFunction(Site))
                {
                    var strb = new StringBuilder();
                    strb.AppendFormat(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.SafetyProjectNode_Initialize_ErrorMessageHeader, Path.GetFileNameWithoutExtension(filename));
                    if (!String.IsNullOrWhiteSpace(ex.Message))
                    {
                        strb.AppendLine();
                        strb.AppendLine();
                        strb.AppendLine(ex.Message);
                    }

                    string title = null;
                    string message = strb.ToString().TrimEnd();
                    var icon = OLEMSGICON.OLEMSGICON_CRITICAL;
                    var buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                    var defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    Microsoft.VisualStudio.Shell.VsShellUtilities.ShowMessageBox(Site, message, title, icon, buttons, defaultButton);
                }
                else
                {
                    throw ex;
                }
            }
            return hr;
        }

        /// <summary>
        /// Null until InitializeForOuter has reached the updater's creation; it stays null if
        /// initialization failed earlier.
        /// </summary>
        public ICrossFileReferenceUpdator CrossFileReferenceUpdator 
        {
            get { return this.mCrossFileRereferenceUpdator; }
        }

        #region Target System Handling

        /// <summary>
        /// Recalculates connection numbers only when the target type or subtype actually differs
        /// between the old and new configuration. A null on either side skips the recalculation.
        /// </summary>
        private void TargetSystemHandler_Saved(object sender, TargetSystemConfigSavedEventArgs e)
        {
            if (e.OldValue != null && e.NewValue != null && 
                (e.OldValue.TargetSystemType != e.NewValue.TargetSystemType ||
                e.OldValue.TargetSystemSubType != e.NewValue.TargetSystemSubType))
            {
                if (this.AliasDeviceDirectory != null)
                {
                    this.AliasDeviceDirectory.RecalcConnectionNos();
                }
            }
        }
        #endregion

        /// <summary>
        /// Lazily yields the automation identifiers in the order of mExporters. These are the
        /// strings that the identifier-based Export overload accepts.
        /// </summary>
        internal IEnumerable<string> GetSupportedExportFormats()
        {
            foreach (var exporter in this.mExporters)
            {
                yield return exporter.IdentifierForAutomationInterface;
            }
        }

        internal bool Export()
        {
            // Offers every registered exporter in one save dialog.
            return this.Export(this.mExporters);
        }
        
        internal bool Export(Type exporterType)
        {
            return this.Export(new List<Type> { exporterType });
        }
        
        /// <summary>
        /// Each type is matched against the exact runtime type of a registered exporter, so a
        /// subclass does not match. The first unknown type shows an error and returns false before
        /// any dialog opens.
        /// </summary>
        internal bool Export(List<Type> exporterTypes)
        {
            var siteParam = this.Site;

            string title = null;
            string message = null;
            var icon = OLEMSGICON.OLEMSGICON_CRITICAL;
            var buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
            var defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
            var usedExporters = new List<ISafetyProjectExporter>();
            foreach (var exporterType in exporterTypes)
            {
                var exporter = this.mExporters.FirstOrDefault(x => x.GetType() == exporterType);
                if (exporter == null)
                {
                    message = string.Format("Unknown exporter type '{0}'.", exporterType.Name);
                    MessageBoxHelper.ShowMessageBox(siteParam, message, title, icon, buttons, defaultButton);
                    return false;
                }

                usedExporters.Add(exporter);
            }

            return this.Export(usedExporters);
        }

        /// <summary>
        /// Builds one save-dialog filter from all exporters and remembers which 1-based filter
        /// indices belong to each exporter. For example, exporter A with "X|*.x" has 2 parts, which
        /// gives 1 entry covering [1,2). Exporter B with "Y|*.y|Z|*.z" then covers [2,4), so
        /// picking index 3 chooses B. It throws in automation context because a dialog is needed.
        /// </summary>
        internal bool Export( IList<ISafetyProjectExporter> exporterList )
        {
            if (Utilities.IsInAutomationFunction(Site))
            {
                throw new InvalidOperationException("This method cannot be called in Automation context.");
            }

            var fileFilters = new StringBuilder();
            var filterSections = new List<Tuple<int, int, ISafetyProjectExporter>>();
            int start = 1;
            foreach (var exporter in exporterList)
            {
                // Each filter gets a trailing separator, and the last one is trimmed after the
                // loop.
                fileFilters.AppendFormat("{0}|", exporter.SaveFileDialogFilter);
                int currentFilenumber = exporter.SaveFileDialogFilter.Split('|').Length/2;
                int end = start + currentFilenumber;

                filterSections.Add(Tuple.Create(start, end, exporter));

                start = end;
            }

            var fileFilter = fileFilters.ToString().TrimEnd('|');

            var dlg = new Microsoft.Win32.SaveFileDialog();

            dlg.Title = "Export project";
            dlg.Filter = fileFilter;
            dlg.FilterIndex = 1;
            dlg.InitialDirectory = this.LastSaveOpenDirectory ?? string.Empty;
            dlg.FileName = Path.GetFileName(this.ProjectFolder);
            dlg.OverwritePrompt = true;

            // ShowDialog returns a nullable bool, so both cancel (false) and null end the export
            // with false.
            if (dlg.ShowDialog() != true)
            {
                return false;
            }

            // The half-open range check maps the chosen filter index back to the exporter that
            // contributed that filter.
            var usedExporter = filterSections.FirstOrDefault(f => f.Item1 <= dlg.FilterIndex && dlg.FilterIndex < f.Item2).Item3;
            // The dialog's OverwritePrompt value, which is true here, is passed as
            // overwritePrompt.
            bool ret = usedExporter != null &&
                       this.Export(dlg.FileName, usedExporter, dlg.OverwritePrompt);
            if (ret)
            {
                // The directory is remembered only after a successful export, so the next dialog
                // opens there.
                LastSaveOpenDirectory = Path.GetDirectoryName(dlg.FileName);
            }
            return ret;
        }

        /// <summary>
        /// Exports without a dialog to the given file, using the exporter whose automation
        /// identifier matches.
        /// </summary>
        internal bool Export(string fileName, string exporterIdentifier)
        {
            return this.Export(this.mExporters, fileName, exporterIdentifier);
        }

        internal bool Export(IList<ISafetyProjectExporter> exporterList, string fileName, string exporterIdentifier)
        {
            var siteParam = this.Site;
            string title = null;
            string message = null;
            var icon = OLEMSGICON.OLEMSGICON_CRITICAL;
            var buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
            var defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;


            // The identifier is compared ordinally, so case must match exactly, and the first
            // matching exporter wins.
            var exporter =
                exporterList.FirstOrDefault(
                    e => string.Compare(e.IdentifierForAutomationInterface, exporterIdentifier, StringComparison.Ordinal) == 0);

            if (exporter == null)
            {
                message = string.Format("Unknown exporter identifier '{0}'.", exporterIdentifier);
                MessageBoxHelper.ShowMessageBox(siteParam, message, title, icon, buttons, defaultButton);
                return false;
            }

            // No dialog has asked about overwriting, so overwritePrompt is false.
            return this.Export(fileName, exporter, false);
        }

        /// <summary>
        /// Runs one exporter on the project into fileName and shows the messages it collected. The
        /// save dialog has asked about overwriting already where overwritePrompt is set; a direct
        /// call overwrites the file. True when the export did not fail.
        /// </summary>
        internal bool Export(string fileName, ISafetyProjectExporter exporter, bool overwritePrompt)
        {
            ConversionMessages messages = exporter.Export(this, fileName);
            // Each message becomes one "Kind: Message" line. With no messages the text is empty
            // and no box is shown.
            string text = string.Join(Environment.NewLine, messages.Select(m => string.Format("{0}: {1}", m.Kind, m.Message)));
            if (text.Length > 0)
            {
                // Messages from an export that did not fail are shown with an information icon; a
                // failed export uses the critical icon.
                var icon = messages.Failed ? OLEMSGICON.OLEMSGICON_CRITICAL : OLEMSGICON.OLEMSGICON_INFO;
                MessageBoxHelper.ShowMessageBox(this.Site, text, null, icon, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
            // The result depends only on the Failed flag, not on whether any messages were shown.
            return !messages.Failed;
        }
    }
}
