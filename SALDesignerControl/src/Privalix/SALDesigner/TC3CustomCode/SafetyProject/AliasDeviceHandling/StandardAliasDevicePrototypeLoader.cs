using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Standard alias devices need no prototype file; every subtype is built in code.
    /// </summary>
    public class StandardAliasDevicePrototypeLoader : IAliasDevicePrototypeLoader
    {
        /// <summary>
        /// A new list is built on each access from all values of the subtype enum.
        /// </summary>
        private List<int> SupportedSubTypes { get { return new List<int>((int[])Enum.GetValues(typeof(StandardAliasDevice.StandardAliasDeviceSubType))); } }

        #region Propperties
        /// <summary>
        /// Typ of the Alias device (hardware support)
        /// </summary>
        public AliasDeviceTypeEnum Type { get { return AliasDeviceTypeEnum.Standard; } }

        /// <summary>
        /// Is the filename paramter for loading prototypes needed?
        /// </summary>
        public bool IsFilenameNeeded { get { return false; } }

        /// <summary>
        /// Locations where to search for library files.
        /// </summary>
        public IEnumerable<string> PrototypeFileSearchFolders { get { return new List<string>(); } }

        /// <summary>
        /// Pattern to filter for the library files recursively in the search locations.
        /// </summary>
        public string PrototypeFileSearchPattern { get { return "*"; } }
        #endregion

        #region Methods
        /// <summary>
        /// Parses the prototype file for included alias device types.
        /// </summary>
        /// <param name="filename">Path and filename of the prototype xml file.</param>
        /// <param name="vendorId">The read vendorId from the prototype. 0 If not filled.</param>
        /// <returns>List of AliasDeviceTypes.</returns>
        public List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId)
        {
            List<AliasDeviceType> types = new List<AliasDeviceType>();
            // Standard devices have no vendor, so vendorId is always 0.
            vendorId = 0;

            // One type per subtype in the enum, so a new enum value shows up here by itself.
            foreach (int subType in SupportedSubTypes)
            {
                AliasDeviceType type = new AliasDeviceType(this.Type, subType, vendorId);
                types.Add(type);
            }

            return types;
        }

        /// <summary>
        /// Parses the prototype file for included alias device types.
        /// </summary>
        /// <param name="filename">Path and filename of the prototype xml file.</param>
        /// <returns>List of AliasDeviceTypes.</returns>
        public List<AliasDeviceType> GetIncludedTypes(string filename)
        {
            uint vendorId;
            return GetIncludedTypes(filename, out vendorId);
        }

        /// <summary>
        /// Parses the prototype file for dependend files that should be transported along.
        /// </summary>
        /// <param name="filename">Path and filename of the prototype xml file.</param>
        /// <returns>List of filenames including path.</returns>
        public List<string> GetDependendFiles(string filename)
        {
            return new List<string>(); // no dependecies
        }

        /// <summary>
        /// Loads a new AliasDevice prototype.
        /// </summary>
        /// <param name="filename">Path and filename of the prototype xml file.</param>
        /// <param name="subType">The subtype of the alias device to load. (Be careful some loaders only support a single subtype!)</param>
        public AliasDevice LoadPrototype(string filename, int subType)
        {
            // filename is ignored; only the subtype decides what is created.
            if (!SupportedSubTypes.Contains(subType))
            {
                throw new ArgumentException(String.Format("The sub type \"{0}\" is not supported.", subType));
            }

            return new StandardAliasDevice(subType);
        }

        #endregion
    }
}
