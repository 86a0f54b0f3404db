/*
 * Writer settings for CRC-protected group configuration XML that pair the shared CRC dictionary
 * with a fresh group-config accumulator and require an indented, single-rooted document.
 */
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.UInt32BasedSerialization
{
    public class GroupConfigXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public GroupConfigXmlCrcWriterSettings() : base(GroupConfigXmlCrcSettings.CrcDictionary, new GroupConfigXmlCrcAccumulator())
        {
            ConformanceLevel = System.Xml.ConformanceLevel.Document;
            Indent = true;
        }
    }
}
