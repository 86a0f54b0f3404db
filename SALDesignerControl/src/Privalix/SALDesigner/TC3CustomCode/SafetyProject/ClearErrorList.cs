/*
 * Handles the Visual Studio clear-error-list command for a safety project by emptying three
 * separate error sources: the designer error list handler, the application language handler and
 * the user FB handler. The object registers itself as a priority command target when it is
 * constructed, and Dispose removes that registration using the stored cookie. A package option
 * picks which path is live. When GlobalClearSafetyErrorListEntries is set, the priority Exec and
 * QueryStatus act; when it is clear, ClearLocal and QueryStatusLocal act instead. In every method
 * the three sources are checked in the same order, designer list first.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project;
using System;
using Constants = FenteFen.SALDesigner.SafetyApplicationLanguage.Constants;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    internal class ClearErrorList : IOleCommandTarget, IDisposable
    {
        /// <summary>
        /// Returned whenever this object does not handle a request, so command routing moves on to
        /// the next target.
        /// </summary>
        private const int OLECMDERR_E_NOTSUPPORTED = unchecked((int)0x80040100);

        private SafetyProjectNode mProject;
        /// <summary>
        /// Stays zero until registration succeeds; Dispose treats a non-zero value as the sign that
        /// there is a registration to undo.
        /// </summary>
        private uint mPriorityCommandTargetCookie = 0;
        private SafetyApplicationLanguagePackage mPackage;

        internal ClearErrorList(SafetyProjectNode spn)
        {
            mProject = spn;
            // The package supplies the option that decides which handler pair is active; it is
            // read on every call, so changing it takes effect without registering again.
            mPackage = mProject.Package as SafetyApplicationLanguagePackage;

            // Register IOleCommandTarget
            IVsRegisterPriorityCommandTarget pct = (IVsRegisterPriorityCommandTarget)mProject.GetService(typeof(SVsRegisterPriorityCommandTarget));
            // If the service is unavailable, nothing is registered, the cookie stays zero and Exec
            // and QueryStatus are never routed here as a priority target.
            if (pct != null)
            {
                pct.RegisterPriorityCommandTarget(0, this, out mPriorityCommandTargetCookie);
            }
        }

        /// <summary>
        /// Clears only when the global option is off and both the command group and the id match,
        /// then returns S_OK to mark the command as handled; otherwise it returns not-supported. A
        /// disposed designer list is skipped rather than cleared.
        /// </summary>
        internal int ClearLocal(ref Guid guidCmdGroup, uint nCmdId, uint nCmdExecOpt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (!mPackage.TwinSafeOptionsGeneral.GlobalClearSafetyErrorListEntries && guidCmdGroup == Constants.ClearErrorListCommand.Guid && (int)nCmdId == Constants.ClearErrorListCommand.ID)
            {
                // Clear safety designer custom error list
                if (mProject.ErrorListHandler != null && !mProject.ErrorListHandler.IsDisposed)
                {
                    mProject.ErrorListHandler.Clear();
                }

                // Clear Safety Application Language error list
                if (mProject.ApplicationLanguageHandler != null)
                {
                    mProject.ApplicationLanguageHandler.ClearErrorListItems();
                }

                // Clear Safety User FB error list
                if (null != mProject.UserFbHandler)
                {
                    mProject.UserFbHandler.ClearErrorListItems();
                }

                return VSConstants.S_OK;
            }

            return OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Each matching entry is first marked supported but disabled, then enabled if any of the
        /// three sources has entries. S_OK is returned for any group match, even when no entry
        /// carried the clear command id.
        /// </summary>
        internal int QueryStatusLocal(ref Guid guidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if (!mPackage.TwinSafeOptionsGeneral.GlobalClearSafetyErrorListEntries && guidCmdGroup == Constants.ClearErrorListCommand.Guid) 
            {
                for (int i = 0; i < cCmds; ++i)
                {
                    if ((int)prgCmds[i].cmdID == Constants.ClearErrorListCommand.ID)
                    {
                        bool enable = false;

                        // at first try to enable commands for erros from designer
                        prgCmds[i].cmdf = (uint)OLECMDF.OLECMDF_SUPPORTED;
                        if (mProject.ErrorListHandler != null && !mProject.ErrorListHandler.IsDisposed)
                        {
                            if (mProject.ErrorListHandler.Count > 0) 
                            {
                                enable = true;
                            }
                        }

                        // now enable commands for application language
                        if (!enable && mProject.ApplicationLanguageHandler != null)
                        {
                            enable = mProject.ApplicationLanguageHandler.HasErrorListItems;
                        }

                        // finally enable commands for user fbs
                        if (!enable && null != mProject.UserFbHandler)
                        {
                            enable = mProject.UserFbHandler.HasErrorListItems;
                        }

                        // update commands as needed
                        if (enable)
                        {
                            prgCmds[i].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
                        }
                    }
                }
                return VSConstants.S_OK;
            }

            return OLECMDERR_E_NOTSUPPORTED;
        }
        #region IOleCommandTarget Members

        /// <summary>
        /// Priority path used when the global option is on. It clears all three sources but still
        /// returns not-supported, so the same command keeps routing to other targets after this
        /// one.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (mPackage.TwinSafeOptionsGeneral.GlobalClearSafetyErrorListEntries && pguidCmdGroup == Constants.ClearErrorListCommand.Guid && (int)nCmdID == Constants.ClearErrorListCommand.ID)
            {
                // Clear safety designer custom error list
                if (mProject.ErrorListHandler != null && !mProject.ErrorListHandler.IsDisposed)
                {
                    mProject.ErrorListHandler.Clear();
                }

                // Clear Safety Application Language error list
                if (mProject.ApplicationLanguageHandler != null)
                {
                    mProject.ApplicationLanguageHandler.ClearErrorListItems();
                }

                // Clear Safety User FB error list
                if (null != mProject.UserFbHandler)
                {
                    mProject.UserFbHandler.ClearErrorListItems();
                }
            }

            return OLECMDERR_E_NOTSUPPORTED;
        }

        public int QueryStatus(ref System.Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if (mPackage.TwinSafeOptionsGeneral.GlobalClearSafetyErrorListEntries && pguidCmdGroup == Constants.ClearErrorListCommand.Guid)
            {
                // Records whether any matching entry was enabled; only then is S_OK returned,
                // otherwise the status query is left to later targets.
                bool dirty = false;

                for (int i = 0; i < cCmds; ++i)
                {
                    if ((int)prgCmds[i].cmdID == Constants.ClearErrorListCommand.ID)
                    {
                        bool enable = false;

                        // at first try to enable commands for erros from designer
                        if (mProject.ErrorListHandler != null && !mProject.ErrorListHandler.IsDisposed)
                        {
                            if (mProject.ErrorListHandler.Count > 0) 
                            {
                                enable = true;
                            }
                        }

                        // now enable commands for application language
                        if (!enable && mProject.ApplicationLanguageHandler != null)
                        {
                            enable = mProject.ApplicationLanguageHandler.HasErrorListItems;
                        }

                        // finally enable commands for user fbs
                        if (!enable && null != mProject.UserFbHandler)
                        {
                            enable = mProject.UserFbHandler.HasErrorListItems;
                        }

                        // update commands as needed
                        if (enable)
                        {
                            // Unlike the local path, a disabled entry's cmdf is left untouched
                            // here, so another target can still set it.
                            prgCmds[i].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED | OLECMDF.OLECMDF_ENABLED);
                        }

                        dirty |= enable;
                    }
                }

                if (dirty)
                {
                    return VSConstants.S_OK;
                }
            }

            return OLECMDERR_E_NOTSUPPORTED;
        }

        #endregion

        public void Dispose()
        {
            // Only a registration that actually succeeded is undone, and the service is fetched
            // again here rather than kept from the constructor.
            if (mPriorityCommandTargetCookie != 0)
            {
                IVsRegisterPriorityCommandTarget pct = (IVsRegisterPriorityCommandTarget)mProject.GetService(typeof(SVsRegisterPriorityCommandTarget));
                if (pct != null)
                {
                    pct.UnregisterPriorityCommandTarget(mPriorityCommandTargetCookie);
                }
            }
        }
    }
}
