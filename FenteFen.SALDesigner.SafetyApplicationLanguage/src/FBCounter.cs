namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Constructors forward a null store as a null partition to the generated base.
    /// </summary>
    [CLSCompliant(true)]
    public class FBCounter : FBCounterBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Only the port named exactly "Reset" is implicit. Every other in port is
            // break-contact-only single channel, which, unlike most blocks here, is not one-way.
            if (inPort.PortName == "Reset")
            {
                // Uses the one-argument form, not the form taking false.
                return new ImplicitSingleChannelInPortSettings(inPort);
            }

            return new BreakContactOnlySingleChannelInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBCounter domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCounter(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBCounter domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBCounter(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
