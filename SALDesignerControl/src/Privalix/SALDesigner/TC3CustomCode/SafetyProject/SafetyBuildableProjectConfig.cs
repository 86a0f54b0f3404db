/*
 * Drives builds and cleans of one safety project configuration for the Visual Studio build
 * manager. The query methods report support, and report readiness from the project's
 * build-in-progress flag. StartBuild and StartClean prepare the configuration first. Build then
 * asks every registered status callback whether to begin, sets the flag, and hands the work to an
 * asynchronous SafetyProjectBuilder. NotifyBuildEnd, passed as the completion action, clears the
 * flag and reports the result. Stop only raises static cancellation flags.
 */
using System;
using System.Diagnostics;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    class SafetyBuildableProjectConfig : BuildableProjectConfig
    {
        private SafetyProjectConfig config;

        public SafetyBuildableProjectConfig(SafetyProjectConfig config): base(config)
        {
            this.config = config;
        }

        /// <summary>
        /// The cookie returned by Add is the key UnadviseBuildStatusCallback uses to remove the
        /// same sink.
        /// </summary>
        private EventSinkCollection callbacks = new EventSinkCollection();

        public override int AdviseBuildStatusCallback(IVsBuildStatusCallback callback, out uint cookie)
        {
            cookie = this.callbacks.Add(callback);
            return VSConstants.S_OK;
        }

        public override int get_ProjectCfg(out IVsProjectCfg p)
        {
            p = this.config;
            return VSConstants.S_OK;
        }

        public override int QueryStartBuild(uint options, int[] supported, int[] ready)
        {
            if (supported != null && supported.Length > 0)
                supported[0] = 1;
            // Readiness is 0 while a build is running, so no overlapping build is started from
            // here.
            if (ready != null && ready.Length > 0)
                ready[0] = config.ProjectMgr.BuildInProgress ? 0 : 1;

            return VSConstants.S_OK;
        }

        public override int QueryStartClean(uint options, int[] supported, int[] ready)
        {
            // Prepares with false, like the build path; only StartClean passes true.
            this.config.PrepareBuild(false);
            if (supported != null && supported.Length > 0)
                supported[0] = 1;
            if (ready != null && ready.Length > 0)
                ready[0] = this.config.ProjectMgr.BuildInProgress ? 0 : 1;

            return VSConstants.S_OK;
        }

        public override int QueryStartUpToDateCheck(uint options, int[] supported, int[] ready)
        {
            // Prepare the build.
            this.config.PrepareBuild(false);
            // We do not support building a specific project configuration in solution
            // so we tell the caller not to call us.
            if (supported != null && supported.Length > 0)
                supported[0] = 0;
            if (ready != null && ready.Length > 0)
                ready[0] = this.config.ProjectMgr.BuildInProgress ? 0 : 1;

            return VSConstants.S_OK;
        }

        public override int QueryStatus(out int done)
        {
            // done is 1 whenever no build is in progress, including before any build has started.
            done = this.config.ProjectMgr.BuildInProgress ? 0 : 1;
            return VSConstants.S_OK;
        }

        public override int StartBuild(IVsOutputWindowPane pane, uint options)
        {
            this.config.PrepareBuild(false);
            // Bit 0 of options selects a rebuild: options 1 or 3 run the ReBuild target, while 0
            // or 2 pass a null target to the builder.
            uint rebuildMask = 1;
            this.Build(options, pane, (options & rebuildMask) != 0 ? "ReBuild" : null);
            return VSConstants.S_OK;
        }

        public override int StartClean(IVsOutputWindowPane pane, uint options)
        {
            this.config.PrepareBuild(true);
            this.Build(options, pane, "Clean");
            return VSConstants.S_OK;
        }

        public override int StartUpToDateCheck(IVsOutputWindowPane pane, uint options)
        {
            return VSConstants.E_NOTIMPL;
        }

        public override int Stop(int fsync)
        {
            // Sets the flags and returns at once without waiting for the build to stop.
            TSafetyPLCBuildProcess.CancelledAsync = true;
            PipelineModuleBase.CancelledAsync = true;

            return VSConstants.S_OK;
        }

        public override int UnadviseBuildStatusCallback(uint cookie)
        {
            this.callbacks.RemoveAt(cookie);

            return VSConstants.S_OK;
        }

        public override int Wait(uint ms, int fTickWhenMessageQNotEmpty)
        {
            return VSConstants.E_NOTIMPL;
        }

        private bool NotifyBuildBegin()
        {
            // shouldContinue is passed by reference to each callback in turn. The first callback
            // to set it to 0 ends the loop before the in-progress flag is set, so Build starts
            // nothing and no BuildEnd follows.
            int shouldContinue = 1;
            foreach (IVsBuildStatusCallback cb in this.callbacks)
            {
                try
                {
                    // Get the continuing flag from the call
                    // If any client says to cancel we will stop building
                    ErrorHandler.ThrowOnFailure(cb.BuildBegin(ref shouldContinue));
                    if (0 == shouldContinue)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // A failed HRESULT or exception from one callback is reported only in debug
                    // builds, and the loop continues with the next callback.
                    Debug.Fail("Exceptions are not expected", e.Message);
                }
            }
            ((SafetyProjectNode)config.ProjectMgr).SetBuildInProgress(true);

            return true;
        }

        void NotifyBuildEnd(MSBuildResult result, string buildTarget)
        {
            ((SafetyProjectNode)config.ProjectMgr).SetBuildInProgress(false);

            // The in-progress flag is already cleared here. Only Successful maps to 1; every other
            // result maps to 0.
            int success = (result == MSBuildResult.Successful) ? 1 : 0;

            foreach (IVsBuildStatusCallback cb in this.callbacks)
            {
                try
                {
                    ErrorHandler.ThrowOnFailure(cb.BuildEnd(success));
                }
                catch (Exception e)
                {
                    Debug.Fail("Exceptions are not expected", e.Message);
                }
            }
        }

        /// <summary>
        /// Runs a particular MSBuild target.
        /// </summary>
        void Build(uint options, IVsOutputWindowPane output, string target)
        {
            if (!NotifyBuildBegin())
            {
                return;
            }
            try
            {
                var builder = new SafetyProjectBuilder(config.getProjectNode());
                Action<MSBuildResult, string> onCompleted = NotifyBuildEnd;
                builder.BuildAsync(output, target, onCompleted, config.ConfigName, config.PlatformName);
            }
            catch (Exception e)
            {
                // Only exceptions from creating or starting the builder arrive here. Reporting
                // Failed clears the in-progress flag and gives the callbacks their BuildEnd before
                // the exception is rethrown.
                Trace.WriteLine("Exception : " + e.Message);
                ErrorHandler.ThrowOnFailure(output.OutputStringThreadSafe("Unhandled Exception:" + e.Message + "\n"));
                NotifyBuildEnd(MSBuildResult.Failed, target);
                throw;
            }
            finally
            {
                // Runs on success and on failure, flushing whatever the pane holds at this point
                // into the task list.
                ErrorHandler.ThrowOnFailure(output.FlushToTaskList());
            }
        }

        private void RefreshReferences()
        {
            var container = config.ProjectMgr.GetReferenceContainer();
            foreach (ReferenceNode reference in container.EnumReferences())
            {
                reference.RefreshReference();
            }
        }
    }
}
