using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    #region class UndoStack

    /// <summary>
    /// A list used as a bounded stack. Index 0 is the oldest item and the last index is the top.
    /// </summary>
    internal class UndoStack : List<IUndoItem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoStack"/> class.
        /// </summary>
        public UndoStack() : this(20) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoStack"/> class.
        /// </summary>
        /// <param name="maxStackSize">The max stack size.</param>
        public UndoStack(int maxStackSize) : base(maxStackSize)
        {
            // The base capacity is only a preallocation. The limit is enforced by this property
            // and by Push.
            MaxStackSize = maxStackSize;
        }

        /// <summary>
        /// Occurs when items are added to the undo stack.
        /// </summary>
        public event EventHandler<UndoManagerEventArgs> UndoStackAdded;

        /// <summary>
        /// Occurs when items are removed from the undo stack.
        /// </summary>
        public event EventHandler<UndoManagerEventArgs> UndoStackDiscarded;

        /// <summary>
        /// Occurs when undo stack is cleared.
        /// </summary>
        public event EventHandler UndoStackCleared;

        int mMaxStackSize;
        /// <summary>
        /// Gets or sets the maximum stack size.
        /// </summary>
        /// <value>The maximum stack size. 
        /// Values equal to zero or less are ignored.</value>
        public int MaxStackSize
        {
            get { return mMaxStackSize; }
            set
            {
                if (value > 0)
                {
                    mMaxStackSize = value;
                    // Remove the lowest items in the stack
                    while (Count >= value)
                    {
                        // Trims until Count is one below the limit. Example: a limit of 3 with 5
                        // items discards the three oldest and leaves 2, raising UndoStackDiscarded
                        // for each.
                        IUndoItem item = PopFront();
                        OnUndoStackDiscarded(item);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the specified item to the top of the stack.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Push(IUndoItem item)
        {
            // Remove the lowest items in the stack
            while (Count >= MaxStackSize)
            {
                // Makes room before adding, so Count never exceeds MaxStackSize after a push.
                // Example: with a limit of 20 and 20 items the oldest is discarded and Count stays
                // 20.
                IUndoItem removedItem = PopFront();
                OnUndoStackDiscarded(removedItem);
            }
            Add(item);
            OnUndoStackAdded(item);
        }

        /// <summary>
        /// Peeks this instance.
        /// </summary>
        /// <returns></returns>
        public IUndoItem Peek()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException();
            }
            return this[this.Count - 1];
        }

        /// <summary>
        /// Pops this instance.
        /// </summary>
        /// <returns></returns>
        public IUndoItem Pop()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException();
            }
            IUndoItem item = this[Count - 1];
            RemoveAt(Count - 1);
            return item;
        }

        /// <summary>
        /// Pops first item.
        /// </summary>
        /// <returns></returns>
        protected IUndoItem PopFront()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException();
            }
            IUndoItem item = this[0];
            // Removing index 0 shifts every remaining item, so the cost grows with Count.
            RemoveAt(0);
            return item;
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.Generic.List`1"></see>.
        /// </summary>
        public new void Clear()
        {
            int count = Count;
            base.Clear();
            // UndoStackCleared is raised only if something was removed. Because Clear is hidden
            // with new, a call through a List<IUndoItem> reference clears without the event.
            if (0 < count)
            {
                OnUndoStackCleared();
            }
        }

        /// <summary>
        /// Call UndoStackAddedEvent
        /// </summary>
        /// <param name="addedUndoItem">The added undo item.</param>
        protected virtual void OnUndoStackAdded(IUndoItem addedUndoItem)
        {
            if (UndoStackAdded != null)
            {
                UndoStackAdded(this, new UndoManagerEventArgs(addedUndoItem));
            }
        }

        /// <summary>
        /// Call UndoStackDiscardedEvent
        /// </summary>
        /// <param name="discardedUndoItem">The discarded undo item.</param>
        protected virtual void OnUndoStackDiscarded(IUndoItem discardedUndoItem)
        {
            if (UndoStackDiscarded != null)
            {
                UndoStackDiscarded(this, new UndoManagerEventArgs(discardedUndoItem));
            }
        }

        /// <summary>
        /// Call UndoStackClearedEvent.
        /// </summary>
        protected virtual void OnUndoStackCleared()
        {
            if (UndoStackCleared != null)
            {
                UndoStackCleared(this, EventArgs.Empty);
            }
        }

    }

    #endregion

    /// <summary>
    /// The UndoManager holds a stack of IUndoItems storing the different operations required to undo a sequence of operations
    /// and a stack of IUndoItems storing the different operations required to redo a sequence of operations.
    /// The IUndoItem extensions are managed automatically by the UndoManager.
    /// </summary>
    public class UndoManager : IUndoManager
    {
        /// <summary>
        /// Allows to controll how IUndoItems are added from a "catching context": DirectAddStrategy or CompositeUndoContext
        /// </summary>
        interface IAddUndoItemStrategy
        {
            /// <summary>
            /// Decides where Add sends an item: straight onto the undo stack, or into the composite
            /// of the innermost open context.
            /// </summary>
            void Add(IUndoItem undoItem);
        }

        /// <summary>
        /// Merges IUndoItemexceeding items wrappen in a composite undo item.
        /// </summary>
        class CompositeUndoContext : IAddUndoItemStrategy, IDisposable
        {
            public UndoManager UndoManager { get; private set; }
            public IAddUndoItemStrategy PreviousAddStrategy { get; private set; }

            /// <summary>
            /// Installs itself as the add strategy and keeps the one it replaced, so nested
            /// contexts form a chain. Contexts must be disposed in reverse order of creation, or a
            /// stale strategy is restored.
            /// </summary>
            public CompositeUndoContext(UndoManager undoManager, CompositeUndoItem compositeUndoItem)
            {
                if (undoManager == null)
                    throw new ArgumentNullException("undoManager");
                if (compositeUndoItem == null)
                    throw new ArgumentNullException("compositeUndoItem");

                UndoManager = undoManager;
                mCompositeUndoItem = compositeUndoItem;

                lock (UndoManager.mLockObject)
                {
                    PreviousAddStrategy = undoManager.mAddStrategy;
                    UndoManager.mAddStrategy = this;
                }
            }

            CompositeUndoItem mCompositeUndoItem;
            bool mIsDisposed;

            public void Add(IUndoItem item)
            {
                // If the new item can be merged with the CompositeUndoItem do this
                if (mCompositeUndoItem.CanMergeWith(item))
                {
                    // Merging goes into the last step of the composite; otherwise the item is
                    // appended as a separate step.
                    mCompositeUndoItem.MergeWith(item);
                }else
                {
                    mCompositeUndoItem.Add(item);
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                // Dispose runs its work only once. An empty composite is dropped, so no empty step
                // enters the undo history.
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (UndoManager != null)
                        {
                            // Switch to previous Add strategy
                            lock (UndoManager.mLockObject)
                            {
                                // The previous strategy must be restored before the Add below, or
                                // the composite would be added into itself. When contexts are
                                // nested, the composite then lands inside the outer context
                                // instead of on the undo stack.
                                UndoManager.mAddStrategy = PreviousAddStrategy;

                                // Add this as a new undo item
                                if(!mCompositeUndoItem.IsEmpty)
                                {
                                    // Cleared first so the composite is pushed as its own step
                                    // instead of merging into the current top.
                                    UndoManager.mTopOfUndoStackIsMergeable = false;
                                    // Monitor locks are reentrant, so Add taking the same lock on
                                    // this thread does not deadlock.
                                    UndoManager.Add(mCompositeUndoItem);

                                    // The next Add should not be mergeable
                                    UndoManager.mTopOfUndoStackIsMergeable = false;
                                }
                            }

                            UndoManager = null;
                            mCompositeUndoItem = null;
                            PreviousAddStrategy = null;
                        }
                    }

                    mIsDisposed = true;
                }
            }

            #region IDisposable Members

            public void Dispose()
            {
                // Dispose managed resources
                // Do not change this code. Put cleanup code in Dispose(Boolean disposing) above.
                Dispose(true);
            }

            #endregion
        }

        /// <summary>
        /// The CompositeUndoItem wraps several IUndoItems
        /// </summary>
        class CompositeUndoItem : IUndoItem
        {
            /// <summary>
            /// Steps are kept in the order they happened. Undo runs them backwards and redo
            /// forwards.
            /// </summary>
            List<IUndoItem> mUndoItems;

            /// <summary>
            /// A CompositeUndoItem can be Undone only once because it's UndoAction and RedoAction cannot layer
            /// This property will be false
            /// </summary>
            public bool CanAdd { get; private set; }

            /// <summary>
            /// Will be true when no items have been added. 
            /// Can be used to supress adding an empty Undoitem to stack
            /// </summary>
            public bool IsEmpty { get { return mUndoItems.Count==0; } }


            #region IUndoItem Members
            public CompositeUndoItem(string name)
            {
                Name = name;
                Id=Guid.NewGuid();
                mUndoItems = new List<IUndoItem>();
                CanAdd = true;
            }

            /// <summary>
            /// Null items are ignored. Throws once the composite has been undone or redone.
            /// </summary>
            public void Add(IUndoItem undoItem)
            {
                if (!CanAdd)
                {
                    throw new InvalidOperationException(String.Format("Cannot add more items to a '{0}' because it has been Undone once", this.GetType().Name));
                }

                if (undoItem != null)
                {
                    mUndoItems.Add(undoItem);
                }
            }

            /// <summary>
            /// A descriptional name for the undo item.
            /// This is useful when the UndoManager is showing undo/redo actions as a list
            /// </summary>
            /// <value></value>
            public string Name { get; private set;}

            /// <summary>
            /// A Unique identity of this specific undo item
            /// </summary>
            /// <value></value>
            public Guid Id{ get; private set;}

            /// <summary>
            /// Method to Undo this IUndoItem
            /// </summary>
            /// <value></value>
            public Action UndoAction { 
                // Each access returns a new delegate over the same list. Running it closes the
                // composite to further adds and merges.
                get {
                    return new Action(delegate()
                    { 
                        // Disable further modifications to the composite undo item
                        CanAdd = false;
                        // Execute the undo actions in reverse order
                        foreach (IUndoItem undoItem in mUndoItems.Reverse<IUndoItem>())
                        {
                            // Reverse order restores states from newest to oldest.
                            undoItem.UndoAction();
                        }
                    });
                } 
            }

            /// <summary>
            /// Method to Redo this IUndoItem again after it has been Undone.
            /// This action should reset the state to the one presented when this
            /// IUndoItem was created.
            /// </summary>
            /// <value></value>
            public Action RedoAction {
                get {
                    return new Action(delegate()
                    { 
                        // Disable further modifications to the composite undo item
                        CanAdd = false;

                        foreach (IUndoItem undoItem in mUndoItems)
                        {
                            undoItem.RedoAction();
                        }
                    });
                } 
            }

            /// <summary>
            /// Indicated if this item can condense (merge) another IUndoItem into itself.
            /// This will reduce the amount of storage required for a task performed on a
            /// given object. E.g. a drag operation that results in a bunch of position updates
            /// does not need to store all these updates - it only needs to know the original
            /// position and the final position.
            /// </summary>
            /// <param name="item"></param>
            /// <returns></returns>
            public bool CanMergeWith(IUndoItem item)
            {
                // Only the last step may absorb a new item, and only while the composite still
                // accepts adds.
                return CanAdd && mUndoItems.Count > 0 && mUndoItems.Last<IUndoItem>().CanMergeWith(item);
            }

            /// <summary>
            /// Method to merge (condense) another IUndoItem into this. This IUndoItem
            /// must be able to contain the information in the added IUndoItem
            /// </summary>
            /// <param name="item"></param>
            public void MergeWith(IUndoItem item)
            {
                if (CanMergeWith(item))
                {
                    mUndoItems.Last<IUndoItem>().MergeWith(item);
                }
                else
                {
                    throw new InvalidOperationException("Cannot merge IUndoItem in current state");
                }
            }

            #endregion
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoManager"/> class.
        /// </summary>
        public UndoManager()
        {
            mLockObject = new object();
            mCleanStateIfOnTopOfUndoStack = null;
            mTopOfUndoStackIsMergeable = false;
            // The manager limit is 200, not the UndoStack default of 20, and both stacks get the
            // same limit.
            mMaxStackSize = 200;
            mAddStrategy = new DirectAddStrategy(this);
            
            mUndoStack = new UndoStack(mMaxStackSize);
            mUndoStack.UndoStackAdded += 
                new EventHandler<UndoManagerEventArgs>(UndoStack_UndoStackAdded);
            mUndoStack.UndoStackDiscarded += 
                new EventHandler<UndoManagerEventArgs>(UndoStack_UndoStackDiscarded);

            mRedoStack = new UndoStack(mMaxStackSize);
            mRedoStack.UndoStackAdded += 
                new EventHandler<UndoManagerEventArgs>(RedoStack_UndoStackAdded);
            mRedoStack.UndoStackDiscarded += 
                new EventHandler<UndoManagerEventArgs>(RedoStack_UndoStackDiscarded);
        }

        #region UndoStackAdded Event Handling

        public event EventHandler<UndoManagerEventArgs> UndoStackAdded;

        void UndoStack_UndoStackAdded(object sender, UndoManagerEventArgs e)
        {
            // Forwards events only from the current undo stack instance.
            if (sender is UndoStack && sender==this.UndoStack)
            {
                OnUndoStackAdded(e);
            }
        }

        /// <summary>
        /// Call UndoStackAddedEvent.
        /// </summary>
        /// <param name="e">The <see cref="UndoManagerEventArgs"/> instance containing the event data.</param>
        protected virtual void OnUndoStackAdded(UndoManagerEventArgs e)
        {
            if (UndoStackAdded != null)
            {
                UndoStackAdded(this, e);
            }
        }

        #endregion

        #region UndoStackDiscarded Event Handling

        public event EventHandler<UndoManagerEventArgs> UndoStackDiscarded;

        void UndoStack_UndoStackDiscarded(object sender, UndoManagerEventArgs e)
        {
            if (sender is UndoStack && sender == this.UndoStack)
            {
                OnUndoStackDiscarded(e);
            }
        }

        /// <summary>
        /// Call UndoStackDiscardedEvent.
        /// </summary>
        /// <param name="e">The <see cref="UndoManagerEventArgs"/> instance containing the event data.</param>
        protected virtual void OnUndoStackDiscarded(UndoManagerEventArgs e)
        {
            if (UndoStackDiscarded != null)
            {
                UndoStackDiscarded(this, e);
            }
        }

        #endregion
        #region UndoStackCleared Event Handling
        public event EventHandler UndoStackCleared;

        /// <summary>
        /// Call UndoStackClearedEvent.
        /// </summary>
        protected virtual void OnUndoStackCleared()
        {
            if (UndoStackCleared != null)
            {
                UndoStackCleared(this, EventArgs.Empty);
            }
        }

        #endregion

        #region RedoStackAdded Event Handling

        public event EventHandler<UndoManagerEventArgs> RedoStackAdded;

        void RedoStack_UndoStackAdded(object sender, UndoManagerEventArgs e)
        {
            if (sender is UndoStack && sender == RedoStack)
            {
                OnRedoStackAdded(e);
            }
        }

        /// <summary>
        /// Call RedoStackAddedEvent.
        /// </summary>
        /// <param name="e">The <see cref="UndoManagerEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRedoStackAdded(UndoManagerEventArgs e)
        {
            if (RedoStackAdded != null)
            {
                RedoStackAdded(this, e);
            }
        }

        #endregion

        #region RedoStackDiscarded Event Handling

        public event EventHandler<UndoManagerEventArgs> RedoStackDiscarded;

        void RedoStack_UndoStackDiscarded(object sender, UndoManagerEventArgs e)
        {
            if (sender is UndoStack && sender == RedoStack)
            {
                OnRedoStackDiscarded(e);
            }
        }

        /// <summary>
        /// Call RedoStackDiscardedEvent.
        /// </summary>
        /// <param name="e">The <see cref="UndoManagerEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRedoStackDiscarded(UndoManagerEventArgs e)
        {
            if (RedoStackDiscarded != null)
            {
                RedoStackDiscarded(this, e);
            }
        }

        #endregion

        #region RedoStackCleared Event Handling

        public event EventHandler<RedoStackClearedEventArgs> RedoStackCleared;

        /// <summary>
        /// Call RedoStackClearedEvent.
        /// </summary>
        /// <param name="hasUndoStackAlsoChanged">Set to true if the redo stack was cleared because a new undo item has added to the undo stack.</param>
        protected virtual void OnRedoStackCleared(bool hasUndoStackAlsoChanged)
        {
            if (RedoStackCleared != null)
            {
                RedoStackCleared(this, new RedoStackClearedEventArgs(hasUndoStackAlsoChanged));
            }
        }

        #endregion

        #region Undo/Redo IUndoItem interaction handling
        
        /// <summary>
        /// Guards the stacks, the flags and the add strategy for Add, Undo, Redo, IsDirty and
        /// composite contexts.
        /// </summary>
        readonly object mLockObject;

        UndoStack mUndoStack;
        UndoStack mRedoStack;

        /// <summary>
        /// Id of the top undo item when MarkAsClean ran. Null means the empty stack is the clean
        /// state.
        /// </summary>
        Guid? mCleanStateIfOnTopOfUndoStack;
        /// <summary>
        /// True only right after a push by the direct strategy.
        /// </summary>
        bool mTopOfUndoStackIsMergeable;
        int mMaxStackSize;

        internal UndoStack UndoStack
        {
            get { return mUndoStack; }
        }

        internal UndoStack RedoStack
        {
            get { return mRedoStack; }
        }

        public bool IsInUndo { get; private set; }
        public bool IsInRedo { get; private set; }
        public bool IsInUndoOrRedo { get { return IsInUndo || IsInRedo; } }

        /// <summary>
        /// Without a clean marker, any undo item means dirty. With one, the state is clean only
        /// while that item is on top. Example: mark clean with A on top, undo A and it is dirty,
        /// redo A and it is clean again.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                lock (mLockObject)
                {
                    if (mCleanStateIfOnTopOfUndoStack.HasValue)
                    {
                        return ((UndoStack.Count == 0) ||
                               (UndoStack.Peek().Id != mCleanStateIfOnTopOfUndoStack.Value));
                    }
                    else
                    {
                        // An empty undo stack is not indicating a dirty state
                        return UndoStack.Count != 0;
                    }
                }
            }
        }

        /// <summary>
        /// How many undo items to keep in stack.
        /// Higher number allow more undo/redo operations, but also requires more memory.
        /// </summary>
        public int MaxStackSize
        {
            get { return mMaxStackSize; }
            set
            {
                if (value > 0)
                {
                    mMaxStackSize = value;
                    // Lowering the limit trims both stacks at once and raises a discard event for
                    // each dropped item.
                    UndoStack.MaxStackSize = value;
                    RedoStack.MaxStackSize = value;
                }
            }
        }

        IAddUndoItemStrategy mAddStrategy;

            
        /// <summary>
        /// Adds the specified undoItem to the undo stack.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(IUndoItem item)
        {
            lock (mLockObject)
            {
                // Items produced while an undo or redo action runs are dropped, so replaying a
                // step records no new steps.
                if (!IsInUndo && !IsInRedo)
                {
                    mAddStrategy.Add(item);
                }
            }
        }

        /// <summary>
        /// Performs an undo operation on last indo item. E.g. last action.
        /// </summary>
        /// <param name="undoItemId">The undo item id.</param>
        public void Undo(Guid undoItemId)
        {
            lock (mLockObject)
            {
                // The id must match the top item. Otherwise InvalidOperationException is thrown
                // and nothing changes.
                if (UndoStack.Count > 0 && UndoStack.Peek().Id == undoItemId)
                {
                    // The previous flag is restored in finally, so an exception from UndoAction
                    // still re-enables Add.
                    bool oldIsInUndoValue = IsInUndo;
                    IsInUndo = true;
                    try
                    {
                        // Avoid mergning next undo item into the undo item we are working
                        mTopOfUndoStackIsMergeable = false;

                        IUndoItem undoItem = UndoStack.Pop();
                        undoItem.UndoAction();
                        // Transfer the undo item to the redo stack
                        RedoStack.Push(undoItem);
                    }
                    finally
                    {
                        IsInUndo = oldIsInUndoValue;
                    }
                }
                else
                {
                    if (UndoStack.Count <= 0)
                        throw new InvalidOperationException("Undo stack is empty");
                    else
                        throw new InvalidOperationException("undoItemId does not match.");
                }
            }
        }

        /// <summary>
        /// Performs a redo operation on last undo item pushed to redo stack by a previous undo operation.
        /// </summary>
        /// <param name="redoItemId">The redo item id.</param>
        public void Redo(Guid redoItemId)
        {
            lock (mLockObject)
            {
                if (RedoStack.Count > 0 && RedoStack.Peek().Id == redoItemId)
                {
                    // Same rules as Undo: only the top redo item, with Add suppressed while
                    // RedoAction runs.
                    bool oldIsInRedoValue = IsInRedo;
                    IsInRedo = true;
                    try
                    {
                        // Avoid mergning next undo item into the undo item we are working
                        mTopOfUndoStackIsMergeable = false;

                        IUndoItem redoItem = RedoStack.Pop();
                        redoItem.RedoAction();
                        // Transfer the undo item back to the undo stack
                        UndoStack.Push(redoItem);
                    }
                    finally
                    {
                        IsInRedo = oldIsInRedoValue;
                    }
                }
                else
                {
                    if (RedoStack.Count <= 0)
                        throw new InvalidOperationException("Redo stack is empty");
                    else
                        throw new InvalidOperationException("redoItemId does not match.");
                }
            }
        }

        /// <summary>
        /// Marks the current state of the object as clean.
        /// </summary>
        public void MarkAsClean()
        {
            // Merging is blocked because an item merged into the clean top would keep its Id, and
            // IsDirty would then miss the change. With an empty undo stack the marker is dropped,
            // so an empty stack counts as clean.
            mTopOfUndoStackIsMergeable = false;
            if (UndoStack.Count > 0)
            {
                mCleanStateIfOnTopOfUndoStack = UndoStack.Peek().Id;
            }
            else
            {
                mCleanStateIfOnTopOfUndoStack = null;
            }
        }

        public void Flush()
        {
            // Next undo item should not be mergable with the items in the undostacks cleared, etc.
            mTopOfUndoStackIsMergeable = false;

            // The manager does not subscribe to the stacks' own cleared events, so it raises its
            // events below. The clean marker is kept, so IsDirty is true after Flush if a marker
            // was set.
            UndoStack.Clear();
            RedoStack.Clear();
            // Notify UI about Undo/RedoStackCleared
            OnUndoStackCleared();
            // First stack to change is undostack then redostack has to notify that redostack changed also
            OnRedoStackCleared(true);
        }
        #endregion

        #region IUndoManager Member

        /// <summary>
        /// Begins an undo context which will ensure that all undoable actions between this call and the call to dispose the context is performed in an atomic context.
        /// In other words all undoable actions between those two calls will together form one undoable action.
        /// Use this to perform several atomic actions that together form an undoable action.
        /// Half completed work using these actions may be undone if an exception is thrown before the dispose is called.
        /// E.g. <code>using(UndoManager.BeginCompositeUndoBlock("composite undo action name")){/* Perform undoable actions here */}</code>
        /// When an undo action is performed against the composite undo action all action will be reverted.
        /// When an redo action is performed against the composite undo action all actions will be reapplied.
        /// </summary>
        /// <param name="name">A descriptional the composite undo action being executed</param>
        /// <returns>An object to be used with the using pattern to implement a composite undo block</returns>
        public IDisposable BeginCompositeUndoContext(string name)
        {
            // The returned context takes effect at once, and disposing it pushes the composite.
            lock (mLockObject)
            {
                var compositeUndoItem = new CompositeUndoItem(name);
                return new CompositeUndoContext(this, compositeUndoItem);
            }
        }

        #endregion

        /// <summary>
        /// IUndoItems are added directly to the UndoStack
        /// </summary>
        private class DirectAddStrategy : IAddUndoItemStrategy
        {
            public UndoManager UndoManager { get; private set; }

            public DirectAddStrategy(UndoManager undoManager)
            {
                if (undoManager == null)
                    throw new ArgumentNullException("undoManager");
                UndoManager = undoManager;
            }
            public void Add(IUndoItem item)
            {
                // Directly add the undo item
                // Try to merge this undo item with the topmost one in undo stack.
                // But only if the topmost has been added before the last save
                if (UndoManager.mTopOfUndoStackIsMergeable && UndoManager.UndoStack.Count > 0 && UndoManager.UndoStack.Peek().CanMergeWith(item))
                {
                    // Merges only into a top still marked mergeable. Undo, Redo, MarkAsClean,
                    // Flush and closing a composite all clear that flag.
                    UndoManager.UndoStack.Peek().MergeWith(item);
                }
                else
                {
                    // The UndoItems capture state - they are NOT actions.
                    // The initial state is captured here when the item is create.
                    // The final state is captured when the item is added to the stack.
                    UndoManager.UndoStack.Push(item);

                    // After Undo and new actions the redostack is reset
                    // so we don't support "redo in a branch".
                    UndoManager.RedoStack.Clear();

                    // Following items may be merged into the new top of the undo stack
                    UndoManager.mTopOfUndoStackIsMergeable = true;
                    // Raised on every push that does not merge, even when the redo stack was
                    // already empty.
                    UndoManager.OnRedoStackCleared(true); 
                }
            }
        }
    }

    /// <summary>
    /// Event arguments providing information about the item in the Undo or Redo stack that has changed
    /// </summary>
    public class UndoManagerEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item id. This is the unique identifier of this event.
        /// </summary>
        /// <value>The item id.</value>
        public Guid ItemId { get; private set; }

        /// <summary>
        /// Gets the name of the item. This is a descriptional name of the action that has been undone or redone.
        /// </summary>
        /// <value>The name of the item.</value>
        public string ItemName { get; private set; }
        /// <summary>
        /// item must not be null. Its Id and Name are read once here.
        /// </summary>
        internal UndoManagerEventArgs(IUndoItem item)
        {
            ItemId = item.Id;
            ItemName = item.Name;   
        }
    }
}
