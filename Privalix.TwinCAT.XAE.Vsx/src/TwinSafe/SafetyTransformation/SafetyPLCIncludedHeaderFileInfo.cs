using System.IO;
using Microsoft.VisualStudio.Project;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Records an included header together with its CRC and the include path as it is written in
    /// the include command.
    /// </summary>
    public class SafetyPLCIncludedHeaderFileInfo
    {
        //For additional header files which are included in PLC space but stored on a file path which is relative to this file
        public FileInfo FileInfo { get; set; }

        public uint CRC { get; set; }

        public string IncludePath { get; set; }

        public FolderNode FolderNode { get; set; }

    }
}
