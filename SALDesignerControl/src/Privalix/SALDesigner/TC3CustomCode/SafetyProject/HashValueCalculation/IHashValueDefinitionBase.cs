/*
 * Identity contract: every definition carries a read-only Guid.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public interface IHashValueDefinitionBase
    {
        Guid Id { get; } 
    }
}
