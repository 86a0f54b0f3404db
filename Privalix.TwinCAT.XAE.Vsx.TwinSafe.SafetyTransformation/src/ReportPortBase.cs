/*
 * Shared base of the error and warning ports. It keeps two separate lists, plain text lines and
 * structured ReportItems. GetReport and GetReportItems return the live lists, not copies, so
 * callers must read them before Flush clears both.
 */
using System;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    // Contains functionality of ErrorPort and WarnPort

    public abstract class ReportPortBase : ModulePortBase
    {
        private List<String> mTextItems = new List<string>();
        private List<ReportItem> mReportItems = new List<ReportItem>();

        public ReportPortBase(PipelineModuleBase module) : base(module)
        {
        }

        public void AddItem(string str)
        {
            mTextItems.Add(str);
        }

        /// <summary>
        /// Stamps the owning module's file and name onto the item. A caller's own mFile or
        /// mCausedBy is overwritten.
        /// </summary>
        public virtual void AddItem(ReportItem item)
        {
            item.mFile = mModule.mAssociateFilename; item.mCausedBy = mModule.GetName();
            mReportItems.Add(item);
        }


        public List<String> GetReport()
        {
            return mTextItems;
        }

        public List<ReportItem> GetReportItems()
        {
            return mReportItems;
        }

        /// <summary>
        /// DoReportAll calls this after copying items to TrafoObject. The AddRange there keeps the
        /// items alive in that object after this clear.
        /// </summary>
        public void Flush()
        {
            mTextItems.Clear();
            mReportItems.Clear();
        }
    }
}
