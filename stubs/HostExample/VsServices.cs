// Stands in for the Visual Studio services that the VS Shell library and the packages ask for at
// the start (J01), each a small working implementation: the activity log writes its entries to
// the console.
using System;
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
}
