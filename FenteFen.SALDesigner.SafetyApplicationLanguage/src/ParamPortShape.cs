namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Clr implementation class for ParamPortShape.
	/// </summary>
	[System.CLSCompliant(true)]
	public class ParamPortShape : ParamPortShapeBase
	{

		#region Constructors

		/// <summary>
		/// ParamPortShape Constructor; used when creating a new element.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public ParamPortShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(ParamPortShape.DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// ParamPortShape Constructor; used when creating a new element.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created. A partition is a part of a store.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
		public ParamPortShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		/// <summary>
		/// Override of DefaultSize.
		/// We omitted it from generated code. We need to set the default size of a port based on whether it's function block port or meta function block port
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Only ports on FBSLPBase and FBAdvPosMonBase blocks get fixed sizes; every other
				// port uses the base default.
				ParameterPort modelElement = ModelElement as ParameterPort;
				FunctionBlock functionBlock = modelElement != null ? modelElement.FunctionBlock : null;
				if (functionBlock != null)
				{
					if (functionBlock.GetDomainClass().Id == FBSLPBase.DomainClassId)
					{
						// Port numbers 15, 17 and 19 get a narrow 0.3-wide shape, while 14, 16 and
						// 18 get a wide 1.2-wide one for longer text.
						if (modelElement.PortNum == 15 || modelElement.PortNum == 17 || modelElement.PortNum == 19) // Instance Name, Internal Port
						{
							return new SizeD(0.3, 0.2);
						}
						else if (modelElement.PortNum == 14 || modelElement.PortNum == 16 || modelElement.PortNum == 18) // FB Comment, CRC, Entry Section Label
						{
							return new SizeD(1.2, 0.2);
						}
					}
					else if (functionBlock.GetDomainClass().Id == FBAdvPosMonBase.DomainClassId)
					{
						if (modelElement.PortNum == 2) // Entry Section Label
						{
							return new SizeD(1.5, 0.2);
						}
					}
				}
				return base.DefaultSize;
			}
		}

		/// <summary>
		/// Added to ensure manual bounds checking in ParamPortShapeBoundRules
		/// </summary>
		public override BoundsRules BoundsRules
		{
			get
			{
				// A new rules object is returned on each read, so the rules hold no state between
				// calls.
				return new ParamPortShapeBoundRules();
			}
		}

		/// <summary>
		/// A Tool Tip should be displayed from within VS Designer
		/// </summary>
		public override bool HasToolTip
		{
			get
			{
				// Shapes not bound to a ParameterPort show no tooltip, which matches
				// GetToolTipText returning null for them.
				return ModelElement is ParameterPort ? true : false;
			}
		}

		/// <summary>
		/// Get the Tool Tip Text for the shape
		/// </summary>
		/// <param name="item">The diagram item</param>
		/// <returns>The string to be displayed as tool tip</returns>
		public override string GetToolTipText(DiagramItem item)
		{
			ParameterPort outPortInstance = ModelElement as ParameterPort;
			if (outPortInstance == null)
			{
				return null;
			}

			List<string> lines = new List<string>();
			// Property Item Controls
			if (!outPortInstance.IsMetaPort)
			{
				lines.Add(outPortInstance.Name + ": " + outPortInstance.Timing);
			}
			else
			{
				lines.Add(outPortInstance.PortName + ": " + outPortInstance.Timing);
			}			
			// The comment line is added only when Notes has text, so a port without notes gets a
			// one-line tooltip.
			if (!String.IsNullOrEmpty(outPortInstance.Notes))
			{
				lines.Add("Comment: " + outPortInstance.Notes);
			}

			StringBuilder buffer = new StringBuilder();
			foreach (String line in lines)
			{
				buffer.AppendLine(line);
			}
			// Every line ends with a line break from AppendLine, so the text always ends with a
			// newline.
			return buffer.Length > 0 ? buffer.ToString() : null;
		}


		/// <summary>
		/// Makes the shape field text navigable
		/// </summary>
		/// <param name="shapeFields">The field to be replaced</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			TextField field = FindShapeField(shapeFields, "Value") as TextField;
			if (field != null)
			{
				// The Value field is replaced with a navigable copy, passing true, while the port
				// name below is built with false.
				shapeFields.Remove(field);
				TextField newField = new NavigationTextField(field, true);
				shapeFields.Add(newField);
			}
		}

		/// <summary>
		/// Removes rotation of portname according to its parent
		/// Overrides the base implementation
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			Decorator portNameDecorator = FindDecorator(decorators, "PortName");
            if (portNameDecorator != null)
            {
                TextField portNameShapeField = portNameDecorator.Field as TextField;
                if (portNameShapeField != null)
                {
                    decorators.Remove(portNameDecorator);
                    // The port name is placed outside the top centre with a 0.07 offset, so it
                    // does not turn with the parent block.
                    Decorator newDecorator = new ShapeDecorator(new NavigationTextField(portNameShapeField, false), ShapeDecoratorPosition.OuterTopCenter,
                        new PointD(0, 0.07)); 
                    decorators.Add(newDecorator);
                }
            }
		}

		/// <summary>
		/// Gets a list of port mode with respect to navigation principals
		/// </summary>
		/// <param name="direction">The desired direction</param>
		/// <returns>List of Ports</returns>
		public override List<ModelElement> GetNextPorts(ShapeNavigatorBase.NavigationDirection direction)
		{
			List<ModelElement> ports = null;
			int currentPortIdx;
			// This assumes the model element is a ParameterPort, as the cast result is used
			// without a null check.
			FunctionBlockBase functionBlock = (ModelElement as ParameterPort).FunctionBlockBase;
			switch (direction)
			{
				case ShapeNavigatorBase.NavigationDirection.Left:
					// Left and right move to the block's input or output ports, and return null
					// when the block has none.
					if (functionBlock.InPorts.Count > 0)
					{
						ports = new List<ModelElement>(functionBlock.InPorts); //Input port(s)
					}
					break;
				case ShapeNavigatorBase.NavigationDirection.Right:
					if (functionBlock.OutPorts.Count > 0)
					{
						ports = new List<ModelElement>(functionBlock.OutPorts); //Output port(s)
					}
					break;
				case ShapeNavigatorBase.NavigationDirection.Up:
					// Up keeps the parameter ports listed before the current one; for example,
					// from index 2 of 5, ports 0 and 1 remain.
					ports = new List<ModelElement>(functionBlock.ParameterPorts);
					currentPortIdx = ports.FindIndex(p => p.Id == ModelElement.Id);
					ports.RemoveRange(currentPortIdx, ports.Count - currentPortIdx);
					break;
				case ShapeNavigatorBase.NavigationDirection.Down:
					ports = new List<ModelElement>(functionBlock.ParameterPorts);
					currentPortIdx = ports.FindIndex(p => p.Id == ModelElement.Id);
					// Down keeps the ports after the current one; from index 2 of 5, ports 3 and 4
					// remain.
					ports.RemoveRange(0, currentPortIdx + 1);
					break;
				default:
					return null;
			}
			return ports;
		}

	}
}
