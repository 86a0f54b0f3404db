using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Image field of the load sensing block's table icon: a click opens the block's table of
    /// values instead of toggling a property.
    /// </summary>
    public class ClickToShowTableImageField : ImageField
    {
        public ClickToShowTableImageField(ImageField toReplace)
            : base(toReplace.Name, toReplace.DefaultImage)
        {
            this.DefaultFocusable = true;
        }

        public override void OnClick(DiagramPointEventArgs e)
        {
            base.OnClick(e);
            ShapeElement shape = e.HitDiagramItem.Shape;
            FBLoadSensing fb = shape != null ? shape.ModelElement as FBLoadSensing : null;
            if (fb != null)
            {
                fb.GetTableValue(fb);
                e.Handled = true;
            }
        }
    }
}
