/*
 * Navigator for a network swim lane. It only sets the lane as Parent and overrides nothing, so
 * navigation uses ShapeNavigatorBase's default behaviour.
 */
using System.Windows;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    internal class NetworkNavigator : ShapeNavigatorBase, IShapeNavigator
    {
        public NetworkNavigator(NetworkSwimLane networkSwimLane)
        {
            base.Parent = networkSwimLane;
        }
    }
}
