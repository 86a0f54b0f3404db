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
    public class FBXor : FBXorBase
    {
        /// <summary>
        /// Defines Inporttype: DualChannelActiveDeactive
        /// </summary>
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // No port is singled out: every in port gets a dual channel active/deactive settings
            // object of its own.
            return new DualChannelActiveDeactiveInPortSettings(inPort);
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBXor domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBXor(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBXor domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBXor(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
