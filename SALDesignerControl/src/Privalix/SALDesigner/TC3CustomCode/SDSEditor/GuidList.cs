/*
 * Central GUID values for the package, its command set and its editor factory: strings as
 * compile-time constants that attribute arguments can take, plus parsed Guid fields for two of
 * them.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SDSEditor
{
    /// <summary>
    /// Guids of the package, its command set and its editor factory.
    /// </summary>
    internal static class GuidList
    {
        public const string guidVSPackage6PkgString = "59869cd8-1c4d-4628-baa3-7e54ced09ee9";
        public const string guidVSPackage6CmdSetString = "eb865bd3-6832-4b7c-ae02-9182440205c0";
        public const string guidVSPackage6EditorFactoryString = "421f6dbb-68cd-4f60-a2ac-ee3d55cd011b";

        /// <summary>
        /// Parsed from the constants above, so the string and Guid forms of each identifier cannot
        /// drift apart.
        /// </summary>
        public static readonly Guid guidVSPackage6CmdSet = new Guid(guidVSPackage6CmdSetString);
        public static readonly Guid guidVSPackage6EditorFactory = new Guid(guidVSPackage6EditorFactoryString);
    }
}
