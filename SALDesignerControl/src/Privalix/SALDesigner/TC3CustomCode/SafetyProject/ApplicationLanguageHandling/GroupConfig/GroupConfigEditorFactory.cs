/*
 * Creates group configuration editors for Visual Studio. Once sited, each CreateEditorInstance
 * call builds new document data and a window pane on it, and returns both as COM IUnknown
 * pointers. Only the primary logical view is mapped. Close disposes the service provider wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;

[Guid("44216ADE-11EE-473E-B079-C1CB2D07B193")]
internal sealed class GroupConfigEditorFactory : IVsEditorFactory, IDisposable, IServiceProvider
{
    /// <summary>
    /// Set by SetSite. CreateEditorInstance and GetService depend on it, so siting must come first.
    /// </summary>
    private ServiceProvider mServiceProvider;

    public const string Extension = ".grp";

    public static readonly Guid GuidGroupConfigEditorFactory = new Guid("44216ADE-11EE-473E-B079-C1CB2D07B193");

    public int Close()
    {
        Dispose();
        return 0;
    }

    public int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
    {
        Guid guid = new Guid("44216ADE-11EE-473E-B079-C1CB2D07B193");
        Guid guidNull = new Guid("44216ADE-11EE-473E-B079-C1CB2D07B193");
        ppunkDocView = IntPtr.Zero;
        ppunkDocData = IntPtr.Zero;
        pguidCmdUI = guidNull;
        pgrfCDW = 0;
        pbstrEditorCaption = null;
        // Returns an error code when neither bit of mask 6 is set in the creation flags.
        if ((grfCreateDoc & 6u) == 0)
        {
            return -2147024809;
        }
        // Existing document data is refused; every editor gets its own GroupConfigDocData.
        if (punkDocDataExisting != IntPtr.Zero)
        {
            return -2147213334;
        }
        // Passing the factory id means GetGuidEditorType on the document data reports this
        // factory.
        GroupConfigDocData groupConfigDocData = new GroupConfigDocData(mServiceProvider, pvHier, itemid, guid);
        GroupConfigDocView groupConfigDocView = new GroupConfigDocView(groupConfigDocData);
        ppunkDocData = Marshal.GetIUnknownForObject(groupConfigDocData);
        ppunkDocView = Marshal.GetIUnknownForObject(groupConfigDocView);
        pbstrEditorCaption = string.Empty;
        return 0;
    }

    public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
    {
        pbstrPhysicalView = null;
        // Only the primary view succeeds, with a null physical view; any other view returns an
        // error code.
        if (VSConstants.LOGVIEWID_Primary == rguidLogicalView)
        {
            return 0;
        }
        return -2147467263;
    }

    public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
    {
        mServiceProvider = new ServiceProvider(psp);
        return 0;
    }

    public void Dispose()
    {
        // Does nothing if SetSite was never called.
        if (mServiceProvider != null)
        {
            mServiceProvider.Dispose();
        }
    }

    public object GetService(Type serviceType)
    {
        return mServiceProvider.GetService(serviceType);
    }
}
