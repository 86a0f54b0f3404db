/*
 * Writes the temporary C/C++ headers, sources and MSBuild project files that a safety group build
 * needs, mostly by expanding fixed templates with TemplateContentRenderer. Each method that takes
 * a file path opens its target with FileMode.Create, writes through a StreamWriter, logs START/END
 * to Trace and turns any exception into a false result. The coded IO header walks four alias
 * device lists and the group exchange data and emits one coded C++ struct member, array or nested
 * struct per device. The project LUT header may first build a helper MSBuild project to convert
 * FLOAT32 values into literals. It then writes every LUT element as two 64-bit values from two
 * linear coding channels, and one literal index carries across all LUTs in list order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using System.Diagnostics;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating;
using Privalix.TwinCAT.XAE.Vsx.FenraVik.SafetyTransformation.Templating;
using System.Globalization;
#pragma warning disable VSTHRD002 // Avoid synchronously waiting
#pragma warning disable VSTHRD010 // Invoke single-threaded types on Main thread

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Class which handles all operations relating to the generation of temporary build files
    /// </summary>
    internal class TemporaryBuildFilesGeneration
    {
        /// <summary>
        /// Data type identifiers for project LUTs, compared against ProjectLUTConfig.DataTypeGuid.
        /// GetDataTypeString and GetDataElementString switch on Guid.ToString(), which yields
        /// lowercase hyphenated text, so these strings must keep exactly that form (including the
        /// lowercase hex digit in LutFloat32Guid) or no case will match.
        /// </summary>
        private const string LutInt8Guid = "18071995-0000-0000-0000-000000000003";
        private const string LutUInt8Guid = "18071995-0000-0000-0000-000000000002";
        private const string LutInt16Guid = "18071995-0000-0000-0000-000000000006";
        private const string LutUInt16Guid = "18071995-0000-0000-0000-000000000005";
        private const string LutInt32Guid = "18071995-0000-0000-0000-000000000009";
        private const string LutUInt32Guid = "18071995-0000-0000-0000-000000000008";
        private const string LutBooleanGuid = "18071995-0000-0000-0000-000000000010";
        /// <summary>
        /// Only this identifier triggers the MSBuild float-literal conversion in
        /// GenerateProjectLUTSCodedHeaderFile and the hexadecimal parsing branch in
        /// GetDataElementString.
        /// </summary>
        private const string LutFloat32Guid = "18071995-0000-0000-0000-00000000000d";

        #region Build Projects

        /// <summary>
        /// Generate msbuild project file for uncoded side.
        /// </summary>
        /// <param name="groupInfo">group information</param>
        /// <param name="filePath">file location</param>
        /// <param name="configPlatform">configuration platform</param>
        /// <param name="configName">configuration name</param>
        /// <param name="toolset">platform toolset</param>
        /// <param name="projectCRC">project CRC</param>
        /// <returns>true on successful generation of files; false otherwise</returns>
        public static bool GenerateUncodedBuildProjectFile(BuildGroupInfoCollection groupInfo, string filePath, string configPlatform, string configName, string toolset, int projectCRC)
        {
            Trace.WriteLine("Uncoded project file generation - START");

            Trace.WriteLine("Generating uncoded project file for group: " + groupInfo.FolderNode.Caption);

            // Exactly one transformation bundle is required; null, empty or multi-bundle
            // configurations return false before the target file is opened, so an existing file at
            // filePath is left untouched.
            if (groupInfo.ListOfTransformationBundles == null || groupInfo.ListOfTransformationBundles.Count != 1)
            {
                Trace.WriteLine("Invalid Transformation configuration");
                Trace.WriteLine("Uncoded project file generation - END");
                return false;
            }

            try
            {
                // FileMode.Create creates the file or truncates an existing one, so an exception
                // after this point leaves an empty or partial file on disk while the method
                // returns false.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    // StreamWriter buffers its text; it must be closed (which flushes it and
                    // closes the underlying stream) before the using block disposes the
                    // FileStream, otherwise the rendered text never reaches disk. The following
                    // fileStream.Close() is a harmless second close.
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    var renderer = new TemplateContentRenderer(groupInfo.FolderNode.Caption);

                    // The platform, configuration and toolset go into GetContent, and RenderString
                    // then expands the returned template with the renderer created for this
                    // group's caption.
                    streamWriter.WriteLine(renderer.RenderString(ExtendedSafetyBuildUncodedProj.GetContent(configPlatform, configName, toolset)));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating uncoded project file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Uncoded project file generation - END");
            return true;
        }

        /// <summary>
        /// Generate msbuild project file for coded side.
        /// </summary>
        /// <param name="groupInfo">group information</param>
        /// <param name="filePath">file location</param>
        /// <param name="configPlatform">configuration platform</param>
        /// <param name="configName">configuration name</param>
        /// <param name="toolset">platform toolset</param>
        /// <param name="projectCRC">project CRC</param>
        /// <returns>true on successful generation of files; false otherwise</returns>
        public static bool GenerateCodedBuildProjectFile(BuildGroupInfoCollection groupInfo, string filePath, string configPlatform, string configName, string toolset, int projectCRC)
        {
            Trace.WriteLine("Coded project file generation - START");

            Trace.WriteLine("Generating coded project file for group: " + groupInfo.FolderNode.Caption);

            // Same precondition as the uncoded project: a null list or a count other than one
            // aborts without touching the file.
            if (groupInfo.ListOfTransformationBundles == null || groupInfo.ListOfTransformationBundles.Count != 1)
            {
                Trace.WriteLine("Invalid Transformation configuration");
                Trace.WriteLine("Coded project file generation - END");
                return false;
            }

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    var renderer = new TemplateContentRenderer(groupInfo.FolderNode.Caption);

                    // Identical write sequence to the uncoded project; only the template class
                    // differs, so the two methods must be changed together when the file handling
                    // changes.
                    streamWriter.WriteLine(renderer.RenderString(ExtendedSafetyBuildCodedProj.GetContent(configPlatform, configName, toolset)));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating coded project file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Coded project file generation - END");
            return true;
        }

        #endregion

        #region I/O Data Management

        /// <summary>
        /// Generate IoData Header file for coded side.
        /// </summary>
        /// <param name="groupInfo">group information</param>
        /// <param name="filePath">file location</param>
        /// <returns>true on successful generation of files; false otherwise</returns>
        public static bool GenerateIoDataHeaderCoded(BuildGroupInfoCollection groupInfo, string filePath)
        {
            Trace.WriteLine("Io Data Header Coded Generation - START");

            Trace.WriteLine("Generating Io Data Coded for group: " + groupInfo.FolderNode.Caption);

            // This check is what makes the unguarded access to ListOfTransformationBundles[0]
            // inside GenerateIoDataHeaderCodedFileContent safe to reach.
            if (groupInfo.ListOfTransformationBundles == null || groupInfo.ListOfTransformationBundles.Count != 1)
            {
                Trace.WriteLine("Invalid Transformation configuration");
                Trace.WriteLine("Io Data Header Coded Generation - END");
                return false;
            }

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);
                    // Exceptions raised while building the content (for example an alias device
                    // whose IO list is empty) skip the Close calls, reach the catch below and
                    // yield false, leaving a truncated file.
                    bool success = GenerateIoDataHeaderCodedFileContent(groupInfo, streamWriter);
                    streamWriter.Close();
                    fileStream.Close();

                    // Tested only after closing, so the stream is released on this path; whatever
                    // content was written stays in the file even when false is returned.
                    if (success == false)
                    {
                        Trace.WriteLine("Content could not be generated");
                        Trace.WriteLine("Io Data Header Coded Generation - END");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating IoData Header File:" + e.Message);
                return false;
            }

            Trace.WriteLine("Io Data Header Coded Generation - END");
            return true;
        }

        /// <summary>
        /// Generate and write the template content to an open StreamWriter.
        /// </summary>
        /// <param name="groupInfo">group information</param>
        /// <param name="streamWriter">StreamWriter to write the data to the file</param>
        /// <returns>true on successful generation of the content</returns>
        public static bool GenerateIoDataHeaderCodedFileContent(BuildGroupInfoCollection groupInfo, StreamWriter streamWriter)
        {
            // Expects the caller to have verified exactly one transformation bundle, because
            // bundle [0] is read without a check.
            TemplateContentRenderer renderer = new TemplateContentRenderer(groupInfo.FolderNode.Caption);
            // X8 renders the CRC as eight uppercase hex digits with zero padding, e.g. 0x1A2B
            // becomes 00001A2B, so the symbol always has a fixed width.
            renderer.AddSymbol("HEADER_FILE_CRC", groupInfo.ListOfTransformationBundles[0].HeaderFileTuple.Item2.ToString("X8"));
            renderer.AddSymbol("SOURCE_FILE_CRC", groupInfo.ListOfTransformationBundles[0].SourceFileTuple.Item2.ToString("X8"));

            // Sections are written in a fixed order: file preamble, standard inputs, standard
            // outputs, safety inputs, safety outputs, group exchange data, file postamble. Each
            // section's pre- and postamble template frames the device entries written between
            // them.
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.PreambleFileContent));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.StandardInputsPreamble));
            // The four alias device lists are iterated without a null check, unlike
            // ListOfGrpExchangeData below; a null list throws and the calling file writer reports
            // failure.
            foreach (IoDeviceExchangeData logicalDevice in groupInfo.ListOfAliasDeviceStandardInExchangeData)
            {
                TransformExchangeDataToCodedAliasDeviceStruct(logicalDevice, streamWriter);
            }
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.StandardInputsPostamble));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.StandardOutputsPreamble));
            foreach (IoDeviceExchangeData logicalDevice in groupInfo.ListOfAliasDeviceStandardOutExchangeData)
            {
                TransformExchangeDataToCodedAliasDeviceStruct(logicalDevice, streamWriter);
            }
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.StandardOutputsPostamble));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.SafetyInputsPreamble));
            foreach (IoDeviceExchangeData logicalDevice in groupInfo.ListOfAliasDeviceSafetyInExchangeData)
            {
                TransformExchangeDataToCodedAliasDeviceStruct(logicalDevice, streamWriter);
            }
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.SafetyInputsPostamble));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.SafetyOutputsPreamble));
            foreach (IoDeviceExchangeData logicalDevice in groupInfo.ListOfAliasDeviceSafetyOutExchangeData)
            {
                TransformExchangeDataToCodedAliasDeviceStruct(logicalDevice, streamWriter);
            }
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.SafetyOutputsPostamble));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.TSGExchangeDataPreamble));
            // Group exchange data is optional: with a null list, the section's pre- and postamble
            // are still written with nothing between them.
            if (groupInfo.ListOfGrpExchangeData != null)
            {
                foreach (IoDeviceExchangeData logicalDevice in groupInfo.ListOfGrpExchangeData)
                {
                    TransformGroupExchangeDataToCodedAliasDeviceStruct(logicalDevice, streamWriter);
                }
            }
            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.TSGExchangeDataPostamble));

            streamWriter.WriteLine(renderer.RenderString(IoDataHeaderCodedTemplate.PostambleFileContent));

            // Always true; any failure inside surfaces only as an exception.
            return true;
        }

        /// <summary>
        /// Transform a group exchange data to an alias device struct
        /// </summary>
        /// <param name="exchangeData">input I/O information</param>
        /// <param name="streamWriter">StreamWriter to write the data to the file</param>
        public static void TransformGroupExchangeDataToCodedAliasDeviceStruct(IoDeviceExchangeData exchangeData, StreamWriter streamWriter)
        {
            // Null entries in the group list are skipped without output.
            if (exchangeData != null)
            {
                string aliasDeviceName = exchangeData.IoDeviceName;

                // Need to only put the IO structured if there is a structure to put. Have to do this since
                // if IOData is called and contains no data, MS CPP builder refuses to build
                int numInputSyncSymbols = exchangeData.ListOfIos.Where(elem => elem.Direction == IoDirection.In).ToList().Count;
                int numOutputSyncSymbols = exchangeData.ListOfIos.Where(elem => elem.Direction == IoDirection.Out).ToList().Count;
                // IOs whose Direction is neither In nor Out are never emitted. If a group has none
                // of either direction, nothing at all is written for it, not even the comment
                // line.
                if (numInputSyncSymbols > 0 || numOutputSyncSymbols > 0)
                {
                    // Shape for a group with both directions: an anonymous struct holding an _In_
                    // struct and an _Out_ struct, closed as member _<name>_. A group with only
                    // inputs omits the _Out_ block entirely, and the reverse also holds.
                    streamWriter.WriteLine("\t\t//! ..TwinSafeGroup: " + aliasDeviceName);
                    streamWriter.WriteLine("\t\tstruct");
                    streamWriter.WriteLine("\t\t{");
                    if (numInputSyncSymbols > 0)
                    {
                        streamWriter.WriteLine("\t\t\t//! ..Inputs");
                        streamWriter.WriteLine("\t\t\tstruct");
                        streamWriter.WriteLine("\t\t\t{");
                        foreach (IoExchangeData ioExchangeData in exchangeData.ListOfIos.Where((IoExchangeData elem) => { return elem.Direction == IoDirection.In; }))
                        {
                            // Member names pass through MakeCCompliant inside
                            // TransformIoToCodedIoEntry, but unlike alias device structs they are
                            // not deduplicated here.
                            streamWriter.WriteLine(TransformIoToCodedIoEntry(ioExchangeData));
                        }
                        streamWriter.WriteLine("\t\t\t} _In_;");
                    }
                    if (numOutputSyncSymbols > 0)
                    {
                        streamWriter.WriteLine("\t\t\t//! ..Outputs");
                        streamWriter.WriteLine("\t\t\tstruct");
                        streamWriter.WriteLine("\t\t\t{");
                        foreach (IoExchangeData ioExchangeData in exchangeData.ListOfIos.Where((IoExchangeData elem) => { return elem.Direction == IoDirection.Out; }))
                        {
                            streamWriter.WriteLine(TransformIoToCodedIoEntry(ioExchangeData));
                        }
                        streamWriter.WriteLine("\t\t\t} _Out_;");
                    }
                    // The outer member name uses IoDeviceName as given, without MakeCCompliant.
                    streamWriter.WriteLine("\t\t} _" + aliasDeviceName + "_;");
                }
            }
        }

        /// <summary>
        /// Transform a logical device to an alias device struct
        /// </summary>
        /// <param name="exchangeData">input I/O information</param>
        /// <param name="streamWriter">StreamWriter to write the data to the file</param>
        public static void TransformExchangeDataToCodedAliasDeviceStruct(IoDeviceExchangeData exchangeData, StreamWriter streamWriter)
        {
            // Picks one of three shapes from the IO count and safety type: a struct for several
            // IOs, a CCodedArray for a single standard IO with array dimensions, otherwise a
            // single CCodedType member named after the device.
            string aliasDeviceName = exchangeData.IoDeviceName;
            // Holds the member names already emitted in this struct, so that names colliding after
            // C-compliant conversion receive numeric suffixes.
            List<string> StructElements = new List<string>();
            List<IoExchangeData> ListOfIos = exchangeData.ListOfIos;

            // More than one IO: each becomes a struct member. Example: two IOs that both map to A
            // after MakeCCompliant become _A_ and _A1_.
            if (ListOfIos.Count > 1)
            {
                streamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + aliasDeviceName);
                streamWriter.WriteLine("\t\tstruct");
                streamWriter.WriteLine("\t\t{");
                foreach (IoExchangeData ioExchangeData in ListOfIos)
                {
                    string cName = StringValidation.MakeCCompliant(ioExchangeData.Name);
                    if (StructElements.Contains(cName)) // new name must be different
                    {
                        // The unique name is written back into the IO object, so anything that
                        // later reads this IoExchangeData sees the renamed, C-compliant value.
                        ioExchangeData.Name = GenerateUniqueChannelName(StructElements, cName);
                    }
                    else
                    {
                        ioExchangeData.Name = cName;
                    }
                    StructElements.Add(ioExchangeData.Name);
                    streamWriter.WriteLine(TransformIoToCodedIoEntry(ioExchangeData));
                }
                streamWriter.WriteLine("\t\t} _" + aliasDeviceName + "_;");
                return;
            }

            // Reached only with zero or one IO. An empty list throws on ListOfIos[0], and the
            // file-level caller catches that and returns false.
            if (ListOfIos[0].SafetyType == ExchangeIoSafetyType.Standard)
            {
                // A single standard IO with any nonzero dimension becomes a coded array. Safety
                // IOs and standard IOs with all dimensions zero fall through to the plain member
                // below.
                if (exchangeData.NumberOfElementsDim1 != 0 || exchangeData.NumberOfElementsDim2 != 0 || exchangeData.NumberOfElementsDim3 != 0)
                {
                    uint d1 = exchangeData.NumberOfElementsDim1;
                    uint d2 = exchangeData.NumberOfElementsDim2;
                    uint d3 = exchangeData.NumberOfElementsDim3;

                    // The number of nonzero dimensions selects how deeply CCodedArray is nested.
                    int dimCount = (d1 > 0 ? 1 : 0) + (d2 > 0 ? 1 : 0) + (d3 > 0 ? 1 : 0);

                    string singleData = "CCodedType<" + ListOfIos.First().DataType.ToString() + ">";

                    streamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + aliasDeviceName);
                    streamWriter.Write("\t\tCCodedArray<");
                    // Example with d1=4, d2=3, d3=0 and DataType INT16: dimCount is 2, and the
                    // line reads CCodedArray<CCodedArray<CCodedType<INT16>,3>, 4, 3> _name_;. The
                    // innermost array holds the last dimension, and the outer template arguments
                    // list every dimension.
                    switch (dimCount)
                    {
                        case 1:
                            streamWriter.Write(singleData + ", " + d1.ToString());
                            break;
                        case 2:
                            streamWriter.Write("CCodedArray<" + singleData + "," + d2.ToString() + ">, " + d1.ToString() + ", " + d2.ToString());
                            break;
                        case 3:
                            streamWriter.Write("CCodedArray<CCodedArray<" + singleData + "," + d3.ToString() + ">, " + d2.ToString() + ", " + d3.ToString() + ">," + d1.ToString() + ", " + d2.ToString() + ", " + d3.ToString());
                            break;
                        // dimCount cannot be 0 here, because the enclosing condition requires at
                        // least one nonzero dimension.
                        default:
                            break;
                    }
                    streamWriter.Write(">");
                    streamWriter.WriteLine(" _" + StringValidation.MakeCCompliant(exchangeData.IoDeviceName) + "_;");
                    return;
                }
            }
            // Scalar case: the single member takes the device name rather than the IO name. The
            // tabs that TransformIoToCodedIoEntry prepends are trimmed because the indentation was
            // already written on this line.
            streamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + aliasDeviceName);
            streamWriter.Write("\t\t");

            foreach (IoExchangeData ioExchangeData in ListOfIos)
            {
                string cName = StringValidation.MakeCCompliant(exchangeData.IoDeviceName);
                if (StructElements.Contains(cName)) // new name must be different
                {
                    ioExchangeData.Name = GenerateUniqueChannelName(StructElements, cName);
                }
                else
                {
                    ioExchangeData.Name = cName;
                }
                StructElements.Add(exchangeData.IoDeviceName);
                streamWriter.WriteLine(TransformIoToCodedIoEntry(ioExchangeData).TrimStart());
            }

        }


        /// <summary>
        /// This function generates a name string that is unique in a container. If the string already exists within the container,
        /// a number is appended to the name.
        /// </summary>
        /// <param name="list"> string Container </param>
        /// <param name="name"> Name to adjust </param>
        /// <returns>unique name</returns>
        private static String GenerateUniqueChannelName(List<string> list, string name)
        {
            // Tries suffixes 1, 2, 3 and so on, and returns the first name-plus-suffix absent from
            // the list. The bare name is never returned on the normal path, so callers use this
            // only after finding a clash. Example: list {Speed, Speed1} and name Speed gives
            // Speed2.
            string unique_name = name;
            int i = 1;
            try
            {
                while (true)
                {
                    if (!list.Contains(unique_name + i.ToString()))
                    {
                        return unique_name + i.ToString();
                    }
                    ++i;
                }
            }
            catch
            {
                // Any exception falls back to returning the unmodified name.
                return unique_name;
            }
        }

        /// <summary>
        /// Transform an IO to a coded IO
        /// </summary>
        /// <param name="io">I/O data to transform</param>
        /// <returns>string representing the transformed data</returns>
        public static string TransformIoToCodedIoEntry(IoExchangeData io)
        {
            // Example: an IO named Start with DataType BIT, for a name MakeCCompliant keeps as is,
            // gives three tabs followed by CCodedType<BOOL> _Start_;. Callers that write their own
            // indentation trim the leading tabs.
            string deviceName = StringValidation.MakeCCompliant(io.Name);

            return "\t\t\tCCodedType<" + TransformDataTypeToCodedDataType(io.DataType) + "> _" + deviceName + "_;";
        }

        /// <summary>
        /// Transform a standard data type into a coded type data type
        /// </summary>
        /// <param name="input">string representing the data type</param>
        /// <returns>string representing a coded type</returns>
        public static string TransformDataTypeToCodedDataType(string input)
        {
            // Exact, case-sensitive match: only BIT and BYTE are renamed. Any other text,
            // including lowercase bit or a null string, is returned unchanged through the default
            // branch.
            switch (input)
            {
                default:
                    {
                        return input;
                    }
                case "BIT":
                    {
                        return "BOOL";
                    }
                case "BYTE":
                    {
                        return "UINT8";
                    }
            }
        }

        #endregion


        #region Uncoded and Coded Safe Base and SafeModuleHelper

        /// <summary>
        /// Generates SafeModuleBase header and source file for uncoded side.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateSafeModuleBaseUncoded(string filePath)
        {
            Trace.WriteLine("Generating Safe Module Base Uncoded - START");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // No group applies to this shared file, so the renderer gets the literal
                    // caption NO_GROUP_NAME_PROVIDED, as in the other group-independent generators
                    // below.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(SafeModuleBaseUncodedTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating Safe Module Base Uncoded:" + e.Message);
                return false;
            }

            Trace.WriteLine("Generating Safe Module Base Uncoded - END");
            return true;
        }


        /// <summary>
        /// Generates SafeModuleBase header and source file for coded side.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateSafeModuleBaseCoded(string filePath)
        {
            Trace.WriteLine("Generating Safe Module Base Coded - START");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // Same single-template pattern as the uncoded base; only
                    // SafeModuleBaseCodedTemplate differs.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(SafeModuleBaseCodedTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating Safe Module Base Coded:" + e.Message);
                return false;
            }

            Trace.WriteLine("Generating Safe Module Base Coded - END");
            return true;
        }


        /// <summary>
        /// Generates Safe Module Helper File.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateSafeModuleHelperHeaderFile(string filePath)
        {
            // Safe Module Helper
            Trace.WriteLine("Safe Module Helper header file generation - START");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // The helper header is group-independent, so it is rendered once from a fixed
                    // template with no symbols added.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(SafeModuleHelperTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating safe module helper header file:" + e.Message);
                return false;
            }


            Trace.WriteLine("Safe Module Helper header file generation - END");

            return true;
        }

        /// <summary>
        /// Compiles the floating-point literals cpp file using msbuild.exe.
        /// </summary>
        /// <param name="folderPath">Path to generated file folder</param>
        /// <returns>Operation's success</returns>
        private static bool CompileFloatingPointLiterals(string folderPath, out string[] result)
        {
            // Only the executable path is taken from the shared MSBuild process; this new Process
            // has its own start info, so arguments set on MSBuildProc elsewhere are not used here.
            string msbuildFilepath = CodingTransformationObject.Instance.MSBuildProc.StartInfo.FileName;
            Process build = new Process();
            // ProcessStartInfo.EnvironmentVariables starts out holding the current process
            // environment. These Visual Studio host variables are removed so that the child
            // MSBuild does not run with the hosting IDE's settings.
            build.StartInfo.EnvironmentVariables.Remove("VisualStudioDir");
            build.StartInfo.EnvironmentVariables.Remove("VisualStudioEdition");
            build.StartInfo.EnvironmentVariables.Remove("VisualStudioVersion");
            build.StartInfo.EnvironmentVariables.Remove("PkgDefApplicationConfigFile");
            build.StartInfo.EnvironmentVariables.Remove("XTC_IDE");
            build.StartInfo.RedirectStandardOutput = true;
            build.StartInfo.UseShellExecute = false;
            build.StartInfo.CreateNoWindow = true;
            build.StartInfo.FileName = msbuildFilepath;
            build.StartInfo.WorkingDirectory = folderPath;
            // No project path is given, so MSBuild builds the project file it finds in the working
            // directory, which is the FloatLiterals.vcxproj written by
            // GenerateProjectLUTSCodedHeaderFile. The toolset comes from the shared transformation
            // object, and quiet verbosity keeps output short.
            build.StartInfo.Arguments = "/p:PlatformToolset=" + CodingTransformationObject.Instance.PlatformToolsetSelected + " /nologo /verbosity:q";

            build.Start();

            // Waits at most 10000 ms. A timeout or a nonzero exit code throws, and
            // GenerateProjectLUTSCodedHeaderFile's catch turns that into a false result.
            if ((!build.WaitForExit(10000)) || (build.ExitCode != 0))
            {
                throw new Exception("MSBuild.exe failed or timed out!");
            }


            // The build must leave FloatLiterals.txt in the folder; its lines, in file order,
            // become the literals that the FLOAT32 LUT definitions consume.
            if (!File.Exists(Path.Combine(folderPath, "FloatLiterals.txt")))
            {
                throw new Exception("Compilation of floating-point literals failed!");
            }

            var tempResult = File.ReadAllLines(Path.Combine(folderPath, "FloatLiterals.txt"));
            result = tempResult;

            // Returns true whenever it does not throw, and result is assigned only on this path.
            return true;
        }

        #endregion

        #region Project LUTS

        /// <summary>
        /// Generates Project LUTS Helper File Coded.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateProjectLUTSCodedHeaderFile(List<ProjectLUTConfig> listOfProjectLUTS, string filePath)
        {
            // Project LUTS Helper Coded
            Trace.WriteLine("Project LUTS Helper header coded file generation - START");

            try
            {
                // First pass only detects whether any FLOAT32 LUT exists. Without one, no helper
                // project is written, MSBuild never runs and convertedLiterals stays null.
                bool containsLiteralLUT = false;

                foreach (ProjectLUTConfig lutConfig in listOfProjectLUTS)
                {
                    if (lutConfig.DataTypeGuid == new Guid(LutFloat32Guid))
                    {
                        containsLiteralLUT = true;
                    }
                }

                string dirPath;
                string[] convertedLiterals = null;
                if (containsLiteralLUT)
                {
                    // The helper project goes into a PLUTS_FPLConv subfolder next to the target
                    // header. CreateDirectory does nothing if the folder exists, and the
                    // WriteAllText calls overwrite files from an earlier run; dirPath is reused
                    // for each file path in turn.
                    FileInfo fi = new FileInfo(filePath);
                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv");

                    Directory.CreateDirectory(dirPath);
                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv", "FloatLiterals.vcxproj");
                    // Set the project path for the build process start info
                    CodingTransformationObject.Instance.MSBuildProc.StartInfo.Arguments = dirPath;
                    File.WriteAllText(dirPath, FPLiteralConversionTemplate.ProjectFileContent);
                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv", "FloatLiterals.cpp");
                    File.WriteAllText(dirPath, FPLiteralConversionTemplate.CppFileContent);
                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv", "PreBuild.bat");
                    File.WriteAllText(dirPath, FPLiteralConversionTemplate.PreBuildBatchFileContent);
                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv", "PostBuild.bat");
                    File.WriteAllText(dirPath, FPLiteralConversionTemplate.PostBuildBatchFileContent);

                    List<string> toBeCompiled = new List<string>();
                    foreach (ProjectLUTConfig lutConfig in listOfProjectLUTS)
                    {
                        // Only FLOAT32 LUTs with some dimension above one go into the CSV. That is
                        // the same condition under which CreateLUTCDefinitionCoded emits a
                        // definition, so literals are produced in the order they are later
                        // consumed.
                        if (lutConfig.DataTypeGuid == new Guid(LutFloat32Guid) &&
                            (lutConfig.NumberOfElemsDim1 > 1 || lutConfig.NumberOfElemsDim2 > 1 || lutConfig.NumberOfElemsDim3 > 1))
                        {
                            foreach (object currVal in lutConfig.DataElements)
                            {
                                // Parsed and re-emitted with invariant culture so the decimal
                                // separator is always a period regardless of the user's locale.
                                // For example, the element 2.5 becomes the CSV line "2.5, ".
                                float toWrite = float.Parse(currVal.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
                                toBeCompiled.Add(toWrite.ToString(CultureInfo.InvariantCulture) + ", ");
                            }
                        }
                    }

                    // One line per element, in LUT order and then element order within each LUT.
                    File.WriteAllLines(Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv", "FloatLiterals.csv"), toBeCompiled);

                    dirPath = Path.Combine(fi.Directory.FullName, "PLUTS_FPLConv");
                    // This call throws on build failure or a missing output file, so the false
                    // check below is reached only if it returns without throwing.
                    bool compilationSuccess = CompileFloatingPointLiterals(dirPath, out convertedLiterals);

                    if (compilationSuccess == false)
                    {
                        return false;
                    }
                }


                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");
                    streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.PreambleFileContent));

                    int literalIdx = 0; // Will be updated after every element-wise string conversion of a LUT
                    foreach (ProjectLUTConfig lutConfig in listOfProjectLUTS)
                    {
                        // A non-empty comment is written verbatim between the comment templates;
                        // the comment postamble and the LUT preamble are rendered together as one
                        // string.
                        if (!string.IsNullOrEmpty(lutConfig.Comment))
                        {
                            streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.LutCommentPreamble));
                            streamWriter.WriteLine(lutConfig.Comment);
                            streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.LutCommentPostamble + ProjectLUTSCodedTemplate.LutPreamble));
                        }
                        else
                        {
                            streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.LutPreamble));
                        }
                        
                        int nextLiteralIdx;
                        string defLUTStr = CreateLUTCDefinitionCoded(lutConfig, convertedLiterals, literalIdx, out nextLiteralIdx);
                        // An empty definition still writes a blank line between the LUT pre- and
                        // postamble.
                        streamWriter.WriteLine(defLUTStr);
                        // An empty definition means the LUT has no dimension above one and
                        // consumed no literals, so the index is kept. Otherwise it advances to
                        // where this LUT stopped reading, which keeps later FLOAT32 LUTs aligned
                        // with convertedLiterals.
                        if (defLUTStr != string.Empty)
                        {
                            literalIdx = nextLiteralIdx;
                        }
                        streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.LutPostamble));
                    }
                    streamWriter.WriteLine(renderer.RenderString(ProjectLUTSCodedTemplate.PostambleFileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating project luts header file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Project LUTS Helper header coded file generation - END");
            return true;
        }

        /// <summary>
        /// Builds a typedef and a static initializer for one LUT. It returns an empty string when
        /// the LUT has no dimension above one, and it reports through currentLiteralIdx how far the
        /// shared literal array was consumed.
        /// </summary>
        private static string CreateLUTCDefinitionCoded(ProjectLUTConfig lutConfig, string[] convertedLiterals, int literalStartIdx, out int currentLiteralIdx)
        {
            // Counts the dimensions holding more than one element. A LUT whose dimensions are all
            // 0 or 1 gets no definition.
            uint dim = 0;
            // Keeps the original DataElements reference before the FLOAT32 replacement, so it can
            // be assigned back once the initializer is built.
            List<object> storedLists = lutConfig.DataElements;
            if (lutConfig.NumberOfElemsDim1 > 1)
            {
                ++dim;
            }
            if (lutConfig.NumberOfElemsDim2 > 1)
            {
                ++dim;
            }
            if (lutConfig.NumberOfElemsDim3 > 1)
            {
                ++dim;
            }
            StringBuilder sb = new StringBuilder();
            // Example: Dim1=4, the other dimensions at most one, type INT16. dim is 1, and the
            // line is a tab followed by typedef CCodedLUT<CCodedType<INT16>, 4> _Name_t_;.
            switch (dim)
            {
                case 1:
                    sb.Append($"\ttypedef CCodedLUT<CCodedType<{GetDataTypeString(lutConfig)}>, {lutConfig.NumberOfElemsDim1}> _{lutConfig.Name}_t_;");
                    break;
                case 2:
                    sb.Append($"\ttypedef CCodedLUT<CCodedLUT<CCodedType<{GetDataTypeString(lutConfig)}>, {lutConfig.NumberOfElemsDim2}>, {lutConfig.NumberOfElemsDim1}, {lutConfig.NumberOfElemsDim2}> _{lutConfig.Name}_t_;");
                    break;
                case 3:
                    sb.Append($"\ttypedef CCodedLUT<CCodedLUT<CCodedLUT<CCodedType<{GetDataTypeString(lutConfig)}>, {lutConfig.NumberOfElemsDim3}>, {lutConfig.NumberOfElemsDim2}, {lutConfig.NumberOfElemsDim3}>, {lutConfig.NumberOfElemsDim1}, {lutConfig.NumberOfElemsDim2}, {lutConfig.NumberOfElemsDim3}> _{lutConfig.Name}_t_;");
                    break;
                default:
                    // Returns empty and reports index 0; the caller ignores that index whenever
                    // the string is empty.
                    currentLiteralIdx = 0;
                    return sb.ToString();
            }
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append($"\tstatic _{lutConfig.Name}_t_ _{lutConfig.Name}_ =\n");
            sb.Append("\t{");

            // FLOAT32 elements are swapped for the compiled literals starting at literalStartIdx,
            // which the call advances by ref. The advanced value is handed back through
            // currentLiteralIdx at the end.
            if (lutConfig.DataTypeGuid == new Guid(LutFloat32Guid))
            {
                lutConfig.ReplaceFloatByConvertedUInt32Literals(convertedLiterals, ref literalStartIdx);
            }

            int memLayoutIdx = 0;
            // GetDataElementString reads indexes 0 and 1 of each row, so every row needs at least
            // two entries or indexing throws.
            object[][] memObjs = lutConfig.Gen2DObjectArrayWithCodedMemoryLayout();
            // Layout: rows are separated by ", ", and a new tab-indented line starts before rows
            // 0, 3, 6 and so on. With 7 rows the lines carry 3, 3 and 1 value pairs, and each
            // separator stays at the end of the preceding line.
            int maxMemLayoutIdx = 3;
            int neededIterations = 1;
            for (uint dimIdx = 0; dimIdx < memObjs.Length; dimIdx++)
            {
                // Separate the data elements
                if (dimIdx > 0)
                {
                    sb.Append(", ");
                }
                if (--neededIterations == 0)
                {
                    neededIterations = maxMemLayoutIdx;
                    // Start a new indented data line every maxMemLayoutIdx elements
                    sb.Append(Environment.NewLine);
                    sb.Append("\t\t");
                }
                sb.Append(GetDataElementString(lutConfig, memObjs[memLayoutIdx++]));
            }
            sb.Append(Environment.NewLine);
            sb.Append("\t};");
            sb.Append(Environment.NewLine);
            currentLiteralIdx = literalStartIdx;

            // Restore the cached datalist
            lutConfig.DataElements = storedLists;

            return sb.ToString();
        }

        /// <summary>
        /// Maps the GUID to the type name used inside CCodedType. An unknown GUID yields an empty
        /// string, so the typedef would contain CCodedType&lt;&gt;.
        /// </summary>
        private static string GetDataTypeString(ProjectLUTConfig lutConfig)
        {
            string type = string.Empty;
            switch (lutConfig.DataTypeGuid.ToString())
            {
                case LutInt8Guid:
                    type = "INT8";
                    break;
                case LutUInt8Guid:
                    type = "UINT8";
                    break;
                case LutInt16Guid:
                    type = "INT16";
                    break;
                case LutUInt16Guid:
                    type = "UINT16";
                    break;
                case LutInt32Guid:
                    type = "INT32";
                    break;
                case LutUInt32Guid:
                    type = "UINT32";
                    break;
                case LutBooleanGuid:
                    type = "BOOL";
                    break;
                case LutFloat32Guid:
                    type = "FLOAT32";
                    break;
            }
            return type;
        }


        /// <summary>
        /// Coefficients of the two coding channels: channel 1 computes input*42701+42698, and
        /// channel 2 computes input*(-42703)-42699. Example: input 1 gives 85399 and -85402, and
        /// input 0 gives 42698 and -42699.
        /// </summary>
        private static long A_cc1 = 42701;
        private static long A_cc2 = -42703;
        private static long B_cc1 = 42698;
        private static long B_cc2 = -42699;

        /// <summary>
        /// The int and uint inputs are widened to long before multiplying, so the full 32-bit range
        /// fits. For example, 4294967295*42701 is about 1.83e14, well inside the Int64 range.
        /// </summary>
        private static long GetCodedValue_INT32_CC1(int input) { return (input * A_cc1) + B_cc1; }
        private static long GetCodedValue_UINT32_CC1(uint input) { return (input * A_cc1) + B_cc1; }
        private static long GetCodedValue_INT32_CC2(int input) { return (input * A_cc2) + B_cc2; }
        private static long GetCodedValue_UINT32_CC2(uint input) { return (input * A_cc2) + B_cc2; }
        private static long GetDecodedValue_INT32(long z_cc1, long z_cc2) { return (z_cc1 + z_cc2 - 1) / 2; }

        /// <summary>
        /// Turns one layout row into "c1LL, c2LL": index 0 goes through channel 1 and index 1
        /// through channel 2, and the LL suffixes make both 64-bit C literals. An unknown type GUID
        /// returns an empty string.
        /// </summary>
        private static string GetDataElementString(ProjectLUTConfig lutConfig, object[] toConvert)
        {
            string str = string.Empty;
            switch (lutConfig.DataTypeGuid.ToString())
            {
                case LutInt8Guid:
                    {
                        sbyte temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        // A null or unparsable entry leaves its coded value at 0 instead of coding
                        // a zero input. Example INT8 row {5, 5}: 5*42701+42698 = 256203 and
                        // 5*(-42703)-42699 = -256214, written as 256203LL, -256214LL.
                        if (toConvert[0] != null && sbyte.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_INT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && sbyte.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutUInt8Guid:
                    {
                        // Narrow types use the INT32 coding functions; byte, short and ushort
                        // values widen to int without loss.
                        byte temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && byte.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_INT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && byte.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutInt16Guid:
                    {
                        short temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && short.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_INT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && short.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutUInt16Guid:
                    {
                        ushort temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && ushort.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_INT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && ushort.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutInt32Guid:
                    {
                        int temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && int.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_INT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && int.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutUInt32Guid:
                    {
                        // UInt32 uses its own overloads, so values above Int32.MaxValue are coded
                        // from their unsigned value and are not wrapped negative.
                        uint temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && uint.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            codedVal1 = GetCodedValue_UINT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && uint.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_UINT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutBooleanGuid:
                    {
                        bool temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        if (toConvert[0] != null && bool.TryParse(toConvert[0].ToString(), out temp1))
                        {
                            // Boolean entries must parse as true or false text,
                            // case-insensitively. true codes as 1 (85399 / -85402) and false as 0
                            // (42698 / -42699).
                            codedVal1 = GetCodedValue_INT32_CC1(temp1 ? 1 : 0);
                        }
                        if (toConvert[1] != null && bool.TryParse(toConvert[1].ToString(), out temp2))
                        {
                            codedVal2 = GetCodedValue_INT32_CC2(temp2 ? 1 : 0);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
                case LutFloat32Guid:
                    {
                        uint temp1, temp2;
                        long codedVal1 = 0, codedVal2 = 0;
                        // By this point FLOAT32 entries hold the compiled literals and are parsed
                        // as hexadecimal UInt32 text. NumberStyles.HexNumber accepts no 0x prefix,
                        // so a prefixed literal would fail to parse and be coded as 0.
                        if (toConvert[0] != null && uint.TryParse(toConvert[0].ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out temp1))
                        {
                            codedVal1 = GetCodedValue_UINT32_CC1(temp1);
                        }
                        if (toConvert[1] != null && uint.TryParse(toConvert[1].ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out temp2))
                        {
                            codedVal2 = GetCodedValue_UINT32_CC2(temp2);

                        }
                        str = $"{codedVal1}LL, {codedVal2}LL";
                        break;
                    }
            }
            return str;
        }

        #endregion

        #region Project DTS

        /// <summary>
        /// Generates Project DTS Helper File Coded.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateProjectDTSCodedHeaderFile(string filePath)
        {
            // Project DTS Helper Coded
            Trace.WriteLine("Project Data Types Helper header coded file generation - START");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // Writes only the template's preamble and postamble, with nothing between
                    // them, so the content depends entirely on those two templates.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(ProjectDTSCodedTemplate.PreambleFileContent));

                    streamWriter.WriteLine(renderer.RenderString(ProjectDTSCodedTemplate.PostambleFileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating project data types header file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Project Data Types Helper header coded file generation - END");
            return true;
        }

        #endregion

        #region External Dependencies

        /// <summary>
        /// Generates External Dependency Header File.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateExtDependH(string filePath)
        {
            Trace.WriteLine("Generating External Dependency Header - START");
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // Group-independent single-template file, written with the same create,
                    // render, close sequence as the other generators.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(ExtDependHTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating external dependency header file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Generating External Dependency Header - END");
            return true;
        }

        /// <summary>
        /// Generates External Dependency Source File.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateExtDependCpp(string filePath)
        {
            Trace.WriteLine("Generating External Dependency Source - START");
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // Source counterpart of GenerateExtDependH; the only difference is the
                    // ExtDependCppTemplate content.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(ExtDependCppTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating external dependency source file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Generating External Dependency Source - END");
            return true;
        }

        #endregion

        #region Coding Handler

        /// <summary>
        /// Generates coding handler header file.
        /// </summary>
        /// <param name="filePath">Location where file is saved</param>
        /// <returns>True if successful; False otherwise</returns>
        public static bool GenerateCodingHandlerHeaderFile(string filePath)
        {
            Trace.WriteLine("Coding Handler header file generation - START");

            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    StreamWriter streamWriter = new StreamWriter(fileStream);

                    // Renders CodingHandlerHeaderTemplate once, with no symbols added. A failure
                    // leaves a truncated file and returns false like the other generators.
                    var renderer = new TemplateContentRenderer("NO_GROUP_NAME_PROVIDED");

                    streamWriter.WriteLine(renderer.RenderString(CodingHandlerHeaderTemplate.FileContent));

                    streamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating coding handler header file:" + e.Message);
                return false;
            }

            Trace.WriteLine("Coding Handler header file generation - END");
            return true;
        }
        #endregion
    }
}
