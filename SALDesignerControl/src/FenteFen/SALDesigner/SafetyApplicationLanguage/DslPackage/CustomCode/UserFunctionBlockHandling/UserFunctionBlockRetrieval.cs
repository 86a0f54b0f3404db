using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// INTERNAL USE ONLY
    /// Places a user function block of an existing definition (a .ufb application of the project
    /// or of a user FB library) into a network: its in ports are the non-local variables the
    /// definition's blocks read and none of them writes, its out ports the ones they write, its
    /// parameter ports the block parameters marked for use in the user FB.
    /// </summary>
    internal class UserFunctionBlockRetrieval : UserFunctionBlockBuilderBase
    {
        /// <summary>
        /// The definition and the library it comes from (null: the project itself).
        /// </summary>
        protected SafetyApplication mUfb;
        protected UserFbLibrary mUfbLib;

        public UserFunctionBlockRetrieval(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, List<FunctionBlockBase> fbbs,
            SafetyApplication ufb, UserFbLibrary ufbLib) : base(safetyProjectNode, safety, net, fbbs)
        {
            mUfb = ufb;
            mUfbLib = ufbLib;
        }

        /// <summary>
        /// The user function block definition.
        /// </summary>
        public SafetyApplication Ufb
        {
            get { return mUfb; }
        }

        public override void Execute()
        {
            var name = new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, string.Empty);
            mUserFunctionBlock = mSafety.Store.ElementFactory.CreateElement(UserFunctionBlock.DomainClassId, name) as UserFunctionBlock;
            SetGroupOrderOfExecution();

            // Without a network the block stays on its own (the toolbox makes its prototype so).
            if (mNetwork != null)
            {
                var group = new ElementGroup(mSafety.Store);
                group.AddGraph(mUserFunctionBlock, true);
                var ops = new ElementOperations(mSafety.Store, mSafety.Store.DefaultPartition);
                ops.MergeElementGroup(mNetwork, group);
            }

            SetConfiguration();
        }

        protected override void SetConfiguration()
        {
            AddInPorts();
            AddOutPorts();
            AddParameterPorts();
            mUserFunctionBlock.Notes = mUfb.Notes;
            RetrieveSchematic();
        }

        /// <summary>
        /// Links the block to its definition (and library) and gives it the definition's CRC, which
        /// the verifier and the update command compare: the library's model CRC, else the CRC of
        /// the project's .ufb file when the file holds one (as a created block gets it).
        /// </summary>
        protected void RetrieveSchematic()
        {
            mUserFunctionBlock.SchematicGuid = mUfb.UserFbId;
            mUserFunctionBlock.LibraryGuid = mUfbLib != null ? mUfbLib.Id : Guid.Empty;
            if (mUfbLib != null)
            {
                mUserFunctionBlock.UfbDefCrc = mSafetyProjectNode.UserFbLibraryHandler.GetModelCrc(mUfbLib.Id, mUfb.UserFbId);
                return;
            }

            var ufbNode = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(mUfb.UserFbId);
            if (ufbNode != null && mSafetyProjectNode.UserFbHandler.IsCrcCheckNeeded(ufbNode.Url, out var onlyOnLocalChange, out var crc) && onlyOnLocalChange)
            {
                mUserFunctionBlock.UfbDefCrc = crc;
            }
        }

        /// <summary>
        /// The order of execution size is the sum of the definition blocks' sizes.
        /// </summary>
        protected void SetGroupOrderOfExecution()
        {
            mUserFunctionBlock.OrderOfExecutionSize = 0;
            foreach (var fb in mFunctionBlockBases)
            {
                mUserFunctionBlock.OrderOfExecutionSize += fb.OrderOfExecutionSize;
            }
        }

        protected override void AddInPorts()
        {
            if (mFunctionBlockBases.Count == 0)
            {
                return;
            }

            var kvps = new List<KeyValuePair<Variable, InPort>>();
            var vars = ((SafetyApplicationBase)mFunctionBlockBases[0].Network.SafetyApplication).Variables.Where(i => !i.IsLocal);
            foreach (var variable in vars)
            {
                if (variable.TargetUsages == null || !variable.TargetUsages.Usages.Any())
                {
                    continue;
                }
                if (variable.SourceUsages != null && variable.SourceUsages.Usages.Count != 0)
                {
                    continue;
                }
                var fpu = variable.TargetUsages.Usages.OfType<FbPortUsage>().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).FirstOrDefault();
                if (fpu != null && fpu.FunctionBlockPort is InPort)
                {
                    kvps.Add(new KeyValuePair<Variable, InPort>(variable, (InPort)fpu.FunctionBlockPort));
                }
            }

            var index = 1;
            foreach (var kvp in kvps.OrderBy(i => i.Value.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Value.PortNum))
            {
                var mInp = mUserFunctionBlock.AddInPort(kvp.Value, index++, kvp.Key.Name);
                mInp.SchematicVarId = kvp.Key.Id;
                mInp.Notes = kvp.Key.Comment;
                mUserFunctionBlock.InPorts.Add(mInp);
            }
        }

        protected override void AddOutPorts()
        {
            if (mFunctionBlockBases.Count == 0)
            {
                return;
            }

            var kvps = new List<KeyValuePair<Variable, OutPort>>();
            var vars = ((SafetyApplicationBase)mFunctionBlockBases[0].Network.SafetyApplication).Variables.Where(i => !i.IsLocal);
            foreach (var variable in vars)
            {
                if (variable.SourceUsages == null || !variable.SourceUsages.Usages.Any())
                {
                    continue;
                }
                var fpu = variable.SourceUsages.Usages.OfType<FbPortUsage>().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).FirstOrDefault();
                if (fpu != null && fpu.FunctionBlockPort is OutPort)
                {
                    kvps.Add(new KeyValuePair<Variable, OutPort>(variable, (OutPort)fpu.FunctionBlockPort));
                }
            }

            var index = 1;
            foreach (var kvp in kvps.OrderBy(i => i.Value.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Value.PortNum))
            {
                var mOutp = mUserFunctionBlock.AddOutPort(kvp.Value, index++, kvp.Key.Name);
                mOutp.SchematicVarId = kvp.Key.Id;
                mOutp.Notes = kvp.Key.Comment;
                mUserFunctionBlock.OutPorts.Add(mOutp);
            }
        }

        /// <summary>
        /// Only parameter ports marked UseInUserFb are exposed, named network_block_port.
        /// </summary>
        protected virtual void AddParameterPorts()
        {
            var index = 1;
            foreach (var pp in mFunctionBlockBases.SelectMany(i => i.ParameterPorts).Where(j => j.UseInUserFb))
            {
                var userFbPortName = pp.FunctionBlockBase.Network.Name + "_" + pp.FunctionBlockBase.Name + "_" + pp.Name;
                mUserFunctionBlock.AddParameterPort(pp, index++, userFbPortName, pp.UserFbPortName);
            }
        }
    }
}
