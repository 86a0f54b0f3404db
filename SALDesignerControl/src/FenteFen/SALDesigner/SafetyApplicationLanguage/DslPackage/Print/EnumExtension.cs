/*
 * Converts a UserDefinitionTable value to its underlying integer with Convert.ToInt32, as an
 * extension method.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public static class EnumExtension
    {
        public static int IntValue(this UserDefinitionTable argEnum)
        {
            int iValue = Convert.ToInt32(argEnum);
            return iValue;
        }
    }
}
