/*
 * Ties the cam-monitor function block to its parameter checkboxes and in-port settings. SetIcon
 * copies a meta parameter port's Checkbox into ExcentricMode or PendulumMode and keeps the two
 * opposite. AddIcon goes the other way, loading the matching property into the Checkbox as 1 or 0.
 * Both methods find the property by comparing the port's SchematicPortId with the generated domain
 * property ids.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    [CLSCompliant(true)]
    public class FBCamMonitor : FBCamMonitorBase
    {
        /// <summary>
        /// Defines Inporttype: ImplicitSingleChannel
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in-port of this block gets implicit single-channel settings; the port itself
            // is not inspected.
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        public override void SetIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {

            // The cast only guards the update. When fb is not an FBCamMonitor nothing changes;
            // when it is, the values are written to this instance, not to oFB.
            FBCamMonitor oFB = fb as FBCamMonitor;

            if (oFB != null)
            {
                if (mParamp.SchematicPortId == FBCamMonitorBase.ExcentricModeDomainPropertyId)
                {
                    // The two modes are always set as opposites. Example: Checkbox 1 on the
                    // ExcentricMode port gives ExcentricMode true and PendulumMode false; Checkbox
                    // 0 gives the reverse. Any nonzero Checkbox counts as checked.
                    this.ExcentricMode = Convert.ToBoolean(mParamp.Checkbox);
                    this.PendulumMode = !Convert.ToBoolean(mParamp.Checkbox);

                }
                else if (mParamp.SchematicPortId == FBCamMonitorBase.PendulumModeDomainPropertyId)
                {
                    // This mirrors the branch above; a port id that matches neither property
                    // leaves both modes untouched.
                    this.PendulumMode = Convert.ToBoolean(mParamp.Checkbox);
                    this.ExcentricMode = !Convert.ToBoolean(mParamp.Checkbox);
                }

            }

        }

        public override MetaParameterPort AddIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            FBCamMonitor oFB = fb as FBCamMonitor;

            if (oFB != null)
            {
                // This stays false for a port that matches neither mode, so such a port ends with
                // Checkbox 0.
                bool newBoolValue = false;

                if (mParamp.SchematicPortId == FBCamMonitorBase.ExcentricModeDomainPropertyId)
                {
                    newBoolValue = oFB.ExcentricMode;
                }
                else if (mParamp.SchematicPortId == FBCamMonitorBase.PendulumModeDomainPropertyId)
                {
                    newBoolValue = oFB.PendulumMode;
                }

                mParamp.Checkbox = Convert.ToInt16(newBoolValue);
            }
            
            // The same port object is returned, updated in place, or unchanged when fb is not an
            // FBCamMonitor.
            return mParamp;
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBCamMonitor domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCamMonitor(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBCamMonitor domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCamMonitor(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
