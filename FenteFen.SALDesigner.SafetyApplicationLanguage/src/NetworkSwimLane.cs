using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Shape NetworkSwimLane presents a Network on the designer surface.
	/// </summary>
	[System.CLSCompliant(true)]
	public partial class NetworkSwimLane : NetworkSwimLaneBase
	{
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public NetworkSwimLane(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public NetworkSwimLane(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		/// <summary>
		/// The size <paramref name="shape"/> takes expanded: its width, and a height that reaches
		/// at least the bottom of the lowest shape nested in it (a collapsed lane keeps its blocks).
		/// </summary>
		public SizeD ExpandSize(NodeShape shape)
		{
			double height = shape.Bounds.Height;
			foreach (ShapeElement child in shape.NestedChildShapes)
			{
				height = System.Math.Max(height, child.Bounds.Bottom);
			}
			return new SizeD(shape.Bounds.Width, height);
		}

		/// <summary>
		/// The comment shapes on this lane's diagram whose comments refer to the lane's network.
		/// </summary>
		public List<ShapeElement> GetCommentsInNetwork()
		{
			Network network = this.ModelElement as Network;
			if (network == null || this.Diagram == null)
			{
				return new List<ShapeElement>();
			}
			return network.Comments
				.SelectMany(comment => PresentationViewsSubject.GetPresentation(comment).OfType<ShapeElement>())
				.Where(shape => shape.Diagram == this.Diagram)
				.ToList();
		}
	}
}
