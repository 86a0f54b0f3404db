/*
 * Connects the division function block to its three rounding checkboxes, Floor, Ceil and Round,
 * and sets its in-port type. SetIcon stores a meta parameter port's Checkbox in the rounding
 * property whose domain id equals the port's SchematicPortId. AddIcon fills the Checkbox from that
 * property as 1 or 0. All in-ports use break-contact-only, single-channel, one-way settings.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    [CLSCompliant(true)]
    public class FBDiv : FBDivBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
        }

        public override void SetIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {

            // The cast only gates the update; the rounding flags are assigned on this instance,
            // and a non-FBDiv fb leaves everything unchanged.
            FBDiv oFB = fb as FBDiv;

            if (oFB != null)
            {
                // Only the matching flag is set. Checking Ceil does not clear Floor or Round here,
                // and any nonzero Checkbox counts as true.
                if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_FloorDomainPropertyId)
                {
                    this.DivisionRounding_Floor = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_CeilDomainPropertyId)
                {
                    this.DivisionRounding_Ceil = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_RoundDomainPropertyId)
                {
                    this.DivisionRounding_Round = Convert.ToBoolean(mParamp.Checkbox);
                }
            }
        }

        public override MetaParameterPort AddIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            FBDiv oFB = fb as FBDiv;

            if (oFB != null)
            {
                // This remains false for a port id that names none of the three rounding
                // properties, which then ends with Checkbox 0.
                bool newBoolValue = false;

                if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_FloorDomainPropertyId)
                {
                    newBoolValue = oFB.DivisionRounding_Floor;
                }
                else if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_CeilDomainPropertyId)
                {
                    newBoolValue = oFB.DivisionRounding_Ceil;
                }
                else if (mParamp.SchematicPortId == FBDivBase.DivisionRounding_RoundDomainPropertyId)
                {
                    newBoolValue = oFB.DivisionRounding_Round;
                }

                // Example: DivisionRounding_Floor true on the Floor port gives Checkbox 1.
                mParamp.Checkbox = Convert.ToInt16(newBoolValue);
            }

            // The port passed in comes back, modified in place when fb is an FBDiv.
            return mParamp;
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBDiv domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBDiv(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBDiv domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBDiv(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
