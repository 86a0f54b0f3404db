/*
 * Presents an output port as a shape whose links meet one connection point at the middle of its
 * right edge. It also supplies its own bounds rules and rebuilds three text decorators.
 * InitializeDecorators lets the base class build the decorator list first. Then
 * ReplaceTextDecorator swaps each named text decorator for a new one at a new position.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Shape of an output port: the mirror of <see cref="InPortShape"/>, wired on its right edge.
    /// </summary>
    [CLSCompliant(true)]
    public class OutPortShape : OutPortShapeBase
    {
        public OutPortShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(OutPortShapeBase.DomainClassId) : null, propertyAssignments)
        {
        }

        public OutPortShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public override bool HasConnectionPoints => true;

        /// <summary>
        /// Each read of the property returns a new rules object.
        /// </summary>
        public override BoundsRules BoundsRules => new OutPortShapeBoundRules();

        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            // This must run first: it fills the list that ReplaceTextDecorator searches, and
            // without it no name would be found and nothing would be replaced.
            base.InitializeDecorators(shapeFields, decorators);
            // The assigned variable and the online value stand outside on the right, the port
            // name inside on the left: the mirror of the input port.
            ReplaceTextDecorator(decorators, "AssignedVariable", f => new AssignedVariableTextField(f, MaxWidthAssignedVariableTextField), ShapeDecoratorPosition.OuterMiddleRight);
            ReplaceTextDecorator(decorators, "PortName", f => new NavigationTextField(f, false), ShapeDecoratorPosition.OuterMiddleLeft);
            ReplaceTextDecorator(decorators, "OnlineValue", f => new OnlineValueTextfield(f), ShapeDecoratorPosition.OuterMiddleRight);
        }

        /// <summary>
        /// The create delegate gets the existing field, so the new field is built from it. A name
        /// that is missing, or whose field is not a TextField, leaves the list unchanged.
        /// </summary>
        private static void ReplaceTextDecorator(IList<Decorator> decorators, string name, Func<TextField, TextField> create, ShapeDecoratorPosition position)
        {
            Decorator decorator = ShapeElement.FindDecorator(decorators, name);
            TextField textField = decorator != null ? decorator.Field as TextField : null;
            if (textField != null)
            {
                decorators.Remove(decorator);
                // The replacement is appended with a zero offset, so replaced decorators move to
                // the end of the list.
                decorators.Add(new ShapeDecorator(create(textField), position, PointD.Empty));
            }
        }

        public override void EnsureConnectionPoints(LinkShape link)
        {
            // The link argument is not read, so each link gets the same point; for a box at X 2, Y
            // 3, width 1, height 0.5 that is (3, 3.25).
            base.CreateConnectionPoint(new PointD(AbsoluteBoundingBox.Right, AbsoluteBoundingBox.Y + AbsoluteBoundingBox.Height / 2));
        }
    }
}
