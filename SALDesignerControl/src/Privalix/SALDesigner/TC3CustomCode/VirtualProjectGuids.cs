/*
 * Fixed GUIDs for the virtual project item kinds: TwinSAFE groups, FSoE devices, user function
 * blocks, group templates and virtual project templates, each parsed once during type
 * initialisation.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode
{
    /// <summary>
    /// Guids of the virtual project items.
    /// </summary>
    internal static class VirtualProjectGuids
    {
        public static readonly Guid guidTwinSAFEGroup = new Guid("{B3106980-1E29-467F-8BD7-03456AC859B5}");
        public static readonly Guid guidFSOEDevice = new Guid("{6A974E40-4AF7-4D63-9A6B-32894BC485F2}");
        /// <summary>
        /// Written without braces; the Guid constructor parses both forms to the same value.
        /// </summary>
        public static readonly Guid guidUserFB = new Guid("E4D41281-AAB1-4884-B37B-F34E270F5B7B");
        public static readonly Guid guidGroupTemplates = new Guid("{C4810B15-5733-43D6-998F-5DE6A1BDD5DE}");
        public static readonly Guid guidVirtualProjectTemplates = new Guid("3748BCF9-C594-4A50-BA91-6B438ED784A6");
    }
}
