/*
 * Works out the sizes that verification of this target system checks: the EtherCAT receive and
 * transmit process data sizes in bytes, the number of bytes needed for output replacement values,
 * and an estimate of the code size the input, output and local mappings take. GetEtherCATSize adds
 * up bit sizes from safety alias devices, standard alias devices, function blocks, groups and
 * optional CRC and serial number entries, then converts both totals to bytes. VerifyDataSets calls
 * each publisher Build method and checks the matching data set list only when that build returns
 * zero. VerifyMappingCodeSize reads the stored input and output mapping data sets as they are and
 * does not build them itself. Each failed check adds an error message to the project error list
 * and folds Invalid into the returned result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
  {
    #region protected class Verifier
    protected partial class VerifierEL6910 : VerifierHSafetyPLC
    {
      #region protected virtual void GetEtherCATSize
      /// <summary>
      /// Both sizes are first accumulated in bits, then turned into bytes. Standard alias device
      /// entries may be padded to a byte boundary first. After the alias device entries, the
      /// running totals are rounded up to whole bytes before the function block, group and
      /// connection info entries are added.
      /// </summary>
      protected virtual void GetEtherCATSize(out int rxpdoSize, out int txpdoSize, VerificationLevel verLevel)
      {
        rxpdoSize = 0;
        txpdoSize = 0;
        int safetyAliasDevicesIoBitSize = 0;
        List<SafetyAliasDevice> safetyAliasDevices = mTsc.SafetyAliasDevices;
        List<SafetyAliasDevice> localSafetyAliasDevices = mTsc.LocalSafetyAliasDevices;
        // The predicate keeps every device. Each device can add to the receive side, the transmit
        // side, or both, depending on which conversions its data type supports.
        foreach (SafetyAliasDevice safetyAliasDevice in safetyAliasDevices.Where(a => true))
        {
          if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ToEtherCATIOType))
          {
            rxpdoSize += (int)safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ToEtherCATIOType);
          }
          if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.FromEtherCATIOType))
          {
            txpdoSize += (int)safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.FromEtherCATIOType);
          }
        }
        foreach (StandardAliasDevice standardAliasDevice in mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices)
        {
          if (standardAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ToEtherCATTwinSAFEParameterType))
          {
            // Standard alias devices with no IOs add nothing in either direction, even when their
            // data type has a size.
            if (standardAliasDevice.IOs.Count(p => true) > 0)
            {
              safetyAliasDevicesIoBitSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ToEtherCATTwinSAFEParameterType);

              // Padding only happens when the new entry is a whole number of bytes and the running
              // total is not. For example, with rxpdoSize 13 and a 16 bit entry, 13 & 7 is 5, so 3
              // fill bits give 16 and the entry brings it to 32. A 3 bit entry at 13 is appended
              // unpadded, giving 16.
              if (0 == ((safetyAliasDevicesIoBitSize) & 7) && 0 < ((rxpdoSize) & 7))
              {
                int rxpdoFillBitStuffingSize = (8 - ((rxpdoSize) & 7));
                rxpdoSize = (rxpdoSize + rxpdoFillBitStuffingSize);
              }

              rxpdoSize = (rxpdoSize + safetyAliasDevicesIoBitSize);
            }
          }
          if (standardAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.FromEtherCATTwinSAFEParameterStatusType))
          {
            if (standardAliasDevice.IOs.Count(p => true) > 0)
            {
              safetyAliasDevicesIoBitSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.FromEtherCATTwinSAFEParameterStatusType);

              // Same alignment rule as the receive side, applied to the transmit total.
              if (0 == ((safetyAliasDevicesIoBitSize) & 7) && 0 < ((txpdoSize) & 7))
              {
                int txpdoFillBitStuffingSize = (8 - ((txpdoSize) & 7));
                txpdoSize = (txpdoSize + txpdoFillBitStuffingSize);
              }

              txpdoSize = (txpdoSize + safetyAliasDevicesIoBitSize);
            }
          }
        }
        // Rounds each total up to a multiple of 8 bits, e.g. 13 becomes ((13 + 7) >> 3) * 8 = 16,
        // so the following entries start on a byte boundary.
        rxpdoSize = ((rxpdoSize + 7) >> 3) * 8;
        txpdoSize = ((txpdoSize + 7) >> 3) * 8;
        // Only function blocks whose network belongs to a safety application contribute an
        // instance name entry to the transmit side.
        List<FunctionBlockWrapper> groupFbs = mTscEL6910.ApplicationLanguage.AllFunctionBlocks.Where(p => p.Network.SafetyApplication != null).ToList();
        foreach (FunctionBlockWrapper groupFb in groupFbs)
        {
          FbInfoTargetSystemDependent fbInfoTargetSystemDependent = new FbInfoTargetSystemDependent(groupFb.FunctionBlock, mTscEL6910);
          txpdoSize += (int)fbInfoTargetSystemDependent.GetBitSize(DataTypeConversionTarget.TcInternalToEtherCATInstanceName);
        }

        Func<SafetyAliasDevice, bool> funcEtherCATIOType = (p) => p.DataType.CanGetBitSize(DataTypeConversionTarget.TcInternalToEtherCATConnectionInfo);
        // Connection info comes from the project-wide safety alias devices, local connection info
        // from the local list below; both only add to the transmit side.
        foreach (SafetyAliasDevice instanceName in safetyAliasDevices.Where(funcEtherCATIOType))
        {
          txpdoSize += (int)instanceName.DataType.GetBitSize(DataTypeConversionTarget.TcInternalToEtherCATConnectionInfo);
        }

        Func<SafetyAliasDevice, bool> funcEtherCATParameterStatusType = (p) => p.DataType.CanGetBitSize(DataTypeConversionTarget.TcInternalToEtherCATLocalConnectionInfo);
        foreach (SafetyAliasDevice instanceName in localSafetyAliasDevices.Where(funcEtherCATParameterStatusType))
        {
          txpdoSize += (int)instanceName.DataType.GetBitSize(DataTypeConversionTarget.TcInternalToEtherCATLocalConnectionInfo);
        }

        foreach (SafetyApplication group in mTscEL6910.ApplicationLanguage.GetAllModels().ToList())
        {
          GroupInfoTargetSystemDependent groupInfo = new GroupInfoTargetSystemDependent(group, mTscEL6910);
          txpdoSize += (int)groupInfo.GetBitSize(DataTypeConversionTarget.TcInternalToEtherCATGroupInfo);
        }

        // The optional project CRC adds 16 bits and the optional serial number 32 bits, both on
        // the transmit side.
        if (mTscEL6910.MapProjectCrc)
        {
          txpdoSize += 16;
        }

        if (mTscEL6910.MapSerialNumber)
        {
          txpdoSize += 32;
        }

        // A fixed 16 bits is added to each direction. The right shift then converts to bytes and
        // drops any bits beyond the last whole byte.
        rxpdoSize += 16;
        txpdoSize += 16;
        rxpdoSize = rxpdoSize >> 3;
        txpdoSize = txpdoSize >> 3;

        // Notification sizes are summed over all safety alias devices in bits and rounded up to
        // bytes. The next line rounds that byte count up to an even number, e.g. 33 bits give 5
        // bytes, which becomes 6.
        Int32 rxpdoElementSizeEtherCATNotifications = ((Int32)safetyAliasDevices.Where(a => a.DataType.CanGetBitSize(DataTypeConversionTarget.FromEtherCATTwinSAFEParameterNotification)).Sum(a => a.DataType.GetBitSize(DataTypeConversionTarget.FromEtherCATTwinSAFEParameterNotification)) + 7) >> 3;
        rxpdoSize += (Int32)((rxpdoElementSizeEtherCATNotifications + 1) & ~1);
        // Request sizes are rounded up to whole bytes and added to the transmit side without the
        // even-count rounding used for notifications.
        txpdoSize += (((Int32)safetyAliasDevices.Where(a => a.DataType.CanGetBitSize(DataTypeConversionTarget.ToEtherCATTwinSAFEParameterRequest)).Sum(a => a.DataType.GetBitSize(DataTypeConversionTarget.ToEtherCATTwinSAFEParameterRequest)) + 7) >> 3);
      }
      #endregion

      /// <summary>
      /// Builds the replacement configuration as a byte list only to return its length, so only the
      /// number of bytes appended matters, not their values. Only models that allow passivation,
      /// permanent or temporary deactivation contribute. Each one adds a 2 byte header, 2 bytes per
      /// function block, and 2 or 4 bytes per connected analog output port.
      /// </summary>
      private int GetReplacementCfgDataSize()
      {
        byte[] twoByte = new byte[2];
        List<byte> replacementCfgByteArray = new List<byte>();
        foreach (var item in mTscEL6910.ApplicationLanguage.GetAllModels())
        {
          if (item.PassificationAllowed || item.PermamentDeactivationAllowed || item.TemporaryDeactivationAllowed)
          {
            int bitVariable = 0;
            twoByte = new byte[2];

            List<FunctionBlockWrapper> allFunctionBlocksFromSafeInfApp = mTscHSafetyPLC.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(item);
            // The header value is two per function block plus the analog output offset that
            // GroupAnalogFbOutputOffset returns for these blocks, stored as a 16 bit value.
            bitVariable += 2 * allFunctionBlocksFromSafeInfApp.Count;
            bitVariable += mTscEL6910.GroupAnalogFbOutputOffset(allFunctionBlocksFromSafeInfApp);
            twoByte = BitConverter.GetBytes((UInt16)bitVariable);
            replacementCfgByteArray.AddRange(twoByte);
            foreach (var fbw in allFunctionBlocksFromSafeInfApp)
            {
              twoByte = new byte[2];
              bitVariable = 0;
              // Connected boolean outputs with replacement value 1 set the bit at their
              // ObjectIndex. For example, index 3 sets bit value 8, and the mask is written as two
              // bytes per block.
              foreach (OutPort outPort in fbw.FunctionBlock.OutPorts.Where(p => ((TwinSAFEFBPortDataType)p.PortDataType).IsBoolValue() && ((TargetSystemConfigEL6910.VerifierEL6910)mTscEL6910.Verifier).IsPortConnected(p, fbw)))
              {
                if (outPort.ReplacementValue == 1)
                {
                  bitVariable += 1 << (((FunctionBlockPort)outPort).ObjectIndex);
                }
              }

              twoByte = BitConverter.GetBytes((UInt16)bitVariable);
              replacementCfgByteArray.AddRange(twoByte);
            }

            // Only blocks with at least one analog output port get entries here. INT and UINT
            // ports add two bytes each, and DINT and UDINT ports add four.
            foreach (var fbw in allFunctionBlocksFromSafeInfApp.Where(f => f.FunctionBlock.OutPorts.Any(p => ((TwinSAFEFBPortDataType)p.PortDataType).IsAnalogValue())))
            {
              bitVariable = 0;
              foreach (OutPort outPort in fbw.FunctionBlock.OutPorts.Where(p => ((TwinSAFEFBPortDataType)p.PortDataType).IsAnalogValue() && ((TargetSystemConfigEL6910.VerifierEL6910)mTscEL6910.Verifier).IsPortConnected(p, fbw)))
              {
                switch ((TwinSAFEFBPortDataType)outPort.PortDataType)
                {
                  case TwinSAFEFBPortDataType.INT:
                    twoByte = new byte[2];
                    twoByte = BitConverter.GetBytes((Int16)outPort.ReplacementValue);
                    break;
                  case TwinSAFEFBPortDataType.UINT:
                    twoByte = new byte[2];
                    twoByte = BitConverter.GetBytes((UInt16)outPort.ReplacementValue);
                    break;
                  case TwinSAFEFBPortDataType.DINT:
                    twoByte = new byte[4];
                    twoByte = BitConverter.GetBytes((Int32)outPort.ReplacementValue);
                    break;
                  case TwinSAFEFBPortDataType.UDINT:
                    twoByte = new byte[4];
                    twoByte = BitConverter.GetBytes((UInt32)outPort.ReplacementValue);
                    break;
                }

                replacementCfgByteArray.AddRange(twoByte);
              }
            }
          }
        }

        return replacementCfgByteArray.Count;
      }

      /// <summary>
      /// All four checks always run, so several error messages can be reported in one call. A data
      /// set list is only checked when its Build call returns zero.
      /// </summary>
      public virtual VerificationResult VerifyDataSets()
      {
        VerificationResult result = VerificationResult.Valid;
        // Error when the built safe logic data sets exceed the maximum number of pages.
        if (((PublisherEL6910)mTscEL6910.Publisher).BuildLogicDataSets() == 0 && mTscEL6910.mSafeLogicDataSets.Count > mTscEL6910.Max_SafeLogicPages)
        {
          mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
            TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_MaxSafeLogicPages,
              "ProjectDownload",
              mSafetyProjectNode.ProjectFile,
              0,
              0,
              "error",
              "dataSetVerification");
          result &= VerificationResult.Invalid;
        }

        // Input and output mapping are each required to produce at least one data set.
        if (((PublisherEL6910)mTscEL6910.Publisher).BuildInputMappingDataSets() == 0 && mTscEL6910.mInputMappingDataSets.Count == 0)
        {
          mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
            TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_MinInputMapping,
              "ProjectDownload",
              mSafetyProjectNode.ProjectFile,
              0,
              0,
              "error",
              "dataSetVerification");
          result &= VerificationResult.Invalid;
        }

        if (((PublisherEL6910)mTscEL6910.Publisher).BuildOutputMappingDataSets() == 0 && mTscEL6910.mOutputMappingDataSets.Count == 0)
        {
          mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
            TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_MinOutputMapping,
              "ProjectDownload",
              mSafetyProjectNode.ProjectFile,
              0,
              0,
              "error",
              "dataSetVerification");
          result &= VerificationResult.Invalid;
        }

        // Error when the safe user parameter data sets exceed the maximum number of pages.
        if (((PublisherEL6910)mTscEL6910.Publisher).BuildSafeParameterDataSets() == 0 && mTscEL6910.mSafeUserParamDataSets.Count > mTscEL6910.Max_SafeUserParamPages)
        {
          mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
            TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_MaxSafeUserParamPages,
                "ProjectDownload",
              mSafetyProjectNode.ProjectFile,
              0,
              0,
              "error",
          "dataSetVerification");
          result &= VerificationResult.Invalid;
        }

        return result;
      }

      public virtual VerificationResult VerifyMappingCodeSize()
      {
        VerificationResult result = VerificationResult.Valid;
        Int32 bitIoMappingCodeSize = CalculateBitAndByteIoMappingCodeSize(mTscEL6910.mInputMappingDataSets);
        // output mapping
        Int32 bitAnByteOutputMappingCodeSize = CalculateBitAndByteIoMappingCodeSize(mTscEL6910.mOutputMappingDataSets);
        
        // local mapping
        List<TargetSystemConfigEL6910.PublisherEL6910.Mapping> mappings = ((PublisherEL6910)mTscEL6910.Publisher).LocalMappings.Where(m => m.IsLocal).ToList();
        // Only mappings flagged as local are counted here. The three estimates are added together
        // and compared with the target's maximum mapping code size.
        Int32 bitAnByteLocalMappingCodeSize = CalculateBitAndByteLocalMappingCodeSize(mappings);

        Int32 totalCodeSize = bitIoMappingCodeSize + bitAnByteOutputMappingCodeSize + bitAnByteLocalMappingCodeSize;
        if (mTscEL6910.Max_MappingCodeSize < totalCodeSize)
        {
          mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
              TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfig_MaxMappingCodeSize,
              "ProjectDownload",
              mSafetyProjectNode.ProjectFile,
              0,
              0,
              "error",
              "dataSetVerification");
          result &= VerificationResult.Invalid;
        }

        return result;
      }

      /// <summary>
      /// Returns 0 for a null list. Otherwise it reads the data sets as a sequence of 6 byte map
      /// entries. The first data set starts with a 16 bit little-endian entry count. Each entry
      /// holds a source address (2 bytes, low first), a source bit, a destination bit and a
      /// destination address (2 bytes, low first). The result ends with a fixed 2 bytes added.
      /// </summary>
      private Int32 CalculateBitAndByteIoMappingCodeSize(List<Byte[]> mappingDataSets)
      {
        if (mappingDataSets == null) 
        {
          return 0;
        }

        Int32 totalNumberIoMaps = 0;
        Int32 totalCodeSize = 0;

        for (int dataSetNumber = 0; dataSetNumber < mappingDataSets.Count; dataSetNumber++)
        {
          Int32 storedAddr = 0;
          Byte[] mapping = mappingDataSets[dataSetNumber];
          Int32 arrayIndex = 0;
          // Pending bit maps are reset for each data set, so a group of equal destinations that
          // crosses a data set boundary is counted as two groups.
          List<TargetSystemConfigEL6910.VerifierEL6910.IoMapping> storedMaps = new List<IoMapping>();

          if (dataSetNumber == 0)
          {
            // Determine the total number of io maps
            totalNumberIoMaps = mapping[0] + (mapping[1] << 8);
            arrayIndex = arrayIndex + 2;
          }

          // get io mapping
          for (int elementNumber = 0; elementNumber < 338 && elementNumber + (dataSetNumber * 338) < totalNumberIoMaps; elementNumber++)
          {
            // Each data set holds at most 338 entries, and the entry index is counted across data
            // sets. For example, with 400 entries in total, data set 0 reads 338 and data set 1
            // reads the remaining 62.
            TargetSystemConfigEL6910.VerifierEL6910.IoMapping ioMapping = new IoMapping();
            ioMapping.SrcAddr = mapping[arrayIndex++] + (mapping[arrayIndex++] << 8);
            ioMapping.SrcBit = mapping[arrayIndex++];
            ioMapping.DstBit = mapping[arrayIndex++];
            ioMapping.DstAddr = mapping[arrayIndex++] + (mapping[arrayIndex++] << 8);

            // A source bit of 255 marks a byte entry. Pending bit maps are flushed first, then the
            // entry is costed as 2 * DstBit + 4, e.g. 10 for a DstBit of 3.
            if (255 == ioMapping.SrcBit)
            {
              if (storedMaps.Count != 0)
              {
                totalCodeSize += CalculateBitIoMapsCodeSize(storedMaps);
                storedMaps.Clear();
              }

              totalCodeSize += 2 * ioMapping.DstBit + 4;
            }
            else
            {
              // Odd addresses are moved to the even word address below, with the bit shifted into
              // the high byte. For example, address 5 bit 2 becomes address 4 bit 10, so maps into
              // the same 16 bit word end up grouped together.
              if ((ioMapping.DstAddr & 1) != 0)
              {
                ioMapping.DstAddr = ioMapping.DstAddr - 1;
                ioMapping.DstBit += 8;
              }

              if ((ioMapping.SrcAddr & 1) != 0)
              {
                ioMapping.SrcAddr = ioMapping.SrcAddr - 1;
                ioMapping.SrcBit += 8;
              }

              // Store in "mapping group" if destination is same
              if (storedMaps.Count == 0 || storedAddr == ioMapping.DstAddr)
              {
                // The first map of a group sets the group's destination address. Only consecutive
                // maps group together; returning later to an earlier address starts a new group.
                if (storedMaps.Count == 0)
                {
                  storedAddr = ioMapping.DstAddr;
                }

                storedMaps.Add(ioMapping);
              }
              else // Generate code and reinit "mapping group" with current map
              {
                // A map with a different destination closes the current group, which is costed,
                // and starts a new group with this map.
                totalCodeSize += CalculateBitIoMapsCodeSize(storedMaps);
                storedMaps.Clear();
                storedAddr = ioMapping.DstAddr;
                storedMaps.Add(ioMapping);
              }
            }
          }

          // Generate code for remaining stored elements
          if (storedMaps.Count != 0)
          {
            totalCodeSize += CalculateBitIoMapsCodeSize(storedMaps);
          }
        }

        // A fixed 2 bytes is added once per call, on top of all data sets.
        totalCodeSize += 2;
        return totalCodeSize;
      }

      /// <summary>
      /// A single map costs 10 bytes. A larger group costs 8 bytes plus 4 per map, plus 2 each time
      /// the source address differs from the previous map's.
      /// </summary>
      private Int32 CalculateBitIoMapsCodeSize(List<TargetSystemConfigEL6910.VerifierEL6910.IoMapping> storedMaps)
      {
        Int32 totSize = 0;
        // Without SetBit shifting for two tmemcpy methods and one tmemchk
        if (storedMaps.Count == 1)
        {
          totSize = 6 + 2 + 2;
        }
        else
        {
          // For shift obsoletion an internal variable of size WORD is set to zero, if not used for mapping
          // The internal variable has to be deleted at first memcopy: ((WORD*)&Cycledata.Buf[bytePos])[0] &= ~((WORD) 1 << nxtBitPos);
          Int32 compareAddr = storedMaps[0].SrcAddr;
          // For example, three maps with source addresses 0, 0 and 2 cost 8 + 12 + 2 = 22. The
          // first map never adds the extra 2 because compareAddr starts with its own address.
          totSize = 2 + 2 + 4 + 4 * storedMaps.Count;
          foreach (var ioMapping in storedMaps)
          {
            if (ioMapping.SrcAddr != compareAddr)
            {
              compareAddr = ioMapping.SrcAddr;
              totSize += 2;
            }            
          }
        }

        return totSize;
      }
    }
    #endregion
  }
}
