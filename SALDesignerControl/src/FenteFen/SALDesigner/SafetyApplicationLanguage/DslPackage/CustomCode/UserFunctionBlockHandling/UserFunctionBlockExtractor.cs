/*
 * Turns a user-defined function block back into the separate function blocks of its schematic, and
 * rebuilds the connections of the surrounding application around them. Execute runs
 * SetConfiguration. It first obtains the schematic blocks, then copies each meta in-port's and
 * meta out-port's links, references and variable usages onto the matching new ports, writes
 * parameter timing back, and finally recreates the schematic's local variables. A block counts as
 * new when its ID is missing from the snapshot taken in the constructor, and it is paired with its
 * schematic counterpart by equal OrderOfExecution. Where a variable name already exists in the
 * application, wired links are created instead of a shared variable, and those names are collected
 * in LocalVariableMappingsReplacedByWiredLink.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

using Privalix.SALDesigner.TC3CustomCode;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

using FenteFen.SALDesigner;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFunctionBlockSchematicHandling;
#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// Responsible to extract the underlying schematic into a user-defined function block.
    /// </summary>
    internal class UserFunctionBlockExtractor : UserFunctionBlockBuilderBase
    {
        /// <summary>
        /// IDs of every block in the application when the extractor was constructed. Any block
        /// whose ID is missing here is treated as created by the extraction, so this snapshot must
        /// exist before ExtractSchematic runs.
        /// </summary>
        private List<Guid> mFbbIDsBeforeExtract;
        /// <summary>
        /// Names whose connections were rebuilt as wired links because mSafety already held a
        /// variable with that name. It is filled by AddInnerLocalVariableLinks and
        /// AddInnerNoLocalVariableLinksAsWiredLinks.
        /// </summary>
        private List<string> mLocalVariableMappingsReplacedByWiredLink;

        /// <summary>
        /// Empty until Execute has run.
        /// </summary>
        public List<string> LocalVariableMappingsReplacedByWiredLink 
        {
            get { return this.mLocalVariableMappingsReplacedByWiredLink; }
        }
        
        /// <summary>
        /// Takes the ID snapshot from safety at construction, so the extractor must be created
        /// before the schematic blocks are added.
        /// </summary>
        public UserFunctionBlockExtractor(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, UserFunctionBlock gfb)
            : base(safetyProjectNode, safety, net)
        {
            this.mFbbIDsBeforeExtract = new List<Guid>(safety.Functionblocks.Select(i => i.Id));
            this.mLocalVariableMappingsReplacedByWiredLink = new List<string>();

            // Starts empty, so the port steps do nothing until ExtractSchematic replaces this
            // list.
            this.mFunctionBlockBases = new List<FunctionBlockBase>();
            this.mUserFunctionBlock = gfb;
        }

        public override void Execute()
        {   
            SetConfiguration();
        }

        /// <summary>
        /// ExtractSchematic must come first: every later step looks up mFunctionBlockBases and the
        /// new blocks that the snapshot tells apart.
        /// </summary>
        protected override void SetConfiguration()
        {
            ExtractSchematic();

            AddInPorts();
            AddOutPorts();

            SetUserFbParameterPortValues();

            AddInnerLocalVariableLinks();
        }

        /// <summary>
        /// For each meta in-port, finds the schematic variable it stands for and follows that
        /// variable's target usages to schematic in-ports. It maps each of these to the in-port of
        /// the matching new block and passes all found ports to SetAllReferences.
        /// </summary>
        protected override void AddInPorts()
        {
            if (this.mFunctionBlockBases.Count > 0)
            {
                foreach (MetaInPort mInp in this.mUserFunctionBlock.InPorts)
                {
                    // Schematic variables are read from the application of the first schematic
                    // block's network. Only non-local variables are matched by SchematicVarId;
                    // local ones are recreated by AddInnerLocalVariableLinks.
                    Variable sourceVar = mFunctionBlockBases[0].Network.SafetyApplication.Variables
                                            .FirstOrDefault(j => j.Id == mInp.SchematicVarId && !j.IsLocal);

                    if (sourceVar != null)
                    {
                        List<InPort> ips = new List<InPort>();
                        foreach (FbPortUsage fpu in sourceVar.TargetUsages.Usages)
                        {
                            // The schematic block is paired with the block in mSafety that has the
                            // same OrderOfExecution and is absent from the snapshot. For example,
                            // a schematic block at order 7 maps to the newly added block at order
                            // 7, not to an older block that also has order 7.
                            if (fpu.FunctionBlockPort != null)
                            {
                                /*
                                  * extracted fronm global (before ufb creation)
                                  */
                                 FunctionBlockBase sfrb = mSafety.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == fpu.FunctionBlockPort.FbBase.OrderOfExecution &&
                                                                                                      !mFbbIDsBeforeExtract.Contains(j.Id));

                                 if (sfrb != null)
                                 {
                                     // The new in-port must match both the VarId and the PortNum
                                     // of the schematic port.
                                     InPort tip = sfrb.InPorts.FirstOrDefault(j => j.VarId == fpu.FunctionBlockPort.VarId &&
                                         j.PortNum == fpu.FunctionBlockPort.PortNum);

                                     if (tip != null)
                                     {
                                         ips.Add(tip);
                                     }
                                 }
                            }
                        }

                        //Check whether we actually found something, or on which we should assign all this references, becuase ufb meta port was unused 
                        //in the schematic therefore it is not seen as port.
                        if (ips.Any())
                        {
                            // A meta in-port that no schematic port uses finds no ports, and its
                            // connections are left as they are.
                            SetAllReferences(mInp, ips);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reproduces each connection of the meta in-port on every extracted in-port, so one
        /// outside source can feed several inner ports. Variable usages are moved after the loop,
        /// once for the whole list.
        /// </summary>
        private void SetAllReferences(MetaInPort mInp, List<InPort> ips)
        {
            foreach (InPort inp in ips)
            {
                if (mInp.TargetFunctionBlockPorts.Count > 0)
                {
                    // The elements linked to the meta port through each relationship are passed
                    // on. AddWiredLink keeps only the out-ports among them.
                    LinkedElementCollection<ModelElement> source = mInp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mInp);
                    AddWiredLink(source, inp);
                }

                if (mInp.SourceFunctionBlockPorts.Count > 0)
                {
                    LinkedElementCollection<ModelElement> source = mInp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mInp);
                    AddWiredLink(source, inp);
                }

                if (mInp.LocalRefLinkTargetFBPorts.Count > 0)
                {
                    LinkedElementCollection<ModelElement> source = mInp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(mInp);
                    AddLocalReferenceLink(source, inp);
                }

                if (mInp.LocalRefLinkSourceFBPorts.Count > 0)
                {
                    LinkedElementCollection<ModelElement> source = mInp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(mInp);
                    AddLocalReferenceLink(source, inp);
                }

                if (mInp.FunctionBlockPortReferences.Count > 0)
                {
                    AddGlobalReferenceLink(mInp, inp);
                }

                if (mInp.FbPortGlobalVariableReferences.Any())
                {
                    AddGlobalVariableReference(mInp, inp);
                }
            }

            // Placed outside the loop because AddFbPortUsage adds a usage for every port in ips at
            // once.
            if (mInp.FbPortUsages.Count > 0)
            {
                AddFbPortUsage(mInp, ips);
            }
        }

        /// <summary>
        /// Creates a wired link from each out-port in source to inp. Constructing the link with
        /// both ports is what connects them.
        /// </summary>
        private void AddWiredLink(LinkedElementCollection<ModelElement> source, InPort inp)
        {
            for (int i = 0; i < source.Count; i++)
            {
                OutPort sourceport = source[i] as OutPort;
                if (sourceport != null)
                {
                    // Enumerable.Range(start, count) covers start through start+count-1. With
                    // OrderOfExecution 10 and OrderOfExecutionSize 4, sources at orders 10 to 13
                    // are skipped, while sources at 9 or 14 are linked. Convert.ToInt32 throws if
                    // a value is outside the int range.
                    if (!Enumerable.Range(Convert.ToInt32(mUserFunctionBlock.OrderOfExecution), Convert.ToInt32(mUserFunctionBlock.OrderOfExecutionSize))
                                    .Contains(Convert.ToInt32(sourceport.FunctionBlockBase.OrderOfExecution)))
                    {
                        WiredLink wiredLink = new WiredLink(inp, sourceport);
                    }
                }
            }
        }

        /// <summary>
        /// Same execution-order filter as AddWiredLink, but it creates local reference links.
        /// </summary>
        private void AddLocalReferenceLink(LinkedElementCollection<ModelElement> source, InPort inp)
        {
            for (int i = 0; i < source.Count; i++)
            {
                OutPort sourceport = source[i] as OutPort;
                if (sourceport != null)
                {
                    if (!Enumerable.Range(Convert.ToInt32(mUserFunctionBlock.OrderOfExecution), Convert.ToInt32(mUserFunctionBlock.OrderOfExecutionSize))
                                    .Contains(Convert.ToInt32(sourceport.FunctionBlockBase.OrderOfExecution)))
                    {
                        LocalReferenceLink rft = new LocalReferenceLink(inp, sourceport);
                    }
                }
            }
        }

        /// <summary>
        /// Carries references to ports in other applications over to inp. Each reference is
        /// resolved through the application's GlobalRefLinkResolver; with no resolver, nothing is
        /// carried over.
        /// </summary>
        private void AddGlobalReferenceLink(MetaInPort mInp, InPort inp)
        {
            for (int i = 0; i < mInp.FunctionBlockPortReferences.Count; i++)
            {
                FunctionBlockPortReference fbProtRef = mInp.FunctionBlockPortReferences[i];
                if (fbProtRef != null)
                {
                    FunctionBlockPort tport = null;
                    if (mInp.SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        tport = mInp.SafetyApplication.GlobalRefLinkResolver.Open(fbProtRef);
                    }
                    // A resolved port inside the meta port's own application is left alone; only a
                    // port in another application is relinked.
                    if (tport != null && mInp.SafetyApplication != tport.SafetyApplication)
                    {
                        // InPortActivationRule is switched off while links are added in both
                        // directions and the remote port drops its link to the meta port, so the
                        // rule does not react to these intermediate states. It is switched back on
                        // afterward.
                        tport.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
                        inp.AddRefLink(tport);
                        tport.AddRefLink(inp);
                        tport.RemoveRefLink(mInp);
                        tport.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        private void AddGlobalVariableReference(MetaInPort metaPort, InPort extractedPort)
        {
            AddGlobalVariableReferenceImpl(metaPort, extractedPort);
        }

        /// <summary>
        /// Every variable that used the meta in-port loses that usage and gains one for each
        /// extracted in-port.
        /// </summary>
        private void AddFbPortUsage(MetaInPort mInp, List<InPort> ips)
        {
            // Walks from the end so that the indexes still to visit stay valid if RemoveUsage
            // removes entries from FbPortUsages.
            for (int i = mInp.FbPortUsages.Count - 1; i >= 0; i--)
            {
                FbPortUsage fpu = mInp.FbPortUsages[i];
                if (fpu != null && fpu.Variable != null)
                {
                    fpu.Variable.RemoveUsage(mInp);
                    foreach (InPort inp in ips)
                    {
                        fpu.Variable.AddUsage(inp);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddInPorts, with two differences: only the variable's first source usage is
        /// followed, and the new out-port is matched by VarId alone, without PortNum.
        /// </summary>
        protected override void AddOutPorts()
        {
            if (this.mFunctionBlockBases.Count > 0)
            {
                foreach (MetaOutPort mOutp in this.mUserFunctionBlock.OutPorts)
                {
                    Variable sourceVar = mFunctionBlockBases[0].Network.SafetyApplication.Variables
                                            .FirstOrDefault(j => j.Id == mOutp.SchematicVarId && !j.IsLocal);

                    if (sourceVar != null)
                    {
                        // Only the first source usage is read; a variable with no source usage
                        // gives null and is skipped.
                        FbPortUsage sfpu = sourceVar.SourceUsages.Usages.FirstOrDefault() as FbPortUsage;
                        if (sfpu != null && sfpu.FunctionBlockPort != null)
                        {
                            FunctionBlockBase sfrb = mSafety.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == sfpu.FunctionBlockPort.FbBase.OrderOfExecution
                                                                                && !mFbbIDsBeforeExtract.Contains(j.Id));

                            if (sfrb != null)
                            {
                                // A single out-port is found, so each meta out-port is replaced by
                                // at most one extracted port.
                                OutPort tip = sfrb.OutPorts.FirstOrDefault(j => j.VarId == sfpu.FunctionBlockPort.VarId);

                                if (tip != null)
                                {
                                    SetAllReferences(mOutp, tip);
                                }
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Performs the same transfers as the in-port overload, then always calls
        /// AddInnerNoLocalVariableLinksAsWiredLinks, even when the meta port had no other
        /// connections.
        /// </summary>
        private void SetAllReferences(MetaOutPort mOutp, OutPort outp)
        {
            if (mOutp.TargetFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> source = mOutp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mOutp);
                AddWiredLink(source, outp);
            }

            if (mOutp.SourceFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> source = mOutp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(mOutp);
                AddWiredLink(source, outp);
            }

            if (mOutp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> source = mOutp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(mOutp);
                AddLocalReferenceLink(source, outp);
            }

            if (mOutp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> source = mOutp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(mOutp);
                AddLocalReferenceLink(source, outp);
            }

            if (mOutp.FunctionBlockPortReferences.Count > 0)
            {
                AddGlobalReferenceLink(mOutp, outp);
            }

            if (mOutp.FbPortGlobalVariableReferences.Any())
            {
                AddGlobalVariableReference(mOutp, outp);
            }

            if (mOutp.FbPortUsages.Count > 0)
            {
                AddFbPortUsage(mOutp, outp);
            }

            AddInnerNoLocalVariableLinksAsWiredLinks(mOutp, outp);
        }

        /// <summary>
        /// For out-ports, the linked elements kept are in-ports, filtered by the same
        /// execution-order span as in the in-port overload.
        /// </summary>
        private void AddWiredLink(LinkedElementCollection<ModelElement> source, OutPort outp)
        {
            for (int i = 0; i < source.Count; i++)
            {
                InPort sourceport = source[i] as InPort;
                if (sourceport != null)
                {
                    if (!Enumerable.Range(Convert.ToInt32(mUserFunctionBlock.OrderOfExecution), Convert.ToInt32(mUserFunctionBlock.OrderOfExecutionSize))
                                   .Contains(Convert.ToInt32(sourceport.FunctionBlockBase.OrderOfExecution)))
                    {
                        WiredLink wiredLink = new WiredLink(outp, sourceport);
                    }
                }
            }
        }

        /// <summary>
        /// Same span filter, creating local reference links from outp to each outside in-port.
        /// </summary>
        private void AddLocalReferenceLink(LinkedElementCollection<ModelElement> source, OutPort outp)
        {
            for (int i = 0; i < source.Count; i++)
            {
                InPort sourceport = source[i] as InPort;
                if (sourceport != null)
                {
                    if (!Enumerable.Range(Convert.ToInt32(mUserFunctionBlock.OrderOfExecution), Convert.ToInt32(mUserFunctionBlock.OrderOfExecutionSize))
                                   .Contains(Convert.ToInt32(sourceport.FunctionBlockBase.OrderOfExecution)))
                    {
                        LocalReferenceLink rft = new LocalReferenceLink(outp, sourceport);
                    }
                }
            }
        }

        /// <summary>
        /// Same resolve, relink and rule-disable sequence as the in-port overload, applied to outp.
        /// </summary>
        private void AddGlobalReferenceLink(MetaOutPort mOutp, OutPort outp)
        {
            for (int i = 0; i < mOutp.FunctionBlockPortReferences.Count; i++)
            {
                FunctionBlockPortReference fbProtRef = mOutp.FunctionBlockPortReferences[i];
                if (fbProtRef != null)
                {
                    FunctionBlockPort tport = null;
                    if (mOutp.SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        tport = mOutp.SafetyApplication.GlobalRefLinkResolver.Open(fbProtRef);
                    }
                    if (tport != null && mOutp.SafetyApplication != tport.SafetyApplication)
                    {
                        tport.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
                        outp.AddRefLink(tport);
                        tport.AddRefLink(outp);
                        tport.RemoveRefLink(mOutp);
                        tport.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        private void AddGlobalVariableReference(MetaOutPort metaPort, OutPort extractedPort)
        {
            AddGlobalVariableReferenceImpl(metaPort, extractedPort);
        }

        /// <summary>
        /// Unlike the in-port overload, each variable gains a usage for exactly one extracted port.
        /// </summary>
        private void AddFbPortUsage(MetaOutPort mOutp, OutPort outp)
        {
            for (int i = mOutp.FbPortUsages.Count - 1; i >= 0; i--)
            {
                FbPortUsage fpu = mOutp.FbPortUsages[i];
                if (fpu != null && fpu.Variable != null)
                {
                    fpu.Variable.RemoveUsage(mOutp);
                    fpu.Variable.AddUsage(outp);
                }
            }
        }

        /// <summary>
        /// Since the underlying parameter ports of the function block bases in scheamtic are not yet updated if
        /// the fb base was used previously for an extraction, we need to base this extraction to
        /// the ufb list and set the values of the mirror schematoc parameter pots back to the underlying functions block bases.
        /// </summary>
        private void SetUserFbParameterPortValues()
        {
            /*
             * to address the new ufb schematic - access the fbb's which have been set by 
             * the schematic builder
             */ 
            foreach (FunctionBlockBase fbb in mSafety.Functionblocks
                .Where(i => !mFbbIDsBeforeExtract.Contains(i.Id)))
            {
                // Only new blocks are visited. Each parameter port flagged UseInUserFb is traced
                // in three steps: to the schematic block with the same OrderOfExecution, then to
                // that block's parameter port with the same PortName, then to the meta parameter
                // port whose SchematicPortId and SchematicFunctionblockId both match.
                foreach (ParameterPort pp in fbb.ParameterPorts)
                {
                    if (pp.UseInUserFb)
                    {
                        //access the the fbb definitions stored in the ufbschemativ
                        FunctionBlockBase fbbUfbDef = mFunctionBlockBases.FirstOrDefault(j => j.OrderOfExecution == fbb.OrderOfExecution);
                        if (fbbUfbDef != null)
                        {
                            //access the pp which is ref'ed by user fb
                            ParameterPort ppUfbDef = fbbUfbDef.ParameterPorts.FirstOrDefault(i => i.PortName.CompareTo(pp.PortName) == 0);

                            // The lookup casts every parameter port of the user function block to
                            // MetaParameterPort, so a port of any other type would throw
                            // InvalidCastException there.
                            if (ppUfbDef != null)
                            {
                                //ok get the meta param port by mapping the definition port
                                MetaParameterPort metaParamPort = this.mUserFunctionBlock.ParameterPorts.FirstOrDefault(i => ((MetaParameterPort)i).SchematicPortId == ppUfbDef.Id
                                                                                                                      && ((MetaParameterPort)i).SchematicFunctionblockId == fbbUfbDef.Id) as MetaParameterPort;

                                if (metaParamPort != null)
                                {
                                    // Timing is written only when CompareTo reports a difference.
                                    // UpdateParentParameterPorts runs in either case.
                                    if (metaParamPort.Timing.CompareTo(pp.Timing) != 0)
                                    {
                                        pp.Timing = metaParamPort.Timing;
                                    }

                                    UpdateParentParameterPorts(metaParamPort.SafetyApplication, metaParamPort, pp);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates each local variable of the schematic between the new blocks. If its name is
        /// free in mSafety, usages are added for its source out-port and for every target in-port;
        /// otherwise each target is joined to the source by a wired link. For example, local "x"
        /// sourced at order 2 and read at orders 3 and 5 yields either one variable "x" with three
        /// usages, or two wired links with "x" recorded.
        /// </summary>
        private void AddInnerLocalVariableLinks()
        {
            // With no schematic blocks there are no local variables to recreate, so this step
            // does nothing.
            if (this.mFunctionBlockBases.Count == 0)
            {
                return;
            }

            // Enumerates a list copy, so variables added to mSafety during the loop cannot disturb
            // the enumeration if the two applications share a collection.
            foreach (Variable v in mFunctionBlockBases.FirstOrDefault().Network.SafetyApplication.Variables
                .Where(i => i.IsLocal).ToList()) //for safety, covert to list, just in case!
            {
                // variableExtracted makes sure the source out-port's usage is added only once, on
                // the first matched target. A variable with no matched target therefore never gets
                // usages in mSafety.
                bool variableExtracted = false;
                bool variableNameUnused = true;

                // The name is recorded as soon as it clashes, even if no wired link is created
                // later.
                if (mSafety.Variables.Any(i => i.Name.CompareTo(v.Name) == 0))
                {
                    variableNameUnused = false;
                    mLocalVariableMappingsReplacedByWiredLink.Add(v.Name);
                }

                /*
                 * find the source fb port usage of the local variable
                 */
                FbPortUsage sfpu = v.SourceUsages.Usages.FirstOrDefault() as FbPortUsage;
                // As with out-ports, only the first source usage is followed.
                if (sfpu != null)
                {
                    /*
                     * extracted from global (before ufb creation)
                     */
                    FunctionBlockBase sfrb = mSafety.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == sfpu.FunctionBlockPort.FbBase.OrderOfExecution && !mFbbIDsBeforeExtract.Contains(j.Id));
                    if (sfrb != null)
                    {
                        OutPort sourceOutPort = sfrb.OutPorts.FirstOrDefault(j => j.VarId == sfpu.FunctionBlockPort.VarId);
                        if (sourceOutPort != null)
                        {   
                            // Each target usage is mapped to its new block by OrderOfExecution and
                            // to the in-port by VarId.
                            foreach (VariableUsage vu in v.TargetUsages.Usages)
                            {
                                FbPortUsage tfpu = vu as FbPortUsage;

                                FunctionBlockBase tfrb = mSafety.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == tfpu.FunctionBlockPort.FbBase.OrderOfExecution && !mFbbIDsBeforeExtract.Contains(j.Id));
                                if (tfrb != null)
                                {
                                    InPort targetInPort = tfrb.InPorts.FirstOrDefault(j => j.VarId == tfpu.FunctionBlockPort.VarId);
                                    if (targetInPort != null)
                                    {
                                        if (variableNameUnused)
                                        {
                                            if (!variableExtracted)
                                            {
                                                mSafety.AddVariableUsage(v.Name, sourceOutPort);
                                                variableExtracted = true;
                                            }

                                            mSafety.AddVariableUsage(v.Name, targetInPort);

                                            // When IsFileExtensionSalCallback returns false, the
                                            // variable found by name in mSafety after the usages
                                            // are added is marked local, like the schematic
                                            // variable.
                                            if (!mSafety.IsFileExtensionSalCallback())
                                            {
                                                //set the newly added variable with the same islocal property as the global var
                                                Variable localUserFbCtxVar = mSafety.Variables.FirstOrDefault(i => i.Name.CompareTo(v.Name) == 0);
                                                if (localUserFbCtxVar != null && v.IsLocal)
                                                {
                                                    localUserFbCtxVar.IsLocal = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // On a name clash, this target is wired directly to
                                            // the source out-port instead of sharing a variable.
                                            WiredLink wiredLink = new WiredLink(targetInPort, sourceOutPort);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For one extracted out-port, recreates the non-local variable that the schematic binds to
        /// it. It finds the schematic block with the same order, that block's out-port with the
        /// same VarId, and that port's usage whose variable name equals the meta port's name.
        /// </summary>
        private void AddInnerNoLocalVariableLinksAsWiredLinks(MetaOutPort mOutp, OutPort outp)
        {
            FunctionBlockBase frb = mFunctionBlockBases.FirstOrDefault(j => j.OrderOfExecution == outp.FbBase.OrderOfExecution);
            if (frb != null)
            {
                OutPort sourceOutPort = frb.OutPorts.FirstOrDefault(j => j.VarId == outp.VarId);
                if (sourceOutPort != null)
                {
                    FbPortUsage fpu = sourceOutPort.FbPortUsages.FirstOrDefault(j => j.Variable.Name == mOutp.PortName);
                    if (fpu != null &&
                        fpu.Variable != null &&
                        !fpu.Variable.IsLocal)
                    {
                        bool variableExtracted = false;
                        bool variableNameUnused = true;

                        // The counterpart usages of the variable are the ports to rebind. A name
                        // clash is recorded only when there is at least one counterpart and
                        // mSafety already has a variable with the same name.
                        IEnumerable<FbPortUsage> vileFbPortUsags = fpu.GetCounterParts<FbPortUsage>();

                        //Check for variable name clash
                        if (vileFbPortUsags.Any() &&
                            mSafety.Variables.Any(i => i.Name.CompareTo(fpu.Variable.Name) == 0))
                        {
                            variableNameUnused = false;
                            mLocalVariableMappingsReplacedByWiredLink.Add(fpu.Variable.Name);
                        }


                        //Get the farthe most inner usages
                        foreach (FbPortUsage vile in vileFbPortUsags)
                        {
                            // Each counterpart is mapped to the new block with the same
                            // OrderOfExecution that is absent from the snapshot, then to its
                            // in-port by VarId.
                            FunctionBlockBase frbInner = mSafety.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == vile.FunctionBlockPort.FbBase.OrderOfExecution 
                                                                                                    && !mFbbIDsBeforeExtract.Contains(j.Id));
                            if (frbInner != null)
                            {
                                InPort inPort = frbInner.InPorts.FirstOrDefault(j => j.VarId == vile.FunctionBlockPort.VarId);
                                if (inPort != null)
                                {
                                    // Same scheme as for local variables: with a free name, outp's
                                    // usage is added once and then each inner in-port's usage;
                                    // otherwise each in-port gets a wired link from outp.
                                    if (variableNameUnused)
                                    {
                                        if(!variableExtracted)
                                        {
                                            mSafety.AddVariableUsage(fpu.Variable.Name, outp);
                                            variableExtracted = true;
                                        }

                                        mSafety.AddVariableUsage(fpu.Variable.Name, inPort);
                                    }
                                    else
                                    {   
                                        WiredLink wiredLink = new WiredLink(inPort, outp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The blocks returned by SchematicBuilder replace the empty list and become the reference
        /// for all later lookups by OrderOfExecution.
        /// </summary>
        private void ExtractSchematic()
        {
            SchematicBuilder sBuilder = new SchematicBuilder(this.mSafety, this.mSafetyProjectNode, mUserFunctionBlock);
            mFunctionBlockBases = sBuilder.FunctionBlockBases;
        }

        /// <summary>
        /// Shared by the in-port and out-port overloads. Each global variable reference of the meta
        /// port is added to the extracted port, using the resolver of the meta port's application.
        /// </summary>
        private void AddGlobalVariableReferenceImpl(FunctionBlockPort metaPort, FunctionBlockPort extractedPort)
        {
            IGlobalVariableReferenceResolver resolver = metaPort.SafetyApplication.GlobalVariableReferenceResolver;

            // Walks from the end so that the indexes still to visit stay valid if changing usages
            // shrinks the reference collection.
            for (int i = metaPort.FbPortGlobalVariableReferences.Count - 1; i >= 0; i--)
            {
                FbPortGlobalVariableReference fbPortGvRef = metaPort.FbPortGlobalVariableReferences[i];
                if (fbPortGvRef != null)
                {
                    // Add global variable reference to extracted fb port
                    extractedPort.AddGlobalVariableReference(fbPortGvRef.VariableId, resolver);

                    // Remove reference to fram safety port from global variable
                    if (resolver != null)
                    {
                        // Only when a resolver exists and resolves the variable is its usage moved
                        // from the meta port to the extracted port. With no resolver, the
                        // reference is still added but the usages stay as they were.
                        var globVar = resolver.Open<IVariable>(fbPortGvRef);
                        if (globVar != null)
                        {
                            globVar.RemoveUsage(metaPort);
                            globVar.AddUsage(extractedPort);
                        }
                    }
                }
            }
        }
    }
}
