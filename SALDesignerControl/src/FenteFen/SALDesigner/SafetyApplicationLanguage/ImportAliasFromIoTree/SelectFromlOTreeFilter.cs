using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// What the import dialog offers: the alias device types that can be created and the object
    /// ids of the I/O items that are already linked (shown ticked and locked).
    /// </summary>
    public partial class SelectFromlOTreeFilter
    {
        public List<AliasDeviceType> AllowedTypes { get; set; }

        public List<uint> ObjectIDs { get; set; }
    }
}
