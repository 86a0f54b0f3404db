/*
 * Creates the multi setting editor for the shell. SetSite stores a service provider, and
 * CreateEditorInstance builds a fresh MultiSettingDocData and MultiSettingDocView pair for a file
 * and returns both as COM IUnknown pointers. Only the primary logical view is mapped, and a
 * request that brings existing document data is refused. Close disposes the service provider.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// The same GUID is held in mGuidMultiSettingEditorFactory and given to every document data as
    /// its class ID.
    /// </summary>
    [Guid("A8ECEB8C-FFFB-44CD-9662-95D0712B4112")]
    internal sealed class MultiSettingEditorFactory : IVsEditorFactory, IDisposable, IServiceProvider
    {
        private static readonly Guid mGuidMultiSettingEditorFactory = new Guid("A8ECEB8C-FFFB-44CD-9662-95D0712B4112");
        private ServiceProvider mServiceProvider;

        #region IVsEditorFactory Members

        public int Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        public int CreateEditorInstance(
           uint grfCreateDoc,
           string pszMkDocument,
           string pszPhysicalView,
           IVsHierarchy pvHier,
           uint itemid,
           IntPtr punkDocDataExisting,
           out IntPtr ppunkDocView,
           out IntPtr ppunkDocData,
           out string pbstrEditorCaption,
           out Guid pguidCmdUI,
           out int pgrfCDW)
        {
            // The factory GUID serves as both the editor GUID handed to the document data and the
            // command UI GUID returned to the shell.
            Guid viewGuid = mGuidMultiSettingEditorFactory;
            Guid editorFactory = mGuidMultiSettingEditorFactory;
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pguidCmdUI = editorFactory;
            pgrfCDW = 0;
            pbstrEditorCaption = null;

            // Validate inputs
            if ((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0)
            {
                // The call is accepted when CEF_OPENFILE or CEF_SILENT is set; with neither flag
                // it gets E_INVALIDARG and both out pointers stay zero.
                return VSConstants.E_INVALIDARG;
            }

            if (punkDocDataExisting != IntPtr.Zero)
            {
                // We don't support this scenario (opening the same file in 2 windows)
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            }

            MultiSettingDocData docData;
            MultiSettingDocView docView;

            // Create the Document (editor)
            docData = new MultiSettingDocData(mServiceProvider, pvHier, itemid, viewGuid);
            docView = new MultiSettingDocView(docData);
            // GetIUnknownForObject adds a reference to each returned pointer, and the caller owns
            // those references.
            ppunkDocData = Marshal.GetIUnknownForObject(docData);
            ppunkDocView = Marshal.GetIUnknownForObject(docView);

            // Return the view and docdata objects
            pbstrEditorCaption = string.Empty; // this is the Physical View name.

            return VSConstants.S_OK;
        }

        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            pbstrPhysicalView = null;    // initialize out parameter

            // we support only a single physical view
            if (VSConstants.LOGVIEWID_Primary == rguidLogicalView)
            {
                // The primary view is answered with a null physical view name; every other logical
                // view gets E_NOTIMPL.
                return VSConstants.S_OK;        // primary view uses NULL as pbstrPhysicalView
            }
            return VSConstants.E_NOTIMPL;   // you must return NULL when NULL is the only supported physical view
        }

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            // CreateEditorInstance hands this provider to each document data, so SetSite must run
            // before any editor is created.
            mServiceProvider = new ServiceProvider(psp);
            return VSConstants.S_OK;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Dispose the service provider
            if (mServiceProvider != null)
            {
                mServiceProvider.Dispose();
            }
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            return mServiceProvider.GetService(serviceType);
        }

        #endregion
    }
}
