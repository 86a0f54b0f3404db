/*
 * Turns a set of existing function blocks in a network into one new user function block element
 * and rewires their connections onto it. Execute creates the element, gives it a unique instance
 * name and a combined execution order, and merges it into the network. It then calls
 * SetConfiguration, which collects the internal variable connections, adds meta in-, out- and
 * parameter ports, and builds the schematic. Each new meta port takes over the links, variable
 * usages and global references of the original port it copies. Finally the average shape position
 * is recorded. The port lists come from the dialog's selection in Initialize.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFunctionBlockSchematicHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

    /// <summary>
    /// Builds and wires up a user function block from the blocks in mFunctionBlockBases, using the
    /// port selection from a ChangePortConfigDialog.
    /// </summary>
    internal class UserFunctionBlockCreator : UserFunctionBlockBuilderBase
    {
        /// <summary>
        /// Selected wrappers whose InPort is set; AddInPorts re-sorts this list in place.
        /// </summary>
        private List<FunctionBlockPortWrapper> mInPorts;
        /// <summary>
        /// Selected wrappers whose OutPort is set; AddOutPorts re-sorts this list in place.
        /// </summary>
        private List<FunctionBlockPortWrapper> mOutPorts;
        /// <summary>
        /// Selected wrappers whose ParameterPort is set, used in selection order.
        /// </summary>
        private List<FunctionBlockPortWrapper> mParameterPorts;
        /// <summary>
        /// Only entries 0 and 1 are read here; if either is true, no layout position is recorded.
        /// The array is also passed to SchematicBuilder.
        /// </summary>
        private bool[] mSelectedParentShapes;
        /// <summary>
        /// Internal connections between the grouped blocks, filled by CollectVariableMappings and
        /// handed to SchematicBuilder.
        /// </summary>
        private List<LocalVariable> mLocalVariables;
        /// <summary>
        /// Kept so it can be passed on to SchematicBuilder.
        /// </summary>
        private ChangePortConfigDialog mChangePortConfigDialog;

        /// <summary>
        /// The port lists and the dialog field are set only when both the dialog and the block list
        /// are non-null; the shape flags are stored either way.
        /// </summary>
        public UserFunctionBlockCreator(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, ChangePortConfigDialog changePortConfigDialog, List<FunctionBlockBase> fbbs, bool[] selectedParentShapes)
            : base(safetyProjectNode, safety, net, fbbs)
        {
            // Both values are checked because Initialize reads the dialog's selection.
            if (changePortConfigDialog != null
                && fbbs != null)
            {
                Initialize(changePortConfigDialog, fbbs);
            }
            mSelectedParentShapes = selectedParentShapes;
        }

        /// <summary>
        /// Builds a creator without a dialog, so no port lists or dialog field are set here.
        /// </summary>
        public UserFunctionBlockCreator(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, List<FunctionBlockBase> fbbs, bool[] selectedParentShapes)
            : base(safetyProjectNode, safety, net, fbbs)
        {
            mSelectedParentShapes = selectedParentShapes;
        }


        /// <summary>
        /// Splits the dialog selection into three lists by which port property is non-null. A
        /// wrapper with more than one of them set lands in more than one list.
        /// </summary>
        private void Initialize(ChangePortConfigDialog changePortConfigDialog, List<FunctionBlockBase> fbbs)
        {
            mChangePortConfigDialog = changePortConfigDialog;
            var selectedItems = changePortConfigDialog.SelectedItems.Cast<FunctionBlockPortWrapper>().ToList();
            mInPorts = selectedItems.Where(x => x.InPort != null).ToList();
            mOutPorts = selectedItems.Where(x => x.OutPort != null).ToList();
            mParameterPorts = selectedItems.Where(x => x.ParameterPort != null).ToList();
        }

        /// <summary>
        /// The order matters: the name and execution order are set before the merge, and the ports
        /// and schematic are added after the element is in the network.
        /// </summary>
        public override void Execute()
        {
            // Starts with an empty instance name, which SetFBGroupInstanceName replaces straight
            // away.
            var name = new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, string.Empty);
            mUserFunctionBlock = mSafety.Store.ElementFactory.CreateElement(UserFunctionBlockBase.DomainClassId, new PropertyAssignment[] { name }) as UserFunctionBlock;

            SetFBGroupInstanceName();
            SetGroupOrderOfExecution();

            // The element and its embedded graph are merged into the network as one group through
            // ElementOperations.
            var group = new ElementGroup(mSafety.Store);
            group.AddGraph(mUserFunctionBlock, true);

            var ops = new ElementOperations(mSafety.Store, mSafety.Store.DefaultPartition);
            ops.MergeElementGroup(mNetwork, group);

            SetConfiguration();
            OptimizeLayoutPosition();
        }

        /// <summary>
        /// Stores the mean location of all FunctionBlockBaseShape presentations of the grouped
        /// blocks as the new block's position. For example, shapes at (10,20) and (30,40) give
        /// (20,30). The sum runs over shapes but the divisor is the number of blocks, and with no
        /// blocks the division gives NaN.
        /// </summary>
        protected virtual void OptimizeLayoutPosition()
        {
            // If either selection flag is set, the method returns without adding a position entry.
            if ((mSelectedParentShapes[0]) ||
                mSelectedParentShapes[1])
            {
                return;
            }

            double count = mFunctionBlockBases.Count;
            double totalX = 0;
            double totalY = 0;
            foreach (var fbb in mFunctionBlockBases)
            {
                foreach (var shape in PresentationViewsSubject.GetPresentation(fbb))
                {
                    var fbbs = shape as FunctionBlockBaseShape;
                    if (fbbs != null)
                    {
                        totalX = totalX + fbbs.Location.X;
                        totalY = totalY + fbbs.Location.Y;
                    }
                }
            }
            double x = totalX / count;
            double y = totalY / count;
            mSafety.UfbToPositionInfo.Add(mUserFunctionBlock, new PointD(x, y));
        }

        /// <summary>
        /// Variable mappings are collected first, while the original out ports still hold their
        /// usages, because AddOutPorts then moves or drops those usages.
        /// </summary>
        protected override void SetConfiguration()
        {
            CollectVariableMappings();
            AddInPorts();
            AddOutPorts();
            AddParameterPorts();

            CreateSchematic();
        }

        /// <summary>
        /// Picks the first free name in the sequence "UserFB", "UserFB1", "UserFB2", and so on,
        /// checked against every FunctionBlockBase in the store. If "UserFB" and "UserFB1" are
        /// taken, the result is "UserFB2".
        /// </summary>
        protected void SetFBGroupInstanceName()
        {
            string name = "UserFB";
            int i = 0;
            string candidate = name;
            while (mSafety.Store.ElementDirectory.FindElements<FunctionBlockBase>().Any(fb => fb.InstanceName == candidate))
            {
                i++;
                candidate = name + i.ToString();
            }
            mUserFunctionBlock.InstanceName = candidate;
        }

        /// <summary>
        /// The group's size is the sum of the members' sizes, and its position is the lowest member
        /// order. For example, members with order 5 and size 2, and order 3 and size 4, give order
        /// 3 and size 6.
        /// </summary>
        protected void SetGroupOrderOfExecution()
        {
            //initialization
            mUserFunctionBlock.OrderOfExecutionSize = 0;

            foreach (var fb in mFunctionBlockBases)
            {
                mUserFunctionBlock.OrderOfExecutionSize += fb.OrderOfExecutionSize;
            }

            // With no members, the size stays 0 and OrderOfExecution keeps whatever value the
            // element had.
            if (mFunctionBlockBases.Any())
                mUserFunctionBlock.OrderOfExecution = mFunctionBlockBases.Min(x => x.OrderOfExecution);
        }

        /// <summary>
        /// Numbers the meta in ports from 1 after sorting by the owning block's execution order and
        /// then by port number. Ports (order 3, port 2) and (order 1, port 5) become meta ports 1
        /// and 2 in the order (1,5), (3,2).
        /// </summary>
        protected override void AddInPorts()
        {
            var portNumCounter = 1;
            // The sort reads InPort directly, which Initialize guarantees is non-null for every
            // entry in this list.
            mInPorts = this.mInPorts.OrderBy(i => i.InPort.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.InPort.PortNum).ToList();
            foreach (var inPortWrapper in this.mInPorts)
            {
                InPort inPort = inPortWrapper.InPort;
                if (inPort != null)
                {
                    MetaInPort mInp = mUserFunctionBlock.AddInPort(inPort, portNumCounter++, inPortWrapper.PortName);
                    mUserFunctionBlock.InPorts.Add(mInp);
                    // Copies the original port's links and moves its references and usages onto
                    // the new meta port.
                    SetAllReferences(ref mInp, inPort);
                    // Marks meta ports for inputs that the dialog added, so they can be told apart
                    // from the rest.
                    if (inPortWrapper.IsInPortAddedByDialog)
                    {
                        mInp.IsCreatedByDialog = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the four local link collections as they are. It then moves the cross-application
        /// reference links, the variable usages and the global variable references from the
        /// original port to the meta port.
        /// </summary>
        private void SetAllReferences(ref MetaInPort mInp, InPort inp)
        {
            if (inp.TargetFunctionBlockPorts.Count > 0)
            {
                mInp.TargetFunctionBlockPorts.AddRange(inp.TargetFunctionBlockPorts);
            }
            if (inp.SourceFunctionBlockPorts.Count > 0)
            {
                mInp.SourceFunctionBlockPorts.AddRange(inp.SourceFunctionBlockPorts);
            }
            if (inp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                mInp.LocalRefLinkTargetFBPorts.AddRange(inp.LocalRefLinkTargetFBPorts);
            }
            if (inp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                mInp.LocalRefLinkSourceFBPorts.AddRange(inp.LocalRefLinkSourceFBPorts);
            }
            if (inp.FunctionBlockPortReferences.Count > 0)
            {
                AddGlobalReferenceLink(ref mInp, inp);
            }
            if (inp.FbPortUsages.Count > 0)
            {
                AddFbPortUsage(ref mInp, inp);
            }
            if (inp.FbPortGlobalVariableReferences.Any())
            {
                AddGlobalVariableReference(ref mInp, inp);
            }
        }

        /// <summary>
        /// Resolves each stored port reference through the application's resolver, if there is one.
        /// Only ports in a different safety application are relinked: the meta port and the
        /// resolved port link to each other, and the resolved port drops its link to the original.
        /// </summary>
        private void AddGlobalReferenceLink(ref MetaInPort mInp, InPort inp)
        {
            for (var i = 0; i < inp.FunctionBlockPortReferences.Count; i++) 
            {
                var fpRef = inp.FunctionBlockPortReferences[i];
                if (fpRef != null)
                {
                    FunctionBlockPort gloablRefPort = null;
                    if (inp.SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        gloablRefPort = inp.SafetyApplication.GlobalRefLinkResolver.Open(fpRef);
                    }

                    if (gloablRefPort != null
                        && inp.SafetyApplication != gloablRefPort.SafetyApplication)
                    {
                        //to prevent the adding of a InPort instead of a MetaInPort
                        gloablRefPort.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                        mInp.AddRefLink(gloablRefPort);
                        gloablRefPort.AddRefLink(mInp);
                        gloablRefPort.RemoveRefLink(inp);

                        gloablRefPort.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        /// <summary>
        /// Walks from the end, so the indexes still ahead stay valid if moving a usage shrinks
        /// FbPortUsages. Every usage with a variable is moved from the original in port to the meta
        /// port.
        /// </summary>
        private void AddFbPortUsage(ref MetaInPort mInp, InPort inp)
        {
            for (var i = inp.FbPortUsages.Count - 1; i >= 0; i--)
            {
                var fbPortUsageClass = inp.FbPortUsages[i];
                var variableClass = fbPortUsageClass?.Variable;
                if (fbPortUsageClass != null
                    && variableClass != null)
                {
                    variableClass.RemoveUsage(inp);
                    variableClass.AddUsage(mInp);
                }
            }
        }

        private void AddGlobalVariableReference(ref MetaInPort metaFbPort, InPort ufbDefintionFbPort)
        {
            AddGlobalVariableReferenceImpl(metaFbPort, ufbDefintionFbPort);
        }

        /// <summary>
        /// Numbers the meta out ports from 1 in the same sorted order as AddInPorts, without the
        /// dialog flag that in ports get.
        /// </summary>
        protected override void AddOutPorts()
        {
            var portNumCounter = 1;
            mOutPorts = this.mOutPorts.OrderBy(i => i.OutPort.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.OutPort.PortNum).ToList();
            foreach (var outPortWrapper in this.mOutPorts)
            {
                OutPort outPort = outPortWrapper.OutPort;
                if (outPort != null)
                {
                    MetaOutPort mOutp = mUserFunctionBlock.AddOutPort(outPort, portNumCounter++, outPortWrapper.PortName);
                    mUserFunctionBlock.OutPorts.Add(mOutp);
                    SetAllReferences(ref mOutp, outPort);
                }
            }
        }

        /// <summary>
        /// Same steps as the in-port overload. Its usage step can drop usages that stay inside the
        /// group instead of moving them.
        /// </summary>
        private void SetAllReferences(ref MetaOutPort mOutp, OutPort outp)
        {
            if (outp.TargetFunctionBlockPorts.Count > 0)
            {
                mOutp.TargetFunctionBlockPorts.AddRange(outp.TargetFunctionBlockPorts);
            }
            if (outp.SourceFunctionBlockPorts.Count > 0)
            {
                mOutp.SourceFunctionBlockPorts.AddRange(outp.SourceFunctionBlockPorts);
            }
            if (outp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                mOutp.LocalRefLinkTargetFBPorts.AddRange(outp.LocalRefLinkTargetFBPorts);
            }
            if (outp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                mOutp.LocalRefLinkSourceFBPorts.AddRange(outp.LocalRefLinkSourceFBPorts);
            }
            if (outp.FunctionBlockPortReferences.Count > 0)
            {
                AddGlobalReferenceLink(ref mOutp, outp);
            }
            if (outp.FbPortUsages.Count > 0)
            {
                AddFbPortUsage(ref mOutp, outp);
            }
            if (outp.FbPortGlobalVariableReferences.Any())
            {
                AddGlobalVariableReference(ref mOutp, outp);
            }
        }

        /// <summary>
        /// Same relinking as the in-port version, and it also disables InPortActivationRule while
        /// the links change.
        /// </summary>
        private void AddGlobalReferenceLink(ref MetaOutPort mOutp, OutPort outp)
        {
            for (var i = 0; i < outp.FunctionBlockPortReferences.Count; i++)
            {
                var fpRef = outp.FunctionBlockPortReferences[i];
                if (fpRef != null)
                {
                    FunctionBlockPort gloablRefPort = null;
                    if (outp.SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        gloablRefPort = outp.SafetyApplication.GlobalRefLinkResolver.Open(fpRef);
                    }

                    if (gloablRefPort != null
                        && outp.SafetyApplication != gloablRefPort.SafetyApplication)
                    {
                        //to prevent the adding of a InPort instead of a MetaInPort
                        gloablRefPort.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
                        
                        mOutp.AddRefLink(gloablRefPort);
                        gloablRefPort.AddRefLink(mOutp);
                        gloablRefPort.RemoveRefLink(outp);

                        gloablRefPort.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        /// <summary>
        /// A usage is internal when its variable has no alias device IO or group port usage and
        /// every counterpart port belongs to a grouped block. Internal usages are not moved to the
        /// meta port, unless the application is not a SAL callback and the variable is not local.
        /// The original port loses the usage in every case.
        /// </summary>
        private void AddFbPortUsage(ref MetaOutPort mOutp, OutPort outp)
        {
            for (var i = outp.FbPortUsages.Count - 1; i >= 0; i--)
            {
                var fbPortUsageClass = outp.FbPortUsages[i];
                var variableClass = fbPortUsageClass?.Variable;
                if (fbPortUsageClass != null
                    && variableClass != null)
                {
                    // Defaults to moving the usage; only the internal-connection test below can
                    // clear it.
                    bool addNewUsage = true;
                    //check again if still a relevant FbPortUsage
                    if (!variableClass.TargetUsages.Usages.OfType<AliasDeviceIoUsage>().Any() 
                        && !variableClass.TargetUsages.Usages.OfType<GroupPortUsage>().Any() 
                        && fbPortUsageClass.GetCounterParts<FbPortUsage>().Any() 
                        && fbPortUsageClass.GetCounterParts<FbPortUsage>().All(j => mFunctionBlockBases.Any(m => m.Id == j.FunctionBlockPort.FbBase.Id)))
                    {
                        addNewUsage = false;
                        if (!fbPortUsageClass.SafetyApplication.IsFileExtensionSalCallback() && !variableClass.IsLocal)
                        {
                            addNewUsage = true;
                        }
                    }

                    variableClass.RemoveUsage(outp);
                    if (addNewUsage)
                    {
                        variableClass.AddUsage(mOutp);
                    }
                }
            }
        }

        private void AddGlobalVariableReference(ref MetaOutPort metaFbPort, OutPort ufbDefintionFbPort)
        {
            AddGlobalVariableReferenceImpl(metaFbPort, ufbDefintionFbPort);
        }

        /// <summary>
        /// Numbers parameter ports from 1 in selection order. The first use of a parameter port
        /// passes false as the last argument and then sets UseInUserFb. Any later use takes the
        /// shorter overload.
        /// </summary>
        protected virtual void AddParameterPorts()
        {
            var portNumCounter = 1;
            foreach (var param in mParameterPorts)
            {
                if (!param.ParameterPort.UseInUserFb)
                {
                    mUserFunctionBlock.AddParameterPort(param.ParameterPort, portNumCounter++, param.Name, param.PortName, false);
                    param.ParameterPort.UseInUserFb = true;
                }
                else
                {
                    mUserFunctionBlock.AddParameterPort(param.ParameterPort, portNumCounter++, param.Name, param.PortName);
                }
            }
        }

        /// <summary>
        /// Records each connection that stays inside the group, using the same test as the out-port
        /// usage step. It adds one out entry for the driving port and one in entry per counterpart
        /// port. An out port feeding two grouped inputs therefore yields three entries.
        /// </summary>
        private void CollectVariableMappings()
        {
            mLocalVariables = new List<LocalVariable>();
            foreach (var fbb in mFunctionBlockBases)
            {
                foreach (var outPort in fbb.OutPorts)
                {
                    foreach (var outPortUsage in outPort.FbPortUsages)
                    {
                        if (!outPortUsage.Variable.TargetUsages.Usages.OfType<AliasDeviceIoUsage>().Any()
                            && !outPortUsage.Variable.TargetUsages.Usages.OfType<GroupPortUsage>().Any()
                            && (outPortUsage.SafetyApplication.IsFileExtensionSalCallback() || outPortUsage.Variable.IsLocal))
                        {
                            // A usage with no counterparts is skipped, as is one where any
                            // counterpart port lies outside the selected blocks.
                            if (outPortUsage.GetCounterParts<FbPortUsage>().Any()
                                && outPortUsage.GetCounterParts<FbPortUsage>().All(j => mFunctionBlockBases.Any(m => m.Id == j.FunctionBlockPort.FbBase.Id)))
                            {
                                LocalVariable lv = new LocalVariable();
                                lv.FbOrderId = fbb.OrderOfExecution;
                                lv.VarId = outPort.VarId;
                                lv.PortNum = outPort.PortNum;
                                lv.Name = outPortUsage.Variable.Name;
                                lv.IsInPort = false;
                                mLocalVariables.Add(lv);

                                foreach (var inPortUsage in outPortUsage.GetCounterParts<FbPortUsage>())
                                {
                                    lv = new LocalVariable();
                                    lv.FbOrderId = inPortUsage.FunctionBlockPort.FbBase.OrderOfExecution;
                                    lv.VarId = inPortUsage.FunctionBlockPort.VarId;
                                    lv.
                                        PortNum = inPortUsage.FunctionBlockPort.PortNum;
                                    lv.Name = inPortUsage.Variable.Name;
                                    lv.IsInPort = true;
                                    mLocalVariables.Add(lv);

                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the schematic and stores its Guid on the new block. The CRC is stored only when
        /// the handler asks for a check on this file and flags it as only-on-local-change.
        /// </summary>
        protected void CreateSchematic()
        {
            SchematicBuilder b = new SchematicBuilder(mUserFunctionBlock, mSafetyProjectNode, mFunctionBlockBases, mSelectedParentShapes, mLocalVariables, this, mChangePortConfigDialog);
            mUserFunctionBlock.SchematicGuid = b.SchematicGuid;
            // Set the crc if the handler is true for this UFBD file
            if (mSafetyProjectNode.UserFbHandler.IsCrcCheckNeeded(b.UserFbFilePath, out var onlyOnLocalChange, out var crc))
            {
                //Determine if the check should only be happen after a LocalChnage or should always be checked
                if (onlyOnLocalChange == true)
                {
                    mUserFunctionBlock.UfbDefCrc = crc;
                }
            }
        }

        /// <summary>
        /// Uses the meta port's application resolver when one is reachable, and otherwise a new
        /// resolver for the project node. Each global variable reference is pointed at the meta
        /// port, and the variable's usage moves from the original port to the meta port.
        /// </summary>
        private void AddGlobalVariableReferenceImpl(FunctionBlockPort metaFbPort, FunctionBlockPort ufbDefintionFbPort)
        {
            IGlobalVariableReferenceResolver globalVarRefResolver = null;
            if (metaFbPort != null
                && metaFbPort.SafetyApplication != null
                && metaFbPort.SafetyApplication.GlobalVariableReferenceResolver != null)
            {
                globalVarRefResolver = metaFbPort.SafetyApplication.GlobalVariableReferenceResolver;
            }
            else
            {
                globalVarRefResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
            }

            //Avoid exceptions while iterating over the changed collection
            for (var i = ufbDefintionFbPort.FbPortGlobalVariableReferences.Count - 1; i >= 0; i--)
            {
                var fpRef = ufbDefintionFbPort.FbPortGlobalVariableReferences[i];
                fpRef.FunctionBlockPort = metaFbPort;
                var gvarRef = globalVarRefResolver.Open<IVariable>(fpRef.VariableId);
                if (gvarRef != null)
                {
                    gvarRef.RemoveUsage(ufbDefintionFbPort);
                    gvarRef.AddUsage(metaFbPort);
                }
            }
        }
    }

    /// <summary>
    /// One end of an internal variable connection, identified by block execution order, variable id
    /// and port number, and marked as an in or out side.
    /// </summary>
    public class LocalVariable
    {
        internal string Name { get; set; }
        internal long FbOrderId { get; set; }
        internal int VarId { get; set; }
        internal int PortNum { get; set; }
        internal bool IsInPort { get; set; }
    }
}
