namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Adds only the in-port rule to the generated base. A null store is passed on as a null
    /// partition.
    /// </summary>
    [CLSCompliant(true)]
    public class FBAdd : FBAddBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {

            // No port is singled out: every in port, by any name, is break-contact-only single
            // channel one-way.
            return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBAdd domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBAdd(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBAdd domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBAdd(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
