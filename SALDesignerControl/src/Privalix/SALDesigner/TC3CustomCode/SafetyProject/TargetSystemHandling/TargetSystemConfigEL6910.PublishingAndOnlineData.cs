/*
 * Publishes the EL6910 data sets and decodes its online process image into display data. Each
 * publish step asks the publisher or debugger to write one data set and treats any positive return
 * as failure; on failure it aborts the progress bar, logs an error and closes the wizard dialog,
 * and on success it advances the progress bar by one step. ProcessOnlineData reads a raw byte
 * array using the class's area offset fields and the online view's cached devices, mappings and
 * function blocks, and fills group, function block and connection entries. The utility methods
 * compute byte positions inside the packed analog FB input and output areas.
 * UseOutPortSpaceInAnalogFbOutputArea decides which analog out-ports take space, and both the
 * decoder and the offset methods use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Modeling;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region private functions
        
        /// <summary>
        /// Publish safeparameter dataset
        /// </summary>
        /// <returns>true if no error</returns>
        private bool PublishSafeParameterDataSets()
        {
            // Write safe parameter data set EL6910 :: all in one DataSet
            // no need to recalculate CRC before cause CRC6byte measured and filled by linkadapter
            if (((PublisherEL6910) Publisher).PublishSafeParameterDataSets() > 0)
            {
                // Any positive count from the publisher counts as failure. The progress bar is
                // aborted before the error is logged and the wizard closes, so a caller that gets
                // false only needs to stop its sequence.
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    Resources.Properties.ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailSafeParameter,
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            // The progress bar advances only on success, so each publish step that succeeds adds
            // exactly one step.
            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// publish substitute value dataset
        /// </summary>
        /// <returns>true if no error</returns>
        private bool PublishSubstituteValuesDataSet()
        {
            // Failure handling is the same as for the safe parameter data sets; only the error
            // message differs.
            if (((PublisherEL6910)Publisher).PublishSubstituteValuesDataSet() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    Resources.Properties.ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailSubstitueValues,
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// Publish custome gropsdataset
        /// </summary>
        /// <param name="progressBar"></param>
        /// <returns>true if no error</returns>
        private bool PublishCustomizeGroupsDataSet(VisualStudioProgressBar progressBar)
        {
            // all EL-Module Names are highlighted in dialogbox control
            if (((PublisherEL6910)Publisher).PublishCustomizeGroupsDataSet() > 0)
            {
                // The progress bar comes from the caller and may be null. The null-conditional
                // calls then skip the progress updates, but the error is still logged and the
                // dialog still closes.
                progressBar?.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    Resources.Properties.ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailDeactivateGroup,
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }

            // Unlike the other publish steps, progress goes to the passed-in bar rather than the
            // mVsProgressBar field.
            progressBar?.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// Publish customize group data set
        /// </summary>
        /// <returns>true if no error</returns>
        private bool PublishCustomizeGroupsDataSetDebugger()
        {
            // Write customize groups data set
            // all EL-Module Names are highlighted in dialog box control
            if (((DebuggerEL6910)Debugger).PublishCustomizeGroupsDataSet() > 0)
            {
                // The data set is written through the Debugger cast to DebuggerEL6910, not through
                // the Publisher. The error message is the same one the Publisher path reports.
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    Resources.Properties.ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailDeactivateGroup,
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// Publishes the info data set with the same abort, log and close handling as the other
        /// steps. It returns true only when the publisher reports zero.
        /// </summary>
        private bool PublishInfoDataSet()
        {
            if (((PublisherEL6910) Publisher).PublishInfoDataSet() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    Resources.Properties.ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailInfoData,
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// write FSoEsettings
        /// </summary>
        /// <returns>true if no error</returns>
        protected virtual bool PublishFSoESettings(out SafetyAliasDevice sa)
        {
            // sa stays null unless a device fails, so when false is returned the out value tells
            // the caller which alias device failed.
            sa = null;
            foreach (SafetyAliasDevice alias in SafetyAliasDevices)
            {
                // Devices that cannot be updated are skipped. The loop stops at the first device
                // whose UpdateTerminal returns false, and later devices are not updated.
                if (alias.CanUpdateTerminal() && !alias.UpdateTerminal())
                {
                    sa = alias;
                    return false;
                }
            }
            // Also true when there are no alias devices.
            return true;   
        }

        #region online data

        /// <summary>
        /// Process the online data
        /// </summary>
        /// <param name="inputBytes"></param>
        /// <param name="updateSafeConnOnlineViewToolWindow"></param>
        /// <returns></returns>
        private OnlineViewHSafetyPLC.OnlineDataInformation ProcessOnlineData(byte[] inputBytes, bool updateSafeConnOnlineViewToolWindow)
        {
            OnlineViewHSafetyPLC.OnlineDataInformation odi = new OnlineViewHSafetyPLC.OnlineDataInformation();

            // The FB input area holds 2 bytes per FB, so the gap to the FB output area gives the
            // FB count. For example, inputs at 100 and outputs at 120 give 10 FBs.
            odi.NumberOfFBs = (mFbOutputsOffset - mFbInputsOffset) / 2;
            // Group input and output use 1 byte per group, so the gap between the two areas is the
            // group count.
            odi.NumberOfGroups = mGroupOutputsOffset - mGroupInputsOffset;
            // The connection count comes from the online view's cache, not from the byte array.
            odi.NumberOfTsConns = ((OnlineViewEL6910)OnlineViewer).CachedSafetyAliasDevicesCount;

            // groupOffset indexes the one-byte group input and output areas. statOffset walks the
            // group status area in steps of 4 bytes.
            int groupOffset = 0;
            int statOffset = 0;

            // Hebel/Aktuator process data
            var directMappingItems = ((OnlineViewEL6910) OnlineViewer).CachedDirectMappingInfos;
            foreach (var directMappingItem in directMappingItems)
            {
                //Process Image access:   Byte 3                                                    Byte 2                                          Byte 1                                                Byte 0
                //                        | [7][6][5][4][3][2][1][0] |[7][6][5][4][3][2][1][0]|     | [7][6][5][4][3][2][1][0] |[7][6][5][4][3][2][1][0]|          | [7][6][5][4][3][2][1][0] |[7][6][5][4][3][2][1][0]|             | [7][6][5][4][3][2][1][0] |[7][6][5][4][3][2][1][0]|
                //Element Access-Bit/Byte: | AA |  ...    |  Element2 | Element1 | Element 0 |     | AA |  ...    |  Element7 | Element6 | Element 5 |     | AA |  ...    | Element10 | Element9 |  Element8 |    | AA |  ...    | Element13 | Element12 | Element 11 |
                //Bit Access by Byte:      |  0   1   2   3   4    5   6   7      |   0   1   2   3   4      5   6   7   |     |  0   1   2   3   4   5   6   7  |  0   1   2   3   4      5   6   7   |        |  0   1   2   3   4   5   6    7  |  0   1   2   3   4      5   6   7   |           |  0   1   2   3   4   5   6    7  |  0   1   2   3   4      5   6   7   |
                //Byte Access by Byte:     |                  |22 23 24 25 26 27 28 29 30 31   |     |                  |12 13 14 15 16 17 18 19 20 21   |                  |02 03 04 05 06 07 08 09 10 11 |             |                  |  _  _  _  _  _  _  _  _  _  |00 01                       |


                if (!directMappingItem.IsInitialized) continue;


                // Both directions are decoded for each initialized item. A direction is skipped
                // when it has no address, no bound alias device, or a missing offset or bit.
                foreach (IoDirection direction in new[]{IoDirection.Out, IoDirection.In})
                {
                    if (!directMappingItem.GetAddressIsSpecified(direction)) continue;

                    var aliasIo = directMappingItem.GetAliasDeviceIO(direction);
                    if (aliasIo?.AliasDevice == null) continue;

                    var offset = directMappingItem.GetAddressOffset(direction);
                    var bit = directMappingItem.GetAddressBit(direction);

                    if (!offset.HasValue || !bit.HasValue) continue;

                    byte[] rawData = null;

                    var bitSize = aliasIo.BitSize;

                    // A value whose start plus whole-byte size reaches the array length is left
                    // out, rawData stays null and nothing is stored. For example, offset 10 with
                    // 16 bits in a 12-byte array gives 10 + 2 = 12 and is skipped.
                    if (offset.Value + (bitSize / 8) >= inputBytes.Length)
                    {
                        // shouldn't happen, acceptable to omit the value
                    }
                    else if (1 == bitSize)
                    {
                        // A single bit is isolated and shifted down to 0 or 1. For example, byte
                        // 0x24 with bit 2 masks to 0x04 and shifts to 0x01.
                        byte val = inputBytes[offset.Value];
                        int fbBit = bit.Value;
                        val &= (byte)(1 << fbBit);
                        val >>= fbBit;

                        rawData = new byte[]{val};
                    }
                    else if (bitSize > 1)
                    {
                        // The size is rounded up to whole bytes, so 12 bits gives 2. The copy is
                        // clamped to the bytes left in the array, and any tail bytes it cannot
                        // fill stay zero. A bit size of zero or less produces no value.
                        int byteCnt = (bitSize + 7) / 8;
                        rawData = new byte[byteCnt];
                        Array.Copy(inputBytes, offset.Value, rawData, 0, Math.Min(byteCnt, inputBytes.Length - offset.Value));
                    }

                    if (rawData != null)
                    {
                        // The value is stored under the alias device's SdsId, the IO's bit offset
                        // and its direction.
                        odi.SetAliasDeviceIoOnlineValue(aliasIo.AliasDevice.SdsId, aliasIo.BitOffsData, aliasIo.Direction, rawData);
                    }
                }
            }

            // 2 bytes for each group
            for (int i = 0; i < odi.NumberOfGroups; i++)
            {
                OnlineViewHSafetyPLC.GroupOnlineData gd = new OnlineViewHSafetyPLC.GroupOnlineData();

                // Each group's status takes 4 bytes. The first byte becomes State, widened to
                // Int16 with a zero high byte.
                byte[] sbyte1 = new byte[2];
                sbyte1[0] = inputBytes[mGroupStatusDataOffset + statOffset];
                sbyte1[1] = 0x00;
                gd.State = BitConverter.ToInt16(sbyte1,0);
                //TargetSystemConfigEL6910Constants.GroupEvent::State
                byte[] sbyte2 = new byte[2];
                // The second status byte becomes the first byte of DiagData; the high byte stays
                // zero.
                sbyte2[0] = inputBytes[mGroupStatusDataOffset + statOffset + 1];
                gd.DiagData = sbyte2;

                //TargetSystemConfigEL6910Constants.GroupEvent::Diag 2nd byte is not used..

                statOffset += 4;

                // 2 bytes for each group
                byte[] inputData = new byte[2];
                // Group input and output are one byte each at the same group index, padded to two
                // bytes with a zero high byte.
                inputData[0] = inputBytes[mGroupInputsOffset + groupOffset];
                inputData[1] = 0;
                gd.InputData = inputData;
                byte[] outputData = new byte[2];
                outputData[0] = inputBytes[mGroupOutputsOffset + groupOffset];
                outputData[1] = 0;
                gd.OutputData = outputData;
                groupOffset++;

                // Entries are added in group index order, matching the byte order of the areas.
                odi.GroupDataSetList.Add(gd);
            }

            // n (values) * 2 bytes for each group
            int fbOffset = 0;
            // statOffset is reused to walk the FB status area, where each FB's length varies.
            statOffset = 0;
            
            // The cache is indexed by FB number, so it must hold at least NumberOfFBs entries in
            // the same order as the FB data areas.
            var cachedFunctionBlocks = ((OnlineViewEL6910)OnlineViewer).CachedFunctionBlocks;
            
            // These offsets run across all analog FBs in turn, so each FB's analog values follow
            // the previous FB's without gaps.
            int analogFbInputByteOffset = 0;
            int analogFbOutputByteOffset = 0;

            for (int i = 0; i < odi.NumberOfFBs; i++)
            {
                OnlineViewHSafetyPLC.FBOnlineData fbd = new OnlineViewHSafetyPLC.FBOnlineData();
                var fbw = cachedFunctionBlocks[i];
                var fb = fbw.FunctionBlock;
                var analogFb = fb as AnalogFunctionBlock;

                var fbClassId = fb.GetDomainClass().Id;
                // The diagnostic length depends only on the FB's domain class and decides how
                // DiagData is built below.
                var fbDiagDataLen = FbDiagnoseByteLength(fbClassId);
                fbd.OrderOfExecution = (int) fbw.OrderOfExecution;

                byte[] sfbyte1 = new byte[2];
                sfbyte1[0] = inputBytes[mFbStatusDataOffset + statOffset];
                sfbyte1[1] = 0x00;
                // The first status byte is the FB Type. The second holds the state, and depending
                // on bit 7 it also holds the diagnostics.
                fbd.Type = BitConverter.ToInt16(sfbyte1, 0);
                byte[] sfbyte2 = new byte[2];//... sfbyte3 is not used
                sfbyte2[0] = inputBytes[mFbStatusDataOffset + statOffset + 1];
                sfbyte2[1] = 0x00;
                // When bit 7 of the second byte is set, the low nibble is the state and the
                // diagnostic bits sit in the upper nibble of that same byte. For example, 0xA3
                // gives State 3.
                if ((sfbyte2[0] & 0x80) == 0x80)
                {
                    sfbyte2[0] &= 0x0F;
                    fbd.State = BitConverter.ToInt16(sfbyte2, 0);
                    //TargetSystemConfigEL6910Constants::FB::State::State1
                    sfbyte1 = new byte[2];
                    sfbyte1[0] = inputBytes[mFbStatusDataOffset + statOffset + 1];
                    if (fbDiagDataLen > 0)
                    {
                        // the diag data values are mapped to the upper 4 bits of FBStatus, SerialNumber 2 comprehends more which is not used so far..
                        if (fbClassId == FBAddBase.DomainClassId || fbClassId == FBSubBase.DomainClassId || fbClassId == FBMulBase.DomainClassId || fbClassId == FBDivBase.DomainClassId || fbClassId == FBCompareBase.DomainClassId || fbClassId == FBEdmBase.DomainClassId)
                        {
                            // For these classes only bits 4 and 5 are kept. With 0xA3 this gives
                            // 0x20, which the shift below turns into 2.
                            sfbyte1[0] &= 0x30;
                        }
                        else if (fbClassId == FBScalingBase.DomainClassId || fbClassId == FBEnvelopeBase.DomainClassId)
                        {
                            // Bits 4 to 6 are kept for these classes.
                            sfbyte1[0] &= 0x70;
                        }
                        else if(fbClassId == FBLimitBase.DomainClassId)
                        {
                            // Only bit 4 is kept for this class.
                            sfbyte1[0] &= 0x10;
                        }
                        // Other classes with a positive length are not masked, so they keep the
                        // whole upper nibble including bit 7. For example, 0xA3 becomes 0x0A.
                        sfbyte1[0] = (byte) (sfbyte1[0] >> 4);
                        sfbyte1[1] = 0x00;
                    }
                    // When the diagnostic length is zero, DiagData is the raw second status byte,
                    // unmasked and unshifted.
                    fbd.DiagData = sfbyte1;
                }
                else
                {
                    // Without bit 7, the whole second byte is the state. Diagnostics come from the
                    // third status byte, plus the fourth when the length is 2. Any other length
                    // leaves DiagData as two zero bytes.
                    fbd.State = BitConverter.ToInt16(sfbyte2, 0);
                    sfbyte1 = new byte[2];
                    switch (fbDiagDataLen)
                    {
                        case 1:
                            sfbyte1[0] = inputBytes[mFbStatusDataOffset + statOffset+2];
                            sfbyte1[1] = 0x00;
                            break;
                        case 2:
                            sfbyte1[0] = inputBytes[mFbStatusDataOffset + statOffset+2];
                            sfbyte1[1] = inputBytes[mFbStatusDataOffset + statOffset+3]; 
                            break;
                    }
                    fbd.DiagData = sfbyte1;
                }
                
                // Each FB's status length depends on its execution order and its group's order id,
                // so the next FB's status starts after that length.
                statOffset += FbsStatusDataLength((int) fbw.OrderOfExecution, fbw.Network.SafetyApplication.GroupOrderId);

                if (analogFb != null)
                {
                    var updateInPorts = new List<byte>();
                    var updateOutPorts = new List<byte>();

                    byte[] lb;

                    // filter analog inports that are updated in 32 bit fieldbus data
                    foreach (var inPort in fb.InPorts.Where(inp => inp.PortDataType.IsAnalogValue()))
                    {

                        bool isUsed = false;
                        // An in-port with break-contact-only single-channel settings counts only
                        // when its ChannelInterface is "Activated". Every other analog in-port
                        // counts, and only connected ports take bytes.
                        var inPortSettings = inPort.InPortSettings as BreakContactOnlySingleChannelInPortSettings;
                        if (inPortSettings != null)
                        {
                            if (inPort.ChannelInterface == "Activated")
                                isUsed = true;
                        }
                        else
                        {
                            isUsed = true;
                        }

                        if (isUsed && inPort.IsConnected)
                        {
                            // The byte count comes from the bit size. Only 2- and 4-byte ports are
                            // copied; other sizes add nothing and leave the offset where it is.
                            int inPortByteCount = inPort.PortDataType.GetBitSize() >> 3;
                            switch (inPortByteCount)
                            {
                                case 2:
                                    lb = new byte[2];
                                    Array.Copy(inputBytes, mFbAnalogInputsOffset + analogFbInputByteOffset, lb, 0, 2);
                                    updateInPorts.AddRange(lb);

                                    analogFbInputByteOffset += 2;
                                    break;
                                case 4:
                                    lb = new byte[4];
                                    Array.Copy(inputBytes, mFbAnalogInputsOffset + analogFbInputByteOffset, lb, 0, 4);
                                    updateInPorts.AddRange(lb);

                                    analogFbInputByteOffset += 4;
                                    break;
                            }
                        }

                    }
                    
                    // The FB's two-byte input word is appended after its analog values, so
                    // InputData holds the analog bytes in port order followed by those two bytes.
                    var inPortDataBytes = new byte[2];
                    Array.Copy(inputBytes, mFbInputsOffset + fbOffset, inPortDataBytes, 0, 2);
                    updateInPorts.AddRange(inPortDataBytes);

                    fbd.InputData = updateInPorts.ToArray();

                    foreach (var outPort in fb.OutPorts.Where(
                        outp => outp.PortDataType.IsAnalogValue()))
                    {
                        // This uses the same rule as AnalogFbOutputOffset and
                        // GroupAnalogFbOutputOffset, so the read position matches the offsets
                        // those methods compute.
                        if (UseOutPortSpaceInAnalogFbOutputArea(outPort, fbw))
                        {
                            int outPortByteCount = outPort.PortDataType.GetBitSize() >> 3;
                            switch (outPortByteCount)
                            {
                                case 2:
                                    lb = new byte[2];
                                    Array.Copy(inputBytes, mFbAnalogOutputsOffset + analogFbOutputByteOffset, lb, 0, 2);
                                    updateOutPorts.AddRange(lb);

                                    analogFbOutputByteOffset += 2;
                                    break;
                                case 4:
                                    lb = new byte[4];
                                    Array.Copy(inputBytes, mFbAnalogOutputsOffset + analogFbOutputByteOffset, lb, 0, 4);
                                    updateOutPorts.AddRange(lb);

                                    analogFbOutputByteOffset += 4;
                                    break;
                            }
                        }
                    }

                    // The two-byte output word follows the analog out-port values, mirroring the
                    // input layout.
                    var outportDataBytes = new byte[2];
                    Array.Copy(inputBytes, mFbOutputsOffset + fbOffset, outportDataBytes, 0, 2);
                    updateOutPorts.AddRange(outportDataBytes);
                    fbd.OutputData = updateOutPorts.ToArray();
                }
                else
                {
                    // A non-analog FB only has its two-byte input and output words.
                    var inPortDataBytes = new byte[2];
                    Array.Copy(inputBytes, mFbInputsOffset + fbOffset, inPortDataBytes, 0, 2);
                    fbd.InputData = inPortDataBytes;

                    var outportDataBytes = new byte[2];
                    Array.Copy(inputBytes, mFbOutputsOffset + fbOffset, outportDataBytes, 0, 2);
                    fbd.OutputData = outportDataBytes;
                }
                

                // Each FB takes 2 bytes in both the input and output areas, whether or not it is
                // analog.
                fbOffset += 2;
                
                odi.FbDataSetList.Add(fbd);
            }

            // n (arrays) * 2 * n (bytes) for each group
            int statOffset2 = 0;
            // Connections are decoded only on request; otherwise TsConnDataSetList stays empty.
            if (updateSafeConnOnlineViewToolWindow)
            {
                var sads = ((OnlineViewHSafetyPLC)OnlineViewer).CachedSafeyAliasDevices;
                for (int i = 0; i < odi.NumberOfTsConns; i++)
                {
                    OnlineViewHSafetyPLC.TsConnOnlineData od = new OnlineViewHSafetyPLC.TsConnOnlineData();

                    byte[] sbyte1 = new byte[2];
                    // Each connection's first status byte becomes State and the next byte becomes
                    // DiagData, each with a zero high byte.
                    sbyte1[0] = inputBytes[mConnStatusDataOffset + statOffset2];
                    sbyte1[1] = 0x00;
                    od.State = BitConverter.ToInt16(sbyte1, 0);
                    //TargetSystemConfigEL6910Constants::TSCONN::State::State1
                    byte[] sbyte2 = new byte[2];
                    sbyte2[0] = inputBytes[mConnStatusDataOffset + 1 + statOffset2];
                    sbyte2[1] = 0x00;
                    od.DiagData = sbyte2;
                    //TargetSystemConfigEL6910Constants::TSCONN::State::Diag

                    var sad = sads.FirstOrDefault(ad => ad.ConnectionNo == i + 1);
                    // Connection numbers start at 1, so index i matches ConnectionNo i + 1. Type
                    // is set only when a cached device has that number.
                    if (sad != null)
                    {
                        od.Type = sad.ConnectionTypeAndMode;
                    }

                    // The status position of the next connection comes from
                    // ConnectionsStatusDataLength for connection number i + 1.
                    statOffset2 = ConnectionsStatusDataLength(i + 1);

                    odi.TsConnDataSetList.Add(od);
                }
            }
            return odi;
        }

        #endregion online data

        #region utility
        
        /// <summary>
        /// Returns the byte position of the given in-port within the analog FB input area. It sums
        /// the sizes of all counted in-ports that come before it across AllFunctionBlocks. If an
        /// argument is null or the port is never found, the result is the total size of the area.
        /// </summary>
        private int AnalogFbInputOffset(InPort analogFbInport, FunctionBlockWrapper analogFbInPortFbw)
        {
            // Accumulates the offset of all functionblocks regarding analog input value abilities
            // and till position of desired analog twinsafe port

            int analogFbInputOffset = 0;
            foreach (var fbw in ApplicationLanguage.AllFunctionBlocks.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
            {
                foreach (var inPort in fbw.FunctionBlock.InPorts)
                {
                    if (analogFbInport != null && analogFbInPortFbw != null)
                    {
                        // A port matches when the group order id, the execution order and the port
                        // name are all equal; the match is checked before that port's own size is
                        // added.
                        if (analogFbInPortFbw.Network.SafetyApplication.GroupOrderId == fbw.Network.SafetyApplication.GroupOrderId &&
                            analogFbInPortFbw.OrderOfExecution == fbw.OrderOfExecution &&
                            analogFbInport.PortName == inPort.PortName)
                        {
                            return analogFbInputOffset;
                        }
                    }

                    int analogBits = inPort.PortDataType.GetBitSize();
                    // Only ports wider than one bit count, and they add whole bytes; for example,
                    // 32 bits adds 4.
                    if (analogBits > 1)
                    {
                        if (mVerifierEL6910.IsPortConnected(inPort, fbw))
                        {
                            // special BreakContactOnly-InPort-Ebene
                            var bcoInPort = inPort.InPortSettings as BreakContactOnlySingleChannelInPortSettings;
                            // A connected break-contact-only port counts only when the verifier
                            // reports it as standalone active. Other connected ports always count.
                            if (bcoInPort != null)
                            {
                                if (mVerifierEL6910.IsInPortStandaloneActive(inPort))
                                {
                                    analogFbInputOffset += (analogBits >> 3);
                                }
                            }
                            else
                            {
                                analogFbInputOffset += (analogBits >> 3);
                            }
                        }
                    }
                }
            }

            return analogFbInputOffset;
        }
        
        /// <summary>
        /// Returns the byte position of the given out-port within the analog FB output area. Sizes
        /// are summed in AllFunctionBlocks order, and UseOutPortSpaceInAnalogFbOutputArea decides
        /// which ports take space. When an argument is null or there is no match, the result is the
        /// whole area's size.
        /// </summary>
        private int AnalogFbOutputOffset(OutPort analogFbOutport, FunctionBlockWrapper analogFbOutportFbw)
        {
            // Accumulates the offset of all functionblocks regarding analog output value abilities
            // and till position of desired analog twinsafe port

            int analogFbOutputOffset = 0;
            foreach (var fbw in ApplicationLanguage.AllFunctionBlocks.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
            {
                foreach (var outPort in fbw.FunctionBlock.OutPorts)
                {
                    if (analogFbOutport != null && analogFbOutportFbw != null)
                    {
                        if (analogFbOutportFbw.Network.SafetyApplication.GroupOrderId == fbw.Network.SafetyApplication.GroupOrderId &&
                            analogFbOutportFbw.OrderOfExecution == fbw.OrderOfExecution &&
                            analogFbOutport.PortName == outPort.PortName)
                        {
                            return analogFbOutputOffset;
                        }
                    }

                    // mixed ot analog outports only
                    if (UseOutPortSpaceInAnalogFbOutputArea(outPort, fbw))
                    {
                        int analogBits = outPort.PortDataType.GetBitSize();
                        analogFbOutputOffset += (analogBits >> 3);
                    }
                }
            }

            // no position found
            return analogFbOutputOffset;
        }
        
        /// <summary>
        /// Decides whether an out-port takes bytes in the analog FB output area. Only analog ports
        /// do, and two cam monitor ports can lose their space under the conditions below.
        /// </summary>
        private bool UseOutPortSpaceInAnalogFbOutputArea(OutPort outPort, FunctionBlockWrapper fbw)
        {
            bool used = true;

            // not an analog outport
            if (!outPort.PortDataType.IsAnalogValue())
            {
                used = false;
            }

            // special CamMonitor. 
            // a) Don't use "TDC Overrun" if there are cams that may not produce an OverrunTDC.
            // b) Don't use "Overrun Stop" if AppState not connected to anything and not by connected to any GroupFB Inports... 
            //    TwinCAT 3 EL6910's are not able to fill in the gaps for the "Overrun Stop" port inactivity
            if (fbw.FunctionBlock.GetDomainClass().Id == FBCamMonitorBase.DomainClassId)
            {
                // The cast relies on the domain class id check above.
                var camFb = (FBCamMonitor)fbw.FunctionBlock;
                if (outPort.Name == "OverrunTDC")
                {
                    // OverrunTDC takes no space when PendulumMode is set.
                    if (camFb.PendulumMode)
                    {
                        used = false;
                    }
                }
                else if (outPort.Name == "OverrunStop")
                {
                    // 1. Connected to AppState?
                    // 2. If not then connected to any GroupFB ?
                    InPort inPort = fbw.FunctionBlock.InPorts.FirstOrDefault(p => 3 == p.ObjectIndex);

                    // The cam monitor's in-port with ObjectIndex 3 is the one checked. If no such
                    // port exists, OverrunStop keeps its space.
                    if (inPort != null)
                    {
                        var camIsConnected = mVerifierEL6910.IsPortConnected(inPort, fbw);
                        if (!camIsConnected)
                        {
                            // OverrunStop loses its space only when that in-port is connected
                            // neither directly nor to any group FB port.
                            if (!mVerifierEL6910.IsPortConnectedToAnyGroupFbPorts(inPort, fbw))
                            {
                                used = false;
                            }            
                        }
                    }
                }
            }
            
            return used;
        }
        
        /// <summary>
        /// Sums the analog output bytes of the given FB wrappers using the same space rule, giving
        /// the size of their share of the area. For example, one analog FB with two used 32-bit
        /// out-ports gives 8.
        /// </summary>
        private int GroupAnalogFbOutputOffset(List<FunctionBlockWrapper> sappFbws)
        {
            int analogFbOutputOffset = 0;
            foreach (var fbw in sappFbws.Where(fbw => fbw.FunctionBlock is AnalogFunctionBlock))
            {
                foreach (var outPort in fbw.FunctionBlock.OutPorts)
                {
                    if (UseOutPortSpaceInAnalogFbOutputArea(outPort, fbw))
                    {
                        int analogBits = outPort.PortDataType.GetBitSize();
                        analogFbOutputOffset += (analogBits >> 3);
                    }
                }
            }
            
            return analogFbOutputOffset;
        }


        #endregion utility

        #endregion private functions
    }
}
