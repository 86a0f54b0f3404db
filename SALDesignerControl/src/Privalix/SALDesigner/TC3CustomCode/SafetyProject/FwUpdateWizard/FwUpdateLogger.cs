/*
 * Logs firmware-update messages for one device. Each message becomes a LogItem stamped with that
 * device, is kept in a history list and is passed to every registered collector. A collector added
 * later first receives the whole history, so it sees the same items as collectors present from the
 * start. All three operations share one lock, so a replay and a new message cannot interleave, and
 * collectors are called while that lock is held.
 */
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;

    internal class FwUpdateLogger : IFwUpdateLogger
    {
        #region Properties

        public DeviceModel Device { get; private set; }

        #endregion
        #region Constructors

        public FwUpdateLogger(DeviceModel device)
        {
            Device = device;
            mCollectors = new HashSet<IFwUpdateLogCollector>();
            mLogItems = new List<LogItem>();
        }

        #endregion
        #region IFwUpdateLogger members

        public bool AddCollector(IFwUpdateLogCollector collector)
        {
            if (collector != null)
            {
                lock (mLock)
                {
                    // HashSet ignores a collector that is already registered; that returns false
                    // and skips the replay, so no item is delivered twice.
                    var wasAdded = mCollectors.Add(collector);

                    if (wasAdded)
                    {
                        foreach (var logItem in mLogItems)
                        {
                            collector.Log(logItem);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        public void Log(Severity severity, string message)
        {
            lock (mLock)
            {
                var logItem = new LogItem(Device, severity, message);
                // The history is never trimmed here; it grows with every message for as long as
                // the logger lives.
                mLogItems.Add(logItem);

                foreach (var collector in mCollectors)
                {
                    collector.Log(logItem);
                }
            }
        }

        public bool RemoveCollector(IFwUpdateLogCollector collector)
        {
            if (collector != null)
            {
                lock (mLock)
                {
                    var wasRemoved = mCollectors.Remove(collector);
                    return wasRemoved;
                }
            }

            return false;
        }

        #endregion

        #region Fields

        //  Thread -synchronisation primitive
        readonly object mLock = new object();

        HashSet<IFwUpdateLogCollector> mCollectors;

        List<LogItem> mLogItems;

        #endregion
    }
}
