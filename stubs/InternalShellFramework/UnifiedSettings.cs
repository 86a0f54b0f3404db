// Stand-in for Visual Studio's internal shell framework assembly (Microsoft.Internal.VisualStudio.Shell.Framework):
// the attributes by which a dialog page's property names its setting in Visual Studio's unified settings.
// The VS Shell library's DialogPage looks for them on each property it loads or saves; a property without
// them is kept in the settings store under the page's store path.
using System;

namespace Microsoft.Internal.VisualStudio.Services.UnifiedSettings
{
    /// <summary>Names the unified setting that a page's property is kept in.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UnifiedSettingsMonikerAttribute : Attribute
    {
        public UnifiedSettingsMonikerAttribute(string moniker, bool isLegacyValue = false)
        {
            Moniker = moniker;
            IsLegacyValue = isLegacyValue;
        }

        public string Moniker { get; private set; }

        public bool IsLegacyValue { get; private set; }
    }

    /// <summary>Marks a page's property whose value another unified setting stands for (not kept in the settings store).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UnifiedSettingsAlternateAttribute : Attribute
    {
    }
}
