/*
 * Caches data for the EL6910 online view and plugs in EL6910-specific helpers.
 * PrecalculateSafetyApplOnlineValues runs the base step first. It then stores the alias device
 * count and appends the active EL6910 publisher's direct mapping infos, with their addresses
 * updated, to CachedDirectMappingInfos. ClearPrecalculatedSafetyApplOnlineValues empties that
 * list. Overrides supply the group state text converter and the function block online data wrapper
 * factory.
 */
using System.Collections.Generic;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    //***********************************************************************
    /// <summary>
    ///     Implements a SAL Designer support of the EL6910.
    /// </summary>
    //***********************************************************************
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        public partial class PublisherEL6910 : PublisherHSafetyPLC
        {
        }

        protected partial class OnlineViewEL6910 : OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Returns the count stored at the last precalculation, not a live count. It is zero
            /// until then, and clearing the precalculated values does not reset it.
            /// </summary>
            internal int CachedSafetyAliasDevicesCount
            {
                get { return mSafetyAliasdevicesCount; }
            }

            /// <summary>
            /// Returns the base list object itself, not a copy, so callers share its later changes.
            /// </summary>
            internal List<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockWrapper> CachedFunctionBlocks
            {
                get { return mAllFbws; }
            }

            /// <summary>
            /// Created empty in the constructor so AddRange and Clear never meet null, and only
            /// this class can set it.
            /// </summary>
            internal List<PublisherEL6910.DirectMappingInfo> CachedDirectMappingInfos { get; private set; }

            public OnlineViewEL6910(SafetyProjectNode spn) : base(spn)
            {
                this.CachedDirectMappingInfos = new List<PublisherEL6910.DirectMappingInfo>();
            }

            private int mSafetyAliasdevicesCount = 0;

            // Handles the recalculation
            protected override void RecalculateParametersAfterStopOnlineView(FunctionBlockBase fbb)
            {
                //TFS#12143:  Startup values for FB_SLP ROL and FOLIMITS 
                if ((fbb is FBSLP))
                    (fbb as FBSLP).UpdateScaledParameters();
            }

            protected override void PrecalculateSafetyApplOnlineValues()
            {
                base.PrecalculateSafetyApplOnlineValues();

                this.mSafetyAliasdevicesCount = this.mAllSafetyAliasDevices.Count;

                // If the active configuration is not an EL6910 or has no publisher, dmis stays
                // empty and nothing is appended.
                TargetSystemConfigEL6910 tsc = this.mSafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigEL6910;

                IList<PublisherEL6910.DirectMappingInfo> dmis = new List<PublisherEL6910.DirectMappingInfo>();
                if (null != tsc && null != tsc.mPublisherEL6910)
                {
                    bool needsOfflineClear = false;
                    dmis = tsc.mPublisherEL6910.GetDirectMappingInfos(out needsOfflineClear);
                    tsc.mPublisherEL6910.UpdateDirectMappingInfoAddresses(dmis, false);
                }
                // AddRange appends rather than replaces. ClearPrecalculatedSafetyApplOnlineValues
                // must run between precalculations, or entries from earlier runs pile up.
                this.CachedDirectMappingInfos.AddRange(dmis);

            }

            protected override void ClearPrecalculatedSafetyApplOnlineValues()
            {
                base.ClearPrecalculatedSafetyApplOnlineValues();

                this.CachedDirectMappingInfos.Clear();
            }

            protected override IGroupStateToTextConverter CreateGroupStateToTextConverter()
            {
                return new EL6910GroupStateToTextConverter(this.mSafetyProjectNode);
            }

            protected override TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.IFbOnlineDataWrapperFactory CreateFbOnlineDataWrapperFactory()
            {
                return new EL6910FbOnlineDataWrapperFactory();
            }
        }
    }
}
