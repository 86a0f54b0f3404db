/*
 * Base for data ports. Each port built is recorded in a shared static list, and each port keeps
 * its own connection and readiness flags. DoConnect wires a provide port and a request port to
 * each other. ResetAll clears every readiness flag at once so the pipeline can run again.
 */
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class DataPortBase : ModulePortBase
    {
        /// <summary>
        /// Every data port constructor adds itself to this list. Nothing shown here removes
        /// entries, so ResetAll reaches every port created so far, across all modules.
        /// </summary>
        public static List<DataPortBase> mDataPorts = new List<DataPortBase>();

        protected bool mIsConnected;    // set during graph assembly, indicated if port is connected to other port
        protected bool mReady;          // Indicated if port is ready for schedule


        public DataPortBase(PipelineModuleBase module) : base(module)
        {
            mDataPorts.Add(this);
        }


        /// <summary>
        /// Both sides are set, so both ports report IsConnected as true afterwards. The constraint
        /// on T keeps the two sides on one data type.
        /// </summary>
        public static void DoConnect<T>(DataProvidePortBase<T> p, DataRequestPortBase<T> r) where T : IPipelineSync
        {
            r.SetProvider(p);
            p.SetRequester(r);
        }
        
        public bool IsConnected()
        {
            return mIsConnected;
        }

        public bool IsReady()
        {
            return mReady;
        }

        /// <summary>
        /// Clears only readiness. Connections and provider or requester links stay, so a rerun can
        /// reuse the graph that was already built.
        /// </summary>
        public static void ResetAll()
        {
            foreach (DataPortBase port in mDataPorts)
                port.Reset();
        }

        private void Reset()
        {
            mReady = false;
        }
    }
}
