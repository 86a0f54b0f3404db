/*
 * Writes model and diagram XML through a CRC-protected writer typed on uint. Its settings pair the
 * shared ModelAndDiagramCrcSettings dictionary with a new ModelAndDiagramCrcAccumulator, require a
 * well-formed document and ask for indented output.
 */
using System;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(false)]
    public class ModelAndDiagramCrcXmlWriterSettings : CrcProtectedXmlWriterSettings<uint>
    {
        public ModelAndDiagramCrcXmlWriterSettings()
            : base(ModelAndDiagramCrcSettings.CrcDictionary, new ModelAndDiagramCrcAccumulator())
        {
            ConformanceLevel = System.Xml.ConformanceLevel.Document;
            Indent = true;
        }
    }

    [CLSCompliant(false)]
    public class ModelAndDiagramCrcXmlWriter : CrcProtectedXmlWriter<uint>
    {
        /// <summary>
        /// Only a MemoryStream is accepted, and each writer gets its own fresh settings.
        /// </summary>
        public ModelAndDiagramCrcXmlWriter(MemoryStream stream)
            : base(stream, new ModelAndDiagramCrcXmlWriterSettings())
        {
        }
    }
}
