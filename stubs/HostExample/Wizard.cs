// Part of the host example (Visual Studio's part when a safety project is added below SAFETY):
// the new-project wizard (part 014) writes the project. Its window is WPF, which Mono does not
// have, so the example takes what the silent wizard takes from the window (T safety PLC, Safety C,
// the user as worker, the project name as internal name) and runs the wizard's generator as the
// wizard does once its window is closed. The host then opens the project it wrote (given
// --new-safety-c, and in the software-PLC step, ShellSteps.cs).
using System;
using System.IO;
using TcSafePlcWizard;
using WizardToolLibrary;

namespace HostExample
{
    internal static class Wizard
    {
        /// <summary>The argument that has the example write a Safety C project with the wizard and open it.</summary>
        public const string NewSafetyCArgument = "--new-safety-c";

        /// <summary>Writes the wizard's Safety C project below the folder; returns its project file.</summary>
        public static string NewSafetyCProject(string safetyFolder, string name)
        {
            string folder = Path.Combine(safetyFolder, name);
            // The wizard writes only into a new or empty folder: an earlier run's project is removed.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            string installation = AppDomain.CurrentDomain.BaseDirectory;
            object[] context = { WizardContextParameters.vsWizardNewProject, name, folder, installation, false, string.Empty, true };
            object[] custom = { "TSafetyPLC", "SafetyC", "TSafetyPLC", "SafetyC", Path.Combine(installation, "TcSafePlcWizard", "SafetyC.xml") };
            var parameters = new TcSafePlcWizardCustomParameters(ref custom) { SelectedTargetSystem = Resource.TSafetyPLC, SelectedProgLanguage = Resource.SafetyC };
            new TcSafePlcProjectGenerator(null, new WizardContextParameters(ref context), parameters, "TSafetyPLC", "SafetyC", Environment.UserName, name).GenerateProject();
            return Path.Combine(folder, name + ".splcproj");
        }
    }
}
