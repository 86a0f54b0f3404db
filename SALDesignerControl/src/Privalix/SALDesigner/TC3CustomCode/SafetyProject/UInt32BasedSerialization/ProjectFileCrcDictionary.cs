using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Crc dictionary for safety project files.
    /// </summary>
    public class ProjectFileCrcDictionary : CrcDictionary<uint>
    {
        //-----------------------------------------------------------------
        /// Constructors


        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcDictionary"/>.
        /// </summary>
        public ProjectFileCrcDictionary(uint generatorPolynomial, uint initialValue, Encoding encoding)
            : base(generatorPolynomial, initialValue, encoding)
        {
        }
    }
}
