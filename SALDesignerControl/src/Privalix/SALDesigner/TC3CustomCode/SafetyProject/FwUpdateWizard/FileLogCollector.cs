/*
 * Appends each log item to a file as one separator-delimited CSV line, with a header line in front
 * of the first item this instance writes. The lock keeps the header check, the append and the flag
 * update together, so concurrent callers produce only one header.
 */
using System;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    internal class FileLogCollector : IFwUpdateLogCollector
    {
        #region Properties

        public string LogFile { get; private set; }

        public char Separator { get; private set; }

        #endregion
        #region Constructors

        public FileLogCollector(string logFile, char separator = '\t')
        {
            mIsCsvHeaderWritten = false;
            Separator = separator;
            LogFile = logFile;
        }

        #endregion
        #region IFwUpdateLogCollector

        public void Log(LogItem logItem)
        {
            if (logItem != null)
            {
                try
                {
                    // Formatting runs outside the lock. An invalid separator throws here, and it
                    // is swallowed below like file errors, so nothing is written.
                    var value = logItem.ToCsvLine(Separator);

                    lock (mLock)
                    {
                        if (!mIsCsvHeaderWritten)
                        {
                            var header = LogItem.GetCsvHeaderLine(Separator);
                            value = header + value;
                        }

                        File.AppendAllText(LogFile, value);
                        // Set only after a successful append, so if the first write fails the
                        // header is tried again with the next item.
                        mIsCsvHeaderWritten = true;
                    }
                }
                catch(Exception)
                { }
            }
        }

        #endregion

        #region Fields

        readonly object mLock = new object();

        bool mIsCsvHeaderWritten;

        #endregion
    }
}
