/*
 * Holds one named step with its resource, retry count and the action and next step used on success
 * or on failure. IsValid checks a step is complete, and NextSteps yields the step names it can
 * branch to.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal class EfwStep
    {
        private string mDisplayName;

        public string Name { get; private set; }

        public string DisplayName
        {
            get
            {
                // Falls back to Name until a display name is set; setting null restores the
                // fallback.
                return (this.mDisplayName ?? this.Name);
            }

            set
            {
                this.mDisplayName = value;
            }
        }

        public ushort AutoRetries { get; set; }

        public bool UpdateAsicEeprom { get; set; }

        public string ResourceName { get; set; }

        public EfwStepAction FailureAction { get; set; }

        public string FailureNextStep { get; set; }

        public EfwStepAction SuccessAction { get; set; }

        public string SuccessNextStep { get; set; }

        public EfwStep(string name)
        {
            this.Name = name;
        }

        public bool IsValid()
        {
            // A failure next step is always required, but a success next step only when
            // SuccessAction is not Success.
            return ((!string.IsNullOrWhiteSpace(this.Name)
                        && !string.IsNullOrWhiteSpace(this.ResourceName)
                        && !string.IsNullOrWhiteSpace(this.FailureNextStep))
                    && (this.FailureAction != EfwStepAction.Unknown)
                    && (this.SuccessAction != EfwStepAction.Unknown)
                    && ((EfwStepAction.Success == this.SuccessAction) || !string.IsNullOrWhiteSpace(this.SuccessNextStep)));
        }

        internal IEnumerable<string> NextSteps()
        {
            // A branch whose action is Success yields nothing even if a name is set; only null
            // names are skipped, not whitespace.
            if (SuccessNextStep != null && EfwStepAction.Success != SuccessAction)
            {
                yield return SuccessNextStep;
            }

            if (FailureNextStep != null && EfwStepAction.Success != FailureAction)
            {
                yield return FailureNextStep;
            }
        }
    }
}
