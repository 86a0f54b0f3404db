/*
 * Reads model and diagram XML through a CRC-protected reader typed on uint. The reader's settings
 * pair a new ModelAndDiagramCrcAccumulator with the shared ModelAndDiagramCrcSettings encoding,
 * fix document conformance and turn off exceptions on CRC mismatch. Each constructor either takes
 * such settings or creates a fresh default instance.
 */
using System;
using System.IO;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(false)]
    public class ModelAndDiagramCrcXmlReaderSettings : CrcProtectedXmlReaderSettings<uint>
    {
        public ModelAndDiagramCrcXmlReaderSettings()
            : base(new ModelAndDiagramCrcAccumulator(), ModelAndDiagramCrcSettings.Encoding)
        {
            // Document conformance makes the underlying XmlReader reject fragments or more than
            // one top-level element.
            var xmlReaderSettings = new XmlReaderSettings
            {
                ConformanceLevel = System.Xml.ConformanceLevel.Document,
            };

            XmlReaderSettings = xmlReaderSettings;

            // A CRC mismatch is set not to throw, so callers cannot rely on an exception to notice
            // a changed checksum.
            ThrowExceptionOnCrcMismatch = false;
        }
    }

    [CLSCompliant(false)]
    public class ModelAndDiagramCrcXmlReader : CrcProtectedXmlReader<uint>
    {
        public ModelAndDiagramCrcXmlReader(Stream input)
            : this(input, new ModelAndDiagramCrcXmlReaderSettings())
        {
        }

        public ModelAndDiagramCrcXmlReader(Stream input, ModelAndDiagramCrcXmlReaderSettings settings)
            : base(input, settings)
        {
        }

        /// <summary>
        /// TextReader and URI inputs take no settings argument, so they always use default
        /// settings.
        /// </summary>
        public ModelAndDiagramCrcXmlReader(TextReader input)
            : base(input, new ModelAndDiagramCrcXmlReaderSettings())
        {
        }

        public ModelAndDiagramCrcXmlReader(string inputUri)
            : base(inputUri, new ModelAndDiagramCrcXmlReaderSettings())
        {
        }

        public ModelAndDiagramCrcXmlReader(XmlReader input)
            : this(input, new ModelAndDiagramCrcXmlReaderSettings())
        {
        }

        public ModelAndDiagramCrcXmlReader(XmlReader input, ModelAndDiagramCrcXmlReaderSettings settings)
            : base(input, settings)
        {
        }
    }
}
