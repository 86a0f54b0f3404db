/*
 * Reports C identifier name clashes and writes array type definitions while the I/O data header is
 * generated. The two error methods build a message listing the clashing alias devices or channels,
 * wrap it in a deletable error list task tied to the safety project node, and post it through that
 * node's error list handler. The array method writes one DEF_ARRAY_TYPE line per typed I/O of each
 * arrayed standard alias device to the shared mStreamWriter. The header writer must therefore be
 * open before GenerateArrayDefinitions runs.
 */
using EnvDTE;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Contains all connection specific configuration data for twinsafe plc.
    /// </summary>
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {
        /// <summary>
        /// Contains the logic to generate a header file.
        /// </summary>
        public partial class PublisherHeaderIoData
        {
            /// <summary>
            /// Shows an error message in the error list because the
            /// C compliant mapped names of the channels are not unique.
            /// </summary>
            private void ShowIoDataGenerationDistinctChannelNamesErrorMessage(List<IAliasDeviceIO> listOfAliasDeviceIOs)
            {
                // A null or empty list returns without posting anything, and the index into the
                // first element below depends on this check.
                if (listOfAliasDeviceIOs == null || listOfAliasDeviceIOs.Count == 0)
                    return;

                // The alias device name in the message is taken only from the first entry's safety
                // file URL, without its directory and extension.
                var filename = Path.GetFileNameWithoutExtension(Path.GetFileName(listOfAliasDeviceIOs[0].AliasDevice.SafetyFileNode.Url));

                // The message lists each original channel name on its own line, followed by a
                // fixed explanation of the character replacement.
                string errorMessageText = string.Format("Channels of Alias Device {0} cannot be mapped to distinct list of C compliant channel identifiers:\n", filename);
                foreach (IAliasDeviceIO aliasDeviceIO in listOfAliasDeviceIOs)
                {
                    errorMessageText = errorMessageText + "- " + aliasDeviceIO.Name + "\n";
                }

                errorMessageText = errorMessageText + "Due to the mapping of Alias Device channel names to C compliant identifiers, umlauts, spaces and special characters are replaced by an underscore.";

                // The task has no meaningful position, so line and column stay 0. It is attached
                // to the safety project node and carries the sub category used for I/O data
                // generation errors.
                var taskItem = new GeneralErrorTask
                {
                    CanDelete = true,
                    Category = (TaskCategory)10,
                    Column = 0,
                    Line = 0,
                    SubCat = "IoDataGeneration",
                    Text = errorMessageText,
                    HierarchyItem = mSafetyProjectNode
                };
                // The task is added to the project node's error list handler, which makes it
                // appear in the error list.
                mSafetyProjectNode.ErrorListHandler.AddErrorTask(taskItem);
            }

            /// <summary>
            /// Shows an error message in the error list because the
            /// C compliant mapped names of the alias devices are not unique.
            /// </summary>
            private void ShowIoDataGenerationDistinctNamesErrorMessage(List<AliasDevice> listOfAliasDevices)
            {
                // Unlike the channel variant, this method has no null or empty check. An empty
                // list still posts a message that only has the header and the explanation.
                string errorMessageText = string.Format("Alias Devices cannot be mapped to distinct list of C comliant identifiers:\n");
                foreach (AliasDevice device in listOfAliasDevices)
                {
                    // Each device is listed by its safety file name without directory and
                    // extension.
                    string filename = System.IO.Path.GetFileName(device.SafetyFileNode.Url);
                    errorMessageText = errorMessageText + "- " + Path.GetFileNameWithoutExtension(filename) + "\n";
                }
                errorMessageText = errorMessageText + "Due to the mapping of Alias Device names to C compliant identifiers, umlauts, spaces and special characters are replaced by an underscore.";

                var taskItem = new GeneralErrorTask
                {
                    CanDelete = true,
                    Category = (TaskCategory)10,
                    Column = 0,
                    Line = 0,
                    SubCat = "IoDataGeneration",
                    Text = errorMessageText,
                    HierarchyItem = mSafetyProjectNode
                };
                // The task is posted the same way as channel name clashes, under the same sub
                // category.
                mSafetyProjectNode.ErrorListHandler.AddErrorTask(taskItem);
            }

            /// <summary>
            /// Writes the array type definitions for the I/Os of the given
            /// standard alias devices that are configured as arrays.
            /// </summary>
            /// <param name="listOfStandardAliasDevices">List of alias devices to write array definitions for</param>
            private void GenerateArrayDefinitions(List<StandardAliasDevice> listOfStandardAliasDevices)
            {
                foreach (StandardAliasDevice aliasDevice in listOfStandardAliasDevices)
                {
                    // I/Os with a blank data type are skipped. The filtered count also decides
                    // below whether the type is named after the device.
                    List<IAliasDeviceIO> aliasDeviceIOs = (from io in aliasDevice.IOs where !string.IsNullOrWhiteSpace(io.DataType) select io).ToList();
                    foreach (IAliasDeviceIO aliasDeviceIO in aliasDeviceIOs)
                    {
                        // The condition depends only on the device, so a device with all three
                        // dimensions at zero writes nothing for any of its I/Os.
                        if (aliasDevice.NumberOfElementsDim1 != 0 || aliasDevice.NumberOfElementsDim2 != 0 || aliasDevice.NumberOfElementsDim3 != 0)
                        {
                            uint dimensionality = GetArrayDimensionality(aliasDevice);
                            // The type name comes from the I/O name with any path part and last
                            // extension removed, made C compliant and later prefixed with "t".
                            string arrayTypeName = StringValidation.MakeCCompliant(Path.GetFileNameWithoutExtension(aliasDeviceIO.Name));
                            // When exactly one typed I/O remains, the array type is named after
                            // the device itself instead of the I/O.
                            if (aliasDeviceIOs.Count == 1)
                                arrayTypeName = StringValidation.MakeCCompliant(aliasDevice.Name);

                            // Dimensions are read through the I/O's owning device cast to
                            // StandardAliasDevice. For example, dimensionality 2 with 4 and 3
                            // elements writes "DEF_ARRAY_TYPE_2D(tName, 4, 3, type);".
                            switch (dimensionality)
                            {
                                case 1:
                                    // Example: with 8 elements in dimension 1, the output is a
                                    // tab, then "DEF_ARRAY_TYPE(tName, 8, " and the standard C
                                    // type string, then ");".
                                    mStreamWriter.Write("	DEF_ARRAY_TYPE(t" + arrayTypeName + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim1.ToString() + ", ");
                                    mStreamWriter.Write(GetIoDataStandardTypeString(aliasDeviceIO) + ")" + ";");
                                    break;
                                case 2:
                                    mStreamWriter.Write("	DEF_ARRAY_TYPE_2D(t" + arrayTypeName + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim1.ToString() + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim2.ToString() + ", ");
                                    mStreamWriter.Write(GetIoDataStandardTypeString(aliasDeviceIO) + ")" + ";");
                                    break;
                                case 3:
                                    // The 3D macro takes all three element counts in dimension
                                    // order before the element type.
                                    mStreamWriter.Write("	DEF_ARRAY_TYPE_3D(t" + arrayTypeName + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim1.ToString() + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim2.ToString() + ", ");
                                    mStreamWriter.Write(((StandardAliasDevice)aliasDeviceIO.AliasDevice).NumberOfElementsDim3.ToString() + ", ");
                                    mStreamWriter.Write(GetIoDataStandardTypeString(aliasDeviceIO) + ")" + ";");
                                    break;
                            }
                            // The line ending is written even if the dimensionality matches none
                            // of the cases. Such a value produces an empty line.
                            mStreamWriter.WriteLine("");
                        }
                    }
                }
            }
        }
    }
}
