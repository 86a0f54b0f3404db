/*
 * Declares the shared enumerations that describe object access, operating-state restrictions,
 * categories, PDO alignment, PDO and safety mapping, drive axis functions and state transitions.
 * Several of them are bit-flag sets whose combined members are built with bitwise OR.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    public enum SdoAccessEnum
    {
        Default = 0,
        CompleteAccess = 1,
        SubIndexAccess = 2,
    }

    [Flags]
    public enum AccessEnum
    {
        /// <summary>
        /// ro fills the low byte and wo the high byte, so rw is 0xFFFF and a HasFlag(ro) test is
        /// also true for rw.
        /// </summary>
        ro = 0x00FF,
        wo = 0xFF00,
        rw = ro | wo,
    }


    [Flags]
    public enum AccessRestrictionsEnum
    {
        None = 0,
        PreOp = 0x01,
        /// <summary>
        /// Combined members may refer to SafeOP and OP declared further down, because C# allows
        /// forward references in enum initializers: PreOP_SafeOP is 0x03, PreOP_OP is 0x05 and All
        /// is 0x07.
        /// </summary>
        PreOP_SafeOP = PreOp | SafeOP,
        PreOP_OP = PreOp | OP,
        SafeOP = 0x02,
        SafeOP_OP = SafeOP | OP,
        OP = 0x04,
        All = PreOp | SafeOP | OP,
    }


    public enum CategoryEnum
    {
        None,
        // Mandatory
        m,
        // Optional
        o,
        // Conditional
        c
    }

    public enum PdoAlignEnum : uint
    {
        NoAlign = 0,
        WordAlign = 2,
        /// <summary>
        /// MinimalSize is 1 and WordAlign is 2, so the numeric order differs from the declaration
        /// order.
        /// </summary>
        MinimalSize = 1,
    }

    [Flags]
    public enum PdoMappingEnum
    {
        None = 0,
        r = 0x01,    // bit 0: Read(0x01)
        t = 0x02,    // bit 1: Write(0x02)

        /// <summary>
        /// These aliases share the numeric values of the lower-case names, so ToString on such a
        /// value may return any of the names that share it.
        /// </summary>
        R = r,    // bit 0: Read(0x01)
        T = t,    // bit 1: Write(0x02)
        rt = r | t,    // bit 0: Read(0x01), bit 1: Write(0x02)
        tr = rt,
        RT = rt,
        TR = rt,
    }

    [Flags]
    public enum SafetyMappingEnum : int
    {
        None = 0,
        si = 0x01,
        so = 0x02,
        sp = 0x04,
        sio = 0x03, // inout

        SI = 0x01,
        SO = 0x02,
        SIO = 0x03,
        SP = 0x04,
    }


    /// <summary>
    /// DriveX types
    /// </summary>
    enum SafeDriveAxisFunctionType
    {
        /// <summary>
        /// This enum has no access modifier and is therefore internal to the assembly.
        /// </summary>
        Unknown = 0,
        STO = 1,            // Safe Torque Off
        SafeBrake = 2,      // Safe Brake
        SafeIn = 3,         // Safe Inputs
        Drive = 4,          // Safe Drive
        SafeMotion = 5,     // Safe Motion
    }

    public enum Transition
    {
        /// <summary>
        /// Numbering starts at 1, so default(Transition), which is 0, matches no named member.
        /// </summary>
        IP = 1,
        PS = 2,
        SO = 3,
        SP = 4,
        OP = 5,
        OS = 6,
    }
}
