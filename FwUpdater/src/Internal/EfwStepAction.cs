/*
 * Four possible outcomes named for an EFW step.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	using Vsx;

	internal enum EfwStepAction
	{
		Unknown,
		Error,
		Success,
		Proceed,
	}
}
