/*
 * Keeps the repository folders and the user function block libraries installed in them, and moves
 * libraries in and out. The constructor builds the repository map, system folder first and then
 * the user's saved ones. It then reads every library file under each folder's ExternalLibs tree
 * and collects the problems for a later ShowInitialLoadErrorsDialog. ReadLibrary checks the file
 * CRC, the header versions and the id, and rebuilds each block through LoadUserFb. Installing
 * copies a file into a repository and rereads the copy. Saving from the project goes through
 * WriteLibrary, which checks each model's own CRC before embedding it. The installed list is
 * shared with the view models and disposed library by library in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.TwinCAT.XAE.Vsx;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Installs user function block libraries into repository locations and keeps the list of the
    /// installed ones. A library is a CRC-protected XML file: its description and, per user function
    /// block, the name, the model CRC and the model and diagram documents' root elements. An
    /// installed library lies in {repository}\ExternalLibs\{target system}\esi.
    /// </summary>
    public class UserFbLibraryInstallerHandler : IDisposable
    {
        /// <summary>
        /// Key of the repository that the constructor always adds. It is never written to the
        /// repositories file and serves as the fallback folder.
        /// </summary>
        internal const string SYSTEM_REPOSITORY = "System";

        private const string XML_ROOT = "UserFbLibrary";
        private const string XML_USERFB = "UserFB";
        private const string REPOSITORIES_ROOT = "Repositories";
        private const string REPOSITORY = "Repository";

        /// <summary>
        /// Format version written into new libraries. ReadLibrary accepts any file whose major part
        /// is not larger, e.g. 1.7 is read and 2.0 is refused.
        /// </summary>
        private static readonly Version INTERNAL_VERSION = new Version(1, 0);

        private readonly IServiceProvider mServiceProvider;
        /// <summary>
        /// Keys use the default string comparer, so names are case-sensitive: "Lib" and "lib" can
        /// both exist.
        /// </summary>
        private readonly Dictionary<string, string> mRepositoryLocations = new Dictionary<string, string>();
        /// <summary>
        /// Owns the libraries in it: each was created by ReadLibrary and is disposed on uninstall
        /// or in Dispose.
        /// </summary>
        private readonly List<UserFbLibrary> mInstalledLibraries = new List<UserFbLibrary>();
        /// <summary>
        /// Filled only during construction and shown later by ShowInitialLoadErrorsDialog.
        /// </summary>
        private readonly List<string> mInitialLoadErrors = new List<string>();

        internal List<UserFbLibrary> InstalledLibraries
        {
            get { return mInstalledLibraries; }
        }

        /// <summary>
        /// Repository name to folder; the system repository is always there.
        /// </summary>
        internal Dictionary<string, string> RepositoryLocations
        {
            get { return mRepositoryLocations; }
        }

        /// <summary>
        /// The file listing the repositories the user added, a setting of this machine's user.
        /// </summary>
        internal static string RepositoriesFile
        {
            // ApplicationData is the user's roaming application data folder, so the list belongs
            // to the user, not to the installation.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SafetyEditor", "UserFbLibraryRepositories.xml"); }
        }

        public UserFbLibraryInstallerHandler(IServiceProvider serviceProvider)
        {
            mServiceProvider = serviceProvider;
            // This is set before the saved list loads, so the duplicate check there rejects a
            // saved entry with the system repository's name.
            mRepositoryLocations[SYSTEM_REPOSITORY] = Path.Combine(TcRegistry.GetCurrentInstallDir(), "Components", "Safety", "Libraries");
            LoadRepositoryLocations();
            // Libraries load in the dictionary's enumeration order. When two folders hold the same
            // id and version, the one read first is kept and the other is reported.
            foreach (string location in mRepositoryLocations.Values)
            {
                LoadLibraries(location, mInitialLoadErrors);
            }
        }

        #region Repositories

        private void LoadRepositoryLocations()
        {
            string file = RepositoriesFile;
            // A missing file just means there are no extra repositories; it is not an error.
            if (!File.Exists(file))
            {
                return;
            }
            try
            {
                XmlDocument xdoc = new XmlDocument();
                // Without a resolver, external entities and DTD references in the file are not
                // fetched.
                xdoc.XmlResolver = null;
                xdoc.Load(file);
                if (xdoc.DocumentElement == null || xdoc.DocumentElement.Name != REPOSITORIES_ROOT)
                {
                    mInitialLoadErrors.Add(Resources.Library_RepositoryRootElementNotFound);
                    return;
                }
                foreach (XmlElement repository in xdoc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == REPOSITORY))
                {
                    string name = repository.GetAttribute("Name");
                    string location = repository.GetAttribute("Location");
                    // Entries with an empty name or folder, or a name already present (including
                    // the system one), are reported and skipped while the rest of the file still
                    // loads. The folder is not checked for existence here; a missing one just
                    // yields no libraries later.
                    if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(location) || mRepositoryLocations.ContainsKey(name))
                    {
                        mInitialLoadErrors.Add(Resources.Library_RepositoryElementNotValid);
                        continue;
                    }
                    mRepositoryLocations.Add(name, location);
                }
            }
            catch (Exception ex)
            {
                // Any read or parse error ends loading, but entries added before the failure stay
                // in the map.
                mInitialLoadErrors.Add(Resources.Library_FailedLoadRepositories + ": " + ex.Message);
            }
        }

        private void SaveRepositoryLocations()
        {
            string file = RepositoriesFile;
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            XmlDocument xdoc = new XmlDocument();
            XmlElement root = xdoc.CreateElement(REPOSITORIES_ROOT);
            xdoc.AppendChild(root);
            // The system repository is left out because the constructor recreates it from the
            // installation folder.
            foreach (KeyValuePair<string, string> location in mRepositoryLocations.Where(l => l.Key != SYSTEM_REPOSITORY))
            {
                XmlElement repository = xdoc.CreateElement(REPOSITORY);
                repository.SetAttribute("Name", location.Key);
                repository.SetAttribute("Location", location.Value);
                root.AppendChild(repository);
            }
            // The file is rewritten as a whole, so entries that were rejected on load disappear
            // from it.
            xdoc.Save(file);
        }

        /// <summary>
        /// Lets the user add a repository location; true when one was added.
        /// </summary>
        internal bool ShowEditRepositoryLocationDialog(Window owner)
        {
            EditLocationsViewModel editViewModel = new EditLocationsViewModel(mServiceProvider, mRepositoryLocations);
            // Repositories are copied from the map, so this count marks where the dialog's
            // additions start. Only the items past it are taken over.
            int before = editViewModel.Repositories.Count;
            RepositoryLocationView view = new RepositoryLocationView(editViewModel);
            view.Owner = owner;
            view.ShowDialog();

            bool added = false;
            foreach (EditLocationsViewModel.Repository repository in editViewModel.Repositories.Skip(before))
            {
                // Each new entry is checked on its own, and a bad one is reported and skipped
                // without stopping the others. A name added earlier in this same loop already
                // counts as taken.
                if (string.IsNullOrWhiteSpace(repository.Name) || mRepositoryLocations.ContainsKey(repository.Name))
                {
                    ShowError(Resources.Library_InvalidRepositoryKey);
                    continue;
                }
                if (string.IsNullOrWhiteSpace(repository.Location) || !Directory.Exists(repository.Location))
                {
                    ShowError(Resources.Library_RepositoryLocationNotExist);
                    continue;
                }
                // The location is added before its libraries load, so GetRepositoryName already
                // reports them under this name.
                mRepositoryLocations.Add(repository.Name, repository.Location);
                List<string> errors = new List<string>();
                LoadLibraries(repository.Location, errors);
                // Load errors are shown, but the repository still counts as added.
                if (errors.Count > 0)
                {
                    ShowError(string.Join(Environment.NewLine, errors));
                }
                added = true;
            }
            if (added)
            {
                // The file is saved only when something was added, so a cancelled dialog leaves it
                // alone.
                SaveRepositoryLocations();
            }
            return added;
        }

        /// <summary>
        /// The name of the repository the library is installed in, or null.
        /// </summary>
        internal string GetRepositoryName(UserFbLibrary library)
        {
            foreach (KeyValuePair<string, string> location in mRepositoryLocations)
            {
                // The appended separator makes this a real folder prefix, so a folder Libs does
                // not claim a file in Libs2. Case is ignored. When folders nest, the first
                // matching entry in enumeration order wins.
                if (library.FilePath != null && Path.GetFullPath(library.FilePath).StartsWith(Path.GetFullPath(location.Value) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    return location.Key;
                }
            }
            return null;
        }

        #endregion

        #region Install / uninstall / export

        /// <summary>
        /// Lets the user pick a library file and installs it into the given repository folder.
        /// </summary>
        internal bool InstallLibrary(string locationPath)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The filter has the form description|pattern, with the extension used in both
                // parts.
                dialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0} (*{1})|*{1}", Resources.Library_SelectSafetyUserFbLibrary, UserFbLibraryHandler.USERFBLIBRARY_FILE_EXTENSION);
                dialog.Title = Resources.Library_InstallSafetyUserFbLibrary;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                return InstallLibraryFile(dialog.FileName, locationPath);
            }
        }

        /// <summary>
        /// Installs the library just saved from the project into the system repository.
        /// </summary>
        internal bool InstallLibrary(SaveUserFbsAsLibViewModel viewModel, string tmpConfigFileName)
        {
            // The library always goes into the system folder.
            return InstallLibraryFile(tmpConfigFileName, mRepositoryLocations[SYSTEM_REPOSITORY]);
        }

        /// <summary>
        /// Reads and checks the library, copies it into the repository and adds it to the
        /// installed ones. A library with the same id and version is not installed twice.
        /// </summary>
        internal bool InstallLibraryFile(string fileName, string locationPath)
        {
            string error;
            UserFbLibrary candidate = ReadLibrary(fileName, out error);
            if (candidate == null)
            {
                ShowError(Resources.Library_FailedInstallUserFbLibraryText + Environment.NewLine + error);
                return false;
            }
            try
            {
                // Identity is id plus version: the same id with another version installs side by
                // side.
                if (mInstalledLibraries.Any(l => l.Id == candidate.Id && l.Version == candidate.Version))
                {
                    ShowError(string.Format(Resources.Library_LibraryExistMessage, candidate.Caption));
                    return false;
                }
                // A library without a target system lands directly in ExternalLibs\esi, because a
                // null part becomes empty. For example, target X and caption Lib give
                // {location}\ExternalLibs\X\esi\Lib plus the extension.
                string targetFolder = Path.Combine(locationPath, "ExternalLibs", candidate.TargetSystem ?? string.Empty, "esi");
                Directory.CreateDirectory(targetFolder);
                string target = Path.Combine(targetFolder, candidate.Caption + UserFbLibraryHandler.USERFBLIBRARY_FILE_EXTENSION);
                // An existing file of the same name is never overwritten, even if it holds another
                // library.
                if (File.Exists(target))
                {
                    ShowError(Resources.Library_ExistingLibInRepository);
                    return false;
                }
                File.Copy(fileName, target);
                // The copy is read again so the installed object refers to the copied file. If
                // that read fails, the copy is deleted so no unreadable file stays behind.
                UserFbLibrary installed = ReadLibrary(target, out error);
                if (installed == null)
                {
                    File.Delete(target);
                    ShowError(Resources.Library_FailedInstallUserFbLibraryText + Environment.NewLine + error);
                    return false;
                }
                mInstalledLibraries.Add(installed);
                return true;
            }
            finally
            {
                // The candidate read from the source file serves only as a check, so it is
                // disposed on every path, including success.
                candidate.Dispose();
            }
        }

        internal bool UninstallLibrary(UserFbLibrary library)
        {
            // Only libraries in this handler's list are removed; any other object returns false
            // and is left untouched.
            if (library == null || !mInstalledLibraries.Contains(library))
            {
                return false;
            }
            if (File.Exists(library.FilePath))
            {
                // The file is deleted before the object is removed and disposed, so if Delete
                // throws, the library stays listed.
                File.Delete(library.FilePath);
            }
            mInstalledLibraries.Remove(library);
            library.Dispose();
            return true;
        }

        internal void ExportLibrary(UserFbLibrary library)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Resources.Library_ExportUserFbLibrary;
                dialog.FileName = Path.GetFileName(library.FilePath);
                dialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0} (*{1})|*{1}", Resources.Library_SelectSafetyUserFbLibrary, UserFbLibraryHandler.USERFBLIBRARY_FILE_EXTENSION);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The save dialog asks about an existing file by default, so the copy is
                    // allowed to overwrite.
                    File.Copy(library.FilePath, dialog.FileName, true);
                }
            }
        }

        #endregion

        #region Save as library

        /// <summary>
        /// Writes the ticked user function blocks of the dialog as a library to the dialog's file
        /// path, which is handed back for the install.
        /// </summary>
        internal bool SaveUserFbsAsLibrary(SaveUserFbsAsLibViewModel viewModel, out string tmpConfigFileName)
        {
            // The out value is set first, so callers get the path even on failure.
            tmpConfigFileName = viewModel.FilePath;
            try
            {
                Version version;
                // Version.TryParse needs two to four numeric parts: 1.0.0 passes, while 1 or
                // 1.0-beta fail. The text itself is written unchanged.
                if (!Version.TryParse(viewModel.Version, out version))
                {
                    ShowError(Resources.Library_VersionFormatErrorText);
                    return false;
                }
                // Only ticked blocks of the project, which are the ones with a file node, are
                // written; library items have no node. Exceptions from WriteLibrary, such as a CRC
                // refusal, are shown and turned into false.
                WriteLibrary(viewModel.FilePath, viewModel.Id, viewModel.Author, viewModel.Name, viewModel.Version, viewModel.Company,
                    viewModel.Category, viewModel.Description, viewModel.Debug, viewModel.TargetSystem, viewModel.TargetSystemFirmwareVersion,
                    viewModel.UserFbs.Where(u => u.Add && u.SafetyFileNode != null).Select(u => u.SafetyFileNode.Url));
                return true;
            }
            catch (Exception ex)
            {
                ShowError(Resources.Library_FailedSerialization + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes a library of the given user function block files (each with its .diagram file
        /// beside it). A model whose own CRC does not verify is refused.
        /// </summary>
        internal static void WriteLibrary(string fileName, Guid id, string author, string name, string version, string company,
            string category, string description, bool debug, string targetSystem, string targetSystemFirmwareVersion, IEnumerable<string> userFbModelFiles)
        {
            // The whole library is built in memory and written in one step at the end, so a
            // failure partway leaves no partial file.
            using (MemoryStream memStream = new MemoryStream())
            {
                using (UserFbLibraryCrcXmlWriter writer = new UserFbLibraryCrcXmlWriter(memStream))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(XML_ROOT);
                    // ToString(2) writes only major and minor, e.g. 1.0.
                    writer.WriteElementString("InternalVersion", INTERNAL_VERSION.ToString(2));
                    // Records the version of this assembly, the one that wrote the file.
                    writer.WriteElementString("SafetyEditorVersion", typeof(UserFbLibraryInstallerHandler).Assembly.GetName().Version.ToString());
                    // XmlConvert writes the GUID in the hyphenated form, which Guid.TryParse reads
                    // back.
                    writer.WriteElementString("Id", XmlConvert.ToString(id));
                    // Null values become empty elements, so every header element is present in the
                    // file.
                    writer.WriteElementString("Author", author ?? string.Empty);
                    writer.WriteElementString("Name", name ?? string.Empty);
                    writer.WriteElementString("Version", version ?? string.Empty);
                    writer.WriteElementString("Company", company ?? string.Empty);
                    writer.WriteElementString("Category", category ?? string.Empty);
                    writer.WriteElementString("Description", description ?? string.Empty);
                    writer.WriteElementString("Debug", XmlConvert.ToString(debug));
                    writer.WriteElementString("TargetSystem", targetSystem ?? string.Empty);
                    writer.WriteElementString("TargetSystemFirmwareVersion", targetSystemFirmwareVersion ?? string.Empty);
                    foreach (string modelFile in userFbModelFiles)
                    {
                        // The diagram must lie beside the model, named as the model file plus
                        // .diagram. A missing one throws and aborts the whole library.
                        string modelXml = File.ReadAllText(modelFile);
                        string diagramXml = File.ReadAllText(modelFile + ".diagram");
                        XmlDocument modelDoc = new XmlDocument();
                        modelDoc.XmlResolver = null;
                        modelDoc.LoadXml(modelXml);
                        UserFbLibraryCrcXmlVerifier verifier = new UserFbLibraryCrcXmlVerifier();
                        // A model whose stored CRC does not verify aborts the whole library; it is
                        // not just skipped.
                        if (!verifier.Verify(modelDoc))
                        {
                            throw new InvalidDataException(Resources.Library_CrcMismatch + ": " + modelFile);
                        }
                        writer.WriteStartElement(XML_USERFB);
                        writer.WriteElementString("Name", Path.GetFileNameWithoutExtension(modelFile));
                        // The verified CRC is stored so that LoadUserFb can compare it with the
                        // CRC recomputed on load.
                        writer.WriteElementString("Crc", XmlConvert.ToString(verifier.AccCrc));
                        // The model goes first and the diagram second, because ReadLibrary takes
                        // the first and second children other than Name and Crc in that order.
                        WriteDocumentElement(writer, modelXml);
                        WriteDocumentElement(writer, diagramXml);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                }
                // ToArray runs after the writer is disposed, which works because
                // MemoryStream.ToArray still returns the data of a closed stream.
                File.WriteAllBytes(fileName, memStream.ToArray());
            }
        }

        /// <summary>
        /// Writes the root element of the document (without its declaration) into the library.
        /// </summary>
        private static void WriteDocumentElement(XmlWriter writer, string xml)
        {
            // Whitespace is dropped, DTDs are refused and nothing external is resolved.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                // MoveToContent skips the declaration, comments and processing instructions before
                // the root, so only the root element is copied.
                reader.MoveToContent();
                writer.WriteNode(reader, true);
            }
        }

        #endregion

        #region Reading

        private void LoadLibraries(string location, List<string> errors)
        {
            string externalLibs = Path.Combine(location, "ExternalLibs");
            // A repository without an ExternalLibs folder holds no libraries, and this is not
            // reported.
            if (!Directory.Exists(externalLibs))
            {
                return;
            }
            // AllDirectories finds library files in every subfolder, not only in the target\esi
            // layout that installing creates.
            foreach (string file in Directory.GetFiles(externalLibs, "*" + UserFbLibraryHandler.USERFBLIBRARY_FILE_EXTENSION, SearchOption.AllDirectories))
            {
                string error;
                UserFbLibrary library = ReadLibrary(file, out error);
                if (library == null)
                {
                    errors.Add(file + ": " + error);
                }
                else if (mInstalledLibraries.Any(l => l.Id == library.Id && l.Version == library.Version))
                {
                    // A duplicate by id and version is reported and disposed, and the one read
                    // first stays installed.
                    errors.Add(file + ": " + Resources.Library_IdIsNotUnique);
                    library.Dispose();
                }
                else
                {
                    mInstalledLibraries.Add(library);
                }
            }
        }

        /// <summary>
        /// Reads a library file; null with the reason when the file is not a readable library or
        /// one of its CRCs does not match.
        /// </summary>
        internal UserFbLibrary ReadLibrary(string fileName, out string error)
        {
            error = null;
            // Blocks built so far are kept here so that the finally block can dispose them
            // whenever no library is created.
            List<LibraryUserFbData> userFbs = new List<LibraryUserFbData>();
            try
            {
                if (!File.Exists(fileName))
                {
                    error = Resources.Library_FileNotExist;
                    return null;
                }
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(fileName);
                XmlElement root = xdoc.DocumentElement;
                if (root == null || root.Name != XML_ROOT)
                {
                    error = Resources.Library_MissingRootElement;
                    return null;
                }
                UserFbLibraryCrcXmlVerifier verifier = new UserFbLibraryCrcXmlVerifier();
                // The whole file's CRC is checked before any field is trusted. The accumulated
                // value becomes the library's Crc, which FileCRCVerification compares later.
                if (!verifier.Verify(xdoc))
                {
                    error = Resources.Library_CrcMismatch;
                    return null;
                }
                uint libCrc = verifier.AccCrc;

                Version internalVersion;
                if (!Version.TryParse(ElementText(root, "InternalVersion"), out internalVersion))
                {
                    error = Resources.Library_InternalVersionFormatInvalid;
                    return null;
                }
                // Only the major part counts, so a newer minor version of the format is accepted.
                if (internalVersion.Major > INTERNAL_VERSION.Major)
                {
                    error = Resources.Library_InternalVersionInvalid;
                    return null;
                }
                Version safetyEditorVersion = null;
                string text = ElementText(root, "SafetyEditorVersion");
                // A missing or empty editor version is allowed and stays null, and the same holds
                // for the engineering version below. Only a present but malformed text fails.
                if (!string.IsNullOrEmpty(text) && !Version.TryParse(text, out safetyEditorVersion))
                {
                    error = Resources.Library_SafetyEditorVersionFormatInvalid;
                    return null;
                }
                Version twinCATVersion = null;
                text = ElementText(root, "TwinCATVersion");
                if (!string.IsNullOrEmpty(text) && !Version.TryParse(text, out twinCATVersion))
                {
                    error = Resources.Library_TwinCATEngineeringVersionFormatInvalid;
                    return null;
                }
                Guid id;
                // A missing Id element gives null text, which TryParse rejects.
                if (!Guid.TryParse(ElementText(root, "Id"), out id))
                {
                    error = Resources.Library_MissingElement + ": Id";
                    return null;
                }

                foreach (XmlElement ufb in root.ChildNodes.OfType<XmlElement>().Where(e => e.Name == XML_USERFB))
                {
                    // Every child other than Name and Crc counts as a document, and anything but
                    // exactly two makes the block invalid. The first is taken as the model, the
                    // second as the diagram.
                    List<XmlElement> documents = ufb.ChildNodes.OfType<XmlElement>().Where(e => e.Name != "Name" && e.Name != "Crc").ToList();
                    string modelXml = documents.Count == 2 ? documents[0].OuterXml : null;
                    string diagramXml = documents.Count == 2 ? documents[1].OuterXml : null;
                    uint crc;
                    // Crc must be an unsigned 32-bit decimal number, as WriteLibrary stores it.
                    if (string.IsNullOrEmpty(modelXml) || string.IsNullOrEmpty(diagramXml) || !uint.TryParse(ElementText(ufb, "Crc"), out crc))
                    {
                        error = Resources.Library_MissingUserFbContent;
                        return null;
                    }
                    // One bad block fails the whole library; LoadUserFb fills in error.
                    LibraryUserFbData data = LoadUserFb(ElementText(ufb, "Name"), modelXml, diagramXml, crc, out error);
                    if (data == null)
                    {
                        return null;
                    }
                    userFbs.Add(data);
                }
                // A library must contain at least one block.
                if (userFbs.Count == 0)
                {
                    error = Resources.Library_MissingUserFbsInLibrary;
                    return null;
                }

                // XmlConvert accepts true, false, 1 and 0. A missing Debug element counts as
                // false, and any other text throws and is reported through the catch.
                bool debug = XmlConvert.ToBoolean(ElementText(root, "Debug") ?? "false");
                // A null Category becomes empty; other missing header texts are passed on as null.
                UserFbLibrary library = new UserFbLibrary(this, internalVersion, safetyEditorVersion, twinCATVersion, id, libCrc,
                    ElementText(root, "Author"), ElementText(root, "Name"), ElementText(root, "Version"), ElementText(root, "Company"),
                    ElementText(root, "Category") ?? string.Empty, ElementText(root, "Description"), debug,
                    ElementText(root, "TargetSystem"), ElementText(root, "TargetSystemFirmwareVersion"), userFbs, fileName);
                // Ownership of the blocks passes to the library, so the list is dropped to keep
                // finally from disposing them.
                userFbs = null;
                return library;
            }
            catch (Exception ex)
            {
                error = Resources.Library_FailedLoadUserFbLibrary + ": " + ex.Message;
                return null;
            }
            finally
            {
                if (userFbs != null)
                {
                    foreach (LibraryUserFbData data in userFbs)
                    {
                        data.Dispose();
                    }
                }
            }
        }

        private static LibraryUserFbData LoadUserFb(string name, string modelXml, string diagramXml, uint crc, out string error)
        {
            error = null;
            // Each block gets its own store with the two domain models, and both partitions live
            // in it. The store is disposed on every failure path below.
            Store store = new Store(typeof(CoreDesignSurfaceDomainModel), typeof(SafetyApplicationLanguageDomainModel));
            Partition modelPartition = new Partition(store);
            Partition diagramPartition = new Partition(store);
            SerializationResult result = new SerializationResult();
            SafetyApplication model;
            bool isCrcValid;
            uint accCrc;
            // The second argument marks the transaction as a serializing one, as used when loading
            // from XML.
            using (Transaction transaction = store.TransactionManager.BeginTransaction("Load user FB library", true))
            {
                model = SafetyApplicationLanguageSerializationHelper.Instance.LoadModelAndDiagramFromUserFbLibrary(result, modelPartition, modelXml,
                    diagramPartition, diagramXml, null, null, null, out isCrcValid, out accCrc);
                // The transaction is committed even when loading reported errors; the result is
                // checked afterwards and the store disposed then.
                transaction.Commit();
            }
            if (result.Failed || model == null)
            {
                error = Resources.Library_FailedDeserialization + ": " + name;
                store.Dispose();
                return null;
            }
            // Two checks apply: the model's own CRC must be valid, and it must equal the CRC
            // stored beside it in the library. An edited embedded model fails the first check; an
            // altered Crc element fails the second.
            if (!isCrcValid || accCrc != crc)
            {
                error = Resources.Library_CrcMismatch + ": " + name;
                store.Dispose();
                return null;
            }
            // If the partition holds no diagram, the diagram is null in the data.
            SafetyApplicationLanguageDiagram diagram = diagramPartition.ElementDirectory.FindElements<SafetyApplicationLanguageDiagram>().FirstOrDefault();
            return new LibraryUserFbData(name, model, diagram, accCrc);
        }

        private static string ElementText(XmlElement parent, string name)
        {
            // Only direct children are searched, and the first match wins.
            XmlElement element = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == name);
            return element != null ? element.InnerText : null;
        }

        /// <summary>
        /// The library file still carries the CRC it was installed with.
        /// </summary>
        internal bool FileCRCVerification(UserFbLibrary library)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(library.FilePath);
                UserFbLibraryCrcXmlVerifier verifier = new UserFbLibraryCrcXmlVerifier();
                // The file's internal CRC must verify and must equal the value read at install
                // time, so a file replaced by another valid library also fails. Any read error
                // counts as a failure.
                return verifier.Verify(xdoc) && verifier.AccCrc == library.Crc;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Dependencies and dialogs

        /// <summary>
        /// The installed libraries whose user function blocks the library uses.
        /// </summary>
        internal List<UserFbLibrary> DependentLibraries(UserFbLibrary library)
        {
            // DependentUfbs yields pairs keyed by library id, and the set removes repeats. The
            // library's own id is dropped so it never lists itself.
            HashSet<Guid> libraryIds = new HashSet<Guid>(library.DependentUfbs().Select(d => d.Key));
            libraryIds.Remove(library.Id);
            // Every installed version of a matching id is returned, and ids that are not installed
            // simply do not appear.
            return mInstalledLibraries.Where(l => libraryIds.Contains(l.Id)).ToList();
        }

        internal void ShowDependencies(UserFbLibrary library)
        {
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(new DependenciesView(DependentLibraries(library), library));
        }

        internal void ShowRepository()
        {
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(new LibraryRepositoryView(this));
        }

        internal void ShowInitialLoadErrorsDialog()
        {
            // With no errors, an empty message is shown with an information icon.
            string message = mInitialLoadErrors.Count == 0 ? string.Empty : string.Join(Environment.NewLine, mInitialLoadErrors);
            MessageBoxHelper.ShowMessageBox(mServiceProvider, message, Resources.Library_ErrorsLoadingSafetyLibraries, MessageBoxButtons.OK,
                mInitialLoadErrors.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        private void ShowError(string message)
        {
            MessageBoxHelper.ShowMessageBox(mServiceProvider, message, Resources.Library_SafetyLibraryRepository, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        #endregion

        public void Dispose()
        {
            // After Dispose the handler holds no libraries, but the repository map is kept.
            foreach (UserFbLibrary library in mInstalledLibraries)
            {
                library.Dispose();
            }
            mInstalledLibraries.Clear();
        }
    }
}
