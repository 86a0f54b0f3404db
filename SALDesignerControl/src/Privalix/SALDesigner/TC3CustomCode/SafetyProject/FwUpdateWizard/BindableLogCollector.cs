/*
 * Collects log items into an observable list that WPF views can bind to, with every change made on
 * the thread that created the collector. The constructor captures that thread's dispatcher. Log
 * and Clear change the list directly when called on that thread; otherwise they queue the change
 * with BeginInvoke, so it happens later and in queue order.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    internal class BindableLogCollector : IFwUpdateLogCollector
    {
        #region Properties

        /// <summary>
        /// Read-only wrapper over mLogItems, so binders see adds and clears but cannot change the
        /// list themselves.
        /// </summary>
        public ReadOnlyObservableCollection<LogItem> LogItems { get; private set; }

        #endregion
        #region Constructors

        public BindableLogCollector()
        {
            // Captures the constructing thread's dispatcher; every later change to the list is
            // routed to it.
            mDispatcher = Dispatcher.CurrentDispatcher;
            mLogItems = new ObservableCollection<LogItem>();
            LogItems = new ReadOnlyObservableCollection<LogItem>(mLogItems);
        }

        #endregion
        #region Methods

        public void Clear()
        {
            lock(mLock)
            {
                if (mDispatcher.CheckAccess())
                {
                    mLogItems.Clear();
                }
                else
                {
                    mDispatcher.BeginInvoke(new Action(mLogItems.Clear));
                }
            }
        }

        #endregion
        #region IFwUpdateLogCollector

        public void Log(LogItem logItem)
        {
            if (logItem != null)
            {
                lock (mLock)
                {
                    if (mDispatcher.CheckAccess())
                    {
                        mLogItems.Add(logItem);
                    }
                    else
                    {
                        // Queued asynchronously: the lock only orders the posting, and the add
                        // itself runs later on the dispatcher thread.
                        mDispatcher.BeginInvoke(new Action<LogItem>(mLogItems.Add), logItem);
                    }
                }
            }
        }

        #endregion

        #region Fields

        readonly object mLock = new object();

        ObservableCollection<LogItem> mLogItems;

        Dispatcher mDispatcher;

        #endregion 
    }
}
