/*
 * Error-list entry for a group configuration problem: it records the group folder and its
 * configuration file, and on activation opens that configuration in its editor and switches the
 * view to the tab held in TabTypeToNavigateTo. Opening goes through the file node's
 * DocumentManager and reuses document data that is already loaded. The tab switch happens only
 * once a window frame exists and its view is a GroupConfigDocView. TabTypeToNavigateTo is read
 * only in NavigateToElement, so it must be set before the entry is activated.
 */
using System;
using System.Runtime.InteropServices;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    /// <summary>
    /// Class: GroupErrorListTask
    /// </summary>
    internal class GroupErrorListTask : GeneralErrorTask
    {
        #region Properties private

        /// <summary>
        /// The group folder; its project manager becomes the task's hierarchy item.
        /// </summary>
        private SafetyFolderNode mGroupFolderNode;
        private SafetyFolderNode GroupFolderNode
        {
            get { return this.mGroupFolderNode; }
            set { this.mGroupFolderNode = value; }
        }

        /// <summary>
        /// Configuration file of the group; when null, activation opens nothing and no tab is
        /// switched.
        /// </summary>
        private SafetyFileNode mGrpConfigSafetyFileNode;
        private SafetyFileNode GrpConfigSafetyFileNode
        {
            get { return this.mGrpConfigSafetyFileNode; }
            set { this.mGrpConfigSafetyFileNode = value; }
        }

        /// <summary>
        /// Property TabTypeToNavigateTo
        /// </summary>
        public GroupConfigBaseTabViewModel.GroupConfigViewModelTabType TabTypeToNavigateTo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor: GroupErrorListTask
        /// </summary>
        /// <param name="text"></param>
        /// <param name="category"></param>
        /// <param name="subCat"></param>
        /// <param name="groupFolderNode"></param>
        /// <param name="grpconfigNode"></param>
        public GroupErrorListTask(string text, TaskErrorCategory category, string subCat, SafetyFolderNode groupFolderNode, SafetyFileNode grpconfigNode)
        {
            // A group whose configuration cannot be loaded has no config node (the verifier passes
            // null): the task then names no document.
            this.GroupFolderNode = groupFolderNode;
            this.GrpConfigSafetyFileNode = grpconfigNode;
            this.Text = text;
            this.ErrorCategory = category;
            this.Document = this.GrpConfigSafetyFileNode?.Url;
            this.SubCat = subCat;
            // groupFolderNode must not be null, since its ProjectMgr is read here; the project,
            // not the configuration file, becomes the hierarchy item.
            this.HierarchyItem = (IVsHierarchy)this.GroupFolderNode.ProjectMgr;
        }

        #endregion

        #region Methods public

        /// <summary>
        /// <see cref="Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.GeneralErrorTask.NavigateToElement"/>
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            // Stays null when there is no config node or no document manager, which skips the tab
            // switch below.
            IVsWindowFrame windowFrame = null;

            if (this.GrpConfigSafetyFileNode != null)
            {
                DocumentManager docMgr = this.GrpConfigSafetyFileNode.GetDocumentManager();
                if (docMgr != null)
                {
                    bool isOpen, isOrdinaryView;
                    bool isOpenedByUs;
                    uint itemId;
                    IVsPersistDocData docData;


                    //Check to see if it is already open within the project
                    docMgr.GetDocInfo(out isOpen, out isOrdinaryView, out isOpenedByUs, out itemId, out docData);

                    // Zero means no existing document data is handed to Open.
                    IntPtr docDataPointer = IntPtr.Zero;
                    try
                    {
                        if (docData != null)
                        {
                            // GetIUnknownForObject adds a COM reference, which the finally block
                            // releases after Open, whether Open succeeds or throws.
                            docDataPointer = Marshal.GetIUnknownForObject(docData); //faster, because this doesn't invoke QueryInterface
                        }

                        // Use logical view on open, this is familiar to the user
                        Guid logicalView = VSConstants.LOGVIEWID_Primary;

                        docMgr.Open(ref logicalView, docDataPointer, out windowFrame, WindowFrameShowAction.Show);
                    }
                    finally
                    {
                        if (IntPtr.Zero != docDataPointer)
                        {
                            Marshal.Release(docDataPointer);
                        }
                    }
                }
            }

            // Tab-switch failures are only traced; the document stays open on whatever tab it
            // showed.
            try
            {
                if (windowFrame != null)
                {
                    object view;
                    // The frame's DocView property gives its view object; any view that is not a
                    // GroupConfigDocView is ignored by the cast below.
                    windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out view);
                    GroupConfigDocView groupConfigView = view as GroupConfigDocView;

                    if (groupConfigView != null)
                    {
                        groupConfigView.ActivateViewModel(this.TabTypeToNavigateTo);
                    }
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("Could not switch to tab " + this.TabTypeToNavigateTo.ToString());
            }
        }

        #endregion
    }
}
