/*
 * Returns the three custom function block rule types listed below, as a new array on each call.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class FunctionBlockRulesHelper
    {
        public static Type[] GetCustomFunctionBlockRules()
        {
            return new Type[]
            {
                typeof(InstanceNameFunctionBlockAddRule),
                typeof(OrderOfExecutionFunctionBlockAddRule),
                typeof(UserFunctionBlockPositionChangeRule),
            };
        }
    }
}
