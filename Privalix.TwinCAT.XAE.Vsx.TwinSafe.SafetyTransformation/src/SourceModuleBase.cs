/*
 * Base for a first module with one provide port and no inputs. IsReady is always true, so
 * DoScheduleAll picks every source in its first round. DoSchedule times and traces DoProcess and
 * only on success pushes the result with PPort.OutputUpdate. A subclass must assign PPort.
 */
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class SourceModuleBase<T> : PipelineModuleBase where T : IPipelineSync
    {
        public DataProvidePortBase<T> PPort;       // Provide port of pipeline element (only one!)
           

        public SourceModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }


        public override bool IsConnected()
        {
            return PPort.IsConnected();
        }

        public override bool IsReady()
        {
            return true;
        }


        /// <summary>
        /// No InputUpdate is called because a source has no request port.
        /// </summary>
        public override bool DoSchedule()
        {
            Trace.Write(mName + ": DoProcess()");

            Watch.Restart();
            
            if (DoProcess())
            {
                Watch.Stop();


                Trace.Write(string.Format("[{0}ms]", Watch.ElapsedMilliseconds));

                PPort.OutputUpdate();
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
