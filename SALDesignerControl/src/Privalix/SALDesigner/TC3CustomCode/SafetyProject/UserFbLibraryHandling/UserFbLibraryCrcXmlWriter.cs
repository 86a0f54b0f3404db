/*
 * Writes CRC-protected user function block library XML into a memory stream, using the library's
 * writer settings.
 */
using System;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    [CLSCompliant(false)]
    public class UserFbLibraryCrcXmlWriter : CrcProtectedXmlWriter<uint>
    {
        public UserFbLibraryCrcXmlWriter(MemoryStream stream)
            : base(stream, new UserFbLibraryCrcXmlWriterSettings())
        {
        }
    }
}
