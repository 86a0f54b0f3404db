/*
 * Provides a base for Solution Explorer menu commands whose status and action depend on the
 * current selection, with subclasses supplying QueryStatus and Invoke. The stored package is the
 * service source for GetService. GetSelection turns the shell's current selection into a
 * HierarchyNode. GetSelectedSafetyProject builds on it to yield the owning SafetyProjectNode,
 * optionally also requiring that the active window be of an accepted kind. GetSystemManagers
 * separately walks every solution project and collects the system manager objects it can obtain,
 * keyed by project name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;

using EnvDTE;
using EnvDTE80;

using IServiceProvider = System.IServiceProvider;
using OLEInterop = Microsoft.VisualStudio.OLE.Interop; 

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
        /// <summary>
        /// Both QueryStatus and Invoke stay abstract, so every concrete command must implement its
        /// own enable/visibility logic and its execution against the selection helpers below.
        /// </summary>
        internal abstract class TcSelectionDependingOleMenuCommand : TcOleMenuCommandBase
        {
            /// <summary>
            /// Set once by either constructor and used both as a service provider and as the owner
            /// of the command.
            /// </summary>
            protected SafetyApplicationLanguagePackage package;
            protected abstract override void QueryStatus();
            protected abstract override void Invoke(EventArgs e);

            protected TcSelectionDependingOleMenuCommand(SafetyApplicationLanguagePackage package, CommandID id)
                : base(id)
            {
                this.package = package;
            }

            /// <summary>
            /// Equivalent to the other constructor, but builds the CommandID from a menu group GUID
            /// and a numeric command id.
            /// </summary>
            protected TcSelectionDependingOleMenuCommand(SafetyApplicationLanguagePackage package, Guid menuGroup, int commandID)
                : base(new CommandID(menuGroup, commandID))
            {
                this.package = package;
            }

            /// <summary>
            /// Queries the package through System.IServiceProvider, so a package that does not
            /// implement that interface makes the cast throw.
            /// </summary>
            protected Object GetService(Type serviceType)
            {
                return ((IServiceProvider)package).GetService(serviceType);
            }

            /// <summary>
            /// Handle the selection of a HierarchyNode item from the Solution Explorer
            /// </summary>
            /// <returns>Return a HierarchyNode if there is a valid selection, otherwise return null</returns>
            protected HierarchyNode GetSelection()
            {
                HierarchyNode selectedNode = null;

                // Uses the global selection monitor rather than the package, so the selection read
                // is the shell-wide one and not limited to this package's windows.
                IVsMonitorSelection monitorSelection = (IVsMonitorSelection)Package.GetGlobalService(typeof(IVsMonitorSelection));

                // Obtain the current selection
                IntPtr selectionContainerPtr;
                uint itemId;
                IVsMultiItemSelect multiSelect;
                IntPtr hierarchyPtr;

                // The hierarchy and container pointers come back AddRef'ed, which is why each
                // non-zero pointer is released below; on any other HRESULT nothing is read and
                // null is returned.
                if (monitorSelection.GetCurrentSelection(out hierarchyPtr, out itemId, out multiSelect, out selectionContainerPtr) == VSConstants.S_OK)
                {
                    // If those items are valid, translate the output into a IVsHierarchy instance
                    if (hierarchyPtr != IntPtr.Zero)
                    {
                        // The runtime callable wrapper keeps its own reference, so the raw pointer
                        // can be released immediately after wrapping.
                        IVsHierarchy hierarchy = (IVsHierarchy)Marshal.GetTypedObjectForIUnknown(hierarchyPtr, typeof(IVsHierarchy));

                        // Release unmanaged references 
                        Marshal.Release(hierarchyPtr);

                        // At last, we can find out whether this item is a project or a file by getting a property to know whether this item is a project.
                        if (itemId != ((uint)VSConstants.VSITEMID.Selection))
                        {
                            // Single item selected.

                            object extensionObject = null;
                            // A multi-item selection reports VSITEMID.Selection and skips this
                            // block, so the method returns null whenever more than one item is
                            // selected. For a single item, the root's extensibility object is
                            // read; only an OAProject exposes the managed ProjectNode needed to
                            // resolve the item.
                            hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out extensionObject);

                            ProjectNode projectMgr = null;
                            if (extensionObject is EnvDTE.Project)
                            {
                                OAProject oaprj = extensionObject as OAProject;
                                if (oaprj != null)
                                {
                                    projectMgr = oaprj.Project;
                                }
                            }
                            if (projectMgr != null)
                            {
                                // Maps the shell item id to the node inside that project; a
                                // selection from a project not backed by OAProject leaves the
                                // result null.
                                selectedNode = projectMgr.NodeFromItemId(itemId);
                            }
                        }
                    }

                    // Release unmanaged references 
                    if (selectionContainerPtr != IntPtr.Zero)
                    {
                        // Released even when no hierarchy was returned, because the container
                        // pointer is independent of it.
                        Marshal.Release(selectionContainerPtr);
                    }
                }

                return selectedNode;
            }

            /// <summary>
            /// Returns the SafetyProjectNode owning the selected item, or null if nothing single is
            /// selected or the owner is another project type. With checkActiveDocument set, the
            /// project is also dropped when the active window is not acceptable.
            /// </summary>
            protected SafetyProjectNode GetSelectedSafetyProject(bool checkActiveDocument)
            {
                SafetyProjectNode projectMgr = null;
                HierarchyNode nodeMgr = GetSelection();
                if (nodeMgr != null)
                {
                    ProjectNode nodeMgrP = nodeMgr.ProjectMgr;
                    if (nodeMgrP != null)
                    {
                        // The as-cast yields null for project types other than SafetyProjectNode.
                        projectMgr = nodeMgrP as SafetyProjectNode;
                    }
                }

                if (projectMgr != null && checkActiveDocument)
                {
                    DTE dte = (DTE)projectMgr.GetService(typeof(DTE));
                    string objKind = string.Empty;
                    // Starts true so that, unless an exemption applies below, the project is
                    // discarded.
                    bool results = true;

                    try
                    {
                        Window w = dte.ActiveWindow;
                        objKind = w.ObjectKind;
                        // True when the active window shows something other than the active
                        // document; if reading the window throws, results becomes false and the
                        // project is kept.
                        results = (dte.ActiveDocument != w.Document);
                    }
                    catch (Exception)
                    {
                        results = false;
                    }

                    // Each of the three listed window object kinds exempts the window from the
                    // document test; the first comparison is case-sensitive, the other two ignore
                    // case.
                    results = results && (objKind != "{3AE79031-E1BC-11D0-8F78-00A0C9110057}");
                    results = results && (string.Compare(objKind, "{a670dbcb-6561-4900-87fd-1d347f47d8ab}", true) != 0);
                    results = results && (string.Compare(objKind, "{CF2098A1-AB04-4A52-944C-F3DB99ACD511}", true) != 0);

                    if (results)
                    {
                        // Reached only when the window is not showing the active document and its
                        // kind matches none of the three listed kinds.
                        projectMgr = null;
                    }
                }
                return projectMgr;
            }

            /// <summary>
            /// Builds a name-to-manager map of every solution project that can be cast to
            /// ITcSysManager4; the map is empty when DTE or the solution is unavailable.
            /// </summary>
            protected Dictionary<string, TCatSysManagerLib.ITcSysManager4> GetSystemManagers()
            {
                Dictionary<string, TCatSysManagerLib.ITcSysManager4> systemManagerRefs = new Dictionary<string, TCatSysManagerLib.ITcSysManager4>();

                DTE2 iDTE = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SDTE)) as DTE2;

                if (iDTE != null && iDTE.Solution != null && iDTE.Solution.Projects != null)
                {
                    foreach (EnvDTE.Project prj in iDTE.Solution.Projects)
                    {
                        if (prj != null)
                        {
                            // Determine whether or not the project is a TwinCAT XAE System Manager (TSM) Project.  Filter all of the other projects.
                            Guid prjKind;

                            // Only a Kind that parses as a GUID and differs from
                            // ProjectNode.GuidTwinCATProject is skipped, so a project whose Kind
                            // is not a GUID still goes on to the checks below.
                            if (Guid.TryParse(prj.Kind, out prjKind))
                            {
                                if (!ProjectNode.GuidTwinCATProject.Equals(prjKind))
                                {
                                    continue;
                                }
                            }

                            TCatSysManagerLib.ITcSysManager4 sm = null;
                            OLEInterop.IServiceProvider oleSP = iDTE as OLEInterop.IServiceProvider;

                            string filePath = string.Empty;

                            try
                            {
                                // Reading FileName can throw for some project types, and such
                                // projects are skipped.
                                filePath = prj.FileName;
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            // Resolves the shell hierarchy from the project's file path; a null
                            // result leaves sm null and the project is not added.
                            IVsHierarchy iVsHier = VsShellUtilities.GetProject(new ServiceProvider(oleSP), filePath);

                            if (iVsHier != null)
                            {
                                object propValue = null;

                                if (ErrorHandler.Succeeded(iVsHier.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_TypeName, out propValue)))
                                {
                                    string propValueString = propValue as string;

                                    if (!string.IsNullOrWhiteSpace(propValueString))
                                    {
                                        // Only hierarchies reporting this exact, case-sensitive
                                        // type name are treated as system managers.
                                        if (propValueString == "TCatSysMan")
                                        {
                                            // This is a TCatSysMan

                                            IntPtr iUnk = IntPtr.Zero;

                                            try
                                            {
                                                // The COM identity of the hierarchy is queried for
                                                // ITcSysManager4; a failed cast throws and is turned
                                                // into null.
                                                iUnk = Marshal.GetIUnknownForObject(iVsHier);
                                                sm = Marshal.GetTypedObjectForIUnknown(iUnk, typeof(TCatSysManagerLib.ITcSysManager4)) as TCatSysManagerLib.ITcSysManager4;
                                            }
                                            catch (Exception)
                                            {
                                                sm = null;
                                            }
                                            finally
                                            {
                                                // Balances the AddRef from GetIUnknownForObject
                                                // whether or not the cast succeeded.
                                                if (iUnk != IntPtr.Zero)
                                                {
                                                    Marshal.Release(iUnk);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (sm != null)
                            {
                                // Dictionary.Add throws ArgumentException if two collected
                                // projects share the same Name.
                                systemManagerRefs.Add(prj.Name, sm);
                            }
                        }
                    }
                }

                return systemManagerRefs;
            }

        }
    }
