/*
 * Editor factory that passes logical-view mapping to its base class and turns an empty-string
 * result into null, leaving every non-empty view name unchanged.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Flavor;
using System;
using System.Runtime.InteropServices;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [Guid("7a10fa58-4f3a-4be2-a36f-edd9fb94ab85")]
    internal class SafetyApplicationLanguageEditorFactory : SafetyApplicationLanguageEditorFactoryBase
    {
        protected override string MapLogicalView(Guid logicalView, object viewContext)
        {
            var result = base.MapLogicalView(logicalView, viewContext);
            // String != compares by value, so only a base result of "" becomes null; a null result
            // also falls through to the null return.
            if (result != String.Empty)
            {
                return result;
            }
            return null;
        }

        public SafetyApplicationLanguageEditorFactory(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}
