// Stand-in for the automation host's common types that part 002's automation exceptions and
// adapter use: the host's base error exception, its error codes and the archive modes.
// Written from the callers; called members only.
using System;
using System.Runtime.Serialization;

namespace TwinCAT.XaeShell.Common
{
    /// <summary>The host's base exception: an error with an HRESULT.</summary>
    [Serializable]
    public class TcErrorException : Exception
    {
        public TcErrorException() { }

        public TcErrorException(string message) : base(message) { }

        public TcErrorException(string message, Exception inner) : base(message, inner) { }

        protected TcErrorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

namespace TwinCAT.Core
{
    /// <summary>The host's error codes.</summary>
    public static class TCATSYSTEMHRESULTS
    {
        /// <summary>Unspecified failure (E_FAIL).</summary>
        public const int TcBase_E_Fail = unchecked((int)0x80004005);
    }
}

namespace TwinCAT.XAE.Automation
{
    /// <summary>Which items an archive export takes.</summary>
    public enum ArchiveSelectionMode
    {
        None = 0,
        Selected = 1,
        All = 2
    }

    /// <summary>How an archive import treats items of the same name (same values as TCARCHIVE_IMPORTMODE).</summary>
    [Flags]
    public enum ArchiveImportMode
    {
        Add = 1,
        Rename = 2,
        Overwrite = 4
    }
}
