using System.Collections.Generic;
using System.Linq;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using System.Runtime.CompilerServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Verifier

        /// <summary>
        /// The TargetSystemConfig Verifier class for el6910.
        /// </summary>
        protected partial class VerifierEL6910
            : VerifierHSafetyPLC
        {
            #region Private Classes

            /// <summary>
            /// Class to record a funcBlock/Port mapping information
            /// </summary>
            private class IoMapping
            {
                /// <summary>
                /// Gets or sets the source index.
                /// </summary>
                /// <value>The source index.</value>
                public int SrcAddr { get; set; }
                /// <summary>
                /// Gets or sets the source subindex.
                /// </summary>
                /// <value>The source subindex.</value>
                public int SrcBit { get; set; }
                /// <summary>
                /// Gets or sets the destination index.
                /// </summary>
                /// <value>The destination index.</value>
                public int DstAddr { get; set; }
                /// <summary>
                /// Gets or sets the destination subindex.
                /// </summary>
                /// <value>The destination subindex.</value>
                public int DstBit { get; set; }
            }

            #endregion // Private Classes

            /// <summary>
            /// Verify alias device safe addresses for this TSC.
            /// </summary>
            /// <param name="verificationLevel">The verification level for which verification checks should be executed.</param>
            /// <param name="safetyAliasDevicesWithSafeAddress">The safety alias devices with a defined safe address (outputs).</param>
            /// <returns>True/false for valid/invalid safe address(es).</returns>
            protected override VerificationResult VerifyAliasDeviceSafeAddresses(VerificationLevel verificationLevel, ref List<SafetyAliasDevice> safetyAliasDevicesWithSafeAddress)
            {
                // Valid until at least one device is reported, so one bad address makes the whole
                // check Invalid.
                VerificationResult overallResult = VerificationResult.Valid;
                // A set, so each device counts once toward the "more than one automatic input"
                // limit.
                HashSet<SafetyAliasDevice> safetyAliasDevicesWithConnectionCodeAuto =
                    new HashSet<SafetyAliasDevice>();
                List<SafetyAliasDevice> safetyAliasDevicesWithInvalidAddresses = new List<SafetyAliasDevice>();
                // Local devices are never checked here, so they are neither collected as valid nor
                // reported as invalid.
                foreach (SafetyAliasDevice safetyAliasDevice in mTsc.SafetyAliasDevices.Where(
                    (sad) => sad.LinkingMode != LinkingModeEnum.Local))
                {
                    // Only addresses 1 to 0xFFFF count as manual. Zero falls through to the
                    // automatic check, and negative values or values of 0x10000 and above always
                    // end up invalid.
                    if (0 < safetyAliasDevice.SafeAddress && safetyAliasDevice.SafeAddress < 0x10000)
                    {
                        // Manual connection code
                        safetyAliasDevicesWithSafeAddress.Add(safetyAliasDevice);
                        continue;
                    }
                    // Automatic connection code
                    if (
                        safetyAliasDevice.SafeAddress == 0 &&
                        ConnectionModeEnum.slave == safetyAliasDevice.ConnectionMode) // slave -> input
                    {
                        // Only FSoE and PROFIsafe inputs may use an automatic address. Any other
                        // connection type with address 0 is invalid.
                        switch (safetyAliasDevice.ConnectionType)
                        {
                            case ConnectionTypeEnum.FSoE:
                                safetyAliasDevicesWithConnectionCodeAuto.Add(safetyAliasDevice);
                                break;
                            case ConnectionTypeEnum.PROFIsafe:
                                safetyAliasDevicesWithConnectionCodeAuto.Add(safetyAliasDevice);
                                break;
                            default:
                                safetyAliasDevicesWithInvalidAddresses.Add(safetyAliasDevice);
                                break;
                        }
                        // Skips the fallback below so an automatic candidate is not also reported
                        // as invalid at this point.
                        continue;
                    }
                    safetyAliasDevicesWithInvalidAddresses.Add(safetyAliasDevice);
                }
                // Several automatic-address inputs are ambiguous, so when more than one exists,
                // all of them are reported as invalid, not just the extras. A single one is
                // accepted and never added to the output list.
                if (safetyAliasDevicesWithConnectionCodeAuto.Count > 1)
                {
                    safetyAliasDevicesWithInvalidAddresses.AddRange(safetyAliasDevicesWithConnectionCodeAuto);
                }

                // Each invalid device gets its own error, shown on its linking tab. With an empty
                // list the result stays Valid.
                foreach (SafetyAliasDevice invalidSafetyAliasDevice in safetyAliasDevicesWithInvalidAddresses)
                {
                    string errorMessage = string.Format(
                        ErrorLists.TargetSystemConfig_VerifySdsConfiguration_AliasDeviceInvalidAddress, invalidSafetyAliasDevice.SafeAddress, invalidSafetyAliasDevice.Name);
                    AddToAliasDeviceErrorList(errorMessage, Microsoft.VisualStudio.Shell.TaskErrorCategory.Error, "sdsConfigurationVerification",
                        invalidSafetyAliasDevice, AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab);
                    overallResult = VerificationResult.Invalid;
                }
                return overallResult;
            }

            /// <summary>
            /// Checks whether diagnosis or state data of a function block is mapped.
            /// </summary>
            /// <param name="fblock">The function block wrapper.</param>
            /// <returns>True if diagnosis (with a diagnosis length) or state data is mapped.</returns>
            private bool IsFbDiagOrStateMapped(FunctionBlockWrapper fblock)
            {
                // && binds tighter than ||, so mapped state alone is enough. Diagnosis counts only
                // when the block type has a diagnosis length above zero.
                return fblock.FunctionBlock.MapDiag &&
                       mTscHSafetyPLC.FbDiagnoseByteLength(fblock.FunctionBlock.GetDomainClass().Id) > 0u ||
                       fblock.FunctionBlock.MapState;
            }

            /// <summary>
            /// Checks whether diagnosis or state data of a safety application is mapped.
            /// </summary>
            /// <param name="sap">The safety application.</param>
            /// <returns>True if state data or supported group diagnosis data is mapped.</returns>
            private bool IsGroupDiagOrStateMapped(SafetyApplication sap)
            {
                // Mapped state alone is enough. Mapped diagnosis counts only if the controller
                // supports group diagnosis.
                return sap.MapState || sap.MapDiag && mTscHSafetyPLC.GroupInfoDiagSupported;
            }
        }

        #endregion // Verifier

        #region Publisher

        /// <summary>
        /// The TargetSystemConfig Publisher class for el6910.
        /// </summary>
        public partial class PublisherEL6910
            : TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC
        {
            #region Properties

            /// <summary>
            /// The EL6910 TSC.
            /// </summary>
            private TargetSystemConfigEL6910 mTscEL6910;

            #region LocalMapping

            /// <summary>
            /// Gets a list of mappings.
            /// </summary>
            /// <value>The list of mappings.</value>
            public List<Mapping> LocalMappings { get; protected set; }

            #endregion // LocalMapping

            #endregion // Properties

            #region MemberMethods

            /// <summary>
            /// Create a new instance of <see cref="PublisherEL6910"/>.
            /// </summary>
            /// <param name="spn">The safety project.</param>
            /// <param name="tscEL6910">The EL6910 TSC.</param>
            public PublisherEL6910(SafetyProjectNode spn, TargetSystemConfigEL6910 tscEL6910)
                : base(spn, tscEL6910)
            {
                mTscEL6910 = tscEL6910;
                // Starts empty, so readers can iterate the list before any mapping is added.
                LocalMappings = new List<Mapping>();
            }

            #endregion // MemberMethods
        }

        #endregion // Publisher
    }
} // namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
