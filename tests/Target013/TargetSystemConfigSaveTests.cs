using System;
using System.IO;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;
using Tests.Project013;
using Xunit;

namespace Tests.Target013
{
    // A project's TargetSystemConfig.xml of an older format (1.3) loaded by the configuration
    // class the handler picks for its sub type, the safe address changed and saved: the file is
    // written in the current format (1.5) with its CRC and loads again. The project is loaded
    // through its file only (Project013's helper), so its application language handler is not
    // made; an EL6910 file of format 1.5 asks for it while loading, so that one is checked as the
    // handler checks a file (CRC), the EL6900 one is loaded back.
    public class TargetSystemConfigSaveTests
    {
        private static string Write(string path, string subType)
        {
            File.WriteAllText(path, "<TargetSystemConfig Version=\"1.3\"><TargetSystemType>HSafetyPLC</TargetSystemType><TargetSystemSubType>" + subType +
                "</TargetSystemSubType><IsExternalDevice>false</IsExternalDevice><TargetSystemObjectId></TargetSystemObjectId><TargetSystemObjectName></TargetSystemObjectName>" +
                "<SoftwareVersion></SoftwareVersion><SerialNumber></SerialNumber><ProjectCRC></ProjectCRC><MapProjectCRC>false</MapProjectCRC><MapSerialNumber>false</MapSerialNumber>" +
                "<VersionNumber></VersionNumber><FSOEAddress>1</FSOEAddress><DipSwitch></DipSwitch><AmsNetID></AmsNetID><AmsPort></AmsPort></TargetSystemConfig>");
            return path;
        }

        private static XmlDocument Read(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        [Fact]
        public void OlderConfigOfTwoDeviceTypesSavesInTheCurrentFormatAndLoadsAgain()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                string path = Path.Combine(dir, "TargetSystemConfig.xml");

                var el6910 = new TargetSystemConfigEL6910(Write(path, eTargetSystemSubType_HSafetyPLC.EL6910), Read(path), project);
                Assert.Equal(1, el6910.FsoeAddress);
                el6910.FsoeAddress = 21;
                el6910.Save();
                XmlDocument saved = Read(path);
                Assert.Equal("1.5", saved.DocumentElement.GetAttribute("Version"));
                Assert.Equal("EL6910", saved.SelectSingleNode("/TargetSystemConfig/TargetSystemSubType").InnerText);
                Assert.Equal("21", saved.SelectSingleNode("/TargetSystemConfig/FSOEAddress").InnerText);
                var verifier = new TargetSystemConfigXmlCrcVerifier(new Version(1, 5));
                Assert.True(verifier.Verify(saved));
                saved.SelectSingleNode("/TargetSystemConfig/FSOEAddress").InnerText = "22";
                Assert.False(verifier.Verify(saved));

                var el6900 = new TargetSystemConfigEL6900(Write(path, eTargetSystemSubType_HSafetyPLC.EL6900), Read(path), project);
                el6900.FsoeAddress = 33;
                el6900.Save();
                Assert.True(verifier.Verify(Read(path)));
                var reloaded = new TargetSystemConfigEL6900(path, Read(path), project);
                Assert.Equal(33, reloaded.FsoeAddress);
                Assert.Equal("EL6900", reloaded.TargetSystemSubType);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A net id set without a port (the page leaves an empty port unset) is saved and
        // loads again.
        [Fact]
        public void ANetIdWithoutAPortIsSavedAndLoadsAgain()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                string path = Path.Combine(dir, "TargetSystemConfig.xml");
                var el6900 = new TargetSystemConfigEL6900(Write(path, eTargetSystemSubType_HSafetyPLC.EL6900), Read(path), project);
                Assert.Equal(-1, el6900.AmsPort);
                el6900.AmsNetId = new TwinCAT.Ads.AmsNetId("5.80.201.17.2.1");
                el6900.Save();
                var reloaded = new TargetSystemConfigEL6900(path, Read(path), project);
                Assert.Equal(new TwinCAT.Ads.AmsNetId("5.80.201.17.2.1"), reloaded.AmsNetId);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Through the target system page as the shell shows it for the project's configuration
        // (under Xvfb): a safe address typed alone into its text box marks the page dirty, and
        // Apply saves it to TargetSystemConfig.xml.
        [Fact]
        public void ASafeAddressTypedAloneOnThePageIsSavedByApply()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                SafetyProjectNode project = SafetyProjects.Load(file);
                // 012 declares a page of the same name: the type is named by reflection.
                Type type = typeof(SafetyProjectFactory).Assembly.GetType("Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemPropertyPage", true);
                var page = (Microsoft.VisualStudio.OLE.Interop.IPropertyPage)Activator.CreateInstance(type);
                page.SetObjects(1, new object[] { new Microsoft.VisualStudio.Project.ProjectConfig(project, "Debug", "AnyCPU") });
                // Activate as the page does it, up to parenting its panel in the shell's window
                // (user32, not under Mono): the edit copy of the configuration, the control over it.
                var hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                type.GetField("mEditTsc", hidden).SetValue(page, project.TargetSystemHandler.CloneOfStoredTargetSystemConfigForEdit);
                var control = (HSafetyPLCPropertyPageControl)Activator.CreateInstance(typeof(HSafetyPLCPropertyPageControl), page);
                type.GetField("mHSafetyPLCControl", hidden).SetValue(page, control);
                control.CreateControl();
                Assert.Equal(Microsoft.VisualStudio.VSConstants.S_FALSE, page.IsPageDirty());

                var box = (System.Windows.Forms.TextBox)typeof(HSafetyPLCPropertyPageControl).GetField("mFsoeAddTextBox", hidden).GetValue(control);
                Assert.Equal("1", box.Text);
                box.Text = "12";
                Assert.Equal(Microsoft.VisualStudio.VSConstants.S_OK, page.IsPageDirty());
                Assert.Equal(Microsoft.VisualStudio.VSConstants.S_OK, page.Apply());
                Assert.Equal("12", Read(Path.Combine(dir, "TargetSystemConfig.xml")).SelectSingleNode("/TargetSystemConfig/FSOEAddress").InnerText);
                Assert.Equal(12, project.TargetSystemHandler.StoredTargetSystemConfig.FsoeAddress);
                page.Deactivate();
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
