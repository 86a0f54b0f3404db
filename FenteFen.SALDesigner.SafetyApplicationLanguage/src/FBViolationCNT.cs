namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Constructors forward a null store as a null partition to the generated base instead of
    /// failing here.
    /// </summary>
    [CLSCompliant(true)]
    public class FBViolationCNT : FBViolationCNTBase
    {
        /// <summary>
        /// Defines Inporttype: SingleChannnelOneWay and BreakContactOnly
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Only the port named exactly "Input" drops the break-contact-only restriction; every
            // other in port keeps it. Both rules are single channel one-way.
            if (inPort.PortName == "Input")
            {
                return new SingleChannelOneWayInPortSettings(inPort);
            }

            return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBViolationCNT domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBViolationCNT(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBViolationCNT domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBViolationCNT(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
