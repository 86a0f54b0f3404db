/*
 * Declares partial class CodedTypeH with only an empty public parameterless constructor.
 */
using System.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public partial class CodedTypeH
    {
        /// <summary>
        /// Empty body; any field initializers run before it.
        /// </summary>
        public CodedTypeH()
        {

        }
    }

}
