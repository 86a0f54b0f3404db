/*
 * Generic module bases for join (many inputs, one output), fork (one input, many outputs) and
 * join-fork (many of both). IsConnected and IsReady combine the flags of their ports. DoSchedule
 * pulls every input with InputUpdate, times DoProcess with the shared static Watch and traces the
 * result. Only on success does it push outputs with OutputUpdate. Subclasses must fill RPort and
 * PPort before the graph is checked or scheduled, since these methods use the fields directly.
 */
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class JoinModuleBase<T> : PipelineModuleBase
        where T : IPipelineSync
    {
        /// <summary>
        /// Filled by the subclass. An empty array counts as connected and ready.
        /// </summary>
        protected DataRequestPortBase<T>[] RPort;     // Request ports of pipeline element (mulitple)
        protected DataProvidePortBase<T> PPort;       // Provide port of pipeline element (only one)
            

        public JoinModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }

        public override bool IsConnected()
        {
            bool connected = true;
            // `&=` does not short-circuit, so every port is queried even after one reports false.
            foreach (DataRequestPortBase<T> reqPort in RPort)
                connected &= reqPort.IsConnected();

            return connected && PPort.IsConnected();
        }
 

        /// <summary>
        /// Readiness depends only on the request ports, because outputs never block scheduling. For
        /// example, with two inputs where only the first has been notified, the result is true
        /// &amp; false = false, so the module waits for a later round.
        /// </summary>
        public override bool IsReady()
        {
            bool b = true;
            foreach (DataRequestPortBase<T> reqPort in RPort)
                b &= reqPort.IsReady();
            return b;
        }

        public override bool DoSchedule()
        {
            // Every input is pulled before processing, so DoProcess sees data from all upstream
            // modules.
            foreach (DataRequestPortBase<T> reqPort in RPort)
                reqPort.InputUpdate();
                     
            Trace.Write(mName + ": DoProcess()");

            // Watch is static and shared by all modules. Restarting it here means the time traced
            // below covers only this DoProcess call.
            Watch.Restart();

            if (DoProcess())
            {
                Watch.Stop();
                Trace.Write(string.Format("[{0}ms]", Watch.ElapsedMilliseconds));

                // Reached only on success. On failure nothing is pushed, and false is returned to
                // DoScheduleAll, which then stops scheduling.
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


    public abstract class ForkModuleBase<T> : PipelineModuleBase
        where T : IPipelineSync
    {
        protected DataRequestPortBase<T>  RPort;     // Request ports of pipeline element (only one)
        protected DataProvidePortBase<T>[] PPort;       // Provide ports of pipeline element (multiple)
            

        public ForkModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }

        public override bool IsConnected()
        {
            bool connected = true;
            foreach (DataProvidePortBase<T> provPort in PPort)
                connected &= provPort.IsConnected();

            return connected && RPort.IsConnected();
        }

        /// <summary>
        /// A fork becomes ready as soon as its one input has been notified.
        /// </summary>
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

                // The counter gives each provide port its index, so the first output gets 0 and
                // the second gets 1. An OutputUpdate implementation can use it to pick which
                // result to hand on.
                int i = 0;
                foreach (DataProvidePortBase<T> provPort in PPort)
                    provPort.OutputUpdate(i++);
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


    public abstract class JoinForkModuleBase<T> : PipelineModuleBase
        where T : IPipelineSync
    {
        protected DataRequestPortBase<T>[] RPort;     // Request ports of pipeline element (mulitple)
        protected DataProvidePortBase<T>[] PPort;       // Provide ports of pipeline element (multiple)
            

        public JoinForkModuleBase(string name, params object[] list)
            : base(name, list)
        {
        }


        /// <summary>
        /// Both arrays are checked. If both are empty the result is true.
        /// </summary>
        public override bool IsConnected()
        {
            bool connected = true;
            foreach (DataRequestPortBase<T> reqPort in RPort)
                connected &= reqPort.IsConnected();

            foreach (DataProvidePortBase<T> provPort in PPort)
                connected &= provPort.IsConnected();

            return connected;
        }

        /// <summary>
        /// As in the join base, only request ports decide readiness.
        /// </summary>
        public override bool IsReady()
        {
            bool b = true;
            foreach (DataRequestPortBase<T> reqPort in RPort)
                b &= reqPort.IsReady();
            return b;
        }

        public override bool DoSchedule()
        {
            foreach (DataRequestPortBase<T> reqPort in RPort)
                reqPort.InputUpdate();
                     
            Trace.Write(mName + ": DoProcess()");

            Watch.Restart();

            if (DoProcess())
            {
                Watch.Stop();
                Trace.Write(string.Format("[{0}ms]", Watch.ElapsedMilliseconds));
                int i = 0;
                foreach (DataProvidePortBase<T> provPort in PPort)
                    provPort.OutputUpdate(i++);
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
