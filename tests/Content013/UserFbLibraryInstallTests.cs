/*
 * Builds one user FB file holding a single AND block and packs it into a .ufblib. It then reads
 * the library back, checks its CRC, refuses a copy with an edited header and installs the original
 * into a repository folder. Each test works in its own temporary folder, which the constructor
 * creates and Dispose removes with all its contents, since xUnit makes a new instance for each
 * test and disposes it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Xunit;

namespace Tests.Content013
{
    // User FB libraries: user FBs saved as a .ufblib with its CRC, read back with their models and
    // diagrams, a changed file refused, the library installed into a repository.
    public class UserFbLibraryInstallTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the folder name keeps repeated or parallel runs from sharing files.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "ufblib-" + Guid.NewGuid().ToString("N"));

        public UserFbLibraryInstallTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        private string SaveUserFb(string name)
        {
            string model = Path.Combine(mFolder, name + ".ufb");
            Store store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
            SafetyApplicationLanguageDomainModel.EnableDiagramRules(store);
            SerializationResult result = new SerializationResult();
            using (Transaction t = store.TransactionManager.BeginTransaction("build"))
            {
                SafetyApplication app = SafetyApplicationLanguageSerializationHelper.Instance.CreateModelHelper(store.DefaultPartition);
                SafetyApplicationLanguageDiagram diagram = SafetyApplicationLanguageSerializationHelper.Instance.CreateDiagramHelper(store.DefaultPartition, app);
                Network network = new Network(store);
                app.Networks.Add(network);
                network.FunctionBlocks.Add(new FBAnd(store));
                t.Commit();
                // The model is saved after the commit but still inside the using block, and the
                // diagram is written beside it as the model path plus .diagram.
                SafetyApplicationLanguageSerializationHelper.Instance.SaveModelAndDiagram(result, app, model, diagram, model + ".diagram", Encoding.UTF8, false);
            }
            Assert.False(result.Failed);
            return model;
        }

        [Fact]
        public void LibrarySavedReadBackCheckedAndInstalled()
        {
            string lib = Path.Combine(mFolder, "Lib.ufblib");
            UserFbLibraryInstallerHandler.WriteLibrary(lib, Guid.NewGuid(), "me", "Lib", "1.0.0", "Co", "Cat", "desc", false, "EL6910", "1.0", new[] { SaveUserFb("Ufb1") });
            UserFbLibraryInstallerHandler handler = new UserFbLibraryInstallerHandler(null);

            string error;
            UserFbLibrary read = handler.ReadLibrary(lib, out error);
            Assert.Null(error);
            // The caption joins the sixth, fourth and fifth arguments of WriteLibrary with dots,
            // so Co, Lib and 1.0.0 give Co.Lib.1.0.0.
            Assert.Equal("Co.Lib.1.0.0", read.Caption);
            LibraryUserFbData ufb = read.UserFbs.Single();
            Assert.Equal("Ufb1", ufb.Name);
            Assert.Single(ufb.Model.Networks);
            Assert.NotNull(ufb.Diagram);
            Assert.True(handler.FileCRCVerification(read));

            string changed = Path.Combine(mFolder, "Changed.ufblib");
            // Only the Author text changes, so the stored CRC no longer matches and ReadLibrary
            // returns null with an error message instead of a library.
            File.WriteAllText(changed, File.ReadAllText(lib).Replace("<Author>me</Author>", "<Author>xx</Author>"));
            Assert.Null(handler.ReadLibrary(changed, out error));
            Assert.NotNull(error);

            Assert.True(handler.InstallLibraryFile(lib, Path.Combine(mFolder, "Repo")));
            // The installed copy lands under ExternalLibs, then the tenth WriteLibrary argument,
            // then esi, and is named by the caption.
            Assert.True(File.Exists(Path.Combine(mFolder, "Repo", "ExternalLibs", "EL6910", "esi", "Co.Lib.1.0.0.ufblib")));
            Assert.Single(handler.InstalledLibraries);
        }
    }
}
