using System;
using System.Collections.Generic;
using vsBase = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// An Unknown profile element to fit an unstable esi device definition as good as possible.
    /// *** only for Privalix internal use ***
    /// </summary>
    public class UnknownProfile : IProfile
    {
        #region Properties

        /// <summary>
        /// Kept so the fallback CsProfile and MdpProfile instances can be built from the same
        /// profile element.
        /// </summary>
        internal vsBase.Profile BaseProfile { get; private set; }

        #endregion Properties

        #region Constructor

        internal UnknownProfile(vsBase.Profile baseProfile)
        {
            BaseProfile = baseProfile;

            // Must run in the constructor, because every delegating member below dereferences the
            // two fallback profiles.
            Initialize();
        }

        #endregion Constructor

        #region Members

        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Initialize()
        {
            // all registered profiles are known by definition. no registration needed.
            mCsProfile = new CsProfile(BaseProfile);
            // Both fallbacks are always created, so the OR-combined queries below never see a null
            // profile.
            mMdpProfile = new MdpProfile(BaseProfile);
        }

        #region Common
        /// <summary>
        /// Gets the channel count for Input/Output direction.
        /// </summary>
        /// <param name="inInputDirection">if set to <c>true</c> [in input direction].</param>
        /// <returns>the number of channels</returns>
        public int GetChannelCount(Boolean? inInputDirection)
        {
            // An unknown profile is always treated as having exactly one channel, whatever the
            // direction argument.
            return 1;
        }
        #endregion Common

        #region namespace Privalix.TwinSafe.EsiParser
        private IProfile mCsProfile;
        private IProfile mMdpProfile;

        /// <summary>
        /// Gets a value indicating whether this instance is drive profile.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is drive profile; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsDriveProfile
        {
            get
            {
                // Reports a drive profile if either fallback profile recognises one.
                return mMdpProfile.IsDriveProfile || mCsProfile.IsDriveProfile;
            }
        }

        /// <summary>
        /// calculate the channel for the given object
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Sub index.</param>
        /// <returns></returns>
        public int ChannelOf(UInt32 index, UInt32 subIndex)
        {
            // Every object index maps to channel 0, matching the single channel reported by
            // GetChannelCount.
            return 0;
        }

        /// <summary>
        /// calculate the channel for the given entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        public int ChannelOf(PdoEntry entry)
        {
            // User data goes to the single channel 0; every other entry returns -1.
            if (entry.IsUserData)
            {
                return 0;
            }

            return (-1); // no channel mapping needed
        }

        /// <summary>
        /// Gets the type of the default safe address object.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Index of the sub.</param>
        /// <returns>the default safe address object type as tuple</returns>
        public Boolean GetDefaultSafeAddressObject(out UInt32 index, out UInt32 subIndex)
        {
            // not known for this profile.
            mMdpProfile.GetDefaultSafeAddressObject(out index, out subIndex);

            // The out values come from the MDP fallback only to satisfy the out parameters; the
            // false result tells callers not to rely on them.
            return false;
        }

        /// <summary>
        /// Gets the default slot index increment.
        /// </summary>
        /// <param name="increment">The increment.</param>
        /// <returns>the number of increments from one slot to another in any profile related objects (e.g. CmdParameters)</returns>
        public Boolean GetDefaultSlotIndexIncrement(out UInt32 increment)
        {
            // not known for this profile.
            mMdpProfile.GetDefaultSlotIndexIncrement(out increment);

            // Same pattern: the increment is filled in by the MDP fallback, but false marks it as
            // unknown for this profile.
            return false;
        }

        /// <summary>
        /// Determines whether the object is a CRC part of the safety critical parameter.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Index of the sub.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsSraParameterCrc(UInt32 index, UInt32 subIndex)
        {
            // An object counts as an SRA parameter CRC if either fallback profile says so.
            return mMdpProfile.IsSraParameterCrc(index, subIndex) || mCsProfile.IsSraParameterCrc(index, subIndex);
        }

        /// <summary>
        /// Determines whether the object is a CRC part of the store code settings.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Index of the sub.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsStoreCode(UInt32 index, UInt32 subIndex)
        {
            return mMdpProfile.IsStoreCode(index, subIndex) || mCsProfile.IsStoreCode(index, subIndex);
        }

        /// <summary>
        /// Determines whether the object is a CRC part of the project settings.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Index of the sub.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsProjectCrc(UInt32 index, UInt32 subIndex)
        {
            return mMdpProfile.IsProjectCrc(index, subIndex) || mCsProfile.IsProjectCrc(index, subIndex);
        }

        /// <summary>
        /// Determines whether the specified object is a safe time supervision profile relevant one.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Sub index.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsSafeTimer(uint index, uint subIndex)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the specified object is a channels profile module fault object.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Sub index.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsChannelsModuleFault(uint index, uint subIndex)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the specified object is a channels profile error acknowlegde object.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Sub index.</param>
        /// <returns>
        /// 	<c>true</c> not handled in this profile; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsChannelsErrorAck(uint index, uint subIndex)
        {
            return false;
        }

        /// <summary>
        /// Gets the possible mappings.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="objects">The objects.</param>
        /// <returns>a simple list of objects for the given entry.</returns>
        public List<ObjectTypeItem> GetPossibleMappings(PdoEntry entry, ObjectTypeCollection objects)
        {
            // The three flags are passed as true, true and false; their meaning is defined by
            // ProfileHelper.
            return ProfileHelper.GetPossibleMappings(this,
                                                     entry,
                                                     objects,
                                                     true,
                                                     true,
                                                     false);
        }

        /// <summary>
        /// Determines whether the specified object has a defined meaning for this profile.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="subIndex">Sub index.</param>
        /// <returns>defined meaning for this profile</returns>
        public EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            // Checks run in a fixed order and the first match wins, so an object matching several
            // tests gets the earliest flag. Only the first three checks can return true here.
            if (IsSraParameterCrc(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_SraParameterCrc;
            }

            if (IsStoreCode(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreStoreCode;
            }

            if (IsProjectCrc(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Parameter_BackupRestoreProjectCrc;
            }

            if (IsSafeTimer(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Output_SafeTimer;
            }

            if (IsChannelsModuleFault(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Input_ModuleFault;
            }

            if (IsChannelsErrorAck(index, subIndex))
            {
                return EsiProfileDefinedMeaningFlag.Output_ErrorAck;
            }

            return EsiProfileDefinedMeaningFlag.None;
        }
        #endregion namespace Privalix.TwinSafe.EsiParser
        #endregion Members
    }
}
