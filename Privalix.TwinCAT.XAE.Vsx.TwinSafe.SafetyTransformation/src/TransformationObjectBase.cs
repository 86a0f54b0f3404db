/*
 * Carries the state of one transformation. It holds name lists that parts of the transformation
 * consult (pure functions, forbidden identifiers and type names) and two ReportItem lists, for
 * user reports and internal reports. Success and UserErrorCount summarize those reports, and the
 * Is* helpers look names up in the lists. Clone throws unless a subclass overrides it.
 * RegexTrafoRule is a separate plain holder for one regex-based rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    // Contains information about a transformation
    // Can be crearted at every pipeline-stage and contains current information

    public abstract class TransformationObjectBase : ICloneable
    {
        // A list of functions, that are allowed to be ignored in the syntax tree when they are present as standalone expressions in the code
        // E.g.: SplPlcBitAccessToBool(myBool.0); <- can by  "erased" when found in standalone conext
        public List<string> mPureFunctions { get; set; }

        public List<string> mGlobalPureFunctions { get; set; }
        public List<string> mForbiddenIdentifiers { get; set; }
        public List<string> mForbiddenTypenames { get; set; }
        public List<ReportItem> mUserReport { get; set; }
        public List<ReportItem> mInternalReport { get; set; }


        public List<ReportItem> GetReports()
        {
            // Returns a new list with user items first, then internal items. Changing the result
            // does not change either source list.
            return new List<ReportItem>(mUserReport.Concat(mInternalReport));
        }

        /// <summary>
        /// Any Error item returns Errors at once. Otherwise any Warning gives Warnings, and items
        /// at other levels do not change the status. For example, the levels [Warning, Warning]
        /// give Warnings, and [Warning, Error] gives Errors when the Error item is reached.
        /// </summary>
        public TransformationSuccess Success()
        {
            TransformationSuccess status = TransformationSuccess.OK;
            
            foreach (ReportItem item in mUserReport.Concat(mInternalReport))
            {
                switch (item.mLevel)
                {
                    case ReportItemLevel.Warning:
                        if (status == TransformationSuccess.OK)
                            status = TransformationSuccess.Warnings;
                        break;
                    case ReportItemLevel.Error:
                        return TransformationSuccess.Errors;

                }
            }
            return status;
        }


        /// <summary>
        /// Counts Error-level items in the user report only. Internal items are ignored.
        /// </summary>
        public int UserErrorCount()
        {
            int ret = 0;
            foreach (ReportItem item in mUserReport)
            {
                if (item.mLevel == ReportItemLevel.Error)
                    ret++;
            }
            return ret;
        }

        /// <summary>
        /// The entry matches either exactly or with spaces trimmed from its ends. So the entry "
        /// Foo " matches "Foo". The name passed in is never trimmed.
        /// </summary>
        public bool IsPureFunction(string name)
        {
            bool found = false;
            foreach (string entry in mPureFunctions)
                if (entry.Equals(name) || entry.Trim(' ').Equals(name))
                {
                    found = true;
                    break;
                }
            return found;
        }

        /// <summary>
        /// Underscores, not spaces, are trimmed from the entry's ends. So "__tmp__" matches "tmp".
        /// </summary>
        public bool IsForbiddenIdentifier(string name)
        {
            bool found = false;
            foreach (string entry in mForbiddenIdentifiers)
                if (entry.Equals(name) || entry.Trim('_').Equals(name))
                {
                    found = true;
                    break;
                }
            return found;
        }

        
        public bool IsForbiddenTypename(string name)
        {
            bool found = false;
            foreach (string entry in mForbiddenTypenames)
                if (entry.Equals(name) || entry.Trim('_').Equals(name))
                {
                    found = true;
                    break;
                }
            return found;
        }

        /// <summary>
        /// Every list starts empty rather than null, so the lookups and report methods work without
        /// further setup.
        /// </summary>
        public TransformationObjectBase()
        {
            mInternalReport = new List<ReportItem>();
            mUserReport = new List<ReportItem>();
            mPureFunctions = new List<string>();
            mGlobalPureFunctions = new List<string>();
            mForbiddenIdentifiers = new List<string>();
            mForbiddenTypenames = new List<string>();
        }

        /// <summary>
        /// AddRange copies the item references into mUserReport. Clearing the source list
        /// afterwards, as ReportPortBase.Flush does, leaves them here.
        /// </summary>
        public void AddUserReport(List<ReportItem> report)
        {
            mUserReport.AddRange(report);
        }

        public void AddInternalReport(List<ReportItem> report)
        {
            mInternalReport.AddRange(report);
        }

        /// <summary>
        /// Returns only the live user list. Use GetReports for a copy that also includes internal
        /// items.
        /// </summary>
        public List<ReportItem> GetReport()
        {
            return mUserReport;
        }

        /// <summary>
        /// Clears only the two report lists. The function and name lists are kept.
        /// </summary>
        public virtual void Clear()
        {
            mInternalReport.Clear();
            mUserReport.Clear();
        }

        public virtual object Clone()
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Data holder for one regex-based rule. The values are stored as given. mValidation starts
    /// empty and mIsApplied starts false.
    /// </summary>
    public class RegexTrafoRule
    {
        public bool mIsApplied;
        public int[] mPredecessors;
        public bool mMultiline;
        public int mActivation;
        public string mMask, mSearch, mReplace, mValidation;
        
        /// <summary>
        /// The params depend become mPredecessors. Calling it with no extra arguments gives an
        /// empty array, not null.
        /// </summary>
        public RegexTrafoRule(int activ, bool multi, string mask, string search, string repl, params int[] depend)
        {
            mActivation = activ;
            mMask = mask;
            mSearch= search;
            mReplace= repl;
            mValidation = "";
            mMultiline = multi;
            mPredecessors = depend;
        }
    }
}
