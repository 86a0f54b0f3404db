using System;

namespace Privalix.TwinCAT.XAE.Vsx
{
    /// <summary>
    /// Where the automation host is installed on this machine; its sdk folder holds the libraries a
    /// safety build links against.
    /// </summary>
    public static class TcRegistry
    {
        /// <summary>
        /// The install folder, a setting of this machine: the TC_INSTALL_DIR environment variable
        /// (empty when unset).
        /// </summary>
        public static string GetCurrentInstallDir()
        {
            return Environment.GetEnvironmentVariable("TC_INSTALL_DIR") ?? "";
        }

        /// <summary>
        /// The folder of the EtherCAT device descriptions (ESI files) when it is set apart from the
        /// install folder: the TC_ETHERCAT_INFO_DIR environment variable (null when unset).
        /// </summary>
        public static string GetEtherCATInfoPath()
        {
            return Environment.GetEnvironmentVariable("TC_ETHERCAT_INFO_DIR");
        }
    }
}
