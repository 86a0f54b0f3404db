/*
 * Keeps wired link connectors on the diagram in step with the ports they join. Three rules restyle
 * connectors: when an input port's InValue changes, when a function block's IsOnline changes
 * (covering all its input ports), and when a connector is added. All three funnel through
 * UpdateColour, which scans every connector in the store and styles those that end at the given
 * input port. A fourth rule runs on any connector property change: it restores stored route points
 * from the safety application's port-to-edge-point map when they fit the port shapes, then drops
 * the map entries.
 */
#region Using directives

using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using PresentationPoint = System.Windows.Point;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MsPoint = System.Drawing.Point;
using MsSize = System.Drawing.Size;
using MsRectangle = System.Drawing.Rectangle;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage 
{
	#region Rules

	#region Wired Link Connector Colour Rules

	/// <summary>
	/// ChangeRule: typeof(InPort)
	/// </summary>
	[RuleOn(typeof(InPort), FireTime = TimeToFire.TopLevelCommit)]
	public sealed class WiredLinkConnectorColourChangeRule : ChangeRule
	{
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            base.ElementPropertyChanged(e);
            InPort port = e.ModelElement as InPort;
            // Only InValue changes matter here; other property changes on the port leave connector
            // styles alone.
            if (e.DomainProperty.Id == InPort.InValueDomainPropertyId && null != port)
            {
                WiredLinkConnectorRulesHelper.UpdateColour(port);
            }
        }

	}

	/// <summary>
	/// ChangeRule: typeof(FunctionBlockBase)
	/// </summary>
	[RuleOn(typeof(FunctionBlockBase), FireTime = TimeToFire.TopLevelCommit)]
	public sealed class WiredLinkConnectorColourChangeFBRule : ChangeRule
	{
		/// <summary>
		/// Called when a property value changes. 
		/// </summary>
		/// <param name="e">ElementPropertyChangedEventArgs</param>
		public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
            base.ElementPropertyChanged(e);

            FunctionBlockBase fb = e.ModelElement as FunctionBlockBase;
            if (null != fb)
            {
                // A change of IsOnline reapplies the InValue-based style to the connectors of each
                // input port of the block.
                if (e.DomainProperty.Id == FunctionBlockBase.IsOnlineDomainPropertyId)
                {
                    foreach (InPort port in fb.InPorts)
                    {
                        WiredLinkConnectorRulesHelper.UpdateColour(port);
                    }
                }
            }
		}
	}

	/// <summary>
	/// ChangeRule: typeof(WiredLinkConnector)
	/// </summary>
	[RuleOn(typeof(WiredLinkConnector), FireTime = TimeToFire.TopLevelCommit)]
	public sealed class WiredLinkConnectorChangeRule : ChangeRule
	{
		/// <summary>
		/// Called when a property value changes. 
		/// </summary>
		/// <param name="e">ElementPropertyChangedEventArgs</param>
		public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
			base.ElementPropertyChanged(e);
			WiredLinkConnector wlc = e.ModelElement as WiredLinkConnector;
            // The rule is skipped while loading and during undo, redo or rollback, so the stored
            // map is neither applied nor emptied at those times.
            if (wlc != null && wlc.Store != null && !wlc.Store.InSerializationTransaction && !wlc.Store.InUndoRedoOrRollback)
            {
                WiredLink wl = wlc.ModelElement as WiredLink;
                if (null != wl)
                {
                    InPort inPort = null;
                    OutPort outPort = null;
                    bool inputPortIsTarget = false;

                    // Works out which end of the link is the input port and takes the other end as
                    // the output port. inputPortIsTarget records the direction, so the correct end
                    // of each stored point list is checked.
                    if (wl.TargetFunctionBlockPort is InPort)
                    {
                        inPort = wl.TargetFunctionBlockPort as InPort;
                        outPort = wl.SourceFunctionBlockPort as OutPort;
                        inputPortIsTarget = true;
                    }
                    else if (wl.SourceFunctionBlockPort is InPort)
                    {
                        inPort = wl.SourceFunctionBlockPort as InPort;
                        outPort = wl.TargetFunctionBlockPort as OutPort;
                    }

                    EdgePointCollection expectedListOfSourceEdgePoints = null;
                    double epsilon = 0.01;

                    // Points stored under the input port are applied only if their input-side end
                    // matches the input port shape's connection point. That end is the last point
                    // when the input port is the link target, and the first point otherwise.
                    if (null != inPort && inPort.SafetyApplication.UfbPortToWiredLinkEdgePoints.TryGetValue(inPort, out expectedListOfSourceEdgePoints))
                    {
                        if (expectedListOfSourceEdgePoints.Count > 0)
                        {
                            EdgePoint targetEdgePoint = null;

                            if (inputPortIsTarget)
                            {
                                targetEdgePoint = expectedListOfSourceEdgePoints[expectedListOfSourceEdgePoints.Count - 1];
                            }
                            else
                            {
                                targetEdgePoint = expectedListOfSourceEdgePoints[0];
                            }

                            LinkedElementCollection<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(inPort);
                            if (null != targetEdgePoint && null != presentations && presentations.Any())
                            {
                                InPortShape visualPresentation = presentations.FirstOrDefault() as InPortShape;
                                // The shape must have exactly one connection point to compare
                                // against.
                                if (null != visualPresentation && null != visualPresentation.ConnectionPoints && visualPresentation.ConnectionPoints.Count == 1)
                                {
                                    PointD connectionPointCenter = visualPresentation.ConnectionPoints.FirstOrDefault().Center;

                                    // Both coordinates must lie within 0.01 of the connection
                                    // point centre. For example, a centre at (2.50, 1.00) accepts
                                    // a point at (2.505, 0.995) but not one at (2.52, 1.00).
                                    if (Math.Abs(connectionPointCenter.X - targetEdgePoint.Point.X) < epsilon)
                                    {
                                        if (Math.Abs(connectionPointCenter.Y - targetEdgePoint.Point.Y) < epsilon)
                                        {
                                            // The connector is marked manually routed before the
                                            // points are set, so the supplied route is treated as
                                            // a manual one.
                                            wlc.ManuallyRouted = true;
                                            wlc.SetEdgePointsValue(expectedListOfSourceEdgePoints);
                                        }
                                    }
                                }
                            }
                        }

                        // The entry is removed whether or not it matched, so each stored list is
                        // tried at most once.
                        inPort.SafetyApplication.UfbPortToWiredLinkEdgePoints.Remove(inPort);
                    }

                    // Mirrors the input-port case. For the output port, the first point is checked
                    // when the input port is the target, and the last point otherwise. If both
                    // ends match, the output-port list is applied last and is the one that stays.
                    if (null != outPort && outPort.SafetyApplication.UfbPortToWiredLinkEdgePoints.TryGetValue(outPort, out expectedListOfSourceEdgePoints))
                    {
                        if (expectedListOfSourceEdgePoints.Count > 0)
                        {
                            EdgePoint sourceEdgePoint = null;

                            if (inputPortIsTarget)
                            {
                                sourceEdgePoint = expectedListOfSourceEdgePoints[0];
                            }
                            else
                            {
                                sourceEdgePoint = expectedListOfSourceEdgePoints[expectedListOfSourceEdgePoints.Count - 1];
                            }

                            LinkedElementCollection<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(outPort);
                            if (null != sourceEdgePoint && null != presentations && presentations.Any())
                            {
                                OutPortShape visualPresentation = presentations.FirstOrDefault() as OutPortShape;
                                if (null != visualPresentation && null != visualPresentation.ConnectionPoints && visualPresentation.ConnectionPoints.Count == 1)
                                {
                                    PointD connectionPointCenter = visualPresentation.ConnectionPoints.FirstOrDefault().Center;

                                    if (Math.Abs(connectionPointCenter.X - sourceEdgePoint.Point.X) < epsilon)
                                    {
                                        if (Math.Abs(connectionPointCenter.Y - sourceEdgePoint.Point.Y) < epsilon)
                                        {
                                            wlc.ManuallyRouted = true;
                                            wlc.SetEdgePointsValue(expectedListOfSourceEdgePoints);
                                        }
                                    }
                                }
                            }
                        }

                        outPort.SafetyApplication.UfbPortToWiredLinkEdgePoints.Remove(outPort);
                    }
                }
            }
		}
	}

	/// <summary>
	/// AddRule: typeof(WiredLinkConnector)
	/// </summary>
	[RuleOn(typeof(WiredLinkConnector), FireTime = TimeToFire.TopLevelCommit)]
	public sealed class WiredLinkConnectorColourAddRule : AddRule
	{
		/// <summary>
		/// Called when an element is added. 
		/// </summary>
		/// <param name="e">ElementAddedEventArgs</param>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			base.ElementAdded(e);
			InPort inPort = null;
			WiredLinkConnector wlc = e.ModelElement as WiredLinkConnector;
			if (null != wlc)
			{
				// The colour depends only on the link's input port end. A link with no input port
				// end, or a connector not backed by a WiredLink, is left as drawn.
				WiredLink wl = wlc.ModelElement as WiredLink;
				if (null != wl)
				{
					if (wl.TargetFunctionBlockPort is InPort)
					{
						inPort = wl.TargetFunctionBlockPort as InPort;
					}
					else if (wl.SourceFunctionBlockPort is InPort)
					{
						inPort = wl.SourceFunctionBlockPort as InPort;
					}
				}
			}
			if (null != inPort)
			{
				WiredLinkConnectorRulesHelper.UpdateColour(inPort);
			}
		}
	}
    
    /// <summary>
    /// HelperFunctionality
    /// </summary>
    static class WiredLinkConnectorRulesHelper
    {
        /// <summary>
        /// Styles every connector whose link has this input port at either end. A true InValue
        /// gives green (0, 204, 0) at thickness 0.02, and a false one gives black at thickness
        /// 0.01. The source end is checked before the target end. When a connector's element is not
        /// a WiredLink, the method returns at once, and connectors later in the scan are not
        /// visited.
        /// </summary>
        public static void UpdateColour(InPort inPort)
        {
            foreach (WiredLinkConnector wlc in inPort.Store.ElementDirectory.FindElements<WiredLinkConnector>())
            {
                WiredLink wl = wlc.ModelElement as WiredLink;
                InPort tmpInPort = null;

                if (null != wl)
                {
                    if (wl.SourceFunctionBlockPort is InPort)
                    {
                        tmpInPort = wl.SourceFunctionBlockPort as InPort;
                    }
                    else if (wl.TargetFunctionBlockPort is InPort)
                    {
                        tmpInPort = wl.TargetFunctionBlockPort as InPort;
                    }

                    if (null != tmpInPort && tmpInPort == inPort)
                    {
                        if (inPort.InValue)
                        {
                            wlc.Color = Color.FromArgb(0, 204, 0);
                            wlc.Thickness = (float)0.02;
                        }
                        else
                        {
                            wlc.Color = Color.FromArgb(0, 0, 0);
                            wlc.Thickness = (float)0.01;
                        }
                    }
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Returns the four rule types defined in this file as one array.
        /// </summary>
        public static Type[] GetCustomLinkRules()
        {
            return new Type[]
            {
                typeof(WiredLinkConnectorColourChangeRule),
                typeof(WiredLinkConnectorColourAddRule),
                typeof(WiredLinkConnectorColourChangeFBRule),
                typeof(WiredLinkConnectorChangeRule),
            };
        }
    }

	#endregion

	#endregion

}
