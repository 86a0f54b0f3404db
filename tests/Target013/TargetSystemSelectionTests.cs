using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Xunit;

namespace Tests.Target013
{
    // The target system types the project offers and accepts. The package's Initialize (VS
    // shell, not run here) reads them into TargetSystemTemplateSettings from the settings file
    // shipped next to SALDesignerControl.dll; the project loads a hardware target only if its sub
    // type is listed there.
    public class TargetSystemSelectionTests
    {
        [Fact]
        public void ShippedSettingsOfferTheHardwareSubTypesTheHandlerBuilds()
        {
            // The type is named by reflection: 012 declares a package class of the same name.
            var package = (Package)Activator.CreateInstance(typeof(SafetyProjectFactory).Assembly.GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage"), true);
            var settings = new TargetSystemTemplateSettings(package);

            Assert.Equal(Path.GetDirectoryName(typeof(SafetyProjectFactory).Assembly.Location), Path.GetDirectoryName(settings.TargetSystemSettingsFile));
            Assert.NotNull(settings.TargetSystemSettings);
            Assert.Contains(eTargetSystemSubType_HSafetyPLC.EL6910, settings.TargetSystemHSafetyPLCSubTypes);
            Assert.Contains(eTargetSystemSubType_HSafetyPLC.EL6900, settings.TargetSystemHSafetyPLCSubTypes);
            Assert.Equal(TargetSystemSubType.Types().OrderBy(t => t), settings.TargetSystemHSafetyPLCSubTypes.OrderBy(t => t));
            // Each listed sub type has its own configuration class, so none needs a base type.
            Assert.Null(settings.GetBaseType(eTargetSystemSubType_HSafetyPLC.EL6910));
            // No device ids are known: no terminal of the I/O tree is taken for a logic by itself.
            Assert.Null(settings.GetHSafetyPLCTargetSystemSubType(1, 1));
        }
    }
}
