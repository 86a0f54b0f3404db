// Stand-in for Visual Studio's task list service (SVsTaskList) behind the error list that the
// safety project writes its verification and download messages to (ErrorListProvider): providers
// register and refresh; a refresh reads the provider's tasks, which the host then holds as its
// error list (Items: the text of each task). Written from the callers in 013 and 016.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class TaskList : IVsTaskList
    {
        private readonly Dictionary<uint, IVsTaskProvider> mProviders = new Dictionary<uint, IVsTaskProvider>();
        private uint mLastCookie;

        /// <summary>The text of the tasks the providers held at their last refresh.</summary>
        public readonly List<string> Items = new List<string>();

        public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie)
        {
            pdwProviderCookie = ++mLastCookie;
            mProviders[pdwProviderCookie] = pProvider;
            return VSConstants.S_OK;
        }

        public int UnregisterTaskProvider(uint dwProviderCookie)
        {
            mProviders.Remove(dwProviderCookie);
            return VSConstants.S_OK;
        }

        public int RefreshTasks(uint dwProviderCookie)
        {
            Items.Clear();
            foreach (IVsTaskProvider provider in mProviders.Values)
            {
                IVsEnumTaskItems items;
                if (provider.EnumTaskItems(out items) != VSConstants.S_OK || items == null) continue;
                var item = new IVsTaskItem[1];
                var fetched = new uint[1];
                while (items.Next(1, item, fetched) == VSConstants.S_OK && fetched[0] == 1)
                {
                    string text;
                    item[0].get_Text(out text);
                    Items.Add(text);
                }
            }
            return VSConstants.S_OK;
        }

        // Not called by the project: filters, output, custom categories.
        public int UpdateProviderInfo(uint dwProviderCookie) { return VSConstants.S_OK; }
        public int SetSilentOutputMode(int fSilent) { return VSConstants.S_OK; }
        public int EnumTaskItems(out IVsEnumTaskItems ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int AutoFilter(VSTASKCATEGORY cat) { return VSConstants.E_NOTIMPL; }
        public int AutoFilter2(ref Guid guidCustomView) { return VSConstants.E_NOTIMPL; }
        public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, Microsoft.VisualStudio.OLE.Interop.IStream pstmOutput, out int pfOutputWritten) { pfOutputWritten = 0; return VSConstants.E_NOTIMPL; }
        public int RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) { return VSConstants.E_NOTIMPL; }
        public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned) { return VSConstants.E_NOTIMPL; }
    }
}
