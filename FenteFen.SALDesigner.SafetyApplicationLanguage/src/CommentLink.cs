#region Using Directives

using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;


using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;
using GraphObject = Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region CommentLink class
	/// <summary>
	/// Link shape that represents the Comment instances on the diagram.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentLink.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentLink.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("2277ab00-914f-43c2-ab6e-4e9095bed39b")]
	public class CommentLink : BinaryLinkShape
	{
		#region Member variables
		/// <summary>
		/// Like AssociationLink, these caches are static and shared by every CommentLink.
		/// </summary>
		private static StyleSet classStyleSet;

		private static IList<ShapeField> shapeFields;

		private static IList<Decorator> decorators;
		#endregion //Member variables

		#region Constructor, domain properties
		/// <summary>
		/// Domain Class Id for CommentLink
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x2277AB00u, 0x914F, 0x43C2, 0xAB, 0x6E, 0x4E, 0x90, 0x95, 0xBE, 0xD3, 0x9B);
		
		/// <summary>
		/// CommentLink Constructor
		/// </summary>
		/// <param name="store">Store in which this element should be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for this element.</param>
		public CommentLink(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(CommentLink.DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// CommentLink Constructor
		/// </summary>
		/// <param name="partition">Partition in which this element should be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for this element.</param>
		public CommentLink(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Properties
		/// <summary>
		/// The StyleSet for this link.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is made once and reused, so the pen and brush overrides below
				// apply once to the whole class.
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// Returns <see cref="ShapeField"/>s on this link.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Raised when <see cref="Decorators"/> is accessed on an instance of this class.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Exposes the <see cref="IList{Decorator}"/> on this shape.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Decorators are built once for the class; the event is raised only on that
					// first build.
					decorators = CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds this decorator on this shape based on its decorator name. Decorator names are defined on
		/// a DomainModel using <see cref="DomainContextIdAttribute"/> on properties of type <see cref="Decorator"/>.
		/// Alternatively, they can also be added through <see cref="ShapeElement.InitializeDecorators"/>.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to find on this shape.</param>
		/// <returns>A <see cref="Decorator"/> instance or null if decorator was not found on this element.</returns>
		public static Decorator FindCommentLinkDecorator(string decoratorName)
		{
			// Returns null until some CommentLink instance has read Decorators.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion // Properties

		#region Overrides
		/// <summary>
		/// Called when this class is loaded by the DomainModel, allows you to set
		/// class-wide style properties.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			
			PenSettings lineSetting = new PenSettings();
			lineSetting.Color = Color.FromArgb(255, 113, 111, 110);
			// The decorator pen is overridden before width and dash are set, so only the line
			// becomes thin and dotted.
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, lineSetting);
			lineSetting.Width = .01f;
			// The dotted line is what tells a comment link apart from an association link, which
			// uses the same gray but a solid line.
			lineSetting.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, lineSetting);
			BrushSettings brushsetting = new BrushSettings();
			brushsetting.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, brushsetting);
		}

		/// <summary>
		/// Allows you to override RoutingStyle used when creating a new instance of a Link.
		/// </summary>
		[CLSCompliant(false)]
		protected override GraphObject.VGRoutingStyle DefaultRoutingStyle
		{
			get
			{
				// Comment links are drawn as straight segments instead of the default routed path.
				return GraphObject.VGRoutingStyle.VGRouteStraight;
			}
		}
		
		#endregion
	}
	#endregion
}
