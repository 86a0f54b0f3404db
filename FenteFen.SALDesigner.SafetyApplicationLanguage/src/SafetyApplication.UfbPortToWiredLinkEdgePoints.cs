/*
 * Gives the safety application a map from function block ports to lists of edge points. The wired
 * link connector change rule looks up a link's end ports in this map, applies the points when they
 * fit the port shape, and then removes the entry.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MsPoint = System.Drawing.Point;
using MsSize = System.Drawing.Size;
using MsRectangle = System.Drawing.Rectangle;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public partial class SafetyApplication
    {
        Dictionary<FunctionBlockPort, EdgePointCollection> mapUfbPortToWiredLinkEdgePoints = new Dictionary<FunctionBlockPort, EdgePointCollection>();
        
        [Browsable(false)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Dictionary<FunctionBlockPort, EdgePointCollection> UfbPortToWiredLinkEdgePoints
        {
            get { return mapUfbPortToWiredLinkEdgePoints; }
            set { mapUfbPortToWiredLinkEdgePoints = value; }
        }
    }
}
