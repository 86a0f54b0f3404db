/*
 * Reads CRC-protected global variable list XML. Each constructor hands its source (a stream, a
 * text reader, a URI or an existing XmlReader) to the base reader together with a newly created
 * GlobalVariableListXmlCrcReaderSettings.
 */
using System.Xml;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
	public class GlobalVariableListXmlCrcReader : CrcProtectedXmlReader<uint>
	{
		public GlobalVariableListXmlCrcReader(Stream input)
			: base(input, new GlobalVariableListXmlCrcReaderSettings())
		{ }

		public GlobalVariableListXmlCrcReader(TextReader input)
			: base(input, new GlobalVariableListXmlCrcReaderSettings())
		{ }

		public GlobalVariableListXmlCrcReader(string inputUri)
			: base(inputUri, new GlobalVariableListXmlCrcReaderSettings())
		{ }

		/// <summary>
		/// Each reader instance gets its own settings object instead of sharing one.
		/// </summary>
		public GlobalVariableListXmlCrcReader(XmlReader input)
			: base(input, new GlobalVariableListXmlCrcReaderSettings())
		{ }
	}
}
