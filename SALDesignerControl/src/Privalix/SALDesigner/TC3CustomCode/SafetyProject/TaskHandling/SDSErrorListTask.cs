/*
 * An Error List entry that points at an alias device inside a safety file. It fills the base task
 * fields itself from the device's file node, and when activated opens that file in its primary
 * editor and asks the alias device view to switch to the recorded tab for this device. The short
 * constructor records the tab as None.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    public class SDSErrorListTask : GeneralErrorTask
    {
        /// <summary>
        /// The device the entry refers to; its SafetyFileNode supplies the document, hierarchy item
        /// and document manager.
        /// </summary>
        public AliasDevice AliasDevice
        {
            get;
            set;
        }

        /// <summary>
        /// Tab passed to ActivateViewModel when the entry is activated.
        /// </summary>
        public AliasDeviceTabViewModel.AliasDeviceViewModelTabType TabTypeToNavigateTo
        {
            get;
            set;
        }

        public SDSErrorListTask(string text, TaskErrorCategory category, string subCat, AliasDevice aliasDevice) :
            this(text, category, subCat, aliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.None)
        {
        }

        /// <summary>
        /// aliasDevice and its SafetyFileNode must be non-null here, since both are read to set
        /// Document and HierarchyItem.
        /// </summary>
        public SDSErrorListTask(string text, TaskErrorCategory category, string subCat, AliasDevice aliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType tabTypeToNavigateTo)
        {
            AliasDevice = aliasDevice;
            TabTypeToNavigateTo = tabTypeToNavigateTo;
            Text = text;
            ErrorCategory = category;
            Document = AliasDevice.SafetyFileNode.Url;
            SubCat = subCat;
            HierarchyItem = AliasDevice.SafetyFileNode;
        }

        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            if (AliasDevice != null && AliasDevice.SafetyFileNode != null)
            {
                IVsWindowFrame windowFrame;
                Guid viewType = VSConstants.LOGVIEWID_Primary;
                var documentManager = AliasDevice.SafetyFileNode.GetDocumentManager();
                if (documentManager != null)
                {
                    // The pointer holds a COM reference from GetIUnknownForObject and is released
                    // in the finally block whatever Open does.
                    IntPtr docDataPointer = IntPtr.Zero;
                    try
                    {
                        // Failures while reading the doc info are swallowed, and Open then gets a
                        // zero pointer instead of existing doc data.
                        try
                        {
                            bool isOpen, isVisible, isDirty;
                            uint docCookie;
                            IVsPersistDocData docData = null;
                            documentManager.GetDocInfo(out isOpen, out isVisible, out isDirty, out docCookie, out docData);
                            if (docData != null)
                            {
                                docDataPointer = Marshal.GetIUnknownForObject(docData);
                            }
                        }
                        catch { }

                        // Opens or shows the file in the primary view and returns its frame for
                        // the tab switch below.
                        documentManager.Open(ref viewType, docDataPointer, out windowFrame, WindowFrameShowAction.Show);
                    }
                    finally
                    {
                        if (IntPtr.Zero != docDataPointer)
                        {
                            Marshal.Release(docDataPointer);
                        }
                    }

                    try
                    {
                        // The frame's doc view is asked to switch tabs only when it is an
                        // AliasDeviceDocView; any failure there is only traced with the tab name.
                        if (windowFrame != null)
                        {
                            object docView;
                            windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);
                            var viewModel = docView as AliasDeviceDocView;
                            if (viewModel != null)
                            {
                                viewModel.ActivateViewModel(TabTypeToNavigateTo, AliasDevice);
                            }
                        }
                    }
                    catch
                    {
                        Trace.WriteLine("Could not switch to tab " + TabTypeToNavigateTo.ToString());
                    }
                }
            }
        }
    }
}
