/*
 * Loader for one AliasDeviceTypeEnum kind of alias device prototype: it tells where and by what
 * pattern to search for prototype files. It also lists a file's device types, its dependent files,
 * and builds a device for a subtype.
 */
using System;
using System.Collections.Generic;
using System.Security;



namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public interface IAliasDevicePrototypeLoader
    {
        AliasDeviceTypeEnum Type { get; }
        /// <summary>
        /// Tells whether a file name must be given to the file-based methods.
        /// </summary>
        bool IsFilenameNeeded { get; }
        IEnumerable<string> PrototypeFileSearchFolders { get; }
        string PrototypeFileSearchPattern { get; }

        List<AliasDeviceType> GetIncludedTypes(string filename, out uint vendorId);
        List<AliasDeviceType> GetIncludedTypes(string filename);
        List<string> GetDependendFiles(string filename);
        AliasDevice LoadPrototype(string filename, int subType);
    }
}
