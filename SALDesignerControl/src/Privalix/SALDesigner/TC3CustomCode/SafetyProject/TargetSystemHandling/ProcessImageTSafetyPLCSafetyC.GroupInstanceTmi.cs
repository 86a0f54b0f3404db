/*
 * Generates the module-instance XML that describes one safety group for a safety PLC target. It
 * first sums internal exchange bit sizes over the saved groups, ordered by GroupOrderId. It then
 * writes hidden parameter declarations, data areas for standard, group-info, safety and internal
 * channels, and finally the parameter values. Each name, PTCID and byte length is registered with
 * coded collectors, which later receive the matching values so a CRC can be formed. Type
 * declarations met in the data areas collect in a separate document and are spliced into the
 * leading DataTypes element at the end. Class size fields grow while the data areas are written
 * and are read back as length values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using Privalix.SALDesigner.TC3CustomCode.BaseDataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal partial class ProcessImageTSafetyPLCSafetyC : ProcessImageTSafetyPLC
    {
        /// <summary>
        /// Builds one group's module-instance XML. The order is parameter declarations, then data
        /// areas, then parameter values. Every declared parameter gets an uncoded value through
        /// SetUncodedValue before the CRC near the end is computed, so a parameter added in one
        /// section must also be added in the other. Returns an empty string when the group has no
        /// saved configuration.
        /// </summary>
        protected override string CreateTmiString_GroupInstance(EventArgs e, SafetyFolderNode groupFolder)
        {
            // get group configuration
            GroupConfig groupConfig;
            // Without a saved configuration there is nothing to describe. The caller gets an empty
            // string instead of an exception.
            if (!mSafetyProjectNode.GroupConfigHandler.TryGetGroupConfig(groupFolder.ID, out groupConfig))
            {
                // On this path nothing is written and none of the class size fields is touched, so
                // they keep whatever they held before the call. The out variable groupConfig is
                // read only after this check has succeeded.
                return string.Empty;
            }

            // get alias devices
            List<SafetyAliasDevice> safetyAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(groupFolder);
            // Both lists are fetched once and reused by every later loop. Their enumeration order
            // sets the symbol order in the data areas, the DataType_n numbering in the element
            // lists and the byte offsets recorded for error ports. A loop that filters or orders
            // them differently pairs names and values differently, which is why the filters below
            // are repeated word for word.
            List<StandardAliasDevice> standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupFolder);

            // calculate bit offsets and bit size
            int groupId = groupConfig.GroupGeneralConfig.GroupOrderId;
            // These four accumulate bits over all saved groups and are divided by 8 only when
            // written as values. Each coded exchange entry counts 128 bits, which is 16 bytes,
            // whatever its uncoded size. Example: two earlier groups with 3 internal inputs and 2
            // outputs in total give a coded offset of 5 * 128 = 640 bits, written as 80 bytes.
            int exchangeOutDataOffset = 0;
            // Only the current group's outputs feed this size and its coded twin. A group without
            // internal outputs therefore writes 0 for both. These two values are non-zero only
            // when the loop below meets a saved group whose GroupOrderId equals this group's.
            int exchangeOutDataSize = 0;
            int exchangeOutDataOffsetCoded = 0;
            int exchangeOutDataSizeCoded = 0;

            // Groups are laid out by ascending GroupOrderId. Every earlier group adds both its
            // inputs and its outputs to the offset. The current group adds only its inputs, so its
            // outputs begin right after them. Groups with a higher order id do not count.
            foreach (GroupConfig groupConfigCurrent in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
            {
                // Strictly lower order ids only. A duplicate GroupOrderId is taken as this group
                // and would add its outputs to the size as well.
                if (groupConfigCurrent.GroupGeneralConfig.GroupOrderId < groupId)
                {
                    // consider this group for TSGExchangeOutputDataOffset
                    int bitSizeTmpInput = 0;
                    // Both temporaries end up in the same uncoded offset, so an earlier group
                    // contributes the full sum of its inputs and its outputs. Keeping them apart
                    // does not change the result.
                    int bitSizeTmpOutput = 0;
                    foreach (IoExchangeData input in groupConfigCurrent.InternalGroupInputs)
                    {
                        bitSizeTmpInput += input.BitSize;
                        // The coded offset grows per entry by a fixed 128, not by BitSize. The
                        // uncoded and coded offsets therefore diverge whenever an entry is not 128
                        // bits wide.
                        exchangeOutDataOffsetCoded += 128;
                    }
                    // Example: an earlier group with inputs of 8 and 16 bits and one 32-bit output
                    // adds 24 and then 32 to the uncoded offset, 56 bits in all. Its three entries
                    // add 3 * 128 = 384 bits to the coded offset.
                    exchangeOutDataOffset += bitSizeTmpInput;
                    foreach (IoExchangeData output in groupConfigCurrent.InternalGroupOutputs)
                    {
                        bitSizeTmpOutput += output.BitSize;
                        exchangeOutDataOffsetCoded += 128;
                    }
                    exchangeOutDataOffset += bitSizeTmpOutput;
                }
                else if (groupConfigCurrent.GroupGeneralConfig.GroupOrderId == groupId)
                {
                    // inputs of this group count for TSGExchangeOutputDataOffset, outputs for TSGExchangeOutputDataSize
                    int bitSizeTmp = 0;
                    foreach (IoExchangeData input in groupConfigCurrent.InternalGroupInputs)
                    {
                        bitSizeTmp += input.BitSize;
                        exchangeOutDataOffsetCoded += 128;
                    }
                    // Example: after 56 bits from earlier groups, this group's two inputs of 8
                    // bits each bring the uncoded offset to 72 bits, later written as 9 bytes. The
                    // same two entries add another 256 bits to the coded offset.
                    exchangeOutDataOffset += bitSizeTmp;
                    foreach (IoExchangeData output in groupConfigCurrent.InternalGroupOutputs)
                    {
                        // The size counts only this group's outputs. Inputs already went into the
                        // offset above.
                        exchangeOutDataSize += output.BitSize;
                        // Example: two outputs of 16 bits each give an uncoded size of 32 bits,
                        // written later as 4 bytes. The coded size counts 2 * 128 = 256 bits,
                        // written as 32 bytes, regardless of the uncoded widths.
                        exchangeOutDataSizeCoded += 128;
                    }
                }
            }

            // standard inputs
            CodedGroupParameter codedParams = new CodedGroupParameter(mSafetyProjectNode, groupFolder);
            // Each of these collectors later becomes its own InternalParametersN block.
            // codedParams also receives every list entry under its dotted name, so list entries
            // count toward the CRC.
            CodedGroupStandardInputElementsParameter codedStandardInputElems = new CodedGroupStandardInputElementsParameter(mSafetyProjectNode, groupFolder);
            // standard outputs
            CodedGroupStandardOutputElementsParameter codedStandardOutputElems = new CodedGroupStandardOutputElementsParameter(mSafetyProjectNode, groupFolder);
            // All five collectors are built from the same project node and group folder. In this
            // method only codedParams receives SetIndexAndDataTypeByteLength calls. The four list
            // collectors only ever get SetUncodedValue, under the short DataType_n or
            // NumberOfElements_n names instead of the dotted ones.
            CodedGroupNumberOfArrayElementsParameter codedNumberOfArrayElems = new CodedGroupNumberOfArrayElementsParameter(mSafetyProjectNode, groupFolder);
            // codedArrayBaseTimeElems receives the ArrayBaseTypesList values and is written as
            // InternalParameters5 with the number 119. codedNumberOfArrayElems receives the
            // element counts and is written as InternalParameters4 with 118.
            CodedGroupArrayBaseTypesListParameter codedArrayBaseTimeElems = new CodedGroupArrayBaseTypesListParameter(mSafetyProjectNode, groupFolder);

            // Keyed by byte offset inside the safety data areas. Dictionary.Add throws on a
            // duplicate offset, so two aliases must never end up on the same offset.
            Dictionary<uint, AliasDevice> aliasBitOffsetsStandard = new Dictionary<uint, AliasDevice>();
            // aliasBitOffsetsStandard is filled by the SafetyInputs loop and
            // channelBitOffsetsStandard by the SafetyOutputs loop. In this method only the second
            // is read back, by the ComErr, FbErr and OutErr values for safety aliases. Those ports
            // therefore find an entry only when their alias produced a SafetyOutputs symbol in
            // this same call.
            Dictionary<uint, AliasDevice> channelBitOffsetsStandard = new Dictionary<uint, AliasDevice>();

            // Type declarations are gathered separately here. After the writer finishes, they are
            // spliced into the empty DataTypes element written first.
            XmlDocument xDocDecl = new XmlDocument();
            XmlElement xRootDecl = xDocDecl.CreateElement("DataTypes");
            // xRootDecl is the element whose InnerXml is copied at the end. Fragments appended to
            // it keep the order in which each type name first appears across all data areas:
            // standard inputs, standard outputs, safety inputs, safety outputs, then internal
            // inputs and outputs.
            xDocDecl.AppendChild(xRootDecl);
            // Keeps each declared type name only once, so a type shared by several aliases is
            // declared a single time.
            SortedSet<string> nameList = new SortedSet<string>();

            // The whole document is built as text in this builder and parsed a second time at the
            // end. The returned string is produced only after that reload and splice.
            StringBuilder xmlStringBuilder = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            //---------------------------------------------------
            using (XmlWriter writer = XmlWriter.Create(xmlStringBuilder, xmlWriterSettings))
            {
                // WriteStartDocument emits the XML declaration. After the reload at the end it
                // becomes moduleInstance.FirstChild, and its text is overwritten there. Removing
                // this call would make that overwrite hit the root element instead.
                writer.WriteStartDocument();
                // The final splice finds this root with SelectSingleNode by this exact name, so
                // renaming the element here breaks that lookup and the cast that follows it.
                writer.WriteStartElement("TcModuleInstance");

                // Left empty on purpose. It is a placeholder that is filled at the end of the
                // method with the declarations from xDocDecl. It must stay the first child of
                // TcModuleInstance, because the splice addresses it as FirstChild.
                writer.WriteStartElement("DataTypes");
                writer.WriteEndElement();
                // Module stays open until almost the very end. Parameters, DataAreas,
                // InstanceName, ParentOTCID and ParameterValues are all written as its children,
                // in that order.
                writer.WriteStartElement("Module");
                // The same literal GUID is written twice, once as the Module attribute and once as
                // the CLSID text. The two writes are independent, so changing one means changing
                // both by hand.
                writer.WriteAttributeString("GUID", "2DEE137E-A94B-422D-A119-FA2854E1EC89");
                writer.WriteElementString("Name", "TwinSAFEGroup");
                writer.WriteStartElement("CLSID");
                writer.WriteAttributeString("ClassFactory", "TcTwinSAFEGroup");
                writer.WriteString("2DEE137E-A94B-422D-A119-FA2854E1EC89");
                writer.WriteEndElement();
                // License
                writer.WriteStartElement("Licenses");
                writer.WriteStartElement("License");
                writer.WriteElementString("LicenseId", GUID_SPLC_LICENSE.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteElementString("InitSequence", "SO");
                writer.WriteStartElement("Contexts");
                writer.WriteStartElement("Context");
                writer.WriteElementString("Id", "1");
                writer.WriteStartElement("ManualConfig");
                // The context points at the safety PLC task through its OTCID. Its Id of 1 is the
                // value that every DataArea below repeats as ContextId, so the two must stay
                // equal.
                writer.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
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
                writer.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064");
                writer.WriteString("ITcWatchSource");
                writer.WriteEndElement();
                writer.WriteEndElement();
                // Closes Interfaces. The three interface entries are fixed and do not depend on
                // the group or on its aliases.
                writer.WriteEndElement();

                // Every parameter below gets a fixed PTCID, passed here as bitOffset. The same
                // number is also registered with codedParams as the index, so the declaration and
                // the coded record must agree. Reusing a number across two parameters would make
                // two entries collide.
                int bitOffset = 0;
                // line holds the current parameter name and serves as the key for codedParams. The
                // value section has to build exactly the same string for every name, including the
                // dotted list names such as StandardInputElements.DataType_1.
                string line = string.Empty;

                //---------------------------------------------------
                writer.WriteStartElement("Parameters");
                // TraceLevelMax
                writer.WriteStartElement("Parameter");
                // Every parameter in this section is hidden and read-only. None of them carries a
                // value here, because all values are written later under ParameterValues.
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                writer.WriteElementString("Name", "TraceLevelMax");
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", "8007AE3B-86BB-40F2-B385-EF87FCC239A4");
                writer.WriteString("TcTraceLevel");
                writer.WriteEndElement();
                // TraceLevelMax is never registered with codedParams, so its value, tlVerbose,
                // stays outside the CRC set. Its PTCID is written as a fixed string instead of
                // from bitOffset.
                writer.WriteElementString("PTCID", "#x03002103");
                writer.WriteEndElement();
                // GroupOrderId
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "GroupOrderId";
                writer.WriteElementString("Name", line);
                Guid guidGroupOrderId = Guid.Empty;
                string strGroupOrderIdDataType = "UDINT";
                // The same pattern repeats for every scalar parameter. A type name is chosen, its
                // GUID is looked up in mTcTypeDictionary by ref, and a BaseType element is written
                // with the GUID as attribute and the name as text.
                mTcTypeDictionary.GetTypeGuid(strGroupOrderIdDataType, ref guidGroupOrderId);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidGroupOrderId.ToString());
                writer.WriteString(strGroupOrderIdDataType);
                writer.WriteEndElement();
                // The PTCIDs do not rise in declaration order (54, 49, 55, 65, 81 and so on). Each
                // value is later handed over by name through SetUncodedValue, so the declaration
                // order here does not have to follow the PTCID order.
                bitOffset = 54;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                // The third argument is the byte length of the value, 4 for UDINT and 1 for BOOL.
                // It has to match the declared BaseType, or the coded layout will not fit the
                // value.
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // ErrAckOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                // Each group port gets an offset, a connected flag and an is-standard flag. ErrAck
                // and Run also get a group order id. The PTCIDs run in parallel in the port order
                // ErrAck, Run, ComErr, FbErr, OutErr: offsets 49 to 53, connected flags 65 to 69,
                // standard flags 81 to 85.
                line = "ErrAckOffset";
                writer.WriteElementString("Name", line);
                Guid guidErrAckOffset = Guid.Empty;
                string strErrAckOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strErrAckOffsetDataType, ref guidErrAckOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidErrAckOffset.ToString());
                writer.WriteString(strErrAckOffsetDataType);
                writer.WriteEndElement();
                bitOffset = 49;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // ErrAckGOID
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "ErrAckGOID";
                writer.WriteElementString("Name", line);
                Guid guidErrAckGOID = Guid.Empty;
                string strErrAckGOIDDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strErrAckGOIDDataType, ref guidErrAckGOID);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidErrAckGOID.ToString());
                writer.WriteString(strErrAckGOIDDataType);
                writer.WriteEndElement();
                // ErrAckGOID takes 55, between GroupOrderId at 54 and RunGOID at 56. These are the
                // only three order-id entries.
                bitOffset = 55;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // ErrAckConnected
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "ErrAckConnected";
                writer.WriteElementString("Name", line);
                Guid guidErrAckConnected = Guid.Empty;
                string strErrAckConnectedDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strErrAckConnectedDataType, ref guidErrAckConnected);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidErrAckConnected.ToString());
                writer.WriteString(strErrAckConnectedDataType);
                writer.WriteEndElement();
                bitOffset = 65;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                // BOOL flags register a length of 1 byte. Their values are later written as
                // EnumText TRUE or FALSE, not as a Value element, while the coded set gets 1 or 0.
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // IsErrAckStandard
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "IsErrAckStandard";
                writer.WriteElementString("Name", line);
                Guid guidIsErrAckStandard = Guid.Empty;
                string strIsErrAckStandardDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strIsErrAckStandardDataType, ref guidIsErrAckStandard);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidIsErrAckStandard.ToString());
                writer.WriteString(strIsErrAckStandardDataType);
                writer.WriteEndElement();
                bitOffset = 81;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // RunOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "RunOffset";
                writer.WriteElementString("Name", line);
                Guid guidRunOffset = Guid.Empty;
                string strRunOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strRunOffsetDataType, ref guidRunOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidRunOffset.ToString());
                writer.WriteString(strRunOffsetDataType);
                writer.WriteEndElement();
                bitOffset = 50;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // RunGOID
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "RunGOID";
                writer.WriteElementString("Name", line);
                Guid guidRunGOID = Guid.Empty;
                string strRunGOIDDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strRunGOIDDataType, ref guidRunGOID);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidRunGOID.ToString());
                writer.WriteString(strRunGOIDDataType);
                writer.WriteEndElement();
                bitOffset = 56;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // RunConnected
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "RunConnected";
                writer.WriteElementString("Name", line);
                Guid guidRunConnected = Guid.Empty;
                string strRunConnectedDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strRunConnectedDataType, ref guidRunConnected);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidRunConnected.ToString());
                writer.WriteString(strRunConnectedDataType);
                writer.WriteEndElement();
                bitOffset = 66;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // IsRunStandard
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "IsRunStandard";
                writer.WriteElementString("Name", line);
                Guid guidIsRunStandard = Guid.Empty;
                string strIsRunStandardDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strIsRunStandardDataType, ref guidIsRunStandard);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidIsRunStandard.ToString());
                writer.WriteString(strIsRunStandardDataType);
                writer.WriteEndElement();
                bitOffset = 82;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // ComErrOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                // ComErr, FbErr and OutErr declare no GOID entry, unlike ErrAck and Run. In the
                // value section their offsets come from standard output offsets or from safety
                // output positions. ErrAck and Run use standard input offsets only.
                line = "ComErrOffset";
                writer.WriteElementString("Name", line);
                Guid guidComErrOffset = Guid.Empty;
                string strComErrOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strComErrOffsetDataType, ref guidComErrOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidComErrOffset.ToString());
                writer.WriteString(strComErrOffsetDataType);
                writer.WriteEndElement();
                bitOffset = 51;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // ComErrConnected
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "ComErrConnected";
                writer.WriteElementString("Name", line);
                Guid guidComErrConnected = Guid.Empty;
                string strComErrConnectedDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strComErrConnectedDataType, ref guidComErrConnected);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidComErrConnected.ToString());
                writer.WriteString(strComErrConnectedDataType);
                writer.WriteEndElement();
                bitOffset = 67;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // IsComErrStandard
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "IsComErrStandard";
                writer.WriteElementString("Name", line);
                Guid guidIsComErrStandard = Guid.Empty;
                string strIsComErrStandardDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strIsComErrStandardDataType, ref guidIsComErrStandard);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidIsComErrStandard.ToString());
                writer.WriteString(strIsComErrStandardDataType);
                writer.WriteEndElement();
                bitOffset = 83;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // FbErrOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "FbErrOffset";
                writer.WriteElementString("Name", line);
                Guid guidFbErrOffset = Guid.Empty;
                string strFbErrOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strFbErrOffsetDataType, ref guidFbErrOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidFbErrOffset.ToString());
                writer.WriteString(strFbErrOffsetDataType);
                writer.WriteEndElement();
                bitOffset = 52;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // FbErrConnected
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "FbErrConnected";
                writer.WriteElementString("Name", line);
                Guid guidFbErrConnected = Guid.Empty;
                string strFbErrConnectedDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strFbErrConnectedDataType, ref guidFbErrConnected);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidFbErrConnected.ToString());
                writer.WriteString(strFbErrConnectedDataType);
                writer.WriteEndElement();
                bitOffset = 68;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // IsFbErrStandard
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "IsFbErrStandard";
                writer.WriteElementString("Name", line);
                Guid guidIsFbErrStandard = Guid.Empty;
                string strIsFbErrStandardDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strIsFbErrStandardDataType, ref guidIsFbErrStandard);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidIsFbErrStandard.ToString());
                writer.WriteString(strIsFbErrStandardDataType);
                writer.WriteEndElement();
                bitOffset = 84;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // OutErrOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "OutErrOffset";
                writer.WriteElementString("Name", line);
                Guid guidOutErrOffset = Guid.Empty;
                string strOutErrOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strOutErrOffsetDataType, ref guidOutErrOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidOutErrOffset.ToString());
                writer.WriteString(strOutErrOffsetDataType);
                writer.WriteEndElement();
                bitOffset = 53;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // OutErrConnected
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "OutErrConnected";
                writer.WriteElementString("Name", line);
                Guid guidOutErrConnected = Guid.Empty;
                string strOutErrConnectedDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strOutErrConnectedDataType, ref guidOutErrConnected);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidOutErrConnected.ToString());
                writer.WriteString(strOutErrConnectedDataType);
                writer.WriteEndElement();
                bitOffset = 69;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // IsOutErrStandard
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "IsOutErrStandard";
                writer.WriteElementString("Name", line);
                Guid guidIsOutErrStandard = Guid.Empty;
                string strIsOutErrStandardDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strIsOutErrStandardDataType, ref guidIsOutErrStandard);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidIsOutErrStandard.ToString());
                writer.WriteString(strIsOutErrStandardDataType);
                writer.WriteEndElement();
                bitOffset = 85;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // StandardInputsLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "StandardInputsLength";
                writer.WriteElementString("Name", line);
                Guid guidStandardInputsLength = Guid.Empty;
                string strStandardInputsLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strStandardInputsLengthDataType, ref guidStandardInputsLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidStandardInputsLength.ToString());
                writer.WriteString(strStandardInputsLengthDataType);
                writer.WriteEndElement();
                // The length parameters take the consecutive PTCIDs 17 to 24 in this order:
                // standard inputs, standard outputs, safety inputs and outputs uncoded, safety
                // inputs and outputs coded, group info data, function block info data.
                bitOffset = 17;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // StandardOutputsLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "StandardOutputsLength";
                writer.WriteElementString("Name", line);
                Guid guidStandardOutputsLength = Guid.Empty;
                string strStandardOutputsLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strStandardOutputsLengthDataType, ref guidStandardOutputsLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidStandardOutputsLength.ToString());
                writer.WriteString(strStandardOutputsLengthDataType);
                writer.WriteEndElement();
                bitOffset = 18;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // SafetyInputsUncodedLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "SafetyInputsUncodedLength";
                writer.WriteElementString("Name", line);
                Guid guidSafetyInputsUncodedLength = Guid.Empty;
                string strSafetyInputsUncodedLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strSafetyInputsUncodedLengthDataType, ref guidSafetyInputsUncodedLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidSafetyInputsUncodedLength.ToString());
                writer.WriteString(strSafetyInputsUncodedLengthDataType);
                writer.WriteEndElement();
                bitOffset = 19;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // SafetyOutputsUncodedLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "SafetyOutputsUncodedLength";
                writer.WriteElementString("Name", line);
                Guid guidSafetyOutputsUncodedLength = Guid.Empty;
                string strSafetyOutputsUncodedLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strSafetyOutputsUncodedLengthDataType, ref guidSafetyOutputsUncodedLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidSafetyOutputsUncodedLength.ToString());
                writer.WriteString(strSafetyOutputsUncodedLengthDataType);
                writer.WriteEndElement();
                bitOffset = 20;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // SafetyInputsCodedLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "SafetyInputsCodedLength";
                writer.WriteElementString("Name", line);
                Guid guidSafetyInputsCodedLength = Guid.Empty;
                string strSafetyInputsCodedLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strSafetyInputsCodedLengthDataType, ref guidSafetyInputsCodedLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidSafetyInputsCodedLength.ToString());
                writer.WriteString(strSafetyInputsCodedLengthDataType);
                writer.WriteEndElement();
                bitOffset = 21;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // SafetyOutputsCodedLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "SafetyOutputsCodedLength";
                writer.WriteElementString("Name", line);
                Guid guidSafetyOutputsCodedLength = Guid.Empty;
                string strSafetyOutputsCodedLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strSafetyOutputsCodedLengthDataType, ref guidSafetyOutputsCodedLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidSafetyOutputsCodedLength.ToString());
                writer.WriteString(strSafetyOutputsCodedLengthDataType);
                writer.WriteEndElement();
                bitOffset = 22;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // TwinSAFEGroupInfoDataLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "TwinSAFEGroupInfoDataLength";
                writer.WriteElementString("Name", line);
                Guid guidTwinSAFEGroupInfoDataLength = Guid.Empty;
                string strTwinSAFEGroupInfoDataLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strTwinSAFEGroupInfoDataLengthDataType, ref guidTwinSAFEGroupInfoDataLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidTwinSAFEGroupInfoDataLength.ToString());
                writer.WriteString(strTwinSAFEGroupInfoDataLengthDataType);
                writer.WriteEndElement();
                bitOffset = 23;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // FunctionBlockInfoDataLength
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "FunctionBlockInfoDataLength";
                writer.WriteElementString("Name", line);
                Guid guidFunctionBlockInfoDataLength = Guid.Empty;
                string strFunctionBlockInfoDataLengthDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strFunctionBlockInfoDataLengthDataType, ref guidFunctionBlockInfoDataLength);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidFunctionBlockInfoDataLength.ToString());
                writer.WriteString(strFunctionBlockInfoDataLengthDataType);
                writer.WriteEndElement();
                bitOffset = 24;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // MapDiag
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "MapDiag";
                writer.WriteElementString("Name", line);
                Guid guidMapDiag = Guid.Empty;
                string strMapDiagDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strMapDiagDataType, ref guidMapDiag);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidMapDiag.ToString());
                writer.WriteString(strMapDiagDataType);
                writer.WriteEndElement();
                // MapDiag takes PTCID 25, right after the length block. Its value mirrors the
                // group's MapDiag flag, the same flag that decides below whether the info-data
                // area is written.
                bitOffset = 25;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // MapState
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "MapState";
                writer.WriteElementString("Name", line);
                Guid guidMapState = Guid.Empty;
                string strMapStateDataType = "BOOL";
                mTcTypeDictionary.GetTypeGuid(strMapStateDataType, ref guidMapState);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidMapState.ToString());
                writer.WriteString(strMapStateDataType);
                writer.WriteEndElement();
                // MapState takes PTCID 32, while 26 to 31 go to the counts and lists declared
                // between the two flags. PTCIDs 33, 34 and 35 follow for safe connections, array
                // base types and the CRC.
                bitOffset = 32;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                writer.WriteEndElement();
                // NumberOfStandardInputs
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "NumberOfStandardInputs";
                writer.WriteElementString("Name", line);
                Guid guidNumberOfStandardInputs = Guid.Empty;
                string strNumberOfStandardInputsDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strNumberOfStandardInputsDataType, ref guidNumberOfStandardInputs);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidNumberOfStandardInputs.ToString());
                writer.WriteString(strNumberOfStandardInputsDataType);
                writer.WriteEndElement();
                // These counts equal the number of real entries in the matching element lists. For
                // a group without typed standard inputs the count is 0, while the list still
                // declares one placeholder entry.
                bitOffset = 26;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // NumberOfStandardOutputs
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "NumberOfStandardOutputs";
                writer.WriteElementString("Name", line);
                Guid guidNumberOfStandardOutputs = Guid.Empty;
                string strNumberOfStandardOutputsDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strNumberOfStandardOutputsDataType, ref guidNumberOfStandardOutputs);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidNumberOfStandardOutputs.ToString());
                writer.WriteString(strNumberOfStandardOutputsDataType);
                writer.WriteEndElement();
                bitOffset = 27;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // NumberOfStandardArrays
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "NumberOfStandardArrays";
                writer.WriteElementString("Name", line);
                Guid guidNumberOfStandardArrays = Guid.Empty;
                string strNumberOfStandardArraysDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strNumberOfStandardArraysDataType, ref guidNumberOfStandardArrays);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidNumberOfStandardArrays.ToString());
                writer.WriteString(strNumberOfStandardArraysDataType);
                writer.WriteEndElement();
                // Its value counts the typed IOs of array aliases, inputs and outputs together.
                // That is also how many real subitems NumberOfArrayElementsList and
                // ArrayBaseTypesList declare.
                bitOffset = 30;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 byte total
                writer.WriteEndElement();
                // StandardInputElements - line = "StandardInputElements"
                writer.WriteStartElement("Parameter");
                // All DataType_n subitems share this one PTCID. Each is registered under its own
                // dotted name with length 1, so the per-element byte count comes from the number
                // of subitems.
                bitOffset = 28;
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                writer.WriteElementString("Name", "StandardInputElements");
                // One subitem is written per typed input IO across all standard aliases, in the
                // same enumeration order as the values written later for StandardInputElements.
                // The two loops must stay in step so that the names match.
                int elemIndex = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    // Only IOs with a non-blank DataType and direction In are listed. The counter
                    // runs across all aliases, not per alias, so an alias with two such IOs takes
                    // two consecutive DataType numbers.
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        writer.WriteStartElement("SubItem");
                        writer.WriteElementString("Name", "DataType_" + elemIndex);
                        Guid guidDataType = Guid.Empty;
                        // Every subitem is declared SINT whatever the IO's own type. The value
                        // written later is the integer that
                        // ConvertIoDataTypeStringToIntRepresentation returns, or a fixed code for
                        // array aliases.
                        string strDataType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        // Example: with two standard aliases carrying 1 and 2 typed input IOs, the
                        // names run from StandardInputElements.DataType_1 to DataType_3, all
                        // registered under PTCID 28 with 1 byte each.
                        line = "StandardInputElements." + "DataType_" + elemIndex;
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                        elemIndex++;
                    }
                }
                // An empty list still needs one entry, so a single placeholder DataType_1 is
                // declared. Its value section writes a matching BIT placeholder.
                if (elemIndex == 1)
                {
                    // write dummy sub item
                    writer.WriteStartElement("SubItem");
                    writer.WriteElementString("Name", "DataType_" + elemIndex);
                    Guid guidDataTypeDummy = Guid.Empty;
                    string strDataTypeDummy = "SINT";
                    mTcTypeDictionary.GetTypeGuid(strDataTypeDummy, ref guidDataTypeDummy);
                    writer.WriteStartElement("Type");
                    writer.WriteAttributeString("GUID", guidDataTypeDummy.ToString());
                    writer.WriteString(strDataTypeDummy);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    line = "StandardInputElements." + "DataType_" + elemIndex;
                    codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                }
                // For the lists, PTCID is written after the subitems, so inside the Parameter
                // element it follows them. For the scalar parameters it follows BaseType instead.
                writer.WriteElementString("PTCID", bitOffset.ToString());
                writer.WriteEndElement();
                // StandardOutputElements - line = "StandardOutputElements"
                writer.WriteStartElement("Parameter");
                // StandardOutputElements mirrors the input list with PTCID 29 and direction Out.
                // Its value loop walks the same aliases in the same order, so the two numberings
                // agree.
                bitOffset = 29;
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                writer.WriteElementString("Name", "StandardOutputElements");
                int elemIndexOut = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        writer.WriteStartElement("SubItem");
                        writer.WriteElementString("Name", "DataType_" + elemIndexOut);
                        Guid guidDataType = Guid.Empty;
                        string strDataType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        line = "StandardOutputElements." + "DataType_" + elemIndexOut;
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                        elemIndexOut++;
                    }
                }
                // An empty output list declares its own placeholder. Each of the four lists
                // therefore always has at least one entry, both in the declarations and in the
                // values.
                if (elemIndexOut == 1)
                {
                    // write dummy sub item
                    writer.WriteStartElement("SubItem");
                    writer.WriteElementString("Name", "DataType_" + elemIndexOut);
                    Guid guidDataType = Guid.Empty;
                    string strDataType = "SINT";    // Use SINT as placeholder data type
                    mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                    writer.WriteStartElement("Type");
                    writer.WriteAttributeString("GUID", guidDataType.ToString());
                    writer.WriteString(strDataType);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    line = "StandardOutputElements." + "DataType_" + elemIndexOut;
                    codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                }
                writer.WriteElementString("PTCID", bitOffset.ToString());
                writer.WriteEndElement();

                // NumberOfArrayElementsList - line = "NumberOfArrayElementsList"
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                writer.WriteElementString("Name", "NumberOfArrayElementsList");
                bitOffset = 31;
                int numberOfArrayBaseTypesListDataTypeIndex = 1;
                // Only array aliases are included here, ordered by SdsId. The same filter and
                // ordering are repeated in NumberOfStandardArrays and in the value loops, and all
                // of them must agree.
                foreach (StandardAliasDevice alias in standardAliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).ToList().OrderBy(alias => alias.SdsId))
                {
                    // An alias counts as an array here when any dimension is non-zero, even if
                    // every dimension is 1. The symbol writers in DataAreas test for a dimension
                    // above 1, so a 1 x 0 x 0 alias is listed here but gets no ArrayInfo. Sorting
                    // by SdsId can also order aliases differently from the element lists above,
                    // which follow the directory order.
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        writer.WriteStartElement("SubItem");
                        // Inputs of one alias are numbered before its outputs, and the counter
                        // carries on from alias to alias. Example: two array aliases with one
                        // input and one output each give NumberOfElements_1 to NumberOfElements_4.
                        writer.WriteElementString("Name", "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex);
                        Guid guidDataType = Guid.Empty;
                        string strDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        line = "NumberOfArrayElementsList." + "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex;
                        // Array element counts are UDINT, so each subitem takes 4 bytes, unlike
                        // the 1-byte type lists.
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);
                        numberOfArrayBaseTypesListDataTypeIndex++;
                    }
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        writer.WriteStartElement("SubItem");
                        writer.WriteElementString("Name", "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex);
                        Guid guidDataType = Guid.Empty;
                        string strDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        line = "NumberOfArrayElementsList." + "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex;
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);
                        numberOfArrayBaseTypesListDataTypeIndex++;
                    }
                }
                if (numberOfArrayBaseTypesListDataTypeIndex == 1)
                {
                    // write dummy sub item
                    writer.WriteStartElement("SubItem");
                    writer.WriteElementString("Name", "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex);
                    Guid guidDataType = Guid.Empty;
                    // The dummy is declared as SINT while the entry is still registered with 4
                    // bytes. The name and the registration must still match the dummy value
                    // written later.
                    string strDataType = "SINT";    // Use SINT as placeholder data type
                    mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                    writer.WriteStartElement("Type");
                    writer.WriteAttributeString("GUID", guidDataType.ToString());
                    writer.WriteString(strDataType);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    line = "NumberOfArrayElementsList." + "NumberOfElements_" + numberOfArrayBaseTypesListDataTypeIndex;
                    codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);
                }
                writer.WriteElementString("PTCID", bitOffset.ToString());
                writer.WriteEndElement();

                // ArrayBaseTypesList
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                writer.WriteElementString("Name", "ArrayBaseTypesList");
                // ArrayBaseTypesList uses PTCID 34. 33 goes to NumberOfSafeConnections, declared
                // after it.
                bitOffset = 34;
                int arrayBaseTypesListDataTypeIndex = 1;
                // The filter and the SdsId ordering repeat those of NumberOfArrayElementsList.
                // Both lists therefore declare the same number of subitems for the same aliases,
                // in the same order.
                foreach (StandardAliasDevice alias in standardAliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).ToList().OrderBy(alias => alias.SdsId))
                {
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        writer.WriteStartElement("SubItem");
                        writer.WriteElementString("Name", "DataType_" + arrayBaseTypesListDataTypeIndex);
                        Guid guidDataType = Guid.Empty;
                        string strDataType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        line = "ArrayBaseTypesList." + "DataType_" + arrayBaseTypesListDataTypeIndex;
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                        arrayBaseTypesListDataTypeIndex++;
                    }
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        writer.WriteStartElement("SubItem");
                        writer.WriteElementString("Name", "DataType_" + arrayBaseTypesListDataTypeIndex);
                        Guid guidDataType = Guid.Empty;
                        string strDataType = "SINT";    // Use SINT as placeholder data type
                        mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                        writer.WriteStartElement("Type");
                        writer.WriteAttributeString("GUID", guidDataType.ToString());
                        writer.WriteString(strDataType);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        line = "ArrayBaseTypesList." + "DataType_" + arrayBaseTypesListDataTypeIndex;
                        codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                        arrayBaseTypesListDataTypeIndex++;
                    }
                }
                if (arrayBaseTypesListDataTypeIndex == 1)
                {
                    // write dummy subitem
                    writer.WriteStartElement("SubItem");
                    writer.WriteElementString("Name", "DataType_" + arrayBaseTypesListDataTypeIndex);
                    Guid guidDataType = Guid.Empty;
                    string strDataType = "SINT";    // Use SINT as placeholder data type
                    mTcTypeDictionary.GetTypeGuid(strDataType, ref guidDataType);
                    writer.WriteStartElement("Type");
                    writer.WriteAttributeString("GUID", guidDataType.ToString());
                    writer.WriteString(strDataType);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    line = "ArrayBaseTypesList." + "DataType_" + arrayBaseTypesListDataTypeIndex;
                    codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 1);  // 1 byte total
                }
                writer.WriteElementString("PTCID", bitOffset.ToString());
                writer.WriteEndElement();
                // NumberOfSafeConnections
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "NumberOfSafeConnections";
                writer.WriteElementString("Name", line);
                Guid guidNumberOfSafeConnections = Guid.Empty;
                string strNumberOfSafeConnectionsDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strNumberOfSafeConnectionsDataType, ref guidNumberOfSafeConnections);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidNumberOfSafeConnections.ToString());
                writer.WriteString(strNumberOfSafeConnectionsDataType);
                writer.WriteEndElement();
                bitOffset = 33;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // TSGExchangeOutputDataOffset
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "TSGExchangeOutputDataOffset";
                writer.WriteElementString("Name", line);
                Guid guidTSGExchangeOutputDataOffset = Guid.Empty;
                string strTSGExchangeOutputDataOffsetDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strTSGExchangeOutputDataOffsetDataType, ref guidTSGExchangeOutputDataOffset);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidTSGExchangeOutputDataOffset.ToString());
                writer.WriteString(strTSGExchangeOutputDataOffsetDataType);
                writer.WriteEndElement();
                // The four exchange parameters take PTCIDs 70 to 73. Their values are the bit sums
                // from the loop at the top, divided by 8 in the value section.
                bitOffset = 70;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // TSGExchangeOutputDataSize
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "TSGExchangeOutputDataSize";
                writer.WriteElementString("Name", line);
                Guid guidTSGExchangeOutputDataSize = Guid.Empty;
                string strTSGExchangeOutputDataSizeDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strTSGExchangeOutputDataSizeDataType, ref guidTSGExchangeOutputDataSize);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidTSGExchangeOutputDataSize.ToString());
                writer.WriteString(strTSGExchangeOutputDataSizeDataType);
                writer.WriteEndElement();
                bitOffset = 71;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // TSGExchangeOutputDataOffsetCoded
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "TSGExchangeOutputDataOffsetCoded";
                writer.WriteElementString("Name", line);
                Guid guidTSGExchangeOutputDataOffsetCoded = Guid.Empty;
                string strTSGExchangeOutputDataOffsetCodedDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strTSGExchangeOutputDataOffsetCodedDataType, ref guidTSGExchangeOutputDataOffsetCoded);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidTSGExchangeOutputDataOffsetCoded.ToString());
                writer.WriteString(strTSGExchangeOutputDataOffsetCodedDataType);
                writer.WriteEndElement();
                bitOffset = 72;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // TSGExchangeOutputDataSizeCoded
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "TSGExchangeOutputDataSizeCoded";
                writer.WriteElementString("Name", line);
                Guid guidTSGExchangeOutputDataSizeCoded = Guid.Empty;
                string strTSGExchangeOutputDataSizeCodedDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strTSGExchangeOutputDataSizeCodedDataType, ref guidTSGExchangeOutputDataSizeCoded);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidTSGExchangeOutputDataSizeCoded.ToString());
                writer.WriteString(strTSGExchangeOutputDataSizeCodedDataType);
                writer.WriteEndElement();
                bitOffset = 73;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();
                // CRC
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("HideParameter", "true");
                writer.WriteAttributeString("ReadOnly", "true");
                line = "CRC";
                writer.WriteElementString("Name", line);
                Guid guidCRC = Guid.Empty;
                string strCRCDataType = "UDINT";
                mTcTypeDictionary.GetTypeGuid(strCRCDataType, ref guidCRC);
                writer.WriteStartElement("BaseType");
                writer.WriteAttributeString("GUID", guidCRC.ToString());
                writer.WriteString(strCRCDataType);
                writer.WriteEndElement();
                // The CRC gets a 4-byte registration under PTCID 35 like any other entry. Its
                // value, computed at the end, is written only as plain XML and is never passed to
                // SetUncodedValue.
                bitOffset = 35;
                writer.WriteElementString("PTCID", bitOffset.ToString());
                codedParams.SetIndexAndDataTypeByteLength(line, bitOffset, 4);  // 4 bytes total
                writer.WriteEndElement();

                // write coded parameters
                WriteCodedParameters(writer, (CodedInstanceParameter)codedParams);
                WriteCodedParameters(writer, (CodedInstanceParameter)codedStandardInputElems, "InternalParameters2", 116);
                WriteCodedParameters(writer, (CodedInstanceParameter)codedStandardOutputElems, "InternalParameters3", 117);
                WriteCodedParameters(writer, (CodedInstanceParameter)codedNumberOfArrayElems, "InternalParameters4", 118);
                WriteCodedParameters(writer, (CodedInstanceParameter)codedArrayBaseTimeElems, "InternalParameters5", 119);

                // Closes Parameters, so whatever WriteCodedParameters wrote ends up inside
                // Parameters, after the plain declarations.
                writer.WriteEndElement();

                //---------------------------------------------------
                writer.WriteStartElement("DataAreas");
                // With no standard aliases, neither StandardInputs nor StandardOutputs is written.
                // The standard bit-size fields then keep the values they held on entry.
                if (standardAliasDevices.Any())
                {
                    // An area is emitted only when at least one standard alias has an input IO.
                    // Otherwise StandardInputs is left out completely.
                    if (standardAliasDevices.Count(alias => alias.IOs.Count(io => io.Direction == IoDirection.In) > 0) > 0)
                    {
                        // Standard Inputs
                        writer.WriteStartElement("DataArea");
                        // AreaNo carries an AreaType attribute plus the area number as text. The
                        // numbers used in this method are 1, 2, 3, 5, 6, 7 and 8, each written at
                        // most once.
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "InputDst");
                        writer.WriteString("1");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "StandardInputs");
                        writer.WriteElementString("ContextId", "1");
                        // Offset and size are local to this area, so standard input symbols start
                        // again at bit 0. They are separate from the group bit-size field, which
                        // is summed over the same aliases.
                        uint bitOffsetStandardInputs = 0;
                        uint bitSizeStandardInputs = 0;

                        // This filter counts any IO with direction In, without the DataType check
                        // used by the element lists. An alias whose only input lacks a data type
                        // still gets a symbol here, but no StandardInputElements entry.
                        foreach (StandardAliasDevice alias in standardAliasDevices
                            .Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.In) > 0))
                        {
                            // For non-Time and non-Enumeration types the group bit size adds one
                            // element's size. Time and enumeration aliases are multiplied by their
                            // non-zero dimensions. Example: a Time array of 4 x 2 with 32 bits per
                            // element adds 256 bits.
                            if (alias.Type.SubType != (int)STSubTypes.Time &&
                                alias.Type.SubType != (int)STSubTypes.Enumeration)
                            {
                                // Check for BIT
                                mBitSize_StandardInput_Group += alias.DataType.GetBitSize(DataTypeConversionTarget.IN_STD);
                            }
                            else
                            {
                                // Consider array case for Time data type
                                uint numberOfElements = 1;
                                // A dimension of 0 means the dimension is unused and is skipped,
                                // so it does not zero out the product.
                                if (alias.NumberOfElementsDim1 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim1;
                                }
                                if (alias.NumberOfElementsDim2 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim2;
                                }
                                if (alias.NumberOfElementsDim3 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim3;
                                }
                                // Example: an enumeration alias with dimensions 3, 0, 0 and 16-bit
                                // elements adds 3 * 16 = 48 bits. Any other subtype adds
                                // GetBitSize once, with no dimension factor.
                                uint numberOfBits = numberOfElements * alias.DataType.GetBitSize(DataTypeConversionTarget.IN_STD);
                                // This method only adds to the field and never resets it. Whatever
                                // it holds on entry is carried into the StandardInputsLength
                                // value.
                                mBitSize_StandardInput_Group += numberOfBits;
                            }

                            writer.WriteStartElement("Symbol");
                            // Standard symbols are named through ProcessImageAliasDeviceName,
                            // while the safety areas use alias.Name directly.
                            writer.WriteElementString("Name", ProcessImageAliasDeviceName(alias));
                            try
                            {
                                // Without an XML name the Symbol gets only its Name, with no
                                // BaseType and no BitOffs, and the running offset stays where it
                                // was. The group bit-size field above has already been increased,
                                // regardless.
                                if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.IN_STD))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = alias.DataType.GetXmlName(DataTypeConversionTarget.IN_STD, mTcTypeDictionary);
                                    if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.IN_STD))
                                    {
                                        // The fragment is parsed from GetXmlDecl even when its
                                        // type name is already known. A malformed declaration
                                        // therefore throws here and is reported through the catch
                                        // below. Only the first fragment for each name is
                                        // appended.
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.IN_STD, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }
                                        // Declared types are referenced by name only, with no GUID
                                        // attribute. The built-in types in the else branch carry
                                        // their dictionary GUID.
                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        // BIT and BYTE are renamed to BOOL and USINT before the
                                        // GUID lookup, because those are the names the runtime
                                        // type dictionary is queried with.
                                        if (refTypeName == "BIT")
                                        {
                                            // workaround for safetyconftool
                                            refTypeName = "BOOL";
                                        }
                                        else if (refTypeName == "BYTE")
                                        {
                                            refTypeName = "USINT";
                                        }
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        // Arrays are written with a lower bound of 0 and the
                                        // flattened element count. Multi-dimensional shapes are
                                        // flattened into one dimension.
                                        if (alias.NumberOfElementsDim1 > 1 || alias.NumberOfElementsDim2 > 1 || alias.NumberOfElementsDim3 > 1)
                                        {
                                            // Multi-element arrays write the element type as
                                            // BaseType, followed by ArrayInfo. A type that has its
                                            // own declaration goes through the other branch and
                                            // never gets ArrayInfo here.
                                            writer.WriteStartElement("BaseType");
                                            writer.WriteAttributeString("GUID", typeGuid.ToString());
                                            writer.WriteString(refTypeName);
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("ArrayInfo");
                                            writer.WriteElementString("LBound", "0");
                                            uint numberOfElements = 1;
                                            if (alias.NumberOfElementsDim1 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim1;
                                            }
                                            if (alias.NumberOfElementsDim2 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim2;
                                            }
                                            if (alias.NumberOfElementsDim3 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim3;
                                            }
                                            // Example: dimensions 4, 2, 0 give LBound 0 and
                                            // Elements 8.
                                            writer.WriteElementString("Elements", numberOfElements.ToString());
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("BaseType");
                                            writer.WriteAttributeString("GUID", typeGuid.ToString());
                                            writer.WriteString(refTypeName);
                                            writer.WriteEndElement();
                                        }
                                    }

                                    if (alias.NumberOfElementsDim1 > 1 || alias.NumberOfElementsDim2 > 1 || alias.NumberOfElementsDim3 > 1)
                                    {
                                        // An unused (zero) dimension counts as one, as in the
                                        // element count above: a 4 x 0 x 0 array holds 4 elements.
                                        bitSizeStandardInputs = Math.Max(alias.NumberOfElementsDim1, 1u) * Math.Max(alias.NumberOfElementsDim2, 1u) * Math.Max(alias.NumberOfElementsDim3, 1u) * alias.DataType.GetBitSize(DataTypeConversionTarget.IN_STD);
                                        // Arrays and 8/16/32-bit scalars start on a byte boundary.
                                        // Example: offset 13 becomes 13 + 8 - 5 = 16. Smaller
                                        // scalars such as BIT stay packed at the current bit.
                                        if (bitOffsetStandardInputs % 8 > 0)
                                        {
                                            bitOffsetStandardInputs = (bitOffsetStandardInputs + 8) - (bitOffsetStandardInputs % 8);
                                        }
                                    }
                                    else
                                    {
                                        // Only sizes of exactly 8, 16 or 32 bits trigger rounding.
                                        // A scalar of any other size, including 64 bits, keeps the
                                        // current offset unchanged.
                                        bitSizeStandardInputs = alias.DataType.GetBitSize(DataTypeConversionTarget.IN_STD);
                                        switch (bitSizeStandardInputs)
                                        {
                                            case 8:
                                            case 16:
                                            case 32:
                                                if (bitOffsetStandardInputs % 8 > 0)
                                                {
                                                    bitOffsetStandardInputs = (bitOffsetStandardInputs + 8) - (bitOffsetStandardInputs % 8);
                                                }
                                                break;
                                        }
                                    }
                                    // BitOffs is a bit offset within the area. It is written
                                    // before the offset moves past this alias.
                                    writer.WriteElementString("BitOffs", bitOffsetStandardInputs.ToString());
                                    // Example: a BIT at offset 0 is written with BitOffs 0 and
                                    // moves the offset to 1. A following 16-bit INT is moved from
                                    // 1 to 8, written with BitOffs 8, and leaves the offset at 24.
                                    bitOffsetStandardInputs += bitSizeStandardInputs;
                                }
                            }
                            catch
                            {
                                // Any failure while describing one alias is rethrown with that
                                // alias's SdsId, and the original exception is not kept.
                                throw new ArgumentException("ProcessImageSafetyPLC - DataArea - StandardInputs - Alias Device - " + alias.SdsId + ".");
                            }

                            // The Symbol is closed outside the try. When the catch rethrows, the
                            // exception leaves the method, and the using block disposes the
                            // writer.
                            writer.WriteEndElement(); // Symbol
                        }

                        writer.WriteEndElement(); // DataArea
                    }

                    // Standard outputs repeat the input steps with the OUT_STD target, area number
                    // 2 and AreaType OutputSrc. The two loops are separate copies and must be kept
                    // in step by hand.
                    if (standardAliasDevices.Count(alias => alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0) > 0)
                    {
                        // Standard Outputs
                        writer.WriteStartElement("DataArea");
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "OutputSrc");
                        writer.WriteString("2");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "StandardOutputs");
                        writer.WriteElementString("ContextId", "1");
                        // Output offsets start again at 0, independent of the input area.
                        uint bitOffsetStandardOutputs = 0;
                        uint bitSizeStandardOutputs = 0;

                        foreach (StandardAliasDevice alias in standardAliasDevices
                            .Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0))
                        {
                            if (alias.Type.SubType != (int)STSubTypes.Time &&
                                alias.Type.SubType != (int)STSubTypes.Enumeration)
                            {
                                // Check for BIT
                                mBitSize_StandardOutput_Group += alias.DataType.GetBitSize(DataTypeConversionTarget.OUT_STD);
                            }
                            else
                            {
                                // Consider array case for Time data type
                                uint numberOfElements = 1;
                                if (alias.NumberOfElementsDim1 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim1;
                                }
                                if (alias.NumberOfElementsDim2 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim2;
                                }
                                if (alias.NumberOfElementsDim3 != 0)
                                {
                                    numberOfElements *= alias.NumberOfElementsDim3;
                                }
                                uint numberOfBits = numberOfElements * alias.DataType.GetBitSize(DataTypeConversionTarget.OUT_STD);
                                // As with inputs, this field is only increased here. It feeds the
                                // StandardOutputsLength value.
                                mBitSize_StandardOutput_Group += numberOfBits;
                            }

                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", ProcessImageAliasDeviceName(alias));
                            try
                            {
                                if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.OUT_STD))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = alias.DataType.GetXmlName(DataTypeConversionTarget.OUT_STD, mTcTypeDictionary);
                                    if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.OUT_STD))
                                    {
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.OUT_STD, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }
                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        if (refTypeName == "BIT")
                                        {
                                            // workaround for safetyconftool
                                            refTypeName = "BOOL";
                                        }
                                        else if (refTypeName == "BYTE")
                                        {
                                            refTypeName = "USINT";
                                        }
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        if (alias.NumberOfElementsDim1 > 1 || alias.NumberOfElementsDim2 > 1 || alias.NumberOfElementsDim3 > 1)
                                        {
                                            writer.WriteStartElement("BaseType");
                                            writer.WriteAttributeString("GUID", typeGuid.ToString());
                                            writer.WriteString(refTypeName);
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("ArrayInfo");
                                            writer.WriteElementString("LBound", "0");
                                            uint numberOfElements = 1;
                                            if (alias.NumberOfElementsDim1 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim1;
                                            }
                                            if (alias.NumberOfElementsDim2 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim2;
                                            }
                                            if (alias.NumberOfElementsDim3 != 0)
                                            {
                                                numberOfElements *= alias.NumberOfElementsDim3;
                                            }
                                            writer.WriteElementString("Elements", numberOfElements.ToString());
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("BaseType");
                                            writer.WriteAttributeString("GUID", typeGuid.ToString());
                                            writer.WriteString(refTypeName);
                                            writer.WriteEndElement();
                                        }
                                    }
                                    if (alias.NumberOfElementsDim1 > 1 || alias.NumberOfElementsDim2 > 1 || alias.NumberOfElementsDim3 > 1)
                                    {
                                        bitSizeStandardOutputs = Math.Max(alias.NumberOfElementsDim1, 1u) * Math.Max(alias.NumberOfElementsDim2, 1u) * Math.Max(alias.NumberOfElementsDim3, 1u) * alias.DataType.GetBitSize(DataTypeConversionTarget.OUT_STD);
                                        if (bitOffsetStandardOutputs % 8 > 0)
                                        {
                                            bitOffsetStandardOutputs = (bitOffsetStandardOutputs + 8) - (bitOffsetStandardOutputs % 8);
                                        }
                                    }
                                    else
                                    {
                                        bitSizeStandardOutputs = alias.DataType.GetBitSize(DataTypeConversionTarget.OUT_STD);
                                        switch (bitSizeStandardOutputs)
                                        {
                                            case 8:
                                            case 16:
                                            case 32:
                                                if (bitOffsetStandardOutputs % 8 > 0)
                                                {
                                                    bitOffsetStandardOutputs = (bitOffsetStandardOutputs + 8) - (bitOffsetStandardOutputs % 8);
                                                }
                                                break;
                                        }
                                    }
                                    // Example: after a 1-bit output at 0, a 32-bit output is moved
                                    // to 8, written with BitOffs 8, and leaves the offset at 40.
                                    writer.WriteElementString("BitOffs", bitOffsetStandardOutputs.ToString());
                                    bitOffsetStandardOutputs += bitSizeStandardOutputs;
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageSafetyPLC - DataArea - StandardOutputs - Alias Device - " + alias.SdsId + ".");
                            }

                            writer.WriteEndElement(); // Symbol
                        }

                        writer.WriteEndElement(); // DataArea
                    }
                }

                // The info-data area is written only when the group maps Diag or State and the
                // target supports group info data. Diag also requires GroupInfoDiagSupported,
                // while State needs nothing more.
                if (groupConfig.GroupGeneralConfig.MapDiag || groupConfig.GroupGeneralConfig.MapState)
                {
                    // group info data supported
                    if (mTscSafetyPLC.GroupInfoDataSupported)
                    {
                        // write group info data
                        writer.WriteStartElement("DataArea");
                        // Area 3 has AreaType OutputSrc, like the standard outputs, and carries
                        // only UINT symbols.
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "OutputSrc");
                        writer.WriteString("3");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "TwinSAFE Group Info Data");
                        writer.WriteElementString("ContextId", "1");

                        // When MapDiag is set but the target lacks diag support, the area is still
                        // written. If MapState is false as well, it contains no symbol at all.
                        if (groupConfig.GroupGeneralConfig.MapDiag && mTscSafetyPLC.GroupInfoDiagSupported)
                        {
                            // With diag support, two UINT symbols, Diag and Internal Diag, are
                            // written in that order, before State.
                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", "Diag");
                            Guid guid1 = Guid.Empty;
                            string refTypeName1 = "UINT";
                            mTcTypeDictionary.GetTypeGuid(refTypeName1, ref guid1);
                            writer.WriteStartElement("BaseType");
                            writer.WriteAttributeString("GUID", guid1.ToString());
                            writer.WriteString(refTypeName1);
                            writer.WriteEndElement();
                            writer.WriteEndElement();

                            writer.WriteStartElement("Symbol");
                            // Only the internal diag symbol is marked for symbol creation.
                            writer.WriteAttributeString("CreateSymbol", "true");
                            writer.WriteElementString("Name", "Internal Diag");
                            Guid guid2 = Guid.Empty;
                            string refTypeName2 = "UINT";
                            mTcTypeDictionary.GetTypeGuid(refTypeName2, ref guid2);
                            writer.WriteStartElement("BaseType");
                            writer.WriteAttributeString("GUID", guid2.ToString());
                            writer.WriteString(refTypeName2);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }

                        if (groupConfig.GroupGeneralConfig.MapState)
                        {
                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", "State");
                            Guid guid = Guid.Empty;
                            string refTypeName = "UINT";
                            mTcTypeDictionary.GetTypeGuid(refTypeName, ref guid);
                            writer.WriteStartElement("BaseType");
                            writer.WriteAttributeString("GUID", guid.ToString());
                            writer.WriteString(refTypeName);
                            writer.WriteEndElement();
                            // The state comment is added in debugging mode only. The runtime does
                            // not depend on it.
                            if (mDebuggingMode)
                            {
                                // The comment text is a tab-separated table with one row per line.
                                // There is no line break after the last row.
                                writer.WriteStartElement("Comment");
                                line = string.Empty;
                                line += "Value" + "\t" + "State" + "\n";
                                line += "701" + "\t" + "STOP" + "\n";
                                line += "702" + "\t" + "RUN" + "\n";
                                line += "703" + "\t" + "SAFE" + "\n";
                                line += "704" + "\t" + "ERROR" + "\n";
                                line += "705" + "\t" + "RESET" + "\n";
                                line += "706" + "\t" + "GLOBALFAULT";
                                writer.WriteString(line);
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement(); // DataArea
                    }
                }

                // With no safety aliases, none of the four safety areas is written, and the four
                // safety byte-size fields are not touched.
                if (safetyAliasDevices.Any())
                {
                    // Safety inputs count only IOs that have a safety type flag and a data type
                    // name. The same filter is repeated for the area check, the loop, and the
                    // InternalInputs area, so these three must stay identical.
                    if (safetyAliasDevices
                        .Where(sad => sad.IOs
                        .Where(io => io.Direction == IoDirection.In)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                        .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                    .Count() > 0).Count() > 0)
                    {
                        // Safety Inputs
                        writer.WriteStartElement("DataArea");
                        // All four safety-related areas, numbers 5 to 8, use AreaType Standard.
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "Standard");
                        writer.WriteString("5");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "SafetyInputs");
                        writer.WriteElementString("ContextId", "1");
                        uint bitOffsetSafetyInputs = 0;
                        uint bitSizeSafetyInputs = 0;
                        foreach (SafetyAliasDevice alias in safetyAliasDevices
                            .Where(alias => alias.IOs
                                .Where(io => io.Direction == IoDirection.In)
                                .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                            .Count() > 0))
                        {
                            // check BIT and BSTRING
                            if (alias.DataType.CanGetBitSize(DataTypeConversionTarget.InSafeIOs))
                            {
                                // Uncoded sizes are rounded up to whole bytes per alias. Example:
                                // 1 bit gives 1 byte, 12 bits give 2 bytes.
                                this.mByteSize_SafetyInputsUncoded_Group += (alias.DataType.GetBitSize(DataTypeConversionTarget.InSafeIOs) + 7) / 8;
                            }

                            writer.WriteStartElement("Symbol");
                            // Safety symbols use alias.Name as it stands, unlike the standard
                            // areas.
                            writer.WriteElementString("Name", alias.Name);
                            try
                            {
                                // An alias without an XML name still counts toward the uncoded
                                // byte size above. It gets no BaseType and no dictionary entry,
                                // and the counter does not move.
                                if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.InSafeIOs))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = alias.DataType.GetXmlName(DataTypeConversionTarget.InSafeIOs, mTcTypeDictionary);
                                    if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.InSafeIOs))
                                    {
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.InSafeIOs, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }
                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        writer.WriteStartElement("BaseType");
                                        writer.WriteAttributeString("GUID", typeGuid.ToString());
                                        writer.WriteString(refTypeName);
                                        writer.WriteEndElement();
                                    }

                                    bitSizeSafetyInputs = alias.DataType.GetBitSize(DataTypeConversionTarget.InSafeIOs);
                                    // The offset is recorded before byte alignment. Later, error
                                    // ports on safety aliases use this key multiplied by 8 as a
                                    // bit position.
                                    aliasBitOffsetsStandard.Add(bitOffsetSafetyInputs, alias);
                                    // A size that rounds to 0 bytes leaves the counter unchanged.
                                    // The next alias then tries the same key, and Add throws
                                    // inside that alias's try, so the error names the next alias.
                                    switch (bitSizeSafetyInputs)
                                    {
                                        case 8:
                                        case 16:
                                        case 32:
                                            // The counter below advances in bytes, but the
                                            // alignment still tests it modulo 8 as if it were
                                            // bits. The two units are mixed within this offset.
                                            if (bitOffsetSafetyInputs % 8 > 0)
                                            {
                                                bitOffsetSafetyInputs = (bitOffsetSafetyInputs + 8) - (bitOffsetSafetyInputs % 8);
                                            }
                                            break;
                                    }
                                    // Example: a 1-bit input at 0 records key 0 and moves the
                                    // counter to 1. A following 16-bit input records key 1, is
                                    // then moved from 1 to 8 by the alignment, and leaves the
                                    // counter at 10.
                                    bitOffsetSafetyInputs += (bitSizeSafetyInputs + 7) / 8;
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyInputs - Alias Device - " + alias.SdsId + ".");
                            }

                            writer.WriteEndElement(); // Symbol
                        }

                        writer.WriteEndElement();   // DataArea

                    }

                    // Safety outputs use the InSafeIOsCConform target for size, name and
                    // declaration, where safety inputs use InSafeIOs. Otherwise the steps and the
                    // offset rules are the same.
                    if (safetyAliasDevices
                        .Where(sad => sad.IOs
                            .Where(io => io.Direction == IoDirection.Out)
                            .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                            .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                        .Count() > 0).Count() > 0)
                    {
                        // Safety Outputs
                        writer.WriteStartElement("DataArea");
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "Standard");
                        writer.WriteString("6");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "SafetyOutputs");
                        writer.WriteElementString("ContextId", "1");
                        uint bitOffsetSafetyOutputs = 0;
                        uint bitSizeSafetyOutputs = 0;
                        foreach (SafetyAliasDevice alias in safetyAliasDevices
                            .Where(alias => alias.IOs
                            .Where(io => io.Direction == IoDirection.Out)
                            .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                            .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                        .Count() > 0))
                        {
                            if (alias.DataType.CanGetBitSize(DataTypeConversionTarget.InSafeIOsCConform))
                            {
                                // Example: a 12-bit output adds (12 + 7) / 8 = 2 bytes to the
                                // uncoded output size.
                                this.mByteSize_SafetyOutputsUncoded_Group += (alias.DataType.GetBitSize(DataTypeConversionTarget.InSafeIOsCConform) + 7) / 8;
                            }

                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", alias.Name);
                            try
                            {
                                if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.InSafeIOsCConform))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = alias.DataType.GetXmlName(DataTypeConversionTarget.InSafeIOsCConform, mTcTypeDictionary);
                                    if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.InSafeIOsCConform))
                                    {
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.InSafeIOsCConform, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }
                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        writer.WriteStartElement("BaseType");
                                        writer.WriteAttributeString("GUID", typeGuid.ToString());
                                        writer.WriteString(refTypeName);
                                        writer.WriteEndElement();
                                    }

                                    bitSizeSafetyOutputs = alias.DataType.GetBitSize(DataTypeConversionTarget.InSafeIOsCConform);
                                    // This is the only place channelBitOffsetsStandard is filled.
                                    // The key recorded here, taken before alignment, is what the
                                    // ComErr, FbErr and OutErr values read back for a safety
                                    // alias.
                                    channelBitOffsetsStandard.Add(bitOffsetSafetyOutputs, alias);
                                    switch (bitSizeSafetyOutputs)
                                    {
                                        case 8:
                                        case 16:
                                        case 32:
                                            if (bitOffsetSafetyOutputs % 8 > 0)
                                            {
                                                bitOffsetSafetyOutputs = (bitOffsetSafetyOutputs + 8) - (bitOffsetSafetyOutputs % 8);
                                            }
                                            break;
                                    }
                                    bitOffsetSafetyOutputs += (bitSizeSafetyOutputs + 7) / 8;
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyOutputs - Alias Device - " + alias.SdsId + ".");
                            }

                            writer.WriteEndElement(); // Symbol
                        }

                        writer.WriteEndElement(); // DataArea
                    }

                    // The internal input area uses the same filter as SafetyInputs. It lists the
                    // same aliases in the same order, one InternalInputs symbol each.
                    if (safetyAliasDevices
                        .Where(sad => sad.IOs
                        .Where(io => io.Direction == IoDirection.In)
                        .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                        .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                        .Count() > 0).Count() > 0)
                    {
                        // Internal Inputs
                        writer.WriteStartElement("DataArea");
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "Standard");
                        writer.WriteString("7");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "InternalInputs");
                        writer.WriteElementString("ContextId", "1");
                        // Symbols are numbered from 0, so the first is InternalInputs0. The
                        // counter advances for every alias, even when no BaseType was written.
                        uint internalChannelCounter = 0;
                        foreach (SafetyAliasDevice alias in safetyAliasDevices
                            .Where(alias => alias.IOs
                            .Where(io => io.Direction == IoDirection.In)
                            .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                            .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                            .Count() > 0))
                        {
                            SafetyAliasDeviceDataTypeExtDebug Extension;
                            // The coded size comes from the debug or release extension, and its
                            // value depends on mDebuggingMode. Symbols are numbered by position,
                            // so aliases must be listed in the same order as in SafetyInputs.
                            if (mDebuggingMode)
                            {
                                // The release extension is assigned to a variable of the debug
                                // type, so the release type must be usable as the debug type. Both
                                // are built from the alias and the target config.
                                Extension = new SafetyAliasDeviceDataTypeExtDebug(alias, this.mTscSafetyPLC);
                            }
                            else
                            {
                                Extension = new SafetyAliasDeviceDataTypeExtRelease(alias, this.mTscSafetyPLC);
                            }
                            if (Extension.CanGetBitSize(DataTypeConversionTarget.SafeInput))
                            {
                                // Coded sizes come from the extension with the SafeInput target,
                                // not from the alias data type. Like the uncoded sizes, they are
                                // rounded up to whole bytes per alias.
                                this.mByteSize_SafetyInputsCoded_Group += (Extension.GetBitSize(DataTypeConversionTarget.SafeInput) + 7) / 8;
                            }

                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", "InternalInputs" + internalChannelCounter);
                            try
                            {
                                if (Extension.CanGetXmlName(DataTypeConversionTarget.SafeInput))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = Extension.GetXmlName(DataTypeConversionTarget.SafeInput, mTcTypeDictionary);
                                    if (Extension.CanGetXmlDecl(DataTypeConversionTarget.SafeInput))
                                    {
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = Extension.GetXmlDecl(DataTypeConversionTarget.SafeInput, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }
                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        writer.WriteStartElement("BaseType");
                                        writer.WriteAttributeString("GUID", typeGuid.ToString());
                                        writer.WriteString(refTypeName);
                                        writer.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - InternalInputs - Alias Device - " + alias.SdsId + ".");
                            }
                            writer.WriteEndElement(); // Symbol 
                            internalChannelCounter++;
                        }

                        writer.WriteEndElement(); // DataArea
                    }

                    if (safetyAliasDevices
                        .Where(sad => sad.IOs
                            .Where(io => io.Direction == IoDirection.Out)
                            .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                            .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                            .Count() > 0).Count() > 0)
                    {
                        // Internal Outputs
                        writer.WriteStartElement("DataArea");
                        writer.WriteStartElement("AreaNo");
                        writer.WriteAttributeString("AreaType", "Standard");
                        writer.WriteString("8");
                        writer.WriteEndElement();
                        writer.WriteElementString("Name", "InternalOutputs");
                        writer.WriteElementString("ContextId", "1");
                        // Output symbols start again at InternalOutputs0, independent of the
                        // inputs counter.
                        uint internalChannelCounter = 0;
                        foreach (SafetyAliasDevice alias in safetyAliasDevices
                            .Where(alias => alias.IOs
                                .Where(io => io.Direction == IoDirection.Out)
                                .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                .Where(io => !string.IsNullOrWhiteSpace(io.DataType))
                                .Count() > 0))
                        {
                            SafetyAliasDeviceDataTypeExtDebug Extension;
                            if (mDebuggingMode)
                            {
                                Extension = new SafetyAliasDeviceDataTypeExtDebug(alias, this.mTscSafetyPLC);
                            }
                            else
                            {
                                Extension = new SafetyAliasDeviceDataTypeExtRelease(alias, this.mTscSafetyPLC);
                            }
                            // check Bit and BSTRING
                            if (Extension.CanGetBitSize(DataTypeConversionTarget.SafeOutput))
                            {
                                // Example: a coded size of 100 bits adds (100 + 7) / 8 = 13 bytes.
                                this.mByteSize_SafetyOutputsCoded_Group += (Extension.GetBitSize(DataTypeConversionTarget.SafeOutput) + 7) / 8;
                            }


                            writer.WriteStartElement("Symbol");
                            writer.WriteElementString("Name", "InternalOutputs" + internalChannelCounter);
                            try
                            {
                                if (Extension.CanGetXmlName(DataTypeConversionTarget.SafeOutput))
                                {
                                    // prepare declaration part for datatype 
                                    Guid typeGuid = Guid.Empty;
                                    string refTypeName = Extension.GetXmlName(DataTypeConversionTarget.SafeOutput, mTcTypeDictionary);
                                    if (Extension.CanGetXmlDecl(DataTypeConversionTarget.SafeOutput))
                                    {
                                        XmlDocumentFragment subTypeElems = xDocDecl.CreateDocumentFragment();
                                        subTypeElems.InnerXml = Extension.GetXmlDecl(DataTypeConversionTarget.SafeOutput, mTcTypeDictionary);
                                        if (!nameList.Contains(refTypeName))
                                        {
                                            nameList.Add(refTypeName);
                                            xRootDecl.AppendChild(subTypeElems);
                                        }

                                        writer.WriteElementString("BaseType", refTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(refTypeName, ref typeGuid);
                                        writer.WriteStartElement("BaseType");
                                        writer.WriteAttributeString("GUID", typeGuid.ToString());
                                        writer.WriteString(refTypeName);
                                        writer.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - InternalOutputs - Alias Device - " + alias.SdsId + ".");
                            }
                            writer.WriteEndElement(); // Symbol
                            internalChannelCounter++;
                        }

                        writer.WriteEndElement(); // DataArea
                    }
                }

                // Closes DataAreas. All size fields are final from here on, and the length values
                // below read them.
                writer.WriteEndElement();

                //---------------------------------------------------
                writer.WriteElementString("InstanceName", groupFolder.GetRelationalName());
                writer.WriteElementString("ParentOTCID", mTscSafetyPLC.TargetSystemObjectId.ToString());
                // A single long holds each value in turn. The same number goes to the XML text and
                // to SetUncodedValue, so the written value and the CRC input come from one source.
                long intValue = 0;

                // TraceLevelMax
                writer.WriteStartElement("ParameterValues");
                // TraceLevelMax and the CRC are the only values never passed to SetUncodedValue.
                writer.WriteStartElement("Value");
                writer.WriteElementString("Name", "TraceLevelMax");
                writer.WriteElementString("EnumText", "tlVerbose");
                writer.WriteEndElement();

                // GroupOrderId
                writer.WriteStartElement("Value");
                line = "GroupOrderId";
                writer.WriteElementString("Name", line);
                intValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // The port configuration entry is expected to exist. FirstOrDefault on the port
                // list is dereferenced directly, and only a missing mapping yields null, meaning
                // the port is unconnected.
                GroupPortMapping errAck = (from p in (from p in groupConfig.GroupPortsConfig
                                                      where p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ErrAck
                                                      select p)
                                           select p).FirstOrDefault().GroupPortMappings.FirstOrDefault();
                // ErrAckOffset
                writer.WriteStartElement("Value");
                line = "ErrAckOffset";
                {
                    KeyValuePair<uint, Dictionary<uint, AliasDevice>> byteOffsetWithAliasDeviceDictionary;
                    KeyValuePair<uint, AliasDevice> kvpAliasDevice;
                    if (errAck != null)
                    {
                        AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(errAck.SdsId);
                        intValue = 0;
                        // Only a standard alias gets an offset. A safety alias on ErrAck, or an
                        // SdsId the directory does not know, leaves the value at 0.
                        if (aliasDev != null && aliasDev is StandardAliasDevice)
                        {
                            // Searches the per-group standard input offsets for the unique
                            // dictionary that holds this alias. First throws if no dictionary
                            // holds it exactly once, which happens when those offsets were not
                            // filled before this call.
                            byteOffsetWithAliasDeviceDictionary = (from p in this.mBitOffsetStandartInputsPerGroup where p.Value.Count(v => v.Value.SdsId == aliasDev.SdsId) == 1 select p).First();
                            // Only the inner key, the offset of this alias, is taken. The outer
                            // key of the per-group dictionary is not used here.
                            kvpAliasDevice = (from kvp in byteOffsetWithAliasDeviceDictionary.Value where kvp.Value.SdsId == aliasDev.SdsId select kvp).First();
                            intValue = kvpAliasDevice.Key;
                        }
                    }
                    writer.WriteElementString("Name", line);
                    writer.WriteElementString("Value", intValue.ToString());
                    codedParams.SetUncodedValue(line, intValue);
                    writer.WriteEndElement();
                }
                // ErrAckGOID
                writer.WriteStartElement("Value");
                line = "ErrAckGOID";
                // Defaults to this group's own order id. When the mapping names another group by
                // caption, the last matching caption wins.
                intValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                if (errAck != null)
                {
                    foreach (GroupConfig groupConfigCurrent in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                    {
                        // Captions are compared with ==, so the match is exact and case-sensitive.
                        // With no match, the group's own order id stays in place.
                        if (groupConfigCurrent.GroupNode.Caption == errAck.GroupName)
                        {
                            intValue = groupConfigCurrent.GroupGeneralConfig.GroupOrderId;
                        }
                    }
                }
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // ErrAckConnected
                writer.WriteStartElement("Value");
                line = "ErrAckConnected";
                writer.WriteElementString("Name", line);
                if (errAck != null)
                {
                    // Connected reflects only whether a mapping exists, not whether its alias is
                    // found in the directory.
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                else
                {
                    writer.WriteElementString("EnumText", "FALSE");
                    intValue = 0;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // IsErrAckStandard
                writer.WriteStartElement("Value");
                line = "IsErrAckStandard";
                writer.WriteElementString("Name", line);
                if (errAck != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(errAck.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            writer.WriteElementString("EnumText", "TRUE");
                            intValue = 1;
                        }
                        else
                        {
                            writer.WriteElementString("EnumText", "FALSE");
                            intValue = 0;
                        }
                    }
                }
                else
                {
                    // An unconnected port is reported as standard, with the value TRUE. A
                    // connected port whose alias is not found reports nothing and leaves the value
                    // at 0.
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // Run is resolved like ErrAck, through the RunStop port, by dereferencing the
                // first matching port entry in the same way.
                GroupPortMapping run = (from p in (from p in groupConfig.GroupPortsConfig
                                                   where p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.RunStop
                                                   select p)
                                        select p).FirstOrDefault().GroupPortMappings.FirstOrDefault();
                // RunOffset
                writer.WriteStartElement("Value");
                line = "RunOffset";
                writer.WriteElementString("Name", line);
                if (run != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(run.SdsId);
                    intValue = 0;
                    if (aliasDev != null && aliasDev is StandardAliasDevice)
                    {
                        // As for ErrAck, First throws when no per-group input dictionary holds
                        // this alias exactly once. The exception leaves the method uncaught.
                        KeyValuePair<uint, Dictionary<uint, AliasDevice>> byteOffsetWithAliasDeviceDictionary = (from p in this.mBitOffsetStandartInputsPerGroup where p.Value.Count(v => v.Value.SdsId == aliasDev.SdsId) == 1 select p).First();
                        KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from kvp in byteOffsetWithAliasDeviceDictionary.Value where kvp.Value.SdsId == aliasDev.SdsId select kvp).First();
                        intValue = kvpAliasDevice.Key;
                    }
                }
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // RunGOID
                writer.WriteStartElement("Value");
                line = "RunGOID";
                intValue = groupConfig.GroupGeneralConfig.GroupOrderId;
                if (run != null)
                {
                    foreach (GroupConfig groupConfigCurrent in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                    {
                        if (groupConfigCurrent.GroupNode.Caption == run.GroupName)
                        {
                            intValue = groupConfigCurrent.GroupGeneralConfig.GroupOrderId;
                        }
                    }
                }
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // RunConnected
                writer.WriteStartElement("Value");
                line = "RunConnected";
                writer.WriteElementString("Name", line);
                if (run != null)
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                else
                {
                    writer.WriteElementString("EnumText", "FALSE");
                    intValue = 0;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // IsRunStandard
                writer.WriteStartElement("Value");
                line = "IsRunStandard";
                writer.WriteElementString("Name", line);
                if (run != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(run.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            writer.WriteElementString("EnumText", "TRUE");
                            intValue = 1;
                        }
                        else
                        {
                            writer.WriteElementString("EnumText", "FALSE");
                            intValue = 0;
                        }
                    }
                }
                else
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // ComErr, FbErr and OutErr share one scheme. Standard aliases are looked up in the
                // per-group output offsets, safety aliases in channelBitOffsetsStandard, and none
                // of them has a GOID value.
                GroupPortMapping comErr = (from p in (from p in groupConfig.GroupPortsConfig
                                                      where p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ComErr
                                                      select p)
                                           select p).FirstOrDefault().GroupPortMappings.FirstOrDefault();
                // ComErrOffset
                writer.WriteStartElement("Value");
                line = "ComErrOffset";
                writer.WriteElementString("Name", line);
                if (comErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(comErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            // Standard error outputs are looked up in the output offsets, while
                            // ErrAck and Run use the input offsets.
                            KeyValuePair<uint, Dictionary<uint, AliasDevice>> byteOffsetWithAliasDeviceDictionary = (from p in this.mBitOffsetStandartOutputsPerGroup where p.Value.Count(v => v.Value.SdsId == aliasDev.SdsId) == 1 select p).First();
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from kvp in byteOffsetWithAliasDeviceDictionary.Value where kvp.Value.SdsId == aliasDev.SdsId select kvp).First();
                            intValue = kvpAliasDevice.Key;
                        }
                        else
                        {
                            // First throws when this safety alias produced no SafetyOutputs symbol
                            // in this call, because only that loop fills
                            // channelBitOffsetsStandard. The exception leaves the method uncaught.
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from p in channelBitOffsetsStandard where p.Value.SdsId == aliasDev.SdsId select p).First();
                            // Calculate ChannelCounter
                            intValue = kvpAliasDevice.Key * 8;
                            // Example: key 2 and ChannelId 1 give 2 * 8 + 0 + 0 = 16.
                            intValue += ((uint)(comErr.ChannelId - 1) / 8) + ((uint)(comErr.ChannelId - 1) % 8);
                        }
                    }
                }
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // ComErrConnected
                writer.WriteStartElement("Value");
                line = "ComErrConnected";
                writer.WriteElementString("Name", line);
                if (comErr != null)
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                else
                {
                    writer.WriteElementString("EnumText", "FALSE");
                    intValue = 0;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // IsComErrStandard
                writer.WriteStartElement("Value");
                line = "IsComErrStandard";
                writer.WriteElementString("Name", line);
                if (comErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(comErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            writer.WriteElementString("EnumText", "TRUE");
                            intValue = 1;
                        }
                        else
                        {
                            writer.WriteElementString("EnumText", "FALSE");
                            intValue = 0;
                        }
                    }
                }
                else
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                GroupPortMapping fbErr = (from p in (from p in groupConfig.GroupPortsConfig
                                                     where p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.FbErr
                                                     select p)
                                          select p).FirstOrDefault().GroupPortMappings.FirstOrDefault();
                // FbErrOffset
                writer.WriteStartElement("Value");
                line = "FbErrOffset";
                writer.WriteElementString("Name", line);
                if (fbErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(fbErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            KeyValuePair<uint, Dictionary<uint, AliasDevice>> byteOffsetWithAliasDeviceDictionary = (from p in this.mBitOffsetStandartOutputsPerGroup where p.Value.Count(v => v.Value.SdsId == aliasDev.SdsId) == 1 select p).First();
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from kvp in byteOffsetWithAliasDeviceDictionary.Value where kvp.Value.SdsId == aliasDev.SdsId select kvp).First();
                            intValue = kvpAliasDevice.Key;
                        }
                        else
                        {
                            // This is the same lookup as for ComErr, and it throws in the same
                            // case.
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from p in channelBitOffsetsStandard where p.Value.SdsId == aliasDev.SdsId select p).First();
                            // Calculate ChannelCounter
                            intValue = kvpAliasDevice.Key * 8;
                            intValue += ((uint)(fbErr.ChannelId - 1) / 8) + ((uint)(fbErr.ChannelId - 1) % 8);
                        }
                    }
                }
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // FbErrConnected
                writer.WriteStartElement("Value");
                line = "FbErrConnected";
                writer.WriteElementString("Name", line);
                if (fbErr != null)
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                else
                {
                    writer.WriteElementString("EnumText", "FALSE");
                    intValue = 0;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // IsFbErrStandard
                writer.WriteStartElement("Value");
                line = "IsFbErrStandard";
                writer.WriteElementString("Name", line);
                if (fbErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(fbErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            writer.WriteElementString("EnumText", "TRUE");
                            intValue = 1;
                        }
                        else
                        {
                            writer.WriteElementString("EnumText", "FALSE");
                            intValue = 0;
                        }
                    }
                }
                else
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                GroupPortMapping outErr = (from p in (from p in groupConfig.GroupPortsConfig
                                                      where p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.OutErr
                                                      select p)
                                           select p).FirstOrDefault().GroupPortMappings.FirstOrDefault();
                // OutErrOffset
                writer.WriteStartElement("Value");
                line = "OutErrOffset";
                writer.WriteElementString("Name", line);
                if (outErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(outErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            KeyValuePair<uint, Dictionary<uint, AliasDevice>> byteOffsetWithAliasDeviceDictionary = (from p in this.mBitOffsetStandartOutputsPerGroup where p.Value.Count(v => v.Value.SdsId == aliasDev.SdsId) == 1 select p).First();
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from kvp in byteOffsetWithAliasDeviceDictionary.Value where kvp.Value.SdsId == aliasDev.SdsId select kvp).First();
                            intValue = kvpAliasDevice.Key;
                        }
                        else
                        {
                            KeyValuePair<uint, AliasDevice> kvpAliasDevice = (from p in channelBitOffsetsStandard where p.Value.SdsId == aliasDev.SdsId select p).First();
                            // Calculate ChannelCounter
                            intValue = kvpAliasDevice.Key * 8;
                            intValue += ((uint)(outErr.ChannelId - 1) / 8) + ((uint)(outErr.ChannelId - 1) % 8);
                        }
                    }
                }
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // OutErrConnected
                writer.WriteStartElement("Value");
                line = "OutErrConnected";
                writer.WriteElementString("Name", line);
                if (outErr != null)
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                else
                {
                    writer.WriteElementString("EnumText", "FALSE");
                    intValue = 0;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // IsOutErrStandard
                writer.WriteStartElement("Value");
                line = "IsOutErrStandard";
                writer.WriteElementString("Name", line);
                if (outErr != null)
                {
                    AliasDevice aliasDev = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(outErr.SdsId);
                    intValue = 0;
                    if (aliasDev != null)
                    {
                        if (aliasDev is StandardAliasDevice)
                        {
                            writer.WriteElementString("EnumText", "TRUE");
                            intValue = 1;
                        }
                        else
                        {
                            writer.WriteElementString("EnumText", "FALSE");
                            intValue = 0;
                        }
                    }
                }
                else
                {
                    writer.WriteElementString("EnumText", "TRUE");
                    intValue = 1;
                }
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // TwinSAFEGroupInfoDataLength
                writer.WriteStartElement("Value");
                line = "TwinSAFEGroupInfoDataLength";
                writer.WriteElementString("Name", line);
                // Example: an FSoE bit size of 32 gives (32 + 7) / 8 = 4.
                GroupInfoTargetSystemDependent groupInfo = new GroupInfoTargetSystemDependent(groupConfig.GroupGeneralConfig, mTscSafetyPLC);
                if (groupInfo.CanGetBitSize(DataTypeConversionTarget.FSoE))
                {
                    // The length is rounded up to whole bytes, and it is 0 when the size cannot be
                    // determined.
                    intValue = (groupInfo.GetBitSize(DataTypeConversionTarget.FSoE) + 7) / 8;
                }
                else
                {
                    intValue = 0;
                }
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // MapDiag
                writer.WriteStartElement("Value");
                line = "MapDiag";
                // Convert.ToInt64 turns true into 1 and false into 0, the same values the other
                // flags use.
                intValue = Convert.ToInt64(groupConfig.GroupGeneralConfig.MapDiag);
                writer.WriteElementString("Name", line);
                // bool.ToString gives True or False, which upper-cases to TRUE or FALSE, the same
                // form as the other flags.
                writer.WriteElementString("EnumText", groupConfig.GroupGeneralConfig.MapDiag.ToString().ToUpper());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // MapState
                writer.WriteStartElement("Value");
                line = "MapState";
                intValue = Convert.ToInt64(groupConfig.GroupGeneralConfig.MapState);
                writer.WriteElementString("Name", line);
                writer.WriteElementString("EnumText", groupConfig.GroupGeneralConfig.MapState.ToString().ToUpper());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // FunctionBlockInfoDataLength
                writer.WriteStartElement("Value");
                line = "FunctionBlockInfoDataLength";
                // Always 0 for this target.
                intValue = 0;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // StandardInputsLength
                writer.WriteStartElement("Value");
                line = "StandardInputsLength";
                // The standard lengths come from the bit sums gathered while the data areas were
                // written. Those areas must therefore be emitted before these values are computed.
                // Example: 13 bits give 2 bytes.
                intValue = (this.mBitSize_StandardInput_Group + 7) / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // StandardOutputsLength
                writer.WriteStartElement("Value");
                line = "StandardOutputsLength";
                // Example: 20 bits give (20 + 7) / 8 = 3 bytes.
                intValue = (this.mBitSize_StandardOutput_Group + 7) / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // SafetyInputsUncodedLength
                writer.WriteStartElement("Value");
                line = "SafetyInputsUncodedLength";
                // The safety byte sizes were already rounded per alias, so they are copied
                // unchanged. Example: two aliases of 1 bit each give 2 bytes, not 1.
                intValue = this.mByteSize_SafetyInputsUncoded_Group;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // SafetyOutputsUncodedLength
                writer.WriteStartElement("Value");
                line = "SafetyOutputsUncodedLength";
                intValue = this.mByteSize_SafetyOutputsUncoded_Group;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // SafetyInputsCodedLength
                writer.WriteStartElement("Value");
                line = "SafetyInputsCodedLength";
                // The coded sizes were summed through whichever extension mDebuggingMode selected,
                // so they can differ between the two modes.
                intValue = this.mByteSize_SafetyInputsCoded_Group;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // SafetyOutputsCodedLength
                writer.WriteStartElement("Value");
                line = "SafetyOutputsCodedLength";
                intValue = this.mByteSize_SafetyOutputsCoded_Group;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // NumberOfStandardInputs
                writer.WriteStartElement("Value");
                line = "NumberOfStandardInputs";
                // The count uses the same filter as the StandardInputElements declaration loop, so
                // it equals the number of real entries in that list.
                intValue = 0;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    intValue += alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In).Count();
                }
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // NumberOfStandardOutputs
                writer.WriteStartElement("Value");
                line = "NumberOfStandardOutputs";
                intValue = 0;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    intValue += alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out).Count();
                }
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // NumberOfStandardArrays
                writer.WriteStartElement("Value");
                line = "NumberOfStandardArrays";
                intValue = 0;
                // Inputs and outputs of array aliases are counted with the same filter and order
                // as the two array lists. The count therefore matches their real entry count.
                foreach (StandardAliasDevice alias in standardAliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).ToList().OrderBy(alias => alias.SdsId))
                {
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        intValue++;
                    }
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        intValue++;
                    }
                }
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();

                // StandardInputDataTypes
                int index = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        writer.WriteStartElement("Value");
                        line = "StandardInputElements." + "DataType_" + index;
                        writer.WriteElementString("Name", line);
                        // check if alias represents array
                        if (alias.NumberOfElementsDim1 != 0 || alias.NumberOfElementsDim2 != 0 || alias.NumberOfElementsDim3 != 0)
                        {
                            // Every IO of an array alias gets the fixed code 11 rather than its
                            // element type. The element type goes into ArrayBaseTypesList instead.
                            intValue = 11;
                        }
                        else
                        {
                            // A scalar IO's DataType string is turned into its integer form by
                            // ConvertIoDataTypeStringToIntRepresentation.
                            intValue = ConvertIoDataTypeStringToIntRepresentation(dec.DataType);
                        }
                        writer.WriteElementString("Value", intValue.ToString());
                        codedParams.SetUncodedValue(line, intValue);
                        // The value is stored twice: under the dotted name for the main CRC set,
                        // and under the short name for the separate coded block. The counter must
                        // match the declaration loop.
                        codedStandardInputElems.SetUncodedValue("DataType_" + index, intValue);
                        writer.WriteEndElement();
                        index++;
                    }
                }
                if (index == 1)
                {
                    // write dummy value
                    writer.WriteStartElement("Value");
                    line = "StandardInputElements." + "DataType_" + index;
                    writer.WriteElementString("Name", line);
                    // The placeholder's value is the integer form of BIT. Like a real entry, it is
                    // stored under both the dotted name and the short name.
                    intValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                    writer.WriteElementString("Value", intValue.ToString());
                    codedParams.SetUncodedValue(line, intValue);
                    codedStandardInputElems.SetUncodedValue("DataType_" + index, intValue);
                    writer.WriteEndElement();
                }
                // StandardOutputDataTypes
                index = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices)
                {
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        writer.WriteStartElement("Value");
                        line = "StandardOutputElements." + "DataType_" + index;
                        writer.WriteElementString("Name", line);
                        // check if alias represents array
                        if (alias.NumberOfElementsDim1 != 0 || alias.NumberOfElementsDim2 != 0 || alias.NumberOfElementsDim3 != 0)
                        {
                            intValue = 11;
                        }
                        else
                        {
                            intValue = ConvertIoDataTypeStringToIntRepresentation(dec.DataType);
                        }
                        writer.WriteElementString("Value", intValue.ToString());
                        codedParams.SetUncodedValue(line, intValue);
                        codedStandardOutputElems.SetUncodedValue("DataType_" + index, intValue);
                        writer.WriteEndElement();
                        index++;
                    }
                }
                if (index == 1)
                {
                    // write dummy value
                    writer.WriteStartElement("Value");
                    line = "StandardOutputElements." + "DataType_" + index;
                    writer.WriteElementString("Name", line);
                    intValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                    writer.WriteElementString("Value", intValue.ToString());
                    codedParams.SetUncodedValue(line, intValue);
                    codedStandardOutputElems.SetUncodedValue("DataType_" + index, intValue);
                    writer.WriteEndElement();
                }

                // NumberOfArrayElementsList
                index = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).ToList().OrderBy(alias => alias.SdsId))
                {
                    // Unlike the declaration loop, which lists inputs and then outputs, this loop
                    // takes IOs of any direction in their IO order. The two produce the same count
                    // only when no IO has a direction other than In or Out.
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType)))
                    {
                        // The element count is the same for every IO of one alias and is taken
                        // from its non-zero dimensions. Example: dimensions 3, 4, 0 give 12 for
                        // each IO.
                        uint numberOfElements = 1;
                        if (alias.NumberOfElementsDim1 != 0)
                        {
                            numberOfElements *= alias.NumberOfElementsDim1;
                        }
                        if (alias.NumberOfElementsDim2 != 0)
                        {
                            numberOfElements *= alias.NumberOfElementsDim2;
                        }
                        if (alias.NumberOfElementsDim3 != 0)
                        {
                            numberOfElements *= alias.NumberOfElementsDim3;
                        }
                        writer.WriteStartElement("Value");
                        line = "NumberOfArrayElementsList." + "NumberOfElements_" + index;
                        writer.WriteElementString("Name", line);
                        intValue = numberOfElements;
                        writer.WriteElementString("Value", intValue.ToString());
                        codedParams.SetUncodedValue(line, intValue);
                        codedNumberOfArrayElems.SetUncodedValue("NumberOfElements_" + index, intValue);
                        writer.WriteEndElement();
                        index++;
                    }
                }
                if (index == 1)
                {
                    // write dummy value
                    writer.WriteStartElement("Value");
                    line = "NumberOfArrayElementsList." + "NumberOfElements_" + index;
                    writer.WriteElementString("Name", line);
                    // This placeholder's value is 0, while the two type lists use the integer form
                    // of BIT.
                    intValue = 0;
                    writer.WriteElementString("Value", intValue.ToString());
                    codedParams.SetUncodedValue(line, intValue);
                    codedNumberOfArrayElems.SetUncodedValue("NumberOfElements_" + index, intValue);
                    writer.WriteEndElement();
                }

                // ArrayBaseTypesList
                index = 1;
                foreach (StandardAliasDevice alias in standardAliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).ToList().OrderBy(alias => alias.SdsId))
                {
                    // Like the element counts, this loop takes typed IOs of any direction. Each
                    // value is the IO's own type code, not the fixed array code used in the
                    // element lists.
                    foreach (IAliasDeviceIO dec in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType)))
                    {
                        writer.WriteStartElement("Value");
                        line = "ArrayBaseTypesList." + "DataType_" + index;
                        writer.WriteElementString("Name", line);
                        intValue = ConvertIoDataTypeStringToIntRepresentation(dec.DataType);
                        writer.WriteElementString("Value", intValue.ToString());
                        codedParams.SetUncodedValue(line, intValue);
                        codedArrayBaseTimeElems.SetUncodedValue("DataType_" + index, intValue);
                        writer.WriteEndElement();
                        index++;
                    }
                }
                if (index == 1)
                {
                    // write dummy value
                    writer.WriteStartElement("Value");
                    line = "ArrayBaseTypesList." + "DataType_" + index;
                    writer.WriteElementString("Name", line);
                    intValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                    writer.WriteElementString("Value", intValue.ToString());
                    codedParams.SetUncodedValue(line, intValue);
                    codedArrayBaseTimeElems.SetUncodedValue("DataType_" + index, intValue);
                    writer.WriteEndElement();
                }
                // NumberOfSafeConnections
                writer.WriteStartElement("Value");
                line = "NumberOfSafeConnections";
                // Counts every safety alias in the group, including ones that no safety data area
                // filtered in.
                intValue = safetyAliasDevices.Count;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // TSGExchangeOutputDataOffset
                writer.WriteStartElement("Value");
                line = "TSGExchangeOutputDataOffset";
                // The exchange values are whole bytes. Integer division drops any remainder, so a
                // bit total that is not a multiple of 8 is truncated. Example: 20 bits give 2.
                intValue = exchangeOutDataOffset / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // TSGExchangeOutputDataSize
                writer.WriteStartElement("Value");
                line = "TSGExchangeOutputDataSize";
                // Example: 32 bits of outputs give 4.
                intValue = exchangeOutDataSize / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // TSGExchangeOutputDataOffsetCoded
                writer.WriteStartElement("Value");
                line = "TSGExchangeOutputDataOffsetCoded";
                // Coded values grow in steps of 128 bits, so dividing by 8 leaves no remainder.
                // Each coded entry adds exactly 16.
                intValue = exchangeOutDataOffsetCoded / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // TSGExchangeOutputDataSizeCoded
                writer.WriteStartElement("Value");
                line = "TSGExchangeOutputDataSizeCoded";
                intValue = exchangeOutDataSizeCoded / 8;
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                codedParams.SetUncodedValue(line, intValue);
                writer.WriteEndElement();
                // CRC
                writer.WriteStartElement("Value");
                line = "CRC";
                // Computed last, over every uncoded value set so far. Any value set after this
                // line would not be covered. The CRC itself is not fed back in.
                intValue = codedParams.CalculateUncodedParametersCrc();
                writer.WriteElementString("Name", line);
                writer.WriteElementString("Value", intValue.ToString());
                writer.WriteEndElement();
                // write coded parameters
                WriteCodedParameterValues(writer, (CodedInstanceParameter)codedParams, "InternalParameters1");
                WriteCodedParameterValues(writer, (CodedInstanceParameter)codedStandardInputElems, "InternalParameters2");
                WriteCodedParameterValues(writer, (CodedInstanceParameter)codedStandardOutputElems, "InternalParameters3");
                WriteCodedParameterValues(writer, (CodedInstanceParameter)codedNumberOfArrayElems, "InternalParameters4");
                WriteCodedParameterValues(writer, (CodedInstanceParameter)codedArrayBaseTimeElems, "InternalParameters5");


                writer.WriteEndElement(); // Parameter Values 
                writer.WriteEndElement(); // Module 
                writer.WriteEndElement(); // TcModuleInstance 

                // Ending the document closes any element still open. Leaving the using block then
                // flushes the writer into xmlStringBuilder, which has to happen before the text is
                // reloaded below.
                writer.WriteEndDocument();
            }

            // insert datatype declarations in created XML string
            XmlDocument moduleInstance = new XmlDocument();
            // The written text is reloaded so the collected type declarations can be spliced into
            // the leading DataTypes placeholder.
            moduleInstance.LoadXml(xmlStringBuilder.ToString());
            // The XML declaration is overwritten to state utf-8. The StringBuilder writer would
            // otherwise declare utf-16.
            moduleInstance.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            ((XmlElement)moduleInstance.SelectSingleNode("TcModuleInstance")).FirstChild.InnerXml = xRootDecl.InnerXml;
            // The returned text is the document's InnerXml, declaration included.
            return moduleInstance.InnerXml;
        }

    }
}
