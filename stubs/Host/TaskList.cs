// Stand-in for Visual Studio's task list service (SVsTaskList) that the editor's error list
// (016's ErrorListHandler over the VS Shell's ErrorListProvider) registers with: providers are
// registered by cookie, and a refresh reads the provider's task items, which the list then holds.
// Written from the callers; nothing is shown.
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class TaskList : IVsTaskList
    {
        private readonly Dictionary<uint, IVsTaskProvider> providers = new Dictionary<uint, IVsTaskProvider>();
        private readonly Dictionary<uint, List<IVsTaskItem>> items = new Dictionary<uint, List<IVsTaskItem>>();
        private uint lastCookie;

        /// <summary>The task items of every provider as its last refresh gave them.</summary>
        public IEnumerable<IVsTaskItem> Items
        {
            get { foreach (List<IVsTaskItem> list in items.Values) foreach (IVsTaskItem item in list) yield return item; }
        }

        public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie)
        {
            pdwProviderCookie = ++lastCookie;
            providers[pdwProviderCookie] = pProvider;
            items[pdwProviderCookie] = new List<IVsTaskItem>();
            return VSConstants.S_OK;
        }

        public int UnregisterTaskProvider(uint dwProviderCookie)
        {
            items.Remove(dwProviderCookie);
            return providers.Remove(dwProviderCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int RefreshTasks(uint dwProviderCookie)
        {
            IVsTaskProvider provider;
            if (!providers.TryGetValue(dwProviderCookie, out provider))
                return VSConstants.E_INVALIDARG;
            var list = items[dwProviderCookie];
            list.Clear();
            IVsEnumTaskItems enumerator;
            if (ErrorHandler.Succeeded(provider.EnumTaskItems(out enumerator)) && enumerator != null)
            {
                var item = new IVsTaskItem[1];
                var fetched = new uint[1];
                while (enumerator.Next(1, item, fetched) == VSConstants.S_OK && fetched[0] == 1)
                    list.Add(item[0]);
            }
            return VSConstants.S_OK;
        }

        public int RefreshAllProviders()
        {
            foreach (uint cookie in new List<uint>(providers.Keys))
                RefreshTasks(cookie);
            return VSConstants.S_OK;
        }

        public int EnumTaskItems(out IVsEnumTaskItems ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int AutoFilter(VSTASKCATEGORY cat) { return VSConstants.S_OK; }
        public int UpdateProviderInfo(uint dwProviderCookie) { return VSConstants.S_OK; }
        public int SetSilentOutputMode(int fSilent) { return VSConstants.S_OK; }
        public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, Microsoft.VisualStudio.OLE.Interop.IStream pstmOutput, out int pfOutputWritten) { pfOutputWritten = 0; return VSConstants.E_NOTIMPL; }
        public int GetCaretPos(out IVsTaskItem ppItem) { ppItem = null; return VSConstants.S_FALSE; }
        public int GetSelectedTasks(out IVsEnumTaskItems ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int GetTaskItemsWithProvider(out IVsEnumTaskItems ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int RegisterCustomCategory(ref System.Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) { return VSConstants.E_NOTIMPL; }
        public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned) { return VSConstants.E_NOTIMPL; }
        public int AutoFilter2(ref System.Guid guidCustomView) { return VSConstants.S_OK; }
    }
}
