/*
 * Decides whether a device is the intended target by requiring every condition in a list of CoE
 * conditions to match. The conditions are checked through the communicator and SDO information
 * interfaces that are passed in.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    using System.Collections.Generic;
    using System.Linq;

    internal class TargetIdentifier
    {
        public List<CoeCondition> TargetIdentificationConditions { get; set; }

        public TargetIdentifier()
        {
            this.TargetIdentificationConditions = new List<CoeCondition>();
        }

        public bool Match(ICoeCommunicator coeCommunicator, ICoeSdoInformation coeSdoInformation)
        {
            bool result = false;

            // A null or empty list yields false, so a target with no conditions never matches.
            if (this.TargetIdentificationConditions != null && this.TargetIdentificationConditions.Any())
            {
                result = true;

                foreach(var targetIdentificationConditions in this.TargetIdentificationConditions)
                {
                    // Short-circuit AND: once one condition fails, result stays false and the
                    // remaining conditions are not evaluated. For example, with three conditions
                    // where the first fails, the other two never call Match.
                    result = result && targetIdentificationConditions.Match(coeCommunicator, coeSdoInformation).IsMatch();
                }
            }

            return result;
        }
    }
}
