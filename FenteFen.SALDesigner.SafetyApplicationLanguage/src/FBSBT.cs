
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;

    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// FBSbT
    /// </summary>
    [CLSCompliant(true)]
    public class FBSBT : FBSBTBase
    {
        /// <summary>
        /// Defines Inporttype: BreakContactOnlySingleChannelOneWay and ImplicitSingleChannel
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // The split follows PortNum, not the name. Ports numbered below 6 are
            // break-contact-only one-way; 6 and every higher number are implicit single channel.
            // Renumbering ports moves them between the two rules.
            if (inPort.PortNum < 6)
            {
                return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
            }

            // Unlike FBSLP, no port below 6 is singled out, so port 4 stays one-way here.
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBSbT domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBSBT(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBSbT domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBSBT(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
