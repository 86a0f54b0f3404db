/*
 * Makes the safety project node the place where items enter and leave the project and where the
 * TwinCAT tree finds its nested nodes. New items pass through a wizard or the add-item dialog, and
 * the default names come from a loop that tries numbered names. The target-system configuration
 * decides whether the DTS and LUTS config files are created and whether their group header files
 * are published. The node also runs the version check and upgrade, hides commands through its
 * blacklists, and keeps one lazily created system-manager adapter. Nested tree items are found by
 * walking child captions along a '^'-separated path.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
    using global::TwinCAT.XAE.Automation;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
    using Privalix.TwinCAT.XAE.Vsx;
    using Microsoft.Build.Evaluation;
    using Microsoft.Build.Execution;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using EnvDTE80;
    using EnvDTE;
    using TCatSysManagerLib;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    public partial class SafetyProjectNode : ProjectNode, IVsProjectUpgrade, ISafetyProjectNode, ISafetyHierarchyNode, ITcNestedProject, ITcNestedProjectAO, IVsProjectTextImageProvider, IComparer<HierarchyNode>
    {
        /// <summary>
        /// Launches an add-item wizard through IVsExtensibility3.RunWizardFileEx and maps its
        /// outcome to VSADDRESULT. Path length and C-compliance of the name are checked first. On
        /// success the application language adapts the new template and records its group info.
        /// </summary>
        public override VSADDRESULT RunWizard(HierarchyNode parentNode, string itemName, string wizardToRun, IntPtr dlgOwner)
        {
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");

            if (String.IsNullOrEmpty(itemName))
                throw new ArgumentNullException("itemName");

            string fullPath = base.ProjectFolder + itemName;
            // The extra one leaves room for a terminating character. An item whose combined path
            // would reach MAX_PATH is rejected before any wizard runs.
            if (fullPath.Length + 1 > NativeMethods.MAX_PATH)
            {
                string message = string.Format(CultureInfo.CurrentCulture, SR.GetString(SR.PathTooLong, CultureInfo.CurrentUICulture), new object[] { itemName });
                // Interactive callers get a critical message box and a Failure result. Automation
                // callers get an exception so the calling script sees the error.
                if (!Utilities.IsInAutomationFunction(Site))
                {
                    string title = null;
                    OLEMSGICON icon = OLEMSGICON.OLEMSGICON_CRITICAL;
                    OLEMSGBUTTON buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                    OLEMSGDEFBUTTON defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    VsShellUtilities.ShowMessageBox(Site, message, title, icon, buttons, defaultButton);
                    return VSADDRESULT.ADDRESULT_Failure;
                }
                else
                {
                    throw new InvalidOperationException(message);
                }
            }

            // The item name must pass StringValidation.IsCCompliant. Outside automation, a failing
            // name is reported in a message box and the add ends with Failure.
            if (!StringValidation.IsCCompliant(itemName))
            {
                string message = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NotCCompliantFormatted_Message, itemName);
                if (!Utilities.IsInAutomationFunction(Site))
                {
                    string title = null;
                    OLEMSGICON icon = OLEMSGICON.OLEMSGICON_CRITICAL;
                    OLEMSGBUTTON buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                    OLEMSGDEFBUTTON defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    VsShellUtilities.ShowMessageBox(Site, message, title, icon, buttons, defaultButton);
                    return VSADDRESULT.ADDRESULT_Failure;
                }
            }

            // We should pass the item name with the extension to the wizard.
            object[] applicationObject = new object[7];
            // Slot 0 of the seven context parameters holds a fixed GUID string that is passed to
            // the wizard unchanged.
            applicationObject[0] = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";
            applicationObject[1] = Caption;

            // The parent's automation object is a DTE Project for the project root and a
            // ProjectItem for a folder. In both cases its ProjectItems collection is what the
            // wizard adds to.
            object automationObject = parentNode.GetAutomationObject();
            if (automationObject is EnvDTE.Project)
            {
                EnvDTE.Project project = (EnvDTE.Project)automationObject;
                applicationObject[2] = project.ProjectItems;
            }
            else // Solution folder or folder.
            {
                EnvDTE.ProjectItem item = (EnvDTE.ProjectItem)automationObject;
                applicationObject[2] = item.ProjectItems;
            }

            applicationObject[3] = base.ProjectFolder;

            applicationObject[4] = itemName;

            var solutionService = (IVsShell)GetService(typeof(IVsShell));
            object solutionDirectoryAsObject;
            // The shell property read here is used as the solution directory. A trailing backslash
            // is added when missing, so "C:\Sln" becomes "C:\Sln\".
            ErrorHandler.ThrowOnFailure(solutionService.GetProperty(-9007, out solutionDirectoryAsObject));
            var solutionDirectory = (string)solutionDirectoryAsObject;
            if (!solutionDirectory.EndsWith("\\", StringComparison.Ordinal))
            {
                solutionDirectory += "\\";
            }
            applicationObject[5] = solutionDirectory;
            applicationObject[6] = true;

            // Without the extensibility service no wizard can run, so the add ends with Failure
            // instead of throwing.
            var globalSafetyProject = GetService(typeof(EnvDTE.IVsExtensibility)) as IVsExtensibility3;
            if (globalSafetyProject == null)
            {
                return VSADDRESULT.ADDRESULT_Failure;
            }

            // The trust service is optional. When it is present, OnWizardInitiated here is paired
            // with OnWizardCompleted in the finally block, so the completion call is made even if
            // the wizard call throws.
            IVsDetermineWizardTrust determineWizardTrustService = GetService(typeof(SVsDetermineWizardTrust)) as IVsDetermineWizardTrust;
            if (determineWizardTrustService != null)
            {
                Guid wizardContextGuid = Guid.Empty;
                ErrorHandler.ThrowOnFailure(determineWizardTrustService.OnWizardInitiated(wizardToRun, ref wizardContextGuid));
            }

            object[] safetyProjectObject = new object[2];
            // The custom parameters give the wizard the stored target-system type and the
            // application language name, both as strings.
            safetyProjectObject[0] = TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType.ToString();
            safetyProjectObject[1] = ApplicationLanguageHandler.ApplicationLanguage.Name.ToString();

            int safetyProjectResult;
            try
            {
                Array contextParams = applicationObject;
                Array customParams = safetyProjectObject;
                var result = globalSafetyProject.RunWizardFileEx(wizardToRun, dlgOwner, ref contextParams, ref customParams, out safetyProjectResult);
                // OLE_E_PROMPTSAVECANCELLED is not treated as an error. Every other failing
                // HRESULT is thrown.
                if (!ErrorHandler.Succeeded(result) && result != VSConstants.OLE_E_PROMPTSAVECANCELLED)
                {
                    ErrorHandler.ThrowOnFailure(result);
                }
            }
            finally
            {
                if (determineWizardTrustService != null)
                {
                    ErrorHandler.ThrowOnFailure(determineWizardTrustService.OnWizardCompleted());
                }
            }

            EnvDTE.wizardResult safetyProjectWizardResult = (EnvDTE.wizardResult)safetyProjectResult;

            // Template adaptation and group registration happen only after a successful wizard run
            // and use the plain item name passed in.
            if (safetyProjectWizardResult == EnvDTE.wizardResult.wizardResultSuccess)
            {
                ApplicationLanguageHandler.ApplicationLanguage.AdaptTemplate(itemName);
                ApplicationLanguageHandler.ApplicationLanguage.SetGroupInfo(itemName);
            }
            if (safetyProjectWizardResult == EnvDTE.wizardResult.wizardResultSuccess)
                return VSADDRESULT.ADDRESULT_Success;

            // Every wizard result other than success or failure, such as cancel, is reported to
            // the caller as Cancel.
            if (safetyProjectWizardResult != EnvDTE.wizardResult.wizardResultFailure)
                return VSADDRESULT.ADDRESULT_Cancel;

            return VSADDRESULT.ADDRESULT_Failure;
        }

        /// <summary>
        /// The three factory overrides make the base project code build safety-specific node types
        /// for dependent files, files and folders.
        /// </summary>
        public override DependentFileNode CreateDependentFileNode(ProjectElement item)
        {
            return new SafetyDependentFileNode(this, item);
        }

        public override FileNode CreateFileNode(ProjectElement item)
        {
            return new SafetyFileNode(this, item);
        }

        protected override FolderNode CreateFolderNode(string path, ProjectElement element)
        {
            return new SafetyFolderNode(this, path, element);
        }

        /// <summary>
        /// The reference container exists only for SafetyC projects. The ProgrammingLanguage
        /// property has its spaces removed before parsing, so "Safety C" parses as SafetyC. Any
        /// other value, or one that does not parse, returns null.
        /// </summary>
        protected override ReferenceContainerNode CreateReferenceContainerNode()
        {
            ReferenceContainerNode referencesNode = null;
            ApplicationLanguageEnum programmingLanguage;
            var success = Enum.TryParse<ApplicationLanguageEnum>(this.GetProjectProperty("ProgrammingLanguage", false).Replace(" ", string.Empty), out programmingLanguage);
            if (success == true && programmingLanguage == ApplicationLanguageEnum.SafetyC)
                referencesNode = new SafetyReferenceContainerNode(this);
            return referencesNode;
        }

        /// <summary>
        /// For each Folder item in the MSBuild project, the matching directory is created on disk
        /// if it is missing, and then its hierarchy nodes are built. Folders listed in the project
        /// file therefore always exist after loading.
        /// </summary>
        protected override void ProcessFolders()
        {
            foreach (var item in BuildProject.GetItems(ProjectFileConstants.Folder))
            {
                string folderPath = item.EvaluatedInclude;
                string absolutePath = Path.Combine(this.ProjectMgr.BaseURI.Directory, folderPath);
                if (!Directory.Exists(absolutePath))
                {
                    Directory.CreateDirectory(absolutePath);
                }
                CreateFolderNodes(folderPath);
            }
        }

        /// <summary>
        /// Opens the Add Project Item dialog rooted in the project file's directory with the
        /// group-template GUID. The dialog's own result is ignored and S_OK is always returned.
        /// </summary>
        protected override int AddItemToHierarchy(HierarchyAddType addType)
        {
            string strBrowseLocations = string.Empty;
            int result;
            uint flags;
            IVsProject3 projectHierarchy = this.ProjectMgr;
            string addItemDialogInitialDirectory = Path.GetDirectoryName(this.ProjectMgr.BaseURI.Uri.LocalPath);
            Guid templateGroup = VirtualProjectGuids.guidGroupTemplates;
            IVsAddProjectItemDlg dialogBox = this.GetService(typeof(IVsAddProjectItemDlg)) as IVsAddProjectItemDlg;
            // For new items the custom image-handler flag is added to the dialog flags.
            // Existing-item adds use a separate flag set without it.
            const uint ImageHandlerCustomFlag = 0x02000000;
            if (addType == HierarchyAddType.AddNewItem)
            {
                flags = 0x00020108;
                flags |= ImageHandlerCustomFlag;
            }
            else
            {
                flags = 0x00000281;
            }

            ErrorHandler.ThrowOnFailure(dialogBox.AddProjectItemDlg(this.ID, ref templateGroup, projectHierarchy, flags, null, null, ref addItemDialogInitialDirectory, ref strBrowseLocations, out result));
            // The icon is redrawn and the group folders are re-sorted after the dialog closes, so
            // items added through it appear in the expected order.
            this.ReDraw(UIHierarchyElement.Icon);

            this.SortGroupFolders(false);

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Builds root + counter + extension and retries with the next counter while a clash is
        /// found. For example, root "Main" and extension ".sal" try "Main1.sal", then "Main2.sal",
        /// and so on. An empty root becomes "NewFolder", and then only existing directories count
        /// as clashes.
        /// </summary>
        public override int GenerateUniqueItemName(uint itemIdLoc, string ext, string suggestedRoot, out string itemName)
        {
            string basename = string.Empty;
            string itemToAdd = string.Empty;
            itemName = string.Empty;
            int k = 1;
            bool found = false;
            bool proposeFolderName = false;
            // The search folder is resolved from the item id and is not checked for null before
            // its children are read.
            HierarchyNode searchFolder = this.NodeFromItemId(itemIdLoc);
            if (!String.IsNullOrEmpty(ext))
                itemToAdd = ext.Trim();

            if (!String.IsNullOrEmpty(suggestedRoot))
                suggestedRoot = suggestedRoot.Trim();

            if (String.IsNullOrEmpty(suggestedRoot))
            {
                suggestedRoot = "NewFolder";
                proposeFolderName = true;
            }

            do
            {
                basename = suggestedRoot;
                if (k > 0)
                    basename += k.ToString(CultureInfo.CurrentCulture);
                if (itemToAdd.Length > 0)
                    basename += itemToAdd;
                k++;
                found = true;
                // Each candidate is compared with every child's edit label. The file-system checks
                // for that candidate run inside this same loop, once per child.
                for (HierarchyNode n = searchFolder.FirstChild; n != null; n = n.NextSibling)
                {
                    if (basename == n.GetEditLabel())
                    {
                        found = false;
                        break;
                    }

                    // id does not exits we will check if a file with the same name eixsts in the file system
                    string baseElementPath = searchFolder.Url;
                    // The project node's Url is its project file, so its directory is used as the
                    // base path instead.
                    if (searchFolder is ProjectNode) //project root has project file as its url
                        baseElementPath = Path.GetDirectoryName(searchFolder.Url);

                    string absoluteElementPath = Path.Combine(baseElementPath, basename);

                    // When proposing a folder name, only an existing directory causes a clash.
                    // Continue skips the file check that follows.
                    if (proposeFolderName)
                    {
                        if (System.IO.Directory.Exists(absoluteElementPath))
                        {
                            found = false;
                            break;
                        }
                        else
                            continue;
                    }
                    if (System.IO.File.Exists(absoluteElementPath) || System.IO.Directory.Exists(absoluteElementPath))
                    {
                        found = false;
                        break;
                    }
                }

            } while (found == false);

            itemName = basename;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Ensures a project DTS config exists for target systems other than HSafetyPLC. If none is
        /// saved, a dump file is written into the project's base directory, added to the hierarchy
        /// and reloaded. Returns E_FAIL if it is still missing or any step throws.
        /// </summary>
        internal int EnsureProjectDTSConfigurationExists()
        {
            var errorCode = 0;

            var ts = TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
            // HSafetyPLC targets return 0 straight away, with no config creation and no header
            // publishing.
            if (ts != null)
                return errorCode;

            if (ProjectDTSConfigHandler.ProjectDTSConfigSaved == null)
            {
                Trace.WriteLine("Creating project DTS config");
                try
                {
                    var projectDTSConfig = new ProjectDTSConfig();
                    string dtcPath;

                    projectDTSConfig.WriteProjectDTSConfigDumpToFile(this.GetBaseDirectoryForAddingFiles(this), out dtcPath, null);

                    this.AddNewFileNodeToHierarchy(this, dtcPath);
                    // The handler is re-initialized after the file node is added, so that
                    // ProjectDTSConfigSaved reflects the new file. A null value here means
                    // creation failed.
                    ProjectDTSConfigHandler.Initialize();
                    if (ProjectDTSConfigHandler.ProjectDTSConfigSaved == null)
                        errorCode = VSConstants.E_FAIL;
                }
                catch
                {
                    errorCode = VSConstants.E_FAIL;
                }
            }

            // For TSafetyPLC targets, group header files are published with the offline project
            // CRC whenever a DTS config is present, even if the creation step above reported a
            // failure.
            var tsa = TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigTSafetyPLC;
            if (tsa != null && ProjectDTSConfigHandler.ProjectDTSConfigSaved != null)
            {
                Trace.WriteLine("Updating or Creating LUTS header files for TwinSAFE Groups");
                tsa.PublishHeaderFilesProjectDTS(tsa.OfflineProjectCRC);
            }

            return errorCode;
        }

        /// <summary>
        /// Adds the file under the same parent as the group's IoHeaderFileNode, so new header files
        /// sit beside the existing IO header.
        /// </summary>
        internal void AddHeaderFileToHierarchy(Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.BuildGroupInfoCollection groupInfo, string path)
        {
            AddNewFileNodeToHierarchy(groupInfo.IoHeaderFileNode.Parent, path);
        }

        /// <summary>
        /// Follows the same pattern as the DTS method for the LUTS config, with one difference. An
        /// empty saved collection counts as missing just like null, both before creation and when
        /// checking the result.
        /// </summary>
        internal int EnsureProjectLUTSConfigurationExists()
        {
            int errorCode = 0;

            var ts = TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
            if (ts != null)
                return errorCode;

            if (ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved == null || ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved.Count == 0)
            {
                Trace.WriteLine("Creating project LUTS config");
                try
                {
                    var projectLUTSConfig = new ProjectLUTSConfig();
                    string lutsPath;

                    projectLUTSConfig.CreateTemplate(this.GetBaseDirectoryForAddingFiles(this), out lutsPath);

                    this.AddNewFileNodeToHierarchy(this, lutsPath);
                    ProjectLUTSConfigHandler.Initialize();
                    if (ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved == null || ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved.Count == 0)
                        errorCode = VSConstants.E_FAIL;
                }
                catch
                {
                    errorCode = VSConstants.E_FAIL;
                }
            }

            var tsa = TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigTSafetyPLC;
            if (tsa != null && ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved != null && ProjectLUTSConfigHandler.ProjectLUTSConfigsSaved.Count != 0)
            {
                Trace.WriteLine("Updating or Creating DTS header files for TwinSAFE Groups");
                tsa.PublishHeaderFilesProjectLUTS(tsa.OfflineProjectCRC);
            }

            return errorCode;
        }

        /// <summary>
        /// The open state is ignored. The project icon shows the warning variant whenever the
        /// project-file CRC verification flag is set.
        /// </summary>
        public override object GetIconHandle(bool open)
        {
            if (!this.mIsProjectFileCrcVerificationFailed)
            {
                return this.SafetyProjectImageHandler.GetIconHandle((int)ImageHandler.ImageType.ProjectNodeDefaultIcon);
            }
            else
            {
                return this.SafetyProjectImageHandler.GetIconHandle((int)ImageHandler.ImageType.ProjectNodeIconWithWarning);
            }
        }

        /// <summary>
        /// Three blacklists are checked in order: general, then only for targets that cannot
        /// compile, then only in online view. A matching command is reported as supported but
        /// invisible and S_OK is returned, so the base class never gets to enable it.
        /// </summary>
        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            if(blackListProjGeneral != null)
            {
                if (blackListProjGeneral.Contains(new KeyValuePair<Guid, uint>(cmdGroup, cmd)))
                {
                    result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                    return VSConstants.S_OK;
                }
            }

            if(TargetSystemHandler.StoredTargetSystemConfig.CanCompile == false)
            {
                if (blackListProjUncompilable != null)
                {
                    if (blackListProjUncompilable.Contains(new KeyValuePair<Guid, uint>(cmdGroup, cmd)))
                    {
                        result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                        return VSConstants.S_OK;
                    }
                }
            }

            if(TargetSystemHandler.IsOnlineViewActivated)
            {
                if (blackListProjOnlineViewMode != null)
                {
                    if (blackListProjOnlineViewMode.Contains(new KeyValuePair<Guid, uint>(cmdGroup, cmd)))
                    {
                        result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                        return VSConstants.S_OK;
                    }
                }
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        internal void SetBuildInProgress(bool buildInProgress)
        {
            BuildInProgress = buildInProgress;
        }

        /// <summary>
        /// Reports dirty when the MSBuild XML has unsaved changes or the project file is marked
        /// dirty. Otherwise the flavor's dirty state decides.
        /// </summary>
        public override int IsDirty(out int isDirty)
        {
            isDirty = 0;

            if ((null != BuildProject && BuildProject.Xml.HasUnsavedChanges) || IsProjectFileDirty)
            {
                isDirty = 1;
            }
            else if (null != this.ProjectMgr)
            {
                isDirty = this.IsFlavorDirty();
            }

            if (isDirty != 0)
            {
                return VSConstants.S_OK;
            }

            // When nothing is dirty but BuildProject or ProjectMgr is null, E_FAIL is returned
            // with isDirty still 0. A dirty project returns S_OK before this check.
            if (null == BuildProject || null == ProjectMgr)
            {
                return VSConstants.E_FAIL;
            }

            return VSConstants.S_OK;
        }

        public override int UpgradeProject(uint grfUpgradeFlags)
        {
            int hr = VSConstants.S_OK;

            hr = this.PerformVersionCheck(grfUpgradeFlags);
            
            ErrorHandler.Failed(hr);
            return hr;
        }

        /// <summary>
        /// Compares versions, then lets a renovator check for incompatible changes and, once
        /// approved, perform the upgrade. The renovator exists only during this call.
        /// </summary>
        private int PerformVersionCheck(uint grfUpgradeFlags)
        {
            int hr = VSConstants.S_OK;
            // A project without a saved version is treated as version 1.0.0.0.
            Version testVersion = null != SavedSafetyProjectVersion ? SavedSafetyProjectVersion : new Version(1, 0, 0, 0);
            int REN_IncompatibleChangeDetected = 0;

            // A saved version newer than the latest supported one returns
            // OLE_E_PROMPTSAVECANCELLED without creating a renovator.
            if (LatestSafetyProjectVersion < testVersion)
            {
                hr = VSConstants.OLE_E_PROMPTSAVECANCELLED;
                return hr;
            }

            try
            {
                // create renovator, implements version upgrades.
                this.Renovator = new SafetyProjectNodeRenovator(this);

                // call rennovator for upgrade analysis.
                hr = this.Renovator.UpgradeProject_CheckOnly(out REN_IncompatibleChangeDetected);

                if (ErrorHandler.Failed(hr))
                {
                    // upgrade failed.
                    return hr;
                }
                else if (0 != REN_IncompatibleChangeDetected)
                {
                    // incompatible changes detected. check wether messagebox should be shown.
                    bool askForUpgrade = true;
                    // Silent migration skips the question and upgrades directly. Otherwise the
                    // upgrade runs only if the user answers Yes.
                    if (!((__VSUPGRADEPROJFLAGS)grfUpgradeFlags).HasFlag(__VSUPGRADEPROJFLAGS.UPF_SILENTMIGRATE))
                    {
                        // aks for upgrade approval.
                        int messageBoxResult = MessageBoxHelper.ShowMessageBox(this.Site, String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProjectUpgrade_UpgradeQuestion, this.Caption, System.IO.Path.GetDirectoryName(this.ProjectFolder)), null,
                            OLEMSGICON.OLEMSGICON_QUERY, OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST, 7);

                        // check user answer.
                        askForUpgrade = System.Windows.MessageBoxResult.Yes == (System.Windows.MessageBoxResult)messageBoxResult;
                    }

                    if (askForUpgrade)
                    {
                        // upgrade the project.
                        hr = this.Renovator.UpgradeProject(grfUpgradeFlags);

                        if (ErrorHandler.Failed(hr))
                        {
                            // show hint about failure.
                            if (!((__VSUPGRADEPROJFLAGS)grfUpgradeFlags).HasFlag(__VSUPGRADEPROJFLAGS.UPF_SILENTMIGRATE))
                            {
                                // The failure message is shown only for non-silent upgrades. The
                                // failing HRESULT is returned either way.
                                MessageBoxHelper.ShowMessageBox(this.Site, String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProjectUpgrade_UpgradeFailed, this.Caption),
                                    null, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                            }
                        }

                        // for project version upgrades
                        if (ErrorHandler.Succeeded(hr) && TargetSystemHandler != null && TargetSystemHandler.StoredTargetSystemConfig != null)
                        {
                            // Recalculate the offline project crc
                            TargetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();
                        }
                    }
                    else
                    {
                        // silence !
                        hr = VSConstants.S_OK;
                    }
                }
            }
            finally
            {
                // remove renovator.
                this.Renovator = null;
            }

            return hr;
        }

        /// <summary>
        /// Tells the upgrade-via-factory caller that backups are supported and that a backup copy
        /// is made.
        /// </summary>
        internal __VSPPROJECTUPGRADEVIAFACTORYFLAGS UpgradeFlags
        {
            get { return __VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_COPYBACKUP | __VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_BACKUPSUPPORTED; }
        }

        internal SafetyProjectNodeRenovator Renovator { get; private set; }

        ITcSmTreeItem8 _sysManAdapter;

        /// <summary>
        /// The system-manager adapter is created at the first read through
        /// TcTreeItemSafetyAdapterFactory as a safety-application tree item. The same instance is
        /// returned on every later read.
        /// </summary>
        public ITcSmTreeItem8 SysManTreeItem
        {
            get
            {
                if (_sysManAdapter == null)
                {
                    Automation.TcTreeItemSafetyAdapterFactory factory = new Automation.TcTreeItemSafetyAdapterFactory();

                    _sysManAdapter = factory.Create(this, TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_APP, 0);
                }
                return _sysManAdapter;
            }
        }

        public TREEITEMTYPES TcItemType
        {
            get
            {
                return TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_SAF_APP;  // TwinCAT Safety Application Root tree item type
            }
        }

        /// <summary>
        /// Lets callers test for the adapter without creating it, which reading SysManTreeItem
        /// would do.
        /// </summary>
        public bool IsSysManTreeItemCreated
        {
            get
            {
                return _sysManAdapter != null;
            }
        }

        /// <summary>
        /// Reading this property creates the adapter if needed. Returns the adapter's parent tree
        /// item, or null if the factory returned null.
        /// </summary>
        public ITcSmTreeItem8 NestedProjectRoot
        {
            get
            {
                ITcSmTreeItem8 parent = null;
                ITcSmTreeItem8 treeItem = this.SysManTreeItem;
                if (treeItem != null)
                {
                    // Flat Project structure -> nested projects configure the parent of the project node as their parent node.
                    // Parent is of the same type as the tree item you call this method for.
                    parent = (ITcSmTreeItem8)treeItem.Parent;
                }
                return parent;
            }
        }

        /// <summary>
        /// The system manager is told about the deletion only if the adapter already exists, so
        /// deleting the node never creates one just to report it.
        /// </summary>
        public override void OnItemDeleted()
        {
            if (IsSysManTreeItemCreated == true)
            {
                this.OnDeleteSysManItem(this.SysManTreeItem);
            }

            base.OnItemDeleted();
        }

        /// <summary>
        /// The deletion is forwarded only when the nested project root implements ITcProjectNodeAO.
        /// Otherwise nothing happens.
        /// </summary>
        internal void OnDeleteSysManItem(ITcSmTreeItem8 treeItem)
        {
            ITcProjectNodeAO aWorker = this.NestedProjectRoot as ITcProjectNodeAO;
            if(aWorker != null)
            {
                aWorker.TreeItemDeleted(treeItem);
            }
        }

        /// <summary>
        /// Datatype changes are forwarded to the DTS config handler when it exists.
        /// </summary>
        public void DatatypeChanged(ref Guid typeGuid, DATATYPE_CHANGES changeType)
        {
            if (ProjectDTSConfigHandler != null)
                ProjectDTSConfigHandler.HandleDatatypeChanged(typeGuid, changeType);
        }

        public void TargetStateChanged(ushort adsState, ushort deviceState, ushort restartIndex)
        {
        }

        /// <summary>
        /// Public lookup that uses '^' as the separator and throws a COMException with a fixed
        /// HRESULT when no tree item is found.
        /// </summary>
        public ITcSmTreeItem LookupNestedTreeItem(string relativePath)
        {
            var treeItem = this.LookupNestedTreeItem(relativePath, '^');

            if (treeItem == null)
                throw new COMException(String.Format("Error lookup Nested TreeItem '{0}'!", relativePath), -1739522047);

            return treeItem;
        }

        /// <summary>
        /// In TwinCAT are Tree Item paths are seperated by a dot ('.')
        /// but in VsHierarchy we speak of a folder and so use
        /// a slash ('\') as path seperator. Which sometimes conflicts with the naming of the global variable lists.
        /// That's why we use the '^' as the path seperator.
        /// </summary>
        internal ITcSmTreeItem LookupNestedTreeItem(string relativePath, char seperator)
        {
            ITcSmTreeItem result = null;

            var hierarchyNode = this.LookupNestedHierarchyNode(relativePath, seperator);
            if (hierarchyNode != null)
                result = hierarchyNode.SysManTreeItem;

            return result;
        }

        /// <summary>
        /// Walks from the project node, matching each path segment against the captions of the
        /// current node's children. For example, "Groups^Group1" first finds child "Groups", then
        /// its child "Group1". An empty path returns the project itself, a missing segment gives
        /// null, and null is also returned if the node found does not implement ITcHierarchyNode.
        /// </summary>
        internal global::TwinCAT.XAE.Automation.ITcHierarchyNode LookupNestedHierarchyNode(string relativePath, char seperator)
        {
            if(relativePath == null)
                throw new ArgumentNullException("nestedPath");

            if (relativePath == string.Empty)
                return this;

            string[] path = relativePath.Split(new char[] { seperator });

            HierarchyNode parent = this;
            foreach (var childName in path)
            {
                parent = this.FindChildOfCaptionName(parent, childName);
                if (parent == null)
                    break;
            }
            return parent as global::TwinCAT.XAE.Automation.ITcHierarchyNode;
        }

        /// <summary>
        /// Returns the first immediate child whose caption equals the name under ordinal,
        /// case-sensitive string equality, or null if none matches.
        /// </summary>
        private HierarchyNode FindChildOfCaptionName(HierarchyNode parent, string name)
        {
            HierarchyNodeChildIterator iterator = new HierarchyNodeChildIterator(parent);

            foreach (HierarchyNode child in iterator)
            {
                if(child.Caption == name)
                    return child;
            }

            return null;
        }

        /// <summary>
        /// The three notification methods raise their events only when handlers are attached, each
        /// passing the item ids and names it received.
        /// </summary>
        public void OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            if (this.ItemAdded != null)
            {
                this.ItemAdded(this, new ItemAddedEventArgs(itemidParent, itemidSiblingPrev, itemidAdded));
            }
        }

        public void OnItemDeleted(uint itemid)
        {
            if (this.ItemDeleted != null)
            {
                this.ItemDeleted(this, new ItemDeletedEventArgs(itemid));
            }
        }

        public void OnItemRenamed(uint itemid, string oldName, string newName)
        {
            if (this.ItemRenamed != null)
            {
                this.ItemRenamed(this, new ItemRenamedEventArgs(itemid, oldName, newName));
            }
        }

        public GlobalVariablesHandling.GlobalVariablesDirectory GlobalVariablesDirectory
        {
            get
            {
                return mGlobalVariablesDirectory;
            }
        }

        public AliasDeviceHandling.AliasDeviceDirectory AliasDeviceDirectory
        {
            get
            {
                return mAliasDeviceDirectory;
            }
        }

        public GroupConfigHandler GroupConfigHandler
        {
            get
            {
                return mGroupConfigHandler;
            }
        }

        public ProjectLUTSConfigHandler ProjectLUTSConfigHandler
        {
            get
            {
                return mProjectLUTSConfigHandler;
            }
        }

        public ProjectDTSConfigHandler ProjectDTSConfigHandler
        {
            get
            {
                return mProjectDTSConfigHandler;
            }
        }

        /// <summary>
        /// The explicit interface property exposes the same GlobalVariablesDirectory instance as an
        /// IFileModelDirectory.
        /// </summary>
        IFileModelDirectory ISafetyProjectNode.GlobalVariablesDirectory
        {
            get { return this.GlobalVariablesDirectory; }
        }

        /// <summary>
        /// Asks the stored target system's process image to update. Nothing happens if the handler,
        /// its config or the process image is null.
        /// </summary>
        public void InitialProcessImageUpdate()
        {
            TargetSystemProcessImage tsPI = null;
            if (this.TargetSystemHandler != null && this.TargetSystemHandler.StoredTargetSystemConfig != null)
                tsPI = this.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
            if (tsPI != null)
                tsPI.UpdateProcessImage(new EventArgs());
        }

        /// <summary>
        /// Only HSafetyPLC targets read the online CRC over ADS after opening. Error-list messages
        /// are suppressed during the read, and the earlier suppression state is restored
        /// afterwards.
        /// </summary>
        public void TryToGetOnlineProjectCrcAfterOpenProject()
        {
            if(this.TargetSystemHandler != null && this.TargetSystemHandler.StoredTargetSystemConfig != null)
            {
                if(this.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)
                {
                    var containsSuppressedMessage = this.ErrorListHandler.SuppressMessages;
                    if (!containsSuppressedMessage)
                        this.ErrorListHandler.SuppressMessages = true;

                    this.TargetSystemHandler.StoredTargetSystemConfig.OnlineProjectCRC = ((TargetSystemConfigHSafetyPLC)this.TargetSystemHandler.StoredTargetSystemConfig).AdsCommunicator.GetOnlineProjectCRC();
                    
                    this.ErrorListHandler.SuppressMessages = containsSuppressedMessage;
                }
            }
        }

        public void InitializeCustomToolboxItems()
        {
            CustomToolboxItemManager.CreateAndAddCustomToolboxItems(this);
        }

        /// <summary>
        /// Temporary user FB files are removed through the library handler only if that handler
        /// exists.
        /// </summary>
        public void RemoveTemporarilyCreateadUserFbFilesFromLibraries()
        {
            if (this.UserFbLibraryHandler != null)
            {
                this.UserFbLibraryHandler.RemoveAllTemporarilyCreatedUserFbFiles();
            }
        }

        ISafetyProjectNode ISafetyHierarchyNode.ISafetyProjectNode
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The command goes first to the clear-error-list handler. Only an S_OK from it counts as
        /// handled; any other result, or a missing handler, passes the command to the base Exec.
        /// </summary>
        public override int Exec(ref Guid guidCmdGroup, uint nCmdId, uint nCmdExecOpt, IntPtr pvaIn, IntPtr pvaOut)
        {
            int hr = OleConstants.OLECMDERR_E_NOTSUPPORTED;

            if(this.mClearErrorList != null)
            {
                hr = this.mClearErrorList.ClearLocal(ref guidCmdGroup, nCmdId, nCmdExecOpt, pvaIn, pvaOut);
            }

            if (hr == VSConstants.S_OK)
            {
                return hr;
            }

            return base.Exec(ref guidCmdGroup, nCmdId, nCmdExecOpt, pvaIn, pvaOut);
        }
    }
}
