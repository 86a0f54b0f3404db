using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// The direct mappings that projects before the variable usages kept on a logic's internal IO:
    /// the IO and the channels of other devices mapped onto it. The upgrade turns each set into a
    /// variable with their usages.
    /// </summary>
    public class InternalIODirectMappings
    {
        public InternalIODirectMappings(EsiFsoeAliasDeviceIO esiFsoeAliasDeviceIO)
        {
            this.EsiFsoeAliasDeviceIO = esiFsoeAliasDeviceIO;
            this.Mappings = new List<InternalIODirectMapping>();
        }

        public EsiFsoeAliasDeviceIO EsiFsoeAliasDeviceIO { get; private set; }

        public List<InternalIODirectMapping> Mappings { get; private set; }

        /// <summary>One mapped channel: the device, the zero-based bit offset and the function id.</summary>
        public class InternalIODirectMapping
        {
            public int SdsId { get; set; }

            public int BitOffset { get; set; }

            public int FunctionId { get; set; }
        }
    }
}
