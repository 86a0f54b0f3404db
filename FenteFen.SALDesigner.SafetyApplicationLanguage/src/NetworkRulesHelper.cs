using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class NetworkRulesHelper
    {
        public static Type[] GetCustomNetworkRules()
        {
            // Adding a network rule class has no effect until its type is listed here.
            return new Type[]
            {
                typeof(NetworkAddRule),
            };
        }
    }
}
