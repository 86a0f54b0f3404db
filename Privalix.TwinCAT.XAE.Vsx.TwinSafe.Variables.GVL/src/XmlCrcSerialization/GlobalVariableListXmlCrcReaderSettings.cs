namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Represents settings used by a <see cref="GlobalVariableListXmlCrcReader"/> instance.</para>
    /// <para>This class inherits from, but hides members of <see cref="XmlReaderSettings"/>.</para>
    /// </summary>
    public class GlobalVariableListXmlCrcReaderSettings
        : CrcProtectedXmlReaderSettings<uint>
    {
        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcReaderSettings"/> instance.</para>
        /// </summary>
        public GlobalVariableListXmlCrcReaderSettings()
            : base(new GlobalVariableListXmlCrcAccumulator(), GlobalVariableListXmlCrcSettings.Encoding)
        {
            // These settings replace the base reader settings; without IgnoreWhitespace,
            // whitespace nodes from the indented writer would be seen while loading.
            System.Xml.XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Document level needs exactly one root element, so fragments are refused when
            // loading.
            xmlReaderSettings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
            xmlReaderSettings.IgnoreWhitespace = true;
            base.XmlReaderSettings = xmlReaderSettings;
        }
    }
}
