using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Modeling.Shell;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using System.Drawing;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog;
using System.Windows;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Command set for the safety application editor, built on the base command set. Apart from two
    /// id constants it keeps no state of its own, so every handler reads the current doc data, view
    /// and selection at the moment it is called.
    /// </summary>
    internal class SafetyApplicationLanguageCommandSet : SafetyApplicationLanguageCommandSetBase
    {
        /// <summary>
        /// First command id of the Used By dynamic items: item i answers to id 8192 + i.
        /// IsValidUsedByDynamicItemMatch accepts ids from this base, and OnStatusUsedBy and
        /// OnUsedBy subtract it again to get the list index.
        /// </summary>
        private const int UsedByDynamicMenuBaseId = 8192;
        /// <summary>
        /// First command id of the Go To Link dynamic items: item i answers to id 4096 + i.
        /// IsValidGotoLinkDynamicItemMatch and the Go To Link handlers use it in the same way as
        /// the Used By base.
        /// </summary>
        private const int GotoLinkDynamicMenuBaseId = 4096;

        /// <summary>
        /// Gets the package from the service provider and asks it for the online view tool window.
        /// Returns null when the service is not a ModelingPackage or when the window returned is
        /// not of this type, so callers must check for null.
        /// </summary>
        protected SafeConnectionOnlineViewToolWindow SafeConnectionOnlineViewToolWindow
        {
            get
            {
                SafeConnectionOnlineViewToolWindow result = null;

                ModelingPackage package = ServiceProvider.GetService(typeof(Package)) as ModelingPackage;
                if (package != null)
                {
                    result = package.GetToolWindow(typeof(SafeConnectionOnlineViewToolWindow), true) as SafeConnectionOnlineViewToolWindow;
                }

                return result;
            }
        }

        /// <summary>
        /// Same lookup as the online view window, but for the variable mapping tool window. The Go
        /// To Link and Show Variable Mapping commands both go through this property.
        /// </summary>
        protected VariableMappingToolWindow VariableMappingToolWindow
        {
            get
            {
                VariableMappingToolWindow result = null;

                ModelingPackage package = ServiceProvider.GetService(typeof(Package)) as ModelingPackage;
                if (package != null)
                {
                    result = package.GetToolWindow(typeof(VariableMappingToolWindow), true) as VariableMappingToolWindow;
                }

                return result;
            }
        }

        /// <summary>
        /// Starts from the base command list and appends this editor's commands. Each
        /// DynamicStatusMenuCommand gets a status callback, an execute callback and an id from
        /// Constants, and the id must match the one declared for the menu item.
        /// </summary>
        protected override IList<MenuCommand> GetMenuCommands()
        {
            IList<MenuCommand> menuCommands = base.GetMenuCommands();
            DynamicStatusMenuCommand menuCommandAutoLayoutOrderOfExecution = new DynamicStatusMenuCommand(OnStatusAutoLayoutOrderOfExecution, OnAutoLayoutOrderOfExecution, Constants.AutoLayoutOrderOfExecutionCmdId);
            menuCommands.Add(menuCommandAutoLayoutOrderOfExecution);
            DynamicStatusMenuCommand menuCommandAutoLayoutGraphLevel = new DynamicStatusMenuCommand(OnStatusAutoLayoutGraphLevel, OnAutoLayoutGraphLevel, Constants.AutoLayoutGraphLevelCmdId);
            menuCommands.Add(menuCommandAutoLayoutGraphLevel);
            DynamicStatusMenuCommand menuCommandPageBreakPreviewByDiagram = new DynamicStatusMenuCommand(OnStatusPageBreakPreviewByDiagram, OnPageBreakPreviewByDiagram, Constants.PageBreakPreviewByDiagramCmdId);
            menuCommands.Add(menuCommandPageBreakPreviewByDiagram);
            DynamicStatusMenuCommand menuCommandPageBreakPreviewBySwimlane = new DynamicStatusMenuCommand(OnStatusPageBreakPreviewBySwimlane, OnPageBreakPreviewBySwimlane, Constants.PageBreakPreviewBySwimlaneCmdId);
            menuCommands.Add(menuCommandPageBreakPreviewBySwimlane);

            // The user FB handling entry has an execute handler that does nothing. Only its status
            // handler has an effect, and that handler sets the caption.
            MenuCommand menuCommandUserFbHandling = new DynamicStatusMenuCommand(OnStatusMenuUserFbHandling, OnMenuUserFbHandling, Constants.MenuUserFbHandlingCmdId);
            menuCommands.Add(menuCommandUserFbHandling);
            DynamicStatusMenuCommand menuCommandUserFbAdd = new DynamicStatusMenuCommand(OnStatusUserFbAdd, OnUserFbAdd, Constants.UserFbAddCmdId);
            menuCommands.Add(menuCommandUserFbAdd);
            DynamicStatusMenuCommand menuCommandUserFbCreate = new DynamicStatusMenuCommand(OnStatusUserFbCreate, OnUserFbCreate, Constants.UserFbCreateCmdId);
            menuCommands.Add(menuCommandUserFbCreate);
            DynamicStatusMenuCommand menuCommandUserFbExtract = new DynamicStatusMenuCommand(OnStatusUserFbExtract, OnUserFbExtract, Constants.UserFbExtractCmdId);
            menuCommands.Add(menuCommandUserFbExtract);
            DynamicStatusMenuCommand menuCommandUserFbGotoDefintion = new DynamicStatusMenuCommand(OnStatusUserFbGotoDefinition, OnUserFbGotoDefinition, Constants.UserFbGotoDefintionCmdId);
            menuCommands.Add(menuCommandUserFbGotoDefintion);
            DynamicStatusMenuCommand menuCommandUserFbUpdate = new DynamicStatusMenuCommand(OnStatusUserFbUpdate, OnUserFbUpdate, Constants.UserFbUpdateCmdId);
            menuCommands.Add(menuCommandUserFbUpdate);

            //Variable Mapping
            DynamicStatusMenuCommand menuCommandChangeLink = new DynamicStatusMenuCommand(OnStatusChangeLink, OnChangeLink, Constants.ChangeLinkCmdId);
            menuCommands.Add(menuCommandChangeLink);
            DynamicStatusMenuCommand menuCommandAddNewVariable = new DynamicStatusMenuCommand(OnStatusAddNewVariable, OnAddNewVariable, Constants.AddNewVariableCmdId);
            menuCommands.Add(menuCommandAddNewVariable);
            DynamicStatusMenuCommand menuCommandClearLinks = new DynamicStatusMenuCommand(OnStatusClearLinks, OnClearLinks, Constants.ClearLinksCmdId);
            menuCommands.Add(menuCommandClearLinks);

            // GotoLinkMenuCommand also takes IsValidGotoLinkDynamicItemMatch, which decides which
            // command ids belong to the dynamic list. The command then records the id it matched
            // in MatchedCommandId, which the status and execute handlers read.
            MenuCommand menuCommandGotoLinkPort = new GotoLinkMenuCommand(OnStatusGotoLinkPort, OnGotoLinkPort, Constants.GotoLinkPortButtonCmdId, IsValidGotoLinkDynamicItemMatch);
            menuCommands.Add(menuCommandGotoLinkPort);

            // Like the user FB handling entry, the Used By parent command has an empty execute
            // handler and a status handler that only sets the caption.
            MenuCommand menuCommandUsedBy = new DynamicStatusMenuCommand(OnStatusMenuUsedBy, OnMenuUsedBy, Constants.MenuUsedByCmdId);
            menuCommands.Add(menuCommandUsedBy);
            // The Used By dynamic list works the same way as Go To Link, but its ids start at
            // UsedByDynamicMenuBaseId and are matched by IsValidUsedByDynamicItemMatch.
            MenuCommand menuCommandUsedByPort = new UsedByMenuCommand(OnStatusUsedBy, OnUsedBy, Constants.UsedByCmdId, IsValidUsedByDynamicItemMatch);
            menuCommands.Add(menuCommandUsedByPort);

            // ---- Options menu -------------
            DynamicStatusMenuCommand menuCommandShowAlwaysOnlineValues = new DynamicStatusMenuCommand(OnStatusShowAlwaysOnlineValues, OnShowAlwaysOnlineValues, Constants.ShowAlwaysOnlineValuesCmdId);
            menuCommands.Add(menuCommandShowAlwaysOnlineValues);
            DynamicStatusMenuCommand menuCommandChangeExecutionOrderFBs = new DynamicStatusMenuCommand(OnStatusChangeExecutionOrderFBs, OnChangeExecutionOrderFBs, Constants.ChangeExecutionOrderFBsCmdId);
            menuCommands.Add(menuCommandChangeExecutionOrderFBs);
            DynamicStatusMenuCommand menuCommandChangeInPortSettings = new DynamicStatusMenuCommand(OnStatusChangeInPortSettings, OnChangeInPortSettings, Constants.ChangeInPortSettingsCmdId);
            menuCommands.Add(menuCommandChangeInPortSettings);
            // CommandContextBoundMenuCommand gets the service provider and the editor factory GUID
            // instead of a status callback from this class, so this class does not decide when it
            // is shown.
            MenuCommand menuCommandShowSafeConnOnlineView = new CommandContextBoundMenuCommand(ServiceProvider, OnShowSafeConnectionOnlineView, Constants.ShowSafeShowSafeConnOnlineViewCmdId, new Guid[] { typeof(SafetyApplicationLanguageEditorFactory).GUID });
            menuCommands.Add(menuCommandShowSafeConnOnlineView);
            MenuCommand menuCommandShowVariableMapping = new CommandContextBoundMenuCommand(ServiceProvider, OnShowVariableMapping, Constants.ShowVariableMappingCmdId, new Guid[] { typeof(SafetyApplicationLanguageEditorFactory).GUID });
            menuCommands.Add(menuCommandShowVariableMapping);
            // Show References uses a status handler that shows the item for any open
            // SafetyApplication and an execute handler that opens the references dialog.
            MenuCommand menuCommandShowReferences = new DynamicStatusMenuCommand(OnStatusShowReferences, OnShowReferences, Constants.ShowReferencesCmdId);
            menuCommands.Add(menuCommandShowReferences);
            // The command line: the statements given as the command's argument run on the current application.
            OleMenuCommand menuCommandCommandLine = new OleMenuCommand(OnCommandLine, Constants.CommandLineCmdId);
            // By Visual Studio convention, "$" lets the command accept free argument text.
            // OnCommandLine receives that text as OleMenuCmdEventArgs.InValue.
            menuCommandCommandLine.ParametersDescription = "$";
            menuCommands.Add(menuCommandCommandLine);

            return menuCommands;
        }

        /// <summary>
        /// Maps one selected object to a model element. A presentation element yields its Subject.
        /// Any other object is cast to ModelElement, so objects that are neither, such as tool
        /// window items, give null.
        /// </summary>
        protected ModelElement GetModelElement(Object selectedObject)
        {
            ModelElement result = null;

            Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentationElement = selectedObject as Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement;
            if (presentationElement != null)
            {
                if (presentationElement.Subject != null)
                {
                    result = presentationElement.Subject;
                }
            }
            else
            {
                result = selectedObject as ModelElement;
            }

            return result;
        }

        /// <summary>
        /// Returns an element only when the doc data has a store, its root is a SafetyApplication,
        /// the selection lies in one document and exactly one item is selected.
        /// IsSingleDocumentSelection, IsSingleSelection and SingleSelection come from the base
        /// class. Every other case gives null.
        /// </summary>
        protected ModelElement GetSingleSelectedModelElement()
        {
            ModelElement result = null;

            if (CurrentSafetyApplicationLanguageDocData != null &&
                CurrentSafetyApplicationLanguageDocData.Store != null)
            {
                SafetyApplication safetyApplication = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (safetyApplication != null &&
                    IsSingleDocumentSelection() &&
                    IsSingleSelection())
                {
                    // A presentation element is mapped to its model subject. A shape with no
                    // subject yields null.
                    result = GetModelElement(SingleSelection);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses an as-cast, so a single selected element of another type gives null. Callers rely
        /// on this to probe several types one after another, for example Network, then
        /// SafetyApplication.
        /// </summary>
        protected T GetSingleSelected<T>() where T : ModelElement
        {
            return GetSingleSelectedModelElement() as T;
        }

        /// <summary>
        /// Collects every item of CurrentDocumentSelection that maps to a model element, in
        /// selection order, and skips items that map to null. Returns an empty list, never null,
        /// when no SafetyApplication document is active.
        /// </summary>
        protected IEnumerable<ModelElement> GetSelectedModelElements()
        {
            List<ModelElement> result = new List<ModelElement>();

            if (CurrentSafetyApplicationLanguageDocData != null &&
                CurrentSafetyApplicationLanguageDocData.Store != null)
            {
                SafetyApplication safetyApplication = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (safetyApplication != null)
                {
                    foreach (object selectedObject in CurrentDocumentSelection)
                    {
                        ModelElement modelElement = GetModelElement(selectedObject);
                        if (modelElement != null)
                        {
                            result.Add(modelElement);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps only the selected elements of type T, in selection order. A mixed selection of a
        /// block and a port, filtered for FunctionBlockBase, gives just the block.
        /// </summary>
        protected IEnumerable<T> GetSelected<T>() where T : ModelElement
        {
            List<T> result = new List<T>();

            foreach (ModelElement modelElement in GetSelectedModelElements())
            {
                T genericModelElement = modelElement as T;
                if (genericModelElement != null)
                {
                    result.Add(genericModelElement);
                }
            }

            return result;
        }


        /// <summary>
        /// Returns the hierarchy node of the active document when it is a SafetyFileNode. Returns
        /// null when there is no doc data or the node has another type.
        /// </summary>
        private SafetyFileNode GetCurrentSafetyFileNode()
        {
            SafetyApplicationLanguageDocData docData = this.CurrentSafetyApplicationLanguageDocData;
            if (docData == null)
            {
                return null;
            }

            SafetyFileNode fileNode = docData.GetHierarchyNode() as SafetyFileNode;
            return fileNode;
        }



        /// <summary>
        /// Reaches the project through the file node's ProjectMgr, so the result is null whenever
        /// the file node is missing. Handlers that must also work in temporary library documents
        /// fall back to SafetyProjectNodeUsedByTempUserFbFromLibrary.
        /// </summary>
        private SafetyProjectNode GetCurrentSafetyProjectNode()
        {
            SafetyFileNode fileNode = GetCurrentSafetyFileNode();
            if (fileNode == null)
            {
                return null;
            }

            SafetyProjectNode projectNode = fileNode.ProjectMgr as SafetyProjectNode;
            return projectNode;
        }

        /// <summary>
        /// The toggle is visible whenever a SafetyApplication is open and enabled only in online
        /// data view. Checked is true only when online view is on and at least one port shows its
        /// value permanently.
        /// </summary>
        internal void OnStatusShowAlwaysOnlineValues(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command == null)
            {
                return;
            }

            // Hidden and disabled first, so every early return below leaves the toggle switched
            // off.
            command.Visible = false;
            command.Enabled = false;

            if (CurrentSafetyApplicationLanguageDocData == null)
            {
                return;
            }

            SafetyApplication safetyApplication = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
            if (safetyApplication == null)
            {
                return;
            }

            command.Visible = true;
            // Outside online data view the item stays visible but greyed, and the Checked line
            // below turns false.
            command.Enabled = safetyApplication.IsInOnlineDataView;

            // The command shows as checked if any port in the store has ShowAlwaysOnlineValue set,
            // not only ports in the current selection.
            FunctionBlockPort safetyApplicationAlwaysOnlinePort = safetyApplication.Store.ElementDirectory.FindElements<FunctionBlockPort>().FirstOrDefault(x => x.ShowAlwaysOnlineValue == true);
            command.Checked = safetyApplication.IsInOnlineDataView && safetyApplicationAlwaysOnlinePort != null;
            command.Text = Resources.Command_ShowOnlineValue;
        }

        /// <summary>
        /// Flips the permanent online value display on all ports, based on the check mark the
        /// status handler last set.
        /// </summary>
        internal void OnShowAlwaysOnlineValues(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command == null)
            {
                return;
            }

            if (CurrentSafetyApplicationLanguageDocData == null)
            {
                return;
            }

            SafetyApplication safetyApplication = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
            if (safetyApplication == null)
            {
                return;
            }

            // The current check mark is the state being left. For example, Checked false leads to
            // SetShowAlwaysOnlineValuesOnPorts(true), and Checked becomes true.
            bool showOnline = command.Checked;
            if (safetyApplication.IsInOnlineDataView)
            {
                // The toggle applies only in online data view. Outside it, the checked state stays
                // as it is.
                safetyApplication.SetShowAlwaysOnlineValuesOnPorts(!showOnline);
                // The check mark is updated directly, so the menu shows the new state even before
                // the next status query.
                command.Checked = !showOnline;
            }
        }

        /// <summary>
        /// Shows the online view tool window. Does nothing when the package lookup gave no window.
        /// </summary>
        internal virtual void OnShowSafeConnectionOnlineView(object sender, EventArgs e)
        {
            var safeConnectionOnlineViewWindow = this.SafeConnectionOnlineViewToolWindow;
            if (safeConnectionOnlineViewWindow != null)
            {
                safeConnectionOnlineViewWindow.Show();
            }
        }

        //User Function Block Handling

        private bool AreUserFbCommandsVisible
        {
            // Visible when a SafetyApplication document is active and the selection is a single
            // network, a single application, or any function blocks.
            get
            {
                // Starts from whether a SafetyApplication document is active. The selection checks
                // below can only turn it off.
                bool enabled = CurrentSafetyApplicationLanguageDocData != null &&
                                    CurrentSafetyApplicationLanguageDocData.RootElement is SafetyApplication;

                // Each single-selection probe gives null unless exactly one element is selected.
                // With a multi-selection, only the function block list can keep the commands
                // visible.
                SafetyApplication singleSelectedApplication = GetSingleSelected<SafetyApplication>();
                Network singleSelectedNetwork = GetSingleSelected<Network>();
                IEnumerable<FunctionBlockBase> fbBases = GetSelected<FunctionBlockBase>();
                if (singleSelectedNetwork == null &&
                    singleSelectedApplication == null &&
                    !fbBases.Any())
                {
                    enabled = false;
                }

                return enabled;
            }
        }

        /// <summary>
        /// Never changes Visible or Enabled. It only fills in the caption, and only when the item
        /// is already visible.
        /// </summary>
        private void OnStatusMenuUserFbHandling(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command == null || !command.Visible)
            {
                return;
            }

            command.Text = Resources.Command_Text_UserFbHandling;
        }

        private void OnMenuUserFbHandling(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Add is enabled only when a single network is selected, the document is not in online
        /// data view and it is not a temporary library user FB document. Visibility comes from
        /// AreUserFbCommandsVisible.
        /// </summary>
        internal void OnStatusUserFbAdd(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command != null)
            {
                bool enabled = false;
                Network network = GetSingleSelected<Network>();
                if (network != null)
                {
                    enabled = true;
                }

                command.Visible = AreUserFbCommandsVisible;
                var curDocData = this.CurrentSafetyApplicationLanguageDocData;

                // When the root is not a SafetyApplication, the null-conditional chain counts as
                // not online, so only the other conditions decide.
                command.Enabled = command.Visible &&
                                    enabled &&
                                    curDocData != null &&
                                    !((curDocData.RootElement as SafetyApplication)?.IsInOnlineDataView ?? false) &&
                                    (curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
                                    ;

                if (command.Visible)
                {
                    command.Text = Resources.GeneralStrings_Add;
                }
            }
        }

        /// <summary>
        /// Collects the user FBs that can be added, from the project's files and from every library
        /// in the project. It shows them sorted by name in a modal dialog, then adds each chosen
        /// one to the network that is selected after the dialog closes.
        /// </summary>
        internal void OnUserFbAdd(object sender, EventArgs e)
        {
            if (CurrentSafetyApplicationLanguageDocData == null)
            {
                return;
            }

            // The project node is required. A document without a SafetyFileNode, such as a
            // temporary library document, returns here before any dialog is shown.
            SafetyProjectNode proj = GetCurrentSafetyProjectNode();
            if (proj == null)
            {
                return;
            }

            if (CurrentModelingDocView == null)
            {
                return;
            }

            SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
            if (currApp == null)
            {
                return;
            }

            List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbItem> userFbs = new List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbItem>();
            // Each entry pairs a project file node with its model. UserFbItem takes the whole
            // pair, and the filter below reads the model's UserFbId.
            foreach (var f in proj.UserFbHandler.GetAllSafetyFileNodesAndModels())
            {
                // The application's own user FB is left out so it cannot add itself. When the
                // application is not a user FB (UserFbId empty), every project user FB is offered.
                if ((f.Value.UserFbId != currApp.UserFbId) || (currApp.UserFbId == Guid.Empty))
                {
                    userFbs.Add(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbItem(f));
                }
            }

            // Library user FBs are added without the self-exclusion filter. Each item keeps its
            // library and gets the library model as Application, which the add step later passes
            // to the handler.
            foreach (var lib in proj.UserFbLibraryHandler.AllUserFbLibrariesInProject)
            {
                foreach (var lUfb in lib.Value.UserFbs)
                {
                    var ufbItem = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling.UserFbItem(lUfb.Name, lUfb.Model.Notes, lib.Value);
                    ufbItem.Application = lUfb.Model;
                    userFbs.Add(ufbItem);
                }
            }


            // OrderBy is stable, so entries with equal names keep their collection order, project
            // files before library items.
            AddUserFbsView dlg = new AddUserFbsView(userFbs.OrderBy(i => i.Name).ToList());

            // ShowModal blocks until the dialog closes. OkButtonExecuted then tells whether the
            // user confirmed.
            WindowHelper.ShowModal(dlg);

            if (dlg.OkButtonExecuted)
            {
                // The network is read again after the modal dialog, since the selection may have
                // changed while it was open.
                if (dlg.ViewModel.SelectedUserFbs == null) { return; }
                var n = GetSingleSelected<Network>();
                if (n == null) { return; }
                foreach (var ufb in dlg.ViewModel.SelectedUserFbs)
                {
                    // Items without a model are skipped without any message.
                    var schemaAppUfb = ufb.Application;
                    if (schemaAppUfb != null)
                    {
                        // A user FB with no function blocks is reported and skipped, and the
                        // remaining selected items are still processed.
                        if (!schemaAppUfb.Functionblocks.Any())
                        {
                            MessageBoxHelper.ShowMessageBox(ServiceProvider, string.Empty, "There are no functionblocks in this selected User FB: " + ufb.Name, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                            continue;
                        }

                        // A new handler is created for each selected user FB, so a failure on one
                        // does not stop the others.
                        UserFunctionBlockHandler userFunctionBlockHandler = new UserFunctionBlockHandler(currApp, null, proj);
                        // The response message starts as the user FB name, so after a failure the
                        // code can tell whether the handler supplied its own text.
                        string responseMessage = ufb.Name;
                        if (!userFunctionBlockHandler.AddUserFunctionBlock(n, schemaAppUfb, ufb.Library, ref responseMessage))
                        {
                            // The handler may replace the message it is given. The name is
                            // prefixed only if the text is no longer just the user FB name.
                            if (responseMessage.CompareTo(ufb.Name) != 0) { responseMessage = ufb.Name + ": " + responseMessage; }
                            // For example, if the handler replaces the text with "X" for user FB
                            // "FB_A", the box shows "FB_A: X". If it leaves the text unchanged,
                            // only "FB_A" is shown.
                            MessageBoxHelper.ShowMessageBox(ServiceProvider, responseMessage, "Failed to add user functionblock:", OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create takes its blocks from three sources in order: the selected function blocks, else
        /// the blocks of a single selected network, else the whole single selected application if
        /// it has any blocks.
        /// </summary>
        internal void OnStatusUserFbCreate(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command != null)
            {
                bool enabled = false;
                IEnumerable<FunctionBlockBase> fbBases = GetSelected<FunctionBlockBase>();
                if (!fbBases.Any())
                {
                    Network network = GetSingleSelected<Network>();
                    if (network != null)
                    {
                        // A single selected network replaces the empty block selection with all of
                        // that network's blocks.
                        fbBases = network.FunctionBlockBases;
                    }
                }

                // Create is enabled only when all chosen blocks lie in exactly one network. An
                // empty selection counts zero networks and stays disabled, unless the whole
                // application is selected below.
                int numberOfDifferentNetworks = fbBases.Select(x => x.Network).Distinct().Count();
                // For example, two selected blocks in N1 and one in N2 give 2 distinct networks,
                // which leaves Create disabled unless the application itself is selected.
                if (numberOfDifferentNetworks == 1)
                {
                    enabled = true;
                }

                if (!enabled)
                {
                    // This fallback only applies when the selection is the application alone. A
                    // single application with at least one function block enables the command.
                    SafetyApplication schemaApp = GetSingleSelected<SafetyApplication>();
                    if (schemaApp != null)
                    {
                        if (schemaApp.Functionblocks.Any())
                        {
                            enabled = true;
                        }
                    }
                }

                // Apart from the enabling rule, the remaining conditions match Add: visible user
                // FB commands, not online and not a temporary library document.
                command.Visible = AreUserFbCommandsVisible;
                var curDocData = this.CurrentSafetyApplicationLanguageDocData;
                command.Enabled = command.Visible &&
                                    enabled &&
                                    curDocData != null &&
                                    !((curDocData.RootElement as SafetyApplication)?.IsInOnlineDataView ?? false) &&
                                    (curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
                                    ;
                if (command.Visible)
                {
                    command.Text = Resources.GeneralStrings_Create;
                }
            }
        }

        /// <summary>
        /// Runs the same three-level block choice as the status handler and records which fallback
        /// was used. It then passes the blocks and flags to a UserFunctionBlockHandler and reports
        /// a failure in a message box.
        /// </summary>
        internal void OnUserFbCreate(object sender, EventArgs e)
        {
            SafetyProjectNode proj = GetCurrentSafetyProjectNode();
            if (proj == null)
            {
                return;
            }

            if (CurrentSafetyApplicationLanguageDocData == null)
            {
                return;
            }

            SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
            if (currApp == null)
            {
                return;
            }

            // Selected blocks come first. The network and application sources are only used when
            // no function block is selected.
            IEnumerable<FunctionBlockBase> fbBases = GetSelected<FunctionBlockBase>();
            bool fromNetwork = false;
            if (!fbBases.Any())
            {
                Network network = GetSingleSelected<Network>();
                if (network != null)
                {
                    fbBases = network.FunctionBlockBases;
                    fromNetwork = true;
                }
            }

            bool fromSchemaApplication = false;
            // When none of the three sources applies, the handler is still called with an empty
            // list and both flags false.
            if (!fbBases.Any())
            {
                SafetyApplication schemaApp = GetSingleSelected<SafetyApplication>();
                if (schemaApp != null)
                {
                    fbBases = schemaApp.Functionblocks;
                    fromSchemaApplication = true;
                }
            }

            // The flag order is fixed: index 0 means the blocks came from a selected network,
            // index 1 means they came from the selected application.
            bool[] optionalParameters = new bool[2] { fromNetwork, fromSchemaApplication };
            // The handler gets the current application and project but no user FB instance, since
            // a new one is being created.
            UserFunctionBlockHandler userFunctionBlockHandler = new UserFunctionBlockHandler(currApp, null, proj);
            // ToList copies the sequence into a new list, so the handler does not work on the
            // network's or application's own collection.
            userFunctionBlockHandler.FunctionBlockBases = fbBases.ToList();
            // Default failure text. CreateUserFunctionBlock may replace it through the ref
            // parameter before it is shown.
            string responseMessage = "Failed to create user functionblock!";
            string caption = "Create User FunctionBlock";
            if (!userFunctionBlockHandler.CreateUserFunctionBlock(optionalParameters, ref responseMessage))
            {
                MessageBoxHelper.ShowMessageBox(ServiceProvider, responseMessage, caption, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                return;
            }
        }

        /// <summary>
        /// Extract is enabled only when exactly one item is selected, that item is a user FB
        /// instance and the instance does not come from a library.
        /// </summary>
        internal void OnStatusUserFbExtract(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command != null)
            {
                bool enabled = false;
                IEnumerable<FunctionBlockBase> fbBases = GetSelected<FunctionBlockBase>();
                IEnumerable<UserFunctionBlock> userFbs = fbBases.OfType<UserFunctionBlock>();

                // CurrentSelection.Count counts every selected object, including ones that map to
                // no model element. A user FB selected together with anything else therefore fails
                // this test.
                if (this.CurrentSelection.Count == 1 && fbBases.Count() == 1 && userFbs.Count() == 1)
                {
                    enabled = true;
                }

                if (enabled)
                {
                    // Blocks instantiated from a library (non-empty LibraryGuid) cannot be
                    // extracted.
                    enabled &= userFbs.First().LibraryGuid == Guid.Empty;
                }

                // Visibility follows the shared user FB rule. Enabling also requires that the
                // document is not in online data view and is not a temporary library document.
                command.Visible = AreUserFbCommandsVisible;
                var curDocData = this.CurrentSafetyApplicationLanguageDocData;
                // Unlike the sibling status handlers, this one does not check curDocData for null
                // before reading RootElement.
                command.Enabled = command.Visible &&
                                    enabled &&
                                    !((curDocData.RootElement as SafetyApplication)?.IsInOnlineDataView ?? false) &&
                                    (curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
                                    ;
                if (command.Visible)
                {
                    command.Text = Resources.Command_Text_UserFb_Extract;
                }
            }
        }

        /// <summary>
        /// The execute handler repeats the single-selection checks, since they are not guaranteed
        /// to hold between status and execute. It passes the one instance as a one-element list.
        /// </summary>
        internal void OnUserFbExtract(object sender, EventArgs e)
        {
            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                if (currApp != null && proj != null && CurrentSelection.Count == 1)
                {
                    IEnumerable<FunctionBlockBase> fbBases = GetSelected<FunctionBlockBase>();
                    IEnumerable<UserFunctionBlock> userFbs = fbBases.OfType<UserFunctionBlock>();

                    if (fbBases.Count() == 1 && userFbs.Count() == 1)
                    {
                        UserFunctionBlock userFunctionBlock = userFbs.First();

                        // Unlike Add and Create, the handler gets the selected instance as its
                        // second argument.
                        UserFunctionBlockHandler userFunctionBlockHandler = new UserFunctionBlockHandler(currApp, userFunctionBlock, proj);

                        string responseMessage = "Failed to extract user functionblock.";
                        // The default failure text may be replaced by ExtractUserFunctionBlock
                        // before it is shown.
                        if (!userFunctionBlockHandler.ExtractUserFunctionBlock(userFbs.ToList(), ref responseMessage))
                        {
                            MessageBoxHelper.ShowMessageBox(ServiceProvider, responseMessage, "Extract User Functionblock", OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Go To Definition is enabled for a single user FB instance, or for a single meta in, out
        /// or parameter port of a user FB. A library instance additionally requires its library to
        /// be in debug mode.
        /// </summary>
        internal void OnStatusUserFbGotoDefinition(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                bool enabled = false;
                UserFunctionBlock singleSelectedUserFunctionBlock = GetSingleSelected<UserFunctionBlock>();
                if (singleSelectedUserFunctionBlock != null)
                {
                    enabled = true;
                }

                // Selecting a meta port of a user FB also makes the command visible even outside
                // the usual user FB context, so the definition port can be reached.
                bool gotoInvoker = false;
                MetaInPort singleSelectedInPort = GetSingleSelected<MetaInPort>();
                if (singleSelectedInPort != null)
                {
                    // For a selected meta port, the instance is the port's FbBase. This gives null
                    // if the port belongs to a block that is not a user FB, which also skips the
                    // library check below.
                    singleSelectedUserFunctionBlock = singleSelectedInPort.FbBase as UserFunctionBlock;
                }

                MetaOutPort singleSelectedOutPort = GetSingleSelected<MetaOutPort>();
                if (singleSelectedOutPort != null)
                {
                    singleSelectedUserFunctionBlock = singleSelectedOutPort.FbBase as UserFunctionBlock;
                }

                MetaParameterPort singleSelectedParameterPort = GetSingleSelected<MetaParameterPort>();
                if (singleSelectedParameterPort != null)
                {
                    singleSelectedUserFunctionBlock = singleSelectedParameterPort.FbBase as UserFunctionBlock;
                }

                // Meta ports only enable the command through this branch. It also sets
                // gotoInvoker, which forces the command to be visible below.
                if (!enabled)
                {
                    if (singleSelectedInPort != null || singleSelectedOutPort != null || singleSelectedParameterPort != null)
                    {
                        enabled = true;
                        gotoInvoker = true;
                    }
                }

                // UFBs from libraries are read-only, unless the library is in debug mode.
                if (enabled && singleSelectedUserFunctionBlock != null && !singleSelectedUserFunctionBlock.IsLibraryGuidEmpty)
                {
                    // A temporary library document has no project file node, so the project comes
                    // from the doc data's stored library project.
                    SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                    if (proj == null)
                    {
                        SafetyApplicationLanguageDocData curDocData = CurrentSafetyApplicationLanguageDocData;
                        if (curDocData != null)
                        {
                            proj = curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary;
                        }
                    }

                    if (proj != null)
                    {
                        Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary userFbLib = proj.UserFbLibraryHandler.GetUserFbLibraryById(singleSelectedUserFunctionBlock.LibraryGuid);
                        // A library id that matches no library, or the absence of any project,
                        // leaves the command enabled.
                        if (userFbLib != null && !userFbLib.Debug)
                        {
                            // A library user FB can be opened only while its library is in debug
                            // mode.
                            enabled &= false;
                        }
                    }
                }

                // The bitwise OR evaluates both operands. The result is the same as a logical OR.
                command.Visible = AreUserFbCommandsVisible | gotoInvoker;
                // A visible but disabled item results when the library check above cleared
                // enabled.
                command.Enabled = command.Visible && enabled;
            }
        }

        /// <summary>
        /// Opens the definition of the selected user FB instance, or of the instance that owns the
        /// selected meta port. A project definition opens through its DocumentManager, and a
        /// library definition opens through temporary files. In online view the instance path is
        /// handed on. For a meta port, it then navigates to the matching port inside the
        /// definition.
        /// </summary>
        internal void OnUserFbGotoDefinition(object sender, EventArgs e)
        {
            SafetyApplicationLanguageDocData currDoc = CurrentSafetyApplicationLanguageDocData;
            if (currDoc == null)
            {
                return;
            }

            SafetyApplication currApp = currDoc.RootElement as SafetyApplication;
            if (currApp == null)
            {
                return;
            }

            // True when the active document itself is a temporary library user FB document. In
            // that case the file node may be missing and navigation goes through the library
            // handler.
            bool isFileExtensionLibrary = currApp.IsFromUserFbLibrary;

            // First SafetyFileNode will be read-only - when user is using UFBs from libraries otherwise it's null
            SafetyApplicationLanguageDocView currDocView = CurrentDocView as SafetyApplicationLanguageDocView;
            // The cast to the editor's own doc view is needed later to read the selected instance
            // path in online view.
            if (currDocView == null)
            {
                return;
            }

            SafetyFileNode node = GetCurrentSafetyFileNode();
            // A missing file node is accepted only for library documents. Any other document
            // without a node ends here.
            if (node == null && !isFileExtensionLibrary)
            {
                return;
            }

            // Temporary library documents have no project node through the hierarchy, so the
            // stored library project is used instead.
            SafetyProjectNode proj = GetCurrentSafetyProjectNode();
            if (proj == null)
            {
                proj = currDoc.SafetyProjectNodeUsedByTempUserFbFromLibrary;
            }

            if (proj == null)
            {
                return;
            }

            // Check for menu command invokation on input parameters in port tree of property window
            FunctionBlockPort selectedMetaPort = GetSingleSelected<MetaInPort>();

            // The port probes run in the order in, out, parameter. The first one that finds a
            // single selected port is used.
            if (selectedMetaPort == null)
            {
                selectedMetaPort = GetSingleSelected<MetaOutPort>();
            }

            if (selectedMetaPort == null)
            {
                selectedMetaPort = GetSingleSelected<MetaParameterPort>();
            }

            UserFunctionBlock userFb = null;
            if (selectedMetaPort != null)
            {
                userFb = selectedMetaPort.FbBase as UserFunctionBlock;
                if (userFb == null)
                {// Should never happen
                    return;
                }
            }
            else
            {
                userFb = GetSingleSelected<UserFunctionBlock>();
            }

            if (userFb == null)
            {
                return;
            }


            // ----- Get UFB invoker -----
            string ufbInvoker = string.Empty;
            // The instance path is taken only when viewing a user FB definition in online view. It
            // is then extended with the opened instance name.
            if ((node != null && node.Type == SafetyFileType.UserFB) || isFileExtensionLibrary)
            {
                // The invoker path is read only while online view is active, so offline it stays
                // empty.
                if (proj.TargetSystemHandler.IsOnlineViewActivated)
                {
                    // Keeps track which user functionblock instance path of the currently viewed application in case the user opens another UFB
                    // By this information we could build up further instance path
                    ufbInvoker = currDocView.GetSelectedUserFbInstanceInOnlineView();
                }
            }

            // ------- Open file that is referenced ------
            SafetyApplicationLanguageDocData refDocData = null;
            // A project definition needs both an instance without a library id and a current
            // document that is not a library document. Every other combination goes to the library
            // branch.
            if (userFb.IsLibraryGuidEmpty && !isFileExtensionLibrary)
            {// The UFB is part of the SafetyProject
                if (node == null)
                {
                    return;
                }

                // The definition file is looked up by the instance's SchematicGuid.
                SafetyFileNode userFbNode = proj.UserFbHandler.GetSafetyFileNodeByGuid(userFb.SchematicGuid);
                if (userFbNode != null)
                {
                    DocumentManager docManager = userFbNode.GetDocumentManager();
                    if (docManager != null)
                    {
                        bool modifiedDocFile;
                        bool openedByOthers;
                        bool readOnly;
                        uint docCookie;
                        IVsPersistDocData persistDocData;
                        // The doc info is read before opening so existing persist data can be
                        // handed to Open. It is read again after a successful open to get the doc
                        // data now loaded.
                        docManager.GetDocInfo(out modifiedDocFile, out openedByOthers, out readOnly, out docCookie, out persistDocData);
                        // Keeps the doc data of a document that is already open, in case the Open
                        // call below does not succeed.
                        refDocData = persistDocData as SafetyApplicationLanguageDocData;

                        IntPtr iUnknown = IntPtr.Zero;
                        try
                        {
                            // GetIUnknownForObject adds a COM reference, which is released in the
                            // finally block even if Open throws.
                            iUnknown = persistDocData != null ? Marshal.GetIUnknownForObject(persistDocData) : IntPtr.Zero;

                            // ErrorHandler.Succeeded accepts any non-negative HRESULT. Only then
                            // is the doc info read again to pick up newly loaded doc data.
                            IVsWindowFrame windowFrame;
                            var logicalView = VSConstants.LOGVIEWID_Primary;

                            if (ErrorHandler.Succeeded(docManager.Open(ref logicalView, iUnknown, out windowFrame, WindowFrameShowAction.Show)))
                            {
                                docManager.GetDocInfo(out modifiedDocFile, out openedByOthers, out readOnly, out docCookie, out persistDocData);
                                refDocData = persistDocData as SafetyApplicationLanguageDocData;
                            }
                        }
                        finally
                        {
                            if (IntPtr.Zero != iUnknown)
                            {
                                Marshal.Release(iUnknown);
                            }
                        }
                    }

                    // If neither the earlier read nor the reopen produced doc data of this editor,
                    // there is nothing to navigate into.
                    if (refDocData == null)
                    {
                        return;
                    }
                }
                else
                {
                    // A project user FB instance whose schematic GUID no longer maps to a file
                    // node is reported by an exception, not a message box.
                    throw new Exception("The user functionblock definition does not exist anymore!");
                }
            }
            else
            {// The UFB is referenced from a library
                Guid targetSchematicGuid = userFb.SchematicGuid;
                // Temporary model and diagram files for the library definition are created and
                // shown. refDocData receives their doc data, or null when this fails.
                proj.UserFbLibraryHandler.CreateAndShowTemporaryUfbModelAndDiagramFilesGoto(currDoc, userFb, targetSchematicGuid, null, out refDocData);

                if (refDocData == null)
                {
                    return;
                }
            }

            // ------ Always pass UFB invoker -----
            if (proj.TargetSystemHandler.IsOnlineViewActivated && refDocData.DocViews != null)
            {
                // Only views that already have a diagram can receive the instance path. The first
                // such view gets it.
                IEnumerable<SafetyApplicationLanguageDocView> docViews = refDocData.DocViews.OfType<SafetyApplicationLanguageDocView>().Where(v => v.Diagram != null);
                if (docViews.Any())
                {
                    string viewName = string.Empty;
                    // The else branch always has a file node: a missing node without a library
                    // document already returned earlier. Inside a definition with an empty
                    // invoker, viewName stays empty and is still passed on.
                    if ((node != null && node.Type == SafetyFileType.UserFB) || isFileExtensionLibrary)
                    {
                        // Display extended User FB location old.Sal.new.Sal.BFB + .FB_Var1 
                        if (!string.IsNullOrEmpty(ufbInvoker))
                        {
                            // The instance path grows one level per nested user FB, e.g.
                            // "Main.N1.FB_A" plus instance "FB_B" gives "Main.N1.FB_A.FB_B".
                            viewName = ufbInvoker + "." + userFb.InstanceName;
                        }
                    }
                    else
                    {
                        // Display only current UFB location Sal.BFB + .FB_Var1 
                        viewName = Path.GetFileNameWithoutExtension(node.Caption) + "." + userFb.Network.NetworkName + "." + userFb.InstanceName;
                    }

                    // For a top-level application the name has the form file.network.instance, for
                    // example "Main.sal", "N1" and "FB_A" give "Main.N1.FB_A".
                    docViews.First().SetUserFbInstanceInOnlineView(viewName);
                }
            }

            // ------ Open UFB target port in the opened schematic view -----
            if (selectedMetaPort != null)
            {
                // From here on, app is the opened definition, not the application the command was
                // started from.
                SafetyApplication app = refDocData.RootElement as SafetyApplication;
                if (app == null)
                {
                    return;
                }

                FunctionBlockPort selectedPort = null;
                if (selectedMetaPort is MetaInPort)
                {
                    // A meta in port maps to a definition variable through SchematicVarId. The
                    // inner port is then reached through the variable's target usages.
                    Variable var = app.Variables.FirstOrDefault(i => i.Id == ((MetaInPort)selectedMetaPort).SchematicVarId);
                    if (var == null)
                    {
                        throw new Exception("The variable " + selectedMetaPort.PortName + " of the user functionblock definition does not exist anymore!");
                    }

                    if (var.TargetUsages != null)
                    {
                        // A variable with several usages cannot lead to one port, so the variable
                        // mapping window is shown for the first usage instead.
                        if (var.TargetUsages.Usages.Count > 1)
                        {
                            GotoLinkTarget(var.TargetUsages.Usages.FirstOrDefault() as FbPortUsage, null);
                            return;
                        }

                        // Exactly one FbPortUsage leads straight to that port in the definition's
                        // store. With no usages, or a usage of another kind, the code falls
                        // through and leaves only the definition open.
                        if (var.TargetUsages.Usages.Count == 1 && var.TargetUsages.Usages[0] is FbPortUsage)
                        {
                            selectedPort = app.Store.ElementDirectory.FindElement(((FbPortUsage)var.TargetUsages.Usages[0]).FunctionBlockPort.Id) as FunctionBlockPort;
                            if (selectedPort == null)
                            {
                                throw new Exception("The user functionblock definition port does not exist anymore!");
                            }

                            GotoLinkTarget(selectedPort, null);
                            return;
                        }
                    }
                }
                else if (selectedMetaPort is MetaOutPort)
                {
                    Variable var = app.Variables.FirstOrDefault(i => i.Id == ((MetaOutPort)selectedMetaPort).SchematicVarId);
                    if (var == null)
                    {
                        throw new Exception("The variable " + selectedMetaPort.PortName + " of the user functionblock definition does not exist anymore!");
                    }

                    // An out port follows the first source usage of its variable. With no source
                    // usages, only the definition stays open.
                    if (var.SourceUsages != null && var.SourceUsages.Usages.Any())
                    {
                        // The first source usage is cast to FbPortUsage without a type check.
                        selectedPort = app.Store.ElementDirectory.FindElement(((FbPortUsage)var.SourceUsages.Usages[0]).FunctionBlockPort.Id) as FunctionBlockPort;
                        if (selectedPort == null)
                        {
                            throw new Exception("The user functionblock definition port does not exist anymore!");
                        }

                        GotoLinkTarget(selectedPort, null);
                        return;
                    }
                }
                else if (selectedMetaPort is MetaParameterPort)
                {
                    // A parameter port maps directly to the definition port through
                    // SchematicPortId, without going through a variable.
                    selectedPort = app.Store.ElementDirectory.FindElement(((MetaParameterPort)selectedMetaPort).SchematicPortId) as FunctionBlockPort;
                    if (selectedPort == null)
                    {
                        throw new Exception("The user functionblock definition port does not exist anymore!");
                    }

                    GotoLinkTarget(selectedPort, null);
                    return;
                }
            }

            // ------ Open UFB definition -----
            // Nothing to do. As the UFB definition is opened at this point
        }



        /// <summary>
        /// Update is enabled for a single project user FB instance when the document is neither in
        /// online data view nor a temporary library document.
        /// </summary>
        internal void OnStatusUserFbUpdate(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command != null)
            {
                bool enabled = false;
                UserFunctionBlock singleSelectedUserFunctionBlock = GetSingleSelected<UserFunctionBlock>();
                if (singleSelectedUserFunctionBlock != null)
                {
                    enabled = true;
                }

                command.Visible = AreUserFbCommandsVisible;
                // Instances from a library are never enabled for Update here, whatever else is
                // selected.
                if (enabled && singleSelectedUserFunctionBlock != null && !singleSelectedUserFunctionBlock.IsLibraryGuidEmpty)
                {
                    enabled = false;
                }

                var curDocData = this.CurrentSafetyApplicationLanguageDocData;
                command.Enabled = command.Visible &&
                                    curDocData != null &&
                                    !((curDocData.RootElement as SafetyApplication)?.IsInOnlineDataView ?? false) &&
                                    enabled &&
                                    (curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
                                    ;

                if (command.Visible)
                {
                    command.Text = Resources.GeneralStrings_Update;
                }
            }
        }

        /// <summary>
        /// Refreshes the selected instance from its definition when the cached definition CRC says
        /// it changed. A missing definition or a failed update is reported in one message box.
        /// </summary>
        internal void OnUserFbUpdate(object sender, EventArgs e)
        {
            bool showFailMessage = false;
            string failMessageString = string.Empty;

            SafetyProjectNode proj = GetCurrentSafetyProjectNode();
            if (proj == null)
            {
                return;
            }

            // Uses the first selected function block in selection order. If that block is not a
            // user FB, nothing happens.
            UserFunctionBlock invoker = GetSelected<FunctionBlockBase>().FirstOrDefault() as UserFunctionBlock;
            if (invoker == null)
            {
                return;
            }

            // Both the definition model and its file node are looked up by the instance's
            // SchematicGuid, and both must exist.
            SafetyApplication userFBSchema = proj.UserFbHandler.GetModel(invoker.SchematicGuid);
            SafetyFileNode userFbNode = proj.UserFbHandler.GetSafetyFileNodeByGuid(invoker.SchematicGuid);
            if (userFBSchema == null || userFbNode == null)
            {// Should never happen
                showFailMessage = true;

                // The resource format is filled with the instance name.
                failMessageString = string.Format(Resources.UserFb_NotExistAnymore, invoker.InstanceName);
            }
            else
            {
                uint cachedCrc = 0;
                bool isUpdateFlagForNewCrcSet;
                // The update runs only when a CRC check is due, the update flag is set and the
                // instance CRC differs from the cached one. Otherwise the instance is reported as
                // up to date.
                if (proj.UserFbHandler.IsCrcCheckNeeded(userFbNode.Url, out isUpdateFlagForNewCrcSet, out cachedCrc))
                {
                    // Update only when the update flag is set and the stored crc differs from the instantiated one
                    if (isUpdateFlagForNewCrcSet && (invoker.UfbDefCrc != cachedCrc))
                    {
                        // The handler gets the definition model as the application and the
                        // instance to update.
                        UserFunctionBlockHandler ufbHandle = new UserFunctionBlockHandler(userFBSchema, invoker, proj);
                        // The resource text is the default failure message.
                        // UpdateUserFunctionBlock may replace it.
                        failMessageString = Resources.UserFb_FailedUpdateUserFB;
                        // UpdateUserFunctionBlock may overwrite the default text with its own
                        // reason.
                        if (!ufbHandle.UpdateUserFunctionBlock(ref failMessageString))
                        {//Failure
                            showFailMessage = true;
                        }
                    }
                    else
                    {
                        // The up-to-date notice uses a Windows Forms MessageBox, while failures go
                        // through MessageBoxHelper. When IsCrcCheckNeeded returns false, neither
                        // an update nor any message happens.
                        System.Windows.Forms.MessageBox.Show(string.Format(Resources.UserFb_SelectedUserFBUpToDate, invoker.InstanceName),
                                string.Format(Resources.UserFb_UpdateUserFB_Colon + " {0}", invoker.InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }

            if (showFailMessage)
            {
                MessageBoxHelper.ShowMessageBox(ServiceProvider, failMessageString, Resources.UserFb_UpdateUserFB, OLEMSGICON.OLEMSGICON_CRITICAL, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
                return;
            }
        }

        /// <summary>
        /// Only sets the caption while visible, like the user FB handling parent.
        /// </summary>
        private void OnStatusMenuUsedBy(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command != null && command.Visible)
            {
                command.Text = Resources.Command_Text_UsedBy;
            }
        }

        private void OnMenuUsedBy(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hides the command first. For the UsedByMenuCommand it then turns the matched id into a
        /// list index, looks up that target and uses its caption. The item is shown only if the
        /// caption is not blank.
        /// </summary>
        private void OnStatusUsedBy(object sender, EventArgs e)
        {
            MenuCommand originalMenuCommand = sender as MenuCommand;
            if (originalMenuCommand == null)
            {
                return;
            }

            // Hidden and disabled first, so each early return leaves this item out of the menu.
            originalMenuCommand.Enabled = false;
            originalMenuCommand.Visible = false;

            // Access to actually clicked one (currently one dynamic item is the data provider)
            UICommands.UsedByMenuCommand menuCommand = sender as UICommands.UsedByMenuCommand;
            // Only the dynamic Used By command carries MatchedCommandId. Any other sender stays
            // hidden.
            if (menuCommand == null)
            {
                return;
            }

            if (CurrentSafetyApplicationLanguageDocData == null)
            {
                return;
            }

            SafetyApplication application = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
            if (application == null)
            {
                return;
            }

            // Callback applications do not offer Used By navigation.
            if (application.IsFileExtensionSalCallback())
            {
                return;
            }


            try
            {
                // With a port selected, captions name the matching ports. Without one, any
                // selected model element is enough, and the targets are the user FB instances
                // themselves.
                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
                if (port == null)
                {
                    if (!GetSelectedModelElements().Any())
                    {
                        return;
                    }
                }

                // MatchedCommandId is zero when the status query targets the base command itself,
                // so that case maps to the first dynamic item (index 0). Otherwise the offset from
                // UsedByDynamicMenuBaseId is the item index, e.g. command id 8194 gives index 2.
                int index = menuCommand.MatchedCommandId == 0 ? 0 : menuCommand.MatchedCommandId - UsedByDynamicMenuBaseId;

                // The list is rebuilt here, so an index past its end gives null and the item stays
                // hidden.
                object targetedObject = GetUsedByTarget(index);
                if (targetedObject == null)
                {
                    return;
                }

                string newText = GetUsedByTargetText(targetedObject, port);
                menuCommand.Text = newText;
                // A blank caption hides and disables the item, for example when the project's
                // application language is not SafetyDsl.
                menuCommand.Visible = menuCommand.Enabled = !string.IsNullOrWhiteSpace(newText);
            }
            finally
            {
                // Resetting the match here means the next query that does not come through the
                // dynamic-item matcher falls back to index 0 instead of reusing a stale id.
                menuCommand.MatchedCommandId = 0;
            }
        }

        /// <summary>
        /// Rebuilds the full Used By list on every call and returns the item at the index, or null
        /// when the index is past the end.
        /// </summary>
        private object GetUsedByTarget(int index)
        {
            object result = null;

            IList<object> items = GetUsedByDynamicItems();
            if (items.Count > index)
            {
                result = items[index];
            }

            return result;
        }

        /// <summary>
        /// Builds the Used By menu items for the current application. These are the matching ports
        /// on each user FB instance that uses the selected port's variable or parameter, or else
        /// the instances themselves. Both the status and execute handlers index into this list, so
        /// its order must stay stable.
        /// </summary>
        public IList<object> GetUsedByDynamicItems()
        {
            // Every early return below gives an empty list, which makes
            // IsValidUsedByDynamicItemMatch reject all ids.
            List<object> result = new List<object>();

            SafetyApplicationLanguageDocData doc = CurrentSafetyApplicationLanguageDocData;
            if (doc == null)
            {
                return result;
            }

            SafetyApplication application = doc.RootElement as SafetyApplication;
            if (application == null)
            {
                return result;
            }

            SafetyProjectNode proj;
            Guid applicationLibraryId = Guid.Empty;
            // Determine if it comes from UFB Lib or from SafetyProject
            if (doc.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
            {
                // For a normal project document, both the project node and its UserFbHandler are
                // required.
                proj = GetCurrentSafetyProjectNode();
                if (proj == null)
                {
                    return result;
                }
                if (proj.UserFbHandler == null)
                {
                    return result;
                }
            }
            else
            {
                // For a temporary library document, the stored project is used and the
                // application's LibraryGuid is passed on as its library id.
                proj = doc.SafetyProjectNodeUsedByTempUserFbFromLibrary;
                if (proj.UserFbLibraryHandler == null)
                {
                    return result;
                }

                applicationLibraryId = application.LibraryGuid;
            }

            // A library-based application passes its library id. A project application passes
            // Guid.Empty.
            IList<KeyValuePair<object, List<UserFunctionBlock>>> allUserFbs = proj.UserFbHandler.GetFreshListOfUserFbs(application.UserFbId, applicationLibraryId);

            // Port-level targets are collected only when exactly one port is selected.
            FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
            if (port != null)
            {
                // Other port kinds add nothing here, so they fall back to the instance list below.
                if (port is InPort || port is OutPort || port is ParameterPort)
                {
                    foreach (KeyValuePair<object, List<UserFunctionBlock>> keyValueUserFbs in allUserFbs)
                    {
                        foreach (UserFunctionBlock ufb in keyValueUserFbs.Value)
                        {
                            if (port is InPort)
                            {
                                // An inport can only have only once usage (the same is for global var usages as well as local var usages)
                                // This is a fix for SAL-128 / SAL-129
                                if (port.FbPortUsages.Any())
                                {
                                    // Only the first usage is compared, because an InPort can
                                    // carry at most one variable usage.
                                    if (ufb.InPorts.OfType<MetaInPort>().FirstOrDefault(i => i.SchematicVarId == port.FbPortUsages.FirstOrDefault().Variable.Id) is InPort inPort)
                                    {
                                        // For example, a selected in port whose first usage is
                                        // variable V adds, for each instance, that instance's meta
                                        // in port with SchematicVarId equal to V's id.
                                        result.Add(inPort);
                                    }
                                }
                            }
                            else if (port is OutPort)
                            {
                                // An out port may have several variable usages. Each usage adds
                                // every matching meta out port of the instance, and duplicates are
                                // kept.
                                foreach (FbPortUsage fpu in port.FbPortUsages)
                                {
                                    List<OutPort> outPorts = ufb.OutPorts.OfType<MetaOutPort>().Where(i => i.SchematicVarId == fpu.Variable.Id).ToList<OutPort>();
                                    if (outPorts.Any())
                                    {
                                        result.AddRange(outPorts);
                                    }
                                }
                            }
                            else if (port is ParameterPort)
                            {
                                // A parameter port is matched by both its schematic port id and
                                // its owning function block id, since port ids alone could repeat
                                // across blocks.
                                if (ufb.ParameterPorts.OfType<MetaParameterPort>().FirstOrDefault(i => i.SchematicPortId == port.Id && i.SchematicFunctionblockId == port.FbBase.Id) is ParameterPort parameterPort)
                                {
                                    // At most one parameter port per instance is added, the first
                                    // that matches.
                                    result.Add(parameterPort);
                                }
                            }
                        }
                    }
                }
            }


            // If there is no concrete target in use set the target as the UFB itself
            if (!result.Any())
            {
                // The fallback lists instances group by group, in the order returned by
                // GetFreshListOfUserFbs.
                foreach (KeyValuePair<object, List<UserFunctionBlock>> keyValueUserFbs in allUserFbs)
                {
                    result.AddRange(keyValueUserFbs.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the caption of one Used By item. Returns an empty string, which hides the item,
        /// when there is no document, project or language handler, or when the application language
        /// is not SafetyDsl.
        /// </summary>
        private string GetUsedByTargetText(object targetedObject, FunctionBlockPort port)
        {
            string newText = string.Empty;
            SafetyApplicationLanguageDocData doc = CurrentSafetyApplicationLanguageDocData;
            if (doc == null)
            {
                return newText;
            }

            SafetyApplication application = doc.RootElement as SafetyApplication;
            if (application == null)
            {
                return newText;
            }

            SafetyProjectNode proj;
            Guid applicationLibraryId = Guid.Empty;
            // Determine if it comes from UFB Lib or from SafetyProject
            if (doc.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
            {
                // Project selection is the same as in GetUsedByDynamicItems, so caption and list
                // use the same source.
                proj = GetCurrentSafetyProjectNode();
                if (proj == null)
                {
                    return newText;
                }
                if (proj.UserFbHandler == null)
                {
                    return newText;
                }
            }
            else
            {
                proj = doc.SafetyProjectNodeUsedByTempUserFbFromLibrary;
                if (proj.UserFbLibraryHandler == null)
                {
                    return newText;
                }

                applicationLibraryId = application.LibraryGuid;
            }




            // A port target gets a caption only if its owner is a user FB. Port targets exist only
            // when a port was selected, which is the port argument here.
            if (proj.ApplicationLanguageHandler == null)
            {
                return newText;
            }
            if (!(proj.ApplicationLanguageHandler.ApplicationLanguage is Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl))
            {
                return newText;
            }



            if (targetedObject is FunctionBlockPort && port != null)
            {
                FunctionBlockPort fbPort = targetedObject as FunctionBlockPort;
                UserFunctionBlock ufb = fbPort.FbBase as UserFunctionBlock;
                if (ufb == null)
                {
                    return newText;
                }

                // The key tells how the instance is hosted. A Tuple means a library file, shown as
                // "LibraryCaption.FileName". A SafetyFileNode means a project file, shown as its
                // caption without extension. If the key is neither, the prefix stays empty and the
                // text starts with ".".
                KeyValuePair<object, List<UserFunctionBlock>> res = proj.UserFbHandler.GetFreshListOfUserFbs(application.UserFbId, applicationLibraryId).FirstOrDefault((KeyValuePair<object, List<UserFunctionBlock>> i) => (i.Value.Contains(ufb)));

                // The caption prefix starts empty. It is filled only when the group key is a
                // library tuple or a project file node.
                string libPath = string.Empty;
                // For a library key, Item1 is a file path and Item2 the library. For example,
                // library caption "Lib" and path "Ufb1.sal" give "Lib.Ufb1".
                if (res.Key is Tuple<string, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> einePath)
                {
                    libPath = Path.GetFileNameWithoutExtension(einePath.Item1);
                    libPath = $"{einePath.Item2.Caption}.{libPath}";
                }
                else if (res.Key is SafetyFileNode authNode)
                {
                    libPath = Path.GetFileNameWithoutExtension(authNode.Caption);
                }

                // For example, file "Main.sal", network "N1", instance "FB_A" and port "In1" give
                // "Main.N1.FB_A.In1".
                newText = libPath + "." + ufb.Network.NetworkName + "." + ufb.InstanceName + "." + fbPort.PortName;
            }
            else if (targetedObject is UserFunctionBlock)
            {
                // An instance target uses the same prefix rules as a port target, without the
                // trailing port name.
                UserFunctionBlock ufb = targetedObject as UserFunctionBlock;
                KeyValuePair<object, List<UserFunctionBlock>> res = proj.UserFbHandler.GetFreshListOfUserFbs(application.UserFbId, applicationLibraryId).FirstOrDefault((KeyValuePair<object, List<UserFunctionBlock>> i) => (i.Value.Contains(ufb)));

                string libPath = string.Empty;
                if (res.Key is Tuple<string, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> einePath)
                {
                    libPath = Path.GetFileNameWithoutExtension(einePath.Item1);
                    libPath = $"{einePath.Item2.Caption}.{libPath}";
                }
                else if (res.Key is SafetyFileNode authNode)
                {
                    libPath = Path.GetFileNameWithoutExtension(authNode.Caption);
                }

                // For example, file "Main.sal", network "N1" and instance "FB_A" give
                // "Main.N1.FB_A".
                newText = libPath + "." + ufb.Network.NetworkName + "." + ufb.InstanceName;
            }

            return newText;
        }

        /// <summary>
        /// Maps the matched id to an index the same way as OnStatusUsedBy, so the executed item is
        /// the one whose caption was shown. It then opens and navigates to that target.
        /// </summary>
        private void OnUsedBy(object sender, EventArgs e)
        {
            UsedByMenuCommand menuCommand = sender as UsedByMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            try
            {
                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
                if (port == null)
                {
                    if (!GetSelectedModelElements().Any())
                    {
                        return;
                    }
                }

                int index = menuCommand.MatchedCommandId == 0 ? 0 : menuCommand.MatchedCommandId - UsedByDynamicMenuBaseId;

                object targetedObject = GetUsedByTarget(index);
                if (targetedObject == null)
                {
                    return;
                }

                UsedByTarget(targetedObject, port);
            }
            finally
            {
                menuCommand.MatchedCommandId = 0;
            }
        }

        /// <summary>
        /// Opens the document that contains the target's user FB instance. A project file opens
        /// through its document manager and a library file through temporary files. It then
        /// navigates to the target port or to the instance's shape.
        /// </summary>
        private void UsedByTarget(object targetedObject, FunctionBlockPort port)
        {
            if (targetedObject == null)
            {
                return;
            }

            SafetyApplicationLanguageDocData doc = CurrentSafetyApplicationLanguageDocData;
            if (doc == null)
            {
                return;
            }

            SafetyApplication application = doc.RootElement as SafetyApplication;
            if (application == null)
            {
                return;
            }

            SafetyProjectNode proj;
            Guid applicationLibraryId = Guid.Empty;
            // Determine if it comes from UFB Lib or from SafetyProject
            if (doc.SafetyProjectNodeUsedByTempUserFbFromLibrary == null)
            {
                proj = GetCurrentSafetyProjectNode();
                if (proj == null)
                {
                    return;
                }
                if (proj.UserFbHandler == null)
                {
                    return;
                }
            }
            else
            {
                proj = doc.SafetyProjectNodeUsedByTempUserFbFromLibrary;
                if (proj.UserFbLibraryHandler == null)
                {
                    return;
                }

                applicationLibraryId = application.LibraryGuid;
            }

            // A port target is reduced to the instance that owns it. The instance is what decides
            // which document is opened.
            UserFunctionBlock ufb = null;
            FunctionBlockPort fbPort = targetedObject as FunctionBlockPort;
            if (fbPort != null)
            {
                ufb = fbPort.FbBase as UserFunctionBlock;
            }
            else
            {
                ufb = targetedObject as UserFunctionBlock;
            }

            if (ufb == null)
            {
                return;
            }


            // The owning group is found again in a freshly built list. Its key tells which kind of
            // document holds the instance.
            KeyValuePair<object, List<UserFunctionBlock>> res = proj.UserFbHandler.GetFreshListOfUserFbs(application.UserFbId, applicationLibraryId).FirstOrDefault((KeyValuePair<object, List<UserFunctionBlock>> i) => (i.Value.Contains(ufb)));

            SafetyApplicationLanguageDocData refDocData = null;
            var logicalView = VSConstants.LOGVIEWID_Primary;
            if (res.Key is SafetyFileNode authoredNode)
            {
                #region Part from following committ AddUserFbsView.OnDoubleClicked i.e. fix SAL-137
                bool modifiedDocFile;
                bool openedByOthers;
                bool readOnly;
                uint docCookie;
                IVsPersistDocData persistDocData;
                authoredNode.GetDocumentManager().GetDocInfo(out modifiedDocFile, out openedByOthers, out readOnly, out docCookie, out persistDocData);
                // The document manager is asked to open the file when there are no persist data or
                // when the document is not modified. After opening, the info is queried again to
                // pick up the loaded doc data.
                if (!modifiedDocFile || persistDocData == null)
                {// The document got no IVsPersistDocData data
                    // When the document has unsaved changes and doc data, the loaded doc data is
                    // used as it is, without calling Open.
                    IVsWindowFrame windowFrame;
                    // Opens in the primary logical view and shows the window frame.
                    authoredNode.GetDocumentManager().Open(ref logicalView, IntPtr.Zero, out windowFrame, WindowFrameShowAction.Show);

                    // Main frames correctly set the persistdocdata so query it again
                    authoredNode.GetDocumentManager().GetDocInfo(out modifiedDocFile, out openedByOthers, out readOnly, out docCookie, out persistDocData);
                }
                // Doc data of another editor type gives null, and navigation stops.
                refDocData = persistDocData as SafetyApplicationLanguageDocData;

                if (refDocData == null)
                {
                    return;
                }
                #endregion
            }
            else if (res.Key is Tuple<string, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> unAuthordedNode)
            {
                // A library user FB has no project file, so temporary model and diagram files are
                // created to navigate into.
                proj.UserFbLibraryHandler.CreateAndShowTemporaryUfbModelAndDiagramFilesUsedBy(unAuthordedNode.Item2, ufb, null, out refDocData);

                // Without temporary doc data the library instance cannot be shown.
                if (refDocData == null)
                {
                    return;
                }
            }


            // When the key is neither a file node nor a library tuple, refDocData is still null,
            // and this check ends navigation.
            SafetyApplication usedBy = refDocData?.RootElement as SafetyApplication;
            if (usedBy == null)
            {
                return;
            }

            // Targets are found again by element id in the opened document's store. Ids from the
            // listing store are only meaningful there if the opened model shares them.
            if (targetedObject is FunctionBlockPort && port != null)
            {
                // The meta port type decides only which cast reads the Id. All three branches
                // search the opened store's element directory.
                FunctionBlockPort tPort = null;
                if (targetedObject is MetaInPort)
                {
                    tPort = usedBy.Store.ElementDirectory.FindElement((targetedObject as MetaInPort).Id) as FunctionBlockPort;
                }
                else if (targetedObject is MetaOutPort)
                {
                    tPort = usedBy.Store.ElementDirectory.FindElement((targetedObject as MetaOutPort).Id) as FunctionBlockPort;
                }
                else if (targetedObject is MetaParameterPort)
                {
                    tPort = usedBy.Store.ElementDirectory.FindElement((targetedObject as MetaParameterPort).Id) as FunctionBlockPort;
                }

                // tPort is typed FunctionBlockPort, so this call goes straight to the port
                // overload, which returns quietly when tPort is null or has no shape.
                GotoLinkTarget(tPort, null);
                return;
            }

            if (targetedObject is UserFunctionBlock)
            {
                UserFunctionBlock tufb = usedBy.Store.ElementDirectory.FindElement(ufb.Id) as UserFunctionBlock;
                if (tufb == null)
                {
                    return;
                }

                // Navigation needs the shape on the diagram. An instance without a
                // UserFunctionBlockShape cannot be shown.
                UserFunctionBlockShape uShape = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(tufb).OfType<UserFunctionBlockShape>().FirstOrDefault();
                // Only the first UserFunctionBlockShape presenting the instance is used.
                if (uShape == null)
                {
                    return;
                }

                ModelingPackage package = proj.Package as ModelingPackage;
                if (package == null)
                {
                    return;
                }

                ModelElementLocator locator = package.Locator;
                if (locator == null)
                {
                    return;
                }

                // NavigateTo uses the primary logical view, the same view the document was opened
                // in.
                locator.NavigateTo(logicalView, uShape);
            }
        }

        /// <summary>
        /// The menu command asks this predicate for each candidate id. It builds the whole Used By
        /// list to count it, so its cost grows with the project's user FBs.
        /// </summary>
        private bool IsValidUsedByDynamicItemMatch(int cmdId)
        {
            int n1 = GetUsedByDynamicItemsCount();

            // With no targets no dynamic id matches, so the list shows no entries at all.
            if (n1 == 0)
            {
                return false;
            }

            int min1 = UsedByDynamicMenuBaseId;
            // The accepted id range is capped at 1024 items, so with 3 used-by targets only ids
            // 8192..8194 match. With more than 1024 targets the rest get no menu entry.
            int max1 = min1 + Math.Min(n1, 1024);

            // The upper bound is exclusive. For example, 2 targets accept 8192 and 8193 but not
            // 8194.
            return (min1 <= cmdId && cmdId < max1);
        }

        private int GetUsedByDynamicItemsCount()
        {
            return GetUsedByDynamicItems().Count;
        }


        /// <summary>
        /// Change Link uses the shared port-assignment status logic, with its own editor factory
        /// and caption provider.
        /// </summary>
        internal void OnStatusChangeLink(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnStatusEditFbPortAssignments(command, GetChangeLinkFbPortEditor, GetChangeLinkText);
        }

        internal void OnChangeLink(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnEditFbPortAssignments(command, GetChangeLinkFbPortEditor, GetChangeLinkText);
        }

        /// <summary>
        /// Returns null, so the shared helpers leave the menu caption as it is, since they skip
        /// null or blank text.
        /// </summary>
        private string GetChangeLinkText()
        {
            return null;
        }

        /// <summary>
        /// The change-link editor needs both the file node and the project. It gets the file node's
        /// ID, so it cannot be built for documents without a project file.
        /// </summary>
        private IFbPortAssignmentEditor GetChangeLinkFbPortEditor()
        {
            IFbPortAssignmentEditor result = null;

            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyFileNode node = GetCurrentSafetyFileNode();
                SafetyProjectNode proj = (node != null) ? node.ProjectMgr as SafetyProjectNode : null;
                if ((node != null) &&
                    (proj != null))
                {
                    result = new ChangeLinkFbPortEditor(proj, node.ID);
                }
            }

            return result;
        }

        /// <summary>
        /// Add New Variable is driven by the shared port-assignment logic, with an editor that only
        /// needs the project.
        /// </summary>
        private void OnStatusAddNewVariable(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnStatusEditFbPortAssignments(command, GetAddNewVariableFbPortEditor, GetAddNewVariableText);
        }

        private void OnAddNewVariable(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnEditFbPortAssignments(command, GetAddNewVariableFbPortEditor, GetAddNewVariableText);
        }

        private string GetAddNewVariableText()
        {
            return null;
        }

        private IFbPortAssignmentEditor GetAddNewVariableFbPortEditor()
        {
            IFbPortAssignmentEditor result = null;

            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                if (proj != null)
                {
                    result = new AddNewVariableFbPortEditor(proj);
                }
            }


            return result;

        }

        /// <summary>
        /// Clear Links works the same way, with an editor built from the project's Site.
        /// </summary>
        private void OnStatusClearLinks(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnStatusEditFbPortAssignments(command, GetClearLinksFbPortEditor, GetClearLinksFbPortText);
        }

        private void OnClearLinks(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            OnEditFbPortAssignments(command, GetClearLinksFbPortEditor, GetClearLinksFbPortText);
        }

        private string GetClearLinksFbPortText()
        {
            return null;
        }

        private IFbPortAssignmentEditor GetClearLinksFbPortEditor()
        {
            IFbPortAssignmentEditor result = null;

            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                if (proj != null)
                {
                    result = new ClearLinksFbPortEditor(proj.Site);
                }
            }

            return result;

        }

        /// <summary>
        /// Shared status logic for the port-assignment commands. The command is hidden and disabled
        /// unless a single port is selected. Then a fresh editor is built and asked whether it can
        /// edit that port. A null editor factory throws ArgumentNullException.
        /// </summary>
        private void OnStatusEditFbPortAssignments(MenuCommand command, Func<IFbPortAssignmentEditor> createEditorFunc, Func<string> getTextFunc = null)
        {
            if (createEditorFunc == null)
            {
                throw new ArgumentNullException("createEditorFunc");
            }

            if (command != null)
            {
                // Reset first, so a selection without a single port leaves the command hidden.
                command.Visible = false;
                command.Enabled = false;

                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();

                if (port != null)
                {
                    IFbPortAssignmentEditor editor = createEditorFunc();

                    // Port link editing is hidden while Visual Studio runs an automation function.
                    command.Visible = !Microsoft.VisualStudio.Shell.VsShellUtilities.IsInAutomationFunction(ServiceProvider);
                    // A null editor, for example when no project node exists, keeps the command
                    // visible but disabled.
                    command.Enabled = command.Visible && editor != null && editor.CanEdit(port);
                }

                // A caption is applied only to OleMenuCommand senders, and only when the provider
                // returns non-blank text. All three current providers return null.
                if (getTextFunc != null)
                {
                    OleMenuCommand oleCommand = command as OleMenuCommand;

                    if (oleCommand != null)
                    {
                        string text = getTextFunc();

                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            oleCommand.Text = text;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Execute counterpart of the shared status logic. It builds a fresh editor and checks
        /// CanEdit again before Edit, since the selection may differ from the status check.
        /// Visibility is not changed here.
        /// </summary>
        private void OnEditFbPortAssignments(MenuCommand command, Func<IFbPortAssignmentEditor> createEditorFunc, Func<string> getTextFunc = null)
        {
            if (createEditorFunc == null)
            {
                throw new ArgumentNullException("createEditorFunc");
            }

            if (command != null)
            {
                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();

                if (port != null)
                {
                    IFbPortAssignmentEditor editor = createEditorFunc();
                    if (editor != null && editor.CanEdit(port))
                    {
                        editor.Edit(port);
                    }
                }

                if (getTextFunc != null)
                {
                    OleMenuCommand oleCommand = command as OleMenuCommand;

                    if (oleCommand != null)
                    {
                        string text = getTextFunc();

                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            oleCommand.Text = text;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Hides the base item. For the GotoLinkMenuCommand it resolves the matched entry for a
        /// selected in or out port, uses the target's caption, and shows the entry only when that
        /// caption is not blank.
        /// </summary>
        private void OnStatusGotoLinkPort(object sender, EventArgs e)
        {
            MenuCommand originalMenuCommand = sender as MenuCommand;
            if (originalMenuCommand == null)
            {
                return;
            }

            originalMenuCommand.Enabled = false;
            originalMenuCommand.Visible = false;

            // Access to actually clicked one (currently one dynamic item is the data provider)
            GotoLinkMenuCommand menuCommand = sender as GotoLinkMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            try
            {
                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
                if (port == null)
                {
                    return;
                }

                // Parameter ports and other kinds get no Go To Link entries, matching
                // GetGotoLinkDynamicItems, which adds nothing for them.
                if (!(port is InPort) && !(port is OutPort))
                {
                    return;
                }

                // Same mapping as the Used By list but based at GotoLinkDynamicMenuBaseId, e.g.
                // command id 4099 gives index 3 into GetGotoLinkDynamicItems.
                int index = menuCommand.MatchedCommandId == 0 ? 0 : menuCommand.MatchedCommandId - GotoLinkDynamicMenuBaseId;

                // The port is passed only so the target lookup can refuse a null port. The list
                // itself is rebuilt from the current selection.
                object targetedObject = GetGotoLinkTarget(index, port);
                if (targetedObject == null)
                {
                    return;
                }

                string newText = GetGotoLinkTargetText(targetedObject, port);
                menuCommand.Text = newText;
                // Targets of an unknown type give empty text and remain hidden.
                menuCommand.Visible = menuCommand.Enabled = !string.IsNullOrWhiteSpace(newText);
            }
            finally
            {
                // Cleared on every path so a later status query without a fresh match starts again
                // at index 0.
                menuCommand.MatchedCommandId = 0;
            }
        }

        /// <summary>
        /// Execute counterpart of OnStatusGotoLinkPort. It uses the same index mapping, then
        /// dispatches the chosen target to the matching GotoLinkTarget overload together with the
        /// selected port.
        /// </summary>
        private void OnGotoLinkPort(object sender, EventArgs e)
        {
            GotoLinkMenuCommand menuCommand = sender as GotoLinkMenuCommand;
            if (menuCommand == null)
            {
                return;
            }

            try
            {
                FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
                if (port == null)
                {
                    return;
                }

                if (!(port is InPort) && !(port is OutPort))
                {
                    return;
                }

                int index = menuCommand.MatchedCommandId == 0 ? 0 : menuCommand.MatchedCommandId - GotoLinkDynamicMenuBaseId;

                object targetedObject = GetGotoLinkTarget(index, port);
                if (targetedObject == null)
                {
                    return;
                }

                GotoLinkTarget(targetedObject, port);
            }
            finally
            {
                menuCommand.MatchedCommandId = 0;
            }
        }

        private bool IsValidGotoLinkDynamicItemMatch(int cmdId)
        {
            // The count rebuilds the full list from the current selection on every matcher call.
            int n1 = GetGotoLinkDynamicItemsCount();
            // With no link targets no dynamic id matches.
            if (n1 == 0)
            {
                return false;
            }

            int min1 = GotoLinkDynamicMenuBaseId;
            // The range is capped at 4096 items. Since the Used By range starts at 8192 = 4096 +
            // 4096, the two dynamic id ranges cannot overlap.
            int max1 = min1 + Math.Min(n1, 4096);

            // For example, 3 link targets accept ids 4096 to 4098.
            return (min1 <= cmdId && cmdId < max1);
        }

        private int GetGotoLinkDynamicItemsCount()
        {
            return GetGotoLinkDynamicItems().Count;
        }

        /// <summary>
        /// The item order here defines the dynamic menu indices: usages, target ports, source
        /// ports, local ref targets, local ref sources, port references, then global variable
        /// references. The status and execute handlers both rebuild this list, so it must stay the
        /// same between the two calls.
        /// </summary>
        public IList<object> GetGotoLinkDynamicItems()
        {
            List<object> items = new List<object>();

            // Only a single selected in or out port produces items. Every other selection gives an
            // empty list.
            FunctionBlockPort port = GetSingleSelected<FunctionBlockPort>();
            if (port != null)
            {
                // For example, a port with 1 usage and 2 target ports gives index 0 for the usage
                // and indices 1 and 2 for the ports, so ids 4096 to 4098.
                if (port is InPort || port is OutPort)
                {
                    if (port.FbPortUsages != null)
                    {
                        items.AddRange(port.FbPortUsages);
                    }

                    if (port.TargetFunctionBlockPorts != null)
                    {
                        items.AddRange(port.TargetFunctionBlockPorts);
                    }

                    if (port.SourceFunctionBlockPorts != null)
                    {
                        items.AddRange(port.SourceFunctionBlockPorts);
                    }

                    if (port.LocalRefLinkTargetFBPorts != null)
                    {
                        items.AddRange(port.LocalRefLinkTargetFBPorts);
                    }

                    if (port.LocalRefLinkSourceFBPorts != null)
                    {
                        items.AddRange(port.LocalRefLinkSourceFBPorts);
                    }

                    if (port.FunctionBlockPortReferences != null)
                    {
                        items.AddRange(port.FunctionBlockPortReferences);
                    }

                    if (port.FbPortGlobalVariableReferences != null)
                    {
                        items.AddRange(port.FbPortGlobalVariableReferences);
                    }

                }
            }

            return items;

        }

        /// <summary>
        /// Returns null for a null port or an index past the end of the rebuilt list.
        /// </summary>
        private object GetGotoLinkTarget(int index, FunctionBlockPort port)
        {
            if (port == null)
            {
                return null;
            }

            object result = null;

            IList<object> items = GetGotoLinkDynamicItems();
            if (items.Count > index)
            {
                result = items[index];
            }

            return result;
        }

        /// <summary>
        /// Dispatches by runtime type to the typed caption overloads. Any other type gives an empty
        /// string, which hides the item.
        /// </summary>
        private string GetGotoLinkTargetText(object targetedObject, FunctionBlockPort port)
        {
            if (targetedObject is FunctionBlockPort)
            {
                return GetGotoLinkTargetText(targetedObject as FunctionBlockPort, port);
            }

            if (targetedObject is FunctionBlockPortReference)
            {
                return GetGotoLinkTargetText(targetedObject as FunctionBlockPortReference, port);
            }

            if (targetedObject is FbPortUsage)
            {
                return GetGotoLinkTargetText(targetedObject as FbPortUsage, port);
            }

            if (targetedObject is FbPortGlobalVariableReference)
            {
                return GetGotoLinkTargetText(targetedObject as FbPortGlobalVariableReference, port);
            }

            return string.Empty;
        }

        /// <summary>
        /// A port target's caption is its LocalReferenceLinkPath.
        /// </summary>
        private string GetGotoLinkTargetText(FunctionBlockPort targetedPort, FunctionBlockPort port)
        {
            return targetedPort.LocalReferenceLinkPath;
        }

        /// <summary>
        /// Turns a global reference link into text through a resolver. port must not be null,
        /// because its SafetyApplication is read.
        /// </summary>
        private string GetGotoLinkTargetText(FunctionBlockPortReference globalRefLink, FunctionBlockPort port)
        {
            IGlobalRefLinkResolver globalRefLinkResolver = null;
            // The application's own resolver is preferred. Otherwise one is built from the
            // project, and if there is no project the last stored path is shown.
            if (port.SafetyApplication != null && port.SafetyApplication.GlobalRefLinkResolver != null)
            {
                globalRefLinkResolver = port.SafetyApplication.GlobalRefLinkResolver;
            }
            else
            {
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                if (proj != null)
                {
                    globalRefLinkResolver = new GlobalRefLinkResolver(proj);
                }
            }

            if (globalRefLinkResolver != null)
            {
                return globalRefLinkResolver.ToString(globalRefLink);
            }
            else
            {
                return globalRefLink.LastKnownPath;
            }
        }

        /// <summary>
        /// A usage is shown by its variable's display name. A usage without a variable shows a
        /// placeholder, and choosing it leads nowhere, because the variable overload ignores null.
        /// </summary>
        private string GetGotoLinkTargetText(FbPortUsage fbPortUsage, FunctionBlockPort port)
        {
            if (fbPortUsage.Variable != null)
            {
                return GetGotoLinkTargetText(fbPortUsage.Variable, port);
            }
            else
            {
                return "[Variable is missing]";
            }
        }

        /// <summary>
        /// Same resolver preference as for reference links: the application's own resolver, else
        /// one built from the project, else the last known path.
        /// </summary>
        private string GetGotoLinkTargetText(FbPortGlobalVariableReference globalVariableReference, FunctionBlockPort port)
        {
            IGlobalVariableReferenceResolver globalVarResolver = null;
            if (port.SafetyApplication != null && port.SafetyApplication.GlobalVariableReferenceResolver != null)
            {
                globalVarResolver = port.SafetyApplication.GlobalVariableReferenceResolver;
            }
            else
            {
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                if (proj != null)
                {
                    globalVarResolver = new GlobalVariableReferenceResolver(proj);
                }
            }

            if (globalVarResolver != null)
            {
                return globalVarResolver.ToString(globalVariableReference);
            }
            else
            {
                return globalVariableReference.LastKnownPath;
            }
        }

        /// <summary>
        /// Variables are shown by their GetDisplayName text.
        /// </summary>
        private string GetGotoLinkTargetText(Variable variable, FunctionBlockPort port)
        {
            return variable.GetDisplayName();
        }


        /// <summary>
        /// Routes an untyped target to the overload for its runtime type. A null target or an
        /// unknown type is ignored.
        /// </summary>
        private void GotoLinkTarget(object targetedObject, FunctionBlockPort port)
        {
            if (targetedObject == null)
            {
                return;
            }

            if (targetedObject is FunctionBlockPort)
            {
                GotoLinkTarget(targetedObject as FunctionBlockPort, port);
                return;
            }

            if (targetedObject is FunctionBlockPortReference)
            {
                GotoLinkTarget(targetedObject as FunctionBlockPortReference, port);
                return;
            }

            if (targetedObject is FbPortUsage)
            {
                GotoLinkTarget(targetedObject as FbPortUsage, port);
                return;
            }

            if (targetedObject is FbPortGlobalVariableReference)
            {
                GotoLinkTarget(targetedObject as FbPortGlobalVariableReference, port);
                return;
            }

            return;
        }

        /// <summary>
        /// Navigates to the first FunctionBlockPortShape presenting the port, through the package's
        /// ModelElementLocator. A port with no shape on any diagram leads nowhere.
        /// </summary>
        private void GotoLinkTarget(FunctionBlockPort targetedPort, FunctionBlockPort port)
        {
            if (targetedPort == null)
            {
                return;
            }

            FunctionBlockPortShape fbShape = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(targetedPort).OfType<FunctionBlockPortShape>().FirstOrDefault();
            if (fbShape == null)
            {
                return;
            }

            // A temporary library user FB document has no project file node, so the project comes
            // from the doc data instead.
            var proj = GetCurrentSafetyProjectNode();
            // After the fallback, a document with neither a file node nor a stored library project
            // ends navigation.
            if (proj == null)
            {
                var doc = CurrentSafetyApplicationLanguageDocData;
                if (doc == null) { return; }
                proj = doc.SafetyProjectNodeUsedByTempUserFbFromLibrary;
            }
                        

            if (proj == null)
            {
                return;
            }

            // The locator comes from the project's package, which must be a ModelingPackage.
            ModelingPackage package = proj.Package as ModelingPackage;
            if (package == null)
            {
                return;
            }

            ModelElementLocator locator = package.Locator;
            if (locator == null)
            {
                return;
            }

            var logicalView = VSConstants.LOGVIEWID_Primary;
            locator.NavigateTo(logicalView, fbShape);
        }

        /// <summary>
        /// Resolves a global reference link to a port through the resolver and then navigates to
        /// that port. port is dereferenced here, so only the Go To Link path, which always passes
        /// the selected port, reaches this overload.
        /// </summary>
        private void GotoLinkTarget(FunctionBlockPortReference targetedPortReference, FunctionBlockPort port)
        {
            if (targetedPortReference != null)
            {
                IGlobalRefLinkResolver globalRefLinkResolver = null;
                if (port.SafetyApplication != null && port.SafetyApplication.GlobalRefLinkResolver != null)
                {
                    globalRefLinkResolver = port.SafetyApplication.GlobalRefLinkResolver;
                }
                else
                {
                    SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                    if (proj != null)
                    {
                        globalRefLinkResolver = new GlobalRefLinkResolver(proj);
                    }
                }

                FunctionBlockPort port2 = null;
                if (globalRefLinkResolver != null)
                {
                    port2 = globalRefLinkResolver.Open(targetedPortReference);
                }

                // An unresolved reference is shown to the user with its last known path, and no
                // navigation happens.
                if (port2 == null)
                {
                    // Without a resolver, port2 also stays null, so the same error dialog appears.
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(ServiceProvider,
                           string.Format(Resources.Error_InvalidReferenceLinkFormatted_Message, targetedPortReference.LastKnownPath),
                           (string)null, true, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                // The resolved port goes through the port overload, which handles its shape lookup
                // and navigation.
                GotoLinkTarget(port2, port);
            }
        }

        /// <summary>
        /// A usage navigates through its variable. A missing variable is ignored by the variable
        /// overload.
        /// </summary>
        private void GotoLinkTarget(FbPortUsage fbPortUsage, FunctionBlockPort port)
        {
            if (fbPortUsage != null)
            {
                Variable variable = fbPortUsage.Variable;
                GotoLinkTarget(variable, port);
            }
        }

        /// <summary>
        /// Opens the variable mapping tool window and selects the variable there. Nothing happens
        /// when the window cannot be obtained.
        /// </summary>
        private void GotoLinkTarget(Variable variable, FunctionBlockPort port)
        {
            if (variable != null)
            {
                VariableMappingToolWindow variableMappingToolWindow = this.VariableMappingToolWindow;
                if (variableMappingToolWindow != null)
                {
                    variableMappingToolWindow.Show();
                    variableMappingToolWindow.NavigateTo(new ModelElement[] { variable });
                }
            }
        }

        /// <summary>
        /// Resolves a global variable reference to a GlobalVariable and jumps to it. An unresolved
        /// reference shows its last known path in an error dialog.
        /// </summary>
        private void GotoLinkTarget(FbPortGlobalVariableReference targetedVariableReference, FunctionBlockPort port)
        {
            if (targetedVariableReference != null)
            {
                IGlobalVariableReferenceResolver globalVarReferenceResolver = null;
                if (port.SafetyApplication != null && port.SafetyApplication.GlobalVariableReferenceResolver != null)
                {
                    globalVarReferenceResolver = port.SafetyApplication.GlobalVariableReferenceResolver;
                }
                else
                {
                    SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                    if (proj != null)
                    {
                        globalVarReferenceResolver = new GlobalVariableReferenceResolver(proj);
                    }
                }

                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable globalVariable = null;
                if (globalVarReferenceResolver != null)
                {
                    globalVariable = globalVarReferenceResolver.Open<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable>(targetedVariableReference);
                }

                if (globalVariable == null)
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(ServiceProvider,
                           string.Format(Resources.Error_InvalidVariableReferenceFormatted_Message, targetedVariableReference.LastKnownPath),
                           (string)null, true, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                GotoLinkTarget(globalVariable, port);
            }
        }

        /// <summary>
        /// Jumps to a resolved global variable. port must be non-null, because the resolver is
        /// chosen from its application first and from the project otherwise.
        /// </summary>
        private void GotoLinkTarget(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable globalVariable, FunctionBlockPort port)
        {
            if (globalVariable != null && port != null)
            {
                IGlobalVariableReferenceResolver globalVarReferenceResolver = null;
                if (port.SafetyApplication != null && port.SafetyApplication.GlobalVariableReferenceResolver != null)
                {
                    globalVarReferenceResolver = port.SafetyApplication.GlobalVariableReferenceResolver;
                }
                else
                {
                    SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                    if (proj != null)
                    {
                        globalVarReferenceResolver = new GlobalVariableReferenceResolver(proj);
                    }
                }

                if (globalVarReferenceResolver != null)
                {
                    globalVarReferenceResolver.JumpTo(globalVariable);
                }
            }
        }

        /// <summary>
        /// The item is always visible. It is enabled only with a SafetyApplication and a current
        /// diagram, and it shows the diagram page break flag as its check mark.
        /// </summary>
        internal void OnStatusPageBreakPreviewByDiagram(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                command.Visible = true;
                command.Enabled = CurrentSafetyApplicationLanguageDocData != null &&
                                    CurrentSafetyApplicationLanguageDocData.RootElement is SafetyApplication &&
                                    CurrentSafetyApplicationLanguageDocView != null &&
                                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram != null;
                // The cast is safe here because Enabled already checked that RootElement is a
                // SafetyApplication.
                command.Checked = command.Enabled && ((SafetyApplication)CurrentSafetyApplicationLanguageDocData.RootElement).IsPageBreakPreviewByDiagram;
            }
        }

        /// <summary>
        /// Same rules as the by-diagram status, but the check mark reflects the swimlane page break
        /// flag.
        /// </summary>
        internal void OnStatusPageBreakPreviewBySwimlane(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                command.Visible = true;
                command.Enabled = CurrentSafetyApplicationLanguageDocData != null &&
                                    CurrentSafetyApplicationLanguageDocData.RootElement is SafetyApplication &&
                                    CurrentSafetyApplicationLanguageDocView != null &&
                                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram != null;
                command.Checked = command.Enabled && ((SafetyApplication)CurrentSafetyApplicationLanguageDocData.RootElement).IsPageBreakPreviewBySwimlane;
            }
        }

        /// <summary>
        /// Flips the application's by-diagram page break flag and turns the diagram grid on or off
        /// with it. ShowGrid therefore follows whichever of the two page break flags was toggled
        /// last.
        /// </summary>
        internal void OnPageBreakPreviewByDiagram(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (currApp != null)
                {
                    // The grid color is set before the grid is shown so the swimlane diagram
                    // inherits white.
                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram.GridColor = Color.White; //To make sure the SwimLaneDiagram inherits the grid color
                    // For example, with the flag false the new value is true, so the grid is shown
                    // and the item is checked.
                    bool value = !currApp.IsPageBreakPreviewByDiagram;
                    currApp.IsPageBreakPreviewByDiagram = value;
                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram.ShowGrid = value;
                    command.Checked = value;
                }
            }
        }

        /// <summary>
        /// Same steps as the by-diagram toggle, applied to the swimlane flag.
        /// </summary>
        internal void OnPageBreakPreviewBySwimlane(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (currApp != null)
                {
                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram.GridColor = Color.White;
                    bool value = !currApp.IsPageBreakPreviewBySwimlane;
                    currApp.IsPageBreakPreviewBySwimlane = value;
                    CurrentSafetyApplicationLanguageDocView.CurrentDiagram.ShowGrid = value;
                    command.Checked = value;
                }
            }
        }

        /// <summary>
        /// Order of execution layout uses GridLayoutCreator through the shared generic handlers.
        /// </summary>
        internal void OnStatusAutoLayoutOrderOfExecution(object sender, EventArgs e)
        {
            OnStatusAutoLayout<GridLayoutCreator>(sender, e);
        }

        internal void OnAutoLayoutOrderOfExecution(object sender, EventArgs e)
        {
            OnAutoLayout<GridLayoutCreator>(sender, e);
        }      

        /// <summary>
        /// Graph level layout uses GraphLevelLayoutCreator through the same handlers.
        /// </summary>
        internal void OnStatusAutoLayoutGraphLevel(object sender, EventArgs e)
        {
            OnStatusAutoLayout<GraphLevelLayoutCreator>(sender, e);
        }

        internal void OnAutoLayoutGraphLevel(object sender, EventArgs e)
        {
            OnAutoLayout<GraphLevelLayoutCreator>(sender, e);
        }

        /// <summary>
        /// Always visible. Enabled for any SafetyApplication document except temporary library
        /// documents, the same rule for both layout kinds.
        /// </summary>
        private void OnStatusAutoLayout<T>(object sender, EventArgs e) where T : ILayoutCreator, new()
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                command.Visible = true;
                var curDocData = CurrentSafetyApplicationLanguageDocData;
                command.Enabled = curDocData != null &&
                                  curDocData.RootElement is SafetyApplication &&
                                  (curDocData.SafetyProjectNodeUsedByTempUserFbFromLibrary == null);
            }
        }

        /// <summary>
        /// Creates a new layout creator for each run and lays out the whole application under a
        /// wait cursor.
        /// </summary>
        private void OnAutoLayout<T>(object sender, EventArgs e) where T : ILayoutCreator, new()
        {
            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (currApp != null)
                {
                    IVsUIShell shell = null;
                    shell = CurrentDocData.GetService(typeof(SVsUIShell)) as IVsUIShell;

                    if (shell != null)
                    {
                        // The wait cursor is set only when the shell service is found. A missing
                        // shell does not stop the layout.
                        shell.SetWaitCursor();
                    }

                    // The layout runs in one transaction so it is committed, and undone, as a
                    // single step.
                    using (Transaction transaction = currApp.Store.TransactionManager.BeginTransaction("Autolayout"))
                    {
                        (new T() as ILayoutCreator).Layout(currApp);
                        // Commit happens only after Layout returns. An exception disposes the
                        // transaction without committing, so the store keeps its earlier layout.
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Only shows the variable mapping window, without selecting anything in it.
        /// </summary>
        internal void OnShowVariableMapping(object sender, EventArgs e)
        {
            VariableMappingToolWindow variableMappingToolWindow = this.VariableMappingToolWindow;
            if (variableMappingToolWindow != null)
            {
                variableMappingToolWindow.Show();
            }
        }

        /// <summary>
        /// Visible for any SafetyApplication document, with its caption set from the resources.
        /// </summary>
        internal void OnStatusChangeExecutionOrderFBs(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            if (command == null)
            {
                return;
            }

            command.Visible = false;
            command.Enabled = false;

            SafetyApplicationLanguageDocData currDoc = CurrentSafetyApplicationLanguageDocData;
            if (currDoc != null)
            {
                SafetyApplication application = currDoc.RootElement as SafetyApplication;
                if (application == null)
                {
                    return;
                }

                command.Visible = true;
                // Execution order cannot be changed in online view or in a temporary library user
                // FB document.
                command.Enabled = !application.IsInOnlineDataView && (currDoc.SafetyProjectNodeUsedByTempUserFbFromLibrary == null);
                // The caption is set only after the document check passes. A document without a
                // SafetyApplication keeps the item hidden.
                command.Text = Resources.GeneralStrings_ChangeExecOfFBs;
            }
        }

        /// <summary>
        /// Opens the function block order dialog modally for the document's root. The status
        /// handler keeps this disabled in online view and in temporary library documents.
        /// </summary>
        internal void OnChangeExecutionOrderFBs(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;

            if (CurrentSafetyApplicationLanguageDocData != null && command != null)
            {
                FbOrderDialog fbOrderDialog = new FbOrderDialog(CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication);
                fbOrderDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shown for a single selected in port whose settings allow at least one of the five
        /// changes. Enabled only when the port's application is reachable, not in online data view,
        /// and the document is not a temporary library document.
        /// </summary>
        private void OnStatusChangeInPortSettings(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                command.Visible = false;
                command.Enabled = false;

                InPort singleSelectedPort = GetSingleSelected<InPort>();
                if (singleSelectedPort == null)
                {
                    return;
                }

                IInPortSettings inPortSettings = singleSelectedPort.InPortSettings;
                if (inPortSettings == null)
                {
                    return;
                }

                bool isValid = inPortSettings.CanActivateSingleChannel || inPortSettings.CanActivateTwoChannel || inPortSettings.CanDeactivate || inPortSettings.CanBreakContact || inPortSettings.CanMakeContact;

                // When none of the five capabilities is offered, the item is hidden and disabled.
                command.Visible = isValid;

                var curDoc = CurrentSafetyApplicationLanguageDocData;
                command.Enabled = command.Visible &&
                    (singleSelectedPort.FunctionBlockBase != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network.SafetyApplication != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network.SafetyApplication.IsInOnlineDataView == false) &&
                    (curDoc != null) &&
                    (curDoc.SafetyProjectNodeUsedByTempUserFbFromLibrary == null);
            }
        }

        /// <summary>
        /// Recomputes the same visibility rule, reloads the port's settings, shows the settings
        /// dialog modally and writes the new state back only when the user confirms.
        /// </summary>
        private void OnChangeInPortSettings(object sender, EventArgs e)
        {
            MenuCommand command = sender as MenuCommand;
            if (command != null)
            {
                command.Visible = false;
                command.Enabled = false;

                InPort singleSelectedPort = GetSingleSelected<InPort>();
                if (singleSelectedPort == null)
                {
                    return;
                }

                IInPortSettings inPortSettings = singleSelectedPort.InPortSettings;
                if (inPortSettings == null)
                {
                    return;
                }

                bool isValid = inPortSettings.CanActivateSingleChannel || inPortSettings.CanActivateTwoChannel || inPortSettings.CanDeactivate || inPortSettings.CanBreakContact || inPortSettings.CanMakeContact;

                command.Visible = isValid;
                command.Enabled = command.Visible &&
                    (singleSelectedPort.FunctionBlockBase != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network.SafetyApplication != null) &&
                    (singleSelectedPort.FunctionBlockBase.Network.SafetyApplication.IsInOnlineDataView == false);

                // The settings are reloaded from the model before the dialog opens, so it shows
                // the current state.
                inPortSettings.ReloadCurrentState();
                // The dialog edits the settings object directly. Only SetCurrentState below moves
                // the changes into the model.
                InPortSettingsDialog dialog = new InPortSettingsDialog(inPortSettings);
                WindowHelper.ShowModal(dialog);

                if (dialog.DialogResult.HasValue)
                {
                    if (dialog.DialogResult.Value)
                    {
                        // Settings are written back only when the dialog returns true, inside one
                        // transaction.
                        using (Transaction t = singleSelectedPort.Store.TransactionManager.BeginTransaction("Change InPort settings"))
                        {
                            // SetCurrentState inside the transaction makes the change a single
                            // undoable step.
                            inPortSettings.SetCurrentState();
                            t.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visible and enabled whenever a SafetyApplication document is open, with its caption
        /// taken from the resources.
        /// </summary>
        internal void OnStatusShowReferences(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;

            command.Visible = false;
            command.Enabled = false;

            if (CurrentSafetyApplicationLanguageDocData != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                if (currApp != null)
                {
                    command.Visible = true;
                    command.Enabled = true;
                    command.Text = Resources.GeneralStrings_ShowReferences;
                }
            }
        }

        /// <summary>
        /// The references dialog gets the application, the project node, which is null for
        /// documents without a project file, and the doc data. It is shown modally.
        /// </summary>
        internal void OnShowReferences(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;

            if (CurrentSafetyApplicationLanguageDocData != null && command != null)
            {
                SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication;
                SafetyProjectNode proj = GetCurrentSafetyProjectNode();
                ShowReferencesDialogViewDatagrid showReferences = new ShowReferencesDialogViewDatagrid(currApp, proj, CurrentSafetyApplicationLanguageDocData);
                showReferences.ShowDialog();
            }
        }

        /// <summary>
        /// Runs command line text against the open application. A new handler is built for every
        /// call, the four statement kinds are registered with it, and the argument string is
        /// executed. A missing application or an argument that is not a string does nothing.
        /// </summary>
        internal void OnCommandLine(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            SafetyApplication currApp = CurrentSafetyApplicationLanguageDocData != null ? CurrentSafetyApplicationLanguageDocData.RootElement as SafetyApplication : null;
            if (currApp != null && args != null && args.InValue is string)
            {
                CommandLineHandler handler = new CommandLineHandler(currApp);
                handler.AddCommandLine(new AddFunctionBlockCommandLine(handler));
                handler.AddCommandLine(new AddWiredLinkCommandLine(handler));
                handler.AddCommandLine(new AddVariableMappingCommandLine(handler));
                handler.AddCommandLine(new SearchFunctionBlockCommandLine(handler));
                handler.Execute((string)args.InValue);
            }
        }

        protected override void ProcessOnStatusDeleteCommand(MenuCommand command)
        {
            // Delete is disabled in the variable mapping and online view tool windows. It is
            // handled by the base only in other windows.
            Type currentWindowType = MonitorSelection.CurrentWindow.GetType();
            // The window type is compared exactly, so a subclass of either tool window falls
            // through to the base handling.
            if (currentWindowType == typeof(VariableMappingToolWindow))
            {
                command.Visible = false;
                command.Enabled = false;
            }
            else if (currentWindowType == typeof(SafeConnectionOnlineViewToolWindow))
            {
                command.Visible = false;
                command.Enabled = false;
            }
            else
            {
                base.ProcessOnStatusDeleteCommand(command);
            }
        }

        /// <summary>
        /// The service provider goes to the base class and is later used for the package and tool
        /// window lookups.
        /// </summary>
        public SafetyApplicationLanguageCommandSet(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}
