/*
 * Sets mapping parameters and returns the restore-link parameters as a list of wrappers.
 */
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public interface IRestoreLinks
    {
        void SetMappingParameters();
        List<RestoreLinksWrapper> GetRestoreLinkParameters();
    }

}
