/*
 * Builds, inserts, extracts and updates user function blocks in a safety application model,
 * checking first and then changing the model inside store transactions. The public methods share
 * one pattern: they run checks (model verification through the stored target system configuration,
 * execution-order sequence, self-containment, and warnings for active diagnosis/state mapping and
 * bound parameter ports), then, outside undo/redo and serialization, open a transaction, hand the
 * work to a builder object's Execute and commit. The mFunctionBlockBases list is shared state:
 * callers fill it for creation, while the add, toolbox, temporary and update paths overwrite it
 * from an application's networks. Every public method catches all exceptions and returns false,
 * while a warning the user declines returns true without changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using System.Collections;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// Teilt dem <see cref="SafetyProjectNode"/> strukturiert mit was zu tun ist.
    /// </summary>
    internal class UserFunctionBlockHandler
    {
        #region Private Members
        // Safety Anwendung
        private SafetyApplication mSafety;
        // Erzeugter <see cref="UserFunctionBlock"/>
        private UserFunctionBlock mUserFunctionBlock;
        // Safetyprojektknoten
        private SafetyProjectNode mSafetyProjectNode;
        // <see cref="FunctionBlockBase"/>-Liste eines SafetyApplication Objektes
        private List<FunctionBlockBase> mFunctionBlockBases;
        #endregion Private Members

        /// <summary>
        /// The selection that CreateUserFunctionBlock validates, builds from and deletes. The other
        /// create, add and update methods replace it with all blocks of their application, so after
        /// such a call it no longer holds what the caller set.
        /// </summary>
        public List<FunctionBlockBase> FunctionBlockBases
        {
            get
            {
                return mFunctionBlockBases;
            }
            set
            {
                mFunctionBlockBases = value;
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="UserFunctionBlockHandler"/> class.
        /// </summary>
        /// <param name="safety">The safety.</param>
        /// <param name="UserFunctionBlock">The user function block.</param>
        /// <param name="safetyProjectNode">The safety project node.</param>
        public UserFunctionBlockHandler(SafetyApplication safety, UserFunctionBlock UserFunctionBlock, SafetyProjectNode safetyProjectNode)
        {
            // Both constructors start with an empty list, so the list is non-null until the setter
            // assigns null.
            mFunctionBlockBases = new List<FunctionBlockBase>();

            mSafety = safety;
            mUserFunctionBlock = UserFunctionBlock;
            mSafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Konstruktor zum Initialisieren des UserFunctionBlockHandler.
        /// </summary>
        public UserFunctionBlockHandler()
        {
            mFunctionBlockBases = new List<FunctionBlockBase>();

            // With all references null, methods that dereference mSafety or mSafetyProjectNode
            // throw inside their try blocks and return false. UpdateUserFunctionBlock checks for
            // null first and returns false without throwing.
            mSafety = null;
            mUserFunctionBlock = null;
            mSafetyProjectNode = null;
        }
        #endregion

        #region UserFunctionBlock-Handling

        /// <summary>
        /// Creates the user function block.
        /// </summary>
        /// <param name="selectedParentShapes">The selected parent shapes.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public bool CreateUserFunctionBlock(bool[] selectedParentShapes, ref string errorMessage)
        {
            // Everything runs inside one try. Any exception, from a dialog, the builder or a
            // deletion, turns into false. On success errorMessage may still hold the text
            // ValidateApplModel set, so it only means something when false is returned.
            try
            {
                // 1. Applikationsmodell didaktisch verifizieren
                if (!ValidateApplModel(mSafety, ref errorMessage))
                {
                    // ValidateApplModel has already written its message into errorMessage.
                    return false;
                }

                // 1. Verifizieren ob alle selektierten FunctionBlocks laut OoE in Sequenz stehen.
                if (!IsOrderOfExecutionInSequence(mFunctionBlockBases))
                {
                    // Rejects a selection whose execution-order ranges are not contiguous.
                    // IsOrderOfExecutionInSequence works on a sorted copy and leaves
                    // mFunctionBlockBases in its original order.
                    errorMessage = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockIsOrderOfExecutionInSequence;
                    return false;
                }

                // 2. Verifizieren ob irgendein selektierter UserFunctionBlock sich selbst beinhaltet.
                //    Falls ja -> UserFunctionBlock Erzeugung abbrechen.
                if (AnyUserFbContainsItself(mFunctionBlockBases, ref errorMessage))
                {
                    // AnyUserFbContainsItself has already written one line per looping instance
                    // into errorMessage.
                    return false;
                }

                string warningTitle = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockTitle;
                // 3. Verifizieren ob einer der selektierten FunctionBlocks/UserFunctionBlocks
                //    mit aktivierten FbInformationData-Optionen vorliegt und den User, diese zu deaktivieren.
                string warningMessage = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockMessage;
                // True here means the user answered No. The method then ends with true and no
                // change, so a cancel and a success look the same to the caller.
                if (ShowWarningForActivatedFbInfoData(mFunctionBlockBases, warningTitle, warningMessage))
                {
                    return true;
                }

                // 4. Verifizieren ob einer der selektierten FunctionBlocks/UserFunctionBlocks
                //    überschriebene Parameter-Ports hat.
                warningMessage = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef;
                // The parameter ports of all selected blocks are flattened into one sequence, so
                // one match in any block triggers the warning.
                if (ShowWarningForOverridenParameterPortsInUserFbDef(
                    mFunctionBlockBases.SelectMany(i => i.ParameterPorts),
                    warningTitle, warningMessage))
                {
                    return true;
                }

                // While the store is undoing, redoing, rolling back or deserializing, nothing is
                // built and the method still returns true.
                if (!mSafety.Store.InUndoRedoOrRollback &&
                    !mSafety.Store.InSerializationTransaction)
                {
                    // If CanEditFile rejects the project file, the method returns true without
                    // opening a transaction.
                    if (!mSafetyProjectNode.CanEditFile(mSafetyProjectNode.Url))
                    {
                        return true;
                    }

                    // Declared outside the transaction so the new block is still available for
                    // scrolling after commit. It stays null when the dialog is not confirmed.
                    UserFunctionBlock ufb = null;
                    // The transaction is opened before the dialog. Every exit before Commit
                    // (cancel, duplicate port names, missing folder, exception) disposes it
                    // uncommitted, so the store rolls back the partial changes.
                    using (Transaction t = this.mSafety.Store.TransactionManager.BeginTransaction("Create UserFunctionBlock"))
                    {
                        // The dialog receives the selected blocks, and its ViewModel carries the
                        // user's port choices into UserFunctionBlockCreator.
                        ChangePortConfigDialog cpc = new ChangePortConfigDialog(mFunctionBlockBases);

                        // Den ChangePortConfigDialog öffnen
                        WindowHelper.ShowModal(cpc);

                        // 2. Das Ergebnis bearbeiten
                        if (cpc.DialogResult != null)
                        {
                            // DialogResult is a nullable bool. Only an explicit true proceeds,
                            // while null or false leave ufb null and the transaction uncommitted.
                            if (cpc.DialogResult.Value == true)
                            {
                                // 3. UserFunctionBlock mit den selektierten Parameter-, Inporrt- und Outport-Settings erstellen
                                bool portNamesUnique = true;

                                // Prüfe, ob die Portbeschriftungen einzigartig sind
                                List<FunctionBlockPortItemViewModel> pitemList = cpc.ViewModel.FbPortItems.Where(i => i.IsChecked == true).ToList();

                                // Quadratic uniqueness check: for each checked port it counts the
                                // checked ports with the same name using string.CompareTo, which
                                // is culture-sensitive and case-sensitive. Example: names In1,
                                // In2, In1 give a count of 2 for the first In1, so the loop stops
                                // and the names are not unique.
                                foreach (FunctionBlockPortItemViewModel pvm in pitemList)
                                {
                                    if (pitemList.Count(i => i.IsChecked == true && i.PortName.CompareTo(pvm.PortName) == 0) > 1)
                                    {
                                        portNamesUnique = false;
                                        break;
                                    }
                                }

                                if (portNamesUnique == false)
                                {
                                    // The InPortActivationRule has not been disabled yet at this
                                    // point, so returning here leaves the rule state unchanged.
                                    errorMessage = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockArePortNamesUnique;
                                    return false;
                                }
                                // The user function block folder is created on demand inside the
                                // same transaction. A null result aborts with a message.
                                if (mSafetyProjectNode.UserFbsFolder == null)
                                {
                                    if (mSafetyProjectNode.UserFbHandler.CreateUserFBsFolderNode() == null)
                                    {
                                        errorMessage = ErrorLists.UserFunctionBlockHandler_CreateUserFunctionBlockUfbFolderNode;
                                        return false;
                                    }
                                }

                                // InPortActivationRule stays off from here until the EnableRule
                                // call after the transaction block. That call also runs on the
                                // cancel path, where the rule was never disabled.
                                this.mSafety.Store.RuleManager.DisableRule(typeof(InPortActivationRule));
                                // The target network is that of the first selected block, so the
                                // selection must not be empty. On an empty list First throws, and
                                // the catch turns that into false.
                                UserFunctionBlockCreator ufbCreator =
                                    new UserFunctionBlockCreator(
                                        this.mSafetyProjectNode, this.mSafety,
                                        this.mFunctionBlockBases.First().Network, cpc, mFunctionBlockBases, selectedParentShapes);

                                ufbCreator.Execute();
                                // Cleanup after creation runs in a fixed order. Comments are
                                // chosen while the selected blocks still exist, because
                                // DeleteComments reads their Comments links and
                                // FunctionBlockBases. Then the selected blocks are deleted, then
                                // the surplus networks.
                                ufb = ufbCreator.UserFunctionBlock;

                                // Kommentar loeschen
                                DeleteComments(selectedParentShapes);

                                // Selektierte Funktionsbausteine loeschen
                                DeleteFunctionBlocks();

                                // Selektierte bzw. übrig gebliebene Netzwerke loeschen
                                DeleteNetworks(selectedParentShapes);

                                // Creation and all deletions are committed together, so they form
                                // a single undo unit named "Create UserFunctionBlock".
                                t.Commit();
                            }
                        }
                    }

                    // Zeige das erzeugte UserFunctionBlock
                    if (ufb != null)
                    {
                        // After commit, the first presentation of the application is taken as the
                        // designer diagram. Each step is null-checked, so a missing view or shape
                        // just skips the scrolling.
                        SafetyApplicationLanguageDiagram diagram = PresentationViewsSubject.GetPresentation(mSafety).FirstOrDefault() as SafetyApplicationLanguageDiagram;

                        if (diagram != null && diagram.ActiveDiagramView != null)
                        {
                            DiagramClientView dcv = diagram.ActiveDiagramView.DiagramClientView;
                            if (dcv != null)
                            {
                                UserFunctionBlockShape ufbShape = PresentationViewsSubject.GetPresentation(ufb).FirstOrDefault() as UserFunctionBlockShape;
                                if (ufbShape != null)
                                {
                                    // Scrolls the active view so the new block's shape, by its
                                    // absolute bounds, is visible.
                                    dcv.EnsureVisible(ufbShape.AbsoluteBoundingBox);
                                }
                            }
                        }
                    }

                    // Aktiviere Regeln des aktuellen Stores
                    this.mSafety.Store.RuleManager.EnableRule(typeof(InPortActivationRule));
                }

                // True covers a built block and also an unconfirmed dialog, a rejected file edit
                // or a skipped store guard.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Verifizieren ob alle selektierten FunctionBlocks laut OoE in Sequenz stehen.
        /// </summary>
        /// <param name="fbbs"></param>
        /// <returns></returns>
        private bool IsOrderOfExecutionInSequence(List<FunctionBlockBase> fbbs)
        {
            // Starts as true, so an empty or single-block selection passes. Blocks are sorted by
            // OrderOfExecution, and the lowest one's range becomes the reference. Each later block
            // must have an order above the reference start, a range end above the reference end,
            // and a range start at most one past the reference end, and it then becomes the new
            // reference. Example: (OoE 4, range 4–9), (OoE 10, range 10–12), (OoE 13, range 13–13)
            // gives 10−9=1 and 13−12=1, so true. A second range of 11–12 gives 11−9=2, so false.
            bool catchmissingOrderExecution = true;

            // keine Veränderung am Funktionsbaustein ok.
            if (fbbs.Count <= 1)
            {
                return catchmissingOrderExecution;
            }

            // sortiere nach OoE
            fbbs = fbbs.OrderBy(i => i.OrderOfExecution).ToList();


            // hole dir den ersten
            FunctionBlockBase first = fbbs.FirstOrDefault();

            // überprüfen, was zuerst kommt. 
            // 1. Checker: der erste muss innerhalb der Range liegen ex. 4-9 => Tuple(1)=4 und Tuple(2)=9
            Tuple<long, long> firstOrderExRange = first.OrderOfExecutionRange;


            // entferne den ersten aus der Liste...
            fbbs.Remove(first);
            // ...und entferne ihn falls er kleiner sein sollte.
            fbbs = fbbs.Where(i => i.OrderOfExecution >= firstOrderExRange.Item1).ToList();



            // ...und den Rest der Funktionsbausteine betrachten.
            foreach (FunctionBlockBase fbb in fbbs)
            {
                // Prüfe nach der Sequenzialität des OoEs.
                // 2. Checker: Zweiten wenn größer als der erste, 
                //             darf die Ranges nicht weit auseinander liegen.
                if ((fbb.OrderOfExecution > firstOrderExRange.Item1) &&
                        (fbb.OrderOfExecutionRange.Item2 > firstOrderExRange.Item2) &&
                        ((fbb.OrderOfExecutionRange.Item1 - firstOrderExRange.Item2) <= 1))
                {
                    // The chain advances, so each block is compared with its predecessor's range
                    // rather than the first block's.
                    firstOrderExRange = fbb.OrderOfExecutionRange;
                    continue;
                }

                // The first block that breaks the chain ends the check with false.
                catchmissingOrderExecution = false;
                break;
            }

            return catchmissingOrderExecution;
        }

        /// <summary>
        /// Loeschen der Funktionsbaueinheiten.
        /// </summary>
        private void DeleteFunctionBlocks()
        {
            // The list is a plain List separate from the model, so deleting elements from the
            // store does not shift these indices.
            for (int i = 0; i < this.mFunctionBlockBases.Count; i++)
            {
                this.mFunctionBlockBases[i].Delete();
            }
        }

        /// <summary>
        /// Loeschen der Netzwerke.
        /// </summary>
        private void DeleteNetworks(bool[] selectedParentShapes)
        {
            // Removes networks only when the second flag of selectedParentShapes is set. The array
            // needs at least two entries, otherwise indexing throws inside the caller's try.
            if (this.mSafety == null)
            {
                return;
            }

            if (this.mSafety.Networks == null)
            {
                return;
            }

            if (selectedParentShapes[1])
            {
                // loesche eventuell übrige Netzwerke
                for (int i = this.mSafety.Networks.Count - 1; i > 0; i--)
                {
                    Network n = this.mSafety.Networks[i];
                    this.mSafety.Networks.Remove(n);
                }
            }
        }

        /// <summary>
        /// Loeschen der Komments.
        /// </summary>
        private void DeleteComments(bool[] selectedParentShapes)
        {
            // Nothing to do without an application or without comments.
            if (this.mSafety == null)
            {
                return;
            }

            if (this.mSafety.Comments == null)
            {
                return;
            }

            if (!this.mSafety.Comments.Any())
            {
                return;
            }

            // Collects comments first and removes them afterwards, so the Comments collection is
            // not changed while it is being enumerated.
            List<Comment> commentRemoveList = new List<Comment>();

            // Second flag set: every comment in the application is removed.
            if (selectedParentShapes[1])
            {
                commentRemoveList.AddRange(this.mSafety.Comments);
            }
            else if (selectedParentShapes[0])
            {
                // First flag only: a comment linked to selected blocks is removed when all of its
                // linked blocks are in the selection, and otherwise it is recorded as kept.
                // Example: a comment linked to A and B with only A selected has one link outside
                // the selection and is kept. A comment linked only to A is removed.
                List<Comment> commentNotRemoveList = new List<Comment>();

                foreach (FunctionBlockBase fbb in this.mFunctionBlockBases)
                {
                    if (fbb.Comments != null)
                    {
                        foreach (Comment c in fbb.Comments)
                        {
                            // Count(...) <= 0 means the comment has no link to a block outside the
                            // selection.
                            if (c.FunctionBlockBases.Count(i => !this.mFunctionBlockBases.Contains(i)) <= 0)
                            {
                                commentRemoveList.Add(c);
                            }
                            else
                            {
                                commentNotRemoveList.Add(c);
                            }
                        }
                    }
                }

                // The swim lane of the first selected block's network is the area in which
                // unlinked comments are also removed.
                NetworkSwimLane nsl = PresentationViewsSubject.GetPresentation(this.mFunctionBlockBases.FirstOrDefault().Network).FirstOrDefault() as NetworkSwimLane;

                if (nsl != null)
                {
                    foreach (Comment c in this.mSafety.Comments)
                    {
                        // Only comments that are neither decided above nor linked to any block are
                        // tested for position.
                        if (!commentRemoveList.Contains(c) &&
                            !commentNotRemoveList.Contains(c) &&
                            !c.FunctionBlockBases.Any())
                        {
                            CommentBoxShape cb = PresentationViewsSubject.GetPresentation(c).FirstOrDefault() as CommentBoxShape;
                            if (cb != null)
                            {
                                // An unlinked comment box whose bounding box overlaps the swim
                                // lane's bounding box is removed.
                                if (nsl.BoundingBox.IntersectsWith(cb.BoundingBox))
                                {
                                    commentRemoveList.Add(c);
                                }
                            }
                        }
                    }
                }
            }
            else if (!selectedParentShapes[0] && !selectedParentShapes[1])
            {
                // Neither flag set: the same all-links-selected rule applies, but unlinked
                // comments are left alone.
                foreach (FunctionBlockBase fbb in this.mFunctionBlockBases)
                {
                    if (fbb.Comments != null)
                    {
                        foreach (Comment c in fbb.Comments)
                        {
                            if (c.FunctionBlockBases.Count(i => !this.mFunctionBlockBases.Contains(i)) <= 0)
                            {
                                commentRemoveList.Add(c);
                            }
                        }
                    }
                }
            }

            // Removing through mSafety.Comments detaches each collected comment from the
            // application, going backwards over the collected list.
            for (int i = commentRemoveList.Count - 1; i >= 0; i--)
            {
                Comment c = commentRemoveList[i];
                this.mSafety.Comments.Remove(c);
            }
        }

        /// <summary>
        /// Creates the user function block for toolbox handling.
        /// </summary>
        /// <param name="ufb">The UFB.</param>
        /// <param name="ufbLib">The UFB library.</param>
        /// <param name="createdUfb">The created UFB.</param>
        /// <returns></returns>
        public bool CreateUserFunctionBlockForToolboxHandling(SafetyApplication ufb, UserFbLibrary ufbLib, out UserFunctionBlock createdUfb)
        {
            // Set first so the out parameter is defined on every path. It stays null when the
            // store guard skips the work, and the method still returns true.
            createdUfb = null;

            try
            {
                // The same undo/redo and serialization guard as in the other store-changing
                // methods.
                if (!mSafety.Store.InUndoRedoOrRollback && !mSafety.Store.InSerializationTransaction)
                {
                    using (Transaction t = this.mSafety.Store.TransactionManager.BeginTransaction("Add User FunctionBlock"))
                    {
                        // The shared list is replaced by all blocks across every network of the
                        // given application.
                        mFunctionBlockBases = ufb.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

                        // The toolbox builder receives no target network, the source application
                        // and the library.
                        UserFunctionBlockBuilderBase ufbOpr = new UserFunctionBlockForToolbox(
                                            mSafetyProjectNode, mSafety, null,
                                            mFunctionBlockBases, ufb, ufbLib);

                        ufbOpr.Execute();

                        // The built block is read from the builder before Commit. If Commit
                        // throws, createdUfb still holds it while the method returns false.
                        createdUfb = ufbOpr.UserFunctionBlock;

                        t.Commit();
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the block in a new, independent Store that has the core design surface and
        /// language domain models and diagram rules. A diagram, application, swim lane and network
        /// are created around it, and shapes are added for the block and for each of its in-, out-
        /// and parameter ports. No undo/redo guard is needed because the store is new. The store is
        /// not disposed here, and createdUfb belongs to it, not to mSafety's store.
        /// </summary>
        public bool CreateTemporaryUserFunctionBlock(SafetyApplication ufbAppl, out UserFunctionBlock createdUfb)
        {
            createdUfb = null;

            try
            {
                Store store = new Store();
                // Domain models must be loaded before any element of those types can be created in
                // this store.
                store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
                // Diagram rules are enabled so the shapes created below are handled by the
                // designer's rules.
                SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);

                using (Transaction t = store.TransactionManager.BeginTransaction())
                {
                    // The shared list is replaced by all blocks of the source application's
                    // networks.
                    mFunctionBlockBases = ufbAppl.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

                    // Root-Element anlegen
                    SafetyApplicationLanguageDiagram rootElement = new SafetyApplicationLanguageDiagram(store);
                    SafetyApplication safetyApp = new SafetyApplication(store);
                    // Associate makes the new application the subject of the diagram.
                    rootElement.Associate(safetyApp);

                    // NetworkSwimLane anlegen
                    NetworkSwimLane networkSwimLane = new NetworkSwimLane(store);
                    Network network = new Network(store);
                    networkSwimLane.Associate(network);
                    // The swim lane becomes a child shape of the diagram, and its network is
                    // linked to it.
                    rootElement.RelativeChildShapes.Add(networkSwimLane);

                    // UserFunctionBlock holen
                    UserFunctionBlockBuilderBase ufbOpr = new UserFunctionBlockForToolbox(
                                                            mSafetyProjectNode, safetyApp, null,
                                                            mFunctionBlockBases, ufbAppl, null);

                    ufbOpr.Execute();

                    createdUfb = ufbOpr.UserFunctionBlock;

                    // UserFunctionBlockShape anlegen
                    UserFunctionBlockShape ufbShape = new UserFunctionBlockShape(store);
                    // The block shape is attached to the swim lane so the port shapes below have a
                    // parent.
                    ufbShape.Associate(createdUfb);
                    networkSwimLane.RelativeChildShapes.Add(ufbShape);

                    // Safety-Applikation des UFBs an Netzwerk übergeben
                    network.UserFunctionBlocks.Add(createdUfb);

                    // Netzwerk an Root-Element anhängen.
                    safetyApp.Networks.Add(network);

                    // Port-Shapes anlegen und an Root-Element anhängen
                    foreach (InPort inPort in createdUfb.InPorts)
                    {
                        // One shape per port, each a child of the block shape.
                        InPortShape inPortShape = new InPortShape(store);
                        inPortShape.Associate(inPort);
                        ufbShape.RelativeChildShapes.Add(inPortShape);
                    }
                    foreach (OutPort outPort in createdUfb.OutPorts)
                    {
                        var outPortShape = new OutPortShape(store);
                        outPortShape.Associate(outPort);
                        ufbShape.RelativeChildShapes.Add(outPortShape);
                    }
                    foreach (ParameterPort paramPort in createdUfb.ParameterPorts)
                    {
                        var paramPortShape = new ParamPortShape(store);
                        paramPortShape.Associate(paramPort);
                        ufbShape.RelativeChildShapes.Add(paramPortShape);
                    }

                    foreach (InPort inPort in createdUfb.InPorts)
                    {
                        // The first presentation of each port is the shape created just above. It
                        // and all its child shapes get the same ZOrder of 1000, and the out and
                        // parameter ports below get the same treatment.
                        var inportShape = PresentationViewsSubject.GetPresentation(inPort)[0] as InPortShape;
                        if (inportShape != null)
                        {
                            foreach (ShapeElement s in inportShape.RelativeChildShapes)
                            {
                                s.ZOrder = 1000;
                            }
                        }

                        inportShape.ZOrder = 1000;
                    }

                    foreach (OutPort outPort in createdUfb.OutPorts)
                    {
                        var outportShape = PresentationViewsSubject.GetPresentation(outPort)[0] as OutPortShape;
                        if (outportShape != null)
                        {
                            foreach (ShapeElement s in outportShape.RelativeChildShapes)
                            {
                                s.ZOrder = 1000;
                            }
                        }

                        outportShape.ZOrder = 1000;
                    }

                    foreach (ParameterPort paramPort in createdUfb.ParameterPorts)
                    {
                        var paramPortShape = PresentationViewsSubject.GetPresentation(paramPort)[0] as ParamPortShape;
                        if (paramPortShape != null)
                        {
                            foreach (ShapeElement s in paramPortShape.RelativeChildShapes)
                            {
                                s.ZOrder = 1000;
                            }
                        }

                        paramPortShape.ZOrder = 1000;
                    }

                    // Committing makes the temporary model complete before the caller reads
                    // createdUfb.
                    t.Commit();
                }

                // True also means createdUfb is set, because every failure path goes through the
                // catch.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Erzeugt oder aktualisiert die <see cref="UserFunctionBlock"/>-Definition
        /// anhand der erzeugten temporären <see cref="SafetyApplication"/>.
        /// </summary>
        /// <param name="net">Das <see cref="Network"/>.</param>
        /// <param name="ufb">Die temporäre <see cref="SafetyApplication"/>.</param>
        /// <param name="errorMessage">Die Fehlermeldung.</param>
        /// <returns><c>true</c> - ok. Sonst keine Funktionserbringung.</returns>
        public bool AddUserFunctionBlock(Network net, SafetyApplication ufb,
            UserFbLibrary ufbLib, ref string errorMessage)
        {
            try
            {
                // A null network returns false without setting errorMessage.
                if (net == null)
                {
                    return false;
                }

                // The source application is verified only when no library is given, so definitions
                // that come from a library skip verification.
                if (ufbLib == null)
                {
                    if (!ValidateApplModel(ufb, ref errorMessage))
                    {
                        return false;
                    }
                }

                // The same undo/redo and serialization guard as in the other store-changing
                // methods. When it skips, the method still returns true.
                if (!mSafety.Store.InUndoRedoOrRollback &&
                    !mSafety.Store.InSerializationTransaction)
                {
                    using (Transaction t = mSafety.Store.TransactionManager.BeginTransaction("Add User FunctionBlock"))
                    {
                        // The shared list is replaced by all blocks of the source application,
                        // which the retrieval builder reads.
                        mFunctionBlockBases = ufb.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

                        // The retrieval builder places the definition into net of the current
                        // application. Its result is not read back here.
                        UserFunctionBlockRetrieval ufbOpr = new UserFunctionBlockRetrieval(
                                            mSafetyProjectNode, mSafety, net,
                                            mFunctionBlockBases, ufb, ufbLib);

                        ufbOpr.Execute();

                        t.Commit();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Extrahiert alle in dem aktuell ausgewählten UserFunctionBlock liegenden
        /// Funktionsbausteine und gibt diese an das aktuelle Netzwerk zurück.
        /// </summary>
        /// <param name="currentSelection">Die aktuell ausgewählten Designerelemente.</param>
        /// <param name="errorMessage">Die Fehlermeldung.</param>
        /// <returns><c>true</c> - "ok</returns>
        public bool ExtractUserFunctionBlock(ICollection currentSelection, ref string errorMessage)
        {
            try
            {
                // Exactly one selected element is required, but the element itself is not read.
                // The block extracted is the one given to the constructor.
                if (currentSelection.Count != 1)
                {
                    return false;
                }

                // Loads the definition model of the instance by its SchematicGuid. A null result
                // means there is nothing to extract.
                SafetyApplication ufb = mSafetyProjectNode.UserFbHandler.GetModel(mUserFunctionBlock.SchematicGuid);
                if (ufb == null)
                {
                    return false;
                }

                if (!ValidateApplModel(ufb, ref errorMessage))
                {
                    return false;
                }

                // A definition that contains itself is rejected, and the message names its file
                // node.
                if (IsUserFbContainItself(ufb, ref errorMessage))
                {
                    return false;
                }

                string warningTitle = ErrorLists.UserFunctionBlockHandler_ExtractUserFunctionBlockTitle;

                // 3. Verifizieren ob einer der selektierten FunctionBlocks/UserFunctionBlocks
                //    mit aktivierten FbInformationData-Optionen vorliegt und den User, diese zu deaktivieren.
                string warningMessage = ErrorLists.UserFunctionBlockHandler_ExtractUserFunctionBlockMessage;
                // The info-data check runs on the definition's function blocks, while the
                // parameter-port check below runs on the instance's ports.
                if (ShowWarningForActivatedFbInfoData(ufb.Functionblocks, warningTitle, warningMessage))
                {
                    return true;
                }

                // 4. Verifizieren ob einer der selektierten FunctionBlocks/UserFunctionBlocks
                //    überschriebene Parameter-Ports hat.
                warningMessage = ErrorLists.UserFunctionBlockHandler_ExtractUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef;
                if (ShowWarningForOverridenParameterPortsInUserFbDef(
                    this.mUserFunctionBlock.ParameterPorts,
                    warningTitle, warningMessage))
                {
                    return true;
                }

                if (!mSafety.Store.InUndoRedoOrRollback &&
                    !mSafety.Store.InSerializationTransaction)
                {
                    // InPortActivationRule is disabled before the transaction and re-enabled after
                    // it, only within this guarded branch.
                    this.mSafety.Store.RuleManager.DisableRule(typeof(InPortActivationRule));

                    // Declared outside the transaction so its list of replaced mappings can be
                    // read after commit.
                    UserFunctionBlockExtractor ufbOpr = null;

                    using (Transaction t = this.mSafety.Store.TransactionManager.BeginTransaction("Extract UserFunctionBlock"))
                    {
                        ufbOpr = new UserFunctionBlockExtractor(
                                mSafetyProjectNode, this.mSafety, mUserFunctionBlock.Network, mUserFunctionBlock);

                        // Execute runs before the instance is deleted, so the extractor can still
                        // read the instance and its network.
                        ufbOpr.Execute();

                        // Lösche den UFB vom aktuellen Model aus
                        mUserFunctionBlock.Delete();

                        t.Commit();
                    }

                    // The rule is enabled again before the information dialog is shown.
                    this.mSafety.Store.RuleManager.EnableRule(typeof(InPortActivationRule));

                    // If the extractor replaced local variable mappings with wired links, one
                    // information dialog lists them, one "- " line each, with the trailing newline
                    // trimmed, one message (msgBoxCnt = 1) and only an OK button.
                    if (ufbOpr.LocalVariableMappingsReplacedByWiredLink.Any())
                    {
                        warningTitle = ErrorLists.UserFunctionBlockHandler_ExtractUserFunctionBlockLocalVariableMappingsReplacedByWiredLink;
                        // Show the information
                        int msgBoxCnt = 1;
                        List<string> titles = new List<string>();
                        List<string> documents = new List<string>();
                        List<MessageBoxIcon> icons = new List<MessageBoxIcon>();
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;

                        StringBuilder sb = new StringBuilder();
                        foreach (var info in ufbOpr.LocalVariableMappingsReplacedByWiredLink)
                        {
                            sb.AppendLine("- " + info);
                        }
                        titles.Add(ErrorLists.UserFunctionBlockHandler_ExtractUserFunctionBlockMsgTitles);
                        documents.Add(sb.ToString().TrimEnd());
                        icons.Add(MessageBoxIcon.Information);


                        MultiMessageDialog.ShowModal(
                            this.mSafetyProjectNode.Site, warningTitle, msgBoxCnt, documents.ToArray(), titles.ToArray(), icons.ToArray(),
                            buttons, defaultButton);
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Aktualisiert die <see cref="UserFunctionBlock"/>-Definition.
        /// </summary>
        /// <param name="errorMessage">Ein evtl. Fehlermeldung.</param>
        /// <returns></returns>
        public bool UpdateUserFunctionBlock(ref string errorMessage)
        {
            try
            {
                // Each missing prerequisite returns false without a message.
                if (mSafety == null)
                {
                    return false;
                }

                if (mSafetyProjectNode == null)
                {
                    return false;
                }

                if (mSafetyProjectNode.TargetSystemHandler == null)
                {
                    return false;
                }

                // Only the first network is used as the builder's target network.
                if (mSafety.Networks[0] == null)
                {
                    return false;
                }

                // While the target system's online view is active, nothing is updated and the
                // method returns true.
                if (mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
                {
                    return true;
                }

                // 1. Applikationsmodell didaktisch verifizieren
                if (!ValidateApplModel(this.mSafety, ref errorMessage))
                {
                    return false;
                }

                if (!this.mSafety.Store.InUndoRedoOrRollback &&
                    !this.mSafety.Store.InSerializationTransaction)
                {
                    using (Transaction transaction = this.mSafety.Store.TransactionManager.BeginTransaction("Update UserFunctionBlock"))
                    {
                        // The shared list is replaced by all blocks of every network of mSafety.
                        mFunctionBlockBases = mSafety.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

                        // mSafety is passed both as the target application and as the source
                        // definition, together with the handler's block and no library.
                        UserFunctionBlockUpdater ufbOpr = new UserFunctionBlockUpdater(
                                            mSafetyProjectNode, mSafety, mSafety.Networks[0],
                                            mFunctionBlockBases, mSafety, mUserFunctionBlock, null);
                        ufbOpr.Execute();

                        transaction.Commit();
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        #region Helper-Methods
        /// <summary>
        /// Validiert das übergebene Anwendungsmodel Did. Verifikation
        /// </summary>
        /// <param name="sapp"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool ValidateApplModel(SafetyApplication sapp, ref string errorMessage)
        {
            // errorMessage is set to the validation text before the check, whatever the result, so
            // callers that succeed must ignore it. Only a stored configuration of type
            // TargetSystemConfigHSafetyPLC can verify. Any other or missing configuration gives
            // false. mSafetyProjectNode must not be null.
            bool result = false;
            errorMessage = ErrorLists.UserFunctionBlockHandler_ValidateApplModel;
            var targetSystemConfigHSafetyPlc = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;

            if (targetSystemConfigHSafetyPlc != null)
            {
                result = targetSystemConfigHSafetyPlc.VerifyModel(sapp);
            }

            return result;
        }

        /// <summary>
        /// Überprüft ob mindestens ein <see cref="FunctionBlockBase"/> der übergebenen
        /// Eigenschaft Funktionsbausteine aktiviert ist.
        /// </summary>
        /// <param name="fbbs">Funktionsbaustein</param>
        /// <returns><c>true</c> - Dieser FunctionBlocks ist aktiviert.</returns>
        private bool AnyFbInfoDataAcitve(List<FunctionBlockBase> fbbs)
        {
            // A plain function block counts as active when MapDiag or MapState is set. A user
            // function block is resolved to its definition model, and the check recurses into that
            // model's Functionblocks. Definitions that can't be loaded are skipped. The first hit
            // stops the search. CreateUserFunctionBlock and ExtractUserFunctionBlock both run a
            // self-containment check before they reach this recursion.
            bool result = false;

            foreach (FunctionBlockBase fbb in fbbs)
            {
                if (fbb.FunctionBlock != null)
                {
                    if (!fbb.FunctionBlock.MapDiag && !fbb.FunctionBlock.MapState)
                    {
                        continue;
                    }

                    result = true;
                    break;
                }
                else if (fbb.UserFunctionBlock != null)
                {
                    SafetyApplication sapp;
                    var modelRoot = mSafetyProjectNode.UserFbHandler.GetModel(fbb.UserFunctionBlock.SchematicGuid) as SafetyApplication;
                    if (modelRoot == null)
                    {
                        continue;
                    }
                    // The as-cast and the null check above guarantee sapp is non-null here.
                    sapp = modelRoot;

                    if (sapp != null)
                    {
                        result = AnyFbInfoDataAcitve(sapp.Functionblocks);
                        if (result)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Überprüft, ob einer der übergebenen Funktionsbausteine bzw. UserFunktionsbausteine
        /// aktivierte Informationsoptionen besitzen und zeigt den Warndialog, daß diese
        /// Informationsoptionen deaktiviert werden.
        /// </summary>
        /// <param name="fbbs">Die Funktionsbausteine.</param>
        /// <param name="title">Der Titel.</param>
        /// <param name="message">Die Warnmeldung.</param>
        /// <returns><c>true</c> - Wenn es nicht weiter behandelt werden kann.</returns>
        private bool ShowWarningForActivatedFbInfoData(List<FunctionBlockBase> fbbs, string title, string message)
        {
            // Returns true, meaning stop, only when active options exist and the user answers No
            // (or the box returns Cancel). Yes continues with false.
            bool result = false;
            if (AnyFbInfoDataAcitve(fbbs))
            {
                DialogResult resultWarningBox = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (resultWarningBox == DialogResult.No || resultWarningBox == DialogResult.Cancel)
                {
                    result = true;
                }
            }

            return result;
        }


        /// <summary>
        /// Prüfung ob die übergebenen ParameterPorts an einem SafetyFileNode tranferiert wurden.
        /// </summary>
        /// <param name="paramPorts"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool ShowWarningForOverridenParameterPortsInUserFbDef(IEnumerable<ParameterPort> paramPorts, string title, string message)
        {
            // Checked only when IsFileExtensionSalCallback returns false, and otherwise false is
            // returned. For each port marked UseInUserFb, it looks through all user function block
            // instances registered for the port's application UserFbId for a MetaParameterPort
            // whose SchematicPortId equals the port's Id. The first match raises a Yes/No warning,
            // where No or Cancel returns true.
            bool result = false;

            if (!this.mSafety.IsFileExtensionSalCallback())
            {
                bool anyParameterPortsBound = false;
                foreach (ParameterPort paramPort in paramPorts)
                {
                    if (!paramPort.UseInUserFb)
                    {
                        continue;
                    }

                    // break only leaves the innermost loop, so each nesting level checks the flag
                    // again to stop the whole search after the first match.
                    if (anyParameterPortsBound)
                    {
                        break;
                    }

                    // A fresh list is fetched for each port. Each entry pairs a file node with the
                    // instances found in it.
                    var bindingList = this.mSafetyProjectNode.UserFbHandler.GetFreshListOfUserFbs(paramPort.SafetyApplication.UserFbId);
                    foreach (var fileNodeUserFbPair in bindingList)
                    {
                        if (anyParameterPortsBound)
                        {
                            break;
                        }

                        foreach (var usrfb in fileNodeUserFbPair.Value)
                        {
                            if (anyParameterPortsBound)
                            {
                                break;
                            }

                            foreach (var prm in usrfb.ParameterPorts)
                            {
                                var metaParamPort = prm as MetaParameterPort;

                                if (metaParamPort != null)
                                {
                                    if (metaParamPort.SchematicPortId == paramPort.Id)
                                    {
                                        if (metaParamPort.SchematicFunctionblockId == metaParamPort.SchematicFunctionblockId)
                                        {
                                            anyParameterPortsBound = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (anyParameterPortsBound)
                {
                    DialogResult resultWarningBox = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (resultWarningBox == DialogResult.No || resultWarningBox == DialogResult.Cancel)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// ueberprueft ob einer der angeordneten <see cref="UserFunctionBlock"/> sich selbst beinhaltet und zeigt
        /// dies das enthaltene <see cref="SafetyFileNode"/> im <seealso cref="ErrorMessage"/>.
        /// </summary>
        /// <param name="fbbList"></param>
        /// <returns></returns>
        internal bool AnyUserFbContainsItself(List<FunctionBlockBase> fbbList, ref string errorMessage)
        {
            // Only UserFunctionBlock entries are checked. Each is resolved by SchematicGuid to its
            // file node and model, and entries that don't resolve fully are skipped. Every looping
            // instance adds one line with its InstanceName. Two looping instances give two lines,
            // and the method returns true.
            bool isOwnReference = false;
            string errorMessages = string.Empty;

            var ufbs = fbbList.Where(i => i is UserFunctionBlock).Cast<UserFunctionBlock>();
            foreach (var ufb in ufbs)
            {
                var keyValuePair = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeAndModelByUserFbId(ufb.SchematicGuid);
                if (keyValuePair.Key != null && keyValuePair.Value != null)
                {
                    string tmpErrorMessage = string.Empty;

                    // The per-file message of the inner check is discarded, and the instance name
                    // is used instead.
                    if (IsUserFbContainItself(keyValuePair.Key, keyValuePair.Value, ref tmpErrorMessage))
                    {
                        errorMessages += string.Format(ErrorLists.GeneralString_UserFunctionBlockContainItself, ufb.InstanceName) + Environment.NewLine;
                        isOwnReference = true;
                    }
                }
            }

            // errorMessage is overwritten only when at least one loop was found, so the caller's
            // previous text survives otherwise.
            if (!string.IsNullOrEmpty(errorMessages))
            {
                errorMessage = errorMessages;
            }

            return isOwnReference;
        }

        /// <summary>
        /// ueberprueft ob die aktuelle <see cref="UserFunctionBlock"/> sich selbst beinhaltet und zeigt
        /// dies das enthaltene <see cref="SafetyFileNode"/> im <seealso cref="ErrorMessage"/>.
        /// </summary>
        /// <param name="sfn"></param>
        /// <param name="sapp"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool IsUserFbContainItself(SafetyFileNode sfn, SafetyApplication sapp, ref string errorMessage)
        {
            // A null file node counts as no loop. Otherwise IsCreatedUserFbLoop decides, and the
            // message names the file node by its relational name.
            bool isOwnReference = false;

            if (sfn != null)
            {
                if (mSafetyProjectNode.UserFbHandler.IsCreatedUserFbLoop(sfn, sapp))
                {
                    errorMessage = string.Format(ErrorLists.GeneralString_UserFunctionBlockContainItself, sfn.GetRelationalName());
                    isOwnReference = true;
                }
            }

            return isOwnReference;
        }

        /// <summary>
        /// ueberprueft ob die aktuelle <see cref="UserFunctionBlock"/> sich selbst beinhaltet und zeigt
        /// dies das enthaltene <see cref="SafetyFileNode"/> im <seealso cref="ErrorMessage"/>.
        /// </summary>
        /// <param name="sapp"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool IsUserFbContainItself(SafetyApplication sapp, ref string errorMessage)
        {
            bool isOwnReference = false;

            // Looks up the file node by the model's UserFbId. The model returned with it is
            // ignored, and the given sapp is checked instead.
            var keyValuePair = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeAndModelByUserFbId(sapp.UserFbId);
            var sfn = keyValuePair.Key;

            if (sfn != null)
            {
                isOwnReference = IsUserFbContainItself(sfn, sapp, ref errorMessage);
            }

            return isOwnReference;
        }
        #endregion
        #endregion
    }
}
