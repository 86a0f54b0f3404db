/*
 * Builds the XML module-instance description of one group's user application for the safety PLC
 * and returns it as a string. The method first sizes a member-data area from the group's standard
 * and safety alias devices and from the saved group configurations. It then writes, in this order,
 * the data types, module identity, license, task context, interfaces, parameter definitions and
 * parameter values. Alongside the XML it fills three coded-parameter objects. Entries are
 * registered with an index and byte length while the definitions are written, their values are set
 * later, and each CRC is computed only after the values it follows have been set.
 */
#pragma warning disable //CS1591

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// Returns the module-instance XML for groupFolder. A null counterValues, or one that lacks
        /// a key, leaves out the matching counter value. A null memberDebugInfo leaves out the
        /// DataAreas section, and a null checksum leaves out the InternalParameter7 and
        /// InternalParameter8 values. The returned text comes from a reparsed XmlDocument whose
        /// declaration is rewritten to name utf-8.
        /// </summary>
        protected virtual string CreateTmiString_GroupUserApplication(
            EventArgs e,
            SafetyFolderNode groupFolder,
            Dictionary<string, int> counterValues = null,
            List<Tuple<string, string, int, int>> memberDebugInfo = null,
            byte[] checksum = null)
        {
            // Both alias lists are limited to this group folder and are used only to work out the
            // member-data area size below.
            List<SafetyAliasDevice> safetyAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(groupFolder);
            List<StandardAliasDevice> standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupFolder);

            // The prefix joins the last folder name of the project path with " Instance_" and the
            // group caption. For example, a project folder ending in "Proj" and a caption "G1"
            // give "Proj Instance_G1", which is then made C-compliant. The prefix names the
            // member-data type and selects the DLL path used for the name parameters.
            string namePrefix = $"{(new DirectoryInfo(mSafetyProjectNode.ProjectFolder)).Name} Instance_{groupFolder.Caption}";
            namePrefix = StringValidation.MakeCCompliant(namePrefix);

            // codedParameters1 collects the counters, the file CRCs, the name length, the name
            // bytes and the CRC entry. codedParameters2 receives the name bytes under "Byte_n"
            // keys, and codedParameters3 receives the InternalParameter7 bytes and its CRC. All
            // three are created before writing starts, so the registrations made in the definition
            // pass and the values set later land in the same objects.
            CodedUserApplicationParameter codedParameters1 = new CodedUserApplicationParameter(GetUserApplicationDLLPath(namePrefix));
            CodedUserApplicationNameParameter codedParameters2 = new CodedUserApplicationNameParameter(GetUserApplicationDLLPath(namePrefix));
            CodedUserApplicationSHA256ChecksumParameter codedParameters3 = 
                new CodedUserApplicationSHA256ChecksumParameter();

            // XmlWriter writes into a StringBuilder, so its declaration names utf-16; the
            // declaration is replaced after reparsing at the end of the method.
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();

            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                // The document root is TcModuleInstance. It holds a DataTypes section followed by
                // a single Module element that contains everything else.
                writer.WriteStartDocument();
                writer.WriteStartElement("TcModuleInstance");
                writer.WriteStartElement("DataTypes");

                // Declares the user event data type. Its GUID and name are written again under
                // EventClasses further down, and the two must stay identical so that the event
                // class refers to this type.
                writer.WriteStartElement("DataType");
                writer.WriteStartElement("Name");
                writer.WriteAttributeString("GUID", "15F1D115-578C-4E02-BCDA-C1B78EB523EF");
                writer.WriteString("TSPLCUserEvents");
                writer.WriteEndElement();
                writer.WriteElementString("DisplayName", "TSPLCUserEvents");

                // Defines the single event id 1 with severity Error; its display text, including
                // its printf-style placeholders, is written as a literal string.
                writer.WriteStartElement("EventId");
                writer.WriteStartElement("Name");
                writer.WriteAttributeString("Id", "1");
                writer.WriteString("TSPLCEvent_FAILSAFEASSERT");
                writer.WriteEndElement();
                writer.WriteStartElement("Displayname");
                writer.WriteAttributeString("TxtId", "");
                writer.WriteString("Fail Safe Assertion Failure in Object %s (0x%08X): id=%s");
                writer.WriteEndElement();
                writer.WriteElementString("Severity", "Error");
                writer.WriteEndElement();

                writer.WriteEndElement();

                // The standard input size counts every standard alias device in the group that has
                // at least one In IO. Each such device adds the bit size of its whole data type
                // divided by 8 with truncation, so 16 bits add 2 bytes and 12 bits add only 1.
                // When no device matches, the size is forced to 1 byte.
                uint iCteInputSize = 0;
                // Addition required for IEC62061 safety standard from version 1.2.0 onwards
                // needed for safety standard which has standard inputs as well as alias IO's
                var ccteInputDataSources = standardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0).ToList();
                if (ccteInputDataSources == null || ccteInputDataSources.Count == 0)
                {
                    iCteInputSize = 1;
                }
                else
                {
                    foreach (var cTA in ccteInputDataSources)
                    {
                        iCteInputSize += cTA.DataType.GetBitSize(DataTypeConversionTarget.CteInput) / 8;
                    }
                }

                // Same rule for standard alias devices with at least one Out IO, using the
                // CteOutput conversion target; no match gives 1 byte.
                uint iCteOutputSize = 0;
                var cteOutputDataSources = standardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0).ToList();
                if (cteOutputDataSources == null || cteOutputDataSources.Count == 0)
                {
                    iCteOutputSize = 1;
                }
                else
                {
                    foreach (var cteA in cteOutputDataSources)
                    {
                        iCteOutputSize += cteA.DataType.GetBitSize(DataTypeConversionTarget.CteOutput) / 8;
                    }
                }

                // A safety alias device counts as a source when at least one of its In IOs has a
                // SafetyAny bit set and a non-blank DataType. The 1-byte fallback applies only
                // when no device matches. If devices match but none can report an
                // ST_InputDataProvider bit size, the sum stays 0.
                uint iMultiInputTestsSize = 0;
                var solutorInputDataSources = safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0).ToList();
                if (solutorInputDataSources == null || solutorInputDataSources.Count == 0)
                {
                    iMultiInputTestsSize = 1;
                }
                else
                {
                    // Modification required for IEC62061 safety standard from version 1.2.0 onwards
                    // in addition to fsoeBytesWidth byte now need bits for inclusion in 
                    //   BOOL startup-test_SUCCESSFUL flag and in 
                    //   BOOL device_returns_valid_data_for_startup-test flag.
                    // The difference between TwinCAT version of device_returns_valid_data_for_startup-test 
                    //   is based on only using data conversion i.e. without the extra handling required to interpret the
                    //   safety mask.

                    // Safety Memory Source
                    foreach (var solutorA in solutorInputDataSources)
                    {
                        if(solutorA.DataType.CanGetBitSize(DataTypeConversionTarget.ST_InputDataProvider))
                        {
                            // Unlike the standard sizes, this sum rounds up to whole bytes: 12
                            // bits give (12 + 7) / 8 = 2 bytes, and 16 bits also give 2.
                            iMultiInputTestsSize += (solutorA.DataType.GetBitSize(DataTypeConversionTarget.ST_InputDataProvider) + 7) / 8;
                        }
                    }
                }

                // Mirror of the safety input sizing for Out IOs with a SafetyAny bit and a
                // non-blank DataType; the fallback is again 1 byte only for an empty match list.
                uint iMultiOutputTestsSize = 0;
                var solutorOutputDataSources = safetyAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0).ToList();
                if (solutorOutputDataSources == null || solutorOutputDataSources.Count == 0)
                {
                    iMultiOutputTestsSize = 1;
                }
                else
                {
                    // Modification required for IEC62061 safety standard from version 1.2.0 onwards
                    // in addition to fsoeBytesWidth byte now need bits for inclusion in 
                    //   BOOL startup-test_SUCCESSFUL flag and in 
                    //   BOOL device_returns_valid_data_for_startup-test flag.
                    // The difference between TwinCAT version of device_returns_valid_data_for_startup-test 
                    //   is based on only using data conversion i.e. without the extra handling required to interpret the
                    //   safety mask.


                    // Safety Memory Output Destination
                    foreach (var solutorA in solutorOutputDataSources)
                    {
                        if(solutorA.DataType.CanGetBitSize(DataTypeConversionTarget.ST_OutputDataDestination))
                        {
                            // Rounds up per device with the ST_OutputDataDestination target, so 9
                            // bits give 2 bytes.
                            iMultiOutputTestsSize += (solutorA.DataType.GetBitSize(DataTypeConversionTarget.ST_OutputDataDestination) + 7) / 8;
                        }
                    }
                }

                // Sums the internal inputs and outputs of every saved group configuration in the
                // project, not only this group's. Each BitSize is divided by 8 with truncation, so
                // a 1-bit item adds 0 bytes.
                uint iGroupSourceSize = 0;
                foreach (var pairGroupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    foreach (var item in pairGroupConfig.InternalGroupInputs)
                    {
                        iGroupSourceSize += (uint)item.BitSize / 8;
                    }
                    foreach (var item in pairGroupConfig.InternalGroupOutputs)
                    {
                        iGroupSourceSize += (uint)item.BitSize / 8;
                    }
                }
                // Forces at least 1 byte so the group source part is never empty.
                if (iGroupSourceSize == 0)
                {
                    iGroupSourceSize++;
                }

                // Fixed 2-byte header part added to the member-data area.
                uint fsoeHeaderSize = 2;

                // set size of member data memory area
                uint memberDataSizeInBit = (iCteInputSize
                    + iCteOutputSize
                    + iMultiInputTestsSize
                    + iMultiOutputTestsSize
                    + iGroupSourceSize
                    + fsoeHeaderSize
                    ) * 8; // in bit
                // The five parts plus the header are summed in bytes and converted to bits. For
                // example, no standard IO (1 + 1), one 12-bit safety input device (2), no safety
                // outputs (1), group inputs and outputs adding 0 bytes (1) and the header (2) give
                // 8 bytes, which is 64 bits. That value is passed here as the size of the
                // "<prefix>_MD" type.
                InsertDataTypeDefinition(namePrefix + "_MD", writer, memberDebugInfo, memberDataSizeInBit);

                // Closes DataTypes; the Module element that follows holds the identity, license,
                // context, interfaces, parameters, event classes, data areas and values.
                writer.WriteEndElement();

                // store user application module information
                writer.WriteStartElement("Module");
                // The Module GUID attribute and the CLSID text carry the same value.
                writer.WriteAttributeString("GUID", "253804A5-FF60-42B6-80FE-4AF67BABD2B9");
                writer.WriteElementString("Name", "CUserApplication");
                writer.WriteStartElement("CLSID");
                writer.WriteAttributeString("ClassFactory", "TcUserApplication");
                writer.WriteString("253804A5-FF60-42B6-80FE-4AF67BABD2B9"); // matches TE1370 library CUserApplication
                writer.WriteEndElement();

                // store license information
                writer.WriteStartElement("Licenses");
                writer.WriteStartElement("License");
                // The license id comes from GUID_SPLC_LICENSE.
                writer.WriteElementString("LicenseId", GUID_SPLC_LICENSE.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();

                // initFunc
                writer.WriteElementString("InitSequence", "SO");

                // config call
                writer.WriteStartElement("Contexts");
                writer.WriteStartElement("Context");
                writer.WriteElementString("Id", "1");
                writer.WriteStartElement("ManualConfig");
                // Context 1 is bound to the object id of the safety PLC task; the DataArea written
                // later refers to this same context id "1".
                writer.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Declares the three interfaces the module instance exposes, each by fixed GUID
                // and name.
                writer.WriteStartElement("Interfaces");
                writer.WriteStartElement("Interface");
                writer.WriteStartElement("Type");
                writer.WriteAttributeString("GUID", "00000012-0000-0000-E000-000000000064");
                writer.WriteString("ITComObject");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("Interface");
                writer.WriteStartElement("Type");
                writer.WriteAttributeString("GUID", "03000012-0000-0000-E000-000000000064");
                writer.WriteString("ITcADI");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("Interface");
                writer.WriteStartElement("Type");
                writer.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064"); //Watchpoint Interface
                writer.WriteString("ITcWatchSource");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                // objectIndex and objectName are reused for every parameter. Each definition must
                // set both before its PTCID is written and before it registers with a
                // coded-parameter object, or it would inherit the previous parameter's values.
                int objectIndex = 0;
                string objectName = string.Empty;

                writer.WriteStartElement("Parameters");

                // trace level max
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "false");
                writer.WriteAttributeString("ReadOnly", "false");
                writer.WriteElementString("Name", "TraceLevelMax");
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", "8007AE3B-86BB-40F2-B385-EF87FCC239A4");
                writer.WriteString("TcTraceLevel");
                writer.WriteEndElement();
                // This PTCID is written as a literal "#x" hex string. The later ones are written
                // as the decimal text of objectIndex, so 0x11 appears as "17".
                writer.WriteElementString("PTCID", "#x03002103");
                writer.WriteEndElement();

                // counter
                writer.WriteStartElement("Parameter");
                // bool.ToString gives "True" or "False", so it is lowercased for XML. Outside
                // debugging mode the parameter is hidden and read-only; in debugging mode it is
                // shown and editable.
                writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());

                objectName = $"InternalParameter3";
                writer.WriteElementString("Name", objectName);
                Guid objectDataTypeGuid = Guid.Empty;
                string objectDataTypeString = "UDINT";
                // The type GUID starts as Guid.Empty and is filled by looking up the type name in
                // mTcTypeDictionary; every parameter below repeats this lookup for its own type.
                this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString, ref objectDataTypeGuid);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", objectDataTypeGuid.ToString());
                writer.WriteString(objectDataTypeString);
                writer.WriteEndElement();
                objectIndex = 0x00000011;
                writer.WriteElementString("PTCID", objectIndex.ToString());
                // Registers InternalParameter3 at index 0x11 with 4 bytes, which is the size of
                // UDINT. Its value is set from counterValues["TcInit"] in the values section.
                codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                writer.WriteEndElement();

                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());

                objectName = $"InternalParameter4";
                writer.WriteElementString("Name", objectName);
                Guid objectDataTypeGuid1 = Guid.Empty;
                {
                    string objectDataTypeString1 = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString1, ref objectDataTypeGuid1);
                    writer.WriteStartElement("BaseType");
                    writer.WriteAttributeString("GUID", objectDataTypeGuid1.ToString());
                    writer.WriteString(objectDataTypeString1);
                    writer.WriteEndElement();
                    objectIndex = 0x00000014;
                    writer.WriteElementString("PTCID", objectIndex.ToString());
                    // InternalParameter4 uses index 0x14 and takes its value from the
                    // "TcInputUpdate" counter. Indexes do not follow name order: parameters 3 to 6
                    // use 0x11, 0x14, 0x15 and 0x16, while 0x12 and 0x13 belong to the name length
                    // and the name bytes.
                    codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                    writer.WriteEndElement();
                    writer.WriteStartElement("Parameter");
                    writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    objectName = $"InternalParameter5";
                    writer.WriteElementString("Name", objectName);
                    Guid objectDataTypeGuid2 = Guid.Empty;
                    {
                        string objectDataTypeString2 = "UDINT";
                        this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString2, ref objectDataTypeGuid2);
                        writer.WriteStartElement("BaseType");
                        writer.WriteAttributeString("GUID", objectDataTypeGuid2.ToString());
                        writer.WriteString(objectDataTypeString2);
                        writer.WriteEndElement();
                        objectIndex = 0x00000015;
                        writer.WriteElementString("PTCID", objectIndex.ToString());
                        // InternalParameter5 uses index 0x15 and later takes the "TcOutputUpdate"
                        // counter.
                        codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                        writer.WriteEndElement();
                        writer.WriteStartElement("Parameter");
                        writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                        writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                        objectName = $"InternalParameter6";
                        writer.WriteElementString("Name", objectName);
                        Guid objectDataTypeGuid3 = Guid.Empty;
                        {
                            string objectDataTypeString3 = "UDINT";
                            this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString3, ref objectDataTypeGuid3);
                            writer.WriteStartElement("BaseType");
                            writer.WriteAttributeString("GUID", objectDataTypeGuid3.ToString());
                            writer.WriteString(objectDataTypeString3);
                            writer.WriteEndElement();
                            objectIndex = 0x00000016;
                            writer.WriteElementString("PTCID", objectIndex.ToString());
                            // InternalParameter6 uses index 0x16 and later takes the
                            // "TcCycleUpdate" counter.
                            codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                            writer.WriteEndElement();
                            writer.WriteStartElement("Parameter");
                            writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                            writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                            objectName = $"NumberOfUserApplicationNameBytes";
                            writer.WriteElementString("Name", objectName);
                            Guid objectDataTypeGuid4 = Guid.Empty;
                            {
                                string objectDataTypeString4 = "UINT";
                                this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString4, ref objectDataTypeGuid4);
                                writer.WriteStartElement("BaseType");
                                writer.WriteAttributeString("GUID", objectDataTypeGuid4.ToString());
                                writer.WriteString(objectDataTypeString4);
                                writer.WriteEndElement();
                                objectIndex = 0x00000012;
                                writer.WriteElementString("PTCID", objectIndex.ToString());
                                // The name length is a UINT, so it is registered with 2 bytes; its
                                // value is the character count of the same DLL path whose
                                // characters are written as UserApplicationName bytes.
                                codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 2);

                                writer.WriteEndElement();
                                writer.WriteStartElement("Parameter");
                                writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                                writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                                objectName = $"HeaderFileCRC";
                                writer.WriteElementString("Name", objectName);
                                Guid objectDataTypeGuid5 = Guid.Empty;
                                {
                                    string objectDataTypeString5 = "UDINT";
                                    this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString5, ref objectDataTypeGuid5);
                                    writer.WriteStartElement("BaseType");
                                    writer.WriteAttributeString("GUID", objectDataTypeGuid5.ToString());
                                    writer.WriteString(objectDataTypeString5);
                                    writer.WriteEndElement();
                                    objectIndex = 0x00000017;
                                    writer.WriteElementString("PTCID", objectIndex.ToString());
                                    // HeaderFileCRC uses index 0x17 with 4 bytes; its value is a
                                    // stored or freshly computed CRC32 of the group's header file.
                                    codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Parameter");
                                    writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                                    writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                                    objectName = $"SourceFileCRC";
                                    writer.WriteElementString("Name", objectName);
                                    Guid objectDataTypeGuid6 = Guid.Empty;
                                    {
                                        string objectDataTypeString6 = "UDINT";
                                        this.mTcTypeDictionary.GetTypeGuid(objectDataTypeString6, ref objectDataTypeGuid6);
                                        writer.WriteStartElement("BaseType");
                                        writer.WriteAttributeString("GUID", objectDataTypeGuid6.ToString());
                                        writer.WriteString(objectDataTypeString6);
                                        writer.WriteEndElement();
                                        objectIndex = 0x00000018;
                                        writer.WriteElementString("PTCID", objectIndex.ToString());
                                        // SourceFileCRC uses index 0x18 with 4 bytes, filled the
                                        // same way from the group's source file.
                                        codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                                        writer.WriteEndElement();
                                        writer.WriteStartElement("Parameter");
                                        // The index is set before the loop, so every name byte and
                                        // the PTCID written after the loop share 0x13.
                                        objectIndex = 0x00000013;
                                        writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                                        writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                                        objectName = $"UserApplicationName";
                                        writer.WriteElementString("Name", objectName);
                                        string tdFoo = GetUserApplicationDLLPath(namePrefix);
                                        // Writes one SINT subitem per path character, numbered
                                        // from 1. A 20-character path gives Byte_1 to Byte_20, and
                                        // each is registered in codedParameters1 at 0x13 with 1
                                        // byte. The value loop further down numbers its entries
                                        // from 1 over the same string, so the names match.
                                        for (int iPos = 1; iPos <= tdFoo.ToCharArray().Count(); iPos++)
                                        {
                                            writer.WriteStartElement("SubItem");
                                            writer.WriteElementString("Name", $"Byte_{iPos}");
                                            Guid ridsA = Guid.Empty;
                                            string rsLogical = "SINT";
                                            this.mTcTypeDictionary.GetTypeGuid(rsLogical, ref ridsA);
                                            writer.WriteStartElement("Type");
                                            writer.WriteAttributeString("GUID", ridsA.ToString());
                                            writer.WriteString(rsLogical);
                                            writer.WriteEndElement();
                                            writer.WriteEndElement();
                                            objectName = $"UserApplicationName.Byte_{iPos}"; ;
                                            codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 1);
                                        }
                                        // The PTCID follows the subitems inside the same Parameter
                                        // element.
                                        writer.WriteElementString("PTCID", objectIndex.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("Parameter");
                                        writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                                        writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                                        objectName = $"CRC";
                                        writer.WriteElementString("Name", objectName);
                                        Guid rgds = Guid.Empty;
                                        {
                                            string fsr_strDataType = "UDINT";
                                            this.mTcTypeDictionary.GetTypeGuid(fsr_strDataType, ref rgds);
                                            writer.WriteStartElement("BaseType");
                                            writer.WriteAttributeString("GUID", rgds.ToString());
                                            writer.WriteString(fsr_strDataType);
                                            writer.WriteEndElement();
                                            objectIndex = 0x00000023;
                                            writer.WriteElementString("PTCID", objectIndex.ToString());
                                            // The CRC entry is registered at 0x23 with 4 bytes.
                                            // Its value is computed from codedParameters1 near the
                                            // end of the method and written to the XML, but it is
                                            // not set back into codedParameters1.
                                            codedParameters1.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                                            writer.WriteEndElement();

                                            // Comes after the last registration on
                                            // codedParameters1, so every entry exists when its
                                            // block is written. codedParameters2 is written under
                                            // the name "InternalParameters2" at index 0x72.
                                            this.WriteCodedParameters(writer, codedParameters1);
                                            this.WriteCodedParameters(writer, codedParameters2, "InternalParameters2", 0x72);

                                            writer.WriteStartElement("Parameter");
                                            // InternalParameter7 at 0x73 holds 256 / 8 = 32 USINT
                                            // subitems named Byte_0 to Byte_31, numbered from 0
                                            // unlike the name bytes, followed by a UDINT CRC. All
                                            // 33 entries are registered in codedParameters3.
                                            objectIndex = 0x73;
                                            writer.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                                            writer.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                                            writer.WriteElementString("Name", "InternalParameter7");
                                            for (uint i=0; i<256/8; i++)
                                            {
                                                writer.WriteStartElement("SubItem");
                                                writer.WriteElementString("Name", $"Byte_{i}");
                                                Guid fsr_strAliasDataTypeGuidA = Guid.Empty;
                                                string fsr_strAliasDataTypeString = "USINT";
                                                this.mTcTypeDictionary.GetTypeGuid(fsr_strAliasDataTypeString, ref fsr_strAliasDataTypeGuidA);
                                                writer.WriteStartElement("Type");
                                                writer.WriteAttributeString("GUID", fsr_strAliasDataTypeGuidA.ToString());
                                                writer.WriteString(fsr_strAliasDataTypeString);
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();
                                                objectName = $"InternalParameter7.Byte_{i}";
                                                codedParameters3.SetIndexAndDataTypeByteLength(objectName, objectIndex, 1);
                                            }
                                            writer.WriteStartElement("SubItem");
                                            writer.WriteElementString("Name", "CRC");
                                            Guid fsr_strAliasDataTypeGuidC = Guid.Empty;
                                            {
                                                string fsr_strAliasDataType = "UDINT";
                                                this.mTcTypeDictionary.GetTypeGuid(fsr_strAliasDataType, ref fsr_strAliasDataTypeGuidC);
                                                writer.WriteStartElement("Type");
                                                writer.WriteAttributeString("GUID", fsr_strAliasDataTypeGuidC.ToString());
                                                writer.WriteString(fsr_strAliasDataType);
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();
                                                objectName = $"InternalParameter7.CRC";
                                                // The CRC subitem is a UDINT and is registered with
                                                // a byte length of 4 in codedParameters3.
                                                codedParameters3.SetIndexAndDataTypeByteLength(objectName, objectIndex, 4);

                                                writer.WriteElementString("PTCID", objectIndex.ToString());

                                                writer.WriteEndElement();

                                                // Written after all 33 registrations on
                                                // codedParameters3, under the name
                                                // "InternalParameter8" at index 0x74.
                                                this.WriteCodedParameters(writer, codedParameters3, "InternalParameter8", 0x74);

                                                // Closes Parameters; the event class written next
                                                // reuses the GUID and name of the data type declared
                                                // at the start.
                                                writer.WriteEndElement();
                                                writer.WriteStartElement("EventClasses");
                                                writer.WriteStartElement("EventClass");
                                                writer.WriteStartElement("Type");
                                                writer.WriteAttributeString("GUID", "15F1D115-578C-4E02-BCDA-C1B78EB523EF");
                                                writer.WriteString("TSPLCUserEvents");
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();

                                                // DataAreas is written only when memberDebugInfo is
                                                // supplied; the same list was passed to
                                                // InsertDataTypeDefinition when the member-data type
                                                // was defined.
                                                if (memberDebugInfo != null)
                                                {
                                                    writer.WriteStartElement("DataAreas");
                                                    writer.WriteStartElement("DataArea");
                                                    writer.WriteStartElement("AreaNo");
                                                    writer.WriteAttributeString("AreaType", "OutputSrc");
                                                    writer.WriteString("13");
                                                    writer.WriteEndElement();
                                                    writer.WriteElementString("Name", "Online Data");
                                                    writer.WriteElementString("ContextId", "1");

                                                    if (memberDebugInfo != null && memberDebugInfo.Count > 0)
                                                    {
                                                        writer.WriteStartElement("Symbol");
                                                        writer.WriteAttributeString("CreateSymbol", XmlConvert.ToString(!mDebuggingMode));
                                                        writer.WriteElementString("Name", "Member Data");
                                                        writer.WriteElementString("BitOffs", XmlConvert.ToString(memberDataSizeInBit));
                                                        writer.WriteStartElement("BaseType");
                                                        writer.WriteString($".t{namePrefix}_MD");
                                                        writer.WriteEndElement();
                                                        writer.WriteEndElement();
                                                    }
                                                    writer.WriteEndElement();
                                                    writer.WriteEndElement();
                                                }
                                                writer.WriteElementString("InstanceName", "Application");
                                                // The parent object id is derived from the group
                                                // folder's relational name.
                                                writer.WriteElementString("ParentOTCID", GroupObjectId(groupFolder.GetRelationalName()).ToString());
                                                long numberValue = 0;
                                                // Every Value name below must match a Parameter or
                                                // SubItem name defined above, and each value that
                                                // enters a coded block is also set there under the
                                                // same key.
                                                writer.WriteStartElement("ParameterValues");


                                                // TraceLevelMax always gets "tlInfo" and is not part
                                                // of any coded block.
                                                writer.WriteStartElement("Value");
                                                writer.WriteElementString("Name", "TraceLevelMax");
                                                writer.WriteElementString("EnumText", "tlInfo");

                                                writer.WriteEndElement();

                                                // Counter values map as TcInit to
                                                // InternalParameter3, TcInputUpdate to 4,
                                                // TcOutputUpdate to 5 and TcCycleUpdate to 6. A
                                                // missing key writes no Value element and sets no
                                                // uncoded value for that parameter.
                                                if ((null != counterValues) && counterValues.ContainsKey("TcInit"))
                                                {
                                                    writer.WriteStartElement("Value");
                                                    objectName = $"InternalParameter3";
                                                    numberValue = 0;
                                                    numberValue = counterValues["TcInit"];
                                                    writer.WriteElementString("Name", objectName);
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters1.SetUncodedValue(objectName, numberValue);
                                                    writer.WriteEndElement();
                                                }

                                                if ((null != counterValues) && counterValues.ContainsKey("TcInputUpdate"))
                                                {
                                                    writer.WriteStartElement("Value");
                                                    objectName = $"InternalParameter4";
                                                    numberValue = 0;
                                                    numberValue = counterValues["TcInputUpdate"];
                                                    writer.WriteElementString("Name", objectName);
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters1.SetUncodedValue(objectName, numberValue);
                                                    writer.WriteEndElement();
                                                }

                                                if ((null != counterValues) && counterValues.ContainsKey("TcOutputUpdate"))
                                                {
                                                    writer.WriteStartElement("Value");
                                                    objectName = $"InternalParameter5";
                                                    numberValue = counterValues["TcOutputUpdate"];
                                                    writer.WriteElementString("Name", objectName);
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters1.SetUncodedValue(objectName, numberValue);
                                                    writer.WriteEndElement();
                                                }

                                                if ((null != counterValues) && counterValues.ContainsKey("TcCycleUpdate"))
                                                {
                                                    writer.WriteStartElement("Value");
                                                    objectName = $"InternalParameter6";
                                                    numberValue = counterValues["TcCycleUpdate"];
                                                    writer.WriteElementString("Name", objectName);
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters1.SetUncodedValue(objectName, numberValue);
                                                    writer.WriteEndElement();
                                                }

                                                writer.WriteStartElement("Value");
                                                objectName = $"HeaderFileCRC";
                                                // A stored CRC of 0 is treated as not yet computed,
                                                // so a file whose CRC32 really is 0 is read and
                                                // hashed again on each call. Otherwise the stored
                                                // value is used as it is.
                                                numberValue = ((SafetyC)mApplicationLanguage).GetHeaderFileCRC(groupFolder.ID);
                                                if (numberValue == 0)
                                                {
                                                    uint uiCRC = 0;

                                                    try
                                                    {
                                                        // The cast throws InvalidCastException if the item
                                                        // is not a SafetyFileNode, and a failed read also
                                                        // throws. Both are caught below, logged, and written
                                                        // as 0. When the node is null, uiCRC and the value
                                                        // both stay 0.
                                                        SafetyFileNode node = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId(
                                                            ((SafetyC)mApplicationLanguage).GetHeaderFileId(groupFolder.ID));

                                                        if (node != null)
                                                        {
                                                            // The CRC32 runs over the raw file bytes, and the
                                                            // result is stored back through
                                                            // UpdateFileCRCForSafetyFileNode so a later call can
                                                            // reuse it.
                                                            byte[] sourceBuffer = File.ReadAllBytes(node.Url);
                                                            Crc32 crc32 = new Crc32();
                                                            uiCRC = crc32.ComputeChecksum(sourceBuffer);

                                                            numberValue = uiCRC;
                                                        }
                                                        ((SafetyC)mApplicationLanguage).UpdateFileCRCForSafetyFileNode(
                                                            node, uiCRC);
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        Trace.WriteLine($"Error Loading CRC: {exc.Message}");
                                                        numberValue = 0;
                                                    }
                                                }
                                                writer.WriteElementString("Name", objectName);
                                                writer.WriteElementString("Value", numberValue.ToString());
                                                codedParameters1.SetUncodedValue(objectName, numberValue);
                                                writer.WriteEndElement();

                                                writer.WriteStartElement("Value");
                                                objectName = $"SourceFileCRC";
                                                // Same rule as for the header file: a stored 0
                                                // triggers a read and CRC32 of the group's source
                                                // file, and any exception results in 0.
                                                numberValue = ((SafetyC)mApplicationLanguage).GetSourceFileCRC(groupFolder.ID);
                                                if (numberValue == 0)
                                                {
                                                    uint uiCRC = 0;

                                                    try
                                                    {
                                                        SafetyFileNode node = (SafetyFileNode)mSafetyProjectNode.NodeFromItemId(
                                                            ((SafetyC)mApplicationLanguage).GetSourceFileId(groupFolder.ID));

                                                        if (node != null)
                                                        {
                                                            byte[] sourceBuffer = File.ReadAllBytes(node.Url);
                                                            Crc32 crc32 = new Crc32();
                                                            uiCRC = crc32.ComputeChecksum(sourceBuffer);

                                                            numberValue = uiCRC;
                                                        }
                                                        ((SafetyC)mApplicationLanguage).UpdateFileCRCForSafetyFileNode(
                                                            node, uiCRC);
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        Trace.WriteLine($"Error Loading CRC: {exc.Message}");
                                                        numberValue = 0;
                                                    }
                                                }
                                                writer.WriteElementString("Name", objectName);
                                                writer.WriteElementString("Value", numberValue.ToString());
                                                codedParameters1.SetUncodedValue(objectName, numberValue);
                                                writer.WriteEndElement();

                                                // Uses the same DLL path as the definitions, so the
                                                // length and the byte values match the Byte_1 to
                                                // Byte_n subitems written above.
                                                string map = GetUserApplicationDLLPath(namePrefix);

                                                writer.WriteStartElement("Value");
                                                objectName = $"NumberOfUserApplicationNameBytes";
                                                // Counts UTF-16 characters, not encoded bytes.
                                                numberValue = map.ToCharArray().Count();
                                                writer.WriteElementString("Name", objectName);
                                                writer.WriteElementString("Value", numberValue.ToString());
                                                codedParameters1.SetUncodedValue(objectName, numberValue);
                                                writer.WriteEndElement();

                                                int iIndex = 1;
                                                foreach (var Char in map.ToCharArray())
                                                {
                                                    // The cast keeps the low 8 bits in the default
                                                    // unchecked context: 'A' gives 65 and U+00E9 gives
                                                    // 233, while characters above U+00FF lose their high
                                                    // bits.
                                                    byte cDataByte = (byte)Char;
                                                    writer.WriteStartElement("Value");
                                                    objectName = $"UserApplicationName.Byte_{iIndex}";
                                                    writer.WriteElementString("Name", objectName);
                                                    numberValue = cDataByte;
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters1.SetUncodedValue(objectName, numberValue);
                                                    // Each byte is set twice: under
                                                    // "UserApplicationName.Byte_n" in codedParameters1
                                                    // and under the unprefixed "Byte_n" key in
                                                    // codedParameters2.
                                                    codedParameters2.SetUncodedValue($"Byte_{iIndex}", numberValue);
                                                    writer.WriteEndElement();
                                                    iIndex += 1;
                                                }

                                                // Values are numbered from 0 to match Byte_0 to
                                                // Byte_31, so a 32-byte checksum fills every defined
                                                // subitem. Without a checksum, neither
                                                // InternalParameter7 nor InternalParameter8 gets any
                                                // values.
                                                if (checksum != null)
                                                {
                                                    for (int i = 0; i < checksum.Length; i++)
                                                    {
                                                        writer.WriteStartElement("Value");
                                                        objectName = $"InternalParameter7.Byte_{i}";
                                                        writer.WriteElementString("Name", objectName);
                                                        numberValue = checksum[i];
                                                        writer.WriteElementString("Value", numberValue.ToString());
                                                        codedParameters3.SetUncodedValue($"InternalParameter7.Byte_{i}", numberValue);
                                                        writer.WriteEndElement();
                                                    }

                                                    writer.WriteStartElement("Value");
                                                    objectName = $"InternalParameter7.CRC";
                                                    writer.WriteElementString("Name", objectName);
                                                    // The CRC is computed from codedParameters3 after
                                                    // the checksum bytes are set and is then set as the
                                                    // CRC entry, so the SHA256 block written next
                                                    // includes it.
                                                    numberValue = codedParameters3.CalculateUncodedParametersCrc();
                                                    writer.WriteElementString("Value", numberValue.ToString());
                                                    codedParameters3.SetUncodedValue($"InternalParameter7.CRC", numberValue);
                                                    writer.WriteEndElement();
                                                    this.WriteCodedParameterSHA256Values(writer, codedParameters3, "InternalParameter8");
                                                }

                                                writer.WriteStartElement("Value");
                                                objectName = $"CRC";
                                                // Computed only after every value of
                                                // codedParameters1 in this method has been set: the
                                                // present counters, both file CRCs, the name length
                                                // and all name bytes.
                                                numberValue = codedParameters1.CalculateUncodedParametersCrc();
                                                writer.WriteElementString("Name", objectName);
                                                writer.WriteElementString("Value", numberValue.ToString());
                                                writer.WriteEndElement();
                                                // Both coded value blocks are written after the CRC
                                                // so that they follow the final values.
                                                this.WriteCodedParameterValues(writer, codedParameters1, "InternalParameters1");
                                                this.WriteCodedParameterValues(writer, codedParameters2, "InternalParameters2");

                                                // Closes ParameterValues, Module and
                                                // TcModuleInstance before the writer is disposed and
                                                // flushes into the builder.
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();
                                                writer.WriteEndElement();
                                                writer.WriteEndDocument();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After reparsing, FirstChild is the declaration written by WriteStartDocument.
            // Setting its InnerText replaces the utf-16 encoding from the StringBuilder output
            // with utf-8, and InnerXml returns the whole document including the rewritten
            // declaration.
            XmlDocument document = new XmlDocument();
            document.LoadXml(builder.ToString());
            document.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";

            return document.InnerXml;
        }

    }
}
