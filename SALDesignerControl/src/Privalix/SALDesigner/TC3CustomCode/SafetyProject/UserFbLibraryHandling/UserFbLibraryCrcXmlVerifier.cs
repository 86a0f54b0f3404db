/*
 * Verifies CRC-protected user function block library XML with the model and diagram CRC
 * accumulator.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    public class UserFbLibraryCrcXmlVerifier : CrcProtectedXmlVerifier<uint>
    {
        public UserFbLibraryCrcXmlVerifier() : base(new FenteFen.SALDesigner.SafetyApplicationLanguage.ModelAndDiagramCrcAccumulator())
        {
        }
    }
}
