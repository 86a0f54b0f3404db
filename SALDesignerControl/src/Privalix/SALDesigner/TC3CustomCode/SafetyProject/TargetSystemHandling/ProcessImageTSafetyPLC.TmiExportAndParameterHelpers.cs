/*
 * Merges generated TMI XML into the system manager tree under the target object node, and writes
 * hidden byte-array parameters with their per-byte values to an XmlWriter. ExportTmiString first
 * imports the base TMI string. It then removes group and device children whose names are not in
 * the input, and refreshes or creates the rest from their XML strings. The value writers store
 * freshly computed channel CRCs in the CRC entry before emitting the bytes.
 * CalculateBitOffsetStandartInOutputsPerGroup fills the two per-group offset dictionaries from the
 * standard alias devices. Small private helpers turn a safety alias device's settings into
 * integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        //Generate Tmi-File string, specific for SafeLogic
        protected void ExportTmiString(System.Collections.Generic.Dictionary<System.Collections.Generic.List<string>, System.Collections.Generic.List<System.Collections.Generic.List<string>>> tmiTsGroupStrings)
        {
            // In case the tmiTsGroupStrings or the content of the substrings are null - crash!
            // Is handled by try and catch.
            lock (this.locker)
            {
                // The lock on locker keeps two exports on the same instance from running at once,
                // and the whole tree update happens inside it.
                try
                {
                    // Each dictionary key is read by index: [0] is the group node name, [1] the
                    // group XML and [2] the Application XML. Each value entry is [0] the device
                    // node name and [1] the device XML.
                    TCatSysManagerLib.ITcSmTreeItem objectNode = this.TargetSystemObjectNode;

                    // Import the base tmi-file and extend it with the standard code blocks and configuration
                    ((TCatSysManagerLib.ITcModuleInstance)objectNode).ImportXml(this.mTmiString.InnerXml);

                    // Reset after every child, so a match for one child never carries over to the
                    // next.
                    bool groupFound = false;

                    // Check whether there are unreferenced groups
                    for (int i = 1; i <= objectNode.ChildCount; i++)
                    {
                        foreach (var group in tmiTsGroupStrings.Keys)
                        {
                            if (group[0] == objectNode[i].Name)
                            {
                                groupFound = true;
                                break;
                            }
                        }
                        if (!groupFound)
                        {
                            // A group node whose name is not the first string of any key is
                            // removed, so the tree holds only the groups passed in.
                            objectNode.DeleteChild(objectNode[i].Name);
                            // Child indices are 1-based and ChildCount is read again on every
                            // pass. After a delete the later children move down one slot, so
                            // stepping back makes the child now at slot i the next one checked
                            // instead of skipping it.
                            i--;
                        }
                        groupFound = false;
                    }

                    bool deviceFound = false;

                    // For each group, an existing node with the same name is refreshed in place.
                    // Otherwise the group is created together with its Application child and one
                    // child per device.
                    foreach (var tmiTsGroupString in tmiTsGroupStrings)
                    {
                        TCatSysManagerLib.ITcSmTreeItem groupNode = null;
                        foreach (TCatSysManagerLib.ITcSmTreeItem existingGroupNode in objectNode)
                        {
                            // The first child whose name equals the key's group name wins; null
                            // children are passed over.
                            if (existingGroupNode != null && existingGroupNode.Name == tmiTsGroupString.Key[0])
                            {
                                groupNode = existingGroupNode;
                                break;
                            }
                        }

                        if (groupNode != null)
                        {
                            ((TCatSysManagerLib.ITcModuleInstance)groupNode).ImportXml(tmiTsGroupString.Key[1]);
                            TCatSysManagerLib.ITcSmTreeItem applicationNode = null;
                            // If LookupChild throws, applicationNode stays null and a new
                            // Application child is created below. If the lookup succeeds but the
                            // cast or import throws, the node is kept as it is and nothing is
                            // created.
                            try
                            {
                                applicationNode = groupNode.LookupChild("Application");
                                ((TCatSysManagerLib.ITcModuleInstance)applicationNode).ImportXml(tmiTsGroupString.Key[2]);
                            }
                            catch { }

                            if (applicationNode == null)
                            {
                                groupNode.CreateChild("Application", 0, "", tmiTsGroupString.Key[2]);
                            }
                        }

                        // A group missing from the tree is only created when its XML string is
                        // non-empty; otherwise the entry is skipped without error.
                        if (groupNode == null)
                        {
                            if (!string.IsNullOrEmpty(tmiTsGroupString.Key[1]))
                            {
                                groupNode = objectNode.CreateChild("TwinSafeGroup", 0, "", tmiTsGroupString.Key[1]);
                                groupNode.CreateChild("Application", 0, "", tmiTsGroupString.Key[2]);
                                // Device children of a new group get numbered names. For example,
                                // two device entries produce AliasDeviceFSoEStack_0 and
                                // AliasDeviceFSoEStack_1.
                                int i = 0;
                                foreach (List<string> deviceStrings in tmiTsGroupString.Value)
                                {
                                    groupNode.CreateChild("AliasDeviceFSoEStack_" + i.ToString(), 0, "", deviceStrings[1]);
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            // Same prune pass as for groups, but a child named Application is
                            // never removed, even though it appears in no device list.
                            for (int i = 1; i <= groupNode.ChildCount; i++)
                            {
                                foreach (List<string> deviceStrings in tmiTsGroupString.Value)
                                {
                                    if (deviceStrings[0] == groupNode[i].Name)
                                    {
                                        deviceFound = true;
                                        break;
                                    }
                                }
                                if (!deviceFound && groupNode[i].Name != "Application")
                                {
                                    groupNode.DeleteChild(groupNode[i].Name);
                                    i--;
                                }
                                deviceFound = false;
                            }

                            // Each listed device is refreshed by name. When the lookup throws, a
                            // new child named AliasDeviceFSoEStack, without an index suffix, is
                            // created from the device XML.
                            foreach (List<string> deviceStrings in tmiTsGroupString.Value)
                            {
                                TCatSysManagerLib.ITcSmTreeItem aliasDevice = null;
                                try
                                {
                                    aliasDevice = groupNode.LookupChild(deviceStrings[0]);
                                    ((TCatSysManagerLib.ITcModuleInstance)aliasDevice).ImportXml(deviceStrings[1]);
                                }
                                catch { }

                                if (aliasDevice == null)
                                {
                                    groupNode.CreateChild("AliasDeviceFSoEStack", 0, "", deviceStrings[1]);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception ends the rest of the export and is only written to the
                    // console. Nothing is rethrown, so the caller returns normally even after a
                    // partial update.
                    System.Console.WriteLine("Error:" + e.Message);
                }                
            }          
        }

        /// <summary>
        /// Declares the internal parameter block under the same name that
        /// WriteCodedParameterValues(xw, codedParameters) later uses for the values, with PTCID
        /// 113.
        /// </summary>
        protected void WriteCodedParameters(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters)
        {
            var parameterName = "InternalParameters1";
            var parameterIndex = 113;
            this.WriteCodedParameters(xw, codedParameters, parameterName, parameterIndex);
        }

        /// <summary>
        /// Uses the same name and PTCID as WriteCodedParameters, but goes through the
        /// SafeConnection overload.
        /// </summary>
        protected void WriteCodedParametersSafeConnection(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters)
        {
            var parameterName = "InternalParameters1";
            var parameterIndex = 113;
            this.WriteCodedParametersSafeConnection(xw, codedParameters, parameterName, parameterIndex);
        }

        /// <summary>
        /// Declares the safe user data block with PTCID 119. It passes the name and index to the
        /// WriteCodedParametersSafeConnection overload, which writes the same element layout.
        /// </summary>
        protected void WriteCodedParametersSafeUserPara(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters)
        {
            var parameterName = "CodedSafeUserData";
            var parameterIndex = 119;
            this.WriteCodedParametersSafeConnection(xw, codedParameters, parameterName, parameterIndex);
        }

        /// <summary>
        /// Writes one hidden, read-only Parameter. It holds a SubItem named Param, typed as a BYTE
        /// array with lower bound 0, followed by the PTCID.
        /// </summary>
        protected void WriteCodedParametersSafeUserPara(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters, string parameterName, int parameterIndex)
        {
            xw.WriteStartElement("Parameter");
            xw.WriteAttributeString("HideParameter", "true");
            xw.WriteAttributeString("ReadOnly", "true");
            xw.WriteElementString("Name", parameterName);
            xw.WriteStartElement("SubItem");
            xw.WriteElementString("Name", "Param");
            Guid byteGuid = Guid.Empty;
            string dataType = "BYTE";
            // byteGuid starts as Guid.Empty, and whatever GetTypeGuid leaves in it is written as
            // the Type GUID attribute.
            base.mTcTypeDictionary.GetTypeGuid(dataType, ref byteGuid);
            xw.WriteStartElement("Type");
            xw.WriteAttributeString("GUID", byteGuid.ToString());
            xw.WriteString(dataType);
            xw.WriteEndElement();
            xw.WriteStartElement("ArrayInfo");
            xw.WriteElementString("LBound", "0");
            // Each coded parameter counts for 16 bytes. For example, 3 list entries give Elements
            // 48, so the array runs from index 0 to 47.
            int numOfValueBytes = codedParameters.CodedInstanceParameterList.Count * 16;
            xw.WriteElementString("Elements", numOfValueBytes.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteElementString("PTCID", parameterIndex.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// Writes the same Parameter element layout as the overload above: a hidden, read-only BYTE
        /// array sized at 16 bytes per coded parameter.
        /// </summary>
        protected void WriteCodedParametersSafeConnection(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters, string parameterName, int parameterIndex)
        {
            xw.WriteStartElement("Parameter");
            xw.WriteAttributeString("HideParameter", "true");
            xw.WriteAttributeString("ReadOnly", "true");
            xw.WriteElementString("Name", parameterName);
            xw.WriteStartElement("SubItem");
            xw.WriteElementString("Name", "Param");
            Guid byteGuid = Guid.Empty;
            string dataType = "BYTE";
            base.mTcTypeDictionary.GetTypeGuid(dataType, ref byteGuid);
            xw.WriteStartElement("Type");
            xw.WriteAttributeString("GUID", byteGuid.ToString());
            xw.WriteString(dataType);
            xw.WriteEndElement();
            xw.WriteStartElement("ArrayInfo");
            xw.WriteElementString("LBound", "0");
            int numOfValueBytes = codedParameters.CodedInstanceParameterList.Count * 16;
            xw.WriteElementString("Elements", numOfValueBytes.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteElementString("PTCID", parameterIndex.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// Writes the same hidden, read-only BYTE-array Parameter as the other writers, with the
        /// given name and PTCID.
        /// </summary>
        protected void WriteCodedParameters(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters, string parameterName, int parameterIndex)
        {
            xw.WriteStartElement("Parameter");
            xw.WriteAttributeString("HideParameter", "true");
            xw.WriteAttributeString("ReadOnly", "true");
            xw.WriteElementString("Name", parameterName);
            xw.WriteStartElement("SubItem");
            xw.WriteElementString("Name", "Param");
            Guid byteGuid = Guid.Empty;
            string dataType = "BYTE";
            base.mTcTypeDictionary.GetTypeGuid(dataType, ref byteGuid);
            xw.WriteStartElement("Type");
            xw.WriteAttributeString("GUID", byteGuid.ToString());
            xw.WriteString(dataType);
            xw.WriteEndElement();
            xw.WriteStartElement("ArrayInfo");
            xw.WriteElementString("LBound", "0");
            int numOfValueBytes = codedParameters.CodedInstanceParameterList.Count * 16;
            xw.WriteElementString("Elements", numOfValueBytes.ToString());
            xw.WriteEndElement();
            xw.WriteEndElement();
            xw.WriteElementString("PTCID", parameterIndex.ToString());
            xw.WriteEndElement();
        }

        protected void WriteCodedParameterValues(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters)
        {
            // Values go under the same name as the declaring parameter written by
            // WriteCodedParameters.
            var parameterName = "InternalParameters1";
            this.WriteCodedParameterValues(xw, codedParameters, parameterName);
        }

        /// <summary>
        /// Works like WriteCodedParameterValues, except that the CRC entry it refreshes is named
        /// InternalParameter7.CRC instead of CRC.
        /// </summary>
        protected void WriteCodedParameterSHA256Values(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters, string parameterName)
        {
            // If no entry has that name, no CRC is recalculated and the bytes are written as they
            // stand.
            CodedParameter codedParameter = codedParameters.CodedInstanceParameterList.FirstOrDefault(cp => cp.Name == "InternalParameter7.CRC");
            if (codedParameter != null)
            {
                // The two channel CRCs are stored in the entry before the byte array is
                // enumerated, so setting them comes first.
                codedParameter.CodedValueCc1 = codedParameters.CalculateCodedChannel1ParametersCrc();
                codedParameter.CodedValueCc2 = codedParameters.CalculateCodedChannel2ParametersCrc();
            }
            int i = 0;
            foreach (byte codedByte in codedParameters.CodedInstanceParametersAsByteArray)
            {
                xw.WriteStartElement("Value");
                // Names run parameterName.Param[0], parameterName.Param[1] and so on, with one
                // Value element per byte. This matches the Param array declared by the writers
                // above.
                string paramName = parameterName + ".Param[" + i + ']';
                xw.WriteElementString("Name", paramName);
                xw.WriteElementString("Value", codedByte.ToString());
                xw.WriteEndElement();
                ++i;
            }
        }

        protected void WriteCodedParameterValues(System.Xml.XmlWriter xw, CodedInstanceParameter codedParameters, string parameterName)
        {
            // Only the first entry named exactly CRC is updated; a list without one is written
            // unchanged.
            CodedParameter codedParameter = codedParameters.CodedInstanceParameterList.FirstOrDefault(cp => cp.Name == "CRC");
            if(codedParameter != null)
            {
                codedParameter.CodedValueCc1 = codedParameters.CalculateCodedChannel1ParametersCrc();
                codedParameter.CodedValueCc2 = codedParameters.CalculateCodedChannel2ParametersCrc();
            }
            int i = 0;
            foreach (byte codedByte in codedParameters.CodedInstanceParametersAsByteArray)
            {
                xw.WriteStartElement("Value");
                string paramName = parameterName + ".Param[" + i + ']';
                xw.WriteElementString("Name", paramName);
                xw.WriteElementString("Value", codedByte.ToString());
                xw.WriteEndElement();
                ++i;
            }
        }

        /// <summary>
        /// For each group folder, this maps byte offsets in the packed standard input and output
        /// images to the alias devices found there, and stores each map under the group's ID. Add
        /// throws if a group ID is already present, so the dictionaries must not already hold these
        /// groups.
        /// </summary>
        protected virtual void CalculateBitOffsetStandartInOutputsPerGroup()
        {
            // Groups are the visible children of the safety project node whose folder type is
            // TwinSafeGroup; every other node is skipped.
            for (var node = this.mSafetyProjectNode.FirstVisibleChild; node != null; node = node.NextVisibleSibling)
            {
                var sfn = node as SafetyFolderNode;
                if (sfn == null || sfn.Type != FolderType.TwinSafeGroup)
                    continue;

                var tsSdList = this.mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(sfn);

                // Only devices with at least one In IO are placed. A group with none gets no entry
                // in the input dictionary.
                if (tsSdList.Count(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0) > 0)
                {
                    var aliasDevicesTargetSystemInputs = new Dictionary<uint, AliasDevice>();
                    uint tmpBitOffsetInput = 0;
                    uint lastOffsetInput = 0;
                    foreach (var device in tsSdList.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0))
                    {
                        lastOffsetInput = device.DataType.GetBitSize(DataTypeConversionTarget.TargetSystem);
                        // The key is the byte index of the running bit offset after any padding
                        // for this device.
                        // Only 8-, 16- and 32-bit devices are moved up to the next byte boundary.
                        // Other sizes are packed bit by bit. For example, devices of 8 and 16 bits
                        // get keys 0 and 1 and end at bit 24.
                        switch (lastOffsetInput)
                        {
                            case 8:
                            case 16:
                            case 32:
                                if (tmpBitOffsetInput % 8 > 0)
                                    tmpBitOffsetInput = tmpBitOffsetInput + 8 - (tmpBitOffsetInput % 8);
                                break;
                        }
                        // The key is the byte index after any padding. For example, a 1-bit device
                        // at bit 0 followed by an 8-bit device gives keys 0 and 1, because the
                        // second device is padded from bit 1 to bit 8.
                        aliasDevicesTargetSystemInputs.Add(tmpBitOffsetInput / 8, device);
                        tmpBitOffsetInput += lastOffsetInput;
                    }
                    this.mBitOffsetStandartInputsPerGroup.Add(sfn.ID, aliasDevicesTargetSystemInputs);
                }

                // Outputs are handled in the same way, using devices with at least one Out IO.
                if (tsSdList.Count(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0) > 0)
                {
                    var aliasDevicesTargetSystemOutputs = new Dictionary<uint, AliasDevice>();
                    uint tmpBitOffsetOutput = 0;
                    uint lastOffsetOutput = 0;
                    foreach (var device in tsSdList.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0))
                    {
                        // Outputs take the TargetSystemExtended bit size instead of TargetSystem.
                        // The padding rule is the same: only sizes 8, 16 and 32 are moved to the
                        // next byte boundary.
                        lastOffsetOutput = device.DataType.GetBitSize(DataTypeConversionTarget.TargetSystemExtended);
                        switch (lastOffsetOutput)
                        {
                            case 8:
                            case 16:
                            case 32:
                                if (tmpBitOffsetOutput % 8 > 0)
                                    tmpBitOffsetOutput = tmpBitOffsetOutput + 8 - (tmpBitOffsetOutput % 8);
                                break;
                        }
                        aliasDevicesTargetSystemOutputs.Add(tmpBitOffsetOutput / 8, device);
                        tmpBitOffsetOutput += lastOffsetOutput;
                    }
                    this.mBitOffsetStandartOutputsPerGroup.Add(sfn.ID, aliasDevicesTargetSystemOutputs);
                }
            }
        }

        /// <summary>
        /// Returns the data bit offset of the first IO flagged IsSafeTimer. It returns 0 both when
        /// there is no such IO and when that IO starts at bit 0.
        /// </summary>
        protected virtual int TimerBitOffset(SafetyAliasDevice sad)
        {
            int bitOffsetTimer = 0;
            var currentArbitrationDevice = sad.IOs.FirstOrDefault(io => io.IsSafeTimer);
            if (currentArbitrationDevice != null)
            {
                bitOffsetTimer = currentArbitrationDevice.BitOffsData;
            }
            return bitOffsetTimer;
        }

        /// <summary>
        /// Same lookup, but in whole bytes. Integer division drops the bits within the byte, so bit
        /// offset 19 gives byte 2.
        /// </summary>
        protected virtual int TimerByteOffset(SafetyAliasDevice sad)
        {
            int bitOffsetTimer = 0;
            var currentArbitrationDevice = sad.IOs.FirstOrDefault(io => io.IsSafeTimer);
            if (currentArbitrationDevice != null)
            {
                bitOffsetTimer = currentArbitrationDevice.BitOffsData / 8;
            }
            return bitOffsetTimer;
        }

        /// <summary>
        /// Packs the five mapping booleans into bits 0 to 4. For example, MapState plus MapInputs
        /// gives 1 + 4 = 5, and all five set give 31.
        /// </summary>
        private int SafetyParametersFlags(SafetyAliasDevice safetyAliasDevice)
        {
            int flags = 0;
            if (safetyAliasDevice.MapState)
                flags += 1;
            if (safetyAliasDevice.MapDiag)
                flags += 2;
            if (safetyAliasDevice.MapInputs)
                flags += 4;
            if (safetyAliasDevice.MapOutputs)
                flags += 8;
            if (safetyAliasDevice.ModuleFaultIsComErr)
                flags += 16;
            return flags;
        }

        private int ConnectionTypeAsIntegerValue(SafetyAliasDevice sad)
        {
            // The connection types have to be mapped ot integer values
            // Internal 8-bit coded parameter
            int connType = 0;
            // Modes not listed here keep 0, the same value as FSoE_master. The codes are not
            // contiguous: TwinSafeScCrc2_master is 4, TwinSafeScCustomCrc_master is 6 and
            // PROFIsafe_master is 8.
            if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master)
                connType = 0;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave)
                connType = 1;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc1_master)
                connType = 2;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc2_master)
                connType = 4;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master)
                connType = 6;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc3_master)
                connType = 10;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc4_master)
                connType = 11;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc5_master)
                connType = 12;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc6_master)
                connType = 13;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc7_master)
                connType = 14;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.TwinSafeScCrc8_master)
                connType = 15;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_master)
                connType = 8;
            else if (sad.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.PROFIsafe_slave)
                connType = 9;

            return connType;
        }

        /// <summary>
        /// Maps the device's safety type to a SIL number, with SafetyCustom counted as 1 like SIL1.
        /// Any other type throws NotImplementedException, so only these four may reach it.
        /// </summary>
        private int SilLevel(SafetyAliasDevice sad)
        {
            int silValue = 0;
            switch (sad.SafetyType)
            {
                case IoSafetyType.SafetySil1: 
                    silValue = 1;
                    break;
                case IoSafetyType.SafetySil2: 
                    silValue = 2;
                    break;
                case IoSafetyType.SafetySil3: 
                    silValue = 3;
                    break;
                case IoSafetyType.SafetyCustom:
                    silValue = 1;
                    break;
                default:
                    throw new NotImplementedException("This SafetyType is not supported by the TSafetyPLC yet.");

            }
            return silValue;
        }

        /// <summary>
        /// Returns the byte length of the connection-specific parameter block. FSoE and every
        /// TwinSafeSc variant use the safe user parameter bytes, and PROFIsafe uses the F-parameter
        /// bytes.
        /// </summary>
        private int SafeUserParamDataSize(SafetyAliasDevice sad)
        {
            int safeUserParamLength = 0;
            switch (sad.ConnectionType)
            {
                case ConnectionTypeEnum.FSoE:
                case ConnectionTypeEnum.TwinSafeScCrc1:
                case ConnectionTypeEnum.TwinSafeScCrc2:
                case ConnectionTypeEnum.TwinSafeScCustomCrc:
                case ConnectionTypeEnum.TwinSafeScCrc3:
                case ConnectionTypeEnum.TwinSafeScCrc4:
                case ConnectionTypeEnum.TwinSafeScCrc5:
                case ConnectionTypeEnum.TwinSafeScCrc6:
                case ConnectionTypeEnum.TwinSafeScCrc7:
                case ConnectionTypeEnum.TwinSafeScCrc8:
                    // The cast needs the device to be an FsoeAliasDevice for all these connection
                    // types; any other runtime type throws InvalidCastException.
                    safeUserParamLength = ((FsoeAliasDevice)sad).GetSafeUserParameterBytes().Count();
                    break;
                case ConnectionTypeEnum.PROFIsafe:
                    //In Profisafe the 'SAFEPARAM' is not the length of the safety-parameters!
                    safeUserParamLength = ((ProfiSafeAliasDevice)sad).GetFParameterBytes().Count();
                    break;
                default:
                    // Any connection type not listed above throws, so a new type needs its own
                    // case here.
                    throw new NotImplementedException("The connection type is not implemented yet - TSafetyPLC.");
            }
            return safeUserParamLength;
        }
    }
}
