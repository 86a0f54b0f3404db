/*
 * Wraps parsed CoE data from the Base layer in public, read-only objects that keep back-references
 * to their owners. A CoE is built from its Mailbox and a Base.CoE, and its constructor wraps each
 * base init command in a CoEInitCmd that points back to this CoE. InitCmd holds the base command
 * and exposes its transitions, data and comment, while CoEInitCmd adds index and access fields
 * read from the same base object on each get.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class CoE
    {
        #region Fields
        private Base.CoE mBaseCoE;
        private List<CoEInitCmd> mInitCmds;
        #endregion Fields
        #region Properties
        public System.Collections.ObjectModel.ReadOnlyCollection<CoEInitCmd> InitCmds
        {
            get
            {
                // Each call returns a new read-only wrapper over the list built in the
                // constructor, so callers cannot add or remove commands.
                return new System.Collections.ObjectModel.ReadOnlyCollection<CoEInitCmd>(mInitCmds);
            }
        }
        public Mailbox Parent
        {
            get;
            private set;
        }
        #endregion Properties
        #region Constructors
        internal CoE(Mailbox parent, Base.CoE baseCoE)
        {
            Parent = parent;
            mBaseCoE = baseCoE;
            mInitCmds = new List<CoEInitCmd>();
            // Wrapped commands keep the enumeration order of the base InitCmds.
            foreach (Base.CoEInitCmd c in mBaseCoE.InitCmds)
            {
                CoEInitCmd initCmd = new CoEInitCmd(this, c);
                mInitCmds.Add(initCmd);
            }
        }
        #endregion Constructors
    }
    public abstract class InitCmd
    {
        #region Fields
        protected Base.InitCmd mBaseInitCmd;
        #endregion Fields
        #region Properties
        public object Parent
        {
            get;
            protected set;
        }
        public System.Collections.ObjectModel.ReadOnlyCollection<Transition> Transitions
        {
            get
            {
                // Cast<int> unboxes each element, so every element must be a boxed int before the
                // second Cast turns it into Transition; a fresh list is built on every call.
                return new System.Collections.ObjectModel.ReadOnlyCollection<Transition>(mBaseInitCmd.Transitions.Cast<int>().Cast<Transition>().ToList());
            }
        }
        public byte[] Data
        {
            get
            {
                return mBaseInitCmd.Data;
            }
        }
        public string Comment
        {
            get
            {
                return mBaseInitCmd.Comment;
            }
        }
        #endregion Properties

        #region Constructors
        protected InitCmd()
        {
        }
        #endregion Constructors
    }

    public class CoEInitCmd:InitCmd
    {
        #region Properties
        private Base.CoEInitCmd BaseCoEInitCmd
        {
            get
            {
                // Yields null if the stored base command is not a Base.CoEInitCmd; the constructor
                // stores only that type, which the getters below rely on.
                return mBaseInitCmd as Base.CoEInitCmd;
            }
        }
        public CoE CoE
        {
            get
            {
                // Parent is typed object in InitCmd, so this recovers the owning CoE.
                return Parent as CoE;
            }
        }
        public bool CompleteAccess
        {
            get
            {
                return BaseCoEInitCmd.CompleteAccess;
            }
        }
        public uint Index
        {
            get
            {
                return BaseCoEInitCmd.Index;
            }
        }
        public bool IndexDependOnSlot
        {
            get
            {
                return BaseCoEInitCmd.IndexDependOnSlot;
            }
        }
        public bool IndexDependOnSlotGroup
        {
            get
            {
                return BaseCoEInitCmd.IndexDependOnSlotGroup;
            }
        }
        public uint SubIndex
        {
            get
            {
                return BaseCoEInitCmd.SubIndex;
            }
        }
        #endregion Properties

        internal CoEInitCmd(CoE parent, Base.CoEInitCmd baseCoEInitCmd)
        {
            mBaseInitCmd = baseCoEInitCmd;
            Parent = parent;
        }
    }
}
