/*
 * Property bag grouping an updater Type, a device type name, from and to version strings, an
 * EfwFilesGraph, a target identifier, CoeCondition list and hidden key strings.
 */
using System;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal {
    class FwInformation {
        public Type FwUpdaterType { get; set; }
        public object DeviceTypeName { get; internal set; }
        public string FromFwVersion { get; internal set; }
        public string ToFwVersion { get; internal set; }
        public EfwFilesGraph EfwFilesGraph { get; set; }
        public TargetIdentifier FwUpdateTargetIdentifier { get; set; }
        public List<CoeCondition> ProjectRestoreConditions { get; set; }
        public HashSet<string> HiddenKeys { get; set; }

        /// <summary>
        /// Only code in this assembly can construct it, and every property starts null.
        /// </summary>
        internal FwInformation() {
        }
    } 
}
