/*
 * For EL6910 target systems, a successful deletion publish of a parameter-bearing configuration
 * data set also wipes the stored customized-group table and persists the change. The table goes
 * either to the target system's own file or into its entry in the multi-setting data. File-change
 * handling on the affected safety file node is switched off around each save and switched back on
 * in a finally block. Two nested helper types describe mappings: Mapping derives word, byte and
 * code-size figures from raw address bytes and a bit size. DirectMappingInfo links a variable to
 * its input and output alias device usages and splits three-byte addresses into an offset and a
 * bit number, with accessors keyed by I/O direction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Xml.Xsl;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Serialization
        public partial class PublisherEL6910 : PublisherHSafetyPLC
        {
            #region Methods
            /// <summary>
            /// Runs the base deletion publish first and acts only when it returns S_OK and the
            /// selected data set is one of the three parameter cases. Any other index, or a failed
            /// base result, leaves the customized groups untouched. The base HRESULT is returned
            /// unchanged either way.
            /// </summary>
            public override int PublishDeletionDataSet()
            {
                int result = base.PublishDeletionDataSet();
                if (result == VSConstants.S_OK)
                {
                    switch (mTscEL6910.mSelectedCfgDataIndex)
                    {
                        case CfgDataIndex.ParamCfgData:
                        case CfgDataIndex.MappingParamCfgData:
                        case CfgDataIndex.LogicMappingParameterCfgData:
                            // Clearing the temporary table before saving means the copy taken in
                            // SaveCustomizedGroupsInDocument is empty, so the deletion persists an
                            // empty customized-group table.
                            mTscEL6910.CustomizedGroupsTemp.Clear();
                            SaveCustomizedGroupsInDocument();
                            break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Replaces CustomizedGroups with a fresh copy of the temporary table, so later edits
            /// to the temporary table do not flow into it. The table is then written either through
            /// the target system's own Save or through the multi-setting handler.
            /// </summary>
            private void SaveCustomizedGroupsInDocument()
            {
                mTscEL6910.CustomizedGroups = new Dictionary<Guid, Int32>(mTscEL6910.CustomizedGroupsTemp);

                if (!mTscEL6910.IsMultiSetting)
                {
                    // If the project node is null or the child at FilePath is not a
                    // SafetyFileNode, nothing is written. The in-memory CustomizedGroups were
                    // already replaced above, and this early return also skips the final clear of
                    // the temporary table.
                    SafetyFileNode safetyFileNode = mSafetyProjectNode?.FindChild(mTscEL6910.FilePath) as SafetyFileNode;
                    if (safetyFileNode == null)
                    {
                        return;
                    }

                    // Turns off the node's file-change handling while Save writes the file. The
                    // finally block turns it back on even when Save throws.
                    safetyFileNode.IgnoreItemFileChanges(true);
                    try
                    {
                        mTscEL6910.Save();
                    }
                    finally
                    {
                        safetyFileNode.IgnoreItemFileChanges(false);
                    }
                }
                else
                {
                    // Forces a fresh load of the multi-setting data and looks up the project entry
                    // whose Id equals MultiSettingId. When no entry matches, nothing is saved, but
                    // the temporary table is still cleared below.
                    MultiSetting multiSetting = mTscEL6910.mSafetyProjectNode.MultiSettingHandler.GetMultiSetting(ForceTmsLoad: true);
                    MsProjectData projectData = multiSetting.ProjectDataList.FirstOrDefault((MsProjectData m) => m.Id == mTscEL6910.MultiSettingId);
                    if (projectData != null)
                    {
                        // The project entry gets its own copy of the table, separate from the
                        // dictionary assigned to CustomizedGroups above.
                        projectData.TargetSystem.CustomizedGroups = new Dictionary<Guid, Int32>(mTscEL6910.CustomizedGroupsTemp);

                        multiSetting.SafetyFileNode.IgnoreItemFileChanges(true);
                        try
                        {
                            mTscEL6910.mSafetyProjectNode.MultiSettingHandler.Save();
                        }
                        finally
                        {
                            multiSetting.SafetyFileNode.IgnoreItemFileChanges(false);
                        }
                    }
                }

                // Reached after both the single-file and the multi-setting branch, so the
                // temporary table is left empty for the next edit.
                mTscEL6910.CustomizedGroupsTemp.Clear();
            }

            /// <summary>
            /// Derived properties are computed from SrcAddr, DstAddr and BitSize on every read, so
            /// changing those setters changes all derived values.
            /// </summary>
            public class Mapping
            {
                #region Data members
                /// <summary>
                /// Assigned only in the constructor and exposed read-only through Id.
                /// </summary>
                private Tuple<UInt16, Int64> mId;
                #endregion

                #region Properties
                public byte[] SrcAddr { get; set; }
                public byte[] DstAddr { get; set; }
                /// <summary>
                /// Reads a UInt16 from bytes 0 and 1 in the platform byte order and halves it with
                /// a right shift. Example: bytes {0x0A, 0x00} give 10, then 5 on a little-endian
                /// machine. SrcAddr needs at least two bytes.
                /// </summary>
                public UInt16 SrcWord { get { return (UInt16)(BitConverter.ToUInt16(SrcAddr, 0) >> 1); } }
                /// <summary>
                /// Reads from index 1, so DstAddr needs at least three bytes. The result is DstByte
                /// halved. Example: {0x03, 0x14, 0x00} gives DstByte 20 and DstWord 10 on
                /// little-endian.
                /// </summary>
                public UInt16 DstWord { get { return (UInt16)(BitConverter.ToUInt16(DstAddr, 1) >> 1); } }
                public UInt16 DstByte { get { return BitConverter.ToUInt16(DstAddr, 1); } }
                public UInt32 BitSize { get; set; }
                /// <summary>
                /// Whole bytes only, with leftover bits dropped: a BitSize of 20 gives 2.
                /// </summary>
                public UInt32 ByteSize { get { return BitSize >> 3; } }
                /// <summary>
                /// Zero when fewer than 8 bits are mapped; otherwise two per byte plus four.
                /// Example: 16 bits give 2 bytes and a code size of 8.
                /// </summary>
                public UInt32 ByteMappingCodeSize { get { return ByteSize == 0 ? 0 : ((ByteSize << 1) + 4); } }
                public Boolean IsInput { get; set; }
                public Boolean IsLocal { get; set; }
                public Tuple<UInt16, Int64> Id { get { return this.mId; } }
                #endregion

                #region Constructors
                public Mapping(byte[] src, byte[] dst, UInt32 bitSize, Boolean isInput, Boolean isLocal, Tuple<UInt16, Int64> id)
                {
                    SrcAddr = src;
                    DstAddr = dst;
                    BitSize = bitSize;
                    IsInput = isInput;
                    IsLocal = isLocal;
                    mId = id;
                }
                #endregion
            }

            /// <summary>
            /// IsInitialized checks only the variable, both usages and both alias device IOs; the
            /// local flags and addresses are not part of that check.
            /// </summary>
            internal class DirectMappingInfo
            {
                #region Properties
                public IVariable Variable { get; set; }
                public IAliasDeviceIoUsage InputUsage { get; set; }
                public IAliasDeviceIoUsage OutputUsage { get; set; }
                public IAliasDeviceIO InputAliasDeviceIO { get; set; }
                public IAliasDeviceIO OutputAliasDeviceIO { get; set; }
                public bool InputAliasDeviceIOIsLocal { get; set; }
                public bool OutputAliasDeviceIOIsLocal { get; set; }
                public Boolean IsInitialized { get { return Variable != null && InputUsage != null && OutputUsage != null && InputAliasDeviceIO != null && OutputAliasDeviceIO != null; } }

                private byte[] mSourceAddress;
                private byte[] mTargetAddress;

                public byte[] SourceAddress
                {
                    get { return mSourceAddress; }
                    set
                    {
                        // A source address is offset first: bytes 0 and 1 hold a little-endian
                        // offset and byte 2 holds the bit. Example: {0x10, 0x01, 0x03} gives
                        // offset 272 and bit 3. A null array or any other length clears the array,
                        // offset and bit together.
                        if (value != null && value.Length == 3)
                        {
                            mSourceAddress = value;
                            // The largest possible sum, 0xFF + 0xFF00, fits in a ushort, so the
                            // cast never truncates.
                            SourceAddressOffset = (ushort)(value[0] + (value[1] << 8));
                            SourceAddressBit = value[2];
                        }
                        else
                        {
                            mSourceAddress = null;
                            SourceAddressOffset = null;
                            SourceAddressBit = null;
                        }
                    }
                }

                public bool SourceAddressIsSpecified => SourceAddress != null;

                public ushort? SourceAddressOffset { get; private set; }
                public byte? SourceAddressBit { get; private set; }

                public byte[] TargetAddress
                {
                    get { return mTargetAddress; }
                    set
                    {
                        // A target address uses the reverse layout: byte 0 is the bit and bytes 1
                        // and 2 are the little-endian offset. Example: {0x03, 0x10, 0x01} gives
                        // bit 3 and offset 272. An invalid value resets all three members, as the
                        // source setter does.
                        if (value != null && value.Length == 3)
                        {
                            mTargetAddress = value;
                            TargetAddressOffset = (ushort)(value[1] + (value[2] << 8));
                            TargetAddressBit = value[0];
                        }
                        else
                        {
                            mTargetAddress = null;
                            TargetAddressOffset = null;
                            TargetAddressBit = null;
                        }
                    }
                }

                public bool TargetAddressIsSpecified => TargetAddress != null;

                public ushort? TargetAddressOffset { get; private set; }
                public byte? TargetAddressBit { get; private set; }
                #endregion

                #region Methods
                /// <summary>
                /// In all seven direction accessors, In selects the input or source member and Out
                /// the output or target member. Any other IoDirection value throws
                /// NotImplementedException instead of returning a default.
                /// </summary>
                public IAliasDeviceIoUsage GetUsage(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return InputUsage;
                        case IoDirection.Out:
                            return OutputUsage;
                        default:
                            // The message names the runtime type and the current method, found
                            // through reflection.
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                public IAliasDeviceIO GetAliasDeviceIO(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return InputAliasDeviceIO;
                        case IoDirection.Out:
                            return OutputAliasDeviceIO;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                public bool GetAliasDeviceIOIsLocal(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return InputAliasDeviceIOIsLocal;
                        case IoDirection.Out:
                            return OutputAliasDeviceIOIsLocal;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                /// <summary>
                /// For addresses, In returns SourceAddress and Out returns TargetAddress. Either
                /// can be null when its setter rejected the value.
                /// </summary>
                public byte[] GetAddress(IoDirection direction)
                {
                    switch(direction)
                    {
                        case IoDirection.In:
                            return SourceAddress;
                        case IoDirection.Out:
                            return TargetAddress;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                public bool GetAddressIsSpecified(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return SourceAddressIsSpecified;
                        case IoDirection.Out:
                            return TargetAddressIsSpecified;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                /// <summary>
                /// Returns null exactly when the matching address is unspecified, because the
                /// setters keep the array, offset and bit in step.
                /// </summary>
                public ushort? GetAddressOffset(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return SourceAddressOffset;
                        case IoDirection.Out:
                            return TargetAddressOffset;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }

                public byte? GetAddressBit(IoDirection direction)
                {
                    switch (direction)
                    {
                        case IoDirection.In:
                            return SourceAddressBit;
                        case IoDirection.Out:
                            return TargetAddressBit;
                        default:
                            throw new NotImplementedException($"Case '{direction}' not implemented in '{GetType().Name}.{MethodBase.GetCurrentMethod().Name}' (yet).");
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
