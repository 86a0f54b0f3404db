/*
 * Builds the "Used by" submenu for a library reference node in the project tree and jumps to the
 * chosen user. Each instance of the command owns one slot, identified by its command ID offset
 * from 3850. QueryStatus rebuilds the full list of using function blocks and libraries and shows
 * only the entry whose index matches that slot. Invoke reads back the caption it was given and
 * splits it on dots. Depending on the part count, it either opens the referencing model and moves
 * the diagram to the function block, or expands the using library in Solution Explorer.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class SafetyReferenceNodeUsedByCommand : TcSelectionDependingOleMenuCommand
    {
        public SafetyReferenceNodeUsedByCommand(SafetyApplicationLanguagePackage package, int cmdIdOffset) : base(package, Constants.CommandSetId, 3850 + cmdIdOffset)
        {
        }

        #region QueryStatus

        /// <summary>
        /// Every slot starts hidden, so slots without a matching entry stay out of the menu. The
        /// list is rebuilt on each query instead of being cached.
        /// </summary>
        protected override void QueryStatus()
        {
            Visible = false;
            Enabled = false;
            Supported = false;

            // Slots with an ID above 3978, that is an offset above 128, are never shown.
            if (CommandID.ID > 3978)
            {
                return;
            }

            if (GetSelection() is SafetyReferenceNode referenceNode)
            {
                if (!(referenceNode.ProjectMgr is SafetyProjectNode safetyProject)) return;

                var userFbLibrary = safetyProject.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(referenceNode);
                if (userFbLibrary == null) return;

                var usedByUserFbs = safetyProject.UserFbHandler.GetFreshListOfUserFbsByLibId(userFbLibrary.Id);

                // Function block entries come first, then one "User FB Library." entry per library
                // using this one, and slot order follows this list.
                var commandNames = GetCommandNames(usedByUserFbs);
                var usings = safetyProject.UserFbLibraryHandler.Usings(userFbLibrary);
                foreach (var u in usings)
                {
                    commandNames.Add("User FB Library." + u.Caption);
                }

                // Only lists of 1 to 128 entries are shown; with more, every slot stays hidden.
                if (commandNames.Any() && commandNames.Count > 0 &&
                    commandNames.Count < 129)
                {
                    // For example, ID 3852 gives index 2 and shows the third entry; slots past the
                    // end of the list stay hidden.
                    var cmdIdIndex = CommandID.ID - 3850;

                    if (cmdIdIndex > commandNames.Count - 1)
                    {
                        return;
                    }

                    Text = commandNames[cmdIdIndex];
                    Enabled = true;
                    Visible = true;
                    Supported = true;
                }
            }
        }

        #endregion

        #region Invoke

        protected override void Invoke(EventArgs e)
        {
            if (!(GetSelection() is SafetyReferenceNode referenceNode)) return;
            if (!(referenceNode.ProjectMgr is SafetyProjectNode safetyProject)) return;

            if (safetyProject.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(referenceNode) == null) return;

            // The caption is the key back to the target. Three parts mean
            // "Group.Network.Instance", four mean "User FBs.File.Network.Instance", and other
            // counts fall to the library branch.
            string[] splittedDisplayName = Text.Split('.');

            KeyValuePair<SafetyFileNode, SafetyApplication> safetyFileNodeAndModel;
            FunctionBlockBase userFb = null;
            var userFbName = "";

            Guid persistenceId;

            if (splittedDisplayName.Length == 3)
            {
                string groupName = splittedDisplayName[0];
                userFbName = splittedDisplayName[2];

                // Three parts come from a file that is not a user FB file, so the group is looked
                // up among the safety application models by relational name.
                safetyFileNodeAndModel = ((SafetyDsl)safetyProject.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary().FirstOrDefault(i =>
                    i.Key.GetRelationalName() == groupName);
                if (safetyFileNodeAndModel.Key == null || safetyFileNodeAndModel.Value == null) return;
            }

            else if (splittedDisplayName.Length == 4)
            {
                string ufbFileName = splittedDisplayName[1];
                userFbName = splittedDisplayName[3];

                // With four parts, the second part is the user FB file's relational name and the
                // fourth is the instance name.
                safetyFileNodeAndModel = safetyProject.UserFbHandler.GetFreshestModelsDictionary().FirstOrDefault(i =>
                    i.Key.GetRelationalName() == ufbFileName);
            }
            else
            {
                // A library matches when its caption with the same prefix equals the whole
                // caption. Its node is only expanded and no diagram navigation follows.
                var usingsFileNodeEntry = safetyProject.UserFbLibraryHandler.AllUserFbLibrariesInProject.FirstOrDefault(i => "User FB Library." + i.Value.Caption == Text);
                if (usingsFileNodeEntry.Key != null && usingsFileNodeEntry.Value != null)
                {
                    var solutionExplorer = UIHierarchyUtilities.GetUIHierarchyWindow(safetyProject.Site, HierarchyNode.SolutionExplorer);

                    solutionExplorer?.ExpandItem(safetyProject, usingsFileNodeEntry.Key.ID, EXPANDFLAGS.EXPF_ExpandFolder);
                }
                return;
            }

            if (safetyFileNodeAndModel.Key == null || safetyFileNodeAndModel.Value == null) return;
            // The target is the first function block whose instance name equals the last caption
            // part.
            userFb = safetyFileNodeAndModel.Value.Functionblocks.FirstOrDefault(i => i.InstanceName == userFbName);
            if (userFb == null) return;

            var elements = new List<Guid>();
            elements.Add(userFb.Id);

            // Open takes the primary logical view by reference, and the same ID is later passed to
            // navigation.
            persistenceId = VSConstants.LOGVIEWID_Primary;
            if (safetyFileNodeAndModel.Key.GetDocumentManager().Open(ref persistenceId, IntPtr.Zero, out _, WindowFrameShowAction.Show) !=
                VSConstants.S_OK) return;

            safetyFileNodeAndModel.Key.GetDocumentManager().GetDocInfo(out _, out _, out _, out _, out var doc);
            if (!(doc is SafetyApplicationLanguageDocData docData) ||
                safetyProject.Package == null || ((SafetyApplicationLanguagePackage)safetyProject.Package).Locator == null) return;

            Diagram diagram = null;
            if (docData.DocViews != null)
            {
                // The first view that already holds a diagram is used.
                var views = docData.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => v.Diagram != null);
                if (views.Any())
                {
                    diagram = views.First().Diagram;
                }
            }

            if (diagram != null)
            {
                ((SafetyApplicationLanguagePackage)safetyProject.Package).Locator.NavigateTo(persistenceId, diagram);
            }

            // The function block ID is resolved through the document's store to model elements,
            // then to diagram items, then to shapes on the diagram. Navigation to shapes runs only
            // if at least one shape is found.
            var navigateToElements = SALErrorListTask.GetNavigationModelElements(docData.Store, elements);
            if (!navigateToElements.Any()) return;

            var navigateToDiagramItems = SALErrorListTask.GetNavigationDiagramItems(navigateToElements);
            if (!SALErrorListTask.GetNavigationDiagramItems(diagram, navigateToDiagramItems,
                    out _, out var transferedDiagramItemShapes) || transferedDiagramItemShapes.Count <= 0) return;

            ((SafetyApplicationLanguagePackage)safetyProject.Package).Locator.NavigateTo(persistenceId, diagram, transferedDiagramItemShapes);
        }

        #endregion

        #region GetCommandName

        /// <summary>
        /// Turns pairs of a parent node and its using function blocks into dotted captions, one per
        /// function block, in input order. Keys that are not a SafetyFileNode add nothing. A user
        /// FB file with relational name "Lib1", network "N1" and instance "FB3" yields "User
        /// FBs.Lib1.N1.FB3"; other file types yield "Lib1.N1.FB3".
        /// </summary>
        internal List<string> GetCommandNames(List<KeyValuePair<object, List<UserFunctionBlock>>> nameFormat)
        {
            var commandNames = new List<string>();

            foreach (var nf in nameFormat)
            {
                foreach (var elem in nf.Value)
                {
                    string displayName = string.Empty;
                    var parentNode = nf.Key as HierarchyNode;

                    if (parentNode is SafetyFileNode)
                    {
                        if ((parentNode as SafetyFileNode).Type == SafetyFileType.UserFB)
                        {
                            displayName = "User FBs." + parentNode.GetRelationalName() + "." + elem.Network.NetworkName + "." + elem.InstanceName;
                        }
                        else
                        {
                            displayName = parentNode.GetRelationalName() + "." + elem.Network.NetworkName + "." + elem.InstanceName;
                        }

                        commandNames.Add(displayName);
                    }
                }
            }

            return commandNames;
        }
        #endregion
    }
}
