/*
 * Builds C header text that describes the transformed IO data of a safety project's alias devices,
 * and writes one header per application. PublisherTrafoIoDataHeaders walks every application name
 * and collects the alias devices in the matching child folder. It sorts each device's IOs into
 * four struct bodies (standard inputs, standard outputs, safety inputs, safety outputs) and joins
 * them after a fixed preamble and an empty TSGData struct. Each result is kept under its output
 * path, and nothing reaches disk until every application has been processed. The nested
 * PublisherHeaderIoData part maps a single IO to a safe C member and records the channel names it
 * hands out in mChannelNameList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TwinCAT.Ads;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.CodeDom.Compiler;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using System.Runtime.InteropServices;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

using System.Windows.Forms;



namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC:TargetSystemConfig
    {
        /// <summary>
        /// Values are explicit and run without gaps from 0 to 9 on an int base, so an index cast to
        /// GroupPorts and back keeps its number.
        /// </summary>
        public enum GroupPorts : int
        {
            ErrAck = 0,
            RunStop = 1,
            ComErr = 2,
            FbErr = 3,
            OutErr = 4,
            PLCUseInputsAsSafeInputsDecentralDevices = 5,
            EcSlaveSecModeIn = 6,
            PLCUseInputsAsSafeInputsOnLocalDevice = 7,
            LocalSecMode = 8,
            PLCUseCouplerInputsAsSafeInputs = 9,
        }

        /// <summary>
        /// The enum is private, so its single limit can be used only inside
        /// TargetSystemConfigTSafetyPLC and its nested types.
        /// </summary>
        private enum MaxNumber : uint
        {
            FSoEMessageSize = 255,
        }

        ///<summary>
        /// Class for publishing the IO-Data structs that contain all data variables for Trafo projects.
        ///</summary>
        public partial class PublisherHeaderIoData
        {
            /// <summary>
            /// The name is made C-compliant, renamed if it is already taken, recorded, and only
            /// then matched to a type. An IO with an unsupported type therefore still reserves its
            /// name before the method throws.
            /// </summary>
            private string GetIoDataSafetyTypeDefinition(IAliasDeviceIO io)
            {
                string ioDefinition = string.Empty;

                string channelName = StringValidation.MakeCCompliant(io.Name);

                // mChannelNameList holds every name returned so far on this instance, so two IOs
                // called "Run" on different devices do not produce the same member name.
                if (mChannelNameList.Contains(channelName))
                {
                    channelName = GenerateUniqueChannelName(mChannelNameList, channelName);
                }

                // The final, possibly renamed, name is recorded so that later calls also treat it
                // as taken.
                mChannelNameList.Add(channelName);

                // Each case emits a three-tab-indented member, so it sits inside a nested struct.
                // For example, UDINT with channel "Speed" gives "safeUINT32 Speed;".
                switch (io.DataType)
                {
                    case "BIT":
                        ioDefinition = @"			safeBOOL " + channelName + ";";
                        break;

                    case "INT":
                        ioDefinition = @"			safeINT16 " + channelName + ";";
                        break;

                    case "UINT":
                        ioDefinition = @"			safeUINT16 " + channelName + ";";
                        break;

                    case "DINT":
                        ioDefinition = @"			safeINT32 " + channelName + ";";
                        break;

                    case "UDINT":
                        ioDefinition = @"			safeUINT32 " + channelName + ";";
                        break;

                    case "BYTE":
                        ioDefinition = @"			safeUINT8 " + channelName + ";";
                        break;

                    // Any other type string, such as LREAL, aborts with the owning device's name
                    // at the start of the message.
                    default:
                        throw new NotImplementedException(io.AliasDevice.Name + "IoData: The IO-Datatpye is not supported by the current TwinCAT Safety PLC version.");
                }

                return ioDefinition;
            }
        }

        /// <summary>
        /// Finished headers build up in mTrafoIoDataHeaders for the life of the instance.
        /// Dictionary.Add rejects a path that is already stored, so publishing the same application
        /// twice on one instance ends in the catch and returns 1.
        /// </summary>
        public class PublisherTrafoIoDataHeaders
        {
            /// <summary>
            /// The application language is read once here, so later calls on this instance keep
            /// using this language object.
            /// </summary>
            public PublisherTrafoIoDataHeaders(SafetyProjectNode spn)
            {
                mSafetyProjectNode = spn;
                mApplLanguage = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
            }

            /// <summary>
            /// Returns 0 on success and 1 on any exception. This covers unsupported devices or data
            /// types, a child that is not a SafetyFolderNode, and file errors, and the exception
            /// itself is not passed on. Because writing starts only after the loop, a failure in
            /// any application leaves every header of this run unwritten.
            /// </summary>
            public int PublishTrafoIoDataHeaders(string buildFolderPath)
            {
                try
                {
                    // Each application name must match a child of the project node. The cast
                    // throws if that child is a different node type.
                    foreach (string appName in mApplLanguage.GetAllApplicationNames())
                    {
                        ///Get folder which contents all Alias Devices
                        SafetyFolderNode aliasDevicesFolder = (SafetyFolderNode)mSafetyProjectNode.FindChild(appName);

                        ///All references (Alias Devices)
                        List<AliasDeviceHandling.AliasDevice> aliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevices(aliasDevicesFolder);

                        /// first part of Calc Service File (containing Includes, first definitions)
                        List<string> trafoContentIncludes = new List<string>();

                        /// Defintion of a new structure for standard inputs from variable list
                        List<string> trafoContentStandardInputs = new List<string>();
                        ///// Defintion of a new structure for standard outputs from variable list
                        List<string> trafoContentStandardOutputs = new List<string>();

                        /// Definition of a new structure for safe inputs
                        List<string> trafoContentSafetyInputs = new List<string>();
                        /// Definition of a new structure for safe outputs
                        List<string> trafoContentSafetyOutputs = new List<string>();

                        // Includes
                        trafoContentIncludes.Add(@"#pragma once");
                        trafoContentIncludes.Add(@"");
                        trafoContentIncludes.Add(@"// AutoGeneratedCode");
                        trafoContentIncludes.Add(@"//========================================================================================");
                        trafoContentIncludes.Add(@"//========================================================================================");
                        trafoContentIncludes.Add(@"");
                        // CodedType.h must provide the CCodedType template that every member
                        // emitted by GetIoDataStandardTypeDefinition uses.
                        trafoContentIncludes.Add(@"#include ""CodedType.h""");
                        trafoContentIncludes.Add(@"");

                        trafoContentIncludes.Add(@"// This file defines the transformed IO data structs corresponding to the added Alias Devices.");
                        trafoContentIncludes.Add(@"");
                        
                        // Standard inputs
                        trafoContentStandardInputs.Add(@"	typedef struct _StandardInputs");
                        // Each of the four struct bodies starts with two lines, typedef and open
                        // brace. GenerateTrafoAliasDeviceStruct relies on this count when it
                        // decides whether to add a blank separator.
                        trafoContentStandardInputs.Add(@"	{");
                        // Standard Outputs
                        trafoContentStandardOutputs.Add(@"	typedef struct _StandardOutputs");
                        trafoContentStandardOutputs.Add(@"	{");
                        // Safe Inputs
                        trafoContentSafetyInputs.Add(@"	typedef struct _SafetyInputs");
                        trafoContentSafetyInputs.Add(@"	{");
                        // Safe Outputs
                        trafoContentSafetyOutputs.Add(@"	typedef struct _SafetyOutputs");
                        trafoContentSafetyOutputs.Add(@"	{");

                        // via Alias Devices                    
                        foreach (AliasDeviceHandling.AliasDevice aliasDevice in aliasDevices)
                        {
                            // This test runs before the class checks, so a PROFIsafe device or a
                            // SIL1/SIL2 device stops the whole publish even if it is a
                            // SafetyAliasDevice. Devices that are neither safety nor standard
                            // alias devices add nothing.
                            if (aliasDevice.Type.Type == AliasDeviceTypeEnum.PROFIsafe || aliasDevice.SafetyType == IoSafetyType.SafetySil1 || aliasDevice.SafetyType == IoSafetyType.SafetySil2)
                            {
                                throw new NotImplementedException("The connection " + aliasDevice.Name + " is currently not supported by the TwinCAT SafetyPLC version.");
                            }
                            else if (aliasDevice is AliasDeviceHandling.SafetyAliasDevice)
                            {
                                PublishTrafoSafetyIoDataStruct(aliasDevice, ref trafoContentSafetyInputs, ref trafoContentSafetyOutputs);
                            }
                            else if (aliasDevice is AliasDeviceHandling.StandardAliasDevice)
                            {
                                PublishTrafoStandardIoDataStruct(aliasDevice, ref trafoContentStandardInputs, ref trafoContentStandardOutputs);
                            }
                        }

                        // Braces are closed only after all devices, so an application without
                        // devices still gets four valid, empty struct typedefs.
                        trafoContentStandardInputs.Add(@"	} StandardInputs;");
                        trafoContentStandardOutputs.Add(@"	} StandardOutputs;");
                        trafoContentSafetyInputs.Add(@"	} SafetyInputs;");
                        trafoContentSafetyOutputs.Add(@"	} SafetyOutputs;");

                        // Putting all together
                        List<string> trafoContent = new List<string>();
                        // The parts are joined in a fixed order: preamble, standard inputs,
                        // standard outputs, safety inputs, safety outputs, then TSGData, with a
                        // blank line after each struct.
                        trafoContent.AddRange(trafoContentIncludes);
                        trafoContent.AddRange(trafoContentStandardInputs);
                        trafoContent.Add(@"");
                        trafoContent.AddRange(trafoContentStandardOutputs);
                        trafoContent.Add(@"");
                        trafoContent.AddRange(trafoContentSafetyInputs);
                        trafoContent.Add(@"");
                        trafoContent.AddRange(trafoContentSafetyOutputs);
                        trafoContent.Add(@"");
                        // TSGData is emitted as an empty struct in every header.
                        trafoContent.Add(@"	typedef struct _TSGData");
                        trafoContent.Add(@"	{");
                        trafoContent.Add(@"	} TSGData;");

                        string headerName = string.Empty;

                        // Coded header in build folder
                        if(mApplLanguage is SafetyC)
                        {
                            headerName = Path.Combine(buildFolderPath, appName + SafetyProjectNode.SAFETYC_IODATA_NAME_EXTENSION + "Coded.h");
                        }
                        // Uncoded header
                        else
                        {
                            // The folder Url is joined without a separator, so it must end in a
                            // backslash for the file to land inside it. For example, Url
                            // "...\App1\" with appName App1 gives "...\App1\Generated Safety C
                            // Files\Header Files\TrafoApp1" plus the extension plus ".h".
                            headerName = aliasDevicesFolder.Url + @"Generated Safety C Files" + @"\Header Files\Trafo" + appName + SafetyProjectNode.SAFETYC_IODATA_NAME_EXTENSION + ".h";
                        }

                        // Store content (however which has yet to be written to disk)
                        mTrafoIoDataHeaders.Add(headerName, trafoContent);
                    }

                    // Every entry stored on this instance is written, including entries left from
                    // earlier calls.
                    WriteCodedIoDataHeaders();
                }

                catch
                {
                    // Any exception is reduced to the status 1 and is not logged here.
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// Standard devices keep every IO that has a data type, whatever its safety type. IOs
            /// with a blank data type are dropped without notice.
            /// </summary>
            private void PublishTrafoStandardIoDataStruct(AliasDeviceHandling.AliasDevice aliasDevice, ref List<string> trafoContentStandardInputs, ref List<string> trafoContentStandardOutputs)
            {
                // Standard Inputs
                List<IAliasDeviceIO> ioStandardInputs = aliasDevice.IOs
                    .Where(io => io.Direction == IoDirection.In)
                    .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).ToList();

                // The guard skips devices with no matching IOs. Without it, the null returned for
                // an empty list would make AddRange throw.
                if (ioStandardInputs.Count > 0)
                {
                    trafoContentStandardInputs.AddRange(GenerateTrafoAliasDeviceStruct(ioStandardInputs, trafoContentStandardInputs.Count));
                }

                // Standard Outputs
                List<IAliasDeviceIO> ioStandardOutputs = aliasDevice.IOs
                   .Where(io => io.Direction == IoDirection.Out)
                   .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).ToList();

                if (ioStandardOutputs.Count > 0)
                {
                    trafoContentStandardOutputs.AddRange(GenerateTrafoAliasDeviceStruct(ioStandardOutputs, trafoContentStandardOutputs.Count));
                }
            }

            /// <summary>
            /// The extra bit test against SafetyAny keeps only IOs with some safety flag set, so
            /// standard IOs on a safety device are left out.
            /// </summary>
            private void PublishTrafoSafetyIoDataStruct(AliasDeviceHandling.AliasDevice aliasDevice, ref List<string> trafoContentSafetyInputs, ref List<string> trafoContentSafetyOutputs)
            {
                // Safety Inputs
                List<IAliasDeviceIO> ioSafetyInputs = aliasDevice.IOs
                    .Where(io => io.Direction == IoDirection.In)
                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                    .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).ToList();

                // A device with no safety inputs adds no struct to the inputs body.
                if (ioSafetyInputs.Count > 0)
                {
                    trafoContentSafetyInputs.AddRange(GenerateTrafoAliasDeviceStruct(ioSafetyInputs, trafoContentSafetyInputs.Count));
                }

                // Safety Outputs
                List<IAliasDeviceIO> ioSafetyOutputs = aliasDevice.IOs
                    .Where(io => io.Direction == IoDirection.Out)
                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                    .Where(io => !string.IsNullOrWhiteSpace(io.DataType)).ToList();

                if (ioSafetyOutputs.Count > 0)
                {
                    trafoContentSafetyOutputs.AddRange(GenerateTrafoAliasDeviceStruct(ioSafetyOutputs, trafoContentSafetyOutputs.Count));
                }
            }

            /// <summary>
            /// An existing file is deleted before a new StreamWriter writes the stored lines to it,
            /// one per WriteLine. A missing target directory makes the StreamWriter throw, and the
            /// exception is rethrown to the caller.
            /// </summary>
            private void WriteCodedIoDataHeaders()
            {
                try
                {
                    foreach (KeyValuePair<string, List<string>> trafoEntry in mTrafoIoDataHeaders)
                    {
                        if (File.Exists(trafoEntry.Key))
                        {
                            File.Delete(trafoEntry.Key);
                        }

                        using (StreamWriter outfile = new StreamWriter(trafoEntry.Key))
                        {
                            foreach (string s in trafoEntry.Value)
                            {
                                outfile.WriteLine(s);
                            }
                        }
                    }
                }
                catch
                {
                    // PublishTrafoIoDataHeaders reports a header it could not write as a failure.
                    throw;
                }
            }

            // Generate struct per Alias Device
            private List<string> GenerateTrafoAliasDeviceStruct(List<IAliasDeviceIO> ios, int contentLength)
            {
                // Both callers check Count first, so this null branch is not reached from this
                // class.
                if (ios.Count == 0)
                    return null;

                // Return list
                List<string> returnList = new List<string>();

                // The struct name comes from the first IO's owning device file. For example, file
                // "EStop.sds" gives the comment line "..\Alias Devices\EStop.sds" and the struct
                // "struct __EStop_ { ... } _EStop_;". Both callers pass IOs of a single device.
                string suggestedTypeName = Path.GetFileName(ios.First().AliasDevice.SafetyFileNode.Url);
                string structName = StringValidation.MakeCCompliant(Path.GetFileNameWithoutExtension(suggestedTypeName));

                // The body list starts with two lines (typedef and brace). A count above 2 means
                // an earlier device struct is already present, so a blank line separates the two.
                if (contentLength > 2)
                {
                    returnList.Add(string.Empty);
                }                

                returnList.Add(@"		// ..\Alias Devices\" + suggestedTypeName);
                returnList.Add(@"		struct __" + structName + "_");
                returnList.Add(@"		{");
                // Actual content
                foreach (IAliasDeviceIO io in ios)
                {
                    // Each IO adds one CCodedType member line. Member order follows the device's
                    // IO order.
                    returnList.AddRange(GetIoDataStandardTypeDefinition(io));                    
                }
                returnList.Add(@"		} _" + structName + "_;");

                return returnList;
            }

            /// <summary>
            /// IOs whose safety type is exactly Standard all get the fixed name "Channel1". Other
            /// IOs use their name with any extension removed and made C-compliant, so "Door.Left"
            /// becomes "Door". Unlike the safety mapping, this method does not check for names
            /// already in use.
            /// </summary>
            private List<string> GetIoDataStandardTypeDefinition(IAliasDeviceIO io)
            {
                List<string> ioDefinition = new List<string>();

                string channelName = string.Empty;

                if (io.SafetyType == IoSafetyType.Standard)
                {
                    channelName = @"Channel1";
                }
                else
                {
                    channelName = StringValidation.MakeCCompliant(Path.GetFileNameWithoutExtension(io.Name));
                }
                
                // BIT and BYTE are renamed; any other data type, such as INT, is already the PLC
                // name and yields e.g. "CCodedType<INT>".
                ioDefinition.Add(@"			CCodedType<" + TransformTCDataTypeToPLCDataType(io.DataType) + "> _" + channelName + "_;");

                return ioDefinition;
            }

            /// <summary>
            /// Only BIT and BYTE are renamed, to BOOL and USINT. Any other string, supported or
            /// not, passes through unchanged and never throws here, so "LREAL" yields
            /// CCodedType&lt;LREAL&gt;.
            /// </summary>
            private string TransformTCDataTypeToPLCDataType(string input)
            {
                switch (input)
                {
                    case @"BIT":
                        return @"BOOL";

                    case @"BYTE":
                        return @"USINT";
                }

   
                // Other types such as INT, UINT, DINT and UDINT already carry their PLC name.
                return input;
            }

            private SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// Keys are full output file paths, and each value holds the header lines in the order
            /// they are written.
            /// </summary>
            private Dictionary<string, List<string>> mTrafoIoDataHeaders = new Dictionary<string, List<string>>();
            private ApplicationLanguage mApplLanguage;
        }
    }
}
