/*
 * Declares the public contract of a firmware updater bound to one AMS address. Callers register
 * loggers, log in, read the serial number, optionally take a data backup, run the update and
 * restore a backup. Progress is reported through three separate events. An internal extension adds
 * setters for the version strings, the EFW files graph and the restore CoE conditions, so those
 * stay read-only to outside callers.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater
{
    using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using global::TwinCAT.Ads;
    using Internal;

    public interface IFwUpdater
    {
        event EventHandler<ProgressChangedEventArgs> BackupProgressChanged;
        event EventHandler<ProgressChangedEventArgs> RestoreProgressChanged;
        event EventHandler<ProgressChangedEventArgs> FwUpdateProgressChanged;

		AmsAddress AmsAddress { get; set; }

		IEnumerable<IFwUpdateLogger> Loggers { get; }

		string FromFwVersion { get; }
		string ToFwVersion { get; }
		ushort PhysAddr { get; set; }
		/// <summary>
		/// Nullable, unlike the physical address, so the auto-increment address may be absent.
		/// </summary>
		ushort? AutoIncrAddr { get; set; }

		void AddLogger(IFwUpdateLogger logger);
		void RemoveLogger(IFwUpdateLogger logger);

		bool SetLogin(string user, string password, uint serialno);
		bool TestLogin();
		bool GetSerialNumber(out uint serialNo);

		IDataBackup CreateDataBackup(bool includeCustomProject);


		DownloadHistory GetDownloadHistory();

		bool Update();

		bool RestoreDataBackup(IDataBackup backup);
	}

	namespace Internal
    {
        using Vsx;
        using System;
        using System.Collections.Generic;
        using System.ComponentModel;

        /// <summary>
        /// Extends the public interface, so any internal updater can also be handed out as the
        /// public type.
        /// </summary>
        internal interface IFwUpdater : TwinSafe.FwUpdater.IFwUpdater
        {
            EfwFilesGraph EfwFilesGraph { get; set; }
            void SetRestoreCoeConditions(IEnumerable<CoeCondition> coeConditions);
            void SetFromFwVersion(string fromFwVersion);
            void SetToFwVersion(string toFwVersion);
        }
    }
}
