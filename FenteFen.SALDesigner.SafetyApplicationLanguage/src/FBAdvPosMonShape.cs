using System;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The domain class <see cref="FBAdvPosMonShape"/>.
	/// </summary>
    [CLSCompliant(true)]
	public class FBAdvPosMonShape : FBAdvPosMonShapeBase
	{

		/// <summary>
		/// Creates an instance of the <see cref="FBAdvPosMonShape"/> 
		/// domain class.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> in which to create the instance.</param>
		/// <param name="propertyAssignments">An array of <see cref="PropertyAssignment"/>
		/// objects specifying the property values for the new instance.
		/// </param>
		public FBAdvPosMonShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(FBAdvPosMonShapeBase.DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="FBAdvPosMonShape"/> 
		/// domain class.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> in which to create the instance.</param>
		/// <param name="propertyAssignments">An array of <see cref="PropertyAssignment"/>
		/// objects specifying the property values for the new instance.
		/// </param>
		public FBAdvPosMonShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
	}
}
