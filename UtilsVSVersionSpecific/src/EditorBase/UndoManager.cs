/*
 * Wraps a COM undo manager created through the shell's local registry and exposes it as a command
 * target for the standard undo and redo commands. The constructor creates the COM object, gives it
 * the shell's OLE service provider as its site and registers this object as its linked undo
 * client. QueryStatus and Exec forward only the six undo/redo command ids of the Standard97 group
 * to that object's own command target. Add pushes units onto the stack and refreshes command UI,
 * while the discard and flush methods remove units from the undo or redo stack. Dispose
 * unregisters from the COM object and clears the field, so every call that uses it belongs before
 * Dispose.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    using System;
    using System.Runtime.InteropServices;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using ComTypes = System.Runtime.InteropServices.ComTypes;
    using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
    using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

    /// <summary>
    /// FileModel types within the specific editor will need to implement the IUndoableFileModel, and implement the specific parts of their code that deal with the existing undo/redo commands.  All other undo/redo functionality (i.e. cross-document, and tracking all actions throughout the XAE) is handled by this UndoManager object, which is initialized at construction time.
    /// </summary>
    public class UndoManager : IOleCommandTarget, IVsLinkedUndoClient, IDisposable
    {
        #region Fields and Constants
        /// <summary>
        /// Class id handed to CreateInstance in the constructor; it is static, so all instances
        /// create the same kind of object.
        /// </summary>
        private static Guid CLSID_OLEUndoManager = new Guid("{C964830F-91A0-11D0-B14C-0000F8041356}");

        /// <summary>
        /// Kept after construction because Add looks up the UI shell through it each time.
        /// </summary>
        private System.IServiceProvider mServiceProvider;
        private IOleUndoManager mOleUndoManager;
        /// <summary>
        /// The COM object's own command target, or null if it has none, in which case QueryStatus
        /// and Exec report not supported.
        /// </summary>
        private IOleCommandTarget mCmdTarget;
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool mIsDisposed;
        #endregion

        #region Contructor
        public UndoManager(System.IServiceProvider serviceProvider)
        {
            // Checked before any COM work, so a null provider creates nothing.
            if (serviceProvider == null) 
			{ 
				throw new ArgumentNullException("serviceProvider"); 
			}

            mServiceProvider = serviceProvider;

            // create the undo manager object itself for use
            ILocalRegistry2 reg = (ILocalRegistry2)mServiceProvider.GetService(typeof(ILocalRegistry));
            // Stays zero unless CreateInstance hands back a pointer, so the finally block releases
            // only a real reference.
            IntPtr ptr = IntPtr.Zero;
            try
            {
                Guid guid = CLSID_OLEUndoManager;
                Guid iidManager = typeof(IOleUndoManager).GUID;
                // A failed HRESULT becomes an exception here; the finally block still runs.
                ErrorHandler.ThrowOnFailure(reg.CreateInstance(guid, null, ref iidManager, (uint)CLSCTX.CLSCTX_INPROC_SERVER, out ptr));
                // The runtime callable wrapper takes its own reference, which is why the raw
                // pointer from CreateInstance is released in the finally block.
                mOleUndoManager = (IOleUndoManager)Marshal.GetObjectForIUnknown(ptr);

            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.Release(ptr);
                }
            }

            // Siting is skipped silently if the object does not support IObjectWithSite or the
            // shell offers no OLE service provider.
            IObjectWithSite iObjectWithSite = mOleUndoManager as IObjectWithSite;
			if(iObjectWithSite != null)
			{
				IOleServiceProvider osp = mServiceProvider.GetService(typeof(IOleServiceProvider)) as IOleServiceProvider;

				if (osp != null)
				{
					iObjectWithSite.SetSite(osp);
				}

			}
			mCmdTarget = mOleUndoManager as IOleCommandTarget;

            IVsLinkCapableUndoManager iLinkedUndoManager = mOleUndoManager as IVsLinkCapableUndoManager;
            if (iLinkedUndoManager != null)
            {
                // Registers this object for linked undo callbacks; Dispose undoes this with
                // UnadviseLinkedUndoClient.
                ErrorHandler.ThrowOnFailure(iLinkedUndoManager.AdviseLinkedUndoClient(this));
            }
        }

        #endregion

        #region OleCommandTarget Methods
        /// <summary>
        /// Only prgCmds[0] is checked, so a query that starts with Undo is forwarded whole, even if
        /// it also holds other ids. An empty group guid returns an error code before the array
        /// checks, so a null array then does not throw.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if (Guid.Empty == pguidCmdGroup)
            {
                return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
            }

            if (prgCmds == null)
            {
                throw new ArgumentNullException("prgCmds");
            }

            if (prgCmds.Length == 0)
            {
                throw new ArgumentException("prgCmds");
            }

            if (pguidCmdGroup == VSConstants.GUID_VSStandardCommandSet97 && (prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.Undo ||
                 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndo ||
                 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndoList ||
                 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.Redo ||
                 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedo ||
                 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedoList))
            {

                if (this.mCmdTarget != null)
                {
                    return mCmdTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
                }
            }

            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Same command filter as QueryStatus, but the command id arrives as a single value rather
        /// than in an array.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (Guid.Empty == pguidCmdGroup)
            {
                return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
            }

            if (pguidCmdGroup == VSConstants.GUID_VSStandardCommandSet97)
            {
                if (nCmdID == (uint)VSConstants.VSStd97CmdID.Undo ||
                    nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndo ||
                    nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndoList ||
                    nCmdID == (uint)VSConstants.VSStd97CmdID.Redo ||
                    nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedo ||
                    nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedoList)
                {
                    if (this.mCmdTarget != null)
                    {
                        return this.mCmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
                    }
                }
            }

            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// IVsLinkedUndoClient Member(s)
        /// </summary>
        public int OnInterveningUnitBlockingLinkedUndo()
        {
            // Always reports failure to the linked undo host; no handling of the blocking unit
            // happens here.
            return VSConstants.E_FAIL;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// With disposing false only the flag is set. There is no finalizer, so that path is
        /// reached only from a derived class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.mIsDisposed)
            {
                if (disposing)
                {
                    if (mCmdTarget != null)
                    {
                        this.mCmdTarget = null;
                    }
                    if (mOleUndoManager != null)
                    {
                        try
                        {
                            IVsLinkCapableUndoManager iLinkedUndoManager = mOleUndoManager as IVsLinkCapableUndoManager;
                            if (iLinkedUndoManager != null)
                            {
                                // A failed HRESULT here throws a COMException, which is not caught
                                // below and leaves Dispose, though the finally block still clears
                                // the field.
                                ErrorHandler.ThrowOnFailure(iLinkedUndoManager.UnadviseLinkedUndoClient());
                            }
                            IVsLifetimeControlledObject iLifetime = mOleUndoManager as IVsLifetimeControlledObject;
                            if (iLifetime != null)
                            {
                                // Asks the shell object to drop its references back to its owner.
                                iLifetime.SeverReferencesToOwner();
                            }
                        }
                        catch (InvalidComObjectException)
                        {
                            // VS sometimes releases the IOleUndoManager object outside our control 
                            // if that happens we can't do anything, so we just swallow.
                        }
                        finally
                        {
                            // Cleared in every case, so a later Dispose or Add never reaches the
                            // old COM object.
                            mOleUndoManager = null;
                        }
                    }
                }
                // Indicate that the instance has been disposed.
                this.mIsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Additional Methods
        /// <summary>
        /// The unit goes onto the OLE manager's stack; UpdateCommandUI(0) then asks the shell for a
        /// non-immediate refresh so the Undo and Redo buttons pick up the new state.
        /// </summary>
        internal void Add(IOleUndoUnit undoUnit)
        {
            mOleUndoManager.Add(undoUnit);

			IVsUIShell shell = mServiceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
			if(shell != null)
			{
                ErrorHandler.ThrowOnFailure(shell.UpdateCommandUI(0));
			}
        }

		/// <summary>
		/// Returns true only when the enumerator yielded one unit that was then discarded. An empty
		/// stack (fetched is 0) or a COMException returns false, which ends the loop in
		/// FlushUndoItems.
		/// </summary>
		internal bool DiscardUndoItem()
		{
			try
			{
				IEnumOleUndoUnits enumUndoEntry;
				this.mOleUndoManager.EnumUndoable(out enumUndoEntry);
				if (ErrorHandler.Succeeded(enumUndoEntry.Reset()))
				{
					IOleUndoUnit[] undoEntry = new IOleUndoUnit[1];
					uint fetched;
					if (ErrorHandler.Succeeded(enumUndoEntry.Next(1, undoEntry, out fetched))
						&& fetched == 1)
					{
						// DiscardFrom removes the given unit and every unit the OLE manager keeps
						// below it on that stack.
						this.mOleUndoManager.DiscardFrom(undoEntry[0]);
						return true;
					}
				}
			}
			catch (COMException)
			{
				// could not get undo information
			}
			return false;
		}

		/// <summary>
		/// Mirror of DiscardUndoItem for the redo stack, with the same true and false results.
		/// </summary>
		internal bool DiscardRedoItem()
		{
			try
			{
				IEnumOleUndoUnits enumUndoEntry;
				this.mOleUndoManager.EnumRedoable(out enumUndoEntry);
				if (ErrorHandler.Succeeded(enumUndoEntry.Reset()))
				{
					IOleUndoUnit[] undoEntry = new IOleUndoUnit[1];
					uint fetched;
					if (ErrorHandler.Succeeded(enumUndoEntry.Next(1, undoEntry, out fetched))
						&& fetched == 1)
					{
						this.mOleUndoManager.DiscardFrom(undoEntry[0]);
						return true;
					}
				}
			}
			catch (COMException)
			{
				// could not get redo information
			}
			return false;
		}

		internal void FlushUndoItems()
        {
            // Repeats until nothing is left to discard or a COM call fails; on an empty stack the
            // first call returns false and the loop ends at once.
            while(DiscardUndoItem()) { }
        }

        internal void FlushRedoItems()
        {
			while(DiscardRedoItem()) { }
        }

		internal void Flush()
		{
			try
			{
				// A null unit asks the OLE manager to discard everything it holds; a COMException
				// is swallowed, so Flush never throws one.
				this.mOleUndoManager.DiscardFrom(null);
			}
			catch (COMException)
			{
				// could not get clear information
			}
		}
        #endregion
    }

}
