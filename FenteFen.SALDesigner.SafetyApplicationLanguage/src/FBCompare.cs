/*
 * Adapts the compare function block to its three compare-mode checkboxes and sets its in-port
 * type. SetIcon writes a meta parameter port's Checkbox into the compare-mode property whose
 * domain id equals the port's SchematicPortId. AddIcon reads that same property back into the
 * Checkbox as 1 or 0. Every in-port is given unchangeable single-channel settings.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    [CLSCompliant(true)]
    public class FBCompare : FBCompareBase
    {
        /// <summary>
        /// Defines Inporttype: UnchangeableSingleChannel
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            return new UnchangeableSingleChannelInPortSettings(inPort);
        }

        public override void SetIcon(MetaParameterPort mParamp, FunctionBlock fb) {
            
            // The cast is only a guard: values are written to this instance, and nothing happens
            // when fb is not an FBCompare.
            FBCompare oFB = fb as FBCompare;

            if (oFB != null) {
                // Only the property whose id matches is changed, and the other two modes keep
                // their values, so nothing here keeps the modes exclusive. Any nonzero Checkbox
                // means true.
                if (mParamp.SchematicPortId == FBCompareBase.CompareMode_1oo2DomainPropertyId) {
                    this.CompareMode_1oo2 = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == FBCompareBase.CompareMode_2oo3DomainPropertyId) {
                    this.CompareMode_2oo3 = Convert.ToBoolean(mParamp.Checkbox);
                }
                else if (mParamp.SchematicPortId == FBCompareBase.CompareMode_3oo5DomainPropertyId) {
                    this.CompareMode_3oo5 = Convert.ToBoolean(mParamp.Checkbox);
                }
            }
        }

        public override MetaParameterPort AddIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            FBCompare oFB = fb as FBCompare;

            if (oFB != null)
            {
                // This is the value for an id that matches none of the three modes, so such a port
                // has its Checkbox cleared to 0.
                bool newBoolValue = false;

                if (mParamp.SchematicPortId == FBCompareBase.CompareMode_1oo2DomainPropertyId)
                {
                    newBoolValue = oFB.CompareMode_1oo2;
                }
                else if (mParamp.SchematicPortId == FBCompareBase.CompareMode_2oo3DomainPropertyId)
                {
                    newBoolValue = oFB.CompareMode_2oo3;
                }
                else if (mParamp.SchematicPortId == FBCompareBase.CompareMode_3oo5DomainPropertyId)
                {
                    newBoolValue = oFB.CompareMode_3oo5;
                }

                // Example: CompareMode_2oo3 true on the 2oo3 port gives Checkbox 1; false gives 0.
                mParamp.Checkbox = Convert.ToInt16(newBoolValue);
            }

            // The object passed in is returned, changed in place or, when fb is not an FBCompare,
            // untouched.
            return mParamp;
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBCompare domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCompare(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBCompare domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCompare(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
