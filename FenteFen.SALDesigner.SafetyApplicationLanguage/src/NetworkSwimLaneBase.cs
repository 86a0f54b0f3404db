#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Shape NetworkSwimLane is used to present the Network on the designer surface.
	/// </summary>
	[System.CLSCompliant(true)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkSwimLane.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkSwimLane.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DomainObjectId("3820032a-46f0-4b3a-a063-d98c004f54e9")]
	public abstract class NetworkSwimLaneBase : global::Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneShape
	{
		#region Constructor
		
		/// <summary>
		/// NetworkSwimLane domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(941622058, ((short)(18160)), ((short)(19258)), ((byte)(160)), ((byte)(99)), ((byte)(217)), ((byte)(140)), ((byte)(0)), ((byte)(79)), ((byte)(84)), ((byte)(233)));

		/// <summary>
		/// Initializes a new instance of NetworkSwimLane
		/// </summary>
		/// <param name="partition">Partition where NetworkSwimLane instance should be created.</param>
		/// <param name="propertyAssignments">New element property assignments.</param>
		protected NetworkSwimLaneBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Attached styles

		/// <summary>
		/// Return ClassStyleSet for this shape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// Each shape class keeps its own static cache, so this style set is separate from
				// the port shape's and is shared by every NetworkSwimLane.
				StyleSet classStyleSet = NetworkSwimLaneBase.classStyleSet;
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
					NetworkSwimLaneBase.classStyleSet = classStyleSet;
				}
				return classStyleSet;
			}
		}
		
		#endregion
		
		#region Shape fields

		/// <summary>
		/// Returns list of shape fields.
		/// </summary>
		public override global::System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			get
			{
				// Created on first access and shared by all swimlanes of this class.
				global::System.Collections.Generic.IList<ShapeField> shapeFields = NetworkSwimLaneBase.shapeFields;
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
					NetworkSwimLaneBase.shapeFields = shapeFields;
				}
				return shapeFields;
			}
		}
		#endregion
		
		#region Decorators
		
		private static global::System.EventHandler DecoratorsInitializedEvent;
		
		/// <summary>
		/// DecoratorsInitialized event is raised when decorators collection is initialized.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized
		{
			add
			{
				DecoratorsInitializedEvent += value;
			}
			remove
			{
				DecoratorsInitializedEvent -= value;
			}
		}
		
		/// <summary>
		/// Returns list of shape decorators.
		/// </summary>
		public override global::System.Collections.Generic.IList<Decorator> Decorators
		{
			get
			{
				// The event fires only when the shared list is first built, once per class rather
				// than per lane.
				global::System.Collections.Generic.IList<Decorator> decorators = NetworkSwimLaneBase.decorators;
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					NetworkSwimLaneBase.decorators = decorators;
					if (DecoratorsInitializedEvent != null)
					{
						DecoratorsInitializedEvent(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Helper method to find decorator by decorator name.
		/// </summary>
		/// <param name="decoratorName">Decorator name.</param>
		/// <returns>NetworkSwimLane decorator corresponding to the decorator name, null if not found.</returns>
		public static Decorator FindNetworkSwimLaneDecorator(string decoratorName)
		{
			// Returns null if no lane has read Decorators yet, because this helper does not build
			// the list itself.
			global::System.Collections.Generic.IList<Decorator> decorators = NetworkSwimLaneBase.decorators;
			if (decorators == null)
			{
				return null;
			}
			return NetworkSwimLaneBase.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// OnInitialize is called after shape construction and after establishing links to model element and presentation diagram, but before it is initialized by model and presentation data in OnInitialize processing pass.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		#region Size computation

		/// <summary>
		/// Returns the default shape size in inches.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The default size is 1 inch wide by 2 inches tall; ShouldAutoPlaceChildShapes can
				// grow the lane to fit its children.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(1d, 2d);
			}
		}
		
		#endregion
		#region Layout

		/// <summary>
		/// Defines alignment of the swimlane shape. Override this property to define orientation:
		/// * SwimlaneAlignment.Horizontal for horizontal swimlane orientation where swimlanes are stacked vertically.
		/// * SwimlaneAlignment.Vertical for vertical swimlane orientation where swimlanes are stacked horizontally.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneAlignment Alignment
		{
			get
			{
				// Horizontal lanes are stacked vertically, one network per row.
				return SwimlaneAlignment.Horizontal;
			}
		}

		/// <summary>
		/// Whether to forward drop events to containing shape rather than this shape when user drags something over surface of this shape.
		/// </summary>
		public override bool ForwardDragDropToParent
		{
			get
			{
				// Returning false means items dropped on the lane are handled by the lane itself
				// rather than by the diagram around it.
				return false;
			}
		}
		#endregion
		
		#region Styles and resources

		/// <summary>
		/// Initialize element's class styles and resources like pens and brushes. Called once before creation of instances of the class.
		/// </summary>
		/// <param name="classStyleSet">Class style set to add resources to.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings swimlaneSeparatorPen = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			swimlaneSeparatorPen.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Gray);
			swimlaneSeparatorPen.DashStyle = global::System.Drawing.Drawing2D.DashStyle.Solid;
			swimlaneSeparatorPen.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.SwimlaneSeparator, swimlaneSeparatorPen);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings swimlaneHeaderBackgroundBrush = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			// Transparent header and body brushes let the diagram background show through, so only
			// the gray separator pen marks the lane edges.
			swimlaneHeaderBackgroundBrush.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Transparent);
			classStyleSet.OverrideBrush(DiagramBrushes.SwimlaneHeaderBackground, swimlaneHeaderBackgroundBrush);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings shapeBackgroundBrush = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			shapeBackgroundBrush.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Transparent);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, shapeBackgroundBrush);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings shapeTextBold8FontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			shapeTextBold8FontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// 0.11111111 inch is 8 points at 72 points per inch, matching the "ShapeTextBold8" id
			// used by NetworkName.
			shapeTextBold8FontSettings.Size = 0.11111111f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, shapeTextBold8FontSettings);
		}
		#endregion
		
		#region ShapeFields implementation				

		/// <summary>
		/// Create shape field objects and add to shapeFields list.
		/// </summary>
		/// <param name="shapeFields">List to add shape fields to.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<ShapeField> shapeFields)
		{
			// NetworkName has to be added here before InitializeDecorators runs, because the
			// decorator looks the field up by name.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField nameShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("NetworkName");
			nameShapeField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("NetworkSwimLaneNetworkNameDefaultText");
			nameShapeField.DefaultFocusable = true;
			nameShapeField.DefaultAutoSize = true;
			nameShapeField.AnchoringBehavior.MinimumHeightInLines = 1;
			nameShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			nameShapeField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			nameShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(nameShapeField);
		}
		#endregion
		
		#region Decorators implementation
		/// <summary>
		/// Create decorator objects for this shape.
		/// </summary>
		/// <remarks>We create decorators in this method because decorators can contain references to shape fields.</remarks>
		/// <param name="shapeFields">List of shape fields to use.</param>
		/// <param name="decorators">List to add decorators to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<ShapeField> shapeFields, global::System.Collections.Generic.IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			// The name is inset from the top-left corner by 0.55 inch horizontally and 0.07 inch
			// vertically.
			Decorator textDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "NetworkName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.55, 0.07));
			decorators.Add(textDecorator);
		}
		#endregion

		/// <summary>
		/// This shape will be automatically resized to contain other shapes, which will be automatically placed if you use PlaceChildShapes when you add them.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			get
			{
				// Returning true lets the lane resize to fit its child shapes and place them
				// automatically when PlaceChildShapes is used.
				return true;
			}
		}
		#region Static fields
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		private static global::System.Collections.Generic.IList<Decorator> decorators;
		#endregion
	}
}
#pragma warning restore 1591
