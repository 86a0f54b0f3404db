/*
 * Flag set of online data kinds; each value is a distinct bit, so they combine.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
	using System;

	[Flags]
	internal enum OnlineDataType
	{
		IsValidTarget = 0x0001,
		TargetUnchanged = 0x0002,
		EncryptionKey = 0x0004,
	}
}
