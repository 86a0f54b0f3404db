using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// A task item command to navigate from the Error List to the Variable Mapping Tool Window specified by the task item.
    /// </summary>
    internal class VariableMappingNavigationCommand : TaskMenuCommand
    {
        #region members

        /// <summary>
        /// All four fields are set once in the constructor and are never null, since the
        /// constructor rejects null arguments.
        /// </summary>
        private ModelElementLocator mLocator;
        private Diagram mTargetDiagram;
        private VariableMappingToolWindow mVariableMappingToolWindow;
        private IEnumerable<ModelElement> mReportedElements;

        #endregion

        #region construction

        public VariableMappingNavigationCommand(ModelElementLocator locator, Diagram targetDiagram,
            VariableMappingToolWindow variableMappingToolWindow, IEnumerable<ModelElement> reportedModelElements, int priority)
            : base(priority)
        {
            if (locator == null)
            {
                throw new ArgumentNullException("locator");
            }

            if (targetDiagram == null)
            {
                throw new ArgumentNullException("targetDiagram");
            }

            if (variableMappingToolWindow == null)
            {
                throw new ArgumentNullException("variableMappingToolWindow");
            }

            if (reportedModelElements == null)
            {
                throw new ArgumentNullException("reportedModelElements");
            }

            this.mLocator = locator;
            this.mTargetDiagram = targetDiagram;
            this.mVariableMappingToolWindow = variableMappingToolWindow;
            this.mReportedElements = reportedModelElements;
        }

        #endregion

        #region overrides

        /// <summary>
        /// The text to show in the task list to the user: the name of the tool window
        /// </summary>
        public override string MenuText
        {
            get
            {
                return this.mVariableMappingToolWindow.WindowTitle;
            }
        }

        /// <summary>
        /// Navigate to the tool window specified by the task item.
        /// </summary>
        public override void DoCommand()
        {
            // The diagram is opened in its primary view first; the tool window is shown only when
            // that navigation succeeds.
            Guid primaryView = VSConstants.LOGVIEWID_Primary;
            if (this.mLocator.NavigateTo(primaryView, this.mTargetDiagram))
            {
                this.mVariableMappingToolWindow.Show();
                // The tool window must be shown before it navigates so the selection lands in a
                // visible window.
                this.mVariableMappingToolWindow.NavigateTo(this.mReportedElements);
            }
        }

        #endregion
    }
}
