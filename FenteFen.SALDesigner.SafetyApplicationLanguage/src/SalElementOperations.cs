/*
 * Customizes copy, paste and drag-and-drop on the safety application diagram. When a copy group is
 * built, the comments of a copied network are pulled in, along with the presentation elements of
 * the group's members. Copy then adds a marker string to the clipboard data that names what was
 * copied. On merge, OnMerged checks the incoming root elements by their kind and target, may fill
 * in function block defaults, and records whether order-of-execution numbers need rewriting.
 * MergeElementGroupPrototype runs the base merge and then renumbers using what OnMerged recorded.
 * The three fields carry this state between the calls and are reset after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using R = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Extends the Default DesignSurfaceElementOperations for copy/paste/merge operations
    /// </summary>
    public class SalElementOperations : DesignSurfaceElementOperations
    {
        /// <summary>
        /// Set by OnMerged when a paste brings in more than one function block. It is read and
        /// reset at the end of MergeElementGroupPrototype, which then rewrites order-of-execution
        /// numbers.
        /// </summary>
        private bool mDropNetwork_ChangeFbOrderOfExecution = false;
        /// <summary>
        /// Maps each pasted function block's Id to the order-of-execution value it had when
        /// OnMerged recorded it. That earlier value decides the order used for renumbering, and the
        /// network branch of MergeElementGroupPrototype clears the map after use.
        /// </summary>
        private Dictionary<Guid, Int64> mDroppedFbIds;
        /// <summary>
        /// True while a paste is in progress. Merge sets it, and so does OnMerged when the
        /// transaction carries the paste transaction name; OnMerged's finally block clears it.
        /// </summary>
        private bool mIsPasteOperation = false;

        #region C'tor
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="serviceProvider">service provider</param>
        /// <param name="diagram">saflanguage diagram</param>
        public SalElementOperations(IServiceProvider serviceProvider, SafetyApplicationLanguageDiagram diagram) 
            : base(serviceProvider, diagram)
        {

        }
        #endregion

        /// <summary>
        /// Adds comments to the prototype before the base builds it. Comments are taken from the
        /// selection itself and from every comment of the first selected network. If none of these
        /// is tied to a function block that is also selected, the network's comments join the
        /// group, and the presentation elements of the group's elements and links are added too.
        /// </summary>
        protected override ElementGroupPrototype CreateElementGroupPrototype(ElementGroup elementGroup, ICollection<ModelElement> elements, ClosureType closureType)
        {
            //create new list with comments
            var comments = elements.Where(e => (e as Comment) != null).ToList<ModelElement>();
            // Only the first network in the selection is considered, so comments of any further
            // selected network are not collected here.
            Network network = elements.FirstOrDefault(i => i as Network != null) as Network;

            //check if network inside elements has comments and if so add all comments to list
            if (network != null && network.Comments.Count > 0)
            {
                comments.AddRange(network.Comments);
            }

            //check if comments have a connection to fbs
            if (!comments.Any(c => ((Comment)c).FunctionBlockBases.Any(fb => elements.FirstOrDefault(e => e.Equals(fb)) != null)))
            {
                // Reached only when no collected comment is linked to a selected function block.
                // Comments are added only when a network was selected and at least one comment was
                // found.
                if (network != null && comments.Count > 0)
                {
                    elementGroup.AddRange(comments, true);
                    foreach (Comment c in comments)
                    {
                        // Each comment is also put into the element list passed to the base call,
                        // so the base prototype includes it.
                        elements.Add(c);
                        elementGroup.AddGraph(c, true);
                    }
                }

                //add all comments for selction as well
                //already existing to avoid exception
                
                IEnumerable<PresentationElement> all = elementGroup.ModelElements.Concat(elementGroup.ElementLinks)
                    .ToArray().SelectMany(mel => PresentationViewsSubject.GetPresentation(mel));
                // The ToArray call above snapshots the group's elements and links. The lazily
                // computed presentation elements are therefore read from a fixed list while this
                // call adds to the group.
                elementGroup.AddRange(all);
            }
            return base.CreateElementGroupPrototype(elementGroup, elements, closureType);
        }

        /// <summary>
        /// Copy to clipboard
        /// </summary>
        /// <param name="data">element data is copied to</param>
        /// <param name="elements">clipboard data is copied fron</param>
        /// <param name="closureType">impact on how the operation works</param>
        /// <param name="sourcePosition">source position</param>
        public override void Copy(IDataObject data, ICollection<ModelElement> elements, ClosureType closureType, PointF sourcePosition)
        {
            // The base copy runs first, and a marker string is then added to the same data object.
            // The checks below run in order and only the first match applies.
            base.Copy(data, elements, closureType, sourcePosition);

            // All is true for an empty selection, so an empty copy is also marked as comments
            // only.
            if (elements.All(e => e as Comment != null))
            {
                data.SetData("CopiedOnlyComments");
            }
            else if(elements.Any(i => i as Network != null))
            {
                string networkType = "CopiedNetwork";

                // Only the first selected element is examined for user function blocks. If it is
                // not a network, the plain network marker is used even when another selected
                // network contains one.
                Network selectedNetwork = elements.First() as Network;
                if(selectedNetwork != null)
                {
                    if(selectedNetwork.FunctionBlockBases.Any(i => i as UserFunctionBlock != null))
                    {
                        // Example: copying a network that holds a user function block produces the
                        // marker "CopiedNetwork-CopiedUserFunctionBlock".
                        networkType += "-CopiedUserFunctionBlock";
                    }
                }

                data.SetData(networkType);
            }
            else if(elements.Any(e => e as UserFunctionBlock != null))
            {
                // Reached only when the selection has a user function block, no network and at
                // least one element that is not a comment.
                data.SetData("CopiedUserFunctionBlock");
            }
        }

        /// <summary>
        /// Merge datat from clipboard to target element
        /// </summary>
        /// <param name="targetElement">target element the copied data is merged to</param>
        /// <param name="data">clipboard data which is copied to target element</param>
        public override void Merge(ModelElement targetElement, IDataObject data)
        {
            // Marks the merge as a paste before the base call, so OnMerged handles it as a paste
            // rather than a drag-and-drop.
            mIsPasteOperation = true;

            base.Merge(targetElement, data);
        }

        /// <summary>
        /// Is called after a merge is done
        /// </summary>
        /// <param name="e">arguments of the side effect check event</param>
        protected override void OnMerged(MergeElementGroupEventArgs e)
        {
            try
            {
                // Guard to prevent exception while drag & drop
                if (e.ElementGroup != null && e.ElementGroup.RootElements != null && Diagram != null
                    && e.TopLevelTransaction != null)
                {
                    // detect copy => merge is triggered with "Paste" action while dropping in "DragDrop" action
                    bool copyResult = e.TopLevelTransaction.Name ==
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Dsl_Transaction_Paste;

                    // catch also multiple Copy operations by ctrl + c, ctrl + v afterwards
                    mIsPasteOperation = mIsPasteOperation || copyResult;

                    // A single root element is checked according to whether it arrives by
                    // drag-and-drop (paste flag false) or by paste. Several root elements are
                    // examined only for a paste, to record their order of execution.
                    if (e.ElementGroup.RootElements.Count == 1)
                    {
                        if (mIsPasteOperation == false)
                        {
                            // For drag-and-drop onto a network, a plain function block gets the
                            // application's default state and diagnostic mappings. A user function
                            // block must come from the same project, contain inner blocks and,
                            // when it has no library Guid, pass the resolver's model check. Each
                            // failed check throws, which leaves this method before base.OnMerged
                            // runs.
                            if (e.TargetElement is Network)
                            {
                                if (e.ElementGroup.RootElements[0] is FunctionBlock)
                                {
                                    // prefill data with defaults
                                    SafetyApplication appl = Diagram.ModelElement as SafetyApplication;
                                    if (appl != null)
                                    {
                                        FunctionBlock functionBlock = e.ElementGroup.RootElements[0] as FunctionBlock;
                                        if (functionBlock != null)
                                        {
                                            functionBlock.MapState = appl.DefaultFbInfoStateCallback();
                                            functionBlock.MapDiag = appl.DefaultFbInfoDiagCallback();
                                        }
                                    }
                                }
                                else if (e.ElementGroup.RootElements[0] is UserFunctionBlock)
                                {
                                    // copy checks 
                                    UserFunctionBlock userFunctionBlock = e.ElementGroup.RootElements[0] as UserFunctionBlock;
                                    Network network = e.TargetElement as Network;

                                    if (network != null && network.SafetyApplication != null)
                                    {
                                        if (network.SafetyApplication
                                            .UserFunctionBlockResolver.IsCopiedOrDropedToSameProject(userFunctionBlock.LibraryGuid, userFunctionBlock.SchematicGuid) == false)
                                        {
                                            throw new Exception(R.ErrorLists.CustomCopyPaste_OnMergedDragDropUserFb);
                                        }
                                    }

                                    // A size of zero means the user function block has no inner
                                    // blocks. It is rejected even when the target network has no
                                    // application.
                                    if (userFunctionBlock.OrderOfExecutionSize == 0)
                                    {
                                        throw new Exception(String.Format(R.ErrorLists.CustomCopyPaste_OnMergedNoInnerFbs,
                                                userFunctionBlock.UserFunctionName));
                                    }
                                    else if (network != null && network.SafetyApplication != null &&
                                            userFunctionBlock.IsLibraryGuidEmpty && 
                                            network.SafetyApplication.UserFunctionBlockResolver.IsApplModelValid(userFunctionBlock.SchematicGuid) == false)
                                    {
                                        throw new Exception(String.Format(R.ErrorLists.CustomCopyPaste_OnMergedFailedAddUserFb,
                                                userFunctionBlock.UserFunctionName));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a network pasted into an application, every user function block
                            // inside it must come from the same project. A network with more than
                            // one function block also sets the renumbering flag.
                            if (e.ElementGroup.RootElements[0] is Network)
                            {
                                Network network = e.ElementGroup.RootElements[0] as Network;
                                var safetyApplication = e.TargetElement as SafetyApplication;

                                // copy checks 
                                if (safetyApplication != null)
                                {
                                    foreach (UserFunctionBlock userFb in network.FunctionBlockBases.Where(i => i as UserFunctionBlock != null))
                                    {
                                        //comapre
                                        if (safetyApplication.UserFunctionBlockResolver
                                            .IsCopiedOrDropedToSameProject(userFb.LibraryGuid, userFb.SchematicGuid) == false)
                                        {
                                            throw new Exception(R.ErrorLists.CustomCopyPaste_OnMergedFailedCopyNetworkWithUserFb);
                                        }
                                    }
                                }

                                // check if OoE should be changed because DropableFunctionBlockBases where dropped together as own network or as own userFb
                                if (network.FunctionBlockBases.Count > 1)
                                {
                                    mDropNetwork_ChangeFbOrderOfExecution = true;
                                }
                            }
                            else if (e.ElementGroup.RootElements[0] is UserFunctionBlock)
                            {
                                // A single user function block pasted into a network is only
                                // checked for coming from the same project; no defaults or size
                                // checks apply here.
                                UserFunctionBlock userFunctionBlock = e.ElementGroup.RootElements[0] as UserFunctionBlock;
                                Network network = e.TargetElement as Network;

                                // copy checks 
                                if (network != null && network.SafetyApplication != null)
                                {
                                    if (network.SafetyApplication
                                        .UserFunctionBlockResolver.IsCopiedOrDropedToSameProject(userFunctionBlock.LibraryGuid, userFunctionBlock.SchematicGuid) == false)
                                    {
                                        throw new Exception(R.ErrorLists.CustomCopyPaste_OnMergedCopyUserFbFailed);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (mIsPasteOperation == true)
                        {
                            // A new map is created for every paste with several root elements,
                            // replacing any map left from an earlier paste.
                            mDroppedFbIds = new Dictionary<Guid, Int64>();

                            foreach (ModelElement mel in e.ElementGroup.RootElements)
                            {
                                // collect FBs which are pasted in order to change OoE number since this is not done by merge operation
                                if (mel is FunctionBlockBase)
                                {
                                    // Only function blocks are recorded, not comments or links.
                                    // The stored value is the order of execution the block has at
                                    // this point, and Add throws if the same Id appears twice.
                                    mDroppedFbIds.Add(((FunctionBlockBase)mel).Id, ((FunctionBlockBase)mel).OrderOfExecution);
                                }
                            }

                            // change OoE number since this is not done by merge operation
                            if (mDroppedFbIds.Count > 1)
                            {
                                // With only one recorded block there is nothing to reorder, so the
                                // flag stays unset.
                                mDropNetwork_ChangeFbOrderOfExecution = true;
                            }
                        }
                    }
                }

                // Runs only if none of the checks above threw.
                base.OnMerged(e);
            }
            finally
            {
                // Clears the paste flag even when a check throws, so the next drag-and-drop is not
                // handled as a paste.
                mIsPasteOperation = false;
            }
        }


        /// <summary>
        /// Merge datat from element group to target element
        /// </summary>
        /// <param name="targetElement">target element which the element group is merged to</param>
        /// <param name="elementGroupPrototype">prortotype of element group</param>
        public override void MergeElementGroupPrototype(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
        {
            // The base merge runs first, so the renumbering below works on the merged blocks.
            base.MergeElementGroupPrototype(targetElement, elementGroupPrototype);

            SafetyApplicationLanguageDiagram diagram = targetElement as SafetyApplicationLanguageDiagram;
            SafetyApplication safetyApplication = null;

            // The target may be the diagram, whose model element is the application, or the
            // application itself. Any other target leaves safetyApplication null.
            if (diagram != null && diagram.Diagram != null)
            {
                safetyApplication = diagram.Diagram.ModelElement as SafetyApplication;
            }
            else
            {
                safetyApplication = targetElement as SafetyApplication;
            }

            if (safetyApplication != null && mDropNetwork_ChangeFbOrderOfExecution == true)
            {
                // Only the last network in the application's list is renumbered.
                var maxNetwork = safetyApplication.Networks.LastOrDefault();

                if (maxNetwork == null)
                {
                    // guard in case no network exists
                    return;
                }

                // Min throws if that network has no function blocks.
                var minOrderOfExecution = maxNetwork.FunctionBlockBases.Select(i => i.OrderOfExecution).ToList().Min();

                // OrderByDescending sorts the whole sequence before the loop yields anything, so
                // the values assigned inside the loop do not reorder it. Example: blocks at 5
                // (size 1), 7 (size 2) and 9 (size 1) become 9→5, 7→6 and 5→8, because each value
                // advances by the size of the block just placed.
                foreach (FunctionBlockBase fb in maxNetwork.FunctionBlockBases.OrderByDescending(i => i.OrderOfExecution))
                {
                    fb.OrderOfExecution = minOrderOfExecution;
                    minOrderOfExecution = minOrderOfExecution + fb.OrderOfExecutionSize;
                }
            }
            else if (targetElement is NetworkSwimLane || (targetElement is Network && mDropNetwork_ChangeFbOrderOfExecution == true))
            {
                // Reached for a swim lane target whether or not the flag is set, and for a network
                // target only when it is set. The recorded map then decides which blocks are
                // renumbered.
                Network targetNetwork = null;

                if (targetElement is NetworkSwimLane)
                {
                    targetNetwork = ((NetworkSwimLane)targetElement).ModelElement as Network;
                }
                else
                {
                    targetNetwork = targetElement as Network;
                }

                if (targetNetwork == null)
                {
                    // guard in case no network exists
                    return;
                }

                // The map is filled only by a paste with several root elements in OnMerged.
                if (mDroppedFbIds == null)
                {
                    // guard in case no fbs where dragged
                    return;
                }

                // if only one fb is dragged a duplicate does not exist
                if (mDroppedFbIds.Count < 2)
                {
                    return;
                }

                // re-evaluate min OoE
                var dropedFbs = targetNetwork.FunctionBlockBases.Where(i => mDroppedFbIds.Keys.Contains(i.Id)).ToList();

                // Only blocks of the target network whose Id was recorded take part. The smallest
                // of their current values becomes the starting point.
                if (dropedFbs.Any())
                {
                    var minOrderOfExecution = dropedFbs.Select(i => i.OrderOfExecution).ToList().Min();

                    Dictionary<long, FunctionBlockBase> fbList = new Dictionary<long, FunctionBlockBase>();

                    foreach (var fb in dropedFbs)
                    {
                        // Since the select droopeFb does not have the correct OoE number the dictionary 
                        // trick is needed.
                        long convertAsKeyValue = mDroppedFbIds[fb.Id];
                        // Keying by the recorded value restores the order the blocks had before
                        // merging. If two blocks were recorded with the same value, Add throws.
                        fbList.Add(convertAsKeyValue, fb);
                    }

                    //sort fbs acc. order before moving
                    var orderedFbList = fbList.OrderBy(i => i.Key).Select(j => j.Value);

                    // Example: blocks recorded at 3 (size 1) and 4 (size 2), now at 10 and 12,
                    // start from 10 and become 10 and 11.
                    foreach (FunctionBlockBase fb in orderedFbList)
                    {
                        fb.OrderOfExecution = minOrderOfExecution;
                        minOrderOfExecution = minOrderOfExecution + fb.OrderOfExecutionSize;
                    }
                }

                // Cleared so that a later merge does not reuse this paste's Ids.
                mDroppedFbIds = null;
            }

            // Reached unless one of the guards above returned early, and resets the flag for the
            // next merge.
            mDropNetwork_ChangeFbOrderOfExecution = false;
        }
    }
}
