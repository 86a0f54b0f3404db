/*
 * Adds a block of numbered context-menu entries to a user FB file node. Each entry names one place
 * where that user FB is instantiated, and choosing it opens the diagram at that instance.
 * QueryStatus asks the project's UserFbHandler for the current usages and turns them into dotted
 * names with GetCommandNames. It shows only the entry whose command ID, minus 3338, indexes an
 * existing name, and uses that name as its Text. Invoke parses this Text back into its parts,
 * looks up the owning application and function block, opens the document and navigates its diagram
 * to the block's shape.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    using System.Collections.Generic;
    using System.Linq;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell.Interop;
    using Constants = FenteFen.SALDesigner.SafetyApplicationLanguage.Constants;

    internal class UserFbFileNodeUsedByCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Each instance takes one ID, 3338 plus cmdIdOffset; the offset is the index into the name
        /// list built in QueryStatus.
        /// </summary>
        public UserFbFileNodeUsedByCommand(SafetyApplicationLanguagePackage package, int cmdIdOffset)
            : base(package, Constants.CommandSetId, 3338 + cmdIdOffset)
        {
        }

        protected override void QueryStatus()
        {
            // The entry starts hidden, disabled and unsupported, so every early return below
            // leaves it out of the menu.
            this.Visible = false;
            this.Enabled = false;
            this.Supported = false;

            // Only between 3338 and 3466
            if (this.CommandID.ID > 3466)
            {
                return;
            }

            var node = this.GetSelection() as SafetyFileNode;
            if (node == null || node.Type != SafetyFileType.UserFB)
            {
                return;
            }

            var projNode = node.ProjectMgr as SafetyProjectNode;
            if (projNode == null)
            {
                return;
            }

            var userFbList = projNode.UserFbHandler.GetFreshListOfUserFbs(node);
            if (userFbList.Any())
            {
                var commands = this.GetCommandNames(userFbList);
                // Lists of 1 to 128 names are used; an empty or larger list leaves every entry
                // hidden.
                if (commands.Count > 0 && commands.Count < 129)
                {
                    // Slot index example: ID 3340 gives index 2, the third name. With only two
                    // names, 2 > 1 and that entry stays hidden.
                    int id = this.CommandID.ID - 3338;
                    if (id > commands.Count - 1)
                    {
                        return;
                    }

                    // Text carries the full dotted name, which Invoke splits again, so the format
                    // produced by GetCommandNames must stay in step with the parsing there.
                    this.Text = commands[id];
                    this.Enabled = true;
                    this.Visible = true;
                    this.Supported = true;
                }
            }
        }

        protected override void Invoke(System.EventArgs e)
        {
            var fileNode = this.GetSelection() as SafetyFileNode;
            if (fileNode == null)
            {
                return;
            }

            var projNode = fileNode.ProjectMgr as SafetyProjectNode;
            if (projNode == null)
            {
                return;
            }

            // A non-UserFB file yields three parts (relational name, network, instance); a UserFB
            // file yields four, with the "User FBs" prefix. Any other count, such as when one of
            // the names itself holds a '.', makes the command do nothing.
            string[] commands = this.Text.Split(new[] { '.' });

            KeyValuePair<SafetyFileNode, SafetyApplication> foundSafetyApp;
            FunctionBlockBase targetUserFb = null;
            string userFbName = string.Empty;
            if (commands.Length == 3)
            {
                // GroupName.NetworkName.UserFbName
                string groupName = commands[0];
                userFbName = commands[2];
                // Three-part names are looked up among the application models of the language's
                // SafetyDsl, matched on the file's relational name; the network part is not used.
                var dslUserFbBlocks = ((SafetyDsl)projNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModelsDictionary();
                foundSafetyApp = System.Linq.Enumerable.FirstOrDefault(dslUserFbBlocks, i => i.Key.GetRelationalName() == groupName);

                if (foundSafetyApp.Key == null ||
                    foundSafetyApp.Value == null)
                {
                    return;
                }
            }
            else if (commands.Length == 4)
            {
                // User FBs.UserFbFileName.NetworkName.UserFbName
                string applicationName = commands[1];
                userFbName = commands[3];
                // Four-part names are looked up among the user FB models, matched on the second
                // part, the user FB file's relational name.
                var userFbBlocks = projNode.UserFbHandler.GetFreshestModelsDictionary();
                foundSafetyApp = System.Linq.Enumerable.FirstOrDefault(userFbBlocks, i => i.Key.GetRelationalName() == applicationName);
            }
            else
            {
                return;
            }

            // Sanity check that we found our safety application
            if (foundSafetyApp.Key == null ||
                foundSafetyApp.Value == null)
            {
                return;
            }

            // Only the instance name is matched, and the first block with that name in the
            // application wins.
            targetUserFb = System.Linq.Enumerable.FirstOrDefault(foundSafetyApp.Value.Functionblocks, i => i.InstanceName == userFbName);
            if (targetUserFb == null)
            {
                return;
            }

            // The block's Id is the key that the error-list navigation helpers below turn back
            // into model elements and diagram shapes.
            var affectedModelElements = new List<System.Guid>();
            affectedModelElements.Add(targetUserFb.Id);

            // Try to open file in editor
            IVsWindowFrame windowFrame;
            System.Guid logicalView = VSConstants.LOGVIEWID_Primary;
            // The document is opened and shown first, so that GetDocInfo below returns loaded doc
            // data with its views; if opening does not return S_OK, nothing else happens.
            if (VSConstants.S_OK != foundSafetyApp.Key.GetDocumentManager().Open(ref logicalView, System.IntPtr.Zero, out windowFrame, WindowFrameShowAction.Show))
            {
                return;
            }

            // Extract document data and diagram, and navigate to it
            bool canEditDoc, isDocDirty, isDocOpen;
            uint docCookie;
            IVsPersistDocData vsDocData;
            foundSafetyApp.Key.GetDocumentManager().GetDocInfo(out canEditDoc, out isDocDirty, out isDocOpen, out docCookie, out vsDocData);

            var safetyApplication = vsDocData as SafetyApplicationLanguageDocData;
            // Navigation needs both the language doc data and the package's Locator; without
            // either, the document stays open but nothing is navigated to.
            if (safetyApplication != null &&
                projNode.Package != null && ((SafetyApplicationLanguagePackage)projNode.Package).Locator != null)
            {
                Diagram diagram = null;
                if (safetyApplication.DocViews != null)
                {
                    // The first view holding a diagram is taken; with none, diagram stays null and
                    // only the element lookup below is attempted.
                    var viewsWithDiagram = safetyApplication.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => v.Diagram != null);
                    if (viewsWithDiagram.Any())
                    {
                        diagram = viewsWithDiagram.First().Diagram;
                    }
                }

                if (diagram != null)
                {
                    ((SafetyApplicationLanguagePackage)projNode.Package).Locator.NavigateTo(logicalView, diagram);
                }

                // Maps the GUID list to model elements in the doc data's store, then to their
                // diagram items, then to the items found on diagram. The view is navigated to
                // those items only when at least one is found.
                var modelElements = SALErrorListTask.GetNavigationModelElements(safetyApplication.Store, affectedModelElements);

                if (modelElements.Any())
                {
                    var diagramItems = SALErrorListTask.GetNavigationDiagramItems(modelElements);

                    Diagram dgrm;
                    ICollection<DiagramItem> foundDiagramItems;
                    if (SALErrorListTask.GetNavigationDiagramItems(diagram, diagramItems, out dgrm, out foundDiagramItems))
                    {
                        if (foundDiagramItems.Count > 0)
                        {
                            ((SafetyApplicationLanguagePackage)projNode.Package).Locator.NavigateTo(logicalView, diagram, foundDiagramItems);
                        }
                    }
                }
            }
        }

        internal List<string> GetCommandNames(List<KeyValuePair<SafetyFileNode, List<UserFunctionBlock>>> userFbList)
        {
            var commands = new List<string>();
            foreach (var item in userFbList)
            {
                foreach (var userFb in item.Value)
                {
                    string command = string.Empty;
                    if (item.Key.Type == SafetyFileType.UserFB)
                    {
                        command = "User FBs." + item.Key.GetRelationalName() + "." + userFb.Network.NetworkName + "." + userFb.InstanceName;
                    }
                    else
                    {
                        command = item.Key.GetRelationalName() + "." + userFb.Network.NetworkName + "." + userFb.InstanceName;
                    }

                    commands.Add(command);
                }
            }

            return commands;
        }
    }
}
