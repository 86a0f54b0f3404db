/*
 * Defines a logging sink that receives messages tagged with one of three severities.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater
{
	public enum Severity
	{
        Info,
		Warning,
		Error,
	}

	public interface IFwUpdateLogger
	{
		void Log(Severity severity, string message);
	}
}
