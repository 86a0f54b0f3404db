using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.BinaryConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using TCatSysManagerLib;
using Application = System.Windows.Application;
using DiagramItem = Microsoft.VisualStudio.Modeling.Diagrams.DiagramItem;
using MessageBox = System.Windows.Forms.MessageBox;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Handler for the debugger step cycle command. 
    /// </summary>
    internal class DebuggerStepCycleCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public DebuggerStepCycleCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.DebuggerStepCycleCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryText()
        {
            Text = Resources.Command_Text_DebugStepCycle;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            // With true, only a safety project that is selected counts. If none is selected, the
            // user is told and nothing is stepped.
            var safetyProject = GetSelectedSafetyProject(true);
            if (safetyProject == null)
            {
                MessageBox.Show(Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }
            if (safetyProject.TargetSystemHandler.IsDebuggerViewActivated)
            {
                safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.DebuggerStepCycle();
            }
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);
            // Stepping is offered only while the debugger view is active, the stored configuration
            // can save a binary file, and the logic is halted. Each null check stops the chain
            // before a deeper member is read.
            Enabled = safetyProject != null && safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null
                      && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile && safetyProject.TargetSystemHandler.IsDebuggerViewActivated
                      && !safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning;

            Visible = true;
            Checked = false;
        }
    }

    /// <summary>
    /// Handler for the debugger step single command. 
    /// </summary>
    internal class DebuggerStepSingleCommand : TcSelectionDependingOleMenuCommand
    {
        private SafetyFileNode _lastSfn;
        private string _lastInstanceName;

        private List<string> _ufbInstancePaths;

        private SafetyApplicationLanguageDocView _docView;

        /// <summary>
        /// Ctor
        /// </summary>
        public DebuggerStepSingleCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.DebuggerStepSingleCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryText()
        {
            Text = Resources.Command_Text_DebugStepSingle;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            ShapeElement shapeElement = null;
            var safetyProject = GetSelectedSafetyProject(true);
            SafetyFileNode sfn = null;
            var calculatedOrderOfExecution = 0;

            if (safetyProject == null)
            {
                MessageBox.Show(Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }

            if (safetyProject.TargetSystemHandler.IsDebuggerViewActivated)
            {
                // The debugger reports one step that counts across all applications in order. The
                // loop below maps it to one application and one block in that application.
                var obtainedOrderOfExecution = safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.DebuggerStepSingle();
                var dsl = (SafetyDsl) safetyProject.ApplicationLanguageHandler.ApplicationLanguage;
                var applications = dsl.GetAllModels();
                
                if (applications != null)
                {
                    //Iterate over all applications in the project to calculate the orderOfExecution.
                    foreach (var application in applications)
                    {
                        UserFunctionBlock ufb = null;
                        SafetyApplication app = null;

                        string instanceName = null;
                        bool debuggable;
                        var libraryGuid = Guid.Empty;
                        calculatedOrderOfExecution = CalculateOrderOfExecution(application, safetyProject, dsl,
                            obtainedOrderOfExecution, null, Guid.Empty, ref libraryGuid, out sfn, out ufb, out debuggable, ref instanceName);   

                        // A result of zero means the step lies outside this application. Any other
                        // value ends the search for this step.
                        if (calculatedOrderOfExecution != 0)
                        {
                            //There is an order of execution calculated, that means we are finished.
                            libraryGuid = ufb != null && !ufb.IsLibraryGuidEmpty && ufb.IsFromLibrary ? ufb.LibraryGuid : libraryGuid;
                            // Library user blocks have no project file node, so they are opened as
                            // temporary model and diagram files. The first view of those files
                            // becomes the target.
                            _docView = null;
                            if (ufb != null && Guid.Empty != libraryGuid && debuggable)
                            {
                                //We are either targeting an external library or a temporary file like C# Code, we need to open it only temporarily.
                                SafetyApplicationLanguageDocData saDocData = null;
                                safetyProject.UserFbLibraryHandler.CreateAndShowTemporaryUfbModelAndDiagramFiles(ufb, libraryGuid, ufb.SchematicGuid, null, out saDocData);
                                _docView = (SafetyApplicationLanguageDocView) saDocData.DocViews.First();
                                app = saDocData.RootElement as SafetyApplication;
                            }
                            else if (sfn != null)
                            {
                                //Open the document view of the calculated logic. It should already be open but this is better safe then sorry.
                                _docView = SafetyApplicationHelper.Open(sfn, false);
                            }

                            _ufbInstancePaths = null;
                            // The instance paths decide which online instance is shown. A library
                            // block needs the ids from the library, and a project user block needs
                            // its file node.
                            if (ufb != null && Guid.Empty != libraryGuid && app != null && app.IsFromUserFbLibrary)
                            {
                                _ufbInstancePaths = safetyProject.UserFbHandler.GetUfbInstancePathOfUserFBsFromLib(libraryGuid, app.Id);
                            }
                            else if (sfn != null && sfn.Type == SafetyFileType.UserFB)
                            {
                                // The last file node and instance name are kept from one step to
                                // the next, so that the online instance is only switched when the
                                // instance actually changes.
                                _lastSfn = sfn;
                                _ufbInstancePaths = safetyProject.UserFbHandler.GetUfbInstancePathOfUserFunctionBlocks(sfn);
                            }


                            // Without a view there is nothing to navigate, so the step ends here
                            // without highlighting anything.
                            if (_docView == null)
                            {
                                return;
                            }

                            //Navigate to the found FunctionBlock. Normally this block has already been selected during debugstep single (so no navigation needed), but this is a better safe then sorry solution.
                            shapeElement = PresentationViewsSubject.GetPresentation(((SafetyApplication) _docView.CurrentDesigner.DiagramClientView.Diagram.ModelElement)
                                                           .Functionblocks
                                                           .Find(f => f.OrderOfExecutionRange.Item1 <= calculatedOrderOfExecution 
                                                           && !(calculatedOrderOfExecution > f.OrderOfExecutionRange.Item2))).FirstOrDefault() as ShapeElement;
                            

                            if (_docView != null)
                            {
                                //When setting the instance in the onlineview whe have to be in the main model view for below code to work.
                                _docView.Show();

                                if (sfn?.Type == SafetyFileType.UserFB || (ufb != null && !ufb.IsLibraryGuidEmpty))
                                {
                                     // Reselecting the same instance is skipped, which avoids
                                     // resetting the online view on every step inside one user
                                     // block.
                                     if (!ufb.InstanceName.Equals(_lastInstanceName) && _ufbInstancePaths != null)
                                    {
                                        var test = _ufbInstancePaths.Find(s => s.EndsWith(instanceName));
                                        _docView.SetUserFbInstanceInOnlineView(test);
                                        _lastInstanceName = ufb.InstanceName;
                                    }
                                }
                            }
                            _docView.NavigateTo(new DiagramItem(shapeElement), _docView.CurrentDesigner.DiagramClientView, safetyProject);

                            return;
                        }

                        //Continue to the next application by decreasing orderOfExecution by the total orderOfExecution block range of the just checked application.
                        obtainedOrderOfExecution -= application.Functionblocks.Any() ? (int) application.Functionblocks.OrderBy(fb => fb.OrderOfExecutionRange.Item2).Last().OrderOfExecutionRange.Item2 : 0;
                        if (obtainedOrderOfExecution <= 0)
                        {
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Calculates the corresponding orderOfExecution by iteration over the given SafetyApplication.
        /// </summary>
        private int CalculateOrderOfExecution(SafetyApplication app, SafetyProjectNode spn, SafetyDsl dsl, int orderOfExecution, FunctionBlockBase parent, Guid schematicGuid ,ref Guid parentLibId, out SafetyFileNode sfn, out UserFunctionBlock ufb, out bool debuggable, ref string instanceName)
        {
            // The out values must be assigned on every path, including the early return for a null
            // application.
            sfn = null;
            ufb = null;

            var currentOrderOfExecution = orderOfExecution;
            debuggable = true;
            if (app == null)
            {
                return 0;
            }
            // A block owns the step when its inclusive range, first to last, contains it. If no
            // block matches, the result is 0, which the caller reads as "not in this application".
            var fb = app.Functionblocks.Find(f => f.OrderOfExecutionRange.Item1 <= orderOfExecution 
                                                           && !(f.OrderOfExecutionRange.Item2 < orderOfExecution));

            if (fb != null)
            {
                if (fb is UserFunctionBlock)
                {
                    //We are dealing with an UFB. Recursively iterate to the target FunctionBlock.
                    instanceName = string.IsNullOrEmpty(instanceName) ? fb.InstanceName : instanceName + "." + fb.InstanceName;
                    // Rebase the step so it is local to the nested schematic, whose own blocks
                    // start at 1. Example: a user block covering 10 to 15 and a step of 12 give 12
                    // - 10 + 1 = 3 inside it.
                    currentOrderOfExecution = orderOfExecution - (int) fb.OrderOfExecutionRange.Item1 + 1;
                    SafetyApplication nextApp;
                    // Once one level of the path comes from a library, parentLibId stays set, so
                    // every deeper schematic is looked up in that same library rather than in the
                    // project.
                    if (Guid.Empty != parentLibId || !fb.UserFunctionBlock.IsLibraryGuidEmpty)
                    {
                        //The app is from a library.
                        if (Guid.Empty == parentLibId)
                        {
                            parentLibId = fb.UserFunctionBlock.LibraryGuid;
                        }
                        nextApp = spn.UserFbLibraryHandler.GetModel(parentLibId, fb.UserFunctionBlock.SchematicGuid);

                        var library = spn.UserFbLibraryHandler.GetUserFbLibraryById(parentLibId);
                        // A library that is not built for debugging cannot be entered. The search
                        // stops at the parent user block, and the unchanged step is returned so
                        // that the parent and the block are highlighted in place of the inner
                        // logic.
                        if (!library.Debug)
                        {
                            //A c# UserFB is found in the current iteration path. I.e. We load the ufb into the parent 'spoofed' model, and break the iteration path.
                            ufb = (UserFunctionBlock)parent;
                            if (ufb?.SchematicGuid != null || parent == null)
                            {
                                sfn = dsl.GetSafetyFileNodeByModel(app);
                                  
                            }
                            //Returning the unchanged order of execution will show the ufb and the parent, thus spoofing the c# block debugging!
                            debuggable = false;
                            // The returned step is always nonzero here, so the caller stops
                            // searching. Because debuggable is false, the caller does not open a
                            // temporary library view for it.
                            return orderOfExecution;
                        }
                    }
                    else
                    {
                        //The app is from the same Project, same residing application.
                        nextApp = spn.UserFbHandler.GetModel(fb.UserFunctionBlock.SchematicGuid);
                    }
                    return CalculateOrderOfExecution(nextApp, spn, dsl, currentOrderOfExecution, fb, fb.UserFunctionBlock.SchematicGuid, ref parentLibId, out sfn, out ufb,  out debuggable,
                        ref instanceName);
                }
                //We hold the target application. Finally calculate the corresponding orderExecution
                currentOrderOfExecution = orderOfExecution;
                // A non-empty schematic guid means this level was reached through a user block.
                // The file node then comes from the user block handler, and the block that led
                // here is reported as the enclosing user block.
                if (schematicGuid != Guid.Empty)
                {
                    //This application is a ufb. we need to create a new Document view out of it.
                    sfn = spn.UserFbHandler.GetSafetyFileNodeByGuid(schematicGuid);
                    ufb = (UserFunctionBlock)parent;
                }
                else
                {
                    //this application is from the main Project.
                    sfn = dsl.GetSafetyFileNodeByModel(app);
                }

               return currentOrderOfExecution;
            }
            return 0;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);
            // This uses the same conditions as the cycle step, so both commands are enabled and
            // disabled together.
            Enabled = safetyProject != null && safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.StoredTargetSystemConfig != null
                      && safetyProject.TargetSystemHandler.StoredTargetSystemConfig.CanSaveBinFile && safetyProject.TargetSystemHandler.IsDebuggerViewActivated
                      && !safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning;

            Visible = true;
            Checked = false;
        }
    }

    /// <summary>
    /// Handler for the EditTwinSAFEGroupOrder command
    /// </summary>
    internal class EditTwinSAFEGroupOrderCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public EditTwinSAFEGroupOrderCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.EditGroupOrderCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            var safetyProjectNode = GetSelectedSafetyProject(true);
            if (safetyProjectNode != null)
            {
                Visible = true;
                Supported = true;
                // Reordering groups needs at least two applications, offline mode and an
                // HSafetyPLC target. The type check on SafetyDsl keeps the cast in Invoke from
                // failing.
                Enabled = safetyProjectNode.ApplicationLanguageHandler != null && safetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage != null &&
                          safetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is SafetyDsl &&
                          safetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage.GetAllApplicationNames().Count() > 1 && safetyProjectNode.TargetSystemHandler != null &&
                          !safetyProjectNode.TargetSystemHandler.IsOnlineViewActivated && safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig != null &&
                          safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType == TargetSystemTypeEnum.HSafetyPLC;
                return;
            }

            Visible = false;
            Enabled = false;
            Supported = false;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryText()
        {
            Text = Resources.GeneralStrings_EditGroupOrder;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            var safetyProjectNode = GetSelectedSafetyProject(true);
            if (safetyProjectNode != null)
            {
                ((SafetyDsl) safetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).ChangeTwinSAFEGroupOrderIDs();
            }
        }
    }

    /// <summary>
    /// Handler for the export project command.
    /// </summary>
    internal class ExportProjectMenuMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public ExportProjectMenuMenuCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.ExportProjectMenuCmdId)
        {
            // The text is set once in the constructor because this entry only groups the export
            // submenu and has no query handlers.
            Text = Resources.Command_Text_ExportProject;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            // Does nothing.
        }
    }

    /// <summary>
    /// Handler for the export project as xml command.
    /// </summary>
    internal class ExportProjectXmlMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public ExportProjectXmlMenuCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.ExportXmlCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);
            if (safetyProject != null)
            {
                Visible = true;
                Supported = true;
                Enabled = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.ActiveTargetSystemConfig != null &&
                          safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile;
                return;
            }
            Visible = false;
            Enabled = false;
            Supported = false;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryText()
        {
            Text = Resources.Command_Text_ExportProjectXml;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            var safetyProject = GetSelectedSafetyProject(true);
            // Both XML exporter types are offered, so the export can write either format.
            safetyProject?.Export(new List<Type>
            {
                typeof(Tc2XmlExporter),
                typeof(Tc3XmlExporter)
            });
        }
    }

    /// <summary>
    /// Handler for the export project as bin command
    /// </summary>
    internal class ExportProjectBinMenuCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public ExportProjectBinMenuCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.ExportBinCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);
            if (safetyProject != null)
            {
                Visible = true;
                Supported = true;
                Enabled = safetyProject.TargetSystemHandler != null && safetyProject.TargetSystemHandler.ActiveTargetSystemConfig != null &&
                          safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.CanSaveBinFile;
                return;
            }
            Visible = false;
            Enabled = false;
            Supported = false;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryText()
        {
            Text = Resources.Command_Text_ExportProjectBinary;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            var safetyProjectNode = GetSelectedSafetyProject(true);
            safetyProjectNode?.Export(new List<Type>
            {
                typeof(BinaryExporter)
            });
        }
    }

    /// <summary>
    /// Handler for the fw update wizard command.
    /// </summary>
    internal class FwUpdateWizardCommand : TcSelectionDependingOleMenuCommand
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public FwUpdateWizardCommand(SafetyApplicationLanguagePackage package) : base(package, Constants.FwUpdateWizardCmdId)
        {
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void QueryStatus()
        {
            bool enabled = false;
            try
            {
                var sysManagers = GetSystemManagers();
                // The wizard is shown only when at least one system manager exists.
                enabled = sysManagers != null && sysManagers.Any();
            }
            catch (Exception)
            {
                //This could happen because we get the system managers.
                //Eg. Because a handler is not initialized because the project is not a Safetyproject and the packet does not know how to handle it.
            }

            Visible = enabled;
            Enabled = enabled;
            Supported = true;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void Invoke(EventArgs e)
        {
            try
            {
                // Holding Alt, Ctrl and Shift together, and no other modifier, opens the hidden
                // key dialog before the wizard starts.
                bool hiddenKeyvalues = (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift) == Keyboard.Modifiers;

                var sysManagers = GetSystemManagers();
                if (sysManagers == null || !sysManagers.Any())
                {
                    return;
                }

                HashSet<string> toleratedPrjs = null;
                if (hiddenKeyvalues)
                {
                    string keyvalues = null;
                    // Cancelling the key dialog cancels the whole wizard.
                    if (System.Windows.Forms.DialogResult.OK != HiddenKeyDialog.ShowModal(out keyvalues))
                    {
                        return;
                    }
                    if (keyvalues != null)
                    {
                        // The keys are separated by spaces, and empty entries are dropped, so
                        // repeated spaces add no empty project names. Without keys the set stays
                        // null.
                        toleratedPrjs = new HashSet<string>(keyvalues.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    }
                }

                FwUpdateWizard wizard = new FwUpdateWizard(package, sysManagers);
                wizard.Run(toleratedPrjs);
            }
            catch (Exception )
            {
                //This could happen because we get the system managers.
                //Eg. Because a handler is not initialized because the project is not a Safetyproject and the packet does not know how to handle it.
            }
        }
    }


}
