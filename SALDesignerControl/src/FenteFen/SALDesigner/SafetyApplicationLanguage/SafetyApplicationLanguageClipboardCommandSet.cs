/*
 * Handles copy, cut and paste for the safety application language diagram, on top of the base
 * clipboard command set. The status handlers turn the commands off while the project's target
 * system shows its online view. They also limit copy and cut to comment, function block, link and
 * network shapes, and limit paste to a single network lane or diagram selection. Copy and cut
 * record the selected model elements and the source folder and project in fields. Paste then uses
 * that record to choose where the content lands: it either reselects a target before the default
 * paste, or merges at the context menu mouse position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.IO;

using Microsoft.Win32;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

using EnvDTE;
using EnvDTE80;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Clipboard commands for the safety application language diagram.
    /// </summary>
    internal class SafetyApplicationLanguageClipboardCommandSet : SafetyApplicationLanguageClipboardCommandSetBase
    {
        /// <summary>
        /// Elements that were selected at the last copy or cut; paste reads this list to choose
        /// between pasting into a network lane or into the diagram. It is not cleared by paste, so
        /// repeated pastes reuse the same record.
        /// </summary>
        private List<ModelElement> mCopiedElements = new List<ModelElement>();

        private List<ModelElement> mCutElemtns = new List<ModelElement>();

        /// <summary>
        /// Source application and project of clip
        /// </summary>
        private Tuple<SafetyFolderNode, SafetyProjectNode> mSourceInfo;

        /// <summary>
        /// Determines the parent and project of the current SafetyApplicationLanguageDocData.
        /// </summary>
        /// <returns>The parent and project of the current SafetyApplicationLanguageDocData.</returns>
        private Tuple<SafetyFolderNode, SafetyProjectNode> CurrentApplicationAndProjectInfo
        {
            get
            {
                // Computed again on every access; both items stay null when the current doc data
                // is not a SafetyApplicationLanguageDocData or its hierarchy node is not a
                // SafetyFileNode, so callers must allow for nulls.
                SafetyFolderNode parent = null;
                SafetyProjectNode proj = null;

                SafetyApplicationLanguageDocData doc = CurrentDocData as SafetyApplicationLanguageDocData;
                if (doc != null)
                {
                    SafetyFileNode fileNode = doc.GetHierarchyNode() as SafetyFileNode;
                    if (fileNode != null)
                    {
                        parent = fileNode.GroupNode;
                        proj = fileNode.ProjectMgr as SafetyProjectNode;
                    }
                }
                return Tuple.Create(parent, proj);
            }
        }

        /// <summary>
        /// Accessor for the current safety project node.
        /// </summary>
        private SafetyProjectNode CurrentSafetyProjectNode
        {
            // May be null for the reasons given on CurrentApplicationAndProjectInfo, which is why
            // callers use the null-conditional check.
            get { return CurrentApplicationAndProjectInfo.Item2; }
        }

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyApplicationLanguageClipboardCommandSet"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider object.</param>
        public SafetyApplicationLanguageClipboardCommandSet(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
        #endregion

        #region Copy
        /// <summary>
        /// Handles the copy command query to check for applicability.
        /// </summary>
        /// <param name="cmd">The menu command.</param>
        protected override void ProcessOnStatusCopyCommand(MenuCommand cmd)
        {
            // With no project or no target system handler this check falls through, so the
            // online-view block only applies when a handler exists and reports the online view.
            if (CurrentSafetyProjectNode?.TargetSystemHandler != null && CurrentSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                cmd.Enabled = false;
                return;
            }

            // A single selected item outside the listed shape types disables the whole command; an
            // empty selection passes straight to the base status check.
            foreach (var selectedElement in CurrentSelection)
            {
                if (!(selectedElement is CommentBoxShape || selectedElement is CommentLink ||
                        selectedElement is FunctionBlockShape || selectedElement is UserFunctionBlockShape ||
                        selectedElement is WiredLinkConnector || selectedElement is NetworkSwimLane))
                {
                    cmd.Enabled = false;
                    return;
                }
            }

            base.ProcessOnStatusCopyCommand(cmd);
        }

        /// <summary>
        /// Handles the menu copy command.
        /// </summary>
        protected override void ProcessOnMenuCopyCommand()
        {
            // The base copy runs first; the element list and source info are recorded only
            // afterwards.
            base.ProcessOnMenuCopyCommand();

            mSourceInfo = CurrentApplicationAndProjectInfo;
            mCopiedElements.Clear();
            // Copying into an array takes a snapshot of the selection, so later selection changes
            // do not alter mCopiedElements.
            ModelElement[] toCopy = new ModelElement[SelectedElements.Count];
            SelectedElements.CopyTo(toCopy, 0);
            mCopiedElements.AddRange((ModelElement[])toCopy.Clone());
        }
        #endregion

        #region Cut
        /// <summary>
        /// Handles the cut command query to check for applicability (called every time the context menu is opened).
        /// </summary>
        /// <param name="cmd">The menu command.</param>
        protected override void ProcessOnStatusCutCommand(MenuCommand cmd)
        {
            // Same rules as the copy status check: no cut in online view, and only the listed
            // shape types.
            if (CurrentSafetyProjectNode?.TargetSystemHandler != null && CurrentSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                cmd.Enabled = false;
                return;
            }

            foreach (var selectedElement in CurrentSelection)
            {
                if (!(selectedElement is CommentBoxShape || selectedElement is CommentLink ||
                        selectedElement is FunctionBlockShape || selectedElement is UserFunctionBlockShape ||
                        selectedElement is WiredLinkConnector || selectedElement is NetworkSwimLane))
                {
                    cmd.Enabled = false;
                    return;
                }
            }

            base.ProcessOnStatusCutCommand(cmd);
        }

        /// <summary>
        /// Handles the cut command.
        /// </summary>
        protected override void ProcessOnMenuCutCommand()
        {
            // The selection is recorded before the base cut runs, while SelectedElements still
            // holds the elements being cut.
            mCopiedElements.Clear();
            ModelElement[] toCopy = new ModelElement[SelectedElements.Count];
            SelectedElements.CopyTo(toCopy, 0);

            mCopiedElements.AddRange((ModelElement[])toCopy.Clone());
            mSourceInfo = CurrentApplicationAndProjectInfo;
            base.ProcessOnMenuCutCommand();
        }
        #endregion

        #region Paste
        /// <summary>
        /// Handles the capability to use the paste command.
        /// </summary>
        /// <param name="cmd">The menu command.</param>
        protected override void ProcessOnStatusPasteCommand(MenuCommand cmd)
        {
            // no paste to online devices
            if (CurrentSafetyProjectNode?.TargetSystemHandler != null && CurrentSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                cmd.Enabled = false;
                return;
            }

            // Paste needs exactly one selected object as its target; zero or several selected
            // objects disable it.
            if (CurrentSelection.Count != 1)
            {
                cmd.Enabled = false;
                return;
            }

            // The clipboard's string form carries marker text; it is null when the clipboard holds
            // no string.
            string clippedText = Clipboard.GetDataObject().GetData(typeof(string)) as string;

            // Only a network can paste to a network.
            // Only the menu paste shall allow it.
            foreach (object currentSelected in CurrentSelection)
            {
                // Clipboard text containing "CopiedNetwork" is refused when the target is a
                // network lane. Per the comment above, only the menu paste may allow this case.
                if (clippedText != null && clippedText.Contains("CopiedNetwork") && currentSelected is NetworkSwimLane)
                {
                    cmd.Enabled = false;
                    return;
                }

                // Any target other than a network lane or the diagram itself disables paste.
                if (!(currentSelected is NetworkSwimLane || currentSelected is SafetyApplicationLanguageDiagram))
                {
                    cmd.Enabled = false;
                    return;
                }
            }

            base.ProcessOnStatusPasteCommand(cmd);
        }

        /// <summary>
        /// Handles the paste command.
        /// </summary>
        protected override void ProcessOnMenuPasteCommand()
        {
            SafetyApplicationLanguageDocView docView = CurrentModelingDocView as SafetyApplicationLanguageDocView;
            if (docView == null)
            {
                return;
            }

            Diagram currentDiagram = docView.CurrentDiagram;
            if (currentDiagram == null)
            {
                return;
            }

            // Custom paste means the content goes onto the diagram. For example, a record holding
            // only a comment box keeps this true, while a record holding a Network with two
            // function blocks sets it to false, so the content can go into a network lane.
            bool useCustomPaste = true;

            foreach (object o in mCopiedElements)
            {
                if (o is FunctionBlockBase)
                {
                    useCustomPaste = false;
                    break;
                }
                else if (o is Network && (o as Network).FunctionBlocks.Count > 0)
                {
                    useCustomPaste = false;
                    break;
                }
            }

            // An empty record (nothing copied in this command set) with a Network as the target
            // element also uses the network path.
            if (mCopiedElements.Count == 0 && TargetElement is Network)
            {
                useCustomPaste = false;
            }

            NetworkSwimLane networkUnderCursor = null;
            if (!useCustomPaste)
            {
                // When several lanes are selected, the last NetworkSwimLane found wins. When
                // useCustomPaste stays true, networkUnderCursor remains null and the diagram is
                // the target.
                foreach (object o in CurrentSelection)
                {
                    if (o is NetworkSwimLane)
                    {
                        networkUnderCursor = o as NetworkSwimLane;
                    }
                }
            }

            IDataObject dataObject = Clipboard.GetDataObject();
            string strClipboardContent = dataObject.GetData(typeof(string)) as string;

            // Only an exact match with "CopiedOnlyComments" clears the lane target, so
            // comment-only content is pasted onto the diagram.
            if (strClipboardContent != null && strClipboardContent == "CopiedOnlyComments")
            {
                networkUnderCursor = null;
            }

            // Outside the context menu, the default paste pastes into the current selection, so
            // the target is reselected first to steer where the content lands.
            if (!docView.IsContextMenuShowing)
            {
                // Reselect the target, so copied elements are pasted at the right place
                if (networkUnderCursor == null)
                {
                    docView.SelectObjects(1, new object[] { currentDiagram }, 0);
                }
                else
                {
                    docView.SelectObjects(1, new object[] { networkUnderCursor }, 0);
                }

                // call default paste command
                base.ProcessOnMenuPasteCommand();
            }
            else
            {
                // From the context menu, the content is merged directly at the stored mouse
                // position instead of at the selection. If CanMerge refuses, nothing is pasted.
                SalElementOperations elementOperations = currentDiagram.ElementOperations as SalElementOperations;
                ShapeElement shapeToCheck = networkUnderCursor != null ? (networkUnderCursor as ShapeElement) : currentDiagram;
                if (shapeToCheck != null && elementOperations.CanMerge(shapeToCheck, dataObject))
                {
                    // The merge runs inside a store transaction; disposing it without the Commit
                    // call would roll the changes back.
                    using (Transaction pasteOperationTransaction = currentDiagram.Store.TransactionManager.BeginTransaction(Resources.Dsl_Transaction_Paste))
                    {
                        PointD pasteLocation = docView.ContextMenuMousePosition;

                        elementOperations.Merge(shapeToCheck, dataObject, PointD.ToPointF(pasteLocation));
                        pasteOperationTransaction.Commit();
                    }
                }
            }

            // Shown on every path that gets past the two early returns, including when the merge
            // was refused, asking the user to check the pasted result.
            System.Windows.MessageBox.Show(Resources.Warning_VerifyDslElementCopyResult, Resources.GeneralStrings_SafetyProject, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
        #endregion
    }
}
