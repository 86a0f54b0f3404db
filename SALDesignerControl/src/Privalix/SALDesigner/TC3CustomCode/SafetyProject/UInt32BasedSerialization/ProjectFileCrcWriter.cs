using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Special Crc protected Xml writer for safety project files.
    /// This class must not implement additional methods, because this would change the Xml structure.
    /// </summary>
    public class ProjectFileCrcWriter : CrcProtectedXmlWriter<uint>
    {
        //---------------------------------------------------------------------
        /// Contructor

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectFileCrcWriter"/>.
        /// </summary>
        public ProjectFileCrcWriter(MemoryStream stream)
            : base(stream, new ProjectFileCrcWriterSettings())
        {
        }
    }
}
