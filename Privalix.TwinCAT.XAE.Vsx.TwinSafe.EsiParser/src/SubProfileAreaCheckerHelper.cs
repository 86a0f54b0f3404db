/*
 * Reports whether an index falls in any of the five areas the checker recognizes, testing them in
 * order and stopping at the first match.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	internal static class SubProfileAreaCheckerHelper
	{
		public static bool BelongsIndexToSubProfile(ISubProfileAreaChecker areaChecker, UInt32 index)
		{
			return areaChecker.IsInput(index) ||
				areaChecker.IsOutput(index) ||
				areaChecker.IsSettings(index) ||
				areaChecker.IsInfoData(index) ||
				areaChecker.IsDiagData(index);
		}
	}
}
