namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using AliasDeviceHandling;
    using TwinCAT.XAE.Vsx.TwinSafe;
    using TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
    using TwinCAT.XAE.Vsx.TwinSafe.FileContentTransformation;

    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        #region License handling
        /// <summary>
        /// GUID used for the SPLC license
        /// </summary>
        public static Guid GUID_SPLC_LICENSE = Guid.Parse("6B1A1BEA-F718-479D-ADC8-E6B9258E9F17");
        #endregion

        /// <summary>
        /// Returns the single safe user parameter data
        /// </summary>
        /// <param name="sad">Safety alias device object</param>
        /// <returns></returns>
        private byte[] SafeUserParamData(SafetyAliasDevice sad)
        {
            byte[] safeUserParamData = null;
            // The cast below must match the connection type. An alias device of another class with
            // an FSoE or TwinSafe SC type throws InvalidCastException.
            switch (sad.ConnectionType)
            {
                case ConnectionTypeEnum.FSoE:
                case ConnectionTypeEnum.TwinSafeScCrc1:
                case ConnectionTypeEnum.TwinSafeScCrc2:
                case ConnectionTypeEnum.TwinSafeScCrc3:
                case ConnectionTypeEnum.TwinSafeScCrc4:
                case ConnectionTypeEnum.TwinSafeScCrc5:
                case ConnectionTypeEnum.TwinSafeScCrc6:
                case ConnectionTypeEnum.TwinSafeScCrc7:
                case ConnectionTypeEnum.TwinSafeScCrc8:
                case ConnectionTypeEnum.TwinSafeScCustomCrc:
                    safeUserParamData = ((FsoeAliasDevice)sad).GetSafeUserParameterBytes();
                    break;
                case ConnectionTypeEnum.PROFIsafe:
                    safeUserParamData = ((ProfiSafeAliasDevice)sad).GetFParameterBytes();
                    break;
                default:
                    // Any other connection type stops the image build with an exception instead of
                    // producing an image without user parameters.
                    throw new NotImplementedException("The connection type is not implemented yet - TSafetyPLC.");
            }

            return safeUserParamData;
        }

        #region Coded Parameter classes
        public class CodedParameter
        {
            /// <summary>
            /// Unique parameter name
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// unique parameter id
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Unique parameter value
            /// </summary>
            public long UncodedValue { get; set; } = 0;

            /// <summary>
            /// Unique parameter data type byte length
            /// </summary>
            public int DataTypeByteLength { get; set; } = 0;

            /// <summary>
            /// Name of the first coded value (+_cc1)
            /// </summary>
            public string CodedNameCc1
            {
                get { return this.Name + "_cc1"; }
            }

            /// <summary>
            /// Name of the second coded value (+_cc2)
            /// </summary>
            public string CodedNameCc2
            {
                get { return this.Name + "_cc2"; }
            }

            /// <summary>
            /// [long] value of the firts coded value (channel 1)
            /// </summary>
            public long CodedValueCc1 { get; set; } = 0;

            /// <summary>
            /// [long] value of the second coded value (channel 2)
            /// </summary>
            public long CodedValueCc2 { get; set; } = 0;

            /// <summary>
            /// Constructor of the coded parameter
            /// </summary>
            /// <param name="name">Parameter name</param>
            /// <param name="codedValueCc1">Coded value 1</param>
            /// <param name="codedValueCc2">Coded value 2</param>
            public CodedParameter(string name, long codedValueCc1 = 0, long codedValueCc2 = 0)
            {
                this.Name = name;
                this.CodedValueCc1 = codedValueCc1;
                this.CodedValueCc2 = codedValueCc2;
            }
        }

        /// <summary>
        /// Base class to handle parameter lists of the coded process image instances
        /// </summary>
        public abstract class CodedInstanceParameter
        {
            /// <summary>
            /// All instance parameters including 
            /// </summary>
            public abstract List<CodedParameter> InstanceParameterList { get; }

            /// <summary>
            /// Coded instance parameter list without CRC
            /// </summary>
            public abstract List<CodedParameter> CodedInstanceParameterList { get; }

            /// <summary>
            /// Returns the coded parameters as single byte array
            /// </summary>
            public byte[] CodedInstanceParametersAsByteArray
            {
                get
                {
                    // Each parameter takes 16 bytes, the channel 1 value followed by the channel 2
                    // value, so 3 coded parameters give a 48-byte array. BitConverter uses the
                    // host byte order, which is little-endian on the usual .NET Framework targets,
                    // so each 8-byte value is written low byte first.
                    int ofs = 0;
                    // 2 channels with 8 byte 
                    byte[] codedParameterValues = new byte[this.CodedInstanceParameterList.Count * 8 * 2];
                    foreach (var codedParameter in this.CodedInstanceParameterList)
                    {
                        // CodedInstanceParameterList is read again here, and the subclasses build
                        // a new filtered list on every read. The list must not change between
                        // sizing the array and filling it.
                        byte[] channel1Value = BitConverter.GetBytes(codedParameter.CodedValueCc1);
                        byte[] channel2Value = BitConverter.GetBytes(codedParameter.CodedValueCc2);

                        // distances between each parameter coded data always 8 byte
                        Array.Copy(channel1Value, 0, codedParameterValues, ofs, 8);
                        ofs = ofs + 8;

                        Array.Copy(channel2Value, 0, codedParameterValues, ofs, 8);
                        ofs = ofs + 8;
                    }

                    return codedParameterValues;
                }
            }

            /// <summary>
            /// Sets the IEC-61131 offset index to the coded parameter object
            /// </summary>
            /// <param name="parameterName">Unique parameter name</param>
            /// <param name="index">Index that should be set</param>
            public void SetIndexAndDataTypeByteLength(string parameterName, int index, int datatypeByteLength)
            {
                // get the unique parameter name
                var codedParameter = this.InstanceParameterList.FirstOrDefault(cp => cp.Name == parameterName);
                // if the parameter is found
                if (codedParameter != null)
                {
                    // Unknown names are ignored silently, and only the first parameter with a
                    // matching name is updated. A misspelled name leaves Index and length at 0,
                    // which then changes the uncoded CRC without any error.
                    codedParameter.Index = index;
                    codedParameter.DataTypeByteLength = datatypeByteLength;
                }
            }

            /// <summary>
            /// Applies the uncoded value to a coded parameter and performs the coding proceedure for chanel 1/2
            /// </summary>
            /// <param name="parameterName">Unique parameter name</param>
            /// <param name="value">Uncoded parameter value</param>
            public void SetUncodedValue(string parameterName, long value)
            {
                // get the unique parameter name
                var codedParameter = this.InstanceParameterList.FirstOrDefault(cp => cp.Name == parameterName);
                // if the parameter is found
                if (codedParameter != null)
                {
                    // save the uncoded value
                    codedParameter.UncodedValue = value;
                    // set the coded values
                    this.SetCodedValues(codedParameter, value);
                }
            }

            /// <summary>
            /// Sets the coded values to the input/output parameter of both channels
            /// </summary>
            /// <param name="codedParameter">Coded element</param>
            /// <param name="x">Uncoded parameter value</param>
            private void SetCodedValues(CodedParameter codedParameter, long x)
            {
                // Both channels are derived from the same uncoded value. UncodedValue should only
                // be changed through SetUncodedValue, so that the coded pair and the uncoded CRC
                // stay consistent.
                codedParameter.CodedValueCc1 = SingleValueTransformation.TransformationChannel1(x);
                codedParameter.CodedValueCc2 = SingleValueTransformation.TransformationChannel2(x);
            }

            /// <summary>
            /// Calculates the uncoded parameter CRC. This needs to be done seperately from the 
            /// SafetyPLC instance and from each group instance.
            /// </summary>
            /// <returns></returns>
            public virtual uint CalculateUncodedParametersCrc()
            {
                // Only parameters not named "CRC" are hashed, in ascending Index order. OrderBy is
                // stable, so parameters with equal Index keep their list order. The filter runs on
                // InstanceParameterList, not the coded list, so entries left out of the coded
                // image are still covered here. These are the project name bytes in the PLC
                // instance and the standard/array lists in a group.
                var paramValuesOrdered = (from cd in this.InstanceParameterList.ToList().Where(cd => cd.Name != "CRC").ToList() select cd)
                    .OrderBy(cd => cd.Index).ToList();
                // calculate CRC over index and param value
                List<byte> allBytes = new List<byte>();

                // calculate CRC over all parameters exlcuding CRC
                foreach (var paramValue in paramValuesOrdered)
                {
                    // Per parameter, the input is the 4-byte little-endian Index followed by the
                    // lowest DataTypeByteLength bytes of the uncoded value. For example, Index 5,
                    // value 0x1234 and length 2 give 05 00 00 00 34 12. A length of 0, which is
                    // the default until SetIndexAndDataTypeByteLength runs, adds no value bytes. A
                    // length above 8 is capped at 8 by Take.
                    allBytes.AddRange(BitConverter.GetBytes(paramValue.Index));
                    allBytes.AddRange(BitConverter.GetBytes(paramValue.UncodedValue).Take(paramValue.DataTypeByteLength));
                }
                // finally add CRC offset
                var crcParam = this.InstanceParameterList.First(cd => cd.Name == "CRC");
                allBytes.AddRange(BitConverter.GetBytes(crcParam.Index));

                // calculate CRC
                CrcUInt32 crcCalculator = new Crc32Q(0u);
                var crc = crcCalculator.ComputeChecksum(allBytes.ToArray());

                return crc;
            }

            /// <summary>
            /// Calculates the coded parameter CRC for the coded parameters for momasys. 
            /// This is done over the coded exchange parameters including the constant value for
            /// for iomap segment 0
            /// </summary>
            /// <returns></returns>
            public virtual uint CalculateCodedChannel1ParametersCrc()
            {
                // crc needs to be calculated over parameter order by index
                var codedParameterList = this.CodedInstanceParameterList.ToList().Where(cd => cd.Name != "CRC").ToList();
                var codedParameterListOrdered = (from cd in codedParameterList select cd).OrderBy(cd => cd.Index).ToList();

                List<byte> allBytes = new List<byte>();

                // Add constant segment type to crc calculation
                allBytes.AddRange(BitConverter.GetBytes(113));

                // now iterate over sequential list and add all coded values
                foreach (var codedParameter in codedParameterListOrdered)
                {
                    // the order must be correct, otherwise the order wont match the momasys order
                    allBytes.AddRange(BitConverter.GetBytes(codedParameter.CodedValueCc1));
                }

                // calculate CRC of the exchange area with a start value of 0
                CrcUInt32 crcCalculator = new Crc32Q(0u);
                var crc = crcCalculator.ComputeChecksum(allBytes.ToArray());

                return crc;
            }

            /// <summary>
            /// Calculates the coded parameter CRC for the coded parameters for momasys. 
            /// This is done over the coded exchange parameters including the constant value for
            /// for iomap segment 0
            /// </summary>
            /// <returns></returns>
            public virtual uint CalculateCodedChannel2ParametersCrc()
            {
                // crc needs to be calculated over parameter order by index
                var codedParameterList = this.CodedInstanceParameterList.ToList().Where(cd => cd.Name != "CRC").ToList();
                var codedParameterListOrdered = (from cd in codedParameterList select cd).OrderBy(cd => cd.Index).ToList();

                List<byte> allBytes = new List<byte>();

                // Add constant segment type to crc calculation
                allBytes.AddRange(BitConverter.GetBytes(113));

                // now interate over sequential list and add all coded values
                foreach (var codedParameter in codedParameterListOrdered)
                {
                    // the order must be correct, otherwise the order wont match the momasys order
                    allBytes.AddRange(BitConverter.GetBytes(codedParameter.CodedValueCc2));
                }

                // calculate CRC of the exchange area with a start value of 0
                CrcUInt32 crcCalculator = new Crc32Q(0u);
                var crc = crcCalculator.ComputeChecksum(allBytes.ToArray());

                return crc;
            }
        }

        /// <summary>
        /// Coded Safety PLC parameter
        /// </summary>
        internal class CodedSafetyPLCParameter : CodedInstanceParameter
        {
            private List<CodedParameter> mCodedSafetyPLCParameterList = new List<CodedParameter>();

            public override List<CodedParameter> InstanceParameterList
            {
                get { return this.mCodedSafetyPLCParameterList; }
            }

            public override List<CodedParameter> CodedInstanceParameterList
            {
                // The project name bytes are excluded from the coded image and the coded CRCs, but
                // they remain in InstanceParameterList and so in the uncoded CRC.
                get { return this.mCodedSafetyPLCParameterList.Where(cd => !cd.Name.StartsWith("SafetyProjectName")).ToList(); }
            }

            /// <summary>
            /// Creates the coded parameter list of the Safety PLC instance
            /// </summary>
            /// <param name="tscTSafetyPLC">Target system configuration</param>
            /// <param name="safetyProjectName">Safety project name</param>
            public CodedSafetyPLCParameter(TargetSystemConfigTSafetyPLC tscTSafetyPLC, string safetyProjectName)
            {
                // The display names serve as lookup keys for SetUncodedValue and
                // SetIndexAndDataTypeByteLength. Changing a DisplayName attribute changes which
                // parameter a caller's name matches. The list order here is only the insertion
                // order; the CRCs sort by Index.
                var codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.Id).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter(tscTSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).DisplayName, 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("Map Timer Value", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("Map Execution Time", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("TSG Exchange Data Size Uncoded", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("TSG Exchange Data Size Coded", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("Number of Project CRC Slaves", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
                codedParameter = new CodedParameter("Number of Safety Project Name Bytes", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);

                // one parameter per character of the safety project name
                for (int byteNumber = 1; byteNumber <= safetyProjectName.ToCharArray().Count(); byteNumber++)
                {
                    codedParameter = new CodedParameter("SafetyProjectName.Byte_" + byteNumber.ToString(), 0, 0);
                    this.mCodedSafetyPLCParameterList.Add(codedParameter);
                }

                // The CRC calculations look this parameter up by the exact name "CRC", so it must
                // exist and keep this name.
                codedParameter = new CodedParameter("CRC", 0, 0);
                this.mCodedSafetyPLCParameterList.Add(codedParameter);
            }
        }

        /// <summary>
        /// Safe Logic Group parameter
        /// (automatically derived from the coded instance parameter base class)
        /// </summary>
        internal partial class CodedGroupParameter : CodedInstanceParameter
        {
            public override List<CodedParameter> InstanceParameterList
            {
                get { return this.mCodedGroupParameterList; }
            }

            public override List<CodedParameter> CodedInstanceParameterList
            {
                get
                {
                    // return all coded parameters except StandardInputElements / StandardOutputElements and related
                    return this.mCodedGroupParameterList.Where(
                        cd =>
                        !cd.Name.StartsWith("StandardInputElements") &&
                        !cd.Name.StartsWith("StandardOutputElements") &&
                        !cd.Name.StartsWith("NumberOfArrayElementsList") &&
                        !cd.Name.StartsWith("ArrayBaseTypesList")
                        ).ToList();
                }
            }
        }

        #endregion

        #region Protected process image helper methods
        /// <summary>
        /// The IO-Datatype representation needs to be changed from STRING [e.g. "INT"] data type representation
        /// to a momasys internal numeric [int] representation
        /// </summary>
        /// <param name="ioDataType">Unique, Localized IO datatype e.g. "BOOL"</param>
        /// <returns></returns>
        protected int ConvertIoDataTypeStringToIntRepresentation(string ioDataType)
        {
            // The numeric codes are the controller's own type identifiers and must not be
            // renumbered. The match is exact and case-sensitive, and there is no entry for "BOOL"
            // or "REAL32", so those names throw.
            switch (ioDataType)
            {
                case "BIT":
                    return 0;
                case "INT":
                    return 1;
                case "UINT":
                    return 2;
                case "DINT":
                    return 3;
                case "UDINT":
                    return 4;
                case "REAL":
                    return 5;
                case "BYTE":
                    return 6;
                default:
                    throw new NotImplementedException("Process Image: The IO-Datatype is not supported by the current TwinCAT Safety PLC version.");
            }
        }

        /// <summary>
        /// The Safety C variable datatype representation needs to be adapted accordingly
        /// </summary>
        /// <param name="ioDataType">Unique IEC-61131 Safety C datatype e.g. "safeUINT"</param>
        /// <returns></returns>
        protected string ConvertSafetyCDataTypeStringToSMRepresentation(string ioDataType)
        {
            var ioDataTypeLocalizedOrUnlocalized = string.Empty;

            // This maps the Safety C spellings, with or without the "safe" prefix, to IEC 61131
            // names. The match is case-sensitive. No 64-bit or BYTE type is accepted, and
            // unsupported types throw rather than falling back to a default.
            switch (ioDataType)
            {
                case "BOOL":
                case "safeBOOL":
                    ioDataTypeLocalizedOrUnlocalized = "BOOL";
                    break;
                case "INT8":
                case "safeINT8":
                case "SHORT":
                case "safeSHORT":
                    ioDataTypeLocalizedOrUnlocalized = "SINT";
                    break;
                case "UINT8":
                case "safeUINT8":
                case "USHORT":
                case "safeUSHORT":
                    ioDataTypeLocalizedOrUnlocalized = "USINT";
                    break;
                case "INT16":
                case "safeINT16":
                case "INT":
                case "safeINT":
                    ioDataTypeLocalizedOrUnlocalized = "INT";
                    break;
                case "UINT":
                case "safeUINT":
                case "UINT16":
                case "safeUINT16":
                    ioDataTypeLocalizedOrUnlocalized = "UINT";
                    break;
                case "DINT":
                case "safeDINT":
                case "INT32":
                case "safeINT32":
                    ioDataTypeLocalizedOrUnlocalized = "DINT";
                    break;
                case "UDINT":
                case "safeUDINT":
                case "UINT32":
                case "safeUINT32":
                    ioDataTypeLocalizedOrUnlocalized = "UDINT";
                    break;
                case "REAL32":
                case "safeREAL32":
                case "FLOAT32":
                case "safeFLOAT32":
                    ioDataTypeLocalizedOrUnlocalized = "REAL";
                    break;
                // The result is never empty, because every path either assigns a name or throws.
                default:
                    throw new NotImplementedException("Process Image: The Safety C variable type is not supported by the current TwinCAT Safety PLC version.");
            }

            return ioDataTypeLocalizedOrUnlocalized;
        }

        #endregion
    }
}
