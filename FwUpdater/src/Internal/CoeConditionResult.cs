/*
 * Outcome of a CoE comparison: equal, not equal, or an error code with the high bit set.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	internal enum CoeConditionResult
	{
		NotEqual = 0,
		Equal = 1,
		FailedToGetObjectsReadableFlag = unchecked((int)0x80000000),
		ObjectNotReadable = unchecked((int)0x80000001),
		FailedToReadData = unchecked((int)0x80000002),
	}
}
