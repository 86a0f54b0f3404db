namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Represents settings used by a <see cref="GlobalVariableListXmlCrcWriter"/> instance.</para>
    /// <para>This class inherits from, but hides members of <see cref="XmlWriterSettings"/>.</para>
    /// </summary>
    public class GlobalVariableListXmlCrcWriterSettings
        : CrcProtectedXmlWriterSettings<uint>
    {
        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcWriterSettings"/> instance.</para>
        /// </summary>
        public GlobalVariableListXmlCrcWriterSettings()
            : base(GlobalVariableListXmlCrcSettings.CrcDictionary ,new GlobalVariableListXmlCrcAccumulator())
        {
            // Writes a full document with one root, matching the Document level the reader
            // settings require.
            base.ConformanceLevel = System.Xml.ConformanceLevel.Document;
            // Indented output adds whitespace nodes, which the reader settings tell the reader to
            // skip.
            base.Indent = true;
        }
    }
}
