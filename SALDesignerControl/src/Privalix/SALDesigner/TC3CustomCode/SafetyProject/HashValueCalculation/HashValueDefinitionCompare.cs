using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// One row of the definitions compare list: the definitions of the same id on the left and on
    /// the right side; a side without that definition is null.
    /// </summary>
    public class HashValueDefinitionCompare
    {
        public HashValueDefinitionCompare(IHashValueDefinition left, IHashValueDefinition right)
        {
            Left = left;
            Right = right;
        }

        public IHashValueDefinition Left { get; private set; }

        public IHashValueDefinition Right { get; private set; }

        public Guid Id
        {
            get { return (Left != null) ? Left.Id : Right.Id; }
        }
    }
}
