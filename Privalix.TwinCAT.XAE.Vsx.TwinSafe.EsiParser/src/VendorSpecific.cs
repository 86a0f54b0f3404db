using System;
using vsBase = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// Vendor specific settings of a module.
    /// </summary>
    public class VendorSpecific
    {
        #region Members

        /// <summary>
        /// Gets the parent element.
        /// </summary>
        /// <value>The parent element.</value>
        public Module Parent { get; private set; }

        /// <summary>
        /// Gets the safety settings upload index.
        /// </summary>
        /// <value>The safety settings upload index.</value>
        public UInt32 SafetySettingsIndex { get; private set; }

        /// <summary>
        /// Gets the PDO align.
        /// </summary>
        /// <value>The PDO align.</value>
        public PdoAlignEnum PdoAlign { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [PDO map index order].
        /// </summary>
        /// <value><c>true</c> if [PDO map index order]; otherwise, <c>false</c>.</value>
        public Boolean PdoMapIndexOrder { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [map mandatory objects].
        /// </summary>
        /// <value><c>true</c> if [map mandatory objects]; otherwise, <c>false</c>.</value>
        public Boolean MapMandatoryObjects { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [TwinSafe logic V2].
        /// </summary>
        /// <value><c>true</c> if [TwinSafe logic V2]; otherwise, <c>false</c>.</value>
        public Boolean TwinSafeLogicV2 { get; private set; }

        /// <summary>
        /// Gets the F soe PDO offset.
        /// </summary>
        /// <value>The F soe PDO offset.</value>
        public UInt32 FSoEPdoOffset { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is supported reuse pdos as target settings
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supported reuse pdos as target settings; otherwise, <c>false</c>.
        /// </value>
        public Boolean ReusePdosAsTargetSettings { get; private set; }

        /// <summary>
        /// Gets the TwinSAFE logic.
        /// </summary>
        /// <value>The TwinSAFE logic.</value>
        public TwinSAFELogic TwinSAFELogic { get; private set; }

        /// <summary>
        /// Gets the safe drive.
        /// </summary>
        /// <value>The safe drive.</value>
        public SafeDrive SafeDrive { get; private set; }

        #endregion Members

        #region Constructor

        /// <summary>
        /// A null vendorSpecific is allowed and produces all-default settings with no TwinSAFELogic
        /// and no SafeDrive.
        /// </summary>
        internal VendorSpecific(Module parent, vsBase.VendorSpecific vendorSpecific)
        {
            Parent = parent;

            if (vendorSpecific != null)
            {
                SafetySettingsIndex = vendorSpecific.SafetySettingsIndex;
                // Cast from the raw value with no range check, so an undefined number gives an
                // enum value with no named member.
                PdoAlign = (PdoAlignEnum)vendorSpecific.PdoAlign;
                PdoMapIndexOrder = vendorSpecific.PdoMapIndexOrder;
                MapMandatoryObjects = vendorSpecific.MapMandatoryObjects;
                TwinSafeLogicV2 = vendorSpecific.TwinSafeLogicV2;
                FSoEPdoOffset = vendorSpecific.FSoEPdoOffset;
                ReusePdosAsTargetSettings = vendorSpecific.ReusePdosAsTargetSettings;

                // Created whenever the vendor element exists, even if its wrapped TwinSAFELogic is
                // null; SafeDrive, by contrast, is null-checked.
                TwinSAFELogic = new TwinSAFELogic(this, vendorSpecific.TwinSAFELogic);
                SafeDrive = vendorSpecific.SafeDrive != null ? new SafeDrive(this, vendorSpecific.SafeDrive) : null;
            }
            else
            {
                SafetySettingsIndex = 0;
                PdoAlign = PdoAlignEnum.NoAlign;
                PdoMapIndexOrder = false;
                MapMandatoryObjects = false;
                TwinSafeLogicV2 = false;
                FSoEPdoOffset = 0;
                ReusePdosAsTargetSettings = false;

                // Callers must handle a null TwinSAFELogic when the module has no vendor-specific
                // element.
                TwinSAFELogic = null;
                SafeDrive = null;
            }
        }
        #endregion Constructor
    }
}
