/*
 * Writer settings for user function block library XML, joining the library CRC dictionary to the
 * model and diagram accumulator.
 */
using System;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    [CLSCompliant(false)]
    public class UserFbLibraryCrcXmlWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public UserFbLibraryCrcXmlWriterSettings()
            : base(UserFbLibraryCrcSettings.CrcDictionary,
            new FenteFen.SALDesigner.SafetyApplicationLanguage.ModelAndDiagramCrcAccumulator())
        {
            // Document conformance makes the writer require a well-formed document with one root
            // element.
            this.ConformanceLevel = ConformanceLevel.Document;
            this.Indent = true;
        }
    }
}
