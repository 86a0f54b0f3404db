/*
 * Holds the fixed CRC parameters, the text encoding, and a shared dictionary of element names with
 * per-encoding CRC ids and bit lengths for global variable list XML. Field initializers build the
 * dictionary from these values, and the static constructor then fills it with the table that
 * matches the encoding's web name.
 */
using System;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.XmlCrcSerialization
{
	public static class GlobalVariableListXmlCrcSettings
	{
		#region Static fields and properties
		/// <summary>
		/// Generator polynomial of the CRC.
		/// </summary>
		public static uint GeneratorPolynomial { get { return 0x04C11DB7; } }

		/// <summary>
		/// Initial value of the CRC.
		/// </summary>
		public static uint InitialValue { get { return 0x00000000; } }

		/// <summary>
		/// Encoding used for writing and reading Xml as string.
		/// </summary>
		public static System.Text.Encoding Encoding { get { return mEncoding; } }
		
		/// <summary>
		/// CRC dictionary of ElementName <-> Crc id pairs.
		/// </summary>
		public static GlobalVariableListXmlCrcDictionary CrcDictionary { get { return mCrcDictionary; } }
		#endregion

		#region Fields
		/// <summary>
		/// Must stay declared before mCrcDictionary, because static initializers run in textual
		/// order and the dictionary's constructor would otherwise receive a null encoding.
		/// </summary>
		static System.Text.Encoding mEncoding = Encoding.UTF8;
		static GlobalVariableListXmlCrcDictionary mCrcDictionary = new GlobalVariableListXmlCrcDictionary(GlobalVariableListXmlCrcSettings.GeneratorPolynomial, GlobalVariableListXmlCrcSettings.InitialValue, GlobalVariableListXmlCrcSettings.Encoding);
		#endregion

		#region Construction and Destruction
		/// <summary>
		/// Runs after both field initializers, so CrcDictionary already exists when entries are
		/// added. UTF8 reports the web name "utf-8", so only the first table is loaded, and an
		/// encoding whose web name is neither "utf-8" nor "utf-16" leaves the dictionary empty.
		/// </summary>
		static GlobalVariableListXmlCrcSettings()
		{
			if (String.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// The third value equals the name's length in bits under the encoding. For
				// example, "Id" is 2 UTF-8 bytes, giving 16, and 4 UTF-16 bytes, giving 32 in the
				// second table.
				CrcDictionary.Add("GlobalVariables", 0x4083D8F3, 120);
				CrcDictionary.Add("Id", 0xA6B65E89, 16);
				CrcDictionary.Add("FileFormatVersion", 0x501F357D, 136);
				CrcDictionary.Add("Variable", 0x54AAAED3, 64);
				CrcDictionary.Add("Name", 0x63002595, 32);
				CrcDictionary.Add("Comment", 0x9C5689E2, 56);
				CrcDictionary.Add("SourceUsages", 0x4A4017B7, 96);
				CrcDictionary.Add("TargetUsages", 0x475ECB1A, 96);
				CrcDictionary.Add("AliasDeviceIoUsage", 0x0A53F58A, 144);
				CrcDictionary.Add("SdsId", 0xED6BED34, 40);
				CrcDictionary.Add("ChannelId", 0xE1A16AAD, 72);
				CrcDictionary.Add("FunctionId", 0xF99CB6BC, 80);
				CrcDictionary.Add("FbPortUsage", 0x15711106, 88);
				CrcDictionary.Add("GroupPortUsage", 0x43A0B222, 112);
				CrcDictionary.Add("ModelElementId", 0x3106D8D1, 112);
			}
			else if (String.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// The ids and bit lengths differ from the UTF-8 table, so any new element name
				// needs an entry in both branches.
				CrcDictionary.Add("GlobalVariables", 0xDC4E2F9B, 240);
				CrcDictionary.Add("Id", 0xD055E92B, 32);
				CrcDictionary.Add("FileFormatVersion", 0x787E8BD6, 272);
				CrcDictionary.Add("Variable", 0x816B3743, 128);
				CrcDictionary.Add("Name", 0x80D61B67, 64);
				CrcDictionary.Add("Comment", 0xD1EDCE89, 112);
				CrcDictionary.Add("SourceUsages", 0xD8443E6E, 192);
				CrcDictionary.Add("TargetUsages", 0x2428D084, 192);
				CrcDictionary.Add("AliasDeviceIoUsage", 0xF342395C, 288);
				CrcDictionary.Add("SdsId", 0x6E048FF5, 80);
				CrcDictionary.Add("ChannelId", 0xECFEC1A1, 144);
				CrcDictionary.Add("FunctionId", 0xC557162D, 160);
				CrcDictionary.Add("FbPortUsage", 0xA004806E, 176);
				CrcDictionary.Add("GroupPortUsage", 0xA85A7F13, 224);
				CrcDictionary.Add("ModelElementId", 0x5D933EC5, 224);
			}
		}
		#endregion
	}
}
