using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
	// --- key: Id of project (beg. at '1'), value: TargetSystemConfigHSafetyPLC of project when MS was activated
	internal class MultiSettingsTargetSystemConfigDictionary : Dictionary<int, TargetSystemConfigHSafetyPLC>, IDisposable
	{
		/// <summary>
		/// Disposes every stored configuration but does not clear the dictionary, so the entries
		/// stay reachable after disposal and must not be used.
		/// </summary>
		public void	Dispose()
		{
			foreach (var	targetSystemConfigHSafetyPLC	in	Values)
			{
				targetSystemConfigHSafetyPLC.Dispose();
			}
		}
	}
}
