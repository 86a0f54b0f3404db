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
    public class FBAdvPosMon : FBAdvPosMonBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {

            // Only the port named exactly "Restart" is implicit. Every other in port, including
            // any added later, is break-contact-only single channel one-way.
            if (inPort.PortName == "Restart")
            {
                return new ImplicitSingleChannelInPortSettings(inPort, false);
            }

            return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBAdvPosMon domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBAdvPosMon(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBAdvPosMon domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBAdvPosMon(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
