/*
 * Event data for a cleared redo stack, carrying whether the undo stack changed too; it is set once
 * in the constructor.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    public class RedoStackClearedEventArgs : EventArgs
    {
        public bool HasUndoStackAlsoChanged { get; private set; }

        public RedoStackClearedEventArgs(bool hasUndoStackAlsoChanged)
        {
            HasUndoStackAlsoChanged = hasUndoStackAlsoChanged;
        }
    }
}
