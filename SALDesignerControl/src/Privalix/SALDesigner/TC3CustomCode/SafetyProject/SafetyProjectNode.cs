/*
 * Manages the safety PLC project node's documentation output and its clipboard and drag-and-drop
 * behaviour. Documentation settings are cached on the node, read from and written to project
 * properties, and version history is kept in the project file's extension section.
 * OnGenerateDocumentation takes an automation XML command, builds a separate settings object from
 * the command's child elements, and checks the hash value table. It then saves either one PDF per
 * multi-setting project entry or a single document for the active target system configuration.
 * Pasting and dropping are limited: drag-and-drop targets are refused, .ufb files may be pasted
 * into the UserFBs folder, and other pastes first ask Visual Studio's query-edit service for
 * permission. Both paths then write the model back through SaveFromSolution.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using global::Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print;
using global::FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;
using TwinCAT.XAE.Automation;
using IDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	/// <summary>
	/// Represents the project.
	/// </summary>
	[ComVisible(true)]
	public partial class SafetyProjectNode : ProjectNode, IVsProjectUpgrade, ISafetyProjectNode, ISafetyHierarchyNode, ITcNestedProject, ITcNestedProjectAO, IVsProjectTextImageProvider, IComparer<HierarchyNode>
	{
		#region fields
		/// <summary>
		/// Resource manager for DocumentationControl's resources. It is recreated on every read of
		/// DocumentationSetting and ProjectVersionHistories and on every write of
		/// ProjectVersionHistories, and supplies the default company strings and the name of the
		/// extension section.
		/// </summary>
		private ComponentResourceManager mResources;
	    /// <summary>
	    /// Cached documentation settings. They are built lazily from project properties on the
	    /// first read and replaced outright by the DocumentationSetting setter.
	    /// </summary>
	    private DocumentationSetting mDocumentationSetting;
	    /// <summary>
	    /// Version history list that is reused across reads. On each successful read of
	    /// ProjectVersionHistories it is refilled from the project extensions.
	    /// </summary>
	    private ProjectVersionHistoryList mProjectVersionHistories;
        private GlobalVariablesDirectory mGlobalVariablesDirectory;
        private AliasDeviceDirectory mAliasDeviceDirectory;
        private ProjectLUTSConfigHandler mProjectLUTSConfigHandler;
        private ProjectDTSConfigHandler mProjectDTSConfigHandler;
        private GroupConfigHandler mGroupConfigHandler;
        private SafetyProjectDocumentsListener mSafetyProjectListener;
        /// <summary>
        /// Hierarchy handed out by GetSysManagerHierarchy. That method only returns it when it
        /// implements ITcSysManager5.
        /// </summary>
        public IVsHierarchy _sysmanHierachy;
        private ErrorListHandler mErrorListHandler;
        private bool mIsDisposed;
        private bool mCollisionAvoider;
        private bool mIsFetchedTSafetyPLCInstanceObjectId;
        private bool mDoNotShowAgainMessageInThisSession_ProcessImage_Error;
        private bool mDoNotShowAgainMessageInThisSession_ProcessImage_Warning;
        private bool mDoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result;
        private bool mDoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning;
        private bool mIsProjectFileCrcVerificationFailed;
        private bool mIsProjectFileCrcVerifiedInReloading;
        private ClearErrorList mClearErrorList;
        private bool mAddSeveralExistingUserFbFiles;
        private SafetyReferenceContainerNode mSafetyReferenceContainerNode;
        private Guid mSessionProjectGuid;
        private string mLastSaveOpenDirectory;
        private EventHandler<SessionProjectPropertyChangedArgs> mSessionProjectPropertiesListeners;
	    private ImageHandler mSafetyProjectImageHandler;
        private ICrossFileReferenceUpdator mCrossFileRereferenceUpdator;
        private List<ISafetyProjectExporter> mExporters;
        private bool _gettingCheckoutStatus;
        internal const string ProjectTypeName = "SPlcProject";
        public const string PROJECT_FILE_EXTENSION = ".splcproj";
        private GroupSortMode? mGroupSortMode;
		#endregion

		#region properties
        /// <summary>
        /// Documentation settings for project level configuration. Is re-synchronized when switching active target system.
        /// </summary>
        public DocumentationSetting DocumentationSetting
        {
            // Builds the settings only once; later reads return the cached instance. Every stored
            // property that is null or empty falls back to a fixed default.
            get
            {
                // Created before the null check, so the resource strings used for the company name
                // and logo defaults are available whenever construction runs.
                mResources = new ComponentResourceManager(typeof(DocumentationControl));

                if (mDocumentationSetting == null)
                {
                    // Any parse failure, such as text that Convert.ToDateTime cannot read, is
                    // swallowed. Fields already assigned keep their values and the rest keep their
                    // constructor defaults.
                    try
                    {
                        // Assigned to the field before any property is read, so a failure part-way
                        // through still leaves a cached, non-null instance. Construction is then
                        // not retried on later reads.
                        mDocumentationSetting = new DocumentationSetting(this);

                        // set infos from previously saved settings
                        string docuEditorString = GetProjectProperty("DocuEditor");
                        if (!string.IsNullOrEmpty(docuEditorString))
                        {
                            mDocumentationSetting.DocuEditor = docuEditorString;
                        }
                        else
                        {
                            // Without a stored editor, the name of the current Windows user is
                            // used.
                            mDocumentationSetting.DocuEditor = SystemInformation.UserName;
                        }

                        string plotDateString = GetProjectProperty("PlotDate");
                        if (!string.IsNullOrEmpty(plotDateString))
                        {
                            // Convert.ToDateTime parses with the current culture. The setter
                            // stores the date as yyyy-MM-dd text, so any time of day is lost on a
                            // round trip.
                            mDocumentationSetting.PlotDate = Convert.ToDateTime(plotDateString);
                        }
                        else
                        {
                            mDocumentationSetting.PlotDate = DateTime.Now;
                        }

                        string companyNameString = GetProjectProperty("CompanyName");
                        if (!string.IsNullOrEmpty(companyNameString))
                        {
                            mDocumentationSetting.CompanyName = companyNameString;
                        }
                        else
                        {
                            // The company name and the company logo both fall back to the same
                            // resource string.
                            mDocumentationSetting.CompanyName = mResources.GetString("DocumentationSetting_Privalix");
                        }

                        string companyLogoString = GetProjectProperty("CompanyLogo");
                        if (!string.IsNullOrEmpty(companyLogoString))
                        {
                            mDocumentationSetting.CompanyLogo = companyLogoString;
                        }
                        else
                        {
                            mDocumentationSetting.CompanyLogo = mResources.GetString("DocumentationSetting_Privalix");
                        }

                        string fbPerPageString = GetProjectProperty("FbPerPage");
                        if (!string.IsNullOrEmpty(fbPerPageString))
                        {
                            // Holds whatever integer the setter wrote. A missing value becomes 0.
                            mDocumentationSetting.FbPerPage = Convert.ToInt32(fbPerPageString);
                        }
                        else
                        {
                            mDocumentationSetting.FbPerPage = 0;
                        }

                        string addUserAdminString = GetProjectProperty("AddUserAdministrationPages");
                        if (!string.IsNullOrEmpty(addUserAdminString))
                        {
                            // Convert.ToBoolean accepts "True" and "False" in any case, which
                            // matches the text bool.ToString produces in the setter.
                            mDocumentationSetting.AddUserAdministrationPages = Convert.ToBoolean(addUserAdminString);
                        }
                        else
                        {
                            mDocumentationSetting.AddUserAdministrationPages = false;
                        }

                        string addVersionHistString = GetProjectProperty("AddProjectVersionHistoryPages");
                        if (!string.IsNullOrEmpty(addVersionHistString))
                        {
                            mDocumentationSetting.AddProjectVersionHistoryPages = Convert.ToBoolean(addVersionHistString);
                        }
                        else
                        {
                            mDocumentationSetting.AddProjectVersionHistoryPages = false;
                        }

                        string addCustomPageString = GetProjectProperty("AddCustomPages");
                        if (!string.IsNullOrEmpty(addCustomPageString))
                        {
                            mDocumentationSetting.AddCustomPages = Convert.ToBoolean(addCustomPageString);
                        }
                        else
                        {
                            mDocumentationSetting.AddCustomPages = false;
                        }

                        string textBoxString = GetProjectProperty("TextBox");
                        if (!string.IsNullOrEmpty(textBoxString))
                        {
                            mDocumentationSetting.TextBox = textBoxString;
                        }
                        else
                        {
                            mDocumentationSetting.TextBox = string.Empty;
                        }
                        string addMultiSettingDocuments = GetProjectProperty("AddMultiSettingDocuments");
                        if (!string.IsNullOrEmpty(addMultiSettingDocuments))
                        {
                            mDocumentationSetting.AddMultiSettingDocuments = Convert.ToBoolean(addMultiSettingDocuments);
                        }
                        else
                        {
                            mDocumentationSetting.AddMultiSettingDocuments = false;
                        }

                        string addHashValueTableString = GetProjectProperty("addHashValueTablePages");
                        if (!string.IsNullOrEmpty(addHashValueTableString))
                        {
                            mDocumentationSetting.AddHashValueTablePages = Convert.ToBoolean(addHashValueTableString);
                        }
                        else
                        {
                            mDocumentationSetting.AddHashValueTablePages = false;
                        }
                    }
                    catch (Exception)
                    {
                        // does not matter if something fails
                    }
                }

                // Checked on every read, not just when the settings are created, so a hash value
                // table that has been cleared is rebuilt on the next access.
                if (mDocumentationSetting.HashValueDefinitions == null)
                {
                    mDocumentationSetting.InitializeHashValueTable();
                }

                return mDocumentationSetting;
            }
            // Replaces the cached instance and writes every field back as a project property.
            // Booleans are stored as "True" or "False" and numbers as their decimal text.
            set
            {
                mDocumentationSetting = value;

                this.SetProjectProperty("DocuEditor", value.DocuEditor);
                // Only the date part is stored, which matches the format the getter reads back.
                this.SetProjectProperty("PlotDate", value.PlotDate.ToString("yyyy-MM-dd"));
                this.SetProjectProperty("CompanyName", value.CompanyName);
                this.SetProjectProperty("CompanyLogo", value.CompanyLogo);
                this.SetProjectProperty("FbPerPage", value.FbPerPage.ToString());
                this.SetProjectProperty("AddUserAdministrationPages", value.AddUserAdministrationPages.ToString());
                this.SetProjectProperty("AddProjectVersionHistoryPages", value.AddProjectVersionHistoryPages.ToString());
                this.SetProjectProperty("AddCustomPages", value.AddCustomPages.ToString());
                this.SetProjectProperty("TextBox", value.TextBox);
                this.SetProjectProperty("AddMultiSettingDocuments", value.AddMultiSettingDocuments.ToString());
                this.SetProjectProperty("AddHashValueTablePages", value.AddHashValueTablePages.ToString());
            }
        }

        /// <summary>
        /// Returns project version histories.
        /// </summary>
        public ProjectVersionHistoryList ProjectVersionHistories
        {
            // Reads the project extensions again on every access instead of relying on the cached
            // list. When the read fails, the previous list is returned, or null if none was ever
            // created.
            get
            {
                mResources = new ComponentResourceManager(typeof(DocumentationControl));

                // try to get project extensions
                try
                {
                    Microsoft.Build.Construction.ProjectExtensionsElement projectExtensions = this.GetProjectExtensions();
                    if (mProjectVersionHistories == null)
                    {
                        mProjectVersionHistories = new ProjectVersionHistoryList();
                    }
                    // Repopulates the same list object from the raw XML of the extension section,
                    // so callers holding the earlier reference see the new contents.
                    mProjectVersionHistories.SetProjectVersionHistoriesXML(projectExtensions.Content);
                }
                catch (Exception)
                {
                    // does not matter if something fails
                }
                return mProjectVersionHistories;
            }
            set
            {
                mResources = new ComponentResourceManager(typeof(DocumentationControl));
                mProjectVersionHistories = value;
                // The extension section's name comes from a resource string, so the getter and the
                // setter must resolve the same string to find the same section.
                this.SetProjectExtensions(mResources.GetString("DocumentationPropertyPage_Property"), mProjectVersionHistories.GetProjectVersionHistoriesXML());
            }
        }
	    #endregion

		#region methods
        /// <summary>
        /// Automation entry point for documentation. It returns true only when the chosen
        /// generation path reports its documents as saved. Failures are reported through errors,
        /// not thrown.
        /// </summary>
        internal bool OnGenerateDocumentation(XPathNavigator cmd, IList<Exception> errors)
        {
            bool handled = false;
            try
            {
                // A parse failure is recorded in errors, but the partly filled settings object is
                // still returned and used here.
                DocumentationSetting documentationSetting = SetDocumentationSetting(cmd, errors);

                if (documentationSetting != null)
                {
                    bool allowToGenerateDoc = false;
                    // When hash value pages are requested, generation is allowed only if no hash
                    // entry is marked New or Missing. Without hash pages it always proceeds.
                    if (documentationSetting.AddHashValueTablePages)
                    {
                        AddHashValueTablePages(ref allowToGenerateDoc, documentationSetting);
                    }
                    else
                    {
                        allowToGenerateDoc = true;
                    }

                    if (allowToGenerateDoc)
                    {
                        if (documentationSetting.AddMultiSettingDocuments)
                        {
                            AddMultiSettingDocuments(ref handled, documentationSetting, cmd, errors);
                        }
                        else
                        {
                            GenereateDocumentActiveTargetSystemConfig(ref handled, documentationSetting, cmd, errors);
                        }
                    }
                }
                if (documentationSetting != null)
                {
                    // Clears the hash definitions on the command's settings object after every
                    // attempt, whether or not any document was produced.
                    documentationSetting.HashValueDefinitions = null;
                }
            }
            catch (Exception ex)
            {
                // Wraps the exception together with the command node. handled keeps any value
                // already set before the failure.
                XmlAutomationException exception = new XmlAutomationException(cmd, ex);
                errors.Add(exception);
            }
            return handled;
        }
        /// <summary>
        /// Sets the flag only when no entry in HashValueList has Existence New or Missing. An empty
        /// list therefore allows generation, while an exception, for example from a null list,
        /// leaves the flag false and blocks it.
        /// </summary>
        private void AddHashValueTablePages(ref bool allowToGenerateDoc, DocumentationSetting documentationSetting)
        {
            try
            {
                if (!documentationSetting.HashValueList.Any(x => ListItemExistence.New == x.Existence || ListItemExistence.Missing == x.Existence))
                {
                    allowToGenerateDoc = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Produces one PDF per multi-setting project entry when there are at least two entries.
        /// With fewer entries, or no multi-setting, it falls back to a single document for the
        /// active configuration.
        /// </summary>
        private void AddMultiSettingDocuments(ref bool handled, DocumentationSetting documentationSetting, XPathNavigator cmd, IList<Exception> errors)
        {
            MultiSetting multiSetting = MultiSettingHandler.GetMultiSetting(false);
            if (multiSetting != null && multiSetting.ProjectDataList != null &&
                multiSetting.ProjectDataList.Count > 1) //If the project has multisetting projects defined
            {
                bool save = true;
                Tuple<string, string> projectName = new Tuple<string, string>(this.Caption, this.Caption);
                // Only the directory of the command's File element is used here; its file name is
                // ignored because each entry gets its own name.
                string path = Path.GetDirectoryName(cmd.SelectSingleNode("File").InnerXml);
                // Entries are processed in ascending Id order, so entry 1 is handled first.
                foreach (MsProjectData projDat in multiSetting.ProjectDataList.OrderBy(i => i.Id))
                {
                    TargetSystemConfigHSafetyPLC targetSystemConfig = null;
                    if (projDat.Id == 1)
                    {
                        // Entry 1 uses the target system handler's stored configuration. Every
                        // other entry gets its configuration from the multi-setting object.
                        targetSystemConfig = (TargetSystemConfigHSafetyPLC)TargetSystemHandler.StoredTargetSystemConfig;
                    }
                    else
                    {
                        targetSystemConfig = multiSetting.GetTargetSystemConfig(projDat, true);
                    }
                    if (targetSystemConfig != null)
                    {
                        try
                        {
                            //We need all the targetSystemConfig CRC to calculate ProjectCrc for the protocol
                            if (targetSystemConfig.IsMultiSetting)
                            {
                                // Each multi-setting configuration computes its offline project
                                // CRC before its document is built, so the printed project CRC can
                                // draw on it.
                                targetSystemConfig.CalculateOfflineProjectCrc();
                            }
                            // Entries whose configuration cannot save a bin file are skipped and
                            // do not affect the overall result.
                            if (targetSystemConfig.CanSaveBinFile)
                            {
                                Tuple<int, string> projectInfo = new Tuple<int, string>(projDat.Id, projDat.IdString);
                                SafetyProjectDocument saveAsDocumentData = new SafetyProjectDocument(
                                    this, documentationSetting, projectInfo, targetSystemConfig);
                                if (saveAsDocumentData.CreateDocument(cmd, errors)
                                    && saveAsDocumentData.LinkDocument(cmd, errors))
                                {
                                    // File names combine the project caption and the entry's
                                    // IdString. A caption "Machine" with IdString "2" gives
                                    // "Machine_[2].pdf" in the command's directory.
                                    string fileName = Path.Combine(path,
                                        string.Format("{0}_[{1}].pdf", projectName.Item1, projectInfo.Item2));
                                    if (saveAsDocumentData.SaveDocument(fileName))
                                    {
                                        // Leaves save unchanged. The continue skips the assignment
                                        // below, which only runs after a failed save.
                                        save &= true;
                                        continue;
                                    }
                                    // Only a failed SaveDocument clears save. When CreateDocument
                                    // or LinkDocument returns false, save is left as it was.
                                    save = false;
                                }
                            }
                        }
                        finally
                        {
                            // Multi-setting configurations are disposed after each entry, even
                            // when an exception escapes the try block.
                            if (targetSystemConfig.IsMultiSetting)
                            {
                                targetSystemConfig.Dispose();
                            }
                        }
                    }
                }
                // Reports true unless some entry's SaveDocument failed, including when no entry
                // produced a document.
                handled = save;
            }
            else //No multiSetting project defined
            {
                GenereateDocumentActiveTargetSystemConfig(ref handled, documentationSetting, cmd, errors);
            }
	    }

	    /// <summary>
	    /// Generates one document for the active target system configuration. The cast throws when
	    /// that configuration is another type, and the exception is caught and recorded by
	    /// OnGenerateDocumentation. A null configuration leaves handled unchanged.
	    /// </summary>
	    private void GenereateDocumentActiveTargetSystemConfig(ref bool handled, DocumentationSetting documentationSetting, XPathNavigator cmd, IList<Exception> errors)
        {
            TargetSystemConfigHSafetyPLC targetSystemConfig = (TargetSystemConfigHSafetyPLC)TargetSystemHandler.ActiveTargetSystemConfig;
            if (targetSystemConfig != null)
            {
                // For multi-setting targets, the group and user FB diagrams are reloaded against
                // the active SafetyDsl before the document is built.
                if (targetSystemConfig.IsMultiSetting)
                {
                    var acitveApplicationLanguage = (SafetyDsl)ApplicationLanguageHandler.ApplicationLanguage;
                    targetSystemConfig.ApplicationLanguage_MultiSetting.
                        ReloadGroupAndUserFbDiagramsForMultiSettingTargets(acitveApplicationLanguage);
                }

                // A null project info marks the document as a single-configuration document,
                // unlike the per-entry documents in AddMultiSettingDocuments.
                SafetyProjectDocument saveAsDocumentData = new SafetyProjectDocument(
                        this, documentationSetting, null, targetSystemConfig);
                if (saveAsDocumentData.CreateDocument(cmd, errors)
                    && saveAsDocumentData.LinkDocument(cmd, errors))
                {
                    XPathNavigator xpn = cmd.SelectSingleNode("File");
                    // Saves to the requested path only if no file exists there yet. Otherwise, or
                    // if that save fails, it saves to the project caption in the same directory.
                    // For example, an existing "Docs\out.pdf" with caption "Machine" leads to a
                    // save at "Docs\Machine".
                    if (!File.Exists(xpn.InnerXml) && saveAsDocumentData.SaveDocument(xpn.InnerXml))
                    {
                        handled = true;
                    }
                    else
                    {
                        string path= Path.Combine(Path.GetDirectoryName(xpn.InnerXml), this.Caption);
                        if (saveAsDocumentData.SaveDocument(path))
                        {
                            handled = true;
                        }
                        else
                        {
                            handled = false;
                        }
                    }
                }
            }
        }

	    /// <summary>
	    /// Builds a new settings object from the command's child elements, independent of the
	    /// cached project settings. If any element is missing, the null navigator throws, the error
	    /// is recorded, and the fields set up to that point are returned.
	    /// </summary>
	    private DocumentationSetting SetDocumentationSetting(XPathNavigator cmd, IList<Exception> errors)
        {
            DocumentationSetting documentationSetting = null;
            try
            {
                // Built with the parameterless constructor, unlike the project-bound instance the
                // DocumentationSetting getter creates.
                documentationSetting = new DocumentationSetting();
                XPathNavigator usrDocuEditor = cmd.SelectSingleNode("DocuEditor");
                XPathNavigator usrPlotDate = cmd.SelectSingleNode("PlotDate");
                XPathNavigator usrCmpName = cmd.SelectSingleNode("CompanyName");
                XPathNavigator usrCmpLogo = cmd.SelectSingleNode("CompanyLogo");
                XPathNavigator usrFBPerPage = cmd.SelectSingleNode("FbPerPage");
                XPathNavigator usrAddUserAdmin = cmd.SelectSingleNode("AddUserAdministrationPages");
                XPathNavigator usrAddProVersHistory = cmd.SelectSingleNode("AddProjectVersionHistoryPages");
                XPathNavigator usrAddCustomPage = cmd.SelectSingleNode("AddCustomPages");
                XPathNavigator usrTextBox = cmd.SelectSingleNode("TextBox");
                XPathNavigator usrAddMultiSettingDocuments = cmd.SelectSingleNode("AddMultiSettingDocuments");
                XPathNavigator usrAddHashValueTablePages = cmd.SelectSingleNode("AddHashValueTablePages");
                
                documentationSetting.DocuEditor = usrDocuEditor.Value;
                // The PlotDate element must match the yyyy-MM-dd format exactly, otherwise
                // XmlConvert throws.
                documentationSetting.PlotDate = XmlConvert.ToDateTime(usrPlotDate.Value, "yyyy-MM-dd");
                documentationSetting.CompanyName = usrCmpName.Value;
                documentationSetting.CompanyLogo = usrCmpLogo.Value;
                // Stores the position of the requested count within FbPerPageSelectIndex rather
                // than the count itself. A count that is not in that list gives -1.
                documentationSetting.FbPerPage =
                    PdfPrintHelper.FbPerPageSelectIndex.IndexOf(XmlConvert.ToInt32(usrFBPerPage.Value));
                // Lowercased first because XmlConvert.ToBoolean only accepts "true", "false", "1"
                // or "0", so "True" would otherwise fail.
                documentationSetting.AddUserAdministrationPages = XmlConvert.ToBoolean(usrAddUserAdmin.Value.ToLower());
                documentationSetting.AddProjectVersionHistoryPages =
                    XmlConvert.ToBoolean(usrAddProVersHistory.Value.ToLower());
                documentationSetting.AddCustomPages = XmlConvert.ToBoolean(usrAddCustomPage.Value.ToLower());
                documentationSetting.TextBox = usrTextBox.Value;
                documentationSetting.AddMultiSettingDocuments = XmlConvert.ToBoolean(usrAddMultiSettingDocuments.Value.ToLower());
                documentationSetting.AddHashValueTablePages = XmlConvert.ToBoolean(usrAddHashValueTablePages.Value.ToLower());
            }
            catch (Exception ex)
            {
                var exception = new XmlAutomationException(cmd, ex);
                errors.Add(exception);
            }
            return documentationSetting;
        }
        /// <summary>
        /// Refusing every target means the DragEnter and Drop overrides below never reach their
        /// base implementations.
        /// </summary>
        protected override bool CanTargetNodeAcceptDrop(uint itemId)
        {
            // no drag & drop

            return false;
        }

        /// <summary>
        /// Returns OLECMDERR_E_NOTSUPPORTED unless a paste actually runs. UserFBs targets accept
        /// only .ufb files, and every other target needs an edit verdict from the query-edit
        /// service first.
        /// </summary>
        protected override int PasteFromClipboard(HierarchyNode targetNode)
        {
            int result = OleConstants.OLECMDERR_E_NOTSUPPORTED;
            if (CanTargetNodeAcceptPaste(targetNode))
            {
                // Add .ufb files to the UserFBs folder
                if (targetNode is SafetyFolderNode && ((SafetyFolderNode)targetNode).Type == FolderType.UserFBs  // paste on UserFBs folder
                    || targetNode is SafetyFileNode &&  ((SafetyFileNode)targetNode).Type == SafetyFileType.UserFB  // paste on UserFBs node
                   )
                {
                    // Pasting onto a user FB file is redirected to its parent folder. The cast
                    // assumes the parent is a SafetyFolderNode and throws otherwise.
                    if (targetNode is SafetyFileNode && targetNode.Parent != null
                        && ((SafetyFolderNode) targetNode.Parent).Type == FolderType.UserFBs)
                    {
                        targetNode = targetNode.Parent;
                    }

                    IDataObject dataObject = null;

                    // A failing clipboard call throws instead of returning an error code.
                    ErrorHandler.ThrowOnFailure(UnsafeNativeMethods.OleGetClipboard(out dataObject));
                    if (dataObject == null)
                    {
                        return result;
                    }

                    DropDataType ddt = DropDataType.None;
                    var droppedFiles = DragDropHelper.GetDroppedFiles(DragDropHelper.CF_VSSTGPROJECTITEMS,
                        dataObject, out ddt);
                    // A single file without the exact ".ufb" extension rejects the whole paste;
                    // the comparison is case-sensitive. An empty file list passes this check.
                    foreach (var file in droppedFiles)
                    {
                        if (Path.GetExtension(file) != ".ufb")
                        {
                            return result;
                        }
                    }

                    // The model is written back after the base paste, whatever result the paste
                    // returned.
                    result = base.PasteFromClipboard(targetNode);
                    SaveFromSolution();
                }
                else
                {
                    // Asks Visual Studio whether the files being moved or copied may be edited.
                    // In-memory edits are disallowed, so the files themselves must be editable.
                    var queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));
                    var list = new List<string>();
                    list.AddRange(ItemsDraggedOrCutOrCopied.Select(i => i.Url));
                    var filesToBeUpdated = list.ToArray();
                    uint pdwEditVerdict;
                    uint pdwMoreInfo;
                    uint flags = (uint)tagVSQueryEditFlags.QEF_DisallowInMemoryEdits;
                    uint[] rgf = new uint[filesToBeUpdated.Count()];
                    var rgqsad = new VSQEQS_FILE_ATTRIBUTE_DATA[filesToBeUpdated.Count()];
                    if (ErrorHandler.Succeeded(queryEditQuerySave.QueryEditFiles(flags, filesToBeUpdated.Count(), filesToBeUpdated, rgf, rgqsad, out pdwEditVerdict, out pdwMoreInfo)))
                    {
                        if (pdwEditVerdict == (uint)tagVSQueryEditResult.QER_EditOK)
                        {
                            // The paste proceeds only when editing is allowed and the extra info
                            // is either zero or QER_MaybeCheckedout. Any other combination leaves
                            // result as not supported.
                            if (pdwMoreInfo == (uint)tagVSQueryEditResultFlags.QER_MaybeCheckedout || pdwMoreInfo == 0u)
                            {
                                try
                                {
                                    // Target system updates are switched off for the duration of
                                    // the paste. The finally block always calls Update, even when
                                    // the paste throws.
                                    TargetSystemHandler.ActivateUpdate = false;
                                    // Keeps the tree's expand state while the base paste
                                    // rearranges nodes.
                                    using (HierarchyNodeUtils.CreateKeepExpandStateContext(this, true))
                                    {
                                        result = base.PasteFromClipboard(targetNode);
                                    }
                                    if (ErrorHandler.Succeeded(result))
                                    {
                                        // On success, the target is expanded and selected so the
                                        // pasted items are visible.
                                        HierarchyNodeUtils.SetExpandedState(targetNode, true);
                                        HierarchyNodeUtils.SetSelectionState(targetNode, true);
                                    }
                                    SaveFromSolution();
                                }
                                finally
                                {
                                    TargetSystemHandler.Update();
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the dropped project items to the UserFBs folder when they are copied onto it.
        /// All other drops are handled by the base implementation.
        /// </summary>
        public override DropDataType ProcessSelectionDataObject(IDataObject dataObject, HierarchyNode targetNode, HierarchyNode.DropEffect dropEffect)
        {
            // Only UserFBs folders get special handling. A null target fails this test and goes
            // straight to the base implementation.
            if (targetNode is SafetyFolderNode && ((SafetyFolderNode)targetNode).Type == FolderType.UserFBs)
            {
                // Only copy drops that carry dragged, cut or copied items are handled here. Moves
                // and empty selections go to the base implementation.
                if (dropEffect == HierarchyNode.DropEffect.Copy && ItemsDraggedOrCutOrCopied != null && ItemsDraggedOrCutOrCopied.Any())
                {
                    DropDataType ddt = DropDataType.None;
                    var projectReferences = DragDropHelper.GetDroppedFiles(DragDropHelper.CF_VSSTGPROJECTITEMS,
                        dataObject, out ddt);

                    // Reports no drop when the data object has no recognised format or contains no
                    // project items.
                    if (ddt != DropDataType.None
                     && projectReferences.Count > 0)
                    {
                        HierarchyNode newParent = targetNode == null ? this : targetNode;
                        try
                        {
                            // Any file that cannot be added turns the result into no drop.
                            // Exceptions are swallowed, leaving the type reported by
                            // GetDroppedFiles.
                            if (!AddUfbFilesFromProjectReferences(newParent, projectReferences.ToArray()))
                            {
                                ddt = DropDataType.None;
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        ddt = DropDataType.None;
                    }
                    return ddt;
                }
                return base.ProcessSelectionDataObject(dataObject, targetNode, dropEffect);
            }
            return base.ProcessSelectionDataObject(dataObject, targetNode, dropEffect);
        }

        /// <summary>
        /// Adds the files in order and stops at the first null reference or failed add. Files added
        /// before that point remain in the project.
        /// </summary>
        private bool AddUfbFilesFromProjectReferences(HierarchyNode targetNode, string[] projectReferences)
        {
            if (projectReferences == null)
            {
                throw new ArgumentException(SR.GetString(SR.InvalidParameter, Thread.CurrentThread.CurrentUICulture),
                                            "projectReferences");
            }

            if (targetNode == null)
            {
                throw new InvalidOperationException();
            }

            foreach (string projectReference in projectReferences)
            {
                if (projectReference == null)
                {
                    return false;
                }

                if (!AddUfbFileToNodeFromProjectReference(projectReference, targetNode))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves a project reference string through IVsSolution to its hierarchy and item, takes
        /// the item's document path, and adds that file to the target as an existing file. It
        /// returns true only when the add reports success.
        /// </summary>
        private bool AddUfbFileToNodeFromProjectReference(string projectRef, HierarchyNode targetNode)
        {
            if (string.IsNullOrEmpty(projectRef))
            {
                throw new ArgumentException(SR.GetString(SR.ParameterCannotBeNullOrEmpty, Thread.CurrentThread.CurrentUICulture),
                                            "projectRef");
            }

            if (targetNode == null)
            {
                throw new ArgumentNullException("targetNode");
            }

            var solution = GetService(typeof(IVsSolution)) as IVsSolution;
            if (solution == null)
            {
                throw new InvalidOperationException();

            }
            uint itemID;
            IVsHierarchy pHier;
            string pbstrRootDir;
            var reasons = new VSUPDATEPROJREFREASON[1];
            int hr = VSConstants.S_OK;

            // A failed lookup throws GetItemOfProjrefException with the solution, the reference
            // and the HRESULT.
            if (ErrorHandler.Failed(hr = solution.GetItemOfProjref(projectRef, out pHier, out itemID, out pbstrRootDir, reasons)))
            {
                throw new GetItemOfProjrefException(solution, projectRef, hr);
            }
            if (pHier == null)
            {
                throw new InvalidOperationException();

            }

            string projectPath;
            ErrorHandler.ThrowOnFailure(((IVsProject)pHier).GetMkDocument(itemID, out projectPath));

            // An item dropped onto itself, compared by path case-insensitively, is refused without
            // changes.
            if (projectPath.Equals(targetNode.Url, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            HierarchyNode addedNode = null;
            EventHandler<HierarchyNodeEventArgs> eh = (sender, e) => addedNode = e.Child;

            string[] newRef = new string[] { projectPath };

            var result = new VSADDRESULT[1];
            result[0] = VSADDRESULT.ADDRESULT_Failure;

            try
            {
                // The child-added handler is attached only for the duration of AddItem and always
                // detached in finally.
                targetNode.OnChildAdded += eh;
                hr = targetNode.ProjectMgr.AddItem(targetNode.ID, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, null, 0,
                    newRef, IntPtr.Zero, result);
            }
            finally
            {
                targetNode.OnChildAdded -= eh;
            }

            // S_OK, S_FALSE and a cancel are not treated as errors, and the outcome then depends
            // on the add result. Failure codes throw, while other success codes such as 2 pass
            // ThrowOnFailure and return false.
            if (hr != VSConstants.S_OK && hr != VSConstants.S_FALSE && hr != OleConstants.OLECMDERR_E_CANCELED)
            {
                ErrorHandler.ThrowOnFailure(hr);
                return false;
            }

            return (result[0] == VSADDRESULT.ADDRESULT_Success);
        }

        /// <summary>
        /// The effect is set to None first, so a refused target reports no drop effect while still
        /// returning S_OK.
        /// </summary>
        public override int DragEnter(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
        {
            pdwEffect = (uint)DropEffect.None;

            int result = (int)VSConstants.S_OK;
            if (CanTargetNodeAcceptDrop(itemid))
            {
                // SourceDraggedOrCut is cleared only for the base call and then restored, so the
                // base implementation does not treat the drag as coming from this project.
                bool oldmDraggedOrCut = SourceDraggedOrCut;
                SourceDraggedOrCut = false;
                result = base.DragEnter(pDataObject, grfKeyState, itemid, ref pdwEffect);
                SourceDraggedOrCut = oldmDraggedOrCut;
            }
            return result;
        }

        public override int Drop(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
        {
            // Returns S_FALSE when the target refuses the drop.
            int result = (int)VSConstants.S_FALSE;

            if (CanTargetNodeAcceptDrop(itemid))
            {
                // Keeps the tree's expand state during the base drop, then expands and selects the
                // target once the drop succeeds.
                using (HierarchyNodeUtils.CreateKeepExpandStateContext(this, true))
                {
                    result = base.Drop(pDataObject, grfKeyState, itemid, ref pdwEffect);
                }
                HierarchyNode targetNode = NodeFromItemId(itemid);
                if (targetNode != null && ErrorHandler.Succeeded(result))
                {
                    HierarchyNodeUtils.SetExpandedState(targetNode, true);
                    HierarchyNodeUtils.SetSelectionState(targetNode, true);
                }
            }

            return result;
        }

        /// <summary>
        /// Write back the updated model after a drop.
        /// </summary>
        public override int OnDropNotify(int fDropped, uint dwEffects)
        {
            // Saves after every drop notification, whether or not anything was actually dropped.
            int result = base.OnDropNotify(fDropped, dwEffects);
            SaveFromSolution();
            return result;
        }

        /// <summary>
        /// Returns null when the item ID is unknown or the node does not implement
        /// ISafetyHierarchyNode.
        /// </summary>
        public ISafetyHierarchyNode GetHierarchyNode(uint itemId)
        {
            var node = NodeFromItemId(itemId);
            return node as ISafetyHierarchyNode;
        }

        /// <summary>
        /// Finds the child by file name. It returns null when no match is found or the match is not
        /// an ISafetyHierarchyNode.
        /// </summary>
        public ISafetyHierarchyNode GetHierarchyNode(string fileName)
        {
            var node = this.FindChild(fileName);
            return node as ISafetyHierarchyNode;
        }

        /// <summary>
        /// Returns null when the stored hierarchy is null or does not implement ITcSysManager5.
        /// </summary>
        public ITcSysManager5 GetSysManagerHierarchy()
        {
            return _sysmanHierachy as ITcSysManager5;
        }

		#endregion
    }
}
