namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Adds only the in-port rule to the generated base. A null store is passed on as a null
    /// partition instead of failing in this constructor.
    /// </summary>
    [CLSCompliant(true)]
    public class FBTof : FBTofBase
    {
        /// <summary>
        /// Defines Inporttype: SingleChannnelOneWay
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in port gets a new settings object bound to it, so all ports of this block
            // share one wiring rule.
            return new SingleChannelOneWayInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBTof domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBTof(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBTof domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBTof(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
