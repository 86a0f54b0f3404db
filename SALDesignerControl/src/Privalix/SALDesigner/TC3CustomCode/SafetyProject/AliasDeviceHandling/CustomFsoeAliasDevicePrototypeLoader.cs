using System;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// This class loads a sal alias device prototype.
    /// </summary>
    public class CustomFsoeAliasDevicePrototypeLoader : IAliasDevicePrototypeLoader
    {
        private List<int> SupportedSubTypes
        {
            get
            {
                // Only sub type 0 exists; LoadPrototype rejects any other value.
                return new List<int> { 0 };
            }
        }

        /// <summary>
        /// The general information whether this AliasDeviceType is CustomFSoE.
        /// </summary>
        public AliasDeviceTypeEnum Type
        {
            get
            {
                return AliasDeviceTypeEnum.CustomFSoE;
            }
        }

        /// <summary>
        /// Defines the need of a prototype which is not given at the first place. The 'Add Device' dialog will open a filedialog to search a xml prototype file
        /// to be able to add more CustomFsoeAliasDevices.
        /// </summary>
        public bool IsFilenameNeeded
        {
            get
            {
                // Custom FSoE devices are created without a prototype file, so the filename
                // arguments below are ignored.
                return false;
            }
        }

        /// <summary>
        /// A list of locations where the al prototype files got searched for.
        /// </summary>
        public IEnumerable<string> PrototypeFileSearchFolders { get { return new List<string>(); } }

        /// <summary>
        /// The pattern by which al prototype files got searched for.
        /// </summary>
        public string PrototypeFileSearchPattern { get { return "*"; } }

        public List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId)
        {
            var rtv = new List<AliasDeviceType>();
            // Vendor id is always 0 because no file supplies one.
            vendorId = 0;
            foreach (var type in SupportedSubTypes)
            {
                var aliasDevice = new AliasDeviceType(Type, type, vendorId);
                rtv.Add(aliasDevice);
            }

            return rtv;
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

        /// <summary>
        /// Throws ArgumentException for any sub type except 0; the filename is not read.
        /// </summary>
        public AliasDevice LoadPrototype(string filename, int subType)
        {
            if (!SupportedSubTypes.Contains(subType))
            {
                throw new ArgumentException(string.Format("The sub type \"{0}\" is not supported.", subType));
            }
            return new CustomFsoeAliasDevice(subType);
        }
    }
}
