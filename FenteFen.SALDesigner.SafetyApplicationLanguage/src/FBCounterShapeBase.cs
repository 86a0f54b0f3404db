using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MSD = Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public abstract partial class FBCounterShapeBase
	{
        /// <summary>
        /// Performs bounds fixup for a ShapeElement. Only performed once, on the very first call.
        /// <param name = "fixupState">Kind of fixup</param>
        /// <param name = "iteration">The number of times ShapeElement.OnBoundsFixup
        /// has been called, including this call.</param>
        /// <param name = "createdDuringViewFixup">true if this DiagramItem was created
        /// during view fixup when the document was loaded.</param>
        /// </summary>
		public override void OnBoundsFixup( MSD.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup )
		{
			// The base fixup runs first so the shape's own bounds are settled before host shapes
			// are placed relative to them.
			base.OnBoundsFixup( fixupState, iteration, createdDuringViewFixup );
			
			// initialization
			if ( iteration == 0 )
			{
				// reposition all decorator host shapes (if they have changed size)
				foreach ( MSD.Decorator decorator in this.Decorators )
				{
					// Decorators that need no host shape are drawn directly on this shape and have
					// nothing to reposition.
					if ( decorator.RequiresHost )
					{
						decorator.RepositionHostShape( decorator.GetHostShape( this ) );
					}
				}
			}
		}
	}
}
