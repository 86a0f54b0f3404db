using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    public partial class SelectFromlOTreeFilter
    {
        /// <summary>
        /// The object ids of the given alias devices become the ids of the items already linked.
        /// </summary>
        public void SetAliasDevicesFilter(List<SafetyAliasDevice> aliasDevices)
        {
            ObjectIDs = aliasDevices.Select(alias => alias.ObjectId).Distinct().ToList();
        }
    }
}
