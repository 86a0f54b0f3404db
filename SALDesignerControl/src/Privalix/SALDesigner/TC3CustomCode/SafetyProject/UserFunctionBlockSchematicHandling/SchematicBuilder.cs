/*
 * Builds the separate model behind a user function block and keeps the user block's port records
 * pointing into it, along one of two paths. On the create path, a new modeling store receives
 * copies of chosen function blocks and comments from a safety application. The originals are
 * gathered into mOldElementGroup, turned into a prototype, and the resulting mElementGroup is
 * merged; port records are then repointed from original to copied elements, variable usages are
 * attached, a layout runs, and the model is written through a temporary file into the project's
 * user function block folder as a .ufb file with a .diagram companion. On the open path, a stored
 * model is fetched by its schematic guid and copies of its blocks are merged into the user block's
 * network in the host diagram. A clone method must run before any merge or remapping, since those
 * read the two shared element groups, and copies are paired with originals by OrderOfExecution and
 * ports by VarId and PortNum.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFunctionBlockSchematicHandling
{
    /// <summary>
    /// Each constructor drives its whole path, so a finished instance has already written its files
    /// or merged its copies; CreateSchematic and RestoreSchematic are the steps those constructors
    /// call.
    /// </summary>
    public class SchematicBuilder : ISchematicBuilder
    {
        /// <summary>
        /// Original elements gathered by the most recent clone method; SaveSchematicIdIfCreate
        /// reads its root network to reach the source blocks, and its prototype is what
        /// mElementGroup is made from.
        /// </summary>
        private ElementGroup mOldElementGroup;
        /// <summary>
        /// Copies instantiated from the prototype of mOldElementGroup; merged into the schematic
        /// model on create or into mNetwork on open.
        /// </summary>
        private ElementGroup mElementGroup;
        /// <summary>
        /// Set by CreateSchematic from UserFbHandler.GenerateUniqueId and written to the model's
        /// UserFbId as well.
        /// </summary>
        private Guid mSchematicGuid;
        /// <summary>
        /// Filled only by the open constructor, with every block of every network of the loaded
        /// model.
        /// </summary>
        private List<FunctionBlockBase> mFunctionBlockBases;

        /// <summary>
        /// Built in a new store by the create constructor, or fetched from UserFbHandler by
        /// schematic guid in the open constructor.
        /// </summary>
        private SafetyApplication mSchematicSafetyApplication;
        /// <summary>
        /// Host application, set only by the open constructor; RestoreSchematic searches its
        /// presentations for the diagram to merge into.
        /// </summary>
        private SafetyApplication mSafety;
        /// <summary>
        /// Set only on the create path; it lives in its own partition of the new store while the
        /// model sits in the default partition.
        /// </summary>
        private SafetyApplicationLanguageDiagram mSchematicDiagram;
        /// <summary>
        /// Network of the user block instance, set only on the open path; RestoreSchematic merges
        /// copies into it and needs it non-null.
        /// </summary>
        private Network mNetwork;
        private UserFunctionBlock mUserFunctionBlock;
        private SafetyProjectNode mSafetyProjectNode;
        private string mUserFbFilePath;
        /// <summary>
        /// Two flags read by index. Index 1 true selects the whole-application clone and skips the
        /// comment shift; index 0 true makes the network clone also take unattached comments lying
        /// over the source lane. The open constructor allocates two false entries.
        /// </summary>
        private bool[] mSelectedParentShapes;
        /// <summary>
        /// Local variables attached to copied ports by matching FbOrderId, VarId, PortNum and
        /// IsInPort in SetSchematicAssignedVariable.
        /// </summary>
        private List<LocalVariable> mLocalVariableList;
        private UserFunctionBlockBuilderBase mUserFunctionBlockBuilderBase;
        /// <summary>
        /// Its ViewModel picks the layout in CreateSchematic and supplies the PortCheckList used to
        /// map ports through connections.
        /// </summary>
        private ChangePortConfigDialog mChangePortConfigDialog;

        public Guid SchematicGuid
        {
            get
            {
                return mSchematicGuid;
            }
            set
            {
                mSchematicGuid = value;
            }
        }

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

        public SafetyApplication SchematicSafetyApplication
        {
            get
            {
                return mSchematicSafetyApplication;
            }
        }

        internal string UserFbFilePath
        {
            get
            {
                return mUserFbFilePath;
            }
        }
        #region constructor
        /// <summary>
        /// Constructor when you create UserFunctionBlock from fbbs.
        /// </summary>
        /// <param name="userFunctionBlock"></param>
        /// <param name="safetyProjectNode"></param>
        /// <param name="fbbs"></param>
        public SchematicBuilder(UserFunctionBlock userFunctionBlock, SafetyProjectNode safetyProjectNode, List<FunctionBlockBase> fbbs, bool[] selectedParentShapes, List<LocalVariable> localVarList, UserFunctionBlockBuilderBase userFbBuilder, ChangePortConfigDialog changePortConfigDialog)
        {
            mUserFunctionBlock = userFunctionBlock;
            mSafetyProjectNode = safetyProjectNode;
            mSelectedParentShapes = selectedParentShapes;
            mLocalVariableList = localVarList;
            mUserFunctionBlockBuilderBase = userFbBuilder;
            mChangePortConfigDialog = changePortConfigDialog;

            // One result object is handed to both save calls below.
            SerializationResult serializationResult = new SerializationResult();

            // A new Store keeps the schematic's elements apart from the source application's
            // store; only core diagram support and the safety language domain model are loaded
            // into it.
            Store store = new Store();
            store.LoadDomainModels(new Type[]
                                   {
                                       // Generated Domain Models
					                   typeof (global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel),
					                   typeof (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel),
                                   }
            );

            // Diagram rules are enabled so shapes and connectors are created for the elements
            // merged in below.
            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);

            // The in-port activation rule stays off for the creation transaction and is turned
            // back on after commit, so merging and attaching usages does not trigger it; ports
            // created by the dialog are activated explicitly in SetSchematicAssignedVariable
            // instead.
            store.RuleManager.DisableRule(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.InPortActivationRule));

            using (Transaction transaction = store.TransactionManager.BeginTransaction("Create Schematic"))
            {
                // The diagram gets this separate partition, while the model element is created in
                // the store's default partition.
                Partition partition = new Partition(store);
                mSchematicSafetyApplication = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition) as SafetyApplication;
                mSchematicDiagram = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(partition, mSchematicSafetyApplication) as SafetyApplicationLanguageDiagram;

                // CreateSchematic needs both the model and the diagram assigned first, and runs
                // inside this transaction because it creates and changes elements.
                CreateSchematic(fbbs);

                transaction.Commit();
            }

            store.RuleManager.EnableRule(typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.InPortActivationRule));

            // The network of the first selected block is the source lane used for the comment
            // shift below.
            Network selectedNetwork = fbbs.FirstOrDefault().Network;

            // The shift runs only when the source network's order id is above 0 and the
            // whole-application clone was not used.
            if (selectedNetwork.NetworkOrderId > 0 && !mSelectedParentShapes[1])
            {
                // A second transaction on the schematic store, since the creation transaction has
                // already committed.
                using (Transaction transaction = mSchematicSafetyApplication.Store.TransactionManager.BeginTransaction("Layout Schematic"))
                {
                    // Presentation of the source network in the host diagram, whose Y position is
                    // subtracted from the copied comments.
                    NetworkSwimLane networkSwimLane = PresentationViewsSubject.GetPresentation(selectedNetwork).FirstOrDefault() as NetworkSwimLane;
                    // The source lane gives the offset of the copied comments; the connectors
                    // marked below are those of the copy's lane in this store.
                    NetworkSwimLane schematicSwimLane = mSchematicSafetyApplication.Networks.Select(n => PresentationViewsSubject.GetPresentation(n).FirstOrDefault()).FirstOrDefault() as NetworkSwimLane;

                    if (networkSwimLane != null && schematicSwimLane != null)
                    {
                        // With index 1 already false here, one of these two branches always runs,
                        // and both apply the same shift to every comment shape.
                        if (!mSelectedParentShapes[0] && !mSelectedParentShapes[1])
                        {
                            foreach (var comment in mSchematicSafetyApplication.Comments)
                            {
                                CommentBoxShape commentBoxShape = PresentationViewsSubject.GetPresentation(comment).FirstOrDefault() as CommentBoxShape;

                                if (commentBoxShape != null)
                                {
                                    // Each copied comment shape moves up by the source lane's top:
                                    // a comment at Y 12.5 in a lane starting at Y 10 ends at Y
                                    // 2.5, with X kept.
                                    commentBoxShape.Location = new PointD(commentBoxShape.Location.X, commentBoxShape.Location.Y - networkSwimLane.Location.Y);
                                }
                            }
                        }
                        else if (mSelectedParentShapes[0])
                        {
                            foreach (var comment in mSchematicSafetyApplication.Comments)
                            {
                                CommentBoxShape commentBoxShape = PresentationViewsSubject.GetPresentation(comment).FirstOrDefault() as CommentBoxShape;

                                if (commentBoxShape != null)
                                {
                                    commentBoxShape.Location = new PointD(commentBoxShape.Location.X, commentBoxShape.Location.Y - networkSwimLane.Location.Y);
                                }
                            }
                        }

                        // Every wired connector in the copied lane is marked manually routed,
                        // which in the diagram framework keeps its current route from being
                        // recomputed automatically.
                        foreach (var shape in schematicSwimLane.NestedChildShapes)
                        {
                            WiredLinkConnector lc = shape as WiredLinkConnector;

                            if (lc != null)
                            {
                                lc.ManuallyRouted = true;
                            }
                        }
                    }

                    transaction.Commit();
                }
            }

            // InstanceName here already carries the unique name chosen in CreateSchematic, so the
            // model file and its .diagram companion use that name.
            mUserFbFilePath = ((Microsoft.VisualStudio.Project.HierarchyNode)mSafetyProjectNode.UserFbsFolder).Url + mUserFunctionBlock.InstanceName + ".ufb";
            string userFbDiagramFilePath = mUserFbFilePath + ".diagram";
            // The handler supplies a free file name based on temp.ufb in the system temp folder;
            // the model is first written there.
            string tempFilePath = mSafetyProjectNode.UserFbHandler.GetUniqueFileName(Path.GetTempPath() + "\\temp.ufb", 1);

            try
            {

                // temp.ufb に保存する
                FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serializationResult, mSchematicSafetyApplication, tempFilePath);

                // AddItem takes arrays of source files and per-file results, one entry each here.
                string[] files = { tempFilePath };
                // The result starts as failure, so a call that leaves the array unchanged is read
                // as a failed add.
                VSADDRESULT[] result = new VSADDRESULT[1] { VSADDRESULT.ADDRESULT_Failure };

                // The clone-file operation copies the temp file into the user function block
                // folder under the instance name; both the HRESULT and the per-file result must
                // report success.
                if (mSafetyProjectNode.AddItem(((Microsoft.VisualStudio.Project.HierarchyNode)mSafetyProjectNode.UserFbsFolder).ID, VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, mUserFunctionBlock.InstanceName + ".ufb", 0, files, IntPtr.Zero, result) == VSConstants.S_OK && result[0] == VSADDRESULT.ADDRESULT_Success)
                {

                    // After the project item exists, the model and its diagram are written to
                    // their final paths, replacing the copied temp content.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, mSchematicSafetyApplication, mUserFbFilePath, mSchematicDiagram, userFbDiagramFilePath);

                }
                else
                {
                    // When the add fails, any files already at the target paths are removed so no
                    // half-made user block remains.
                    if (File.Exists(mUserFbFilePath) == true)
                    {
                        File.Delete(mUserFbFilePath);
                    }

                    if (File.Exists(userFbDiagramFilePath) == true)
                    {
                        File.Delete(userFbDiagramFilePath);
                    }
                }
            }
            catch
            {
                // On an exception the same two files are removed, and the bare throw passes on the
                // original exception unchanged.
                if (File.Exists(mUserFbFilePath) == true)
                {
                    File.Delete(mUserFbFilePath);
                }

                if (File.Exists(userFbDiagramFilePath) == true)
                {
                    File.Delete(userFbDiagramFilePath);
                }

                throw;
            }
            finally
            {
                // The temp file is deleted on success, failure and exception alike.
                if (File.Exists(tempFilePath) == true)
                {
                    File.Delete(tempFilePath);
                }
            }
        }

        /// <summary>
        /// Constructor when you open UserFunctionBlock.
        /// </summary>
        /// <param name="safety"></param>
        /// <param name="safetyProjectNode"></param>
        /// <param name="userFunctionBlock"></param>
        public SchematicBuilder(SafetyApplication safety, SafetyProjectNode safetyProjectNode, UserFunctionBlock userFunctionBlock)
        {
            // The stored model is found by the schematic guid kept on the user block.
            mSchematicSafetyApplication = safetyProjectNode.UserFbHandler.GetModel(userFunctionBlock.SchematicGuid);
            mSafety = safety;
            mSafetyProjectNode = safetyProjectNode;
            mUserFunctionBlock = userFunctionBlock;
            mNetwork = userFunctionBlock.Network;
            // Two false flags, so the shared clone and layout code sees neither option selected on
            // this path.
            mSelectedParentShapes = new bool[2];

            mFunctionBlockBases = new List<FunctionBlockBase>();
            // Blocks of all networks are flattened into one list, replacing the empty list made on
            // the line above.
            mFunctionBlockBases = mSchematicSafetyApplication.Networks.SelectMany(x => x.FunctionBlockBases).ToList();

            // RestoreSchematic needs mSafety and mNetwork, which are assigned above.
            RestoreSchematic(mFunctionBlockBases);
        }

        /// <summary>
        /// With an empty list nothing is created or named. Otherwise it copies, merges, repoints
        /// port records, attaches variables, assigns the guid and instance name, then lays out;
        /// SaveSchematicIdIfCreate must come before SetSchematicAssignedVariable, which finds meta
        /// ports by the copied blocks' ids.
        /// </summary>
        public void CreateSchematic(List<FunctionBlockBase> functionBlockBases)
        {
            if (functionBlockBases.Count > 0)
            {
                // Index 1 takes every network of the source application; otherwise only the
                // selected blocks' network is copied.
                if (mSelectedParentShapes[1])
                {
                    CloneElementGroup(mSchematicDiagram, functionBlockBases);

                    // Merging places the instantiated copies under the schematic model.
                    mSchematicDiagram.ElementOperations.MergeElementGroup(mSchematicSafetyApplication, mElementGroup);
                }
                else
                {
                    // Sorting by OrderOfExecution makes the blocks enter the group in execution
                    // order.
                    CloneElementGroupNetwork(mSchematicDiagram, functionBlockBases.OrderBy(i => i.OrderOfExecution).ToList());

                    mSchematicDiagram.ElementOperations.MergeElementGroup(mSchematicSafetyApplication, mElementGroup);
                }

                // The diagram is bound to the model only after the copies are merged into it.
                mSchematicDiagram.ModelElement = mSchematicSafetyApplication;
                // Meta port records still hold ids of the original blocks and ports; this step
                // repoints them to the copies.
                SaveSchematicIdIfCreate();
                SetSchematicAssignedVariable(functionBlockBases);

                // The guid is derived by the handler from the model's Id and then stored on the
                // model so the saved file carries it.
                SchematicGuid = mSafetyProjectNode.UserFbHandler.GenerateUniqueId(mSchematicSafetyApplication.Id);

                mSchematicSafetyApplication.UserFbId = this.SchematicGuid;

                // The handler yields a free .ufb path in the user function block folder; the
                // instance name becomes its base name, which the constructor then uses for the
                // files it writes.
                string file = mSafetyProjectNode.UserFbHandler.GetUniqueFileName(((Microsoft.VisualStudio.Project.HierarchyNode)mSafetyProjectNode.UserFbsFolder).Url + "\\" + mUserFunctionBlock.InstanceName + ".ufb", 1);

                mUserFunctionBlock.InstanceName = Path.GetFileNameWithoutExtension(file);

                // Grid layout follows execution order, graph-level layout uses the graph; with
                // neither option the copied positions are kept.
                if (mChangePortConfigDialog.ViewModel.IsOrderOfExecution)
                {
                    var creator = new GridLayoutCreator();
                    creator.Layout(mSchematicSafetyApplication);
                }
                else if (mChangePortConfigDialog.ViewModel.IsGraphLevel)
                {
                    var creator = new GraphLevelLayoutCreator();
                    creator.Layout(mSchematicSafetyApplication);
                }
                else if (mChangePortConfigDialog.ViewModel.IsOriginalPositions)
                {

                }
            }
        }

        /// <summary>
        /// Copies every network of the source application as a root, with only the selected blocks
        /// under each, plus all of the application's comments. The diagram argument is not read;
        /// the group uses the schematic diagram's partition.
        /// </summary>
        private void CloneElementGroup(SafetyApplicationLanguageDiagram diagram, List<FunctionBlockBase> functionBlockBases)
        {
            // Existing networks of the schematic model are removed so only the merged copies
            // remain.
            if (mSchematicSafetyApplication.Networks.Any())
            {
                mSchematicSafetyApplication.Networks.RemoveRange(0, mSchematicSafetyApplication.Networks.Count);
            }

            mOldElementGroup = new ElementGroup(mSchematicDiagram.Partition);

            // first add Networks
            foreach (var network in (functionBlockBases.First().Network.SafetyApplication.Networks).OrderBy(i => i.NetworkOrderId))
            {
                // Networks are taken in NetworkOrderId order and each becomes a root, including
                // networks that hold none of the selected blocks.
                mOldElementGroup.Add(network);
                mOldElementGroup.MarkAsRoot(network);

                // Blocks enter the group in execution order, filtered to the selected list.
                foreach (var fbb in (network.FunctionBlockBases).OrderBy(i => i.OrderOfExecution))
                {
                    if (functionBlockBases.Contains(fbb))
                    {
                        mOldElementGroup.AddGraph(fbb);
                    }
                }
            }

            // Every comment of the source application is copied, whether or not it is attached to
            // a selected block.
            foreach (var comment in functionBlockBases.First().Network.SafetyApplication.Comments)
            {
                mOldElementGroup.AddGraph(comment, true);
            }

            // ToArray snapshots the elements and links first, because AddRange below adds the
            // presentation elements to the same group.
            IEnumerable<PresentationElement> presentationElements = mOldElementGroup.ModelElements.Concat(mOldElementGroup.ElementLinks).ToArray().SelectMany(mel => PresentationViewsSubject.GetPresentation(mel));

            // Shapes and connectors join the group so the copies keep their diagram appearance.
            mOldElementGroup.AddRange(presentationElements);

            // The prototype captures the gathered originals; CreateElementGroup then instantiates
            // new copies in the schematic partition, leaving mOldElementGroup holding the
            // originals.
            ElementGroupPrototype prototype = mOldElementGroup.CreatePrototype();

            mElementGroup = prototype.CreateElementGroup(mSchematicDiagram.Partition);
        }

        /// <summary>
        /// Copies one network, that of the first block in the list, with the given blocks and their
        /// attached comments; with index 0 set it also copies unattached comments whose shapes
        /// overlap the source lane.
        /// </summary>
        private void CloneElementGroupNetwork(SafetyApplicationLanguageDiagram diagram, List<FunctionBlockBase> functionBlockBases)
        {
            if (mSchematicSafetyApplication.Networks.Any())
            {
                mSchematicSafetyApplication.Networks.RemoveRange(0, mSchematicSafetyApplication.Networks.Count);
            }

            mOldElementGroup = new ElementGroup(diagram.Partition);

            // first add Networks
            Network network = functionBlockBases.FirstOrDefault().Network;
            // Only this network becomes a root, so every listed block is placed under it in the
            // copy.
            mOldElementGroup.Add(network);
            mOldElementGroup.MarkAsRoot(network);

            // Comments added through blocks are remembered so the lane search below does not add
            // them a second time.
            List<Comment> comments = new List<Comment>();
            // Blocks are added in the order given, which the caller sorts by execution order.
            foreach (var fbb in functionBlockBases)
            {
                mOldElementGroup.AddGraph(fbb);

                if (fbb.Comments != null)
                {
                    foreach (var comment in fbb.Comments)
                    {
                        mOldElementGroup.AddGraph(comment, true);
                        comments.Add(comment);
                    }
                }
            }

            // Index 0 adds free comments that lie visually over the source lane.
            if (mSelectedParentShapes[0])
            {
                // The lane shape of the source network gives the area that comments must overlap.
                NetworkSwimLane swimLane = PresentationViewsSubject.GetPresentation(functionBlockBases.FirstOrDefault().Network).FirstOrDefault() as NetworkSwimLane;
                if (swimLane != null)
                {
                    foreach (var comment in functionBlockBases.FirstOrDefault().Network.SafetyApplication.Comments)
                    {
                        // Comments already added and comments attached to any block are skipped;
                        // attached ones come only with their selected blocks.
                        if (!comments.Contains(comment) && !comment.FunctionBlockBases.Any())
                        {
                            // The last comment box shape among the comment's presentations is the
                            // one tested.
                            CommentBoxShape commentBoxShape = PresentationViewsSubject.GetPresentation(comment).LastOrDefault(i => i is CommentBoxShape) as CommentBoxShape;

                            if (commentBoxShape != null)
                            {
                                // A comment is taken when its bounding box intersects the lane's
                                // bounding box at all, not only when it lies fully inside.
                                if (swimLane.BoundingBox.IntersectsWith(commentBoxShape.BoundingBox))
                                {
                                    mOldElementGroup.AddGraph(comment, true);
                                }
                            }
                        }
                    }
                }
            }

            // ToArray snapshots the elements and links before the presentation elements are added
            // to the same group.
            IEnumerable<PresentationElement> presentationElements = mOldElementGroup.ModelElements.Concat(mOldElementGroup.ElementLinks).ToArray().SelectMany(mel => PresentationViewsSubject.GetPresentation(mel));

            mOldElementGroup.AddRange(presentationElements);

            ElementGroupPrototype prototype = mOldElementGroup.CreatePrototype();

            // Copies are instantiated in the group's own partition, which is the diagram's
            // partition passed in.
            mElementGroup = prototype.CreateElementGroup(mOldElementGroup.Partition);
        }

        // UserFunctionBlockのInPortやOutPortのUseInUserFb設定後、
        // SchematicのVariable.SafetyApplication.Networks.Functionblocks.InPort.IsConnected 設定前に呼ぶ
        private void SaveSchematicIdIfCreate()
        {
            // Both sequences are ordered by OrderOfExecution, which is how SaveSchematicId and the
            // parameter-port loop pair originals with copies.
            IEnumerable<FunctionBlockBase> oldfbbs = null;
            IEnumerable<FunctionBlockBase> newfbbs = null;

            // The root of the original group is the source network; its whole application's blocks
            // are listed, not only the selected ones.
            var network = mOldElementGroup.RootElements.FirstOrDefault() as Network;
            // 新規作成のUserFbDefinition（ダイアグラム）を作成する場合のFBB
            if (network != null)
            {
                oldfbbs = network.SafetyApplication.Functionblocks.OrderBy(x => x.OrderOfExecution);
            }

            // The root of the copied group is the merged network, so this lists the blocks of the
            // schematic model.
            network = mElementGroup.RootElements.FirstOrDefault() as Network;
            // 作成中のUserFbDefinition（ダイアグラム）から、作成に使用するFBB
            if (network != null)
            {
                newfbbs = network.SafetyApplication.Functionblocks.OrderBy(x => x.OrderOfExecution);
            }

            // In and out port records are repointed first, then parameter ports below.
            SaveSchematicId(oldfbbs, newfbbs);

            // Each parameter port record is repointed by finding its original port from the stored
            // ids and then the copy with the same OrderOfExecution and PortNum.
            foreach (MetaParameterPort mpp in mUserFunctionBlock.ParameterPorts)
            {

                ParameterPort oldParamPort = oldfbbs.FirstOrDefault(i => i.Id == mpp.SchematicFunctionblockId).ParameterPorts.FirstOrDefault(j => j.Id == mpp.SchematicPortId);
                if (oldParamPort != null)
                {
                    // Example: an original parameter port with PortNum 2 on a block with
                    // OrderOfExecution 4 maps to the PortNum 2 parameter port of the copied block
                    // with OrderOfExecution 4.
                    ParameterPort newParamPort = newfbbs.FirstOrDefault(i => i.OrderOfExecution == oldParamPort.FbBase.OrderOfExecution).ParameterPorts.FirstOrDefault(j => j.PortNum == oldParamPort.PortNum);
                    if (newParamPort != null)
                    {
                        mpp.SchematicFunctionblockId = newParamPort.FbBase.Id;
                        mpp.SchematicPortId = newParamPort.Id;

                        // Only ports used in the user block get the user port name and flag copied
                        // onto the copy, and the parent's parameter ports are updated from the
                        // original.
                        if (oldParamPort.UseInUserFb)
                        {
                            newParamPort.UserFbPortName = mpp.UserFbPortName;
                            newParamPort.UseInUserFb = true;

                            mUserFunctionBlockBuilderBase.UpdateParentParameterPorts(oldParamPort.SafetyApplication, oldParamPort, mpp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds original-to-copy maps for in and out ports, then rewrites every meta in and out
        /// port record that points at an original so it points at the copy's block id and port id.
        /// </summary>
        private void SaveSchematicId(IEnumerable<FunctionBlockBase> functionBlocks, IEnumerable<FunctionBlockBase> cloneFunctionBlocks)
        {
            // Keys are original ports and values are their copies.
            Dictionary<InPort, InPort> dic = new Dictionary<InPort, InPort>();
            Dictionary<OutPort, OutPort> odc = new Dictionary<OutPort, OutPort>();

            foreach (var fbb in functionBlocks)
            {
                // Copies are paired by OrderOfExecution; if several share one, the first is taken,
                // and an original without a copy adds nothing.
                FunctionBlockBase cfb = cloneFunctionBlocks.FirstOrDefault(x => x.OrderOfExecution == fbb.OrderOfExecution);

                if (cfb != null)
                {
                    foreach (var inp in fbb.InPorts)
                    {
                        // Within a paired block, ports match on both VarId and PortNum: an
                        // original in port with VarId 5 and PortNum 1 maps to the copy's in port
                        // with VarId 5 and PortNum 1.
                        InPort clonedInPort = cfb.InPorts.FirstOrDefault(x => x.VarId == inp.VarId && x.PortNum == inp.PortNum);

                        if (clonedInPort != null)
                        {
                            // An original already mapped keeps its first copy.
                            if (!dic.ContainsKey(inp))
                            {
                                dic.Add(inp, clonedInPort);
                            }
                        }
                    }

                    foreach (var outp in fbb.OutPorts)
                    {
                        OutPort clonedOutPort = cfb.OutPorts.FirstOrDefault(x => x.VarId == outp.VarId && x.PortNum == outp.PortNum);

                        if (clonedOutPort != null)
                        {
                            if (!odc.ContainsKey(outp))
                            {
                                odc.Add(outp, clonedOutPort);
                            }
                        }
                    }
                }
            }

            // A record matches an original only when both its block id and port id equal the
            // original's.
            foreach (MetaInPort inp in mUserFunctionBlock.InPorts)
            {
                foreach (var oinp in dic.Keys)
                {
                    if (inp.SchematicFunctionblockId == oinp.FbBase.Id && inp.SchematicPortId == oinp.Id)
                    {
                        inp.SchematicFunctionblockId = dic[oinp].FbBase.Id;
                        inp.SchematicPortId = dic[oinp].Id;
                    }
                }
            }

            // Out port records are rewritten the same way from the out port map.
            foreach (MetaOutPort outp in mUserFunctionBlock.OutPorts)
            {
                foreach (var ooutp in odc.Keys)
                {
                    if (outp.SchematicFunctionblockId == ooutp.FbBase.Id && outp.SchematicPortId == ooutp.Id)
                    {
                        outp.SchematicFunctionblockId = odc[ooutp].FbBase.Id;
                        outp.SchematicPortId = odc[ooutp].Id;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each copied port its user-facing variable name. Ports with a meta record take the
        /// record's name; unconnected ports recover a name from the original port's connections;
        /// local variables are added by matching fields; finally each meta record stores the id of
        /// the schematic variable with its name.
        /// </summary>
        private void SetSchematicAssignedVariable(List<FunctionBlockBase> functionBlockBases)
        {
            // Resolvers come from the source application, since the original ports' references are
            // resolved there.
            var safetyApplication = functionBlockBases.First().Network.SafetyApplication;
            IGlobalVariableReferenceResolver variableResolver = safetyApplication.GlobalVariableReferenceResolver;
            IGlobalRefLinkResolver fbPortReferenceResolver = safetyApplication.GlobalRefLinkResolver;

            foreach (var fbb in mSchematicSafetyApplication.Functionblocks)
            {
                foreach (InPort ip in fbb.InPorts)
                {
                    // The meta in port whose stored ids point at this copied port, after
                    // SaveSchematicIdIfCreate repointed them.
                    MetaInPort mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(i => i.SchematicFunctionblockId == fbb.Id && i.SchematicPortId == ip.Id);
                    if (mi != null)
                    {
                        ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);

                        // The activation rule is off during creation, so ports created by the
                        // dialog are activated here explicitly.
                        if (mi.IsCreatedByDialog)
                        {
                            ip.ActivatePort();
                        }
                    }
                    else
                    {
                        // Without a meta record, only unconnected copied ports try to recover a
                        // name from the original port.
                        if (!ip.IsConnected)
                        {
                            //「Diagramの結線削除（保存済み）→ダイアログでPortConfig設定→保存」の結線が保持されるようにする
                            var baseFbb = functionBlockBases.FirstOrDefault(x => x.OrderOfExecution == fbb.OrderOfExecution);
                            // The original block is the selected one with the same
                            // OrderOfExecution.
                            if (baseFbb != null)
                            {
                                // The original port is found by VarId alone; when several share
                                // it, the first is used.
                                var orgIp = baseFbb.InPorts.FirstOrDefault(i => i.VarId == ip.VarId);
                                if (orgIp != null)
                                {
                                    // The callback gates the connection-by-connection recovery;
                                    // the counterpart pass after this block runs either way.
                                    if (safetyApplication.MergeInportsIfCreateUserFbCallback())
                                    {
                                        //Fb ⇔ FbPort
                                        if (orgIp.FbPortUsages.Any())
                                        {
                                            foreach (FbPortUsage fbpu in orgIp.FbPortUsages)
                                            {
                                                // Each variable used by the original port may give a
                                                // name when a meta in port already refers to that
                                                // variable's id.
                                                SetAssignedVariable(fbpu.Variable, ip, mi);
                                            }
                                        }
                                        //FbPort ⇔ in/out
                                        if (orgIp.TargetFunctionBlockPorts.Any())
                                        {
                                            // Wired links in both directions are followed to the
                                            // connected out ports, whose own links lead back to
                                            // checked in ports.
                                            var target = orgIp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(orgIp);
                                            SetAssignedVariableWiredLink(target, ip, mi, mSchematicSafetyApplication.Functionblocks);
                                        }
                                        if (orgIp.SourceFunctionBlockPorts.Any())
                                        {
                                            var target = orgIp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(orgIp);
                                            SetAssignedVariableWiredLink(target, ip, mi, mSchematicSafetyApplication.Functionblocks);
                                        }
                                        //FbPort⇔FbPortRef
                                        if (orgIp.LocalRefLinkTargetFBPorts.Any())
                                        {
                                            // Local reference links in both directions are handled
                                            // by SetAssignedVariableRefLink.
                                            SetAssignedVariableRefLink(orgIp.LocalRefLinkTargetFBPorts, ip, mi, mSchematicSafetyApplication.Functionblocks);
                                        }
                                        if (orgIp.LocalRefLinkSourceFBPorts.Any())
                                        {
                                            SetAssignedVariableRefLink(orgIp.LocalRefLinkSourceFBPorts, ip, mi, mSchematicSafetyApplication.Functionblocks);
                                        }
                                        //Mixed Group
                                        if (orgIp.IsConnectedToOtherGroupFbPort(variableResolver))
                                        {
                                            // References to ports of other groups are resolved in
                                            // the source application; unresolved ones are skipped.
                                            foreach (var fbpr in orgIp.FunctionBlockPortReferences)
                                            {
                                                var svftip = fbPortReferenceResolver.Resolve<FunctionBlockPort>(orgIp.SafetyApplication, fbpr.PortId);
                                                {
                                                    if (svftip != null)
                                                    {
                                                        // mapping
                                                        var v = mChangePortConfigDialog.ViewModel.PortCheckList.FirstOrDefault(i => i.Value.FirstOrDefault(j => j.Id == orgIp.Id) != null);
                                                        // Key.Key is the port heading the check-list entry
                                                        // whose list contains orgIp; its block's
                                                        // OrderOfExecution, VarId and PortNum locate the
                                                        // matching copied port.
                                                        if (v.Key.Key != null)
                                                        {
                                                            var baseFbbInp = mSchematicSafetyApplication.Functionblocks.FirstOrDefault(i => i.OrderOfExecution == v.Key.Key.FbBase.OrderOfExecution);
                                                            if (baseFbbInp != null)
                                                            {
                                                                var baseInp = baseFbbInp.InPorts.FirstOrDefault(i =>
                                                                {
                                                                    if (i.VarId == v.Key.Key.VarId)
                                                                    {
                                                                        return i.PortNum == v.Key.Key.PortNum;
                                                                    }
                                                                    return false;
                                                                });
                                                                if (baseInp != null)
                                                                {
                                                                    // The meta in port recorded against that copied port
                                                                    // gives the name to attach.
                                                                    var mp = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(i => baseInp.Id == i.SchematicPortId && baseFbbInp.Id == i.SchematicFunctionblockId);
                                                                    if (mp != null)
                                                                    {
                                                                        ip.SafetyApplication.AddVariableUsage(mp.PortName, ip);
                                                                        // Fbの紐づきも削除する
                                                                        svftip.RemoveRefLink(orgIp);
                                                                        // The first reference that yields a name ends the
                                                                        // search, right after its reference link to orgIp is
                                                                        // removed.
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //グローバル変数⇔FbPort
                                        if (orgIp.FbPortGlobalVariableReferences.Any())
                                        {
                                            // A global variable reference resolved in the source
                                            // application gives a name when SetAssignedVariable
                                            // finds a meta in port for it; the original port's
                                            // usage is then removed.
                                            foreach (var fbpgvr in orgIp.FbPortGlobalVariableReferences)
                                            {
                                                var va = variableResolver.Resolve<IVariable>(fbpgvr);
                                                if (va != null)
                                                {
                                                    if (SetAssignedVariable(va, ip, mi))
                                                    {
                                                        va.RemoveUsage(orgIp);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    // Counterparts of each usage on the original port are examined
                                    // when their block's OrderOfExecution is among the selected
                                    // blocks.
                                    if (orgIp.FbPortUsages.Any())
                                    {
                                        foreach (var fbpu in orgIp.FbPortUsages)
                                        {
                                            if (fbpu.GetCounterParts<FbPortUsage>().Any())
                                            {
                                                foreach (var cpfpu in fbpu.GetCounterParts<FbPortUsage>())
                                                {
                                                    if (functionBlockBases.Any(i => i.OrderOfExecution == cpfpu.FunctionBlockPort.FbBase.OrderOfExecution))
                                                    {
                                                        // Only counterparts that are meta out ports count,
                                                        // and the user block must have an out port with the
                                                        // same Id.
                                                        var op = cpfpu.FunctionBlockPort as MetaOutPort;
                                                        if (op != null)
                                                        {
                                                            MetaOutPort mpp = mUserFunctionBlock.OutPorts.Cast<MetaOutPort>().FirstOrDefault(i => i.Id == op.Id);
                                                            if (mpp != null)
                                                            {
                                                                ip.SafetyApplication.AddVariableUsage(mpp.PortName, ip);
                                                            }
                                                        }
                                                    }

                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Runs for every copied in port, whether or not a name was found above; each
                    // matching local in-port variable adds its name.
                    foreach (var lv in mLocalVariableList.Where(i => i.IsInPort && i.FbOrderId == fbb.OrderOfExecution && i.VarId == ip.VarId && i.PortNum == ip.PortNum))
                    {
                        ip.SafetyApplication.AddVariableUsage(lv.Name, ip);
                    }
                }

                foreach (OutPort op in fbb.OutPorts)
                {
                    // An out port record pointing at this copied out port gives its name.
                    MetaOutPort mpp = mUserFunctionBlock.OutPorts.Cast<MetaOutPort>().FirstOrDefault(i => i.SchematicFunctionblockId == fbb.Id && i.SchematicPortId == op.Id);

                    if (mpp != null)
                    {
                        op.SafetyApplication.AddVariableUsage(mpp.PortName, op);
                    }

                    // Matching local out-port variables add their names; a usage of this port
                    // whose variable has that name gets the variable marked local.
                    foreach (var lv in mLocalVariableList.Where(i => !i.IsInPort && i.FbOrderId == fbb.OrderOfExecution && i.VarId == op.VarId && i.PortNum == op.PortNum))
                    {
                        op.SafetyApplication.AddVariableUsage(lv.Name, op);

                        if (op.FbPortUsages.Any())
                        {
                            FbPortUsage fbpu = op.FbPortUsages.FirstOrDefault(i => i.Variable.Name == lv.Name);
                            if (fbpu != null)
                            {
                                fbpu.Variable.IsLocal = true;
                            }
                        }
                    }
                }
            }

            // After all usages are added, each meta in and out port stores the id of the schematic
            // variable whose name equals its port name; unmatched records keep their previous id.
            foreach (MetaInPort im in mUserFunctionBlock.InPorts)
            {
                Variable v = mSchematicSafetyApplication.Variables.FirstOrDefault(i => i.Name == im.PortName);

                if (v != null)
                {
                    im.SchematicVarId = v.Id;
                }
            }

            foreach (MetaOutPort im in mUserFunctionBlock.OutPorts)
            {
                Variable v = mSchematicSafetyApplication.Variables.FirstOrDefault(i => i.Name == im.PortName);

                if (v != null)
                {
                    im.SchematicVarId = v.Id;
                }
            }
        }

        /// <summary>
        /// Returns true only when the variable is non-null, has at least one target usage, and some
        /// meta in port has SchematicVarId equal to the variable's Id; that port's name is then
        /// attached to ip.
        /// </summary>
        private bool SetAssignedVariable(IVariable variable, InPort ip, MetaInPort mi)
        {
            bool ret = false;

            if (variable != null && variable.TargetUsages != null)
            {
                if (variable.TargetUsages.Usages.Count() > 0)
                {
                    // The incoming mi is replaced by this lookup; the caller's variable is
                    // unchanged, since the argument is passed by value.
                    mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(i => i.SchematicVarId == variable.Id);

                    if (mi != null)
                    {
                        ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// For each linked element that is an out port, follows its wired links in both directions
        /// to in ports, maps each through the port check list to a copied in port, and attaches the
        /// name of the meta in port recorded against it. Returns true if any name was attached.
        /// </summary>
        private bool SetAssignedVariableWiredLink(LinkedElementCollection<ModelElement> source, InPort ip, MetaInPort mi, List<FunctionBlockBase> fbbs)
        {
            bool ret = false;
            for (int i = 0; i < source.Count; i++)
            {
                OutPort op = source[i] as OutPort;
                if (op != null)
                {
                    if (op.TargetFunctionBlockPorts.Any())
                    {
                        var target = op.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(op);
                        foreach (InPort cp_ip in target)
                        {
                            var v = mChangePortConfigDialog.ViewModel.PortCheckList.FirstOrDefault(j => j.Value.FirstOrDefault(k => k.Id == cp_ip.Id) != null);
                            // Key.Key is the port heading the check-list entry that contains
                            // cp_ip; a null there skips this port.
                            if (v.Key.Key != null)
                            {
                                // The copied block is found by the checked port's block
                                // OrderOfExecution, and the port by its VarId and PortNum.
                                var baseFbbInp = mSchematicSafetyApplication.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == v.Key.Key.FbBase.OrderOfExecution);
                                if (baseFbbInp != null)
                                {
                                    var baseInp = baseFbbInp.InPorts.FirstOrDefault(j =>
                                    {
                                        if (j.VarId == v.Key.Key.VarId)
                                        {
                                            return j.PortNum == v.Key.Key.PortNum;
                                        }
                                        return false;
                                    });
                                    if (baseInp != null)
                                    {
                                        mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(j => baseInp.Id == j.SchematicPortId && baseFbbInp.Id == j.SchematicFunctionblockId);

                                        if (mi != null)
                                        {
                                            ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);
                                            ret = true;
                                            // Break leaves only the current inner loop, so the
                                            // source-side links and later out ports can still
                                            // attach further names.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (op.SourceFunctionBlockPorts.Any())
                    {
                        var target = op.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(op);
                        foreach (InPort cp_ip in target)
                        {
                            var v = mChangePortConfigDialog.ViewModel.PortCheckList.FirstOrDefault(j => j.Value.FirstOrDefault(k => k.Id == cp_ip.Id) != null);
                            if (v.Key.Key != null)
                            {
                                var baseFbbInp = mSchematicSafetyApplication.Functionblocks.FirstOrDefault(j => j.OrderOfExecution == v.Key.Key.FbBase.OrderOfExecution);
                                if (baseFbbInp != null)
                                {
                                    var baseInp = baseFbbInp.InPorts.FirstOrDefault(j =>
                                    {
                                        if (j.VarId == v.Key.Key.VarId)
                                        {
                                            return j.PortNum == v.Key.Key.PortNum;
                                        }
                                        return false;
                                    });
                                    if (baseInp != null)
                                    {
                                        mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(j => baseInp.Id == j.SchematicPortId && baseFbbInp.Id == j.SchematicFunctionblockId);

                                        if (mi != null)
                                        {
                                            ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);
                                            ret = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same mapping as SetAssignedVariableWiredLink, but starting from ports joined by local
        /// reference links, and following their reference links in both directions. Returns true if
        /// any name was attached.
        /// </summary>
        private bool SetAssignedVariableRefLink(LinkedElementCollection<FunctionBlockPort> source, InPort ip, MetaInPort mi, List<FunctionBlockBase> fbbs)
        {
            bool ret = false;

            foreach (var op in source)
            {
                if (op.LocalRefLinkTargetFBPorts.Any())
                {
                    foreach (var cp in op.LocalRefLinkTargetFBPorts)
                    {
                        var v = mChangePortConfigDialog.ViewModel.PortCheckList.FirstOrDefault(i => i.Value.FirstOrDefault(j => j.Id == cp.Id) != null);
                        if (v.Key.Key != null)
                        {
                            var baseFbbInp = mSchematicSafetyApplication.Functionblocks.FirstOrDefault(i => i.OrderOfExecution == v.Key.Key.FbBase.OrderOfExecution);
                            if (baseFbbInp != null)
                            {
                                var baseInp = baseFbbInp.InPorts.FirstOrDefault(i =>
                                {
                                    if (i.VarId == v.Key.Key.VarId)
                                    {
                                        return i.PortNum == v.Key.Key.PortNum;
                                    }
                                    return false;
                                });
                                if (baseInp != null)
                                {
                                    mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(i => baseInp.Id == i.SchematicPortId && baseFbbInp.Id == i.SchematicFunctionblockId);

                                    if (mi != null)
                                    {
                                        ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);
                                        ret = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reference links on the source side are checked even after a target-side match,
                // since each break ends only its own loop.
                if (op.LocalRefLinkSourceFBPorts.Any())
                {
                    foreach (var cp in op.LocalRefLinkSourceFBPorts)
                    {
                        var v = mChangePortConfigDialog.ViewModel.PortCheckList.FirstOrDefault(i => i.Value.FirstOrDefault(j => j.Id == cp.Id) != null);
                        if (v.Key.Key != null)
                        {
                            var baseFbbInp = mSchematicSafetyApplication.Functionblocks.FirstOrDefault(i => i.OrderOfExecution == v.Key.Key.FbBase.OrderOfExecution);
                            if (baseFbbInp != null)
                            {
                                var baseInp = baseFbbInp.InPorts.FirstOrDefault(i =>
                                {
                                    if (i.VarId == v.Key.Key.VarId)
                                    {
                                        return i.PortNum == v.Key.Key.PortNum;
                                    }
                                    return false;
                                });
                                if (baseInp != null)
                                {
                                    mi = mUserFunctionBlock.InPorts.Cast<MetaInPort>().FirstOrDefault(i => baseInp.Id == i.SchematicPortId && baseFbbInp.Id == i.SchematicFunctionblockId);

                                    if (mi != null)
                                    {
                                        ip.SafetyApplication.AddVariableUsage(mi.PortName, ip);
                                        ret = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Merges copies of the given blocks into mNetwork through the first language diagram found
        /// among the host application's presentations; nothing happens without a diagram, a list or
        /// a network.
        /// </summary>
        public void RestoreSchematic(List<FunctionBlockBase> functionBlockBases)
        {
            SafetyApplicationLanguageDiagram diagram = null;

            // The first presentation that is a language diagram is used.
            foreach (var element in PresentationViewsSubject.GetPresentation(mSafety))
            {
                diagram = element as SafetyApplicationLanguageDiagram;

                if (diagram != null)
                {
                    break;
                }
            }

            if (diagram != null && functionBlockBases != null && mNetwork != null)
            {
                // Blocks are passed in descending execution order.
                functionBlockBases = functionBlockBases.OrderByDescending(x => x.OrderOfExecution).ToList();

                CloneElementGroup(diagram, functionBlockBases, mNetwork);

                // Merging attaches the copies under the user block's network in the host diagram.
                diagram.ElementOperations.MergeElementGroup(mNetwork, mElementGroup);
            }

        }

        /// <summary>
        /// Gathers the given blocks with their in, out and parameter ports and their presentations,
        /// then instantiates copies from a prototype. The network is not added to the group, since
        /// copies are merged into it.
        /// </summary>
        private void CloneElementGroup(SafetyApplicationLanguageDiagram diagram, List<FunctionBlockBase> functionBlockBases, Network net)
        {
            mOldElementGroup = new ElementGroup(diagram.Partition);

            // An unnamed network is named Network1 before copying.
            if (string.IsNullOrEmpty(net.NetworkName))
            {
                net.NetworkName = "Network1";
            }

            foreach (var fbb in functionBlockBases)
            {
                mOldElementGroup.AddGraph(fbb, true);
                // Port collections are added explicitly as well as through the block's graph; null
                // or empty collections are skipped.
                if (fbb.InPorts?.Count > 0)
                {
                    mOldElementGroup.AddRange(fbb.InPorts);
                }
                if (fbb.OutPorts?.Count > 0)
                {
                    mOldElementGroup.AddRange(fbb.OutPorts);
                }
                if (fbb.ParameterPorts?.Count > 0)
                {
                    mOldElementGroup.AddRange(fbb.ParameterPorts);
                }
            }

            // ToArray snapshots the elements and links before their presentations are added to the
            // same group.
            IEnumerable<PresentationElement> presentationElements = mOldElementGroup.ModelElements.Concat(mOldElementGroup.ElementLinks).ToArray().SelectMany(mel => PresentationViewsSubject.GetPresentation(mel));

            mOldElementGroup.AddRange(presentationElements);

            ElementGroupPrototype prototype = mOldElementGroup.CreatePrototype();

            // Copies are instantiated in the host diagram's partition, the same one the group was
            // made in.
            mElementGroup = prototype.CreateElementGroup(mOldElementGroup.Partition);
        }
        #endregion
    }
}
