/*
 * Error-list entry tied to a target system's multi-setting: the constructor prefixes the message
 * with the multi-setting id or with a generic multi-setting label and binds the entry to the
 * multi-setting file. Activation opens that file and asks its view to select the stored id.
 * Navigation runs in a fixed order: query the document manager for already loaded doc data, open
 * the primary logical view, release the COM pointer, then activate the view model in the
 * MultiSettingDocView. Unlike the group task, a failure while reading document info does not stop
 * the file from being opened.
 */
using System;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    /// <summary>
    /// Class: MultiSettingErrorListTask
    /// </summary>
    public class MultiSettingErrorListTask : GeneralErrorTask
    {
        #region Properties public

        /// <summary>
        /// Property MultiSetting
        /// </summary>
        public MultiSetting MultiSetting { get; private set; }

        /// <summary>
        /// Property MultiSettingId
        /// </summary>
        public int MultiSettingId { get; private set; }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Constructor: MultiSettingErrorListTask
        /// </summary>
        /// <param name="text"></param>
        /// <param name="category"></param>
        /// <param name="subCat"></param>
        /// <param name="spn"></param>
        /// <param name="tsc"></param>
        public MultiSettingErrorListTask(string text, TaskErrorCategory category, string subCat, SafetyProjectNode spn, TargetSystemConfig tsc)
        {
            // spn and tsc must not be null, as both are dereferenced here.
            this.MultiSetting = spn.MultiSettingHandler.GetMultiSetting(false);
            this.MultiSettingId = tsc.MultiSettingId;

            if (tsc.IsMultiSetting)
            {
                // For example, id 3 and text "Missing input" give "MS_3: Missing input".
                this.Text = string.Format("MS_{0}: {1}", this.MultiSettingId, text);
            }
            else
            {
                // Configurations that are not multi-settings use the localized multi-setting label
                // as prefix instead of an id.
                this.Text = string.Format("{0}: {1}", Resources.MultiSetting_MultiSetting, text);
            }

            // MultiSetting must be non-null here; a missing file node leaves Document and
            // HierarchyItem null.
            SafetyFileNode sfn = this.MultiSetting.SafetyFileNode;

            this.ErrorCategory = category;
            this.Document = sfn != null ? sfn.Url : null;
            this.SubCat = subCat;
            this.HierarchyItem = sfn;
        }

        #endregion //Constructors

        #region Methods public

        /// <summary>
        /// <see cref="Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.GeneralErrorTask.NavigateToElement"/>
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            // The null-conditional chain turns activation into a no-op when there is no
            // multi-setting or no file node.
            SafetyFileNode sfn = this.MultiSetting?.SafetyFileNode;

            if (sfn != null)
            {
                IVsWindowFrame windowFrame = null;
                Guid logicalView = VSConstants.LOGVIEWID_Primary;
                DocumentManager docMgr = sfn.GetDocumentManager();

                if (docMgr != null)
                {
                    IntPtr docDataPointer = IntPtr.Zero;

                    // Errors while reading document info are swallowed, so Open still runs,
                    // receiving IntPtr.Zero instead of existing doc data.
                    try
                    {
                        bool isOpen = false;
                        bool isOrdinaryView = false;
                        bool isOpenedByUs = false;
                        uint itemId = 0;
                        IVsPersistDocData docData = null;

                        //Check to see if it is already open within the project
                        docMgr.GetDocInfo(out isOpen, out isOrdinaryView, out isOpenedByUs, out itemId, out docData);

                        // This pointer carries an extra COM reference from GetIUnknownForObject;
                        // the finally block after Open releases it.
                        if (docData != null)
                        {
                            //faster, because this doesn't invoke QueryInterface
                            docDataPointer = Marshal.GetIUnknownForObject(docData);
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Use logical view on open, this is familiar to the user
                        docMgr.Open(ref logicalView, docDataPointer, out windowFrame, WindowFrameShowAction.Show);
                    }
                    finally
                    {
                        if (IntPtr.Zero != docDataPointer)
                        {
                            Marshal.Release(docDataPointer);
                        }
                    }

                    // Only a MultiSettingDocView can select the id; failures are traced and the
                    // file stays open.
                    try
                    {
                        if (windowFrame != null)
                        {
                            object view;
                            windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out view);
                            MultiSettingDocView multiSettingView = view as MultiSettingDocView;

                            if (multiSettingView != null)
                            {
                                multiSettingView.ActivateViewModel(this.MultiSettingId);
                            }
                        }
                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine("Could not switch to Multi Setting Id " + this.MultiSettingId.ToString());
                    }
                }
            }
        }

        #endregion //Methods
    }
}
