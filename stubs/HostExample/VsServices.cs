// Stands in for the Visual Studio services that the VS Shell library and the packages ask for at
// the start (J01), each a small working implementation: the activity log writes its entries to
// the console; the selection monitor keeps the current selection (none until the host sets one)
// and the UI contexts.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace HostExample
{
    /// <summary>Visual Studio's activity log (SVsActivityLog): each entry is written to the console.</summary>
    internal class ActivityLog : IVsActivityLog
    {
        public int LogEntry(uint actType, string pszSource, string pszDescription)
        {
            Console.WriteLine("Log: {0} {1}: {2}", (__ACTIVITYLOG_ENTRYTYPE)actType, pszSource, pszDescription);
            return VSConstants.S_OK;
        }

        public int LogEntryGuid(uint actType, string pszSource, string pszDescription, Guid guid)
        {
            return LogEntry(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid));
        }

        public int LogEntryHr(uint actType, string pszSource, string pszDescription, int hr)
        {
            return LogEntry(actType, pszSource, string.Format("{0} (hr 0x{1:X8})", pszDescription, hr));
        }

        public int LogEntryGuidHr(uint actType, string pszSource, string pszDescription, Guid guid, int hr)
        {
            return LogEntryHr(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), hr);
        }

        public int LogEntryPath(uint actType, string pszSource, string pszDescription, string pszPath)
        {
            return LogEntry(actType, pszSource, string.Format("{0} [{1}]", pszDescription, pszPath));
        }

        public int LogEntryGuidPath(uint actType, string pszSource, string pszDescription, Guid guid, string pszPath)
        {
            return LogEntryPath(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), pszPath);
        }

        public int LogEntryHrPath(uint actType, string pszSource, string pszDescription, int hr, string pszPath)
        {
            return LogEntryPath(actType, pszSource, string.Format("{0} (hr 0x{1:X8})", pszDescription, hr), pszPath);
        }

        public int LogEntryGuidHrPath(uint actType, string pszSource, string pszDescription, Guid guid, int hr, string pszPath)
        {
            return LogEntryHrPath(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), hr, pszPath);
        }
    }

    /// <summary>Visual Studio's selection monitor (SVsShellMonitorSelection): the current selection and the UI contexts.</summary>
    internal class MonitorSelection : IVsMonitorSelection
    {
        private readonly List<Guid> contexts = new List<Guid>();
        private readonly HashSet<uint> active = new HashSet<uint>();
        private readonly List<IVsSelectionEvents> sinks = new List<IVsSelectionEvents>();

        /// <summary>The selected hierarchy (null: nothing selected) and item.</summary>
        public IVsHierarchy Hierarchy { get; set; }
        public uint ItemId { get; set; } = VSConstants.VSITEMID_ROOT;

        public int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC)
        {
            ppHier = Hierarchy == null ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(Hierarchy, typeof(IVsHierarchy));
            pitemid = Hierarchy == null ? VSConstants.VSITEMID_NIL : ItemId;
            ppMIS = null;
            ppSC = IntPtr.Zero;
            return VSConstants.S_OK;
        }

        public int GetCurrentElementValue(uint elementid, out object pvarValue)
        {
            pvarValue = null;
            return VSConstants.S_OK;
        }

        public int GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie)
        {
            if (!contexts.Contains(rguidCmdUI))
                contexts.Add(rguidCmdUI);
            pdwCmdUICookie = (uint)contexts.IndexOf(rguidCmdUI) + 1;
            return VSConstants.S_OK;
        }

        public int IsCmdUIContextActive(uint dwCmdUICookie, out int pfActive)
        {
            pfActive = active.Contains(dwCmdUICookie) ? 1 : 0;
            return VSConstants.S_OK;
        }

        public int SetCmdUIContext(uint dwCmdUICookie, int fActive)
        {
            if (fActive != 0)
                active.Add(dwCmdUICookie);
            else
                active.Remove(dwCmdUICookie);
            return VSConstants.S_OK;
        }

        public int AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie)
        {
            sinks.Add(pSink);
            pdwCookie = (uint)sinks.Count;
            return VSConstants.S_OK;
        }

        public int UnadviseSelectionEvents(uint dwCookie)
        {
            if (dwCookie > 0 && dwCookie <= sinks.Count)
                sinks[(int)dwCookie - 1] = null;
            return VSConstants.S_OK;
        }
    }
}
