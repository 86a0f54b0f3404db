/*
 * Carries one model change from an item up to its list: the changed object, its old and new
 * values, and undo and redo delegates exposed through IUndoItem. Each instance gets a fresh id.
 * Only instances built with a merge id can merge, and merging keeps the first change's old value
 * and undo while taking the later new value and redo.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
    using System;

    /// <summary>
    /// <para>Represents event arguments sent from a model item to its parent, respectively global variable list.</para>
    /// </summary>
    public class ModelHierarchyItemChangedEventArgs
        : EventArgs, Utilities.FileModel.IUndoItem
    {
        /// <summary>
        /// Compared by reference in CanMergeWith, so only changes of the very same object merge.
        /// </summary>
        internal object Source
        {
            get; private set;
        }


        /// <summary>
        /// <para>The old value of the property changed.</para>
        /// </summary>
        public object OldValue
        {
            get; private set;
        }


        /// <summary>
        /// <para>The new value of the property changed.</para>
        /// </summary>
        public object NewValue
        {
            get; private set;
        }


        #region Change undo / redo support

        private string mUndoItemName;

        /// <summary>
        /// <para>Gets the name the string describing the associated undo item.</para>
        /// </summary>
        string Utilities.FileModel.IUndoItem.Name
        {
            get { return this.mUndoItemName; }
        }


        private Guid mUndoItemId;

        /// <summary>
        /// <para>Gets the universal identifier identifying the associated undo item.</para>
        /// </summary>
        Guid Utilities.FileModel.IUndoItem.Id
        {
            get { return this.mUndoItemId; }
        }


        private Action mUndoAction;

        /// <summary>
        /// <para>Gets the associated undo action.</para>
        /// </summary>
        Action Utilities.FileModel.IUndoItem.UndoAction
        {
            get { return this.mUndoAction; }
        }


        private Action mRedoAction;

        /// <summary>
        /// <para>Gets the associated redo action.</para>
        /// </summary>
        Action Utilities.FileModel.IUndoItem.RedoAction
        {
            get { return this.mRedoAction; }
        }

        #endregion


        #region Undo item merging

        /// <summary>
        /// Null unless the second constructor is used, and with null CanMergeWith always returns
        /// false; GlobalVariableUsages uses only the first constructor.
        /// </summary>
        private Guid? mMergePropId;

        internal ModelHierarchyItemChangedEventArgs(object source, object oldValue, object newValue, Action undoAction, Action redoAction, string undoName)
        {
            this.Source = source;
            this.OldValue = oldValue;
            this.NewValue = newValue;

            this.mUndoItemName = undoName;
            // A new Guid per instance, so each change record carries its own id.
            this.mUndoItemId = Guid.NewGuid();
            this.mUndoAction = undoAction;
            this.mRedoAction = redoAction;
            this.mMergePropId = null;
        }


        internal ModelHierarchyItemChangedEventArgs(object source, object oldValue, object newValue, System.Action undoAction, System.Action redoAction, string undoName, Guid mergePropId)
            :this(source, oldValue, newValue, undoAction, redoAction, undoName)
        {
            this.mMergePropId = mergePropId;
        }


        bool Utilities.FileModel.IUndoItem.CanMergeWith(Utilities.FileModel.IUndoItem item)
        {
            ModelHierarchyItemChangedEventArgs otherItem = item as ModelHierarchyItemChangedEventArgs;
            // Merging needs equal merge ids on both items and the same source. It is refused when
            // the combined change would end at this item's old value. Example: A→B followed by B→C
            // merges into A→C, while A→B followed by B→A stays separate. With a null old value,
            // the later new value must be non-null.
            return (null != otherItem) 
                    && (null != this.mMergePropId) 
                    && (null != otherItem.mMergePropId) 
                    && (this.mMergePropId.Value == otherItem.mMergePropId.Value) 
                    && (this.Source == otherItem.Source) 
                    && ((this.OldValue != null && !this.OldValue.Equals(otherItem.NewValue)) || (this.OldValue == null && otherItem.NewValue != null));
        }


        void Utilities.FileModel.IUndoItem.MergeWith(Utilities.FileModel.IUndoItem item)
        {
            // Does nothing when CanMergeWith refuses, so calling it without checking first is
            // harmless.
            if((this as Utilities.FileModel.IUndoItem).CanMergeWith(item))
            {
                ModelHierarchyItemChangedEventArgs otherItem = item as ModelHierarchyItemChangedEventArgs;
                // Only the end value and redo come from the later item; OldValue and this item's
                // undo action stay, so undoing the merged record runs the first change's undo.
                this.NewValue = otherItem.NewValue;
                this.mRedoAction = otherItem.mRedoAction;
            }
        }

        #endregion
    }
}
