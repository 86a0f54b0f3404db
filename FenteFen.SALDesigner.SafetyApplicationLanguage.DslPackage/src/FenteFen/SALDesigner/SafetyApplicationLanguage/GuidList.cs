/*
 * Holds fixed identifiers for the package: its id as a string constant and four read-only Guid
 * values for project templates.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    static class GuidList
    {
        /// <summary>
        /// Kept as a compile-time string constant rather than a Guid.
        /// </summary>
        public const string SafetyApplicationLanguagePackageIdString = "9d1c2038-1880-43d6-b49f-db604855f2a9";

        // Guids of project templates
        internal static readonly Guid GUID_TcSPlcProject_ProjectTemplates_1_0_0_0 = new Guid("53585F18-60E4-4D53-B8B7-08B551AF82D3");
        internal static readonly Guid GUID_TcSPlcProject_ProjectTemplates_1_1_0_0 = new Guid("8EE02825-EC0E-4968-9DD4-443322970DE8");
        internal static readonly Guid GUID_TcSPlcProject_ProjectTemplates_1_2_0_0 = new Guid("1FCD2631-400E-4753-B60D-B5A198304B65");
        internal static readonly Guid GUID_TcSPlcProject_ProjectTemplates_1_3_0_0 = new Guid("6669CAE5-A734-4637-84A0-D1D445D569AB");
    }
}
