/*
 * Read-only view of one parameter setting: its internal and display names, its current value and
 * the values it may take.
 */
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface IParameterMultiSetting
    {
        string Name { get; }
        string DisplayName { get; }
        object Value { get; }
        IEnumerable<object> PossibleValues { get; }
    }
}
