using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// ModelElement AliasPort 
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract partial class AliasPortBase : FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement
	{
	}
	/// <summary>
	/// DomainClass AliasPort 
	/// </summary>
	[CLSCompliant(true)]
	public partial class AliasPort : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPortBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AliasPort"/> class in the default partition/partition of the given Store, initialized with the provided propertyAssignments.
		/// </summary>
		/// <param name="store">Store where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties qualified by domain role name to initialize.</param>
		public AliasPort(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="AliasPort"/> class in the given partition/partition, initialized with the provided propertyAssignments.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties qualified by domain role name to initialize.</param>
		public AliasPort(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}
}
