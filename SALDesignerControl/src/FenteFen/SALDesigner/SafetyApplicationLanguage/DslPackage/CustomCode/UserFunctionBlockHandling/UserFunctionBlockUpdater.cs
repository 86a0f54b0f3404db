/*
 * Replaces every outdated instance of a user function block in a safety project's models with a
 * freshly built copy, carrying its connections, notes, comments and layout over to the copy.
 * Execute collects the freshest project and library models, opens each one that holds matching
 * instances, and, inside one transaction per model, creates the new block, merges it into the old
 * block's network, calls SetConfiguration and then deletes the old block. SetConfiguration builds
 * the in, out and parameter ports from the schematic's function block bases and copies links,
 * usages and settings from the old block's ports, matched by schematic ids.
 * mOriginalUserFunctionBlock and the inherited mUserFunctionBlock are shared state: Execute must
 * set both before SetConfiguration runs, because every port helper reads them.
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// INTERNAL USE ONLY
    /// Updates user function blocks of a selected safety project.
    /// </summary>
    internal class UserFunctionBlockUpdater : UserFunctionBlockRetrieval
    {
        /// <summary>
        /// The instance being replaced in the current pass of Execute; the port helpers copy notes,
        /// links and usages from its ports.
        /// </summary>
        private UserFunctionBlock mOriginalUserFunctionBlock;
        /// <summary>
        /// When set, limits the update to models in the same group as this block and to instances
        /// with its OrderOfExecution; when null, every matching instance is replaced.
        /// </summary>
        private UserFunctionBlock mUserFunctionBlockToUpdate;

        /// <summary>
        /// Keeps only the optional target block itself; everything else, including the schematic's
        /// function block bases and the user FB definition, goes to the base class.
        /// </summary>
        public UserFunctionBlockUpdater(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, List<FunctionBlockBase> fbbs, SafetyApplication ufb,
            UserFunctionBlock ufbToUpdate, UserFbLibrary ufbLib) : base(safetyProjectNode, safety, net, fbbs, ufb, ufbLib)
        {
            mUserFunctionBlockToUpdate = ufbToUpdate;
        }

        //Applies the updated User Function Block to all other user function blocks in sal files of the safety project
        public override void Execute()
        {
            // ToDictionary makes a new dictionary, so the filtering and the library entries added
            // below never change the handler's own collection.
            var modelDictionary =((SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary().ToDictionary(x => x.Key, x => x.Value);
            // The group filter applies only to the project models; the library models are added
            // afterwards and are never filtered by group.
            if (mUserFunctionBlockToUpdate != null)
            {
                //Only retain the freshest models of the safety files that belong to the same group as the user function block to update
                modelDictionary = modelDictionary.Where(i => i.Value.GroupOrderId == mUserFunctionBlockToUpdate.Network.SafetyApplication.GroupOrderId).ToDictionary(x => x.Key, x => x.Value);
            }

            //Add the freshest models of the user fb library
            //IT IS IMPORTANT TO DO THIS ON A COPY! We do not want to overwrite existing model from the "SafetyProjectNode.ApplicationLanguageHandler" 
            foreach (var current in mSafetyProjectNode.UserFbHandler.GetFreshestModelsDictionary())
            {
                // Dictionary.Add throws if a library model's key already exists among the project
                // models.
                modelDictionary.Add(current.Key, current.Value);
            }

            if (modelDictionary == null)
            {
                return;
            }

            //key = safety file node
            //value/list = list of user function blocks that need to be updated in that safety file
            var safAppsWithNotProcessedUfbs = new Dictionary<SafetyFileNode, List<UserFunctionBlock>>();
            // Each entry pairs a safety file node with its freshest model; the model is replaced
            // below by the opened instance, which is the one that gets edited.
            foreach (var safetyFileNodeAndSaldModel in modelDictionary)
            {
                var safetyApp = safetyFileNodeAndSaldModel.Value;

                //Filter the associated user fbs needing update in that safety file
                var associatedUserFbs = safetyApp.Networks.SelectMany(x => x.UserFunctionBlocks).Where(x => x.SchematicGuid == this.Ufb.UserFbId && x.IsLibraryGuidEmpty).ToList();
                // Matching instances are those whose SchematicGuid equals the updated definition's
                // UserFbId and whose library guid is empty; a model with none is skipped before it
                // is opened.
                if (!associatedUserFbs.Any())
                {
                    //We skip safety files that does not have the updated user function block
                    continue;
                }

                // If the model cannot be opened, the file is recorded with its pending blocks in
                // safAppsWithNotProcessedUfbs and left unchanged.
                safetyApp = SafetyApplicationHelper.Open<SafetyApplication>(safetyApp, safetyFileNodeAndSaldModel.Key, true);
                if (safetyApp == null)
                {
                    safAppsWithNotProcessedUfbs.Add(safetyFileNodeAndSaldModel.Key, associatedUserFbs);
                    continue;
                }

                //Initialize/Reset
                if (safetyApp.UfbToPositionInfo == null)
                {
                    // The three layout maps are created or emptied per model, so after this pass
                    // they hold only the positions, comment positions and wire edge points
                    // captured for this model's replacements.
                    safetyApp.UfbToPositionInfo = new Dictionary<UserFunctionBlock, PointD>();
                }
                else
                    safetyApp.UfbToPositionInfo.Clear();

                if (safetyApp.UfbCommentToPositionInfo == null)
                {
                    safetyApp.UfbCommentToPositionInfo = new Dictionary<Comment, PointD>();
                }
                else
                    safetyApp.UfbCommentToPositionInfo.Clear();

                if (safetyApp.UfbPortToWiredLinkEdgePoints == null)
                {
                    safetyApp.UfbPortToWiredLinkEdgePoints = new Dictionary<FunctionBlockPort, EdgePointCollection>();
                }
                else
                    safetyApp.UfbPortToWiredLinkEdgePoints.Clear();

                // InPortActivationRule stays disabled in this store while ports are rebuilt and
                // relinked, and is enabled again only after the diagram step at the end of this
                // model's pass.
                safetyApp.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                // Collects the new blocks so their shapes can be scrolled into view after the
                // transaction commits.
                var lfbUfb = new List<UserFunctionBlock>();
                // All replacements in one model go into a single transaction and commit together.
                using (var transaction = safetyApp.Store.TransactionManager.BeginTransaction("Update UserFunctionBlock"))
                {
                    // The query runs again on the opened model, so the elements edited belong to
                    // its store. ToList takes a snapshot, so deleting old blocks inside the loop
                    // does not disturb the iteration; the highest OrderOfExecution is processed
                    // first.
                    associatedUserFbs = safetyApp.Networks.SelectMany(x => x.UserFunctionBlocks).Where(x => x.SchematicGuid == this.Ufb.UserFbId && x.IsLibraryGuidEmpty).OrderByDescending(i => i.OrderOfExecution).ToList();
                    for (var ctr = 0; ctr < associatedUserFbs.Count; ctr++)
                    {
                        var ufbInSaf = associatedUserFbs[ctr];
                        if (ufbInSaf == null)
                        {
                            continue;
                        }
                        //Without a user function block to update all associated user function blocks are updated
                        if (mUserFunctionBlockToUpdate == null || ufbInSaf.OrderOfExecution == mUserFunctionBlockToUpdate.OrderOfExecution)
                        {
                            // Must be set before SetConfiguration, because AddInPorts,
                            // AddOutPorts, AddParameterPorts and the notes step all read the
                            // original block's ports.
                            mOriginalUserFunctionBlock = ufbInSaf;

                            //Create New UserFunctionBlock
                            var instanceNamePropertyAssignment = new PropertyAssignment(FunctionBlockBase.InstanceNameDomainPropertyId, string.Empty);
                            // The element is created with an empty instance name and then given
                            // the old instance's name on the next line.
                            mUserFunctionBlock = safetyApp.Store.ElementFactory.CreateElement(UserFunctionBlock.DomainClassId, instanceNamePropertyAssignment) as UserFunctionBlock;

                            mUserFunctionBlock.InstanceName = ufbInSaf.InstanceName;

                            // Sums OrderOfExecutionSize over the schematic's function block bases,
                            // but only if at least one of them is itself a user function block;
                            // otherwise the sum stays 0. Example: bases of size 1, 1 and 2, one of
                            // them a user block, give 4.
                            var oldOrderOfExecutionSize = (long)0;

                            //We have to convert ufb into composite, this is created by default, we need to update this
                            if (mFunctionBlockBases.Any(j => j is UserFunctionBlock))
                            {
                                foreach (var fbBase in mFunctionBlockBases)
                                {
                                    oldOrderOfExecutionSize = oldOrderOfExecutionSize + fbBase.OrderOfExecutionSize;
                                }
                            }

                            // If the old instance's size equals that sum (4 in the example), the
                            // old size and position in execution order are copied as they are; any
                            // other value, including a sum left at 0, falls back to
                            // SetGroupOrderOfExecution.
                            if (ufbInSaf.OrderOfExecutionSize == oldOrderOfExecutionSize)
                            {
                                //We can set order of execution before we add ufb to the network
                                mUserFunctionBlock.OrderOfExecutionSize = ufbInSaf.OrderOfExecutionSize;
                                mUserFunctionBlock.OrderOfExecution = ufbInSaf.OrderOfExecution;
                            }
                            else
                            {
                                this.SetGroupOrderOfExecution();
                            }

                            //Create ElementGroup and add the update element
                            var elementGroup = new ElementGroup(safetyApp.Store);
                            // The new block is wrapped in an ElementGroup, with its embedded
                            // children, so it can be merged into the old block's network as a
                            // unit.
                            elementGroup.AddGraph(mUserFunctionBlock, true);

                            //Merge the new function block into the network of the old one
                            var operations = new ElementOperations(safetyApp.Store, safetyApp.Store.DefaultPartition);
                            operations.MergeElementGroup(ufbInSaf.Network, elementGroup);

                            //Set Pin Configuration
                            this.SetConfiguration();

                            // Records where the old block's shape stood, keyed by the new block,
                            // in the safety application's map.
                            foreach (var p in PresentationViewsSubject.GetPresentation(mOriginalUserFunctionBlock))
                            {
                                var node = p as UserFunctionBlockShape;
                                if (node != null)
                                {
                                    safetyApp.UfbToPositionInfo.Add(mUserFunctionBlock, new PointD(node.Location.X, node.Location.Y));
                                }
                            }

                            //Handle relative position (Comments)
                            foreach (var comment in mOriginalUserFunctionBlock.Comments)
                            {
                                //Relate to new UserFunctionBlock
                                mUserFunctionBlock.Comments.Add(comment);

                                // Each comment is moved to the new block, and its box position is
                                // saved so the comment can keep its place.
                                foreach (var pv in PresentationViewsSubject.GetPresentation(comment))
                                {
                                    var cbs = pv as CommentBoxShape;
                                    if (cbs != null)
                                    {
                                        // Removing an existing key first keeps Dictionary.Add from
                                        // throwing when a comment is seen twice.
                                        if (safetyApp.UfbCommentToPositionInfo.ContainsKey(comment))
                                        {
                                            safetyApp.UfbCommentToPositionInfo.Remove(comment);
                                        }

                                        safetyApp.UfbCommentToPositionInfo.Add(comment, new PointD(cbs.Location.X, cbs.Location.Y));
                                    }
                                }
                            }

                            // Wires are nested child shapes of the network's swim lane, so their
                            // connectors are found there; only the first presentation, and only if
                            // it is a NetworkSwimLane, is searched.
                            var nlsn = PresentationViewsSubject.GetPresentation(mOriginalUserFunctionBlock.Network);
                            if (nlsn != null && nlsn.Any())
                            {
                                var shp = nlsn.FirstOrDefault() as NetworkSwimLane;
                                if (shp != null)
                                {
                                    var wShapes = shp.NestedChildShapes;
                                    // Snapshots of the old ports decide which wires touch the
                                    // block being replaced.
                                    var orgInPorts = mOriginalUserFunctionBlock.InPorts.ToList();
                                    var orgOutPorts = mOriginalUserFunctionBlock.OutPorts.ToList();
                                    foreach (var is1 in wShapes)
                                    {
                                        var wc = is1 as WiredLinkConnector;
                                        if (wc != null)
                                        {
                                            var wl = wc.ModelElement as WiredLink;
                                            if (wl != null)
                                            {
                                                //Save edgepoints based on schematicVarId of Inports
                                                var orgMetaInPort = wl.InPort as MetaInPort;
                                                if (orgMetaInPort != null && orgInPorts.Contains(orgMetaInPort))
                                                {
                                                    // The new port is matched through SchematicVarId,
                                                    // which AddInPorts copied from the schematic
                                                    // variable; the cast expects every new in port to be
                                                    // a MetaInPort.
                                                    var schInPort = mUserFunctionBlock.InPorts.FirstOrDefault(j => ((MetaInPort)j).SchematicVarId == orgMetaInPort.SchematicVarId);
                                                    if (schInPort != null)
                                                    {
                                                        if (safetyApp.UfbPortToWiredLinkEdgePoints.ContainsKey(schInPort))
                                                        {
                                                            safetyApp.UfbPortToWiredLinkEdgePoints.Remove(schInPort);
                                                        }

                                                        // The connector's edge points are stored under the
                                                        // new port, replacing any entry from another
                                                        // connector on the same port.
                                                        safetyApp.UfbPortToWiredLinkEdgePoints.Add(schInPort, wc.EdgePoints);
                                                    }
                                                }

                                                //Save edgepoints based on schematicVarId of Outport
                                                var orgMetaOutPort = wl.OutPort as MetaOutPort;
                                                if (orgMetaOutPort != null && orgOutPorts.Contains(orgMetaOutPort))
                                                {
                                                    // Same matching on the out side, through the
                                                    // SchematicVarId that AddOutPorts set on each new
                                                    // out port.
                                                    var schOutPort = mUserFunctionBlock.OutPorts.FirstOrDefault(j => ((MetaOutPort)j).SchematicVarId == orgMetaOutPort.SchematicVarId);
                                                    if (schOutPort != null)
                                                    {
                                                        if (safetyApp.UfbPortToWiredLinkEdgePoints.ContainsKey(schOutPort))
                                                        {
                                                            safetyApp.UfbPortToWiredLinkEdgePoints.Remove(schOutPort);
                                                        }

                                                        safetyApp.UfbPortToWiredLinkEdgePoints.Add(schOutPort, wc.EdgePoints);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Delete Old UserFunctionBlock
                            mOriginalUserFunctionBlock.Delete();
                            // The old block is deleted only after its ports, comments and shapes
                            // have been read above.
                            lfbUfb.Add(mUserFunctionBlock);
                        }
                    }
                    // Commits every replacement in this model at once.
                    transaction.Commit();
                }

                // After the commit, the new blocks' shapes are brought into view in the active
                // diagram view, if the model has one.
                if (lfbUfb.Any())
                {
                    var safetyApplticationLanguageDiagram = PresentationViewsSubject.GetPresentation(safetyApp).FirstOrDefault() as SafetyApplicationLanguageDiagram;
                    if (safetyApplticationLanguageDiagram != null && safetyApplticationLanguageDiagram.ActiveDiagramView != null)
                    {
                        var diagramClientView = safetyApplticationLanguageDiagram.ActiveDiagramView.DiagramClientView;
                        if (diagramClientView != null)
                        {
                            // Only new blocks that already have a UserFunctionBlockShape are
                            // passed to EnsureVisible.
                            ICollection<ShapeElement> shapeElementsToVisible = new Collection<ShapeElement>();

                            foreach (var ufb in lfbUfb)
                            {
                                var ufbShape = PresentationViewsSubject.GetPresentation(ufb).FirstOrDefault() as UserFunctionBlockShape;
                                if (ufbShape != null)
                                {
                                    shapeElementsToVisible.Add(ufbShape);
                                }
                            }
                            if (shapeElementsToVisible != null && shapeElementsToVisible.Any())
                            {
                                diagramClientView.EnsureVisible(shapeElementsToVisible);
                            }
                        }

                    }
                }
                // Enabled again here for every opened model, whether or not any block was replaced
                // in it.
                safetyApp.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
            }

            //Safety files whose user function blocks could not be processed
            var safAppsNotUpdated = safAppsWithNotProcessedUfbs.Any();
        }

        #region Set Cross-reference Helper Methods Instances

        /// <summary>
        /// Ports are built in a fixed order: in, out, then parameter ports. Block notes are taken
        /// from the old instance, or from the updated definition when the old ones are empty, and
        /// RetrieveSchematic runs last.
        /// </summary>
        protected override void SetConfiguration()
        {
            this.AddInPorts();
            this.AddOutPorts();
            this.AddParameterPorts();

            if(mOriginalUserFunctionBlock != null)
            {
                // Notes the user wrote on the placed instance win over the definition's notes.
                if(string.IsNullOrEmpty(mOriginalUserFunctionBlock.Notes))
                {
                    mUserFunctionBlock.Notes = mUfb.Notes;
                }
                else
                {
                    mUserFunctionBlock.Notes = mOriginalUserFunctionBlock.Notes;
                }
            }

            this.RetrieveSchematic();
        }

        /// <summary>
        /// Builds the new block's in ports from the schematic's global variables and moves onto
        /// them the notes, links and usages of the old in ports that carry the same variable id.
        /// </summary>
        protected override void AddInPorts()
        {
            var index = 1;
            //Sort before adding it to the user fb
            var kvps = new List<KeyValuePair<Variable, InPort>>();

            //Guard
            if(mFunctionBlockBases.Count == 0)
            {
                return;
            }

            // All bases are assumed to share the first base's safety application, whose non-local
            // variables are the block's interface candidates.
            var vars = ((SafetyApplicationBase)mFunctionBlockBases[0].Network.SafetyApplication).Variables.Where(i => !i.IsLocal);

            foreach (var variable in vars)
            {
                // Only variables that have target usages and no source usages at all become in
                // ports.
                if (variable.TargetUsages == null || !variable.TargetUsages.Usages.Any())
                {
                    continue;
                }

                if (variable.SourceUsages != null && variable.SourceUsages.Usages.Count != 0)
                {
                    continue;
                }


                // Of a variable's port usages, the one on the earliest block in execution order,
                // then the lowest port number, decides the port; it must be an InPort or the
                // variable is skipped.
                var fpu = variable.TargetUsages.Usages.Where(i => i is FbPortUsage).Cast<FbPortUsage>().ToList().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).ToList().FirstOrDefault();
                if (fpu != null && fpu.FunctionBlockPort is InPort)
                {
                    kvps.Add(new KeyValuePair<Variable, InPort>(variable, (InPort)fpu.FunctionBlockPort));
                }
            }

            //Sort Asc foba.ofe -> port num
            kvps = kvps.OrderBy(i => i.Value.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Value.PortNum).ToList();

            // Ports are numbered from 1 after sorting by block order, then port number. Example:
            // variable B read at block order 1, port 5 and variable A at block order 3, port 2
            // give B index 1 and A index 2.
            foreach (var kvp in kvps)
            {
                var mInp = mUserFunctionBlock.AddInPort(kvp.Value, index++, kvp.Key.Name);
                // SchematicVarId is the key that ties this port to the old block's port here and
                // to saved wire edge points in Execute.
                mInp.SchematicVarId = kvp.Key.Id;
                mUserFunctionBlock.InPorts.Add(mInp);

                // A port with no counterpart on the old block gets no notes and no copied
                // references.
                var oip = mOriginalUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(x => x.SchematicVarId == kvp.Key.Id);
                if(oip != null)
                {
                    if(!string.IsNullOrEmpty(oip.Notes))
                    {
                        mInp.Notes = oip.Notes;
                    }
                    else
                    {
                        mInp.Notes = kvp.Key.Comment;
                    }

                    // Moves every kind of connection from the old in port onto the new one.
                    this.SetAllReferences(ref mInp, oip);
                }
            }
        }

        /// <summary>
        /// Copies the four local link lists from the old port, then relinks global references and
        /// moves global variable and port usages. The checks only skip empty collections.
        /// </summary>
        private void SetAllReferences(ref MetaInPort mInp, InPort inp)
        {
            //Target FBPort
            if (inp.TargetFunctionBlockPorts.Count > 0)
            {
                // AddRange adds the old port's linked ports to the new port's list.
                mInp.TargetFunctionBlockPorts.AddRange(inp.TargetFunctionBlockPorts);
            }

            //Source FBPort
            if (inp.SourceFunctionBlockPorts.Count > 0)
            {
                mInp.SourceFunctionBlockPorts.AddRange(inp.SourceFunctionBlockPorts);
            }

            //Target FB with new network refLink instance
            if (inp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                mInp.LocalRefLinkTargetFBPorts.AddRange(inp.LocalRefLinkTargetFBPorts);
            }

            //Source FB with new network refLink instance
            if (inp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                mInp.LocalRefLinkSourceFBPorts.AddRange(inp.LocalRefLinkSourceFBPorts);
            }

            //Global Ref Link
            if (inp.FunctionBlockPortReferences.Count > 0)
            {
                // Each resolved reference into another safety application is linked to the new
                // port and taken off the old one.
                this.AddGlobalReferenceLink(ref mInp, inp);
            }

            //Global Variable References
            if (inp.FbPortGlobalVariableReferences.Any())
            {
                this.AddGlobalVariableReferences(ref mInp, inp);
            }

            //Port Usage
            if (inp.FbPortUsages.Count > 0)
            {
                // Variable usages are moved, not copied, so each variable ends up used by the new
                // port only.
                this.AddFbPortUsage(ref mInp, inp);
            }

            //Diag Port Usage
            //#1 We cannot support it since there will be no relation on FB diag ports in the global variable list
            //#2 If its considered supported it will lead to the duplication of the diag port reference usage
        }

        /// <summary>
        /// Resolves each global reference through the old port's safety application. Only ports
        /// living in a different safety application are relinked; a null reference or a failed
        /// resolve is skipped.
        /// </summary>
        private void AddGlobalReferenceLink(ref MetaInPort mInp, InPort inp)
        {
            for (var indx = 0; indx < inp.FunctionBlockPortReferences.Count; indx++)
            {
                var fpr = inp.FunctionBlockPortReferences[indx];
                if (fpr != null)
                {
                    FunctionBlockPort mRefLink = null;
                    if (((FunctionBlockPort)inp).SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        mRefLink = ((FunctionBlockPort)inp).SafetyApplication.GlobalRefLinkResolver.Open(fpr);
                    }
                    // A resolver returning a port in the same safety application leaves that
                    // reference unchanged.
                    if (mRefLink != null && ((FunctionBlockPort)inp).SafetyApplication != mRefLink.SafetyApplication)
                    {
                        //We have to disable it, to avoid faulty info to be send to the property grid
                        mRefLink.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                        ((FunctionBlockPort)mInp).AddRefLink(mRefLink);

                        // The link is added on both sides, and the old port's link is then removed
                        // from the remote port.
                        mRefLink.AddRefLink(mInp);

                        //Remove from the old port
                        mRefLink.RemoveRefLink((FunctionBlockPort)inp);

                        // The rule is disabled and enabled again in the remote port's own store,
                        // apart from the disable done in Execute.
                        mRefLink.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        private void AddGlobalVariableReferences(ref MetaInPort newPort, InPort oldPort)
        {
            this.AddGlobalVariableReferencesImpl(newPort, oldPort);
        }

        /// <summary>
        /// Moves each variable usage of the old port to the new port by removing the old usage from
        /// the variable and adding the new one.
        /// </summary>
        private void AddFbPortUsage(ref MetaInPort mInp, InPort inp)
        {
            // Iterating from the end keeps the indices still to be visited valid if removing a
            // usage shrinks the port's FbPortUsages.
            for (var i = ((FunctionBlockPort)inp).FbPortUsages.Count - 1; i >= 0; i--)
            {
                var fbPortUsage = ((FunctionBlockPort)inp).FbPortUsages[i];
                var v = fbPortUsage?.Variable;

                if (fbPortUsage == null || v == null)
                {
                    continue;
                }

                // Usages with no variable are left on the old port.
                v.RemoveUsage(inp);
                v.AddUsage(mInp);
            }
        }

        /// <summary>
        /// Mirrors AddInPorts for outputs: every non-local variable with at least one source usage
        /// is a candidate, whatever its target usages.
        /// </summary>
        protected override void AddOutPorts()
        {
            var index = 1;
            var kvps = new List<KeyValuePair<Variable, OutPort>>();

            //Guard
            if (mFunctionBlockBases.Count == 0)
            {
                return;
            }

            var vars = ((SafetyApplicationBase)mFunctionBlockBases[0].Network.SafetyApplication).Variables.Where(i => !i.IsLocal);
            foreach (var v in vars)
            {
                // Unlike the in side, target usages are not checked, so a variable both written
                // and read inside the schematic still becomes an out port.
                if (v.SourceUsages == null || !v.SourceUsages.Usages.Any())
                {
                    continue;
                }

                // The earliest usage by block order, then port number, must be on an OutPort, or
                // the variable gets no out port.
                var fpu = v.SourceUsages.Usages.Where(i => i is FbPortUsage).Cast<FbPortUsage>().ToList().OrderBy(i => i.FunctionBlockPort.FbBase.OrderOfExecution).ThenBy(i => i.FunctionBlockPort.PortNum).ToList().FirstOrDefault();
                if (fpu != null && fpu.FunctionBlockPort is OutPort)
                {
                    kvps.Add(new KeyValuePair<Variable, OutPort>(v, (OutPort)fpu.FunctionBlockPort));
                }
            }

            //Sort Asc foba oe -> port num
            kvps = kvps.OrderBy(i => i.Value.FunctionBlockBase.OrderOfExecution).ThenBy(i => i.Value.PortNum).ToList();

            // Out ports are numbered from 1 on their own, after the same block order and port
            // number sort.
            foreach (var kvp in kvps)
            {
                var mOutp = mUserFunctionBlock.AddOutPort(kvp.Value, index++, kvp.Key.Name);
                mOutp.SchematicVarId = kvp.Key.Id;
                mUserFunctionBlock.OutPorts.Add(mOutp);

                var outp = mOriginalUserFunctionBlock.OutPorts.Cast<MetaOutPort>().FirstOrDefault(x => x.SchematicVarId == kvp.Key.Id);
                if(outp != null)
                {
                    if(!string.IsNullOrEmpty(outp.Notes))
                    {
                        mOutp.Notes = outp.Notes;
                    }
                    else
                    {
                        mOutp.Notes = kvp.Key.Comment;
                    }

                    // Moves every kind of connection from the old out port onto the new one.
                    this.SetAllReferences(ref mOutp, outp);
                }
            }
        }

        /// <summary>
        /// Out-port version of the in-port reference copy, with the same steps in the same order.
        /// </summary>
        private void SetAllReferences(ref MetaOutPort mOutp, OutPort outp)
        {
            //Target FBPort
            if (outp.TargetFunctionBlockPorts.Count > 0)
            {
                mOutp.TargetFunctionBlockPorts.AddRange(outp.TargetFunctionBlockPorts);
            }

            //Source FBPort
            if (outp.SourceFunctionBlockPorts.Count > 0)
            {
                mOutp.SourceFunctionBlockPorts.AddRange(outp.SourceFunctionBlockPorts);
            }

            //Target FB with new network refLink instance
            if (outp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                mOutp.LocalRefLinkTargetFBPorts.AddRange(outp.LocalRefLinkTargetFBPorts);
            }

            //Source FB with new network refLink instance
            if (outp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                mOutp.LocalRefLinkSourceFBPorts.AddRange(outp.LocalRefLinkSourceFBPorts);
            }

            //Global Ref Link
            if (outp.FunctionBlockPortReferences.Count > 0)
            {
                this.AddGlobalReferenceLink(ref mOutp, outp);
            }

            //Global Variable References
            if (outp.FbPortGlobalVariableReferences.Any())
            {
                this.AddGlobalVariableReferences(ref mOutp, outp);
            }

            //Port Usage
            if (outp.FbPortUsages.Count > 0)
            {
                this.AddFbPortUsage(ref mOutp, outp);
            }
        }

        /// <summary>
        /// Same cross-application relinking as the in-port version, using the old out port's
        /// resolver.
        /// </summary>
        private void AddGlobalReferenceLink(ref MetaOutPort mOutp, OutPort outp)
        {
            for (var indx = 0; indx < outp.FunctionBlockPortReferences.Count; indx++)
            {
                var fpr = outp.FunctionBlockPortReferences[indx];
                if (fpr != null)
                {
                    FunctionBlockPort mRefLink = null;
                    if (((FunctionBlockPort)outp).SafetyApplication.GlobalRefLinkResolver != null)
                    {
                        mRefLink = ((FunctionBlockPort)outp).SafetyApplication.GlobalRefLinkResolver.Open(fpr);
                    }
                    // Only ports resolved into another safety application are relinked.
                    if (mRefLink != null && ((FunctionBlockPort)outp).SafetyApplication != mRefLink.SafetyApplication)
                    {
                        //We have to disable it, to avoid faulty info to be send to the property grid
                        mRefLink.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                        ((FunctionBlockPort)mOutp).AddRefLink(mRefLink);

                        mRefLink.AddRefLink(mOutp);

                        //Remove from the old port
                        mRefLink.RemoveRefLink((FunctionBlockPort)outp);

                        mRefLink.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                    }
                }
            }
        }

        /// <summary>
        /// Shares one implementation with in ports through their common FunctionBlockPort base.
        /// </summary>
        private void AddGlobalVariableReferences(ref MetaOutPort newPort, OutPort oldPort)
        {
            this.AddGlobalVariableReferencesImpl(newPort, oldPort);
        }

        /// <summary>
        /// Moves the old out port's variable usages to the new port, walking backwards for the same
        /// reason as on the in side.
        /// </summary>
        private void AddFbPortUsage(ref MetaOutPort mOutp, OutPort outp)
        {
            for (var i = ((FunctionBlockPort)outp).FbPortUsages.Count - 1; i >= 0; i--)
            {
                var fbPortUsage = ((FunctionBlockPort)outp).FbPortUsages[i];
                var v = fbPortUsage?.Variable;

                if (fbPortUsage == null || v == null)
                {
                    continue;
                }

                v.RemoveUsage(outp);
                v.AddUsage(mOutp);
            }
        }

        /// <summary>
        /// Builds a parameter port for each schematic parameter port marked UseInUserFb, numbered
        /// from 1 across all bases in list order, then restores the old instance's settings where
        /// the same schematic port existed before.
        /// </summary>
        protected override void AddParameterPorts()
        {
            //Guard
            if (mFunctionBlockBases.Count == 0)
            {
                return;
            }

            var index = 1;
            // The index counts only the ports that pass the UseInUserFb filter.
            foreach (var pp in mFunctionBlockBases.SelectMany(i => i.ParameterPorts).Where(j => j.UseInUserFb))
            {
                // Example: network N1, block Estop, port Time give the name N1_Estop_Time.
                var userFbPortName = pp.FunctionBlockBase.Network.Name + "_" + pp.FunctionBlockBase.Name + "_" + pp.Name;
                mUserFunctionBlock.AddParameterPort(pp, index++, userFbPortName, pp.UserFbPortName);

                //UFB Parameter Port
                var oldParameterPort = ((UserFunctionBlockBase)mOriginalUserFunctionBlock).ParameterPorts.FirstOrDefault(i => ((MetaParameterPort)i).SchematicPortId == pp.Id);
                // The old and new parameter ports are matched through SchematicPortId, the id of
                // the schematic parameter port they come from.
                if (oldParameterPort != null)
                {
                    var newParameterPort = ((UserFunctionBlockBase)mUserFunctionBlock).ParameterPorts.FirstOrDefault(i => ((MetaParameterPort)i).SchematicPortId == pp.Id);

                    //Copy notes
                    if(!string.IsNullOrEmpty(oldParameterPort.Notes))
                    {
                        newParameterPort.Notes = oldParameterPort.Notes;
                    }       

                    //Setting of Values
                    if(pp.Timing != oldParameterPort.Timing)
                    {
                        // A Timing the user changed on the old instance is kept; when it equals
                        // the schematic's value, the new port keeps its own value.
                        newParameterPort.Timing = oldParameterPort.Timing;
                    }

                    //Property Grid Values
                    newParameterPort.UserFbPortName = oldParameterPort.UserFbPortName;
                    // The name and the UseInUserFb flag shown in the property grid are always
                    // taken from the old port.
                    newParameterPort.UseInUserFb = oldParameterPort.UseInUserFb;

                    //Create or export Fb Parameter Port to MultiSetting
                    var multiSetting = mSafetyProjectNode.MultiSettingHandler?.FreshestMultiSetting;
                    // The multi setting is updated only if the handler exists and has a freshest
                    // setting; the parent parameter ports are updated in either case.
                    if(multiSetting != null)
                    {
                        multiSetting.UpdateFbParameterPorts(oldParameterPort, newParameterPort);
                    }

                    //Update UFB BlockParameters of multiSetting
                    this.UpdateParentParameterPorts(this.mOriginalUserFunctionBlock.Network.SafetyApplication, oldParameterPort, newParameterPort);
                }
            }
        }

        #endregion

        #region General Helper Methods

        /// <summary>
        /// Copies each global variable reference of the old port to the new one and, if the old
        /// port's safety application has a resolver, moves the variable's usage as well.
        /// </summary>
        private void AddGlobalVariableReferencesImpl(FunctionBlockPort newPort, FunctionBlockPort oldPort)
        {
            var globalVariableReferenceResolver = oldPort.SafetyApplication.GlobalVariableReferenceResolver;

            // Walks backwards, like AddFbPortUsage, so removing a usage during the loop does not
            // shift the entries still to be visited.
            for (var i = ((FunctionBlockPort)oldPort).FbPortGlobalVariableReferences.Count - 1; i >= 0; i--)
            {
                //The FunctionBlockPort ModelElement contains also each gv reference based on that variable id
                var fpGvr = ((FunctionBlockPort)oldPort).FbPortGlobalVariableReferences[i];

                if (fpGvr == null)
                {
                    continue;
                }

                // The reference is added to the new port even when the resolver is null; the old
                // port keeps its own reference until Execute deletes the original block.
                newPort.AddGlobalVariableReference(fpGvr.VariableId, globalVariableReferenceResolver);

                //If the resolver is available, move the usage of the corresponding variable to the new port
                if (globalVariableReferenceResolver != null)
                {
                    // A variable that cannot be opened keeps its usage on the old port.
                    var v = globalVariableReferenceResolver.Open<IVariable>(fpGvr.VariableId);

                    if (v == null)
                    {
                        continue;
                    }

                    // Removing the old usage before adding the new one leaves the variable with
                    // one usage for this connection.
                    v.RemoveUsage(oldPort);
                    v.AddUsage(newPort);
                }
            }
        }
        #endregion
    }
}
