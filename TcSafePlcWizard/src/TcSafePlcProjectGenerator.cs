/*
 * Builds a new TwinCAT Safety project from templates. The constructor stores the wizard's choices
 * and at once fills a TemplateGenerator with named symbols; GenerateProject then creates the
 * target directory, creates a new solution only when the context asks for one, and generates the
 * project files. Symbol values are fixed at construction, so anything meant to change them, such
 * as the DriverID setter, must run after the constructor and before GenerateProject.
 * CreateProjectFiles passes the same TemplateGenerator to a ProjectFileGenerator, which reads the
 * configuration file chosen by the selected target system and programming language. Setting the
 * public _vcProject field before GenerateProject makes the file generator work against that
 * existing project.
 */
using System;
using System.IO;
using EnvDTE;
using EnvDTE80;
using WizardToolLibrary;
using WizardToolLibrary.TemplateProcessing;
using System.ComponentModel.Design;


namespace TcSafePlcWizard
{
    class TcSafePlcProjectGenerator
    {
        /// <summary>
        /// Names under which values are registered with the template generator; template text
        /// refers to these keys.
        /// </summary>
        private class SymbolNames
        {
            public const string PROJECT_NAME = "PROJECT_NAME";
            public const string PROJECT_NAME_UPPERCASE = "PROJECT_NAME_UPPERCASE";
            public const string WIN32_WINNT = "WIN32_WINNT";
            public const string DRIVER_ID = "DRVID";
            public const string TARGET_SYSTEM = "TARGET_SYSTEM";
            public const string PROG_LANGUAGE = "PROG_LANGUAGE";
            public const string WORKER = "WORKER";
            public const string INT_PROJECT_NAME = "INTERNPROJECTNAME";
            public const string GROUP_NAME = "GROUP_NAME";
            public const string CREATION_DATE = "CREATION_DATE";
        };


        /// <summary>
        /// Reads and overwrites the DRVID symbol in the template generator, so a value set here
        /// replaces the hex default added by SetUpTemplateGenerator.
        /// </summary>
        public string DriverID
        {
            get
            {
                return _templateGenerator.GetValueOfSymbol("DRVID");
            }
            set
            {
                _templateGenerator.SetValueOfSymbol("DRVID", value);
            }
        }



        private string _frameworkProjectPath;
        public string FrameworkPath
        {
            get
            {
                return _frameworkProjectPath;
            }
            set
            {
                // Blank or whitespace input clears the path instead of failing.
                if (string.IsNullOrWhiteSpace(value))
                {
                    _frameworkProjectPath = null;
                    return;
                }

                string resolvedPath = value;
                // Visual Studio macros are expanded first, so the existence and extension checks
                // apply to the resolved path.
                resolvedPath = ToolMethods.ResolveVisualStudioVariables(resolvedPath);

                if (File.Exists(resolvedPath))
                {
                    // The extension comparison is ordinal and case-sensitive, so only an existing
                    // file ending exactly in ".vcxproj" is accepted. Any other existing file
                    // throws with both the given and the resolved path. If the resolved file does
                    // not exist, neither branch runs and the previous value stays.
                    if (Path.GetExtension(resolvedPath).Equals(".vcxproj"))
                    {
                        _frameworkProjectPath = resolvedPath;
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("The given file is not a valid Visual Studio C++ project. (*.vcxproj)\r\n" +
                                                                  "You specified the path \"{0}\" which has been resolved to \"{1}\"", value, resolvedPath));
                    }
                }
            }
        }

        public TcSafePlcProjectGenerator(DTE2 visualStudio, WizardContextParameters contextParameters, TcSafePlcWizardCustomParameters safeplcWizardParameters, String targetSystem, string progLang, string worker, string intprojname)
        {
            _visualStudio = visualStudio;
            _contextParameters = contextParameters;
            _safeplcWizardParameters = safeplcWizardParameters;
            mTargetSystem = targetSystem;
            mProgLanguage = progLang;
            mWorker = worker;
            mIntProjectName = intprojname;

            SetUpTemplateGenerator();
        }

        public void GenerateProject()
        {
            // The local directory is created before anything else so the file generator has a
            // place to write; CreateDirectory does nothing if the directory already exists.
            Directory.CreateDirectory(_contextParameters.LocalDirectory);

            PrepareSolution();
            CreateProjectFiles();
        }

        private void SetUpTemplateGenerator()
        {
            _templateGenerator = new TemplateGenerator();

            _templateGenerator.AddSymbol(SymbolNames.PROJECT_NAME, _contextParameters.ProjectName);

            // Only the pair HSafetyPLC with GraphicalEditor is rewritten to the template values
            // "EL6900" and "Graphical Editor"; every other pair passes the identifiers through
            // unchanged.
            if (mTargetSystem == "HSafetyPLC" && mProgLanguage == "GraphicalEditor")
            {
                _templateGenerator.AddSymbol(SymbolNames.TARGET_SYSTEM, "EL6900");
                _templateGenerator.AddSymbol(SymbolNames.PROG_LANGUAGE, "Graphical Editor");
            }
            else
            {
                _templateGenerator.AddSymbol(SymbolNames.TARGET_SYSTEM, mTargetSystem);
                _templateGenerator.AddSymbol(SymbolNames.PROG_LANGUAGE, mProgLanguage);
            }
            _templateGenerator.AddSymbol(SymbolNames.WORKER, mWorker);
            _templateGenerator.AddSymbol(SymbolNames.GROUP_NAME, "TwinSafeGroup1");
            // The date comes from the local clock when the generator is constructed and is written
            // as four-digit year, two-digit month and two-digit day.
            _templateGenerator.AddSymbol(SymbolNames.CREATION_DATE, System.DateTime.Now.ToString("yyyy-MM-dd"));
            _templateGenerator.AddSymbol(SymbolNames.INT_PROJECT_NAME, mIntProjectName);

            // Upper-casing follows the current culture's rules.
            _templateGenerator.AddSymbol(SymbolNames.PROJECT_NAME_UPPERCASE, _contextParameters.ProjectName.ToUpper());

            // Example: 0x0400 formatted with "X4" gives "0400", so the symbol is "0x0400"; "X8" on
            // the driver ID pads to eight hex digits and gives "0x03010000".
            string win32_winntVal = "0x" + _win32winNTValue.ToString("X4");
            _templateGenerator.AddSymbol(SymbolNames.WIN32_WINNT, win32_winntVal);

            string driverVal = "0x" + _driverID.ToString("X8");
            _templateGenerator.AddSymbol(SymbolNames.DRIVER_ID, driverVal);
        }

        private void PrepareSolution()
        {
            // A new solution is created at SolutionDirectory with SolutionName only when
            // IsFExclusive is set; otherwise the open solution is left as it is.
            if (_contextParameters.IsFExclusive)
            {
                Solution2 solution = _visualStudio.Solution as Solution2;
                solution.Create(_contextParameters.SolutionDirectory, _contextParameters.SolutionName);
            }
        }

        private void CreateProjectFiles()
        {
            // With _vcProject set, the file generator also receives that project; otherwise it is
            // built only from the directory and the templates.
            if (_vcProject != null)
            {
                _fileGenerator = new ProjectFileGenerator(_contextParameters.LocalDirectory, _vcProject, _templateGenerator);
            }
            else
            {
                _fileGenerator = new ProjectFileGenerator(_contextParameters.LocalDirectory, _templateGenerator);
            }
            // The configuration file is looked up by the selected target system and language pair,
            // and the files are generated before they are opened in their default views.
            _fileGenerator.GenerateFiles(_safeplcWizardParameters.ProjectFileGeneratorConfigFile);
            _fileGenerator.OpenProjectFilesInDefaultView();
        }

        /// <summary>
        /// Adds the framework project at _frameworkProjectPath to the solution and makes it a build
        /// dependency of the project whose UniqueName matches _vcProject.
        /// </summary>
        private void AddPredefinedProjects()
        {
            if (!string.IsNullOrWhiteSpace(_frameworkProjectPath))
            {
                string fwpPath = ToolMethods.ResolveVisualStudioVariables(_frameworkProjectPath);

                Project project = _visualStudio.Solution.AddFromFile(fwpPath);

                foreach (EnvDTE.BuildDependency buildDependency in _visualStudio.Solution.SolutionBuild.BuildDependencies)
                {
                    if (buildDependency.Project.UniqueName == _vcProject.UniqueName)
                    {
                        buildDependency.AddProject(project.UniqueName);
                    }
                }
            }
        }

        // Member variables
        private string mTargetSystem = string.Empty;
        private string mProgLanguage = string.Empty;
        private string mWorker = string.Empty;
        private string mIntProjectName = string.Empty;


        private DTE2 _visualStudio;
        private WizardContextParameters _contextParameters;
        private TcSafePlcWizardCustomParameters _safeplcWizardParameters;

        private TemplateGenerator _templateGenerator;
        /// <summary>
        /// Public so a caller can attach an existing project before GenerateProject; it stays null
        /// otherwise.
        /// </summary>
        public Project _vcProject;
        private ProjectFileGenerator _fileGenerator;

        /// <summary>
        /// Defaults that SetUpTemplateGenerator formats into the WIN32_WINNT and DRVID symbols as
        /// hex strings.
        /// </summary>
        private uint _win32winNTValue = 0x0400;
        private uint _driverID = 0x03010000;
    }
}
