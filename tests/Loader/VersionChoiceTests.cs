/*
 * Builds a fake install layout under a temp Safety folder, copies the loader assembly into
 * Safety\v170 and drives the package's private members by reflection to see which folder it picks.
 * Package creates the package object without running its constructor, fills in the fields the
 * enumeration calls use, then enumerates build and safety versions; only after that do Choose or
 * InitAssemblyDirectoryMsi resolve _TcAssemblyDirectory. Each test instance gets its own
 * loader-<guid> parent folder, which Dispose removes with everything under it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace Tests.Loader
{
    // The loader package of part 012 chooses the editor version from an install layout made in
    // a temp folder: Build_ folders with Version.xml, version folders with Manifest.xml and a v170
    // folder holding SALDesignerControl.dll. The package sits in Safety\v170 as it is installed; its
    // constructor asks Visual Studio's global services (WPF under the VS Shell), so the test sets
    // the VS folder itself and runs the package's own enumeration and choice.
    public class VersionChoiceTests : IDisposable
    {
        /// <summary>
        /// Package copies this assembly from the test's base directory, so it must be deployed
        /// there next to the tests.
        /// </summary>
        private const string LoaderFile = "FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.dll";
        private static readonly Version Base = new Version(3, 1, 4026, 5);
        /// <summary>
        /// Safety is nested one level below the unique folder so Dispose can delete the parent;
        /// nothing is created here, only by Build, Editor, Legacy or Package.
        /// </summary>
        private readonly string safety = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"), "Safety");

        public void Dispose()
        {
            // Deletes the loader-<guid> folder, not just Safety, recursively.
            Directory.Delete(Path.GetDirectoryName(safety), true);
        }

        private void Build(string folder, string versionXml)
        {
            Directory.CreateDirectory(Path.Combine(safety, folder));
            // With null no Version.xml is written, so the folder has only its name, as the
            // Build4022.10 case uses.
            if (versionXml != null)
                File.WriteAllText(Path.Combine(safety, folder, "Version.xml"), "<versions>" + versionXml + "</versions>");
        }

        private void Editor(string folder, string minBase = "3.1.4024.0")
        {
            Directory.CreateDirectory(Path.Combine(safety, folder, "v170"));
            // MinVersion is the lowest base the editor accepts; the default 3.1.4024.0 is below
            // Base, so an editor qualifies unless a test passes a higher value such as 3.1.4030.0.
            File.WriteAllText(Path.Combine(safety, folder, "Manifest.xml"), "<VersionInformation><MinVersion>" + minBase + "</MinVersion></VersionInformation>");
            // Only an empty file is written, under v170, the same folder name Package puts into
            // _VsVersionFolder.
            File.WriteAllText(Path.Combine(safety, folder, "v170", "SALDesignerControl.dll"), "");
        }

        /// <summary>
        /// A Build_ folder holding the control directly under its own v170, with no Version.xml and
        /// no Manifest.xml.
        /// </summary>
        private void Legacy(string buildFolder)
        {
            Directory.CreateDirectory(Path.Combine(safety, buildFolder, "v170"));
            File.WriteAllText(Path.Combine(safety, buildFolder, "v170", "SALDesignerControl.dll"), "");
        }

        /// <summary>The package, loaded from Safety\v170, with its layout enumerated.</summary>
        private object Package()
        {
            string loader = Path.Combine(safety, "v170", LoaderFile);
            Directory.CreateDirectory(Path.GetDirectoryName(loader));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LoaderFile), loader);
            Type type = Assembly.LoadFile(loader).GetType("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage", true);
            // GetUninitializedObject skips the constructor, so every field starts null or zero and
            // the ones below are set by hand.
            object package = FormatterServices.GetUninitializedObject(type);
            Set(package, "_Lock", new object());
            Set(package, "_VsVersionFolder", "v170");
            // Build versions are enumerated before safety versions, and both before any Choose
            // call.
            Call(package, "EnumerateBuildVersions");
            Call(package, "EnumerateSafetyVersions");
            return package;
        }

        private static void Set(object o, string field, object value)
        {
            // GetField returns null for a missing name, so a renamed private member shows up as a
            // NullReferenceException; Invoke in Call wraps the method's own exceptions in a
            // TargetInvocationException.
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        private static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>The folder the package chooses for the running base (the path since base 3.1.4024.11).</summary>
        private string Choose(object package, bool allowPreRelease = true)
        {
            // Passes Base as both version arguments; the chosen folder is the last segment of
            // _TcAssemblyDirectory.
            Assert.True((bool)Call(package, "InitAssemblyDirectoryTcPkg", safety, Base, Base, allowPreRelease));
            return Path.GetFileName((string)Get(package, "_TcAssemblyDirectory"));
        }

        [Fact]
        public void TakesTheNewestInstalledEditorOfTheOverrideRangeThatTheBaseAccepts()
        {
            Build("Build_4026.5", "<default>1.1.0</default><versions_override>[1.1.0,2.0.0)</versions_override>");
            Editor("1.1.0");
            Editor("1.3.0");
            Editor("1.3.5", "3.1.4030.0");   // needs a newer base
            Editor("1.4.0-beta");            // pre-release, not allowed by the Version.xml
            Editor("2.0.0");                 // outside the range
            Directory.CreateDirectory(Path.Combine(safety, "1.5.0"));   // no Manifest.xml
            object package = Package();
            // Traced: 2.0.0 is cut by the range's open end, 1.3.5 needs base 3.1.4030.0, above
            // 3.1.4026.5, 1.4.0-beta is a pre-release without allow_prerelease, even though Choose
            // passes true, and 1.5.0 has no Manifest.xml, leaving 1.3.0 over 1.1.0.
            Assert.Equal("1.3.0", Choose(package));
            // Reads the non-public VersionOverride of _UsingVersionInfo; spaces are removed before
            // the range text is compared.
            Assert.Equal("[1.1.0,2.0.0)", Get(package, "_UsingVersionInfo").GetType().GetProperty("VersionOverride", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(Get(package, "_UsingVersionInfo")).ToString().Replace(" ", ""));
        }

        [Fact]
        public void PreReleasesAreTakenWhenAllowed()
        {
            Build("Build_4026.5", "<default>1.1.0</default><versions_override allow_prerelease=\"true\">[1.1.0,2.0.0)</versions_override>");
            Editor("1.3.0");
            Editor("1.4.0-beta");
            // With allow_prerelease set on the override, 1.4.0-beta ranks above 1.3.0.
            Assert.Equal("1.4.0-beta", Choose(Package()));
        }

        [Fact]
        public void APinnedPreReleaseIsTakenWithoutTheFlag()
        {
            Build("Build_4026.5", "<default>1.1.0</default><versions_override>[1.4.0-beta]</versions_override>");
            Editor("1.3.0");
            Editor("1.4.0-beta");
            // A range of one exact version admits that pre-release though the override has no
            // allow_prerelease.
            Assert.Equal("1.4.0-beta", Choose(Package()));
        }

        [Fact]
        public void FallsBackToTheDefaultWhenNothingOfTheOverrideIsInstalled()
        {
            Build("Build_4026.5", "<default>1.1.0</default><versions_override>[5.0.0,6.0.0)</versions_override>");
            Editor("1.1.0");
            Editor("1.3.0");
            // No installed editor lies in [5.0.0,6.0.0), so the default 1.1.0 is taken although
            // 1.3.0 is newer.
            Assert.Equal("1.1.0", Choose(Package()));
        }

        [Fact]
        public void WithoutAVersionXmlForTheBaseTakesTheNewestReleaseFromOneOn()
        {
            Build("Build_4025.1", "<default>1.1.0</default>");   // another base
            Editor("1.1.0");
            Editor("1.3.0");
            Editor("1.4.0-beta");
            // allowPreRelease false drops 1.4.0-beta, leaving 1.3.0 as the newest release.
            Assert.Equal("1.3.0", Choose(Package(), false));
        }

        [Fact]
        public void OlderBasesTakeTheBuildFolderOfTheSameBuildWithTheHighestRevision()
        {
            Legacy("Build_4022.2");
            Legacy("Build_4022.9");
            Legacy("Build_4024.1");
            Build("Build_4019.100", "<default>1.1.0</default>");
            Build("Build4022.10", null);   // not a Build_ folder
            object package = Package();
            // For base 3.1.4022.5, Build_4022.2 and Build_4022.9 share build 4022 and revision 9
            // wins; Build_4024.1 and Build_4019.100 are other builds, and Build4022.10 lacks the
            // underscore, so its revision 10 does not count.
            Assert.True((bool)Call(package, "InitAssemblyDirectoryMsi", safety, new Version(3, 1, 4022, 5), new Version(3, 1, 4022, 5)));
            Assert.Equal("Build_4022.9", Path.GetFileName((string)Get(package, "_TcAssemblyDirectory")));
            // the project templates of the chosen build
            Assert.Equal(new Guid("6669CAE5-A734-4637-84A0-D1D445D569AB"), Get(package, "_UsingProjectTemplatesVirtualProjectGuid"));
        }
    }
}
