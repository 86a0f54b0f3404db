/*
 * Two ushort identifiers tagging backup data as a condition or as the project.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	internal static class ProjectBackupDataId
	{
		public const ushort Condition = 0x0001;
		public const ushort Project = 0xFFFF;
	}
}
