/*
 * Wraps an error-list entry raised for a global variable list file and, when the entry is
 * activated, opens that file in the GVL editor. The hierarchy item given to the base constructor
 * is read back as a SafetyFileNode, and the owning project comes from that node's ProjectMgr, so
 * both lookups yield null when the item has another type. OpenDocDataEditor is protected so that
 * derived tasks, such as GlobalVariableErrorTask, can open the same editor first and then jump to
 * specific variables in it.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using EnvDTE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling
{
    /// <summary>
    /// Class: GlobalVariableListErrorTask
    /// </summary>
    public class GlobalVariableListErrorTask : global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.GeneralErrorTask
    {
        #region Properties private

        /// <summary>
        /// Property SafetyFileNode
        /// </summary>
        protected SafetyFileNode SafetyFileNode
        {
            // Null whenever HierarchyItem is not a SafetyFileNode.
            get { return this.HierarchyItem as SafetyFileNode; }
        }

        /// <summary>
        /// Property SafetyProjectNode
        /// </summary>
        protected SafetyProjectNode SafetyProjectNode
        {
            get
            {
                // Guard so the property returns null rather than dereferencing a missing file
                // node.
                if (this.SafetyFileNode == null)
                {
                    return null;
                }

                // The cast yields null when the file belongs to a project manager of another type.
                return this.SafetyFileNode.ProjectMgr as SafetyProjectNode;
            }
        }

        #endregion //Properties
        #region Constructors

        /// <summary>
        /// Constructor: GlobalVariableListErrorTask
        /// </summary>
        public GlobalVariableListErrorTask(string text, TaskErrorCategory category, string subCategory, SafetyFileNode safetyFileNode)
            : base(text, category, subCategory, safetyFileNode)
        {
            // Document is only assigned when a node exists; a null node leaves it untouched.
            if (safetyFileNode != null)
            {
                this.Document = safetyFileNode.Url;
            }
        }

        #endregion //Constructors

        #region Methods public

        /// <summary>
        /// <see cref="Utilities.VSVersionSpecific.ErrorListHandling.GeneralErrorTask.NavigateToElement"/>
        /// </summary>
        public override void NavigateToElement(ErrorListProvider errorListProvider)
        {
            // Any failure while opening is written to the trace output and swallowed, so
            // activating the entry never throws to the caller; the returned doc data is not needed
            // here.
            try
            {
                this.OpenDocDataEditor();
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine("Error: Could not navigate to GlobalVariableList");
                if (exception != null)
                {
                    System.Diagnostics.Trace.WriteLineIf(!String.IsNullOrWhiteSpace(exception.Message), exception.Message);
                    System.Diagnostics.Trace.WriteLineIf(!String.IsNullOrWhiteSpace(exception.StackTrace), exception.StackTrace);
                }
            }
        }

        #endregion //Methods

        #region Methods protected

        /// <summary>
        /// Method: OpenDocDataEditor
        /// </summary>
        protected GlobalVariableListDocData OpenDocDataEditor()
        {
            // Some checks

            // SafetyFileNode must exist
            if (this.SafetyFileNode == null)
            {
                // Each guard returns null instead of throwing, so callers must treat null as
                // nothing having been opened.
                return null;
            }

            // It must be a GVL
            if (SafetyFileType.GlobalVariableList != this.SafetyFileNode.Type)
            {
                return null;
            }

            // SafetyProjectNode must exist
            if (this.SafetyProjectNode == null)
            {
                return null;
            }

            // SafetyProjectNode's GlobalVariablesDirectory must exist
            if (this.SafetyProjectNode.GlobalVariablesDirectory == null)
            {
                return null;
            }

            // The SafetyProjectNode's GlobalVariablesDirectory must contain the SafetyFileNode 
            if (!this.SafetyProjectNode.GlobalVariablesDirectory.SafetyFileNodes.Contains(this.SafetyFileNode))
            {
                // A GVL file that is not listed in the project's global variables directory is not
                // opened, even if its type matches.
                return null;
            }

            // Actually open the GVL editor
            return GlobalVariableListDocData.Open(this.SafetyFileNode, true, true);
        }

        #endregion //Methods
    }
}
