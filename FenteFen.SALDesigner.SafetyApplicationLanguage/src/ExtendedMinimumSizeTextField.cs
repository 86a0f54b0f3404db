using System;
using System.Drawing;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// This specialized TextField enhances TextFieldS to allow setting the minimum shape width by character size plus a small arbitrary extra width.
    /// </summary>
    [CLSCompliant(false)]
    public class ExtendedMinimumSizeTextField : NavigationTextField
    {
        /// <summary>
        /// The default of 1.0 adds the width of one font-size unit to the minimum width.
        /// </summary>
        private const double DefaultExtraWidthInCharacters = 1.0;

        /// <summary>
        /// Holds the extra width to add to the minimum size.
        /// </summary>
        private double mExtraWidthInCharacters;

        /// <summary>
        /// Gets the extra width added to the minimum size.
        /// </summary>
        /// <value>The extra width added to the minimum size.</value>
        public double ExtraWidthInCharacters
        {
            get { return this.mExtraWidthInCharacters; }
            // Only internal code can change the value. Negative values are rejected, matching the
            // constructor check.
            internal set
            {
                if (value < 0.0)
                    throw new ArgumentException(ErrorLists.ExtendedMinimumSizeTextField_ExtraWidthInCharacters);

                this.mExtraWidthInCharacters = value;
            }
        }

        /// <summary>
        /// Ctor for ExtendedMinimumSizeTextField.  Sets the extra width to character size plus 1.0.
        /// </summary>
        public ExtendedMinimumSizeTextField(string fieldName)
            : this(fieldName, DefaultExtraWidthInCharacters)
        {
        }

        /// <summary>
        /// Ctor for ExtendedMinimumSizeTextField.
        /// </summary>
        /// <param name="fieldName">The Name of the field.  Every ShapeField in a NestedChildShape must have a unique name.</param>
        public ExtendedMinimumSizeTextField(string fieldName, double extraWidthInCharacters)
            : base(fieldName)
        {
            if (extraWidthInCharacters < 0.0)
                throw new ArgumentException(ErrorLists.ExtendedMinimumSizeTextField_ExtendedMinimumSizeTextFieldCtorNegativeNotAllowed);

            this.mExtraWidthInCharacters = extraWidthInCharacters;
        }

        /// <summary>
        /// Gets the minimum <see cref="Microsoft.VisualStudio.Modeling.Diagrams.SizeD"/> for the specified <paramref name="parentShape"/>.
        /// </summary>
        /// <param name="parentShape">A <see cref="Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement"/> that owns this <see cref="Microsoft.VisualStudio.Modeling.Diagrams.ShapeField"/>.</param>
        /// <returns>The <see cref="Microsoft.VisualStudio.Modeling.Diagrams.SizeD"/>.</returns>
        public override SizeD GetMinimumSize(ShapeElement parentShape)
        {
            SizeD size = base.GetMinimumSize(parentShape);

            if (this.GetAutoSize(parentShape))
            {
                string displayText = this.GetDisplayText(parentShape);
                if (displayText != null && displayText.Length > 0)
                {
                    // GetFont returns the font held by the style set, which stays owned by the
                    // style set and is not disposed here.
                    Font font = this.GetFont(parentShape);
                    size.Width += font.Size * this.mExtraWidthInCharacters;
                }
            }

            return size;
        }
    }
}
