
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// This class provides the functionalitiy to create an header for a group file.
    /// </summary>
    public class SafetyCHeaderGroup : SafetyCHeader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyCHeaderGroup"/> class.
        /// </summary>
        /// <param name="sfn">The sfn.<see cref="SafetyFileNode" /></param>
        /// <param name="spn">The spn.<see cref="SafetyProjectNode"/></param>
        public SafetyCHeaderGroup(SafetyFileNode sfn, SafetyProjectNode spn) : base(sfn, spn)
        {
        }
    }
}
