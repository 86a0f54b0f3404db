/*
 * Maps each model element to the diagram shape class that draws it, and wires connector shapes to
 * the node shapes of their two linked elements. When the framework configures a child shape, a
 * BinaryLinkShape takes a separate path: its source and target are looked up from the underlying
 * ElementLink's endpoints, limited to node shapes on this diagram, and then connected. Every other
 * child goes to the base implementation. The diagram always reports swimlanes, with Network as the
 * only creatable swimlane subject. It supports ports and paints a transparent background. The
 * style set and shape-field list are built on first access and cached in static fields shared by
 * every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// ShapeElement for the main diagram.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagram.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("263a9427-8cfd-47b4-9946-3df8738baec1")]
	public abstract partial class SafetyApplicationLanguageDiagramBase : Diagram
	{
		#region Creatable swimlane diagram elements
		/// <summary>
		/// Swimlane elements that can be created.
		/// </summary>
		public sealed override IEnumerable<DomainClassInfo> CreatableSwimLaneSubjects
			{
			get
			{
				// Yields a single domain class, Network, looked up in the store's domain data
				// directory each time the sequence is enumerated. CreateChildShape maps Network
				// elements to NetworkSwimLane.
				yield return this.Store.DomainDataDirectory.GetDomainClass(typeof(Network));
			}
		}
		#endregion


		#region StickyAction

		/// <summary>
		/// Backing field for StickyToolboxItemId. It is null until a caller sets it.
		/// </summary>
		private string stickyToolboxItemId;
		/// <summary>
		/// Backing field for ChangingMouseAction. It starts false and has no guard against being
		/// set from more than one place.
		/// </summary>
		private bool changingMouseAction;

		/// <summary>
		/// Sticky action ID
		/// </summary>
		protected string StickyToolboxItemId
		{
			get { return this.stickyToolboxItemId; }
			set { this.stickyToolboxItemId = value; }
		}

		/// <summary>
		/// Tells whether mouse action is being changed.
		/// </summary>			
		protected bool ChangingMouseAction
		{
			get { return this.changingMouseAction; }
			set { this.changingMouseAction = value; }
		}
		#endregion

		#region Mouse actions
		/// <summary>
		/// Holds one private mouse-action field per creation tool, plus the two connect actions for
		/// comment connectors and wired links. Each field holds a reference to its action object
		/// and defaults to null.
		/// </summary>
		private safeAdvPosMonCreateAction safeAdvPosMonCreateAction;
		private safeAndCreateAction safeAndCreateAction;
		private safeConnShutdownCreateAction safeConnShutdownCreateAction;
		private safeDecoupleCreateAction safeDecoupleCreateAction;
		private safeEdmCreateAction safeEdmCreateAction;
		private safeEstopCreateAction safeEstopCreateAction;
		private safeMonCreateAction safeMonCreateAction;
		private safeMutingCreateAction safeMutingCreateAction;
		private safeOpmodeCreateAction safeOpmodeCreateAction;
		private safeOrCreateAction safeOrCreateAction;
		private safeRsCreateAction safeRsCreateAction;
		private safeSrCreateAction safeSrCreateAction;
		private safeTofCreateAction safeTofCreateAction;
		private safeTonCreateAction safeTonCreateAction;
		private safeTon2CreateAction safeTon2CreateAction;
		private safeTwohandCreateAction safeTwohandCreateAction;
		private safeXorCreateAction safeXorCreateAction;
		private CommentCreateAction commentCreateAction;
		private NetworkCreateAction networkCreateAction;
		private safeAddCreateAction safeAddCreateAction;
		private safeCamMonitorCreateAction safeCamMonitorCreateAction;
		private safeCompareCreateAction safeCompareCreateAction;
		private safeCounterCreateAction safeCounterCreateAction;
		private safeDivCreateAction safeDivCreateAction;
		private safeEnvelopeCreateAction safeEnvelopeCreateAction;
		private safeLimitCreateAction safeLimitCreateAction;
		private safeLoadSensingCreateAction safeLoadSensingCreateAction;
		private safeMulCreateAction safeMulCreateAction;
		private safeSBTCreateAction safeSBTCreateAction;
		private safeScalingCreateAction safeScalingCreateAction;
		private safeSLICreateAction safeSLICreateAction;
		private safeSLI2CreateAction safeSLI2CreateAction;
		private safeSLPCreateAction safeSLPCreateAction;
		private safeSpeedCreateAction safeSpeedCreateAction;
		private safeSubCreateAction safeSubCreateAction;
		private safeViolationCNTCreateAction safeViolationCNTCreateAction;
		private CommentConnectorConnectAction commentConnectorConnectAction;
		private WiredLinkConnectAction wiredLinkConnectAction;
		#endregion


		/// <summary>
		/// Builds the style set once, on first access, and caches it in a static field. All
		/// instances of this class and its subclasses then share one StyleSet, including the
		/// transparent background brush set in InitializeResources.
		/// </summary>
		protected override StyleSet ClassStyleSet => _classStyleSet ?? (_classStyleSet = CreateClassStyleSet());

		/// <summary>
		/// Static, so it belongs to the type rather than to a diagram. It stays null until
		/// ClassStyleSet is read the first time.
		/// </summary>
		private static StyleSet _classStyleSet;

		#region Shape-field mapping
		/// <summary>
		/// Static cache filled on the first read of ShapeFields with the base's CreateShapeFields
		/// result. Every instance afterwards gets the same list object.
		/// </summary>
		private static IList<ShapeField> _shapeFields;
		/// <summary>
		/// Contains a ShapeField for each ShapeElement nested inside this diagram.
		/// </summary>
		public override IList<ShapeField> ShapeFields => _shapeFields ?? (_shapeFields = base.CreateShapeFields());

		#endregion

		#region Toolbox item filtering

		/// <summary>
		/// Gets all toolbox filter attributes for this diagram.
		/// </summary>
		public override ICollection TargetToolboxItemFilterAttributes
		{
			// Returns the toolboxFilters collection. The toolbox matches this collection against
			// each item's filter attributes to decide which items are offered while this diagram
			// is active.
			get { return toolboxFilters; }
		}
		#endregion

		#region Child shape creation

		#region SafetyApplicationLanguageDiagram overrides
		/// <summary>
		/// Every element gets a shape on this diagram.
		/// </summary>
		/// <param name="element">the model element.</param>
		/// <returns>true</returns>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			// Returns true with no filtering, so view fixup creates a shape for any element that
			// reaches this diagram. The element type then decides the shape in CreateChildShape.
			return true;
		}

		/// <summary>
		/// Associate ChildConfiguring with BinaryLinkShapes to make sure
		/// that a shape is actually connected to its model element
		/// before being displayed.
		/// </summary>
		/// <param name="child">the nested ShapeElement.</param>
		/// <param name="createdDuringViewFixup">true if the element was created during view-fixup.</param>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			// Only connectors get special handling. Anything that is not a BinaryLinkShape is
			// configured by the base and the method returns early.
			BinaryLinkShape shape = child as BinaryLinkShape;
			if (shape == null)
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
				return;
			}

			NodeShape sourceShape;
			NodeShape targetShape;
			// Link shapes skip the base call. Instead, their ends are resolved from the model link
			// so the connector is attached before it is shown.
			this.GetSourceAndTargetForConnector(shape, out sourceShape, out targetShape);
			// Either end may be null here, when the linked element has no node shape on this
			// diagram or the link has fewer or more than two endpoints.
			shape.Connect(sourceShape, targetShape);
		}

		/// <summary>
		/// Gets the source and target shapes for a connector that are within this diagram.
		/// </summary>
		/// <param name="connector">The connector to find the shapes for.</param>
		/// <param name="sourceShape">The source shape for the connector (child of this diagram) or null if none.</param>
		/// <param name="targetShape">The target shape for the connector (child of this diagram) or null if none.</param>
		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			// Both outputs start as null, so the following condition is always true. The ends are
			// therefore always taken from the mapped model element.
			sourceShape = null;
			targetShape = null;

			// The inner branches fill only the ends that are still null, so any end already found
			// would be kept.
			if (sourceShape == null || targetShape == null)
			{
				// If at least one was not found, get the shapes from
				// the mapped model element.
				NodeShape[] endShapes = this.GetEndShapesForConnector(connector);
				if (sourceShape == null)
				{
					// GetEndShapesForConnector always returns a two-entry array. Index 0 is the
					// source and index 1 is the target.
					sourceShape = endShapes[0];
				}
				if (targetShape == null)
				{
					targetShape = endShapes[1];
				}
			}
		}

		/// <summary>
		/// At least one of the end points of the connector is not in the 
		/// path, so get the source/target from the underlying element.
		/// </summary>
		/// <param name="connector"></param>
		/// <returns>An array of NodeShapes representing the source and target.</returns>
		private NodeShape[] GetEndShapesForConnector(BinaryLinkShape connector)
		{
			// When the connector's model element is not an ElementLink, both ends stay null and
			// the method returns { null, null }.
			ElementLink link = connector.ModelElement as ElementLink;
			NodeShape sourceShape = null;
			NodeShape targetShape = null;
			if (link != null)
			{
				ReadOnlyCollection<ModelElement> endpoints = link.LinkedElements;
				// Only links with exactly two linked elements are resolved. Any other count leaves
				// both ends null.
				if (endpoints.Count == 2)
				{
					// On a diagram, Diagram is the diagram itself. Comparing against it keeps only
					// shapes on this diagram, since one element can be shown on several diagrams.
					Diagram d = this.Diagram;
					// Takes the first presentation of the source element that is a NodeShape on
					// this diagram. Connector or foreign-diagram presentations are skipped.
					foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(endpoints[0]))
					{
						NodeShape nodeShape = pel as NodeShape;
						if (nodeShape!=null && nodeShape.Diagram == d)
						{
							sourceShape = nodeShape;
							break;
						}
					}
					// The target is resolved the same way from the second linked element. The two
					// ends are found independently, so one can be null while the other is set.
					foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(endpoints[1]))
					{
						NodeShape nodeShape = pel as NodeShape;
						if (nodeShape != null && nodeShape.Diagram == d)
						{
							targetShape = nodeShape;
							break;
						}
					}
				}
			}
			// Always returns two entries, source then target, either of which may be null.
			return new NodeShape[] { sourceShape, targetShape };
		}
		/// <summary>
		/// Tells whether the specified connector is mapped to the specified domain class.
		/// </summary>
		/// <param name="connector">the connector.</param>
		/// <returns>true if the connector is mapped (connected to the model).</returns>
		public override bool IsConnectorMappedToLink(BinaryLinkShape connector)
		{
			// A null connector throws ArgumentNullException before any type check.
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}
			// An exact type comparison, so only AssociationLink itself is reported as unmapped. A
			// subclass of it falls through to the base check.
			if(connector.GetType() == typeof(AssociationLink))
			{
				return false;
			}
			return base.IsConnectorMappedToLink(connector);
		}
		#endregion
		/// <summary>
		/// Creates the nested child shape corresponding to the specified element.
		/// </summary>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			// Tests run top to bottom and the first matching `is` check wins. A type that derives
			// from another listed type must be tested before it, or it will get the base type's
			// shape.
			if(element is FBCounter)
			{
				FBCounterShape createdShape = new FBCounterShape(this.Partition);
				if(createdShape!=null)
				{
					// Gives the new shape its DefaultSize so it appears at its declared dimensions
					// rather than an empty size. Every node-shape branch below does the same.
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSLI2)
			{
				FBSLI2Shape createdShape = new FBSLI2Shape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSBT)
			{
				FBSBTShape createdShape = new FBSBTShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSLP)
			{
				FBSLPShape createdShape = new FBSLPShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBEnvelope)
			{
				FBEnvelopeShape createdShape = new FBEnvelopeShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBAdd)
			{
				FBAddShape createdShape = new FBAddShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBCompare)
			{
				FBCompareShape createdShape = new FBCompareShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBDiv)
			{
				FBDivShape createdShape = new FBDivShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSLI)
			{
				FBSLIShape createdShape = new FBSLIShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBMul)
			{
				FBMulShape createdShape = new FBMulShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBScaling)
			{
				FBScalingShape createdShape = new FBScalingShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSub)
			{
				FBSubShape createdShape = new FBSubShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSpeed)
			{
				FBSpeedShape createdShape = new FBSpeedShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBLoadSensing)
			{
				FBLoadSensingShape createdShape = new FBLoadSensingShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBCamMonitor)
			{
				FBCamMonitorShape createdShape = new FBCamMonitorShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBViolationCNT)
			{
				FBViolationCNTShape createdShape = new FBViolationCNTShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBLimit)
			{
				FBLimitShape createdShape = new FBLimitShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBOr)
			{
				FBOrShape createdShape = new FBOrShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBTwohand)
			{
				FBTwohandShape createdShape = new FBTwohandShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBEdm)
			{
				FBEdmShape createdShape = new FBEdmShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBTon)
			{
				FBTonShape createdShape = new FBTonShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBSr)
			{
				FBSrShape createdShape = new FBSrShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBConnShutdown)
			{
				FBConnShutdownShape createdShape = new FBConnShutdownShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBOpmode)
			{
				FBOpmodeShape createdShape = new FBOpmodeShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBTof)
			{
				FBTofShape createdShape = new FBTofShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBTon2)
			{
				FBTon2Shape createdShape = new FBTon2Shape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBAnd)
			{
				FBAndShape createdShape = new FBAndShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBMon)
			{
				FBMonShape createdShape = new FBMonShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBMuting)
			{
				FBMutingShape createdShape = new FBMutingShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBEstop)
			{
				FBEstopShape createdShape = new FBEstopShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBXor)
			{
				FBXorShape createdShape = new FBXorShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			// AnalogFunctionBlock is tested after every specific FB type above. Any of those types
			// that also matched it has already returned its own shape.
			if(element is AnalogFunctionBlock)
			{
				AnalogFunctionBlockShape createdShape = new AnalogFunctionBlockShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBAdvPosMon)
			{
				FBAdvPosMonShape createdShape = new FBAdvPosMonShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBRs)
			{
				FBRsShape createdShape = new FBRsShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is FBDecouple)
			{
				FBDecoupleShape createdShape = new FBDecoupleShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			// Ports get their own shape classes. ParameterPort maps to ParamPortShape, which does
			// not follow the name pattern of the others.
			if(element is InPort)
			{
				InPortShape createdShape = new InPortShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is ParameterPort)
			{
				ParamPortShape createdShape = new ParamPortShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is OutPort)
			{
				OutPortShape createdShape = new OutPortShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is UserFunctionBlock)
			{
				UserFunctionBlockShape createdShape = new UserFunctionBlockShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is Network)
			{
				// A Network element becomes a NetworkSwimLane, the lane type matching the one
				// creatable swimlane subject and HasSwimlanes being true.
				NetworkSwimLane createdShape = new NetworkSwimLane(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			if(element is Comment)
			{
				CommentBoxShape createdShape = new CommentBoxShape(this.Partition);
				if(createdShape!=null)
				{
					createdShape.Size = createdShape.DefaultSize;
				}
				return createdShape;
			}
			// Connector shapes get no DefaultSize. Their placement comes from the ends attached in
			// OnChildConfiguring.
			if(element is WiredLink)
			{
				return new WiredLinkConnector(this.Partition);
			}
			// A link between a comment and a function block is drawn as a CommentLink.
			if (element is CommentReferencesFunctionBlockBases)
			{
				return new CommentLink(this.Partition);
			}
			// Any element not matched above gets whatever shape the base class creates for it.
			return base.CreateChildShape(element);
		}
		
		#endregion
		/// <summary>
		/// InitializeResources override
		/// </summary>
		/// <param name="classStyleSet">Style set to associate resource with.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base runs first so its default resources exist. The background brush override
			// below then replaces just that one entry.
			base.InitializeResources (classStyleSet);
			BrushSettings brushSettings = new BrushSettings();
			brushSettings.Color = Color.FromKnownColor(KnownColor.Transparent);
			// The diagram background is painted transparent. Because the style set is cached
			// statically, this applies to every diagram of this type.
			classStyleSet.OverrideBrush(DiagramBrushes.DiagramBackground, brushSettings);
		}
		#region Custom code for swimlanes
		/// <summary>
		/// Gets a value indicating whether the diagram has swimlanes.
		/// </summary>
		/// <returns>True if the diagram has swimlanes.</returns>
		public override bool HasSwimlanes
		{
			get
			{
				// Always true, telling the framework to lay out children in swimlanes.
				return true;
			}
		}

		/// <summary>
		/// Allows subclasses to add and initialize a factory that creates default swimlane
		/// elements.
		/// </summary>
		internal virtual void InitializeSwimlanes()
		{
			// no default swimlanes
		}

		/// <summary>
		/// Returns true, so the framework allows port shapes such as the InPort, OutPort and
		/// ParameterPort shapes created above to sit on node shapes.
		/// </summary>
		public override bool SupportsPorts => true;

		#endregion

	}
}
