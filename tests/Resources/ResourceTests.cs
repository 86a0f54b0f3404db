using System;
using System.Reflection;
using System.Resources;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Xunit;
using Properties = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Tests.Resources
{
    // The resource data behind the strongly typed resource classes, read through their own
    // properties under the manifest names they ask for.
    public class ResourceTests
    {
        [Fact]
        public void StringsOfPart004()
        {
            Assert.Equal("General strings name colon", ToolTipLabels.ItemToolTipNameLabel);
            Assert.Equal("General string no group information", string.Format(ErrorLists.GeneralString_No, "group information"));
        }

        // 013's SafetyFolderNode types a folder by comparing its name with these values; the
        // importers, 008's build and module tests and the T safety PLC's trafo headers name the
        // same folders with these strings.
        [Fact]
        public void FolderNamesOfPart004AreTheFolderNamesTheCodeUses()
        {
            Assert.Equal("User FBs", Properties.Folder_UserFBs);
            Assert.Equal("Alias Devices", Properties.FOLDER_FSOEDevices);
            Assert.Equal("Generated Safety C Files", Properties.FOLDER_GeneratedSafetyCFiles);
            Assert.Equal("Header Files", Properties.FOLDER_Headerfiles);
            Assert.Equal("Source Files", Properties.FOLDER_Sourcefiles);
            Assert.Equal("Test Files", Properties.FOLDER_Testfiles);
            Assert.Equal("Analysis", Properties.FOLDER_Analysis);
        }

        [Fact]
        public void ImagesOfPart004()
        {
            using (var bitmap = Images.Plus)
            using (var icon = Images.TwinCAT_XAE_Safety)
            {
                Assert.Equal(16, bitmap.Width);
                Assert.Equal(32, icon.Width);
            }
        }

        [Fact]
        public void StringsOfPart013()
        {
            Assert.Equal("Fw update wizard message label:", ToolTipLabels.ItemToolTipLogMessageLabel);
            var part013 = typeof(ToolTipLabels).Assembly;
            var safeMotion = part013.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard.Resources");
            Assert.Equal("Safe motion wizard backup and restore {0}", safeMotion.GetProperty("SafeMotionWizard_BackupAndRestore", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            // The base name ComponentResourceManager(typeof(PrintDocumentDialog)) uses.
            var print = new ResourceManager("FenteFen.SALDesigner.SafetyApplicationLanguage.PrintDocumentDialog", part013);
            Assert.Equal("PDF table of contents", print.GetString("PDF_TableOfContents"));
        }
    }
}
