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
    public class FBLimit : FBLimitBase
    {
        /// <summary>
        /// Defines Inporttype: BreakContactOnlySingleChannelOneWay and BreakContactOnlySingleChannel
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {

            // Only the port named exactly "AnalogIn" is one-way. Every other in port is
            // break-contact-only single channel without the one-way restriction. A renamed analog
            // port would fall to the second rule.
            if (inPort.PortName == "AnalogIn")
            {
                return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
            }

            return new BreakContactOnlySingleChannelInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBLimit domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBLimit(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBLimit domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBLimit(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
