using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// provides dispatching functionality to various mode specific FB port assignment editors
    /// </summary>
    internal sealed class FbPortAssignmentEditor : FbPortAssignmentEditorBase
    {
        #region member variables

        // maps FB port double click action into corresponding IFbPortAssignmentEditor instance
		private Dictionary<FbPortDoubleClickAction, IFbPortAssignmentEditor> mFbPortDoubleClickActionToIFbPortAssignmentEditor;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the package instance
        /// </summary>
        internal SafetyApplicationLanguagePackage Package { get; private set; }

        /// <summary>
        /// Gets the mode of editing
        /// </summary>
        internal FbPortDoubleClickAction FbPortDoubleClickAction
        {
            get
            {
                // ChangeLink is the fallback when the package or option page is missing or holds a
                // value the enum does not define.
                FbPortDoubleClickAction fbPortDoubleClickAction = FbPortDoubleClickAction.ChangeLink;

                if (null != Package
                    && null != Package.TwinSafeOptionsGroupDiagramEditor
                    && Enum.IsDefined(typeof(FbPortDoubleClickAction), Package.TwinSafeOptionsGroupDiagramEditor.FbPortDoubleClickAction))
                {
                    fbPortDoubleClickAction = Package.TwinSafeOptionsGroupDiagramEditor.FbPortDoubleClickAction;
                }

                return fbPortDoubleClickAction;
            }
        }

        #endregion

        #region construction

        /// <summary>
        /// initializes a new instance of class <see cref="FbPortAssignmentEditor"/>
        /// </summary>
        /// <param name="safetyProjectNode">safety project node instance</param>
        /// <param name="fileNodeId">file node ID</param>
        public FbPortAssignmentEditor(SafetyProjectNode safetyProjectNode, uint fileNodeId)
        {
            if (null == safetyProjectNode)
            {
                throw new System.ArgumentNullException("safetyProjectNode");
            }

            // Zero is rejected as a file node id; the id is forwarded to the change-link editor.
            if (0 == fileNodeId)
            {
                throw new System.ArgumentException("fileNodeId");
            }

            // The package may be null after this cast; the action property then falls back to
            // ChangeLink.
            Package = safetyProjectNode.Package as SafetyApplicationLanguagePackage;

            // create port double click action to FB port assignment editor mapping
            mFbPortDoubleClickActionToIFbPortAssignmentEditor = new Dictionary<FbPortDoubleClickAction, IFbPortAssignmentEditor>();

            // Only AddNewVariable and ChangeLink are mapped; any other defined action makes the
            // lookup throw.
            mFbPortDoubleClickActionToIFbPortAssignmentEditor.Add(FbPortDoubleClickAction.AddNewVariable, new AddNewVariableFbPortEditor(safetyProjectNode));
            mFbPortDoubleClickActionToIFbPortAssignmentEditor.Add(FbPortDoubleClickAction.ChangeLink, new ChangeLinkFbPortEditor(safetyProjectNode, fileNodeId));
        }

        #endregion

        #region public methods

        /// <summary>
        /// determines whether editing of the port assignment <paramref name="port"/> is possible
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        /// <returns>
        /// true in case editing the port assignment is possible
        /// false otherwise
        /// </returns>
        public override bool CanEdit(FunctionBlockPort port)
        {
            // The editor is looked up on every call, so a change to the option takes effect
            // without creating this object again.
            IFbPortAssignmentEditor fbPortAssignmentEditor = GetActionPerformingEditor();

            return (null != fbPortAssignmentEditor && fbPortAssignmentEditor.CanEdit(port));
        }

        /// <summary>
        /// performs editing of the port assignment <paramref name="port"/>
        /// </summary>
        /// <param name="port">port instance; might be null</param>
        public override void Edit(FunctionBlockPort port)
        {
            IFbPortAssignmentEditor fbPortAssignmentEditor = GetActionPerformingEditor();

            // An unmapped action throws here, while CanEdit would throw the same way before
            // returning.
            fbPortAssignmentEditor.Edit(port);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Gets the editor that is in charge of performing the action due to user interction via
        /// mouse double click
        /// </summary>
        /// <returns>editor instance in case lookup was successful, null otherwise</returns>
        private IFbPortAssignmentEditor GetActionPerformingEditor()
        {
            FbPortDoubleClickAction fbPortDoubleClickAction = FbPortDoubleClickAction;

            IFbPortAssignmentEditor fbPortAssignmentEditor = null;
            if (!mFbPortDoubleClickActionToIFbPortAssignmentEditor.TryGetValue(fbPortDoubleClickAction, out fbPortAssignmentEditor))
            {
                // A defined action with no registered editor throws NotImplementedException
                // instead of returning null.
                throw new NotImplementedException(string.Format(ErrorLists.FbPortAssignmentEditorBase_GetActionPerformingEditorThrow, fbPortDoubleClickAction, this.GetType().Name));
            }

            return fbPortAssignmentEditor;
        }

        #endregion
    }   // internal sealed class FbPortAssignmentEditor : FbPortAssignmentEditorBase
}
