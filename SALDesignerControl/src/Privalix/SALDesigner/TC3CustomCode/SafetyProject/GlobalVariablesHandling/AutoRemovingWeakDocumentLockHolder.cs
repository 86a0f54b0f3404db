namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// Represents the automatic removing weak document lock holder.
    /// </summary>
    internal class AutoRemovingWeakDocumentLockHolder : IVsDocumentLockHolder
    {
        /// <summary>
        /// An instance of the rdt class for running document tables.
        /// </summary>
        private IVsRunningDocumentTable mRdt;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoRemovingWeakDocumentLockHolder" /> class.
        /// </summary>
        /// <param name="rdt">An instance of the rdt class for running document tables.</param>
        /// <param name="docCookie">The document cookie reference.</param>
        public AutoRemovingWeakDocumentLockHolder(IVsRunningDocumentTable rdt, uint docCookie)
        {
            this.mRdt = rdt;
            this.DocCookie = docCookie;
            this.LockHolderCookie = 0;

            // Register as lock holder of the document.
            uint pdwCookie;
            // Passing this lets the running document table call CloseDocumentHolder on this
            // object.
            ErrorHandler.ThrowOnFailure(rdt.RegisterDocumentLockHolder((uint)_VSRDTFLAGS.RDT_ReadLock, docCookie, this, out pdwCookie));
            // Stored only after registration succeeds; if registration throws, the cookie stays 0.
            this.LockHolderCookie = pdwCookie;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AutoRemovingWeakDocumentLockHolder" /> class.
        /// </summary>
        ~AutoRemovingWeakDocumentLockHolder()
        {
        }

        /// <summary>
        /// Gets the document cookie.
        /// </summary>
        public uint DocCookie { get; private set; }

        /// <summary>
        /// Gets the lock holder cookie.
        /// </summary>
        public uint LockHolderCookie { get; private set; }

        /// <summary>
        /// Shows the document holder.
        /// </summary>
        /// <returns>An integer value reference.</returns>
        public int ShowDocumentHolder()
        {
            // Reports success without showing anything.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Closes the document holder.
        /// </summary>
        /// <param name="dwSaveOptions">The save options.</param>
        /// <returns>An integer value reference.</returns>
        public int CloseDocumentHolder(uint dwSaveOptions)
        {
            int hrUnRegisterHolder = this.mRdt.UnregisterDocumentLockHolder(this.LockHolderCookie);
            // Releases the document's edit lock using the cookie given at construction.
            int hUnlockDocument = this.mRdt.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, this.DocCookie);

            // Both results are checked only after both calls have run, so a failed unregister
            // still lets the edit lock be released. If both fail, the unregister error is the one
            // thrown.
            ErrorHandler.ThrowOnFailure(hrUnRegisterHolder);
            ErrorHandler.ThrowOnFailure(hUnlockDocument);
            return VSConstants.S_OK;
        }
    }
}
