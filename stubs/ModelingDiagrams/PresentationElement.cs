// Stand-in for the DSL Tools modeling framework (not served by any registry): presentation
// elements, the base of everything drawn for a model element.
using System;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	[DomainModelOwner(typeof(CoreDesignSurfaceDomainModel))]
	[DomainObjectId("f0c8f79e-9291-4796-a21d-7a2351aa01f9")]
	public abstract class PresentationElement : ModelElement
	{
		public static new readonly Guid DomainClassId = new Guid("f0c8f79e-9291-4796-a21d-7a2351aa01f9");

		protected PresentationElement(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The model element this presentation shows (its subject).</summary>
		public virtual ModelElement ModelElement
		{
			get { return PresentationViewsSubject.GetSubject(this); }
			set { PresentationViewsSubject.SetSubject(this, value); }
		}

		public ModelElement Subject
		{
			get { return this.ModelElement; }
			set { this.ModelElement = value; }
		}

		/// <summary>Makes <paramref name="subject"/> the model element shown by this presentation.</summary>
		public void Associate(ModelElement subject)
		{
			this.ModelElement = subject;
		}
	}
}
