// Stand-in for the DSL Tools modeling framework (not served by any registry): copy, paste and
// merge on a diagram, done by the model's element operations in the diagram's partition; a merge
// onto a shape goes into the shape's subject.
using System;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	public class DesignSurfaceElementOperations : ElementOperations
	{
		public DesignSurfaceElementOperations(IServiceProvider serviceProvider, Diagram diagram)
			: base(serviceProvider, diagram.Partition)
		{
			this.Diagram = diagram;
		}

		public Diagram Diagram { get; private set; }

		/// <summary>A paste onto a shape (the selected lane, the diagram) goes into the shape's subject.</summary>
		protected override ModelElement MergeTarget(ModelElement targetElement)
		{
			PresentationElement shape = targetElement as PresentationElement;
			return shape != null && shape.ModelElement != null ? shape.ModelElement : targetElement;
		}
	}
}
