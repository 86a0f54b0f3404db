using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    class DTItem
    {
        internal string Name { get; set; }

        internal int BitOffs { get; set; }

        internal int BitSize { get; set; }

        internal string DataType { get; set; }

        internal List<DTItem> SubItems { get; set; }
    }
}
