using System.IO;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A UTF-8 writer onto a stream that flushes on Close but leaves the stream open, so the
    /// written stream can be handed on afterwards.
    /// </summary>
    internal class StreamWriterEx : StreamWriter
    {
        public StreamWriterEx(Stream stream)
            : base(stream, Encoding.UTF8, 1024, true)
        {
        }
    }
}
