/*
 * Lists the custom rule types for function block shapes, here only the rule that moves comments
 * with their block, in a new array on each call.
 */
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class FunctionBlockShapeRulesHelper
    {
        public static Type[] GetCustomFunctionBlockShapeRules()
        {
            return new Type[]
            {
                typeof(CommentRelatedFunctionBlockChangeRule)
            };
        }
    }
}
