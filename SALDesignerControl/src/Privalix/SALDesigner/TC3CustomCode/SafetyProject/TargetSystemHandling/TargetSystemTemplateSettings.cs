using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// The target system types and sub types the installation supports, read from the settings
    /// file TargetSystemSettings.xml next to the package's assembly: for each sub type the
    /// EtherCAT devices (vendor id, product code) that are one, the modules integrated in it, its
    /// base type, logic type and TwinCAT 2 connection type. Without the file no type is supported.
    /// </summary>
    public class TargetSystemTemplateSettings
    {
        public const string SettingsFileName = "TargetSystemSettings.xml";

        public TargetSystemTemplateSettings(Package package)
        {
            string folder = Path.GetDirectoryName(package.GetType().Assembly.Location);
            TargetSystemSettingsFile = Path.Combine(folder, SettingsFileName);
            if (File.Exists(TargetSystemSettingsFile))
            {
                using (var stream = File.OpenRead(TargetSystemSettingsFile))
                {
                    TargetSystemSettings = (TargetSystemTypes)new XmlSerializer(typeof(TargetSystemTypes)).Deserialize(stream);
                }
            }
        }

        public string TargetSystemSettingsFile { get; private set; }

        /// <summary>
        /// The content of the settings file; null without the file.
        /// </summary>
        public TargetSystemTypes TargetSystemSettings { get; private set; }

        public IEnumerable<string> TargetSystemHSafetyPLCSubTypes
        {
            get { return GetHSafetyPLCTargetSystemSubTypes().Select(subType => subType.Type).ToList(); }
        }

        /// <summary>
        /// The logic sub type names of each TwinCAT 2 connection type, joined where sub types share
        /// one (e.g. "EL6910EJ6910"); 0, a connection to no known logic type, names none.
        /// </summary>
        public Dictionary<int, string> Tc2AndLogicConnectionTypes
        {
            get
            {
                var ret = new Dictionary<int, string> { { 0, string.Empty } };
                if (TargetSystemSettings != null)
                {
                    foreach (var subType in TargetSystemSettings.SupportedTargetSystemTypes.SelectMany(type => type.TargetSystemSubTypes))
                    {
                        if (subType.Tc2ConnectionType.HasValue)
                        {
                            string names;
                            ret.TryGetValue(subType.Tc2ConnectionType.Value, out names);
                            ret[subType.Tc2ConnectionType.Value] = names + subType.Type;
                        }
                    }
                }
                return ret;
            }
        }

        public List<TargetSystemSubType> GetHSafetyPLCTargetSystemSubTypes()
        {
            TargetSystemType type = TargetSystemSettings == null ? null : TargetSystemSettings.SupportedTargetSystemTypes.FirstOrDefault(i => i.Type == TargetSystemTypeEnum.HSafetyPLC);
            return type == null ? new List<TargetSystemSubType>() : type.TargetSystemSubTypes.ToList();
        }

        /// <summary>
        /// The HSafetyPLC sub type the device with the given ids is; null if none.
        /// </summary>
        public TargetSystemSubType GetHSafetyPLCTargetSystemSubType(int vendorId, int productCode)
        {
            return GetHSafetyPLCTargetSystemSubTypes().FirstOrDefault(subType => subType.Devices != null
                && subType.Devices.DeviceList.Any(device => device.VendorId == vendorId && device.ProductCode == productCode));
        }

        /// <summary>
        /// The HSafetyPLC sub types whose logic is of type 2.
        /// </summary>
        public IEnumerable<string> TargetSystemHSafetyPLCSubTypesLogicType2()
        {
            return GetHSafetyPLCTargetSystemSubTypes().Where(subType => subType.LogicType == 2).Select(subType => subType.Type).ToList();
        }

        /// <summary>
        /// The base type of the named sub type; null if the sub type is unknown.
        /// </summary>
        public string GetBaseType(string subType)
        {
            TargetSystemSubType found = TargetSystemSettings == null ? null : TargetSystemSettings.SupportedTargetSystemTypes
                .SelectMany(type => type.TargetSystemSubTypes).FirstOrDefault(i => i.Type == subType);
            return found == null ? null : found.BaseType;
        }

        [XmlRoot("TargetSystemSettings")]
        public class TargetSystemTypes
        {
            [XmlElement("TargetSystemType")]
            public List<TargetSystemType> SupportedTargetSystemTypes { get; set; } = new List<TargetSystemType>();
        }

        public class TargetSystemType
        {
            [XmlAttribute]
            public TargetSystemTypeEnum Type { get; set; }

            [XmlElement("TargetSystemSubType")]
            public List<TargetSystemSubType> TargetSystemSubTypes { get; set; } = new List<TargetSystemSubType>();
        }

        public class TargetSystemSubType
        {
            [XmlAttribute]
            public string Type { get; set; }

            [XmlAttribute]
            public string BaseType { get; set; }

            [XmlAttribute]
            public int LogicType { get; set; }

            [XmlIgnore]
            public int? Tc2ConnectionType { get; set; }

            [XmlAttribute("Tc2ConnectionType")]
            public string Tc2ConnectionTypeText
            {
                get { return Tc2ConnectionType.HasValue ? Tc2ConnectionType.Value.ToString() : null; }
                set { Tc2ConnectionType = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value); }
            }

            public Devices Devices { get; set; }

            public IntegratedModules IntegratedModules { get; set; }

            public bool HasIntegratedModules
            {
                get { return IntegratedModules != null && IntegratedModules.Modules.Count > 0; }
            }
        }

        public class Devices
        {
            [XmlElement("Device")]
            public List<Device> DeviceList { get; set; } = new List<Device>();
        }

        public class Device
        {
            [XmlAttribute]
            public int VendorId { get; set; }

            [XmlAttribute]
            public int ProductCode { get; set; }
        }

        public class IntegratedModules
        {
            [XmlElement("Modules")]
            public List<Modules> Modules { get; set; } = new List<Modules>();
        }

        public class Modules
        {
            [XmlElement("ModuleIdent")]
            public List<int> ModuleIdents { get; set; } = new List<int>();
        }
    }
}
