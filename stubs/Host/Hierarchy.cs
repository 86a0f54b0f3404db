// Stand-in for the hierarchy side of the automation host's system manager: the host's tree as
// Visual Studio sees it (IVsHierarchy), in which a safety project is nested under a tree item. The
// nested project asks it for the name of the item it sits under and for that item's parent; item
// ids are the tree item ids; the root answers the host project's folder. Sites, events and
// canonical names are not kept.
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Host
{
    public partial class SystemManager : IVsHierarchy
    {
        private ITcSmTreeItem ItemOf(uint itemid)
        {
            return All().FirstOrDefault(i => IdOf(i) == itemid);
        }

        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            pvar = null;
            if (itemid == VSConstants.VSITEMID_ROOT)
            {
                switch ((__VSHPROPID)propid)
                {
                    case __VSHPROPID.VSHPROPID_Name:
                    case __VSHPROPID.VSHPROPID_Caption: pvar = "System Manager"; return VSConstants.S_OK;
                    case __VSHPROPID.VSHPROPID_Parent: pvar = unchecked((int)VSConstants.VSITEMID_NIL); return VSConstants.S_OK;
                    case __VSHPROPID.VSHPROPID_FirstChild: pvar = (int)IdOf(roots.First()); return VSConstants.S_OK;
                    case __VSHPROPID.VSHPROPID_ProjectDir:
                        if (ProjectFile == null) break;
                        pvar = Path.GetDirectoryName(Path.GetFullPath(ProjectFile)) + Path.DirectorySeparatorChar;
                        return VSConstants.S_OK;
                }
                return VSConstants.DISP_E_MEMBERNOTFOUND;
            }
            ITcSmTreeItem item = ItemOf(itemid);
            if (item == null)
                return VSConstants.E_INVALIDARG;
            switch ((__VSHPROPID)propid)
            {
                case __VSHPROPID.VSHPROPID_Name:
                case __VSHPROPID.VSHPROPID_Caption:
                    pvar = item.Name;
                    return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_Parent:
                    pvar = item.Parent == null ? unchecked((int)VSConstants.VSITEMID_ROOT) : (int)IdOf(item.Parent);
                    return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_FirstChild:
                    ITcSmTreeItem first = ((item as TreeItem)?.ChildrenAndVariables() ?? item.OfType<ITcSmTreeItem>()).FirstOrDefault();
                    pvar = first == null ? unchecked((int)VSConstants.VSITEMID_NIL) : (int)IdOf(first);
                    return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_NextSibling:
                    var siblings = item.Parent == null ? roots.Cast<ITcSmTreeItem>().ToList() : ((item.Parent as TreeItem)?.ChildrenAndVariables() ?? item.Parent.OfType<ITcSmTreeItem>()).ToList();
                    int index = siblings.IndexOf(item);
                    pvar = index + 1 < siblings.Count ? (int)IdOf(siblings[index + 1]) : unchecked((int)VSConstants.VSITEMID_NIL);
                    return VSConstants.S_OK;
            }
            return VSConstants.DISP_E_MEMBERNOTFOUND;
        }

        public int SetSite(IServiceProvider psp) { return VSConstants.S_OK; }
        public int GetSite(out IServiceProvider ppSP) { ppSP = null; return VSConstants.E_NOTIMPL; }
        public int QueryClose(out int pfCanClose) { pfCanClose = 1; return VSConstants.S_OK; }
        public int Close() { return VSConstants.S_OK; }
        public int GetGuidProperty(uint itemid, int propid, out Guid pguid) { pguid = Guid.Empty; return VSConstants.DISP_E_MEMBERNOTFOUND; }
        public int SetGuidProperty(uint itemid, int propid, ref Guid rguid) { return VSConstants.DISP_E_MEMBERNOTFOUND; }
        public int SetProperty(uint itemid, int propid, object var) { return VSConstants.DISP_E_MEMBERNOTFOUND; }
        public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
        {
            ppHierarchyNested = IntPtr.Zero;
            pitemidNested = VSConstants.VSITEMID_NIL;
            return VSConstants.E_FAIL;
        }
        public int GetCanonicalName(uint itemid, out string pbstrName) { pbstrName = null; return VSConstants.E_NOTIMPL; }
        public int ParseCanonicalName(string pszName, out uint pitemid) { pitemid = VSConstants.VSITEMID_NIL; return VSConstants.E_NOTIMPL; }
        public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) { pdwCookie = 0; return VSConstants.S_OK; }
        public int UnadviseHierarchyEvents(uint dwCookie) { return VSConstants.S_OK; }
        public int Unused0() { return VSConstants.E_NOTIMPL; }
        public int Unused1() { return VSConstants.E_NOTIMPL; }
        public int Unused2() { return VSConstants.E_NOTIMPL; }
        public int Unused3() { return VSConstants.E_NOTIMPL; }
        public int Unused4() { return VSConstants.E_NOTIMPL; }
    }
}
