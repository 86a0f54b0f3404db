using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Represents a XmlSerializer for the SafetyApplicationLanguageDiagram class.
    /// </summary>
    public class SafetyApplicationLanguageDiagramSerializer
        : SafetyApplicationLanguageDiagramSerializerBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of SafetyApplicationLanguageDiagramSerializer.
        /// </summary>
        /// <remarks>
        /// This constructor is friend to the framework and is not intended to be
        /// called from user code.  It is public so it can be called from various
        /// assemblies that hosts the framework.  Misuse of this constructor can
        /// corrupt the model store.
        /// </remarks>
        public SafetyApplicationLanguageDiagramSerializer()
        {
        }
        #endregion // #region Constructor
    }
}
