/*
 * One error or warning entry from a module. The constructor always starts it at level Error, and
 * callers can change mLevel afterwards. ReportPortBase.AddItem fills in mFile and mCausedBy. Type,
 * line, message and the internal flag cannot be changed after construction.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    // A single error or warning reported by a pipeline module

    public class ReportItem
    {
        public ReportItemLevel mLevel { get; set; }
        public int mType { get; private set; }
        public string mMessage { get; private set; }
        public int mLine { get; private set; }
        public bool mInternal { get; private set; }
        public string mCausedBy { get; set; }
        public string mFile { get; set; }


        public ReportItem(int type, int line, string message, bool intern = false)
        {
            mLevel = ReportItemLevel.Error;
            mType = type;
            mMessage = message;
            mLine = line;
            mInternal = intern;
        }
    }
}
