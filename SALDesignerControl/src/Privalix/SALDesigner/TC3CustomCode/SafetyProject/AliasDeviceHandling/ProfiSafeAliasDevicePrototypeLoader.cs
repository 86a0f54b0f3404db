/*
 * Supplies PROFIsafe alias device prototypes without reading any file. It reports a single
 * included type, sub type 0 with vendor id 0, and builds a ProfiSafeAliasDevice on request.
 * Callers list types with GetIncludedTypes, then pass one of the reported sub types to
 * LoadPrototype, which rejects any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class ProfiSafeAliasDevicePrototypeLoader : IAliasDevicePrototypeLoader
    {
        #region Interface IAliasDeviceLoader
        /// <summary>
        /// A new list is built on every read, so it always holds only sub type 0 and no caller can
        /// change the supported set.
        /// </summary>
        private List<int> SupportedSubTypes
        {
            get
            {
                return new List<int> { (int)0 };
            }
        }


        public AliasDeviceTypeEnum Type
        {
            get
            {
                return AliasDeviceTypeEnum.PROFIsafe;
            }
        }


        /// <summary>
        /// False, together with the empty search folder list, means no prototype file is located;
        /// the filename arguments below are ignored.
        /// </summary>
        public bool IsFilenameNeeded
        {
            get { return false; }
        }


        public IEnumerable<string> PrototypeFileSearchFolders
        {
            get
            {
                return new List<string>();
            }
        }


        public string PrototypeFileSearchPattern
        {
            get
            {
                return "*";
            }
        }


        public List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId)
        {
            List<AliasDeviceType> listIncludedTypes = new List<AliasDeviceType>();

            // Set before the loop because every created type receives it, giving the single entry
            // (PROFIsafe, 0, vendor 0).
            vendorId = 0;

            foreach (int type in SupportedSubTypes)
            {
                AliasDeviceType newType = new AliasDeviceType(Type, type, vendorId);
                listIncludedTypes.Add(newType);
            }

            return listIncludedTypes;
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
            // Any other sub type, e.g. 1, ends in an ArgumentException instead of a device.
            if (!SupportedSubTypes.Contains(subType))
            {
                throw new ArgumentException(string.Format("The sub type \"{0}\" is not supported.", subType));
            }

            return new ProfiSafeAliasDevice(subType);
        }
        #endregion // Interface IAliasDeviceLoader
    }
}
