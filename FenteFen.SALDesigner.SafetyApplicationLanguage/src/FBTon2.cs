namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Constructors match the other blocks: a null store becomes a null partition for the generated
    /// base.
    /// </summary>
    [CLSCompliant(true)]
    public class FBTon2 : FBTon2Base
    {
        /// <summary>
        /// Enable is matched by exact, case-sensitive name. Any other port, including one renamed
        /// away from Enable, falls through to the single channel one-way rule.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            if (inPort.PortName == "Enable") {
                return new ImplicitSingleChannelInPortSettings(inPort, false);
            }

            return new SingleChannelOneWayInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBTon2 domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBTon2(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBTon2 domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBTon2(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
