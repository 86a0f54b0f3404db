/*
 * Draws a text field whose horizontal and vertical text placement follow a ContentAlignment value
 * stored in a domain property of the shape being drawn. The constructor binds the field to that
 * property, rejecting a null property or one of another type. GetStringFormat then reads the value
 * for each shape and splits it into the two StringAlignment settings through the two private
 * mappers.
 */
using System;
using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class AligningTextField : ExtendedTextField
    {
        public DomainPropertyInfo AlignmentDomainProperty
        {
            get;
            private set;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null property and ArgumentException when the property
        /// type is not ContentAlignment, so the value read in GetStringFormat has the type it is
        /// cast to.
        /// </summary>
        public AligningTextField(string fieldName, DomainPropertyInfo alignmentDomainProperty)
            : base(fieldName)
        {
            if (alignmentDomainProperty == null)
            {
                throw new ArgumentNullException("alignmentDomainProperty");
            }

            Type alignmentPropertyType = typeof(ContentAlignment);
            if (alignmentDomainProperty != null && alignmentDomainProperty.PropertyType != alignmentPropertyType)
            {
                /// {0} - alignment property type typeof(...)
                throw new ArgumentException(
                    String.Format(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.AligningTextField_AlighingTextFieldCtorProperties, alignmentPropertyType),
                    "alignmentDomainProperty"
                    );
            }

            this.AlignmentDomainProperty = alignmentDomainProperty;
        }

        public override StringFormat GetStringFormat(ShapeElement parentShape)
        {
            StringFormat format = base.GetStringFormat(parentShape);
            // The alignment is applied only when the shape's domain class is, or derives from, the
            // class that owns the property; for other shapes, or a null shape, the base format is
            // returned unchanged.
            if (AlignmentDomainProperty != null && parentShape != null && parentShape.GetDomainClass().IsDerivedFrom(AlignmentDomainProperty.DomainClass.Id))
            {
                ContentAlignment align = (ContentAlignment)AlignmentDomainProperty.GetValue(parentShape);

                // Example: BottomRight gives Alignment Far and LineAlignment Far, while MiddleLeft
                // gives Near and Center.
                format.Alignment = GetAlignment(align);
                format.LineAlignment = GetLineAlignment(align);
            }
            return format;
        }

        /// <summary>
        /// Maps the column part of the value: Left to Near, Center to Center, Right to Far; any
        /// value outside the nine named members keeps the Center default.
        /// </summary>
        private StringAlignment GetAlignment(ContentAlignment align)
        {
            StringAlignment a = StringAlignment.Center;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    a = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    a = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    a = StringAlignment.Far;
                    break;
            }
            return a;
        }

        /// <summary>
        /// Maps the row part the same way: Top to Near, Middle to Center, Bottom to Far, with
        /// Center for unmatched values.
        /// </summary>
        private StringAlignment GetLineAlignment(ContentAlignment align)
        {
            StringAlignment a = StringAlignment.Center;
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    a = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    a = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    a = StringAlignment.Far;
                    break;
            }
            return a;
        }
    }
}
