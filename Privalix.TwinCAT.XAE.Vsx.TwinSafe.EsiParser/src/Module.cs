/*
 * Wraps a parsed ESI module and builds, in its constructor, the richer view the rest of the parser
 * uses: vendor-specific data, a profile, the object dictionary, an optional safety settings
 * object, the Rx/Tx and local PDO lists, safety parameter mappings and the mailbox. Scalar
 * properties read straight through to the base module, while the built parts are held in fields
 * filled once by Initialize. Watchdog calls go to the safety parameters for FSoE slave modules and
 * otherwise to the safety settings object. Clone rebuilds a module from the same base module and
 * then copies item values across.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class Module : ICloneable
    {
        /// <summary>
        /// Every derived member is built here from the base module, so a Module is fully populated
        /// as soon as it is constructed.
        /// </summary>
        internal Module(Base.Module baseModule)
        {
            BaseModule = baseModule;

            Initialize();
        }

        internal Base.Module BaseModule { get; private set; }
        /// <summary>
        /// InitializeObjects creates this even when the base profile has no dictionary, so after
        /// construction Objects is an empty collection rather than null.
        /// </summary>
        ObjectTypeCollection mObjects = null;
        public ObjectTypeCollection Objects
        {
            get { return mObjects; }
        }

        public int VendorId
        {
            get { return BaseModule.Vendor.Id; }
        }

        public string VendorName
        {
            get { return BaseModule.Vendor.Name; }
        }

        public int ModuleIdent
        {
            get { return BaseModule.ModuleIdent; }
        }

        public string ModuleType
        {
            get { return BaseModule.ModuleType; }
        }
        public string Name
        {
            get { return BaseModule.Name; }
        }

        public uint Crc32
        {
            get { return BaseModule.Crc32; }
        }
        public bool Crc32Specified
        {
            get { return BaseModule.Crc32Specified; }
        }

        public uint Crc32Expected
        {
            get { return BaseModule.Crc32Expected; }
        }

        public bool Crc32IsValid
        {
            get { return BaseModule.Crc32IsValid; }
        }


        public bool SRA_ParameterSupported
        {
            get { return BaseModule.SRA_ParameterSupported; }
        }


        /// <summary>
        /// Picks the FSoE receive PDO: null for an empty list, else the first PDO with a nonzero
        /// SafetyPdoType; failing that, with TwinSafeLogicV2 and an offset above zero it looks up
        /// index 0x1600 + offset (offset 2 gives 0x1602) and yields null if no PDO has that index;
        /// otherwise the first PDO.
        /// </summary>
        public Pdo RxPdo
        {
            get { return mRxPdos == null || mRxPdos.Count == 0 ? null : mRxPdos.Any(r => r.SafetyPdoType != 0) ? mRxPdos.FirstOrDefault(r => r.SafetyPdoType != 0) : this.VendorSpecific.TwinSafeLogicV2 && this.VendorSpecific.FSoEPdoOffset > 0 ? mRxPdos.FirstOrDefault(r => r.Index == (0x1600 + this.VendorSpecific.FSoEPdoOffset)) : mRxPdos[0]; }
        }

        /// <summary>
        /// Same selection as RxPdo, but the offset lookup uses base index 0x1A00 (offset 2 gives
        /// 0x1A02).
        /// </summary>
        public Pdo TxPdo
        {
            get { return mTxPdos == null || mTxPdos.Count == 0 ? null : mTxPdos.Any(r => r.SafetyPdoType != 0) ? mTxPdos.FirstOrDefault(r => r.SafetyPdoType != 0) : this.VendorSpecific.TwinSafeLogicV2 && this.VendorSpecific.FSoEPdoOffset > 0 ? mTxPdos.FirstOrDefault(t => t.Index == (0x1A00 + this.VendorSpecific.FSoEPdoOffset)) : mTxPdos[0]; }
        }

        /// <summary>
        /// The first vendor-specific receive PDO, or null when there is none.
        /// </summary>
        public Pdo LocalRxPdo
        {
            get { return (mLocalRxPdos == null || mLocalRxPdos.Count == 0) ? null : mLocalRxPdos[0]; }
        }

        public Pdo LocalTxPdo
        {
            get { return (mLocalTxPdos == null || mLocalTxPdos.Count == 0) ? null : mLocalTxPdos[0]; }
        }

        /// <summary>
        /// The getter returns this field itself, so changes a caller makes to the list are seen by
        /// RxPdo and ItemsToSave.
        /// </summary>
        List<Pdo> mRxPdos = null;
        public List<Pdo> RxPdos
        {
            get { return mRxPdos; }
        }

        List<Pdo> mTxPdos = null;
        public List<Pdo> TxPdos
        {
            get { return mTxPdos; }
        }

        List<Pdo> mLocalRxPdos = null;
        public List<Pdo> LocalRxPdos
        {
            get { return mLocalRxPdos; }
        }

        List<Pdo> mLocalTxPdos = null;
        public List<Pdo> LocalTxPdos
        {
            get { return mLocalTxPdos; }
        }

        /// <summary>
        /// Requires at least one safety parameter mapping in the base module and a selectable Rx
        /// and Tx PDO; either PDO being null makes this false.
        /// </summary>
        public bool IsFSoESlaveModule
        {
            get { return BaseModule.SafetyParaMappings.Count > 0 && (RxPdo != null && TxPdo != null); }
        }

        /// <summary>
        /// True only when InitializeSafetySettingsObject found the vendor-specific settings index
        /// among the objects.
        /// </summary>
        public bool IsTwinSafeScConnectionModule
        {
            get { return SafetySettingsObject != null; }
        }

        SafetyParameters mSafetyParameters = null;
        public SafetyParameters SafetyParameters
        {
            get { return mSafetyParameters; }
        }

        /// <summary>
        /// Stays null unless the vendor-specific section supplies its own safety parameter
        /// mappings.
        /// </summary>
        SafetyParameters mLocalSafetyParameters = null;
        public SafetyParameters LocalSafetyParameters
        {
            get { return mLocalSafetyParameters; }
        }

        /// <summary>
        /// Null when the base module has no mailbox.
        /// </summary>
        Mailbox mMailbox = null;
        public Mailbox Mailbox
        {
            get { return mMailbox; }
        }

        public IProfile Profile { get; private set; }

        SafetySettingsObject mSafetySettingsObject = null;
        public SafetySettingsObject SafetySettingsObject
        {
            get { return mSafetySettingsObject; }
            private set { mSafetySettingsObject = value; }
        }

        public VendorSpecific VendorSpecific { get; private set; }

        /// <summary>
        /// Order matters: objects need Profile for channel lookup, the safety settings object reads
        /// VendorSpecific and Objects, RxPdo/TxPdo selection depends on VendorSpecific, and the
        /// profile wraps the safe drive of VendorSpecific.
        /// </summary>
        private void Initialize()
        {
            InitializeVendorSpecific();

            InitializeProfile();

            InitializeObjects();

            InitializeSafetySettingsObject();

            InitializeRxPdos();

            InitializeTxPdos();

            InitializeSafetyParaMappings();

            InitializeMailbox();
        }

        private void InitializeVendorSpecific()
        {
            this.VendorSpecific = new VendorSpecific(this, this.BaseModule.VendorSpecific);
        }

        /// <summary>
        /// Chooses the profile to wrap and the decorator to apply.
        /// </summary>
        private void InitializeProfile()
        {
            var profile = BaseModule.Profile;
            // A base profile that carries no profile type information is replaced by the
            // vendor-specific profile, if one exists; a null base profile is passed on unchanged.
            if (profile != null && profile.AnyProfileTypeInformationSpecified == false
                && BaseModule.VendorSpecific != null && BaseModule.VendorSpecific.Profile != null)
            {
                profile = BaseModule.VendorSpecific.Profile;
            }
            Profile = ProfileFactory.CreateProfile(profile);
            // With a safe drive present, channel and meaning lookups made through Profile go
            // through the decorator wrapping the plain profile.
            if (BaseModule.VendorSpecific != null && BaseModule.VendorSpecific.SafeDrive != null)
            {
                Profile = new SafeDriveProfileDecorator(Profile, this.VendorSpecific.SafeDrive);
            }
        }

        private void InitializeObjects()
        {
            mObjects = new ObjectTypeCollection();

            // Without a dictionary the collection stays empty, and later steps that look up
            // objects find nothing.
            if (BaseModule.Profile == null || BaseModule.Profile.Dictionary == null)
                return;

            foreach (Base.ObjectType baseObject in BaseModule.Profile.Dictionary.Objects)
            {
                var objectType = new ObjectType(this, baseObject);
                mObjects.Add(objectType);

                if (objectType.Items != null)
                {
                    foreach (var baseObjType in objectType.Items)
                    {
                        // Each item gets its channel and its profile-defined meaning flag from
                        // Profile, which is why Profile must be set before objects are built.
                        int channel = Profile.ChannelOf(baseObjType.Index, baseObjType.SubIndex);
                        baseObjType.Channel = channel;

                        var profileDefMeaningFlag = Profile.GetEsiProfileDefinedMeaningFlag(baseObjType.Index, baseObjType.SubIndex);
                        baseObjType.EsiProfileDefinedMeaningFlag = profileDefMeaningFlag;
                    }
                }
            }
        }

        /// <summary>
        /// Fills SafetyParameters from the base module's mappings and LocalSafetyParameters from
        /// the vendor-specific ones.
        /// </summary>
        private void InitializeSafetyParaMappings()
        {
            int safePdoCount = BaseModule.RxPdos.Count(p => p.SafetyPdoType != 0);
            int safePdoCountTx = BaseModule.TxPdos.Count(p => p.SafetyPdoType != 0);
            int paraMappingSlaveParasCount = BaseModule.SafetyParaMappings.Count(p => !p.SraParameter);

            // With no SRA mappings and more than one slave mapping matching the safe Rx and Tx PDO
            // counts (for example 2 mappings, 2 safe RxPdos, 2 safe TxPdos), only the first
            // mapping is taken; any other mix takes every mapping.
            if (BaseModule.SafetyParaMappings.Count(p => p.SraParameter) == 0 && paraMappingSlaveParasCount > 1 && paraMappingSlaveParasCount == safePdoCount && paraMappingSlaveParasCount == safePdoCountTx)
            {
                mSafetyParameters = new SafetyParameters(this, false);
                mSafetyParameters.Add(BaseModule.SafetyParaMappings.First());
            }
            else
            {
                mSafetyParameters = new SafetyParameters(this, false);

                foreach (Base.Pdo item in BaseModule.SafetyParaMappings)
                {
                    mSafetyParameters.Add(item);
                }
            }
            if (BaseModule.VendorSpecific != null && BaseModule.VendorSpecific.SafetyParaMappings != null)
            {
                mLocalSafetyParameters = new SafetyParameters(this, true);

                foreach (Base.Pdo item in BaseModule.VendorSpecific.SafetyParaMappings)
                {
                    mLocalSafetyParameters.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds one Pdo per base receive PDO; the local list is always created and stays empty
        /// when no vendor-specific receive PDOs exist.
        /// </summary>
        private void InitializeRxPdos()
        {
            mRxPdos = new List<Pdo>();
            foreach (Base.Pdo item in BaseModule.RxPdos)
            {
                var pdo = new Pdo(this, item);
                mRxPdos.Add(pdo);
            }

            mLocalRxPdos = new List<Pdo>();
            if (BaseModule.VendorSpecific != null && BaseModule.VendorSpecific.RxPdos != null)
            {
                foreach (Base.Pdo item in BaseModule.VendorSpecific.RxPdos)
                {
                    var pdo = new Pdo(this, item);
                    mLocalRxPdos.Add(pdo);
                }
            }
        }

        /// <summary>
        /// Mirrors InitializeRxPdos for transmit PDOs and the local transmit list.
        /// </summary>
        private void InitializeTxPdos()
        {
            mTxPdos = new List<Pdo>();
            foreach (Base.Pdo item in BaseModule.TxPdos)
            {
                var pdo = new Pdo(this, item);
                mTxPdos.Add(pdo);
            }

            mLocalTxPdos = new List<Pdo>();
            if (BaseModule.VendorSpecific != null && BaseModule.VendorSpecific.TxPdos != null)
            {
                foreach (Base.Pdo item in BaseModule.VendorSpecific.TxPdos)
                {
                    var pdo = new Pdo(this, item);
                    mLocalTxPdos.Add(pdo);
                }
            }
        }

        private void InitializeMailbox()
        {
            if (BaseModule.Mailbox != null)
            {
                mMailbox = new Mailbox(this, BaseModule.Mailbox);
            }
        }

        private void InitializeSafetySettingsObject()
        {
            // A settings index of 0 means none is defined; an index missing from the dictionary
            // likewise leaves the settings object null.
            if (this.VendorSpecific.SafetySettingsIndex == 0 || !this.Objects.Contains(this.VendorSpecific.SafetySettingsIndex))
            {
                this.SafetySettingsObject = null;
                return;
            }
            this.SafetySettingsObject = new SafetySettingsObject(this.Objects[this.VendorSpecific.SafetySettingsIndex]);
        }

        /// <summary>
        /// An FSoE slave module writes through its safety parameters; otherwise a TwinSafe SC
        /// connection module writes through its settings object, and any other module returns
        /// false.
        /// </summary>
        public bool SetWatchdogTime(int watchdog)
        {
            if (IsFSoESlaveModule)
                return this.SafetyParameters.SetWatchdogTime(watchdog);
            return IsTwinSafeScConnectionModule ? this.SafetySettingsObject.SetWatchdogTime(watchdog) : false;
        }

        public bool GetWatchdogTime(out int watchdog)
        {
            // 100 is what the caller gets when the module is neither kind; otherwise the delegated
            // call sets the value.
            watchdog = 100;
            if (IsFSoESlaveModule)
                return this.SafetyParameters.GetWatchdogTime(out watchdog);
            return IsTwinSafeScConnectionModule ? this.SafetySettingsObject.GetWatchdogTime(out watchdog) : false;
        }

        /// <summary>
        /// Default, minimum and maximum are read only for FSoE slave modules; other modules return
        /// false and keep the preset value (100 or 0).
        /// </summary>
        public bool GetDefaultWatchdogTime(out int defaultWatchdogTime)
        {
            defaultWatchdogTime = 100;
            return IsFSoESlaveModule ? this.SafetyParameters.GetDefaultWatchdogTime(out defaultWatchdogTime) : false;
        }

        public bool GetMinWatchdogTime(out int minWatchdogTime)
        {
            minWatchdogTime = 0;
            return IsFSoESlaveModule ? this.SafetyParameters.GetMinWatchdogTime(out minWatchdogTime) : false;
        }

        public bool GetMaxWatchdogTime(out int maxWatchdogTime)
        {
            maxWatchdogTime = 0;
            return IsFSoESlaveModule ? this.SafetyParameters.GetMaxWatchdogTime(out maxWatchdogTime) : false;
        }

        /// <summary>
        /// Builds a new list on every read from all safety parameter items, settings items and the
        /// items of the objects related to the four selected PDOs.
        /// </summary>
        public List<ObjectTypeItem> ItemsToSave
        {
            get
            {
                List<ObjectTypeItem> list = new List<ObjectTypeItem>();
                if (this.SafetyParameters != null && this.SafetyParameters.Items != null)
                    list.AddRange(this.SafetyParameters.Items);
                if (this.LocalSafetyParameters != null && this.LocalSafetyParameters.Items != null)
                    list.AddRange(this.LocalSafetyParameters.Items);
                if (this.SafetySettingsObject != null && this.SafetySettingsObject.Items != null)
                    list.AddRange(this.SafetySettingsObject.Items);
                if (this.RxPdo != null && this.RxPdo.RelatedObject != null && this.RxPdo.RelatedObject.Items != null)
                    list.AddRange(this.RxPdo.RelatedObject.Items);
                if (this.TxPdo != null && this.TxPdo.RelatedObject != null && this.TxPdo.RelatedObject.Items != null)
                    list.AddRange(this.TxPdo.RelatedObject.Items);
                if (this.LocalRxPdo != null && this.LocalRxPdo.RelatedObject != null && this.LocalRxPdo.RelatedObject.Items != null)
                    list.AddRange(this.LocalRxPdo.RelatedObject.Items);
                if (this.LocalTxPdo != null && this.LocalTxPdo.RelatedObject != null && this.LocalTxPdo.RelatedObject.Items != null)
                    list.AddRange(this.LocalTxPdo.RelatedObject.Items);
                // Distinct drops repeats under ObjectTypeItem equality, then the list is sorted by
                // Index and then SubIndex.
                list = list.Distinct().OrderBy(i => i.Index).ThenBy(i => i.SubIndex).ToList();
                return list;
            }
        }

        public object Clone()
        {
            // Runs on this module before anything is copied, so whatever it updates is carried
            // into the clone.
            this.SafetyParameters.UpdateSraCrcParameter();

            // The clone shares the same base module and is rebuilt from scratch, so its items
            // begin with the ESI defaults.
            var clonedModule = new Module(BaseModule);
            foreach (ObjectType obj in this.Objects)
            {
                foreach (ObjectTypeItem objItem in obj.Items)
                {
                    // Values are copied only where the clone has an object with the same Index and
                    // an item with the same SubIndex; other items are skipped.
                    if (clonedModule.Objects.Contains(objItem.Index))
                    {
                        if (clonedModule.Objects[objItem.Index].Items.Contains(objItem.SubIndex))
                        {
                            clonedModule.Objects[objItem.Index].Items[objItem.SubIndex].SetData(objItem.Data, objItem.DefaultData, objItem.MinData, objItem.MaxData);
                        }
                    }
                }
            }

            // Safety parameter items outside the dictionary are not reached by the loop above, so
            // they are matched by Index and SubIndex and copied separately.
            foreach (ObjectTypeItem objItem in mSafetyParameters.NonDictionaryItems)
            {
                var item = clonedModule.SafetyParameters.NonDictionaryItems.FirstOrDefault(clonedItem => clonedItem.Index == objItem.Index && clonedItem.SubIndex == objItem.SubIndex);
                if (item != null)
                {
                    item.SetData(objItem.Data, objItem.DefaultData, objItem.MinData, objItem.MaxData);
                }
            }

            return clonedModule;
        }
    }
}
