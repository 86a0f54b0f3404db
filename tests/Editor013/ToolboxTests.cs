using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling.Design;
using Xunit;

namespace Tests.Editor013
{
    // The designer's package hands the modeling package the toolbox items its toolbox helper
    // makes (as the toolbox set-up asks for them): one per block type, comment, link and network,
    // each named, with its bitmap and tooltip, on one of four named tabs, each block's carrying the prototype of the block;
    // the boolean blocks fill the doc view's default tab.
    [Collection("Sal store")]
    public class ToolboxTests
    {
        [Fact]
        public void PackageGivesTheToolboxItemsOfTheBlockTypes()
        {
            object package = Activator.CreateInstance(typeof(SafetyApplicationLanguageEditorFactory).Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true), true);
            var items = (IList<ModelingToolboxItem>)typeof(SafetyApplicationLanguagePackageBase).GetMethod("CreateToolboxItems", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(package, null);

            Assert.Equal(38, items.Select(i => i.Id).Distinct().Count());
            Assert.All(items.Where(i => i.Id.Contains(".safe")), i => Assert.NotNull(i.Prototype));
            Assert.Equal(SafetyApplicationLanguageToolboxHelperBase.DefaultToolboxTabToolboxItemsCount, items.Count(i => i.TabName == SafetyApplicationLanguageToolboxHelperBase.DefaultToolboxTabName));
            Assert.All(items, i => Assert.False(i.Bitmap == null || string.IsNullOrEmpty(i.DisplayName) || string.IsNullOrEmpty(i.Description) || string.IsNullOrEmpty(i.TabName), i.Id));
            Assert.Equal(4, items.Select(i => i.TabName).Distinct().Count());
            ModelingToolboxItem and = items.Single(i => i.Id == "FenteFen.SALDesigner.SafetyApplicationLanguage.safeAndToolboxItem");
            Assert.Equal("Safe and toolbox item", and.DisplayName);
            Assert.Equal("Function blocks (boolean)toolbox tab", and.TabName);
            Assert.Equal(FBAndBase.DomainClassId, and.Prototype.RootProtoElements.Single().DomainClassId);
            Assert.True(and.Prototype.ProtoElements.Count > 1, "the block comes with its default ports");
        }
    }
}
