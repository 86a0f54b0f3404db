/*
 * Defines the profile contracts and the enumerations of the parser's root namespace. IProfile is
 * the public contract that answers questions about an object given by index and subindex or by a
 * PdoEntry: which channel it belongs to, which special role it has, and which mappings are
 * possible. It returns default safe-address and slot-increment values through out parameters
 * together with a bool. ISubProfile is a narrower internal contract that carries profile,
 * subprofile and channel numbers. ISubProfileAreaChecker classifies a bare index into areas.
 * Several enums repeat names from the Base namespace with some differences, such as PdoMappingEnum
 * having no alias members here.
 */
using System;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// DriveX types
    /// </summary>
    public enum SafeDriveAxisFunctionType
    {
        /// <summary>
        /// This enum is public here, while the Base namespace copy has no modifier, so the two are
        /// distinct types with the same values.
        /// </summary>
        Unknown = 0,
        STO = 1,            // Safe Torque Off
        SafeBrake = 2,      // Safe Brake
        SafeIn = 3,         // Safe Inputs
        Drive = 4,          // Safe Drive
        SafeMotion = 5,     // Safe Motion
    }

    public enum PdoAlignEnum : uint
    {
        NoAlign = 0,
        WordAlign = 2,
        MinimalSize = 1,
    }

    public enum SafetyPdoTypeEnum
    {
        /// <summary>
        /// Unknown is 0, so an unset field of this type reads as Unknown.
        /// </summary>
        Unknown,
        FSoESlave,
        FSoEMultipleSlave,
        FSoEMaster,
        FSoEMultipleMaster,
        Out,
        InOut,
    }



    /// <summary>
    /// Interface for Profile classes
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// The nullable bool gives callers three possible arguments: true, false and null.
        /// </summary>
        int GetChannelCount(bool? inInputDirection);
        bool IsDriveProfile { get; }

        int ChannelOf(uint index, uint subIndex);
        int ChannelOf(PdoEntry entry);

        /// <summary>
        /// The result comes back through both out parameters, together with a bool, in the Try
        /// pattern.
        /// </summary>
        bool GetDefaultSafeAddressObject(out uint index, out uint subIndex);

        bool GetDefaultSlotIndexIncrement(out uint increment);

        /// <summary>
        /// Determines if value is a Sra Parameter or Sra Parameter check sum
        /// </summary>
        bool IsSraParameterCrc(uint index, uint subIndex);

        /// <summary>
        /// Determines if value is Store Code
        /// </summary>
        bool IsStoreCode(uint index, uint subIndex);

        bool IsProjectCrc(uint index, uint subIndex);

        bool IsSafeTimer(uint index, uint subIndex);

        bool IsChannelsModuleFault(uint index, uint subIndex);

        bool IsChannelsErrorAck(uint index, uint subIndex);

        /// <summary>
        /// The candidates are drawn from the ObjectTypeCollection that is passed in, so the result
        /// depends on that collection as well as on the entry.
        /// </summary>
        List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects);

        EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex);
    } // interface IProfile

    /// <summary>
    /// With no access modifier, this interface is internal to the assembly.
    /// </summary>
    interface ISubProfile
    {
        int ProfileNo { get; } 
        int SubProfileNo { get; }
        int ChannelNo { get; }
        int MaxChannelNo { get; }
        bool IsDriveProfile { get; }

        bool GetDefaultSafeAddressObject(out uint index, out uint subIndex);
        bool IsSraParameterCrc(uint index, uint subIndex);
        bool IsChannelsModuleFault(uint index, uint subIndex);
        bool IsChannelsErrorAck(uint index, uint subIndex);

        EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex);
    } // internal interface ISubProfile

    interface ISubProfileAreaChecker
    {
        /// <summary>
        /// Each check receives only an index and no subindex, so an area is decided per object.
        /// </summary>
        bool IsInput(uint index);
        bool IsOutput(uint index);
        bool IsSettings(uint index);
        bool IsInfoData(uint index);
        bool IsDiagData(uint index);
    }

    [Flags]
    public enum PdoMappingEnum
    {
        None = 0, 
        r = 0x01,    // bit 0: Read(0x01)
        t = 0x02,    // bit 1: Write(0x02)
        rt = r | t,    // bit 0: Read(0x01), bit 1: Write(0x02)
    }

    [Flags]
    public enum SafetyMappingEnum : int
    {
        None = 0, 
        si = 0x01,
        so = 0x02,
        /// <summary>
        /// sio is si|so, which is 0x03, and sp takes the separate bit 0x04, so all three together
        /// make 0x07.
        /// </summary>
        sio = si | so, // inout
        sp = 0x04,
    }

    public enum SdoAccessEnum
    {
        Default = 0,
        CompleteAccess = 1,
        SubIndexAccess = 2,
    }

    public enum PdoTypeEnum
    {
        /// <summary>
        /// Each Local member is its counterpart plus 3, for example LocalRxPdo 4 = RxPdo 1 + 3.
        /// </summary>
        RxPdo=1,
        TxPdo=2,
        SafetyParaMapping=3,
        LocalRxPdo=4,
        LocalTxPdo=5,
        LocalSafetyParaMapping=6,
    }

    public enum Transition
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 has no named member.
        /// </summary>
        IP = 1,
        PS = 2,
        SO = 3,
        SP = 4,
        OP = 5,
        OS = 6,
    }
}
