/*
 * Base for a final module with one request port and no output. It is ready once that port has been
 * notified. DoSchedule pulls the input, times and traces DoProcess, and returns its result to
 * DoScheduleAll. A subclass must assign RPort before the graph is checked or scheduled.
 */
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class SinkModuleBase<T> : PipelineModuleBase where T : IPipelineSync
    {
        public DataRequestPortBase<T> RPort;     // Request port of pipeline element (only one!)

                
        public SinkModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }

        public override bool IsConnected()
        {
            return RPort.IsConnected();
        }

        public override bool IsReady()
        {
            return RPort.IsReady();
        }

        /// <summary>
        /// There is no provide port, so success pushes nothing further down the pipeline.
        /// </summary>
        public override bool DoSchedule()
        {
            RPort.InputUpdate();
            Trace.Write(mName + ": DoProcess()");
            
            Watch.Restart();

            if (DoProcess())
            {
                Watch.Stop();
                Trace.Write(string.Format("[{0}ms]", Watch.ElapsedMilliseconds));
                Trace.WriteLine(": OK!");
                return true;
            }
            else
            {
                Trace.WriteLine(": Failed!");
                return false;
            }
        }
    }
}
