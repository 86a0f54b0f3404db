using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Controls;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Content of a tab of the variable mapping window: it shows data of the active diagram
    /// document, adds its own commands, and tells which reported model elements it can show.
    /// </summary>
    public abstract class DocDataRelatedControlBase : UserControl
    {
        /// <summary>
        /// The document whose data the control shows; Refresh follows a change.
        /// </summary>
        internal SafetyApplicationLanguageDocData DocData { get; set; }

        public abstract void Refresh();

        public abstract void AddCommandHandlers(IMenuCommandService menuCommandService);

        /// <summary>
        /// The elements of <paramref name="reportedElements"/> the control can navigate to.
        /// </summary>
        public abstract IEnumerable<ModelElement> GetNavigationModelElements(IEnumerable<ModelElement> reportedElements);

        public abstract void NavigateTo(IEnumerable<ModelElement> modelElements);
    }
}
