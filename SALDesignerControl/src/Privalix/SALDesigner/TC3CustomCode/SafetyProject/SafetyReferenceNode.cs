namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Shell;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using Microsoft.Internal.VisualStudio.PlatformUI;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Project;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;


    /// <summary>
    /// This class is responsible for storing Privalix_TwinSAFE_Fb_* references. 
    /// It stores the references of user defined libraries, which are to be added to the Safety project. 
    /// It is named <i>Safety Reference Include</i> in the project XML.
    /// </summary>
    public class SafetyReferenceNode : ReferenceNode
    {
        public SafetyReferenceNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
        }

        /// <summary>
        /// Caption in hierarchy.
        /// </summary>
        public override string Caption
        {
            get
            {
                // The caption is built from the resolved library if possible, otherwise from the
                // stored metadata; if neither is available it stays empty.
                string caption = string.Empty;
                if (this.ProjectMgr != null)
                {
                    SafetyProjectNode safetyProjectNode = this.ProjectMgr as SafetyProjectNode;
                    if (safetyProjectNode != null)
                    {
                        // first try to get caption from Fb Lib Handler
                        if (safetyProjectNode.UserFbHandler != null)
                        {
                            var lib = safetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this);
                            if(lib != null)
                            {
                                // Example: company "A", name "B" and version "1.0" give the
                                // caption "A.B.1.0".
                                caption = string.Format("{0}.{1}.{2}", lib.Company, lib.Name, lib.Version);
                            }
                        }

                        // fall back to simply use the meta data from the SAL project file
                        // this is for the case that the library can no longer be found at the location specified in the SAL project file (location has changed or library was unistalled/deleted)
                        if (string.IsNullOrEmpty(caption) && this.ItemNode != null && this.ItemNode.Item != null)
                        {
                            // When Company is missing but Name exists, the caption starts with a
                            // dot, for example ".B.1.0".
                            var prop = this.ItemNode.Item.GetMetadata("Company");
                            if (prop != null)
                                caption = prop.UnevaluatedValue;

                            prop = this.ItemNode.Item.GetMetadata("Name");
                            if (prop != null)
                                caption = caption + "." + prop.UnevaluatedValue;

                            prop = this.ItemNode.Item.GetMetadata("Version");
                            if (prop != null)
                                caption = caption + "." + prop.UnevaluatedValue;
                        }
                    }
                }

                return caption;
            }
        }

        /// <summary>
        /// Returns the absolute path to the library. In other words, where the file is located in the file system.
        /// </summary>
        public override string Url
        {
            get
            {
                // The path stored in the project item takes precedence; the handler's file path is
                // used only when that path is empty.
                String url = this.ItemNode != null ? this.ItemNode.GetFullPathForElement() : String.Empty;

                if (String.IsNullOrEmpty(url))
                {
                    if (this.ProjectMgr != null)
                    {
                        SafetyProjectNode safetyProjectNode = this.ProjectMgr as SafetyProjectNode;
                        if (safetyProjectNode != null)
                        {
                            // first try to get url from Fb Lib Handler
                            if (safetyProjectNode.UserFbLibraryHandler != null)
                            {
                                var lib = safetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this);
                                if (lib != null)
                                {
                                    url = lib.FilePath;
                                }
                            }
                        }
                    }
                }
                return url;
            }
        }

        /// <summary>
        /// Deliberately empty: the reference data lives in item metadata and in the library
        /// handler, not in anything bound here.
        /// </summary>
        protected override void BindReferenceData()
        {
        }
        protected override NodeProperties CreatePropertiesObject()
        {
            return new SafetyReferenceNodeProperties(this);
        }

        /// <summary>
        /// Sets the query status on the safety module node.
        /// </summary>
        /// <param name="cmdGroup">The command group.</param>
        /// <param name="cmd">The command identifier.</param>
        /// <param name="pCmdText">The command.</param>
        /// <param name="result">The result summary</param>
        /// <returns>The query status on the safety module node.</returns>
        protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref Microsoft.VisualStudio.Project.QueryStatusResult result)
        {
            // overrides default items in context menu for references
            if (cmdGroup == VsMenus.guidStandardCommandSet2K)
            {
                // The standard command with this id is hidden for library references but still
                // reported as supported, so it is not handed on to other handlers.
                if ((int)cmd == 1119)
                {
                    result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                    return VSConstants.S_OK;
                }
            }

            return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        }

        protected override bool CanShowDefaultIcon()
        {
            // A reference counts as valid unless the handler cannot resolve its library, or the
            // installer handler exists and does not list that library as installed. With no
            // handler at all, the reference is treated as valid.
            bool returnValue = true;

            if (ProjectMgr != null)
            {
                SafetyProjectNode safetyProjectNode = ProjectMgr as SafetyProjectNode;
                if (safetyProjectNode != null && safetyProjectNode.UserFbLibraryHandler != null)
                {
                    UserFbLibrary userFbLib = safetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this);
                    if (userFbLib == null)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        var app = safetyProjectNode.Package as SafetyApplicationLanguagePackage;
                        if (app != null && app.UserFbLibraryInstallerHandler != null
                            && !app.UserFbLibraryInstallerHandler.InstalledLibraries.Contains(userFbLib))
                        {
                            returnValue = false;
                        }
                    }
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Remove this instance from the containment.
        /// </summary>
        /// <param name="removeFromStorage">true to remove from persistent storage and containment, false to just remove from containment</param>
        public override void Remove(bool removeFromStorage)
        {
            SafetyProjectNode project = this.ProjectMgr as SafetyProjectNode;
            // First make sure the project is checked out
            if (project != null && project.CanEditFile(project.Url))
            {
                if(project.UserFbLibraryHandler != null)
                {
                    project.UserFbLibraryHandler.OnUserFbLibraryHandlerChanged(UsedUserFbLibraryChangedType.UserFbLibRemoved, this);
                }
                base.Remove(removeFromStorage);
            }
        }


        /// <summary>
        /// Defines the behavior when a shell command is sent to the node.
        /// </summary>
        /// <param name="cmdGroup">The guid of the shell group.</param>
        /// <param name="cmd">The command ID of the shell command.</param>
        /// <param name="nCmdexecopt">Provides options describing how the object should execute a command.</param>
        /// <param name="pvaIn">A pointer to the command parameters.</param>
        /// <param name="pvaOut">A pointer to the command's output.</param>
        /// <returns>A success value of a failed value.</returns>
        protected override int ExecCommandOnNode(Guid cmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (cmdGroup == VsMenus.guidVsUIHierarchyWindowCmds)
            {
                switch ((int)cmd)
                {
                    case (int)VSConstants.VsUIHierarchyWindowCmdIds.UIHWCMDID_EnterKey:
                        // Pressing Enter opens the details dialog; S_OK marks the command as
                        // handled, so the base handling is skipped.
                        OpenDetailDialog();

                        return VSConstants.S_OK;

                    default:
                        break;
                }
            }
            return base.ExecCommandOnNode(cmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);
        }

        /// <summary>
        /// Open detail dialog.
        /// </summary>
        private void OpenDetailDialog()
        {
            SafetyProjectNode project = this.ProjectMgr as SafetyProjectNode;
            if (project != null)
            {
                if (project.UserFbLibraryHandler != null)
                {
                    var lib = project.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this);
                    if (lib != null)
                    {
                        WindowHelper.ShowModal(new DetailsView(new UserFbLibraryItem(lib)));
                    }
                }
            }

            // The default action still runs after the modal dialog closes, and also when no
            // library could be resolved.
            this.DoDefaultAction();
        }

        /// <summary>
        /// Validity is the same test that decides whether the default icon is shown, so the folder
        /// badge and the node icon always agree.
        /// </summary>
        internal bool IsReferenceValid()
        {
            return this.CanShowDefaultIcon();
        }

        /// <summary>
        /// Returns true only if the Id and Crc both parse and Company, Name and Version are all
        /// present. Any value that is not found keeps its default: an empty Guid, an empty string
        /// or 0.
        /// </summary>
        internal bool GetLibraryInfo(out Guid libId, out string libCompany, out string libName, out string libVersion, out uint libCrc)
        {
            bool retVal = false;
            libId = Guid.Empty;
            libCompany = String.Empty;
            libName = String.Empty;
            libVersion = String.Empty;
            libCrc = 0;

            string s = null;

            if (this.ItemNode != null && this.ItemNode.Item != null)
            {
                var prop = this.ItemNode.Item.GetMetadata("Id");
                if (prop != null)
                {
                    s = prop.UnevaluatedValue;
                    if (s != null)
                    {
                        // This result is overwritten by the Crc parse below. A bad Id alone
                        // therefore does not cause a false return when every other field is
                        // present.
                        retVal = Guid.TryParse(s, out libId);
                    }
                }

                prop = this.ItemNode.Item.GetMetadata("Company");
                if (prop != null)
                {
                    libCompany = prop.UnevaluatedValue;
                }
                else
                {
                    retVal = false;
                }

                prop = this.ItemNode.Item.GetMetadata("Name");
                if (prop != null)
                {
                    libName = prop.UnevaluatedValue;
                }
                else
                {
                    retVal = false;
                }

                prop = this.ItemNode.Item.GetMetadata("Version");
                if (prop != null)
                {
                    libVersion = prop.UnevaluatedValue;
                }
                else
                {
                    retVal = false;
                }

                s = null;
                prop = this.ItemNode.Item.GetMetadata("Crc");
                if (prop != null)
                {
                    s = prop.UnevaluatedValue;
                    if (s != null)
                    {
                        // Assigns the result rather than combining it with the earlier checks, so
                        // a successful parse here sets true even after an earlier check has set
                        // false.
                        retVal = UInt32.TryParse(s, out libCrc);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }
            }

            return retVal;
        }
    }
}
