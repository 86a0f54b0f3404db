/*
 * Base for a one-in, one-out module that reads data of type T1 and provides data of type T2. It is
 * ready once its request port has been notified. DoSchedule pulls the input with InputUpdate, runs
 * and times DoProcess, and pushes the output with OutputUpdate only on success. IsConnected
 * requires both ports to be wired. Subclasses, such as the typed bases built from it, must create
 * RPort and PPort.
 */
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class TrafoModuleBase<T1,T2> : PipelineModuleBase
        where T1 : IPipelineSync
        where T2 : IPipelineSync
    {
        public DataRequestPortBase<T1> RPort;     // Request port of pipeline element (only one!)
        public DataProvidePortBase<T2> PPort;      // Provide port of pipeline element (only one!)
            

        public TrafoModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }


        public override bool IsConnected()
        {
            return RPort.IsConnected() && PPort.IsConnected();
        }
        
        public override bool IsReady()
        {
            return RPort.IsReady();
        }

        public override bool DoSchedule()
        {
            RPort.InputUpdate();
            Trace.Write(mName + ": DoProcess()");
                     
            Watch.Restart();

            if (DoProcess())
            {
                Watch.Stop();
                Trace.Write(string.Format("[{0}ms]", Watch.ElapsedMilliseconds));

                // Skipped on failure, so the connected request port receives nothing from this
                // run.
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
