/*
 * Checks a safety PLC target configuration and writes its C header files for I/O data. The
 * verifier checks alias device I/O data types, the Project CRC distribution settings and the safe
 * timer reference setup. It adds an error-list task for each problem it finds and folds the checks
 * into one Valid or Invalid result. The header publisher rewrites one header per build group of a
 * SafetyC application language. Its struct-writing helpers all write through the mStreamWriter
 * field, which UpdateHeaderFilesIoData opens for each header. The shared mChannelNameList is
 * recreated before each struct and then checked for duplicate channel names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Linq;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using IoDirection = Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface.IoDirection;
using System.Threading;

using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using System.Collections;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {

        #region Verifier
        public partial class VerifierTSafetyPLC : VerifierSafetyPLC
        {

            /// <summary>
            /// Only I/Os whose SafetyType shares at least one flag with the listed mask are
            /// checked, so an I/O with SafetyType 0 is skipped. Each checked I/O goes to the target
            /// configuration's IsSupportedIODataType with its data type and bit size. Every
            /// unsupported one adds its own error, pointing to the alias device's connection tab,
            /// so all failures are reported rather than only the first.
            /// </summary>
            public override VerificationResult VerifyIODataTypeConfiguration(SafetyAliasDevice safetyAliasDevice)
            {
                VerificationResult result = VerificationResult.Valid;
                // This is a bitwise test: an I/O flagged only as SafetySil2 passes because its
                // flag overlaps the mask.
                foreach (IAliasDeviceIO safeIo in safetyAliasDevice.IOs.Where(item => (item.SafetyType & (IoSafetyType.Standard | IoSafetyType.SafetySil1 | IoSafetyType.SafetySil2 | IoSafetyType.SafetySil3 | IoSafetyType.SafetyCustom)) != 0))
                {
                    // mTsc must be a TargetSystemConfigTSafetyPLC, otherwise the cast throws
                    // InvalidCastException.
                    if (!((TargetSystemConfigTSafetyPLC)mTsc).IsSupportedIODataType(safeIo.DataType, safeIo.BitSize))
                    {
                        result = VerificationResult.Invalid;
                        SDSErrorListTask SDSErrorListTask = new SDSErrorListTask("Data Type '" + safeIo.DataType + "' of process image item '" + safeIo.Name + "' of Alias Device '" + safetyAliasDevice.Name + "' is not supported by this target system.", TaskErrorCategory.Error, "sdsConfigurationVerificationAdds", safetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.ConnectionTab);
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(SDSErrorListTask);
                    }
                }
                return result;
            }

            /// <summary>
            /// This method checks if the configuration of the "Configuration Project CRC distribution" is valid.
            /// </summary>
            /// <returns>
            /// A result indicating if the Project CRC distribution configuration is valid.
            /// </returns>
            protected VerificationResult VerifyConfigurationProjectCRCDistribution()
            {
                VerificationResult result = VerificationResult.Valid;
                // Both values come from the StoredTargetSystemConfig. The two checks below run
                // independently, so a configuration with no chosen Alias Devices and a Needed of 0
                // gets two errors.
                int needed = ((TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).Needed;
                if (((TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig).SdsIds.Count <= 0)
                {
                    result = VerificationResult.Invalid;
                    TargetSystemErrorListTask targetSystemErrorListTask = new TargetSystemErrorListTask("At least one Alias Device must be chosen for Project CRC distribution", TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    // Both errors carry the same fixed TargetGuid.
                    targetSystemErrorListTask.TargetGuid = new Guid("5FD3A233-5EA6-4F0F-A3EB-C17EE6FA4E78");
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(targetSystemErrorListTask);
                }
                if (needed <= 0)
                {
                    result = VerificationResult.Invalid;
                    TargetSystemErrorListTask targetSystemErrorListTask = new TargetSystemErrorListTask("At least one Alias Device must be chosen as minimum number of Alias Devices needed for Project CRC verification", TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    targetSystemErrorListTask.TargetGuid = new Guid("5FD3A233-5EA6-4F0F-A3EB-C17EE6FA4E78");
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(targetSystemErrorListTask);
                }
                return result;
            }
            /// <summary>
            /// Starts from the base class result and can only turn it to Invalid. The three queries
            /// narrow step by step: capable devices, then those that provide a timer, then those
            /// used as the reference. The else-if chain reports only the first level that fails.
            /// For example, with 3 capable devices, 2 providing a timer and none used as reference,
            /// only the third branch runs and lists the 2 providers. Exactly one reference device
            /// passes every branch.
            /// </summary>
            protected override VerificationResult VerifySdsConfigurationSafeTimers()
            {
                VerificationResult result = base.VerifySdsConfigurationSafeTimers();
                IEnumerable<SafetyAliasDevice> safeTimerCapableAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Where(a => a.CanProvideSafeTimer);
                IEnumerable<SafetyAliasDevice> providesSafeTimerAliasDevices = safeTimerCapableAliasDevices.Where(a => a.ProvidesSafeTimer);
                // These LINQ queries are deferred, so each Count() and foreach below re-runs the
                // filters over SafetyAliasDevices.
                IEnumerable<SafetyAliasDevice> usedAsSafeTimerReferenceAliasDevices = providesSafeTimerAliasDevices.Where(a => a.UseAsSafeTimerReference);

                if(safeTimerCapableAliasDevices.Count() == 0)
                {
                    SafeTimerErrorListTask safeTimerErrorListTask = new SafeTimerErrorListTask("One Alias Device must be used as Safe Timer reference, but not any Alias Device can provides a Safe Timer. Please add an Alias Device which can provide a Safe Timer and configure it to be used as Safe Timer reference.", TaskErrorCategory.Error, "sdsConfigurationVerification", mSafetyProjectNode);
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(safeTimerErrorListTask);
                    result = VerificationResult.Invalid;
                }
                else if (providesSafeTimerAliasDevices.Count() == 0)
                {
                    StringBuilder devicesString = new StringBuilder();
                    // Lists every device that can provide a safe timer as quoted names joined by
                    // commas, for example 'A', 'B'.
                    foreach (var providesSafeTimerAliasDevice in safeTimerCapableAliasDevices)
                    {
                        // The separator goes only before the second and later names, so the text
                        // has no leading comma.
                        if (devicesString.Length > 0)
                        {
                            devicesString.Append(", ");
                        }
                        devicesString.AppendFormat("'{0}'", providesSafeTimerAliasDevice.Name);
                    }
                    SafeTimerErrorListTask safeTimerErrorListTask = new SafeTimerErrorListTask("One Alias Device must be used as Safe Timer reference, but none of the Alias Device is configured to provide a Safe Timer. Alias Devices that can provide a safe timer are " + devicesString.ToString() + ". Please add a Safe Timer to at least one of those Alias Devices and configure it to be used as Safe Timer reference.", TaskErrorCategory.Error, "sdsConfigurationVerification", mSafetyProjectNode);
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(safeTimerErrorListTask);
                    result = VerificationResult.Invalid;
                }
                else if (usedAsSafeTimerReferenceAliasDevices.Count() == 0)
                {
                    StringBuilder devicesString = new StringBuilder();
                    // Lists the devices that already provide a safe timer, because none of them is
                    // marked as the reference.
                    foreach (var usedAsSafeTimerReferenceAliasDevice in providesSafeTimerAliasDevices)
                    {
                        if (devicesString.Length > 0)
                        {
                            devicesString.Append(", ");
                        }
                        devicesString.AppendFormat("'{0}'", usedAsSafeTimerReferenceAliasDevice.Name);
                    }
                    SafeTimerErrorListTask safeTimerErrorListTask = new SafeTimerErrorListTask("One Alias Device must be used as Safe Timer reference, but none of the Alias Device is configured to used as Safe Timer reference. Alias Devices that already provide Safe Timers are " + devicesString.ToString() + ".", TaskErrorCategory.Error, "sdsConfigurationVerification", mSafetyProjectNode);
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(safeTimerErrorListTask);
                    result = VerificationResult.Invalid;
                }
                else if (usedAsSafeTimerReferenceAliasDevices.Count() > 1)
                {
                    StringBuilder devicesString = new StringBuilder();
                    foreach (var usedAsSafeTimerReferenceAliasDevice in usedAsSafeTimerReferenceAliasDevices)
                    {
                        if (devicesString.Length > 0)
                        {
                            devicesString.Append(", ");
                        }
                        devicesString.AppendFormat("'{0}'", usedAsSafeTimerReferenceAliasDevice.Name);
                    }
                    SafeTimerErrorListTask safeTimerErrorListTask = new SafeTimerErrorListTask("Only one Alias Device can be used as Safe Timer reference, but multiple are configured to be used as Safe Timer references. Alias Devices that are currently configured to be used as Safe Timer reference are " + devicesString.ToString() + ".", TaskErrorCategory.Error, "sdsConfigurationVerification", mSafetyProjectNode);
                    mSafetyProjectNode.ErrorListHandler.AddErrorTask(safeTimerErrorListTask);
                    result = VerificationResult.Invalid;
                }
                return result;
            }

        }
        #endregion

        #region OnlineView
        public class OnlineViewTSafetyPLC : OnlineViewSafetyPLC
        {
            public OnlineViewTSafetyPLC(SafetyProjectNode spn) : base(spn) {}

            public override string GetTSGroupStateInfo(int state)
            {
                throw new NotImplementedException();
            }
            public override FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs GetTSGroupStateColor(int state)
            {
                throw new NotImplementedException();
            }

            public override string GetFunctionBlockStateInfo(int fbType, int state)
            {
                throw new NotImplementedException();
            }

            public override FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs GetFunctionBlockStateColor(int fbType, int state)
            {
                throw new NotImplementedException();
            }

            public override string GetFunctionBlockDiagInfo(int fbType, int diagIntMasked)
            {
                throw new NotImplementedException();
            }

            public override string GetLowBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                throw new NotImplementedException();
            }
        }
        #endregion



        #region PublisherHeaderIoData
        public partial class PublisherHeaderIoData
        {
            /// <summary>
            /// The file stream and writer of the header currently being generated are fields, so
            /// the Insert helpers can write into them without taking parameters.
            /// </summary>
            private FileStream mFileStream;
            private StreamWriter mStreamWriter;
            /// <summary>
            /// Collects the C struct names produced by InsertStructDefinitionFromIoList, one per
            /// non-empty list.
            /// </summary>
            private List<string> mStructNameList;
            /// <summary>
            /// Recreated before each struct or sub-struct is written, then compared with its
            /// distinct values to find channel names that collide.
            /// </summary>
            private List<string> mChannelNameList;

            private SafetyProjectNode mSafetyProjectNode;
            private TargetSystemConfigTSafetyPLC mTscTSafetyPLC;

            public PublisherHeaderIoData(SafetyProjectNode spn, TargetSystemConfigTSafetyPLC tscTSafetyPLC)
            {
                mSafetyProjectNode = spn;
                mTscTSafetyPLC = tscTSafetyPLC;
            }

            /// <summary>
            /// Returns false without touching any file when ActivateUpdate is false. Returns true
            /// once every build group has been handled, including groups whose file could not be
            /// edited and were skipped. Returns false if any exception stops the loop.
            /// </summary>
            public bool UpdateHeaderFilesIoData(AliasDeviceDirectoryChangedEventArgs e, int projectCRC)
            {
                if (mSafetyProjectNode.TargetSystemHandler.ActivateUpdate == false)
                    return false;

                // Clears the error messages left by the previous generation run. They use the same
                // code as the SubCat set in
                // ShowIoDataGenerationDistinctTSGChannelNamesErrorMessage, so old duplicate-name
                // errors do not pile up.
                mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("IoDataGeneration");

                ApplicationLanguage appLanguage = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;

                if (appLanguage is SafetyC)
                {

                    try
                    {

                        // Each build group has its own header file node, and that file is
                        // rewritten on its own.
                        foreach (BuildGroupInfoCollection coll in ((SafetyC)appLanguage).BuildGroupInfoCollection)
                        {
                            Trace.WriteLine("Rebuilding IoData Header for Group with name: " + coll.FolderNode.Caption);
                            Trace.WriteLine("IoData Header File Caption: " + coll.IoHeaderFileNode.Caption);

                            SafetyFileNode sfn = coll.IoHeaderFileNode as SafetyFileNode;

                            // Files that cannot be edited are skipped silently and do not make the
                            // result false.
                            if (mSafetyProjectNode.CanEditFile(sfn.Url))
                            {
                                // FileMode.Create truncates an existing header or creates a new
                                // one, so the file holds only the content of this run.
                                using (mFileStream = new FileStream(coll.IoHeaderFileNode.GetMkDocument(), FileMode.Create))
                                {
                                    mStreamWriter = new StreamWriter(mFileStream);
                                    BuildIoDataHeaderFileUncoded(coll, projectCRC);

                                    // The writer buffers text, and the using block disposes only
                                    // the FileStream. Closing the writer first flushes the
                                    // generated lines into the file.
                                    mStreamWriter.Close();
                                    mFileStream.Close();
                                }
                            }
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Headers already written in this loop keep their new content. The header
                        // being written when the exception occurred may be incomplete.
                        Trace.WriteLine("Error generating IoData Header File:" + ex.Message);
                    }

                    return false;
                }
                else
                    throw new NotImplementedException();
            }

            /// <summary>
            /// Writes a nested struct for one TwinSAFE group, for example struct _G1 { struct _In
            /// {...} In; struct _Out {...} Out; } G1;. A null ioData, or a group with neither
            /// inputs nor outputs, writes nothing. A sub-struct is written only when its direction
            /// has at least one I/O.
            /// </summary>
            private void InsertTSGStructDefinitionFromIoList(IoDeviceExchangeData ioData)
            {
                if (ioData != null)
                {
                    string tsgName = ioData.IoDeviceName; 
                    var ioDataList = ioData.ListOfIos;
                    // I/Os whose direction is neither In nor Out are left out of both sub-structs.
                    List<IoExchangeData> ioListInput = ioDataList.Where(elem => elem.Direction == IoDirection.In).ToList();
                    List<IoExchangeData> ioListOutput = ioDataList.Where(elem => elem.Direction == IoDirection.Out).ToList();

                    if (ioListInput.Count > 0 || ioListOutput.Count > 0)
                    {
                        mStreamWriter.WriteLine("\t\t//! ..TwinSafeGroup: " + tsgName);
                        mStreamWriter.WriteLine("\t\tstruct _" + tsgName);
                        mStreamWriter.WriteLine("\t\t{");

                        //store TwinSAFE Group inputs as structure "In"
                        if (ioListInput.Count > 0)
                        {
                            mStreamWriter.WriteLine("\t\t\t//! ..Inputs");
                            mStreamWriter.WriteLine("\t\t\tstruct _In");
                            mStreamWriter.WriteLine("\t\t\t{");
                            // Because the list is reset for each sub-struct, the same channel name
                            // in In and in Out is not flagged. Only duplicates within one
                            // direction are.
                            mChannelNameList = new List<string>();
                            foreach (var dataElem in ioListInput)
                            {
                                mStreamWriter.WriteLine(GetIoTypeDefinition(dataElem));
                            }

                            //Check no channel items were duplicated
                            if (mChannelNameList.Distinct().Count() != mChannelNameList.Count())
                            {
                                // The duplicate check runs after the member lines are written. The
                                // error is reported, but the struct is still closed and the header
                                // stays in the file.
                                ShowIoDataGenerationDistinctTSGChannelNamesErrorMessage(tsgName, ioListInput);
                            }

                            mStreamWriter.WriteLine("\t\t\t} In;");
                        }

                        //store TwinSAFE Group outputs as structure "Out"
                        if (ioListOutput.Count > 0)
                        {
                            mStreamWriter.WriteLine("\t\t\t//! ..Outputs");
                            mStreamWriter.WriteLine("\t\t\tstruct _Out");
                            mStreamWriter.WriteLine("\t\t\t{");
                            mChannelNameList = new List<string>();
                            foreach (var dataElem in ioListOutput)
                            {
                                mStreamWriter.WriteLine(GetIoTypeDefinition(dataElem));
                            }

                            //Check no channel items were duplicated
                            if (mChannelNameList.Distinct().Count() != mChannelNameList.Count())
                            {
                                ShowIoDataGenerationDistinctTSGChannelNamesErrorMessage(tsgName, ioListOutput);
                            }

                            mStreamWriter.WriteLine("\t\t\t} Out;");
                        }

                        mStreamWriter.WriteLine("\t\t} " + tsgName + ";");
                    }
                }
            }

            /// <summary>
            /// Writes one declaration for an alias device's I/O list, named after the file of the
            /// first I/O's alias device. A list with more than one I/O gets an anonymous struct
            /// block with one member line per I/O. A single I/O of a standard alias device with
            /// array dimensions is declared with a "t"-prefixed type name. Any other single I/O
            /// becomes a one-line declaration. An empty list writes nothing.
            /// </summary>
            private void InsertStructDefinitionFromIoList(List<IAliasDeviceIO> ioList)
            {
                // Reset even for an empty list, so channel names from an earlier struct never
                // carry over.
                mChannelNameList = new List<string>();

                if (ioList.Count > 0)
                {
                    //Use the alias device file name as struct name
                    string writeName = global::System.IO.Path.GetFileName(ioList.First().AliasDevice.SafetyFileNode.Url);
                    // For a file name such as "Door.sds", writeName is "Door.sds" and the struct
                    // name is built from "Door" made C compliant.
                    string structName = StringValidation.MakeCCompliant(global::System.IO.Path.GetFileNameWithoutExtension(writeName));

                    // The name is recorded before anything is written, so it stays in the list
                    // even when a duplicate channel error is reported later.
                    mStructNameList.Add(structName);

                    if (ioList.Count > 1)
                    {
                        mStreamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + writeName);

                        var ioItemFirst = ioList[0];
                        // The ConnId line depends only on the first I/O. The == comparison matches
                        // a single SIL flag exactly, so a combined value or SafetyCustom writes no
                        // ConnId. The cast assumes that the I/O's alias device is a
                        // SafetyAliasDevice.
                        if (ioItemFirst.SafetyType == IoSafetyType.SafetySil3 || ioItemFirst.SafetyType == IoSafetyType.SafetySil2 || ioItemFirst.SafetyType == IoSafetyType.SafetySil1)
                        {
                            var safeAliasDevice = (SafetyAliasDevice)(ioItemFirst.AliasDevice);
                            mStreamWriter.WriteLine("\t\t//ConnId:" + safeAliasDevice.ConnectionId);
                        }

                        mStreamWriter.WriteLine("\t\tstruct");
                        mStreamWriter.WriteLine("\t\t{");
                        foreach (var ioItem in ioList)
                        {
                            // A Standard I/O and any other non-zero SafetyType use different
                            // definition writers. An I/O with SafetyType 0 writes no member.
                            if (ioItem.SafetyType == IoSafetyType.Standard)
                            {
                                mStreamWriter.WriteLine(GetIoDataStandardTypeDefinition(ioItem));
                            }
                            else if (ioItem.SafetyType != 0)
                            {
                                mStreamWriter.WriteLine(GetIoDataSafetyTypeDefinition(ioItem));
                            }
                            else { continue; }                           
                        }
                        mStreamWriter.WriteLine("\t\t} "+ structName + ";");

                        //Check no channel items were duplicated
                        if (mChannelNameList.Distinct().Count() != mChannelNameList.Count())
                        {
                            ShowIoDataGenerationDistinctChannelNamesErrorMessage(ioList);
                            return;
                        }
                    }
                    else
                    {
                        // Array-shaped standard devices are declared by type name instead of
                        // inline. For a file "Tbl.sds" the type written is "t" plus the
                        // C-compliant "Tbl".
                        if (ioList[0].AliasDevice is StandardAliasDevice && StandardAliasDeviceRepresentsArray(ioList[0].AliasDevice as StandardAliasDevice) == true)
                        {
                            mStreamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + global::System.IO.Path.GetFileName(ioList[0].AliasDevice.SafetyFileNode.Url));                            
                            mStreamWriter.Write("\t\t" + ("t" + (StringValidation.MakeCCompliant(global::System.IO.Path.GetFileNameWithoutExtension(global::System.IO.Path.GetFileName(ioList[0].AliasDevice.SafetyFileNode.Url))))));
                            mStreamWriter.WriteLine(" " + structName + ";");
                        }
                        else
                        {
                            mStreamWriter.WriteLine("\t\t//! ..\\Alias Devices\\" + global::System.IO.Path.GetFileName(ioList[0].AliasDevice.SafetyFileNode.Url));

                            var ioItemFirst = ioList[0];

                            if (ioItemFirst.SafetyType == IoSafetyType.SafetySil3 || ioItemFirst.SafetyType == IoSafetyType.SafetySil2 || ioItemFirst.SafetyType == IoSafetyType.SafetySil1)
                            {
                                var safeAliasDevice = (SafetyAliasDevice)(ioItemFirst.AliasDevice);
                                mStreamWriter.WriteLine("\t\t//ConnId:" + safeAliasDevice.ConnectionId);
                            }

                            // The type text for each I/O goes on the current line, and the struct
                            // name follows it. With a single I/O this gives one type and one name.
                            mStreamWriter.Write("\t\t");
                            foreach (var ioItem in ioList)
                            {
                                if (ioItem.SafetyType == IoSafetyType.Standard)
                                {
                                    mStreamWriter.Write(GetIoDataStandardTypeString(ioItem));
                                }
                                else if (ioItem.SafetyType != 0)
                                {
                                    mStreamWriter.Write(GetIoDataStandardTypeString(ioItem));
                                }
                                else { continue; }
                            }
                            mStreamWriter.WriteLine(" " + structName + ";");
                        }
                    }
                }
            }

            /// <summary>
            /// Any dimension count above zero makes the device an array. All three at zero means a
            /// scalar.
            /// </summary>
            private bool StandardAliasDeviceRepresentsArray(StandardAliasDevice aliasDevice)
            {
                if (aliasDevice.NumberOfElementsDim1 > 0 || aliasDevice.NumberOfElementsDim2 > 0 || aliasDevice.NumberOfElementsDim3 > 0)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The message lists every channel of the given direction, not only the colliding ones.
            /// A null or empty list reports nothing.
            /// </summary>
            private void ShowIoDataGenerationDistinctTSGChannelNamesErrorMessage(string tsgName ,List<IoExchangeData>  list)
            {
                if (list == null || list.Count == 0) return;
                var errMessage = string.Format("Channels of TwinSAFE Group {0} cannot be mapped to distinct list of C compliant channel identifiers:\n", tsgName);

                foreach (var elem in list) errMessage += "- " + elem.Name + "\n";

                errMessage += "Due to the mapping of TwinSAFE Group channel names to C compliant identifiers, umlauts, spaces and special characters are replaced by an underscore.";

                GeneralErrorTask crcErrorListTask = new GeneralErrorTask();
                crcErrorListTask.CanDelete = true;
                crcErrorListTask.Category = TaskCategory.BuildCompile;
                crcErrorListTask.Column = 0;
                crcErrorListTask.Line = 0;
                // This SubCat matches the code cleared at the start of UpdateHeaderFilesIoData, so
                // the next generation run removes this message.
                crcErrorListTask.SubCat = "IoDataGeneration";
                crcErrorListTask.Text = errMessage;
                crcErrorListTask.HierarchyItem = mSafetyProjectNode as IVsHierarchy;
                mSafetyProjectNode.ErrorListHandler.AddErrorTask(crcErrorListTask);
            }
        }
        #endregion PublisherHeaderIoData
    }
}
