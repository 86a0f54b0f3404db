// Stand-in for the DSL Tools modeling framework (not served by any registry): copy, paste and
// merge on a diagram, done by the model's element operations in the diagram's partition.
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
	}
}
