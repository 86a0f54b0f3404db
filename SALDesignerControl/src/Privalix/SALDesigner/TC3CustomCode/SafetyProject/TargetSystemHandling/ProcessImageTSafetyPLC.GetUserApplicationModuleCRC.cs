/*
 * Computes a CRC over the parameter set that describes one safety group's user application module.
 * It builds a C-compliant group name from the project folder and group caption, and uses it to get
 * the DLL path that both parameter objects are built from. It then fills the coded parameter
 * object with the delta counters, the name length, the header and source file CRCs and one byte
 * per path character. Finally it asks that object for the CRC of the uncoded set or of one of two
 * coded channels. File CRCs come from the application language's cache and are recomputed from
 * file content only when the cache yields zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// The channel argument selects the CRC variant: 0 is uncoded, 1 and 2 are the coded
        /// channels, and any other value gives 0. A null counterValues, or a missing key in it,
        /// leaves that counter at zero.
        /// </summary>
        public uint GetUserApplicationModuleCRC(SafetyFolderNode groupFolder, int channel, Dictionary<string, int> counterValues = null)
        {
            // Get group name
            String realGroupName =
                new DirectoryInfo(mSafetyProjectNode.ProjectFolder).Name
                + " Instance_" + groupFolder.Caption;
            // The group name is made C-compliant before the DLL path is derived from it, so the
            // path and its byte count follow the compliant spelling.
            realGroupName = StringValidation.MakeCCompliant(realGroupName);

            // Create coded user application parameters
            CodedUserApplicationParameter codedParameters = new CodedUserApplicationParameter(
                GetUserApplicationDLLPath(realGroupName));

            // Create coded user application name parameters
            CodedUserApplicationNameParameter codedNameParameters =
                new CodedUserApplicationNameParameter(
                GetUserApplicationDLLPath(realGroupName));


            // These three scratch values are reused for every parameter below: the name, the
            // value, and the index passed to SetIndexAndDataTypeByteLength.
            string stringValue = string.Empty;
            Int64 intValue = 0;
            Int32 byteIndex = 0;

            //////////////////////////////////////////////////////////////////////////
            // Delta Counters
            //////////////////////////////////////////////////////////////////////////


            stringValue = "InternalParameter3";
            byteIndex = 17;
            // Each parameter is registered with an index and byte length before its value is set.
            // Indices are not in order here: 17, 20, 21 and 22 are the counters, 18 is the name
            // length, 23 and 24 are the file CRCs, 19 holds the name bytes and 35 holds the CRC.
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            intValue = 0;
            // With no dictionary, or no "TcInit" entry, the value stays 0 from the reset just
            // above.
            if (counterValues != null)
            {
                if (counterValues.ContainsKey("TcInit")) intValue = counterValues["TcInit"];
            }
            codedParameters.SetUncodedValue(stringValue, intValue);


            stringValue = "InternalParameter4";
            byteIndex = 20;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            intValue = 0;
            if (counterValues != null)
            {
                if (counterValues.ContainsKey("TcInputUpdate")) intValue = counterValues["TcInputUpdate"];
            }
            codedParameters.SetUncodedValue(stringValue, intValue);

            stringValue = "InternalParameter5";
            byteIndex = 21;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            intValue = 0;
            if (counterValues != null)
            {
                if (counterValues.ContainsKey("TcOutputUpdate")) intValue = counterValues["TcOutputUpdate"];
            }
            codedParameters.SetUncodedValue(stringValue, intValue);

            stringValue = "InternalParameter6";
            byteIndex = 22;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            intValue = 0;
            if (counterValues != null)
            {
                if (counterValues.ContainsKey("TcCycleUpdate")) intValue = counterValues["TcCycleUpdate"];
            }
            codedParameters.SetUncodedValue(stringValue, intValue);

            stringValue = "NumberOfUserApplicationNameBytes";
            byteIndex = 18;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 2);
            string dllPath = GetUserApplicationDLLPath(realGroupName);
            // The value is the number of UTF-16 chars in the path, stored in 2 bytes; for example,
            // "C:\a.dll" gives 8.
            intValue = dllPath.ToCharArray().Count();
            codedParameters.SetUncodedValue(stringValue, intValue);

            stringValue = "HeaderFileCRC";
            byteIndex = 23;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            // A cached CRC of zero is treated as not yet computed, which triggers a read of the
            // header file.
            intValue = ((SafetyC)mApplicationLanguage).GetHeaderFileCRC(groupFolder.ID);
            if (intValue == 0)
            {
                try
                {
                    SafetyFileNode headerFile = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId(((SafetyC)mApplicationLanguage).GetHeaderFileId(groupFolder.ID));
                    if (headerFile != null)
                    {
                        // The text is encoded as ASCII before hashing, so any non-ASCII character
                        // is replaced by '?' and then contributes to the checksum.
                        string headerFileContent = File.ReadAllText(headerFile.Url);
                        intValue = new Crc32().ComputeChecksum(Encoding.ASCII.GetBytes(headerFileContent));
                    }
                    ((SafetyC)mApplicationLanguage).UpdateFileCRCForSafetyFileNode(headerFile, Convert.ToUInt32(intValue));
                }
                catch (Exception ex)
                {
                    // Any failure in the lookup, read or cache update is logged, and the header
                    // CRC falls back to 0.
                    Trace.WriteLine("Error Loading CRC: " + ex.Message);
                    intValue = 0;
                }
            }
            codedParameters.SetUncodedValue(stringValue, intValue);

            stringValue = "SourceFileCRC";
            byteIndex = 24;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);
            // The source file CRC follows the same cache-then-recompute path as the header CRC
            // above.
            intValue = ((SafetyC)mApplicationLanguage).GetSourceFileCRC(groupFolder.ID);
            if (intValue == 0)
            {
                try
                {
                    SafetyFileNode sourceFile = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId(((SafetyC)mApplicationLanguage).GetSourceFileId(groupFolder.ID));
                    if (sourceFile != null)
                    {
                        string sourceFileContent = File.ReadAllText(sourceFile.Url);
                        intValue = new Crc32().ComputeChecksum(Encoding.ASCII.GetBytes(sourceFileContent));
                    }
                    ((SafetyC)mApplicationLanguage).UpdateFileCRCForSafetyFileNode(sourceFile, Convert.ToUInt32(intValue));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Error Loading CRC: " + ex.Message);
                    intValue = 0;
                }
            }
            codedParameters.SetUncodedValue(stringValue, intValue);

            byteIndex = 19;

            // Every name byte is registered at index 19 with length 1, under one-based names
            // Byte_1 through Byte_n, where n is the path length.
            for (Int32 i = 1; i <= dllPath.ToCharArray().Count(); i++)
            {
                stringValue = "UserApplicationName.Byte_" + i.ToString();
                codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 1);
            }

            int userAppDLLCharIndex = 1;
            foreach (char c in dllPath.ToCharArray())
            {
                // The cast keeps only the low 8 bits of each UTF-16 char; for example, 'A' becomes
                // 65.
                byte byteValue = (byte)c;

                // Set the value of the path character into the parameter object
                stringValue = "UserApplicationName.Byte_" + userAppDLLCharIndex.ToString();
                intValue = byteValue;

                codedParameters.SetUncodedValue(stringValue, intValue);

                // Set the value of the path character into the name parameter object
                codedNameParameters.SetUncodedValue("Byte_" + userAppDLLCharIndex.ToString(), intValue);

                userAppDLLCharIndex++;
            }

            // Calculate CRC
            stringValue = "CRC";
            byteIndex = 35;
            codedParameters.SetIndexAndDataTypeByteLength(stringValue, byteIndex, 4);

            // The CRC parameter at index 35 is registered just before this point, and all other
            // values are already set.
            if (channel == 0)
            {
                // Uncoded
                return codedParameters.CalculateUncodedParametersCrc();

            }
            else if (channel == 1)
            {
                // Coded Channel 1
                return codedParameters.CalculateCodedChannel1ParametersCrc();
            }
            else if (channel == 2)
            {
                // Coded Channel 2
                return codedParameters.CalculateCodedChannel2ParametersCrc();
            }
            // Channel values other than 0, 1 and 2 fall through to here and return 0.
            return 0;
        }
    }
}
