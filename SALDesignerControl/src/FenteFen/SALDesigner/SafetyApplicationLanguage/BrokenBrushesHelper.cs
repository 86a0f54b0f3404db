/*
 * Creates the brushes that mark broken references: a solid broken colour, a brush split sharply
 * between the broken colour and a background colour, and a tiled diagonal stripe brush.
 * CreateBrokenBrush is the public entry point and always splits at the middle. The stripe brush
 * layers a stripe overlay on a solid background inside one square tile, 32 units wide by default.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  public static class BrokenBrushesHelper
  {
    public static readonly Color BrokenColor = Color.FromArgb(255, 255, 160, 122); // #FFa07a Cute. Good for Dark and light themes.
    public static readonly Brush BrokenBrush = new SolidColorBrush(BrokenColor);


    /// <summary>
    /// Example: for white, the brush shows the broken colour from 0 to 0.5 of the width and white
    /// from 0.5 to 1.
    /// </summary>
    public static Brush CreateBrokenBrush(Color backgroundColor)
    {
      return CreateSplittedBrush(backgroundColor,
                                 BrokenColor,
                                 0.5);
    }

    private static Brush CreateSplittedBrush(Color backgroundColor,
                                             Color foregroundColor,
                                             double foregroundRatio)
    {
      // Ratios of 0.1 or less and 0.9 or more are rejected, so both colours always get a visible
      // share; 0.5 passes.
      if (0.1 >= foregroundRatio ||
          0.9 <= foregroundRatio)
      {
        throw new ArgumentException(ErrorLists.BrokenBrushesHelper_CreateSplittedBrush);
      }
      
      // Two stops at the same offset give a hard edge instead of a blend. Start and end points at
      // y 0.5 make the split run left to right across the brush's relative bounds.
      LinearGradientBrush result = new LinearGradientBrush()
      {
        StartPoint = new Point(0.0, 0.5),
        EndPoint = new Point(1.0, 0.5),
        GradientStops =
        {
          new GradientStop(foregroundColor, foregroundRatio),
          new GradientStop(backgroundColor, foregroundRatio)
        }
      };
      return result;
    }

    private static Brush CreateStripeBrush(Color backgroundColor,
                                           Color stripeColor,
                                           double width = 32.0)
    {
      Rect area = new Rect(0,
                           0,
                           width,
                           width);

      // Stretch None with an absolute Viewport and Viewbox keeps each tile exactly width units
      // square, repeated across the filled area whatever its size.
      DrawingBrush result = new DrawingBrush()
      {
        Stretch = Stretch.None,
        TileMode = TileMode.Tile,
        Viewport = new Rect(0, 0, width, width),
        ViewportUnits = BrushMappingMode.Absolute,
        Viewbox = new Rect(0, 0, width, width),
        ViewboxUnits = BrushMappingMode.Absolute,
      };

      GeometryDrawing backgroundGeometryDrawing = new GeometryDrawing();
      backgroundGeometryDrawing.Brush = new SolidColorBrush(backgroundColor);
      backgroundGeometryDrawing.Pen = null;
      backgroundGeometryDrawing.Geometry = new RectangleGeometry(area);


      // The overlay is added after the background, so it is drawn on top of it.
      GeometryDrawing overlayGeometryDrawing = CreateStripeOverlayGeometryDrawing(stripeColor,
                                                                                  width);

      DrawingGroup drawingGroup = new DrawingGroup();
      drawingGroup.Children.Add(backgroundGeometryDrawing);
      drawingGroup.Children.Add(overlayGeometryDrawing);

      result.Drawing = drawingGroup;
      
      return result;
    }

    private static GeometryDrawing CreateStripeOverlayGeometryDrawing(Color stripeColor, 
                                                                      double width)
    {
      // With the default width 32, width2 is 8 and width3 is 24. The stripe covers points where x
      // + y lies between 24 and 40, and the corner triangles cover x + y below 8 and above 56.
      // Coloured and background bands therefore alternate every 16 units and join across tile
      // edges.
      double width1 = width;
      double width3 = width * 0.75; // for stripes
      double width2 = width * 0.25; //for gaps
      double shift = 0.0; // move origin

      GeometryDrawing result = new GeometryDrawing()
      {
        Brush = new SolidColorBrush(stripeColor),
        Pen = null
      };

      PathGeometry pathGeometry = new PathGeometry();
      pathGeometry.FillRule = FillRule.Nonzero;
      
      // The drawing has no pen, so the stroke flag changes nothing; only the fills show.
      bool isStroked = true;

      PathFigure pathFigure1 = new PathFigure(); 
      // left-top triangle
      pathFigure1.StartPoint = new Point(shift + 0.0, shift + 0.0);
      pathFigure1.Segments.Add(new LineSegment(new Point(shift + 0.0, width2), isStroked));
      pathFigure1.Segments.Add(new LineSegment(new Point(shift + width2, 0.0), isStroked));
      pathFigure1.IsClosed = true;
      pathFigure1.IsFilled = true;
      pathGeometry.Figures.Add(pathFigure1);

      //right-bottom-triangle
      PathFigure pathFigure2 = new PathFigure();
      pathFigure2.StartPoint = new Point(width1, width1);
      pathFigure2.Segments.Add(new LineSegment(new Point(width1, width3), isStroked));
      pathFigure2.Segments.Add(new LineSegment(new Point(width3, width1), isStroked));
      pathFigure2.IsClosed = true;
      pathFigure2.IsFilled = true;
      pathGeometry.Figures.Add(pathFigure2);

      // stripe
      PathFigure pathFigure3 = new PathFigure();
      pathFigure3.StartPoint = new Point(shift + 0, width1);
      pathFigure3.Segments.Add(new LineSegment(new Point(shift + 0.0, width3), isStroked));
      pathFigure3.Segments.Add(new LineSegment(new Point(shift + width3, 0.0), isStroked));
      pathFigure3.Segments.Add(new LineSegment(new Point(width1, shift + 0.0), isStroked));
      pathFigure3.Segments.Add(new LineSegment(new Point(width1, shift + width2), isStroked));
      pathFigure3.Segments.Add(new LineSegment(new Point(shift + width2, width1), isStroked));
      pathFigure3.IsClosed = true;
      pathFigure3.IsFilled = true;
      pathGeometry.Figures.Add(pathFigure3);

      result.Geometry = pathGeometry;
      return result;
    }
  }
}
