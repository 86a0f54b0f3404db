namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
    using System.IO;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

    /// <summary>
    /// <para>Provides a fast, non-cached, forward-only way of generating XML streams that contain Crc protected XML Crc values.</para>
    /// </summary>
    public class GlobalVariableListXmlCrcWriter
        : CrcProtectedXmlWriter<uint>
    {
        /// <summary>
        /// <para>Initializes a new <see cref="GlobalVariableListXmlCrcWriter"/> instance.</para>
        /// </summary>
        /// <param name="stream">The stream to which you want to write the XML.</param>
        public GlobalVariableListXmlCrcWriter(MemoryStream stream)
            : base(stream, new GlobalVariableListXmlCrcWriterSettings())
        {
        }
    }
}
