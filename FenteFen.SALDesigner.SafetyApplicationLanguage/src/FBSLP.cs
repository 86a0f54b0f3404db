
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// FBSLP
    /// </summary>
    [System.CLSCompliant(true)]
    public class FBSLP : FBSLPBase
    {

        /// <summary>
        /// Rules follow PortNum, not the port name, so renumbering ports changes which rule
        /// applies.
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Ports numbered below 6 are break-contact only, and 4 is the one among them not
            // limited to one-way. Ports 6 and above are implicit single channel.
            if (inPort.PortNum < 6)
            {
                if (inPort.PortNum == 4)
                {
                    return new BreakContactOnlySingleChannelInPortSettings(inPort);
                }
                else
                {
                    return new BreakContactOnlySingleChannelOneWayInPortSettings(inPort);
                }
            }

            // Any port numbered 6 or higher, with no upper bound, lands here.
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBSlP domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBSLP(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }

        /// <summary>
        /// FBSlP domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBSLP(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
