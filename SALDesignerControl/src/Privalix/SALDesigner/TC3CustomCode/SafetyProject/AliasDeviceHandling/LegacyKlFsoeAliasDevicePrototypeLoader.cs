/*
 * Supplies LegacyKL alias device prototypes without reading any file. The supported subtypes are
 * the values of LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType, and each is reported with
 * vendor id 0. LoadPrototype creates a new device for a listed subtype. Filename arguments are
 * ignored, and no search folders or dependent files are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class LegacyKlFsoeAliasDevicePrototypeLoader : IAliasDevicePrototypeLoader
    {
        #region Properties

        private List<Int32> SupportedSubTypes
        {
            get
            {
                // The list is rebuilt on every read. The cast to Int32[] relies on the enum having
                // int as its underlying type.
                return new List<Int32>((Int32[])Enum.GetValues(typeof(LegacyKlFsoeAliasDevice.LegacyKlFsoeAliasDeviceSubType)));
            }
        }

        #endregion

        #region IAliasDevicePrototypeLoader Members

        public AliasDeviceTypeEnum Type
        {
            get { return AliasDeviceTypeEnum.LegacyKL; }
        }

        public bool IsFilenameNeeded
        {
            get { return false; }
        }

        public IEnumerable<string> PrototypeFileSearchFolders
        {
            get { return new List<string>(); }
        }

        public string PrototypeFileSearchPattern
        {
            get { return "*"; }
        }

        public List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId)
        {
            List<AliasDeviceType> includedTypes = new List<AliasDeviceType>();

            vendorId = 0;

            // One type entry is produced per subtype value, all with the same device type and
            // vendor id 0.
            foreach (Int32 subType in SupportedSubTypes)
            {
                AliasDeviceType deviceType = new AliasDeviceType(Type, subType, vendorId);

                includedTypes.Add(deviceType);
            }
            
            return includedTypes;
        }

        public List<AliasDeviceType> GetIncludedTypes(string filename)
        {
            uint vendorId;

            return GetIncludedTypes(filename, out vendorId);
        }

        public List<string> GetDependendFiles(string filename)
        {
            return new List<string>();
        }

        public AliasDevice LoadPrototype(string filename, int subType)
        {
            // A subtype outside the enum's values throws ArgumentException naming that subtype.
            if (!SupportedSubTypes.Contains(subType))
            {
                throw new ArgumentException(string.Format("The sub type \"{0}\" is not supported.", subType));
            }

            return new LegacyKlFsoeAliasDevice(subType);
        }

        #endregion
    }
}
