using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using StringUtils = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Contains logic to analyse and write the settings necessary to configure a HSafetyPLC for a corresponding target system.
    /// </summary>
    internal class TargetSystemConfigHSafetyPLCXml
    {
        #region Properties

        /// <summary>
        /// The TargetSystem path and file name.
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// The TargetSystemType defines whether the target system is a real Safety System like CX2500 iPC or a simulation via local devices like EL-Terminals.
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemType", "", "")]
        public TargetSystemTypeEnum TargetSystemType { get; set; }

        /// <summary>
        /// The SubType lists the precise pre-configured systems like CX2500 iPC or CX8480.
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemSubType", "", "")]
        public string TargetSystemSubType { get; set; }

        /// <summary>
        /// Flag indicating whether the current HSafety PLC is directly connected to the local device.
        /// </summary>
        [TargetSystemConfigParameter("IsExternalDevice", "", "")]
        public bool IsExternalDevice { get; set; } // important: only false for internal devices. all other devices do not use this flag

        /// <summary>
        /// The (TwinCAT) flat index of the target hsafety PLC used for generating the XML file. 
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemObjectId", "", "")]
        public int TargetSystemObjectId { get; set; } // optional

        /// <summary>
        /// The name of the target hsafety PLC to compare with. For informational purpose only.
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemObjectName", "", "")]
        public string TargetSystemObjectName { get; set; }

        /// <summary>
        /// The software version of the target hsafety PLC as an int. Will be used to evaluate correct image & firmware.
        /// </summary>
        [TargetSystemConfigParameter("SoftwareVersion", "", "")]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// The internal serial number of the corresponding safety hardware, will be resetted by a factory reset.
        /// </summary>
        [TargetSystemConfigParameter("SerialNumber", "", "")]
        public int SerialNumber { get; set; }

        /// <summary>
        /// This is nothing but the actual project CRC. Corresponds directly with the name of the property.
        /// </summary>
        [TargetSystemConfigParameter("ProjectCRC", "", "")]
        public int ProjectCrc { get; set; }

        /// <summary>
        /// Indicates whether the ProjectCrc is to be re-mapped on a HSafety-PLC.
        /// </summary>
        [TargetSystemConfigParameter("MapProjectCRC", "", "")]
        public bool MapProjectCrc { get; set; }

        /// <summary>
        /// Indicates whether the SerialNumber is to be re-mapped on a HSafety-PLC.
        /// </summary>
        [TargetSystemConfigParameter("MapSerialNumber", "", "")]
        public bool MapSerialNumber { get; set; }

        /// <summary>
        /// Corresponds with the version number number of the used image which will be non-volatile written to a HSafety-PLC.
        /// </summary>
        [TargetSystemConfigParameter("VersionNumber", "", "")]
        public int VersionNumber { get; set; }

        /// <summary>
        /// The FSoE address of the target hsafety PLC.
        /// </summary>
        [TargetSystemConfigParameter("FSOEAddress", "", "")]
        public int FsoeAddress { get; set; }

        /// <summary>
        /// The version number that is programmed which determines whether a temporary configuration is used or a permanent one.
        /// </summary>
        [TargetSystemConfigParameter("DipSwitch", "", "")]
        public int DipSwitch { get; set; }

        /// <summary>
        /// The AdsNetId of the target hsafety PLC used for ads-connection. Not every type of hsafety PLC supports ads connection.
        /// </summary>
        [TargetSystemConfigParameter("AmsNetID", "", "")]
        public AmsNetId AmsNetId { get; set; }

        /// <summary>
        /// The Adsport of the target hsafety PLC used for ads-connection. Not every type of hsafety PLC supports ads connection.
        /// </summary>
        [TargetSystemConfigParameter("AmsPort", "", "")]
        public int AmsPort { get; set; }

        /// <summary>
        /// Flag indicating whether online data contains connection-info element for old fssm versions (&lt;= 3.4.4.12).
        /// </summary>
        [TargetSystemConfigParameter("ConnectionInfoDataConfigOld", "", "BOOL")]
        public bool ConnectionInfoDataConfigOld { get; set; }

        /// <summary>
        /// Option flag from online settings window that prevents the process images SAfety section from being written during a download. Only supported by >= 3.4.4.13
        /// </summary>
        [TargetSystemConfigParameter("TakeOverSafetyAliasDeviceNamesInProcessImage", "", "BOOL")]
        public bool TakeOverSafetyAliasDeviceNamesInProcessImage { get; set; }

        /// <summary>
        /// Option flag from online settings window that prevents the process images TwinSafe section from being written during a download. Only supported by >= 3.4.4.13
        /// </summary>
        [TargetSystemConfigParameter("TakeOverStandardAliasDeviceNamesInProcessImage", "", "BOOL")]
        public bool TakeOverStandardAliasDeviceNamesInProcessImage { get; set; }

        /// <summary>
        /// Indicates how many transparent Safety port exists.
        /// </summary>
        public int Needed { get; set; }

        /// <summary>
        /// Activate noninitialized backup/restore objects.
        /// </summary>
        public bool Activated { get; set; }

        /// <summary>
        /// List of backuped objects.
        /// </summary>
        public List<SafetyAliasDeviceBackupRestoreObject> SafetyAliasDeviceBackupRestoreObjectList { get; set; }

        /// <summary>
        /// User administration restored or not?
        /// </summary>
        public bool RestoreUserAdministration { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Standard constructor.
        /// </summary>
        internal TargetSystemConfigHSafetyPLCXml() : this(null)
        {
        }

        /// <summary>
        /// Containing constructor.
        /// </summary>
        /// <param name="filePath"></param>
        internal TargetSystemConfigHSafetyPLCXml(string filePath)
        {
            // Every numeric field starts at -1, which means "unset". The writer turns -1 into an
            // empty element instead of a number, so these defaults decide which elements come out
            // empty.
            FilePath = filePath;
            SoftwareVersion = string.Empty;
            TargetSystemObjectName = string.Empty;
            TargetSystemObjectId = -1;
            SerialNumber = -1;
            ProjectCrc = -1;
            VersionNumber = -1;
            FsoeAddress = -1;
            AmsPort = -1;
            DipSwitch = -1;
            SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
        }

        /// <summary>
        /// Returns the TargetSystemConfigParameter attribute from the value of the specified property.
        /// </summary>
        /// <typeparam name="T">The containing type.</typeparam>
        /// <typeparam name="TReturn">The value type.</typeparam>
        /// <param name="expression">The expression that represents the property.</param>
        /// <returns>The attribute value.</returns>
        internal virtual TargetSystemConfigParameter PropertyAttribute<T, TReturn>(Expression<Func<T, TReturn>> expression)
        {
            // The property name taken from the expression is looked up on this instance's runtime
            // type, not on T. The property must exist here and carry a TargetSystemConfigParameter
            // attribute. Otherwise the result is null, and the .XmlName access at each call site
            // throws.
            return Attribute.GetCustomAttribute(GetType().GetProperty(StringUtils.Names.GetPropertyName(expression)),
                typeof(TargetSystemConfigParameter)) as TargetSystemConfigParameter;
        }

        /// <summary>
        /// Creates a new instance of TargetSystemConfing if target system XML does not already exists.
        /// </summary>
        internal void CreateTargetSystemConfigXml()
        {
            CreateTargetSystemConfigXml(FilePath);
        }

        /// <summary>
        /// Creates a new instance of TargetSystemConfing if target system XML does not already exists.
        /// </summary>
        /// <param name="filePath"></param>
        internal void CreateTargetSystemConfigXml(string filePath)
        {
            // The whole document is built and checked in memory first, so a failure in writing or
            // verification never leaves a partial file on disk.
            var success = true;
            using (var memoryStream = new MemoryStream())
            {
                try
                {
                    // The CRC writer must be disposed, at the end of this using block, before the
                    // stream is read back. Only then is the complete, checksummed content in the
                    // memory stream.
                    using (var xmlWriter = new TargetSystemConfigXmlCrcWriter(memoryStream))
                    {
                        xmlWriter.WriteStartDocument();

                        xmlWriter.WriteStartElement("TargetSystemConfig");
                        // The format version is written as a fixed attribute. Readers of this file
                        // depend on it together with the element order below.
                        xmlWriter.WriteAttributeString("Version", "1.5");

                        // The elements follow a fixed order. Each one is always written, even when
                        // empty, so a reader can expect the same element set in every file.
                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfig, TargetSystemTypeEnum>(t => t.TargetSystemType).XmlName, TargetSystemType.ToString());
                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfig, string>(t => t.TargetSystemSubType).XmlName, TargetSystemSubType.ToString());
                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.IsExternalDevice).XmlName, XmlConvert.ToString(IsExternalDevice));

                        // A value of -1 becomes an empty element, not "-1", so "unset" stays
                        // distinct from any real value. The same rule applies to every -1 check
                        // below.
                        if (TargetSystemObjectId != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName,
                                TargetSystemObjectId.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName, string.Empty);
                        }

                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, string>(t => t.TargetSystemObjectName).XmlName, TargetSystemObjectName);
                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, string>(t => t.SoftwareVersion).XmlName, SoftwareVersion.ToString());

                        if (SerialNumber != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.SerialNumber).XmlName, SerialNumber.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.SerialNumber).XmlName, string.Empty);
                        }

                        if (ProjectCrc != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, long>(t => t.ProjectCrc).XmlName, ProjectCrc.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, long>(t => t.ProjectCrc).XmlName, string.Empty);
                        }
                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.MapProjectCrc).XmlName, XmlConvert.ToString(MapProjectCrc));

                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.MapSerialNumber).XmlName, XmlConvert.ToString(MapSerialNumber));

                        if (VersionNumber != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.VersionNumber).XmlName, VersionNumber.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.VersionNumber).XmlName, string.Empty);
                        }

                        if (FsoeAddress != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.FsoeAddress).XmlName, FsoeAddress.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.FsoeAddress).XmlName, string.Empty);
                        }

                        if (DipSwitch != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.DipSwitch).XmlName, DipSwitch.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.DipSwitch).XmlName, string.Empty);
                        }

                        if (AmsNetId != null)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, AmsNetId>(t => t.AmsNetId).XmlName, AmsNetId.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, AmsNetId>(t => t.AmsNetId).XmlName, string.Empty);
                        }

                        if (AmsPort != -1)
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.AmsPort).XmlName, AmsPort.ToString());
                        }
                        else
                        {
                            xmlWriter.WriteElementString(
                                PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.AmsPort).XmlName, string.Empty);
                        }

                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.ConnectionInfoDataConfigOld).XmlName, XmlConvert.ToString(ConnectionInfoDataConfigOld));

                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverSafetyAliasDeviceNamesInProcessImage).XmlName, XmlConvert.ToString(TakeOverSafetyAliasDeviceNamesInProcessImage));

                        xmlWriter.WriteElementString(
                            PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverStandardAliasDeviceNamesInProcessImage).XmlName, XmlConvert.ToString(TakeOverStandardAliasDeviceNamesInProcessImage));

                        // The counters and flags go in as attributes on BackupRestore. The backup
                        // objects follow as child elements.
                        xmlWriter.WriteStartElement("BackupRestore");
                        xmlWriter.WriteAttributeString("Needed", Needed.ToString());
                        xmlWriter.WriteAttributeString("Activated", XmlConvert.ToString(Activated));
                        xmlWriter.WriteAttributeString("RestoreUserAdministration", XmlConvert.ToString(RestoreUserAdministration));
                        // Each backup object becomes one Id element. An empty list gives an empty
                        // BackupRestore element that still carries its attributes.
                        foreach (var safetyAliasDeviceBackupRestoreObjectItem in SafetyAliasDeviceBackupRestoreObjectList)
                        {
                            xmlWriter.WriteStartElement("Id");
                            xmlWriter.WriteAttributeString("StoreProjectCrcInSlave", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObjectItem.StoreProjectCrcInSlave));

                            // A false flag here becomes an empty attribute, not "false". The other
                            // three flags are always written as true or false.
                            if (safetyAliasDeviceBackupRestoreObjectItem.StoreSlaveProjectCrcInMaster)
                            {
                                xmlWriter.WriteAttributeString("StoreSlaveProjectCrcInMaster", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObjectItem.StoreSlaveProjectCrcInMaster));
                            }
                            else
                            {
                                xmlWriter.WriteAttributeString("StoreSlaveProjectCrcInMaster", string.Empty);
                            }

                            xmlWriter.WriteAttributeString("StoreMasterProjectCrcInSlave", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObjectItem.StoreMasterProjectCrcInSlave));
                            xmlWriter.WriteAttributeString("ReadProjectCrcFromMaster", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObjectItem.ReadProjectCrcFromMaster));
                            // The element's text content is the SdsId. It is written after all
                            // attributes, which an XmlWriter requires.
                            xmlWriter.WriteString(safetyAliasDeviceBackupRestoreObjectItem.SdsId.ToString());
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                        
                        xmlWriter.WriteEndDocument();
                    }
                }
                catch
                {
                    // Any failure while building is caught here. It is then reported as one
                    // generic XmlException, and the inner details are not kept.
                    success = false;
                }

                if (!success)
                {
                    throw new XmlException($"Saving of target system file failed due to a serialization failure.");
                }
                //Setting the position to start position.
                try
                {
                    // Rewind and read the whole stream back through the CRC reader. A document
                    // that does not pass this read is rejected before anything reaches the disk.
                    memoryStream.Position = 0;
                    using (var testcrcstream = new TargetSystemConfigXmlCrcReader(memoryStream))
                    {
                        while (!testcrcstream.EOF)
                        {
                            testcrcstream.Read();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new XmlException($"Saving of target system file failed due to a (de-)serialization failure: {ex}");
                }

                // An existing file is never overwritten. The caller must remove it first, or else
                // the call throws.
                if (!File.Exists(filePath))
                {
                    using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        memoryStream.WriteTo(file);
                    }
                }
                else
                {
                    //not allowed to overwrite an existing file!
                    throw new XmlException("Saving of target system file failed because it already exists.");
                }
            }
        }
        #endregion Methods
    }
}
