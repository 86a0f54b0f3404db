using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// UInt32 accumulator for safety project files.
    /// </summary>
    public class ProjectFileCrcAccumulator : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt32Accumulator
    {
        //---------------------------------------------------------------------
        /// Contructor

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcAccumulator"/>.
        /// </summary>
        public ProjectFileCrcAccumulator()
            : base(ProjectFileCrcSettings.GeneratorPolynomial)
        {
        }
    }
}
