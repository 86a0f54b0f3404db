/*
 * Creates the editor for the data type configuration: when Visual Studio opens a document,
 * CreateEditorInstance builds a new ProjectDTSConfigDocData and a ProjectDTSConfigDocView over it
 * and hands both back as COM pointers. SetSite has to run first, because the service provider it
 * stores is passed into every document data object and backs GetService. Close disposes that
 * provider.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    /// <summary>
    /// The class GUID equals GuidProjectDTSConfigEditorFactory.
    /// </summary>
    [Guid("19B50A58-188C-4B78-B5F1-F16332FEDFEC")]
    internal sealed class ProjectDTSConfigEditorFactory : IVsEditorFactory, IDisposable, System.IServiceProvider
    {
        public static readonly Guid GuidProjectDTSConfigEditorFactory = new Guid("19B50A58-188C-4B78-B5F1-F16332FEDFEC");
        private ServiceProvider mServiceProvider;
        public const string Extension = ".pdts";

        public int Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        public int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, Microsoft.VisualStudio.Shell.Interop.IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
        {
            Guid ProjectDTSConfigDocumentDataGuid = new Guid("44216ADE-11EE-473E-B079-C1CB2D07B193");
            Guid ProjectDTSConfigViewGuid = new Guid("44216ADE-11EE-473E-B079-C1CB2D07B193");

            const int CREATEDOCFLAGS = (int)(__VSCREATEEDITORFLAGS.CEF_SILENT | __VSCREATEEDITORFLAGS.CEF_OPENFILE);
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pguidCmdUI = ProjectDTSConfigViewGuid;
            pgrfCDW = 0;
            pbstrEditorCaption = null;

            // The request has to carry CEF_SILENT or CEF_OPENFILE; a flag word with neither bit is
            // rejected.
            if ((grfCreateDoc & CREATEDOCFLAGS) == 0)
            {
                return VSConstants.E_INVALIDARG;
            }

            // Existing document data is never reused, so a request that supplies one gets
            // VS_E_INCOMPATIBLEDOCDATA.
            if (punkDocDataExisting != IntPtr.Zero)
            {
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            }

            //create new instances:

            ProjectDTSConfigDocData doc = new ProjectDTSConfigDocData(this.mServiceProvider, pvHier, itemid, ProjectDTSConfigDocumentDataGuid);

            // The view wraps the same doc data, which carries the Guid it later reports as its
            // class ID.
            ProjectDTSConfigDocView docView = new ProjectDTSConfigDocView(doc);

            //return interface pointers:
            ppunkDocData = Marshal.GetIUnknownForObject(doc);
            // Each pointer comes from Marshal.GetIUnknownForObject with its reference count
            // raised, and ownership passes to the caller.
            ppunkDocView = Marshal.GetIUnknownForObject(docView);

            pbstrEditorCaption = string.Empty;
            return VSConstants.S_OK;
        }

        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            pbstrPhysicalView = null;
            // Only the primary logical view is supported, mapped to a null physical view; other
            // views get E_NOTIMPL.
            if (VSConstants.LOGVIEWID_Primary == rguidLogicalView)
            {
                return VSConstants.S_OK;
            }
            else
            {
                return VSConstants.E_NOTIMPL;
            }
        }

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            this.mServiceProvider = new ServiceProvider(psp);
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            // The null check lets Close or Dispose run before SetSite.
            if (this.mServiceProvider != null)
            {
                this.mServiceProvider.Dispose();
            }
        }

        public object GetService(Type serviceType)
        {
            return this.mServiceProvider.GetService(serviceType);
        }
    }
}
