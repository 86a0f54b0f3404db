/*
 * Runs EL6910 logic in a native debugger instance and shows the debugger state in the designer.
 * The nested debugger class creates the instance through static DebuggerHSafetyPLC calls and loads
 * it with the bin file content and FSoE address. It then forces inputs, reads back process-image
 * data sets and group states, and downloads customize-groups data. Its force buffers persist
 * between calls and are sent whole on every force. The group-state converter turns numeric group
 * states into message text and background colours, adjusted by whether the debugger view is active
 * and logic is running, while the online-data wrapper splits a function block's raw input and
 * output bytes into per-port values keyed by object index.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region "nested classes"

        /// <summary>
        /// Call StartDebugger successfully before forcing, reading or stepping, because instanceId,
        /// the offset map and the force buffers are created there.
        /// </summary>
        protected class DebuggerEL6910 : DebuggerHSafetyPLC
        {
            /// <summary>
            /// Owning configuration; it supplies verification, bin file content, process-image
            /// offsets, the publisher and the online view.
            /// </summary>
            private TargetSystemConfigEL6910 mTscEL6910;
            /// <summary>
            /// Input offsets per alias device, taken from the publisher in InitAndStartDebugger and
            /// read by ForceValue; a device missing from it makes the indexer throw
            /// KeyNotFoundException.
            /// </summary>
            private Dictionary<AliasDevice, PublisherHSafetyPLC.AliasOffsets> mAliasDeviceOffsets;
            /// <summary>
            /// The three buffers hold the forced input images; each force edits one buffer in place
            /// and sends the whole buffer, so earlier forces stay in effect until the next start
            /// allocates fresh zeroed arrays.
            /// </summary>
            private byte[] mSafeInputs;
            private byte[] mStandardInputs;
            private byte[] mLocalSafetyInputs;

            /// <summary>
            /// Last pointer returned by ReadCoEObjects in GetOnlineData; it is freed right after
            /// its bytes are copied.
            /// </summary>
            private IntPtr inputPtr;
            /// <summary>
            /// Handle from CreateInstance, passed to every native call and replaced at each start.
            /// </summary>
            private uint instanceId;

            /// <summary>
            /// The base receives the project node; the target configuration is kept for the
            /// EL6910-specific data.
            /// </summary>
            public DebuggerEL6910(SafetyProjectNode spn, TargetSystemConfigEL6910 tsc) : base(spn)
            {
                mTscEL6910 = tsc;
            }

            public override void StartDebugger(Action<bool> setInDebuggingAction)
            {
                // Only a configuration that verifies as Valid at CompleteLogic level is loaded;
                // otherwise nothing starts and DebuggerIsStarted keeps its value.
                if (mTscEL6910.Verify(VerificationLevel.CompleteLogic,true) != VerificationResult.Valid)
                    return;

                // The online view switches to debugging mode only after the instance is created
                // and initialised; on failure the reason is already in the error list.
                if (InitAndStartDebugger())
                {
                    mTscEL6910.mOnlineViewEL6910.StartOnlineViewInDebuggingMode(setInDebuggingAction);
                    DebuggerIsStarted = true;
                }
            }

            public override void StopDebugger()
            {
                // Order is online view, flag, then the native instance; instanceId keeps the
                // stopped handle afterwards.
                mTscEL6910.mOnlineViewEL6910.StopOnlineView();
                DebuggerIsStarted = false;
                DebuggerHSafetyPLC.Stop(instanceId);
            }

            internal override OnlineViewHSafetyPLC.OnlineDataInformation GetOnlineData(int softwareVersion = 0, bool updateSafeConnOnlineViewToolWindow = true)
            {
                OnlineViewHSafetyPLC.OnlineDataInformation oldOnlineData = new OnlineViewHSafetyPLC.OnlineDataInformation();
                
                List<Byte> onlineDataList = new List<byte>();
                #region Read current online data
               
                // Number of data sets is (TotalByteSizeProcessImage + 2047) /
                // CONFIG_DATASET_LENGTH in integer division, read as subindices 1 up to that count
                // of object 0xFAA8.
                int existingDataSets = (mTscEL6910.TotalByteSizeProcessImage + 2047) / CONFIG_DATASET_LENGTH;
                for (int curSubInd = 1; curSubInd <= existingDataSets; curSubInd++)
                {
                    byte[] dataSet = new byte[CONFIG_DATASET_LENGTH];

                    uint numRead = 0;
                    // A zero pointer means the read returned nothing; that subindex then adds no
                    // bytes, and the following data sets move forward in the collected array. A
                    // successful read copies a full CONFIG_DATASET_LENGTH block rather than
                    // numRead bytes.
                    inputPtr = DebuggerHSafetyPLC.ReadCoEObjects(instanceId, 0xFAA8u, (uint)curSubInd, true, ref numRead);
                    if (inputPtr != IntPtr.Zero)
                    {
                        //numRead not valid
                        Marshal.Copy(inputPtr, dataSet, 0, CONFIG_DATASET_LENGTH);
                        // The native buffer is released once copied; dataSet is the managed copy.
                        DebuggerHSafetyPLC.FreeMemoryArray(inputPtr);
                        onlineDataList.AddRange(dataSet.ToArray());
                    }
                }

                #endregion

                byte[] onlineData = onlineDataList.ToArray();

                // The configuration parses the concatenated bytes and builds the result.
                return mTscEL6910.ProcessOnlineData(onlineData, updateSafeConnOnlineViewToolWindow);
            }

            internal override void ForceValue(IAliasDeviceIO input, OnlineValue onlineValue)
            {
                // Bytes needed for the channel, rounded up: 1 bit gives 1, 12 bits give 2, 16 bits
                // give 2.
                int inputChannelByteLength = (input.BitSize + 7) >> 3;

                byte[] onlineByteValue = new byte[inputChannelByteLength];

                // Single-bit inputs skip the dialog and are toggled below; wider inputs are edited
                // starting from the current online value.
                if (input.BitSize > 1)
                {
                    // open the forcing dialog
                    onlineByteValue = onlineValue.ToArray();
                    ByteArrayEditorDialog dialog =
                        new ByteArrayEditorDialog(onlineByteValue, onlineByteValue.Length * 8, input.IsSigned);
                    if (dialog == null)
                    {
                        return;
                    }
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Shown modally, so the method waits here; the bytes written afterwards are
                    // whatever onlineByteValue holds when the dialog closes.
                    WindowHelper.ShowModal(dialog);

                    // Cancel, or closing without a result, leaves every buffer and the device
                    // untouched.
                    if (dialog.DialogResult == null || dialog.DialogResult.Value == false)
                    {
                        return;
                    }
                }

                // Local linking always writes the local safety image whatever the SafetyType;
                // other devices pick the image by SafetyType.
                if (input.AliasDevice.LinkingMode == LinkingModeEnum.Local)
                {
                    //forcing local SafeInput
                    int localByteIndex = (int)mAliasDeviceOffsets[input.AliasDevice].LocalSafeOffset.Value + (input.BitOffsData / 8);
                    // LocalSafeOffset is a byte offset and BitOffsData a bit offset inside the
                    // device: offset 4 with BitOffsData 13 gives byte 5, bit 5, mask 0x20.
                    if (input.BitSize == 1)
                    {
                        int bitIndex = input.BitOffsData & 0x0007;
                        // XOR flips the current forced state, so forcing the same bit twice
                        // restores it.
                        mLocalSafetyInputs[localByteIndex] = (byte)(mLocalSafetyInputs[localByteIndex] ^ (1 << bitIndex));
                    }
                    else
                    {
                        // Copies the whole channel; the buffer must reach localByteIndex plus the
                        // length, or Array.Copy throws ArgumentException.
                        Array.Copy(onlineByteValue, 0, mLocalSafetyInputs, localByteIndex, inputChannelByteLength);
                    }
                    // The full image is sent each time, carrying all earlier forces along.
                    DebuggerHSafetyPLC.SetLocalSafeInput(instanceId, mLocalSafetyInputs, (UInt32)mLocalSafetyInputs.Length);
                }
                else
                {
                    switch (input.SafetyType)
                    {
                        case IoSafetyType.Standard:
                            #region Write standard Input
                            if (input.BitSize == 1)
                            {
                                // Here StandardOffset is a bit offset for the device, and
                                // BitOffsData is not added: offset 19 gives byte 2, bit 3.
                                int byteIndex = (int)mAliasDeviceOffsets[input.AliasDevice].StandardOffset.Value >> 3;
                                int bitIndex = (int)mAliasDeviceOffsets[input.AliasDevice].StandardOffset.Value & 0x07;
                                mStandardInputs[byteIndex] = (byte)(mStandardInputs[byteIndex] ^ (1 << bitIndex));
                            }
                            else
                            {
                                // Multi-bit values start at the next byte boundary: offset 19
                                // gives (19 + 7) >> 3 = 3, while an aligned offset 16 stays at
                                // byte 2.
                                int byteIndex = ((int)mAliasDeviceOffsets[input.AliasDevice].StandardOffset.Value + 7) >> 3;
                                Array.Copy(onlineByteValue, 0, mStandardInputs, byteIndex, inputChannelByteLength);
                            }
                            DebuggerHSafetyPLC.SetStandardInput(instanceId, mStandardInputs, (UInt32)mStandardInputs.Length);
                            #endregion
                            break;
                        // All safety classes share one path, computed like the local case:
                        // SafeOffset in bytes plus BitOffsData / 8, with the bit taken from the
                        // low three bits.
                        case IoSafetyType.SafetySil1:
                        case IoSafetyType.SafetySil2:
                        case IoSafetyType.SafetySil3:
                        case IoSafetyType.SafetyCustom:
                        case IoSafetyType.SafetyAny:
                            #region Write safety Input
                            int safeInputByteIndex = (int)mAliasDeviceOffsets[input.AliasDevice].SafeOffset.Value + (input.BitOffsData / 8);
                            if (input.BitSize == 1)
                            {
                                int bitIndex = input.BitOffsData & 0x0007;
                                mSafeInputs[safeInputByteIndex] = (byte)(mSafeInputs[safeInputByteIndex] ^ (1 << bitIndex));
                            }
                            else
                            {
                                Array.Copy(onlineByteValue, 0, mSafeInputs, safeInputByteIndex, inputChannelByteLength);
                            }
                            DebuggerHSafetyPLC.SetSafeInput(instanceId, mSafeInputs, (UInt32)mSafeInputs.Length);
                            #endregion
                            break;
                        // Any other SafetyType sends nothing and changes no buffer.
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// Makes every model's group-state frame refresh after a debugger state change, so the
            /// message and colours reflect the LogicIsRunning flag the callers just set.
            /// </summary>
            private void UpdateGroupStateFrame()
            {
                // Changing the visualized group state is done via changing state, message, color and symbol.
                //
                // To reduce the visualized changes we do the changes silently and then we force the visualization update. 
                foreach (SafetyApplication model in
                    ((ApplicationLanguageHandling.SafetyDsl)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetFreshestModels())
                {
                    // store and change the selected model
                    UndoState mOriginalUndoState = model.Store.UndoManager.UndoState;
                    // DisabledNoFlush keeps this transaction out of the undo history without
                    // clearing existing entries; the finally block puts back the earlier state
                    // even if the transaction throws.
                    model.Store.UndoManager.UndoState = UndoState.DisabledNoFlush;
                    try
                    {
                        // update the GroupState symbol
                        using (Transaction transaction = model.Store.TransactionManager.BeginTransaction("Update frame for debugger view"))
                        {
                            // No property value changes; NotifyValueChange on the message and both
                            // colour properties tells their listeners to refresh from the current
                            // values.
                            Store store = model.Store;

                            // trigger the update of the GroupState frame in Symbol view 
                            store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageDomainPropertyId)
                                .NotifyValueChange(model);
                            store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageBackColorDomainPropertyId)
                                .NotifyValueChange(model);
                            store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageForeColorDomainPropertyId)
                                .NotifyValueChange(model);

                            // Commit makes the notifications take effect; disposing an uncommitted
                            // transaction would roll it back.
                            transaction.Commit();
                        }
                    }
                    finally
                    {
                        // restore the original undo state of the model
                        model.Store.UndoManager.UndoState = mOriginalUndoState;
                    }
                }
            }

            internal override void DebuggerStart()
            {
                // The flags change after the native call; running mode always clears step mode.
                DebuggerHSafetyPLC.Start(instanceId);
                IsInStepModus = false;
                LogicIsRunning = true;
                UpdateGroupStateFrame();
            }

            internal override void DebuggerPause()
            {
                DebuggerHSafetyPLC.Pause(instanceId);
                LogicIsRunning = false;
                IsInStepModus = false;
                UpdateGroupStateFrame();
            }

            /// <summary>
            /// LogicIsRunning is true only while StepCycle executes; the frame is then redrawn as
            /// not running, with step mode on.
            /// </summary>
            internal override void DebuggerStepCycle()
            {
                LogicIsRunning = true;
                IsInStepModus = true;
                DebuggerHSafetyPLC.StepCycle(instanceId);
                LogicIsRunning = false;
                UpdateGroupStateFrame();
            }

            /// <summary>
            /// Unlike the other step methods, this one redraws the frame before the native single
            /// step; the native return value goes straight to the caller.
            /// </summary>
            internal override int DebuggerStepSingle()
            {
                IsInStepModus = true;
                LogicIsRunning = false;
                UpdateGroupStateFrame();
                return DebuggerHSafetyPLC.StepSingle(instanceId);
            }

            /// <summary>
            /// Creates and loads the native instance and sizes the force buffers; it returns false
            /// after writing to the error list when the library cannot be loaded or Init fails.
            /// </summary>
            private bool InitAndStartDebugger()
            {
                byte[] binFileContent;
                try
                {
                    // DllNotFoundException arises when the native library cannot be loaded on this
                    // first call.
                    instanceId = DebuggerHSafetyPLC.CreateInstance();
                }
                catch (DllNotFoundException dllEx)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(dllEx.Message, mSafetyProjectNode.ProjectFile,
                        mSafetyProjectNode.ProjectFile, 0, 0, "error", "customError");
                    return false;
                }

                // Init receives the bin content built by the configuration plus the FSoE address,
                // and returns 0 on success.
                binFileContent = mTscEL6910.CreateBinFileContent().ToArray();

                if (DebuggerHSafetyPLC.Init(instanceId, binFileContent, (UInt32)binFileContent.Length, (UInt32)mTscEL6910.FsoeAddress) != 0)
                {
                    string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Debugger_CouldNotInitDebugger;
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "customError");
                    return false;
                }

                // These offsets are looked up per alias device whenever ForceValue runs.
                mAliasDeviceOffsets = mTscEL6910.mPublisherEL6910.GetAliasOffsetsInput();

                // Buffer sizes are distances between neighbouring offsets, e.g. safe inputs span
                // mSafeInputsOffset up to mSafeOutputsOffset; new arrays are zeroed, which drops
                // any earlier forces.
                mSafeInputs = new byte[mTscEL6910.mSafeOutputsOffset - mTscEL6910.mSafeInputsOffset];
                mStandardInputs = new byte[mTscEL6910.mGroupInputsOffset - mTscEL6910.mStandardInputOffset];
                mLocalSafetyInputs = new byte[mTscEL6910.mLocalSafetyOutputsOffset - mTscEL6910.mLocalSafetyInputsOffset];

                // The instance is loaded but not running; DebuggerStart runs it.
                LogicIsRunning = false;
                return true;
            }

            /// <summary>
            /// Builds one row per model that allows passivation or any deactivation. Each row shows
            /// its current group state from object 0xFE20 and, for active groups, the activation
            /// flag from 0xF192.
            /// </summary>
            internal ObservableCollection<CustomizeGroups> GetDeactivateGroupDataSet()
            {
                ObservableCollection<CustomizeGroups> result = new ObservableCollection<CustomizeGroups>();

                IntPtr inputPtr = IntPtr.Zero;
                #region Read EL6910 Group States
                {
                    bool readSuccess = true;
                    
                    uint numRead = 0;
                    // Subindex 0 returns one state byte per group in GetAllModels order; dataSet
                    // is sized by numRead.
                    inputPtr = DebuggerHSafetyPLC.ReadCoEObjects(instanceId, 0xFE20u, 0x0000, readSuccess, ref numRead);
                    byte[] dataSet = new byte[numRead];
                    if (inputPtr != IntPtr.Zero)
                    {
                        Marshal.Copy(inputPtr, dataSet, 0, (int)numRead);
                        DebuggerHSafetyPLC.FreeMemoryArray(inputPtr);
                    }
                    // Counts every model, including skipped ones, so it stays aligned with the
                    // byte position in dataSet; the displayed Index is one-based.
                    uint groupStateIndex = 0;
                    foreach (var app in mTscEL6910.ApplicationLanguage.GetAllModels().Cast<SafetyApplication>())
                    {
                        if (app.PermamentDeactivationAllowed || app.PassificationAllowed || app.TemporaryDeactivationAllowed)
                        {
                            CustomizeGroups customizeGroup = new CustomizeGroups();
                            customizeGroup.TwinSAFEGroupName = mTscEL6910.ApplicationLanguage.GetModelName(app) ;
                            customizeGroup.TwinSAFEGroupId = ((ModelElement)app).Id;

                            
                            customizeGroup.Index = (int)groupStateIndex + 1;
                            // Activation is always offered; the other choices follow the model's
                            // permissions, and the current state below enables its own choice even
                            // when the model disallows it.
                            customizeGroup.IsEnabledActivate = true;
                            customizeGroup.IsEnabledPassivate = app.PassificationAllowed;
                            customizeGroup.IsEnabledDeactivateTemporarily = app.TemporaryDeactivationAllowed;
                            customizeGroup.IsEnabledDeactivatePermanently = app.PermamentDeactivationAllowed;

                            // 0x10 and 0x00 both show as Activate; any value other than 0x00 to
                            // 0x03 or 0x10 leaves every choice unticked.
                            if (dataSet[groupStateIndex] == 0x10 || dataSet[groupStateIndex] == 0x00) //Activate = 0x10, --- Activating = 0x0
                            {
                                customizeGroup.IsEnabledActivate = true;
                                customizeGroup.Activate = true;
                            }
                            if (dataSet[groupStateIndex] == 0x01) //Passivate = 0x01
                            {
                                customizeGroup.IsEnabledPassivate = true;
                                customizeGroup.Passivate = true;
                            }
                            if (dataSet[groupStateIndex] == 0x02) //Deactivate temporary = 0x02
                            {
                                customizeGroup.IsEnabledDeactivateTemporarily = true;
                                customizeGroup.DeactivateTemporarily = true;
                            }
                            if (dataSet[groupStateIndex] == 0x03) //Deactivate permanent = 0x03
                            {
                                customizeGroup.IsEnabledDeactivatePermanently = true;
                                customizeGroup.DeactivatePermanently = true;
                            }

                           // Both calls run after all state flags are set, so they see the values
                           // read from the device.
                           customizeGroup.AreSettingFromProjectDownload = true;

                            customizeGroup.MarkAsCurrentState();

                            if (customizeGroup.Activate)
                            {
                                #region Read again Index 0xF192 == 61842 for the Activate CheckBox if Group State is Active.
                                IntPtr inputPtr1 = IntPtr.Zero;
                                try
                                {
                                    bool readSuccess1 = true;
                                    uint numRead1 = 0;
                                    // The subindex is groupStateIndex + 1, one-based like Index; a
                                    // first byte of 0x10 ticks ActivateDeactivateState, and an
                                    // empty read leaves it false.
                                    inputPtr1 = DebuggerHSafetyPLC.ReadCoEObjects(instanceId, (uint)61842, groupStateIndex + 1, readSuccess1, ref numRead1);
                                                                 
                                    byte[] dataSetIndexF192 = new byte[numRead1];
                                    
                                    if (IntPtr.Zero != inputPtr1 && 0 < numRead1)
                                    {
                                        Marshal.Copy(inputPtr1, dataSetIndexF192, 0, (int)numRead1);
                                    }
                                    if(0 < numRead1 && 0x10 == dataSetIndexF192[0])
                                    {
                                        customizeGroup.ActivateDeactivateState = true;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    // Freed in finally, also when the read or copy throws;
                                    // exceptions are swallowed so one failing group does not stop
                                    // the list.
                                    if (IntPtr.Zero != inputPtr1)
                                    {
                                        DebuggerHSafetyPLC.FreeMemoryArray(inputPtr1);
                                    }
                                }
                                #endregion Read again Index 0xF192 == 61842 for the Activate CheckBox if Group State is Active.

                            }
                            result.Add(customizeGroup);
                        }
                        groupStateIndex++;
                    }
                }
                #endregion
                return result;
            }


            internal int PublishCustomizeGroupsDataSet()
            {
                List<byte[]> dataSets = new List<byte[]>();
                // A single data set built by the publisher is downloaded as CustomizeGroupsShort,
                // starting at subindex 0.
                dataSets.Add(((PublisherEL6910)mTscEL6910.Publisher).BuildCustomizeGroupsDataSet());
                return DownloadDataSets(DataSetIndex.CustomizeGroupsShort, 0x00, dataSets);
            }

            /// <summary>
            /// Prefixes each data set with a 4-byte header and sends them all, concatenated, in one
            /// WriteObject call, with subindices counting up from startSubIndex.
            /// </summary>
            private int DownloadDataSets(DataSetIndex index, uint startSubIndex, List<byte[]> dataSets)
            {
                List<byte> dataToDownload = new List<byte>();
                uint subIndex = startSubIndex;
                foreach (byte[] dataSet in dataSets)
                {
                    byte[] dataWithIndex = new byte[dataSet.Length + 4];   // We prepend 4 bytes:  SubIndex (2 bytes) + DataSetIndex (2 bytes)
                    // The header is (index << 16) | subIndex: index 0x0005 with subIndex 2 gives
                    // 0x00050002, laid out as 02 00 05 00.
                    byte[] indexBytes = BitConverter.GetBytes(((UInt32)((UInt32)index << 16) | subIndex)); // <SubIndex Byte1, SubIndex Byte2, DataSetIndex Byte1, DataSetIndex Byte2>
                    // On big-endian hosts the bytes are reversed, so the header is little-endian
                    // on every platform.
                    if (BitConverter.IsLittleEndian == false)
                    {
                        Array.Reverse(indexBytes);
                    }
                    Array.Copy(indexBytes, 0, dataWithIndex, 0, 4);
                    Array.Copy(dataSet, 0, dataWithIndex, 4, dataSet.Length);
                    dataToDownload.AddRange(dataWithIndex);
                    subIndex++;
                }
                byte[] bytesToDownload = dataToDownload.ToArray();
                DebuggerHSafetyPLC.WriteObject(instanceId, bytesToDownload, (UInt32)bytesToDownload.Length);
                // Returns the ADS NoError code once WriteObject returns; nothing from WriteObject
                // feeds into it.
                return (int)global::TwinCAT.Ads.AdsErrorCode.NoError;
            }
        }

        protected partial class EL6910GroupStateToTextConverter : GroupStateToTextConverterBase
        {
            private SafetyProjectNode mSafetyProjectNode;

            public EL6910GroupStateToTextConverter(SafetyProjectNode spn)
            {
                this.mSafetyProjectNode = spn;
            }

            /// <summary>
            /// Get message for the GroupState symbol of FixedFBs
            /// </summary>
            /// <param name="groupState">the group state</param>
            /// <returns>Returns the message for the GroupState Symbol</returns>
            public override string GetMessage(int groupState)
            {
                string message;
                // States 1, 2, 4, 5, 6, 7, 16 and 17 have their own resource text; any other
                // value, 0 included, falls back to the unknown text. Only state 1 passes false as
                // the second argument.
                switch (groupState)
                {
                    case 1:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_1, false);
                        break;
                    case 2:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_2, true);
                        break;
                    case 4:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_4, true);
                        break;
                    case 5:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_5, true);
                        break;
                    case 6:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_6, true);
                        break;
                    case 7:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_7, true);
                        break;
                    case 16:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_16, true);
                        break;
                    case 17:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_17, true);
                        break;
                    default:
                        message = this.GetMessage(Resources.TwinSAFEGroupState_Unknown, true);
                        break;
                }

                // Modify message if debugger is active
                if (this.mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                {
                    // The suffix follows the running flag of the active configuration's debugger,
                    // which the start, pause and step methods set before the frame is redrawn.
                    if (this.mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning)
                    {
                        message = message + " " + Resources.Debugger_Active_Running;
                    }
                    else
                    {
                        message = message + " " + Resources.Debugger_Active_NotRunning;
                    }
                }

                return message;
            }


            /// <summary>
            /// Picks one of four colour classes by state; while the debugger view is active, the
            /// classes switch to debugger colours.
            /// </summary>
            public override Color GetMessageBackColor(int groupState)
            {
                Color colorRunNoError = RunBackColor;
                Color colorError = ErrorBackColor;
                Color colorRunWithInfo = InfoBackColor;
                Color colorErrorWithInfo = ErrorInfoBackColor;

                // Modify message if debugger is active
                if (this.mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                {
                    if (this.mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.Debugger.LogicIsRunning)
                    {
                        colorRunNoError = RunDebuggerRunningBackColor;
                        colorError = ErrorDebuggerRunningBackColor;
                        colorRunWithInfo = InfoDebuggerRunningBackColor;
                        colorErrorWithInfo = ErrorInfoDebuggerRunningBackColor;
                    }
                    else
                    {
                        // While logic is stopped, all four classes share one colour, so the state
                        // shows only in the message text.
                        colorRunNoError = DebuggerActiveBackColor;
                        colorError = DebuggerActiveBackColor;
                        colorRunWithInfo = DebuggerActiveBackColor;
                        colorErrorWithInfo = DebuggerActiveBackColor;
                    }
                }

                // State 1 uses the run colour; 4, 7 and 17 use the error colour; 2, 5, 6 and 16
                // use the info colour; any other state, such as 0 or 3, uses the error-with-info
                // colour.
                switch (groupState)
                {
                    case 1:
                        return colorRunNoError;
                    case 4:
                    case 17:
                    case 7:
                        return colorError;
                    case 2:
                    case 5:
                    case 6:
                    case 16:
                        return colorRunWithInfo;
                    default:
                        return colorErrorWithInfo;
                }
            }
        }

        protected partial class OnlineViewEL6910 : OnlineViewHSafetyPLC
        {
            partial class EL6910GenericFbOnlineDataWrapper : IFbOnlineDataWrapper
            {
                /// <summary>
                /// Splits InputData: all bytes but the last two are packed analog values in port
                /// order, and the last two form a 16-bit field of BOOL values indexed by
                /// ObjectIndex.
                /// </summary>
                void InitializeInputs()
                {
                    Dictionary<int, byte[]> dicWithInputs = new Dictionary<int, byte[]>();

                    Guid domainclassid = this.FunctionBlock.GetDomainClass().Id;
                    // SR-latch has exchanged inputs
                    bool inputOrder = FBSrBase.DomainClassId == domainclassid;

                    // With 6 bytes, bytes 0 to 3 are analog and bytes 4 and 5 are the bit field;
                    // BitArray numbers bits from the lowest bit of the first byte, so ObjectIndex
                    // 9 is bit 1 of byte 5.
                    byte[] wholeOnlineData = this.SourceOnlineData.InputData;
                    byte[] analogueData = wholeOnlineData.Take(wholeOnlineData.Length - 2).ToArray();
                    BitArray binaryData = new BitArray(wholeOnlineData.Skip(wholeOnlineData.Length - 2).ToArray());

                    int numBytes = 0;
                    foreach (InPort sinkPort in this.FunctionBlock.InPorts)
                    {
                        byte[] onlineData = null;
                        TwinSAFEFBPortDataType dataType = (TwinSAFEFBPortDataType)sinkPort.PortDataType;

                        bool taken_into_account = false;
                        if (dataType.IsAnalogValue())
                        {
                            // Break-contact single-channel ports whose channel interface is not
                            // Activated take no bytes, so the next analog port reads from the same
                            // position.
                            if (sinkPort.InPortSettings is BreakContactOnlySingleChannelInPortSettings && sinkPort.ChannelInterface != "Activated")
                            {
                                taken_into_account = false;
                            }
                            else
                            {
                                taken_into_account = true;
                            }
                        }
                        if (dataType == TwinSAFEFBPortDataType.BOOL)
                        {
                            int objectIndex = sinkPort.ObjectIndex;
                            // For the SR block, bits 8 and 9 are swapped before reading, so each
                            // of those ports reads the other slot's bit.
                            if (inputOrder)
                            {
                                if (objectIndex == 8) { objectIndex = 9; }
                                else if (objectIndex == 9) { objectIndex = 8; }
                            }
                            bool val = binaryData[objectIndex];
                            onlineData = new byte[] { (byte)(val ? 1 : 0) };
                        }
                        else if (sinkPort.IsConnected && taken_into_account)
                        {
                            // Only connected analog ports consume bytes; unconnected ones and
                            // other non-BOOL types get null. A 16-bit type takes 2 bytes and
                            // advances numBytes by 2.
                            int length = (dataType.GetBitSize() + 7) >> 3;
                            onlineData = new byte[length];
                            System.Array.Copy(analogueData, numBytes, onlineData, 0, length);
                            numBytes += length;
                        }

                        // Keyed by ObjectIndex; two ports with the same index make Add throw
                        // ArgumentException.
                        dicWithInputs.Add(GetKey(sinkPort), onlineData);
                    }

                    mInputs = dicWithInputs;
                }
                private int GetKey(InPort port)
                {
                    return port.ObjectIndex;
                }

                /// <summary>
                /// Uses the same layout as the inputs, without the SR swap or the break-contact
                /// filter.
                /// </summary>
                void InitializeOutputs()
                {
                    Dictionary<int, byte[]> dicWithOutputs = new Dictionary<int, byte[]>();

                    byte[] wholeOnlineData = this.SourceOnlineData.OutputData;
                    byte[] analogueData = wholeOnlineData.Take(wholeOnlineData.Length - 2).ToArray();
                    BitArray binaryData = new BitArray(wholeOnlineData.Skip(wholeOnlineData.Length - 2).ToArray());

                    int numBytes = 0;
                    foreach (OutPort sourcePort in this.FunctionBlock.OutPorts)
                    {
                        byte[] onlineData = null;
                        TwinSAFEFBPortDataType dataType = (TwinSAFEFBPortDataType)sourcePort.PortDataType;
                        
                        if (dataType == TwinSAFEFBPortDataType.BOOL)
                        {
                            // The bit is read at the raw ObjectIndex while the entry is stored
                            // under GetKey, so an OverrunStop port at 26 is read from bit 26 and
                            // kept under key 27.
                            int objectIndex = sourcePort.ObjectIndex;
                            bool val = binaryData[objectIndex];
                            onlineData = new byte[] { (byte)(val ? 1 : 0) };
                        }
                        else if (sourcePort.IsConnected)
                        {
                            int length = (dataType.GetBitSize() + 7) >> 3;
                            onlineData = new byte[length];
                            System.Array.Copy(analogueData, numBytes, onlineData, 0, length);
                            numBytes += length;
                        }

                        dicWithOutputs.Add(GetKey(sourcePort), onlineData);
                    }

                    mOutputs = dicWithOutputs;
                }
                private int GetKey(OutPort port)
                {
                    // decided for EL6910,that there is no distinction
                    // between OverrunStop and OverrunStopStartResetRequired
                    if(port.ObjectIndex == 26 && port.PortName == "OverrunStop")
                    {
                        //26 == Index OverrunStopStartResetRequired
                        return 27; //27 == OverrunStop
                    }
                    return port.ObjectIndex;
                }

                /// <summary>
                /// Both overloads validate the port and then use the same GetKey as the
                /// initialisers, so a remapped output still finds its entry; the value is null for
                /// ports that took no bytes.
                /// </summary>
                private byte[] GetPortOnlineDataBytes(InPort port)
                {
                    if (port == null) { throw new ArgumentNullException("port"); }
                    if (!this.FunctionBlock.InPorts.Contains(port)) { throw new ArgumentException("'port' is not part of the associated FunctionBlock.", "port"); }

                    return this.mInputs[GetKey(port)];
                }
                private byte[] GetPortOnlineDataBytes(OutPort port)
                {
                    if (port == null) { throw new ArgumentNullException("port"); }
                    if (!this.FunctionBlock.OutPorts.Contains(port)) { throw new ArgumentException("'port' is not part of the associated FunctionBlock.", "port"); }

                    return this.mOutputs[GetKey(port)];
                }
            }
        }

        #endregion
    }
}
