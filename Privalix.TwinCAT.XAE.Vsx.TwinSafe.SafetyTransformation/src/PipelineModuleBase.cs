/*
 * Common base of every pipeline module and the static driver of the whole pipeline. Each
 * constructor registers its module by name in mModules and gives it config, error, warning and log
 * ports. DoInitAll, DoScheduleAll, DoReportAll, DoReinitAll and DoCleanupAll each walk that
 * registry. Each calls the matching per-module override and feeds the result into
 * DoPipelineStateChange, which accepts only certain transitions. Readiness of request ports drives
 * the order in which modules run. Cancellation, progress callbacks, the log folder and the report
 * sink are shared static settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class PipelineModuleBase
    {
        public delegate void ProgressCallBack();

        /// <summary>
        /// When set, this is invoked once after each module DoScheduleAll runs, whether that module
        /// succeeded or not.
        /// </summary>
        public static ProgressCallBack AdvanceProgressBar = null;

        /// <summary>
        /// Shared by every module's DoSchedule, so timings are not meaningful if modules run
        /// concurrently.
        /// </summary>
        public static Stopwatch Watch = new Stopwatch();

        public static bool StdPortLogging = true;

        public static bool DataPortLogging = true;

        // The cancel flag. Can be set within pipeline or externally.
        public static bool CancelledAsync = false;

        /// <summary>
        /// When not null, DoReportAll copies each module's error items, and its warning items if
        /// warnings are enabled, into this object.
        /// </summary>
        public static TransformationObjectBase TrafoObject = null;

        /// <summary>
        /// Prepended directly to "&lt;module name&gt;.log" with no separator added, so it must end
        /// with a path separator or be empty.
        /// </summary>
        public static string RelPath = "";

        /// <summary>
        /// Copied into each module's mAssociateFilename at construction. Changing it later affects
        /// only modules created afterwards.
        /// </summary>
        public static string AssociateFilename = "UnkownFile";

        public enum PipelineState { Uninitialized, Initialized, Executed, Reported, Failed, Deinitialized };

        /// <summary>
        /// Keyed by module name. It lists every module the All methods visit, and DoCleanupAll
        /// empties it.
        /// </summary>
        public static Dictionary<string, PipelineModuleBase> mModules = new Dictionary<string, PipelineModuleBase>();
        /// <summary>
        /// Changed only through DoPipelineStateChange.
        /// </summary>
        public static PipelineState CurrentState = PipelineState.Uninitialized;

        protected string mName;

        public GenericConfigPort Config;
        public ErrorMessagePort Errors;
        public WarnMessagePort Warnings;
        public DataLogPort Log;

        /// <summary>
        /// ReportPortBase stamps this value into the mFile of every ReportItem added.
        /// </summary>
        public string mAssociateFilename;
        


        public abstract bool IsConnected();

        public abstract bool IsReady();

        public abstract bool DoInit();

        public abstract bool DoSchedule();

        public abstract bool DoProcess();

        public abstract bool DoReinit();

        public abstract void DoCleanup();


        /// <summary>
        /// list holds id/value pairs, such as ("Namespace", "urn:x"), each stored as a Config
        /// attribute. With an odd count the final list[i + 1] is out of range and throws.
        /// </summary>
        public PipelineModuleBase(string name, params object[] list)
        {
            mName = name;
            Config = new GenericConfigPort(this);
            Errors = new ErrorMessagePort(this);
            Warnings = new WarnMessagePort(this);
            Log = new DataLogPort(this);
            mAssociateFilename = AssociateFilename;

            // A second module with an existing name replaces the first in the registry, so only
            // the newer one is initialized and scheduled.
            if (mModules.ContainsKey(name))
            {
                mModules[name] = this;
                return;
            }

            mModules.Add(mName, this);

            for (int i = 0; i < list.Length; i += 2)
                Config.SetAttrib((string)list[i], list[i + 1]);
        }

        public string GetName()
        {
            return mName;
        }

        /// <summary>
        /// Every module's DoInit runs even after one fails. Any failure asks for Uninitialized,
        /// which leaves the state unchanged.
        /// </summary>
        public static PipelineState DoInitAll()
        {
            System.Diagnostics.Trace.WriteLine("DoInitAll()");
            bool success = true;
            foreach (KeyValuePair<string, PipelineModuleBase> n in mModules)
                success &= n.Value.DoInit();

            return DoPipelineStateChange(success ? PipelineState.Initialized : PipelineState.Uninitialized);
        }

        /// <summary>
        /// Scheduling proceeds in rounds. Each round moves every ready module from unsched to
        /// runnable, then runs them. For example, with a source S feeding a transform T: in round 1
        /// only S is ready (sources always are), so S runs. Its output is meant to make T's request
        /// port ready, so T runs in round 2.
        /// </summary>
        public static PipelineState DoScheduleAll()
        {
            System.Diagnostics.Trace.WriteLine("DoScheduleAll()");

            bool success = true;

            List<PipelineModuleBase> unsched = new List<PipelineModuleBase>(mModules.Values);
            List<PipelineModuleBase> runnable = new List<PipelineModuleBase>();
            PipelineModuleBase temp = null;

            while (unsched.Count > 0)
            {
                // The loop runs backwards so that removing the current module does not skip the
                // next one.
                for (int i = unsched.Count - 1; i >= 0; i--)
                {
                    temp = unsched[i];
                    if (temp.IsReady())
                    {
                        unsched.Remove(temp);
                        runnable.Add(temp);
                    }
                }

                // Stops as failed if no remaining module became ready, since none can be scheduled.
                if (runnable.Count == 0)
                {
                    success = false;
                    break;
                }

                // Runs the modules picked this round, last picked first. Each one is removed so
                // runnable is empty for the next round.
                for (int i = runnable.Count - 1; i >= 0; i--)
                {
                    temp = runnable[i];
                    success &= temp.DoSchedule();
                    runnable.Remove(temp);
                    if (AdvanceProgressBar != null)
                        AdvanceProgressBar();
                    // Cancellation is checked after each module, so a module that is already
                    // running finishes before the loop stops.
                    if (CancelledAsync) success = false;
                    if (!success) break;
                }

                // Also leaves the outer loop, so modules not yet scheduled never run after a
                // failure or cancellation.
                if (!success)
                    break;
            }

            return DoPipelineStateChange(success ? PipelineState.Executed : PipelineState.Failed);
        }


        /// <summary>
        /// First saves each module's log to a file. Then it builds the report from each module's
        /// errors and, if warnings is true, its warnings, and moves report items to TrafoObject.
        /// The state is set to Reported, which is accepted only from Executed or Failed.
        /// </summary>
        public static PipelineState DoReportAll(out List<string> report, bool warnings = true)
        {
            System.Diagnostics.Trace.WriteLine("DoReportAll()");

            // Save each module's log 
            StreamWriter writer;

            foreach (KeyValuePair<string, PipelineModuleBase> n in mModules)
            {
                try
                {
                    // FileMode.Create overwrites a log from an earlier run.
                    writer = new StreamWriter(new FileStream(RelPath + n.Value.GetName() + ".log", FileMode.Create));
                    // report is borrowed here as a scratch list. It is replaced with a fresh list
                    // below before being filled for the caller.
                    report = n.Value.Log.GetReport();
                    foreach (string r in report)
                        writer.WriteLine(r);

                    writer.Close();
                }
                catch
                {
                    // A log file that cannot be written is only noted on the console. Reporting
                    // goes on with the next module.
                    Console.WriteLine("Failed to write log file " + n.Value.GetName() + ".log!");
                }
            }
            

            report = new List<string>();
            // The header is padded to 79 characters. For a module named "Parser", "== Errors
            // reported by Parser " is 29 characters plus 80-6-24 = 50 '=' signs. A name longer
            // than 56 characters (54 for the warning header) gives a negative length and Substring
            // throws.
            string spacer = "===============================================================================";

            // Modules are walked in order. Each block lists its errors, then its warnings, each
            // under its own header.
            foreach (KeyValuePair<string, PipelineModuleBase> n in mModules)
            {
                // Errors first
                if (n.Value.Errors.GetReport().Count > 0)
                    report.Add("== Errors reported by " + n.Value.GetName() + " " + spacer.Substring(0, 80 - n.Value.GetName().Length - 24));

                report.AddRange(n.Value.Errors.GetReport());
                if (TrafoObject != null)
                {
                    TrafoObject.AddUserReport(n.Value.Errors.GetReportItems());
                }
                // Errors are cleared once reported, so a rerun does not report them again.
                n.Value.Errors.Flush();

                // Then warnings
                if (warnings)
                {
                    if (n.Value.Warnings.GetReport().Count > 0)
                        report.Add("== Warnings reported by " + n.Value.GetName() + " " + spacer.Substring(0, 80 - n.Value.GetName().Length - 26));
                    
                    if (TrafoObject != null)
                    {
                        TrafoObject.AddUserReport(n.Value.Warnings.GetReportItems());
                    }
                    report.AddRange(n.Value.Warnings.GetReport());
                }
                // Warnings are cleared even when warnings is false, so warnings that were not
                // reported are discarded.
                n.Value.Warnings.Flush();
            }

            return DoPipelineStateChange(PipelineState.Reported);
        }

        /// <summary>
        /// Prepares a rerun. It clears all port readiness and the cancel flag, then calls each
        /// module's DoReinit. Success moves the state from Reported to Initialized. From Reported,
        /// a failure request is not a listed transition, so the state stays Reported.
        /// </summary>
        public static PipelineState DoReinitAll()
        {
            System.Diagnostics.Trace.WriteLine("DoReinitAll()");
            DataPortBase.ResetAll();
            CancelledAsync = false;
            bool success = true;
            foreach (KeyValuePair<string, PipelineModuleBase> n in mModules)
                success &= n.Value.DoReinit();

            return DoPipelineStateChange(success ? PipelineState.Initialized : PipelineState.Failed);
        }

        /// <summary>
        /// Each module's DoCleanup runs before the registry is emptied, so new modules can be
        /// registered under the same names afterwards.
        /// </summary>
        public static void DoCleanupAll()
        {
            System.Diagnostics.Trace.WriteLine("DoCleanupAll()");
            foreach (KeyValuePair<string, PipelineModuleBase> n in mModules)
                n.Value.DoCleanup();

            mModules.Clear();
            
            DoPipelineStateChange(PipelineState.Deinitialized);
        }

        public static PipelineState GetCurrentState()
        {
            return CurrentState;
        }

        /// <summary>
        /// Applies next only if it is a listed transition from CurrentState. Any other request
        /// leaves the state unchanged, and the return value shows whether the change happened. For
        /// example, a failed DoInitAll asks for Uninitialized, which no case accepts, so the state
        /// stays where it was.
        /// </summary>
        public static PipelineState DoPipelineStateChange(PipelineState next)
        {
            switch (CurrentState)
            {
                case PipelineState.Uninitialized:
                    if (next == PipelineState.Initialized)
                    {
                        CurrentState = PipelineState.Initialized;
                        System.Diagnostics.Trace.WriteLine("Pipeline state change from uninitialized to initialized.");
                    }
                    break;
                case PipelineState.Initialized:
                    switch (next)
                    {
                        case PipelineState.Executed:
                            CurrentState = PipelineState.Executed;
                            System.Diagnostics.Trace.WriteLine("Pipeline state change from initialized to executed.");
                            break;
                        case PipelineState.Failed:
                            CurrentState = PipelineState.Failed;
                            System.Diagnostics.Trace.WriteLine("Pipeline state change from initialized to failed.");
                            break;
                        case PipelineState.Deinitialized:
                            CurrentState = PipelineState.Deinitialized;
                            System.Diagnostics.Trace.WriteLine("Pipeline state change from initialized to deinitialized.");
                            break;
                    }
                    break;
                case PipelineState.Executed:
                    if (next == PipelineState.Reported)
                    {
                        CurrentState = PipelineState.Reported;
                        System.Diagnostics.Trace.WriteLine("Pipeline state change from executed to reported.");
                    }
                    break;
                case PipelineState.Failed:
                    if (next == PipelineState.Reported)
                    {
                        CurrentState = PipelineState.Reported;
                        System.Diagnostics.Trace.WriteLine("Pipeline state change from failed to reported.");
                    }
                    break;
                case PipelineState.Reported:
                    switch (next)
                    {
                        case PipelineState.Initialized:
                            CurrentState = PipelineState.Initialized;
                            System.Diagnostics.Trace.WriteLine("Pipeline state change from reported again to initialized.");
                            break;
                        case PipelineState.Deinitialized:
                            CurrentState = PipelineState.Deinitialized;
                            System.Diagnostics.Trace.WriteLine("Pipeline state change from reported to deinitialized.");
                            break;
                    }
                    break;
                case PipelineState.Deinitialized:
                    if (next == PipelineState.Initialized)
                    {
                        CurrentState = PipelineState.Initialized;
                        System.Diagnostics.Trace.WriteLine("Pipeline state change from uninitialized to initialized.");
                    }
                    break;
            }

            return CurrentState;
        }
    }
}
