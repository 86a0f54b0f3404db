/*
 * Holds one data item addressed by CoE index and subindex, with its bytes, a flag to wait for
 * logic state run, and a wait timeout that defaults to 10000.
 */
using System;
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    [DebuggerDisplay("{Index}:{SubIndex} Length={Data.Length} WaitForRun={WaitForLogicStateRun}")]
    internal class DataSet
    {
        public UInt32 Index;
        public UInt32 SubIndex;
        public byte[] Data;
        public bool WaitForLogicStateRun;
        public UInt16 WaitForLogicStateTimeout = 10000;
    }
}
