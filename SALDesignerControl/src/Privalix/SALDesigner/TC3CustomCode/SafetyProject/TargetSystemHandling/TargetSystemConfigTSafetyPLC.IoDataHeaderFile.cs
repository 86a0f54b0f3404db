/*
 * Writes one build group's uncoded I/O data header for the TwinCAT Safety PLC by rendering
 * template sections and writing each one as a line to mStreamWriter. The sections come in a fixed
 * order: preamble, array definitions, standard inputs, standard outputs, safety inputs, safety
 * outputs, TSG exchange data, the project CRC definition and the postamble. Between each preamble
 * and postamble pair, struct definitions are inserted device by device. mStructNameList is reset
 * before each of the four I/O sections and checked for repeated names after it. The helpers map
 * alias data type strings to C type names, build declaration lines that they record in
 * mChannelNameList, count array dimensions and derive numbered channel names.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {
        #region TSafety PLC io data file implementation
        public partial class PublisherHeaderIoData
        {
            /// <summary>
            /// Needs mStreamWriter and mSafetyProjectNode to be ready before the call, because
            /// every section is written straight to the writer with no buffering. Both alias device
            /// lists come from the group node of the group's I/O header file node.
            /// </summary>
            private void BuildIoDataHeaderFileUncoded(BuildGroupInfoCollection groupInfo, int projectCRC)
            {
                var contentRenderer = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.TemplateContentRenderer(groupInfo.FolderNode.Caption);
                // The CRC is formatted as eight uppercase hex digits, so 305419896 renders as
                // "12345678" and -1 renders as "FFFFFFFF".
                contentRenderer.AddSymbol("PROJECT_CRC", projectCRC.ToString("X8"));

                // Safety devices keep the order the directory returns them in. Standard devices
                // are sorted by SdsId, so their structs and array definitions appear in ascending
                // SdsId order.
                List<SafetyAliasDevice> safetyAliasDevices
                    = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(((SafetyFileNode)groupInfo.IoHeaderFileNode).GroupNode);

                List<StandardAliasDevice> standardAliasDevices
                    = (from ad in mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(((SafetyFileNode)groupInfo.IoHeaderFileNode).GroupNode) orderby ad.SdsId select ad).ToList<StandardAliasDevice>();

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.PreambleFileContent));

                //Insert array definitions
                GenerateArrayDefinitions(standardAliasDevices);

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.StandardInputsPreamble));

                // A fresh list makes the duplicate check below cover only the standard input
                // section.
                mStructNameList = new List<String>();

                foreach (StandardAliasDevice ioDev in standardAliasDevices)
                {
                    // Only input IOs with a non-blank DataType are taken. A device with none still
                    // gets a call, with an empty list.
                    List<IAliasDeviceIO> incomingIOs = (from io in ioDev.IOs where io.Direction == IoDirection.In where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>();
                    InsertStructDefinitionFromIoList(incomingIOs);
                }

                // Distinct shrinks the count only when a name repeats: ["A","B","A"] gives 2
                // against 3.
                if (mStructNameList.Distinct().Count() != mStructNameList.Count())
                {
                    //There are duplicates
                    List<AliasDevice> devicesWithDuplicates = new List<AliasDevice>();
                    // This collects every device that has at least one qualifying input, not just
                    // the devices whose names clash. After the message, generation carries on and
                    // the rest of the header is still written.
                    foreach (StandardAliasDevice ioDev in standardAliasDevices)
                    {
                        if ((from io in ioDev.IOs where io.Direction == IoDirection.In where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>().Count > 0)
                            devicesWithDuplicates.Add(ioDev);
                    }
                    this.ShowIoDataGenerationDistinctNamesErrorMessage(devicesWithDuplicates);
                }

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.StandardInputsPostamble));

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.StandardOutputsPreamble));

                // Resetting the list keeps output struct names apart from input names, so the same
                // name may appear once in each section without being reported.
                mStructNameList = new List<String>();

                foreach (StandardAliasDevice ioDev in standardAliasDevices)
                {
                    //Output
                    List<IAliasDeviceIO> outgoingIOs = (from io in ioDev.IOs where io.Direction == IoDirection.Out where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>(); 
                    InsertStructDefinitionFromIoList(outgoingIOs);
                }

                // Same check as for the standard inputs, applied to the output names collected
                // since the reset above.
                if (mStructNameList.Distinct().Count() != mStructNameList.Count())
                {
                    //There are duplicates
                    List<AliasDevice> devicesWithDuplicates = new List<AliasDevice>();
                    foreach (StandardAliasDevice ioDev in standardAliasDevices)
                    {
                        if ((from io in ioDev.IOs where io.Direction == IoDirection.Out where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>().Count > 0)
                            devicesWithDuplicates.Add(ioDev);
                    }
                    this.ShowIoDataGenerationDistinctNamesErrorMessage(devicesWithDuplicates);
                }

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.StandardOutputsPostamble));

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.SafetyInputsPreamble));

                //Insert Safe Variable structures
                mStructNameList = new List<String>();

                foreach (SafetyAliasDevice ioDev in safetyAliasDevices )
                {
                    // The bitwise AND with SafetyAny keeps an IO when any safety flag is set. An
                    // input of a safety device that carries none of those flags is left out of the
                    // struct.
                    List<IAliasDeviceIO> incomingIOs = (from io in ioDev.IOs where io.Direction == IoDirection.In where (io.SafetyType & IoSafetyType.SafetyAny) != 0 where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>();
                    InsertStructDefinitionFromIoList(incomingIOs);
                }

                if (mStructNameList.Distinct().Count() != mStructNameList.Count())
                {
                    //There are duplicates
                    List<AliasDevice> devicesWithDuplicates = new List<AliasDevice>();
                    foreach (SafetyAliasDevice ioDev in safetyAliasDevices )
                    {
                        // This must repeat the exact filter of the insertion loop, so that a
                        // device is listed only if it contributed entries to this section.
                        if ((from io in ioDev.IOs where io.Direction == IoDirection.In where (io.SafetyType & IoSafetyType.SafetyAny) != 0 where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>().Count > 0)
                            devicesWithDuplicates.Add(ioDev);
                    }
                    this.ShowIoDataGenerationDistinctNamesErrorMessage(devicesWithDuplicates);
                }

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.SafetyInputsPostamble));

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.SafetyOutputsPreamble));

                //Insert Safe Variable structures
                mStructNameList = new List<String>();

                // Safety outputs use the same filter as the safety inputs, with the direction
                // switched to Out.
                foreach (SafetyAliasDevice ioDev in safetyAliasDevices)
                {
                    //Output
                    List<IAliasDeviceIO> outgoingIOs = (from io in ioDev.IOs where io.Direction == IoDirection.Out where (io.SafetyType & IoSafetyType.SafetyAny) != 0 where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>();
                    InsertStructDefinitionFromIoList(outgoingIOs);
                }

                if (mStructNameList.Distinct().Count() != mStructNameList.Count())
                {
                    //There are duplicates
                    List<AliasDevice> devicesWithDuplicates = new List<AliasDevice>();
                    foreach (SafetyAliasDevice ioDev in safetyAliasDevices)
                    {
                        // Same filter as the insertion loop above, so only devices that
                        // contributed safety outputs are listed.
                        if ((from io in ioDev.IOs where io.Direction == IoDirection.Out where (io.SafetyType & IoSafetyType.SafetyAny) != 0 where !String.IsNullOrWhiteSpace(io.DataType) select io).ToList<IAliasDeviceIO>().Count > 0)
                            devicesWithDuplicates.Add(ioDev);
                    }
                    this.ShowIoDataGenerationDistinctNamesErrorMessage(devicesWithDuplicates);
                }

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.SafetyOutputsPostamble));

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.TSGExchangeDataPreamble));

                // A null exchange data list leaves the TSG section with only its preamble and
                // postamble.
                if (groupInfo.ListOfGrpExchangeData != null)
                {
                    //Generate fields for safe message to tsg
                    foreach (IoDeviceExchangeData groupExchangeData in groupInfo.ListOfGrpExchangeData)
                        InsertTSGStructDefinitionFromIoList(groupExchangeData);
                }

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.TSGExchangeDataPostamble));

                // The CRC definition and the postamble are rendered by the same renderer, which
                // holds the PROJECT_CRC symbol registered at the start.
                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.ProjectCRC32Definition));

                mStreamWriter.WriteLine(contentRenderer.RenderString(IoDataHeaderUncodedTemplate.PostambleFileContent));
            }

            /// <summary>
            /// The DataType is passed through unmapped and the line gets four tabs of indentation.
            /// For example, DataType "UINT16" and the name "Speed" give "\t\t\t\tUINT16 Speed;"
            /// when MakeCCompliant leaves the name unchanged. Every name produced here is appended
            /// to mChannelNameList.
            /// </summary>
            private String GetIoTypeDefinition(IoExchangeData ioElem)
            {
                String sCompliantName = StringValidation.MakeCCompliant(ioElem.Name);
                mChannelNameList.Add(sCompliantName);

                return "\t\t\t\t" + ioElem.DataType + " " + sCompliantName + ";";
            }

            /// <summary>
            /// Maps the seven supported alias type strings to C type names and returns only the
            /// type. Any other value, null included, throws NotImplementedException; the message
            /// puts the device name directly in front of "IoData" with no separator.
            /// </summary>
            private String GetIoDataStandardTypeString(IAliasDeviceIO io)
            {
                String result = string.Empty;
                switch (io.DataType)
                {
                    case "BIT":
                        result = "BOOL";
                        break;
                    case "INT":
                        result = "INT16";
                        break;
                    case "UINT":
                        result = "UINT16";
                        break;
                    case "DINT":
                        result = "INT32";
                        break;
                    case "UDINT":
                        result = "UINT32";
                        break;
                    case "BYTE":
                        result = "UINT8";
                        break;
                    case "REAL":
                        result = "FLOAT32";
                        break;
                    default:
                        throw new NotImplementedException(io.AliasDevice.Name + "IoData: The IO-Datatpye is not supported by the current TwinCAT Safety PLC version.");
                }
                return result;
            }

            //Copy-Paste-modified from GetIoTypeDefinition
            private String GetIoDataStandardTypeDefinition(IAliasDeviceIO io)
            {
                String result = String.Empty;

                // GetFileNameWithoutExtension drops any directory part and the last extension
                // before the name is made C compliant, so "Dev\\Ch1.x" becomes "Ch1".
                String sChannelNameCompliant = StringValidation.MakeCCompliant(Path.GetFileNameWithoutExtension(io.Name));

                // The name is recorded before the data type is checked, so it stays in
                // mChannelNameList even when the switch below throws.
                mChannelNameList.Add(sChannelNameCompliant);

                // The array sub types (In_Array, Out_Array) take the array path. For those, the declaration gets
                // dimension suffixes before the semicolon, and the device is cast to
                // StandardAliasDevice.
                if (io.AliasDevice.Type.SubType != (int)StandardAliasDevice.StandardAliasDeviceSubType.In_Array
                 && io.AliasDevice.Type.SubType != (int)StandardAliasDevice.StandardAliasDeviceSubType.Out_Array)
                {
                    // The mapping matches GetIoDataStandardTypeString, but here it builds a full
                    // three-tab declaration that ends with a semicolon.
                    switch (io.DataType)
                    {
                        case "BIT":
                            result = "\t\t\tBOOL " + sChannelNameCompliant + ";";
                            break;
                        case "INT":
                            result = "\t\t\tINT16 " + sChannelNameCompliant + ";";
                            break;
                        case "UINT":
                            result = "\t\t\tUINT16 " + sChannelNameCompliant + ";";
                            break;
                        case "DINT":
                            result = "\t\t\tINT32 " + sChannelNameCompliant + ";";
                            break;
                        case "UDINT":
                            result = "\t\t\tUINT32 " + sChannelNameCompliant + ";";
                            break;
                        case "BYTE":
                            result = "\t\t\tUINT8 " + sChannelNameCompliant + ";";
                            break;
                        case "REAL":
                            result = "\t\t\tFLOAT32 " + sChannelNameCompliant + ";";
                            break;
                        default:
                            throw new NotImplementedException(io.AliasDevice.Name + "IoData: The IO-Datatpye is not supported by the current TwinCAT Safety PLC version.");
                    }
                }
                else
                {
                    // In the array path the semicolon is held back until the dimension suffixes
                    // have been added.
                    switch (io.DataType)
                    {
                        case "BIT":
                            result = "\t\t\tBOOL " + sChannelNameCompliant;
                            break;
                        case "INT":
                            result = "\t\t\tINT16 " + sChannelNameCompliant;
                            break;
                        case "UINT":
                            result = "\t\t\tUINT16 " + sChannelNameCompliant;
                            break;
                        case "DINT":
                            result = "\t\t\tINT32 " + sChannelNameCompliant;
                            break;
                        case "UDINT":
                            result = "\t\t\tUINT32 " + sChannelNameCompliant;
                            break;
                        case "BYTE":
                            result = "\t\t\tUINT8 " + sChannelNameCompliant;
                            break;
                        case "REAL":
                            result = "\t\t\tFLOAT32 " + sChannelNameCompliant;
                            break;
                        default:
                            throw new NotImplementedException(io.AliasDevice.Name + "IoData: The IO-Datatpye is not supported by the current TwinCAT Safety PLC version.");
                    }
                    // Each non-zero dimension adds one suffix in the order Dim1, Dim2, Dim3, and
                    // zero dimensions are skipped. For example, BYTE with dimensions 4, 0, 2 gives
                    // "\t\t\tUINT8 Name[4][2];". With all dimensions at zero, no brackets are
                    // added.
                    if (((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim1 != 0)
                        result = result + "[" + ((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim1.ToString() + "]";
                    if (((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim2 != 0)
                        result = result + "[" + ((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim2.ToString() + "]";
                    if (((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim3 != 0)
                        result = result + "[" + ((StandardAliasDevice)io.AliasDevice).NumberOfElementsDim3.ToString() + "]";
                    // The semicolon is added only after the dimension suffixes, so it closes the
                    // whole array declaration.
                    result = result + ";";
                }

                return result;
            }

            /// <summary>
            /// Counts the dimensions that are not zero, without checking their position: 4, 0, 2
            /// gives 2, and 0, 0, 0 gives 0.
            /// </summary>
            private uint GetArrayDimensionality(StandardAliasDevice aliasDevice)
            {
                uint dimension = 0;
                if (aliasDevice.NumberOfElementsDim1 != 0)
                    dimension++;
                if (aliasDevice.NumberOfElementsDim2 != 0)
                    dimension++;
                if (aliasDevice.NumberOfElementsDim3 != 0)
                    dimension++;
                return dimension;
            }

            /// <summary>
            /// Tries the suffixes 1, 2, 3 and so on and returns the name with the first suffix not
            /// in the list. A number is always appended, even when the bare name is free. For
            /// example, "Ch" with ["Ch1","Ch2"] gives "Ch3", and with an empty list gives "Ch1".
            /// The result is not added to the list, so the caller must add it to keep later calls
            /// unique.
            /// </summary>
            private String GenerateUniqueChannelName(List<String> list, String name)
            {
                String ret = name;
                int counter = 1;

                try
                {
                    while (true)
                    {
                        if (!list.Contains(ret + counter.ToString()))
                        {
                            ret = ret + counter.ToString();
                            break;
                        }
                        counter++;
                    }
                }
                catch
                {
                    ret = name;
                }

                return ret;
            }
        }
        #endregion
    }
}
