/*
 * A StackPanel that, when it holds exactly one non-null child, reports that child's MinWidth and
 * MinHeight as its desired size and stretches the child to whatever size the panel is arranged at.
 * With zero or several children it behaves like a plain StackPanel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf
{
    /// <summary>
    /// Supports sizing of an element, even when it is within a ScrollViewer. 
    /// </summary>
    /// <remarks>
    /// Must contain exatly one child element.
    /// If so, this wrapper size it respecting MinHeight and MinWidth properties.
    /// </remarks>
    public class ListViewWithinScrollViewerImprovingPanel : StackPanel
    {
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);

            UIElement child = this.GetChild();

            if (null != child)
            {
                double minWidth = (double)child.GetValue(MinWidthProperty);
                // Only a positive minimum replaces the measured size. When a minimum is set, the
                // desired size in that dimension is the minimum even if the content is larger; a
                // minimum of 0 keeps the StackPanel's value.
                if (0 < minWidth)
                {
                    size.Width = minWidth;
                }

                double minHeight = (double)child.GetValue(MinHeightProperty);
                if (0 < minHeight)
                {
                    size.Height = minHeight;
                }
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size size = new System.Windows.Size(finalSize.Width, finalSize.Height);

            UIElement child = this.GetChild();

            if (null != child)
            {
                // SetCurrentValue sets the child's Width and Height without replacing any binding
                // or style on them. The child is then placed at the panel's origin with the full
                // final size.
                child.SetCurrentValue(HeightProperty, size.Height);
                child.SetCurrentValue(WidthProperty, size.Width);
                child.Arrange(new Rect(new Point(0, 0), size));
            }
            else
            {
                size = base.ArrangeOverride(finalSize);
            }

            return size;
        }

        private UIElement GetChild()
        {
            UIElement child = null;
            if (null != this.Children && 1 == this.Children.Count && null != this.Children[0])
            {
                child = this.Children[0];
            }
            return child;
        }
    }
}
