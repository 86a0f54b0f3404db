/*
 * Implements a Visual Studio add-item wizard that builds TwinSAFE group files from a template.
 * Execute reads the context parameters and fills a TemplateGenerator with group, project, date and
 * user symbols. It then passes the generator, the target directory and the project to a
 * ProjectFileGenerator. TcTwinSafeGroupWizardCustomParameters parses the .vsz custom parameters to
 * choose which configuration file that generator receives. Any wizard type other than add-item
 * returns failure and generates nothing.
 */
using EnvDTE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WizardToolLibrary;
using WizardToolLibrary.TemplateProcessing;

namespace TcTwinSafeGroupWizard
{
    [ComVisible(true)]
    [ProgId("TcTwinSafeGroupWizard.TcTwinSafeGroupWizardClass")]
    [Guid("460D6000-87C1-4127-8EDD-0A9AE2D4F9E5")]
    public class TcTwinSafeGroupWizardClass : IDTWizard
    {
        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams,
            ref object[] CustomParams, ref wizardResult retval)
        {  
            WizardContextParameters contextParams = new WizardContextParameters(ref ContextParams);

            if (contextParams.Type == WizardContextParameters.WizardType.AddItemWizard)
            {
                TemplateGenerator templateGenerator = new TemplateGenerator();
                templateGenerator.AddSymbol("GROUP_NAME", contextParams.ItemName);
                templateGenerator.AddSymbol("PROJECT_NAME", contextParams.ProjectName);
                // Local time, formatted as zero-padded year-month-day.
                templateGenerator.AddSymbol("CREATION_DATE", DateTime.Now.ToString("yyyy-MM-dd"));
                templateGenerator.AddSymbol("WORKER", Environment.UserName);


                ProjectFileGenerator projectFileGenerator = new ProjectFileGenerator(
                    contextParams.LocalDirectory,
                    contextParams.Project,                     
                    templateGenerator
                );
                // Parsing errors surface here as ArgumentException, leaving Execute before retval
                // is set.
                TcTwinSafeGroupWizardCustomParameters customParams = new TcTwinSafeGroupWizardCustomParameters(ref CustomParams);
                // If the selected target system and language pair has no entry, this passes null.
                projectFileGenerator.GenerateFiles(customParams.TwinSafeGroupConfigFile);
                
                retval = wizardResult.wizardResultSuccess;
            }
            else
            {
                // template not supported for projects
                retval = wizardResult.wizardResultFailure;
            }
        }
    }

    class TcTwinSafeGroupWizardCustomParameters
    {
        /// <summary>
        /// Keyed by (target system, language). A duplicate pair makes Add throw, which the
        /// constructor turns into ArgumentException.
        /// </summary>
        private Dictionary<Tuple<string, string>, string> customParameters = new Dictionary<Tuple<string, string>, string>();
        private string twinSafeGroupConfigFile;
        private string SelectedTargetSystem { get; set; }
        private string SelectedProgLanguage { get; set; }
        public string TwinSafeGroupConfigFile
        {
            get 
            {
                // TryGetValue writes null into the field when the pair is missing, so a stale
                // value is never returned.
                customParameters.TryGetValue(Tuple.Create(SelectedTargetSystem, SelectedProgLanguage), out twinSafeGroupConfigFile);
                return twinSafeGroupConfigFile; 
            }
        }

        public TcTwinSafeGroupWizardCustomParameters(ref object[] customParams)
        {
            try
            {
                // The expected layout is repeated triplets of platform, language and path,
                // followed by the selected platform and language. For example, 8 entries give
                // Take(6), which is two triplets, and entries 6 and 7 are the selection. Trailing
                // entries that do not complete a triplet are dropped.
                if (customParams.Count() > 1)
                {
                    int iVar = 1;
                    String platform = string.Empty;
                    String progLanguage = string.Empty;
                    String filePath = string.Empty;
                    // The foreach casts each element to string, so a non-string entry throws and
                    // ends up as ArgumentException.
                    foreach (string singleCustomParam in customParams.Take(customParams.Count() - 2))
                    {
                        switch (iVar)
                        {
                            case 1:
                                platform = singleCustomParam;
                                break;
                            case 2:
                                progLanguage = singleCustomParam;
                                break;
                            case 3:
                                filePath = singleCustomParam;
                                customParameters.Add(Tuple.Create(platform, progLanguage), Environment.ExpandEnvironmentVariables(filePath));
                                // Reset to 0 because the increment below brings it back to 1 for
                                // the next platform.
                                iVar = 0;
                                break;
                        }
                        iVar++;
                    }

                    this.SelectedTargetSystem = (string)customParams.ElementAt(customParams.Count() - 2);
                    this.SelectedProgLanguage = (string)customParams.ElementAt(customParams.Count() - 1);
                }
                else
                {
                    // Backwards-compatibility
                    string targetSystem = "EL69XX";
                    string progLanguage = "Graphical Editor";
                    // A single entry is taken as the file path for the default pair. An empty
                    // array fails on index 0 and is rethrown below.
                    customParameters.Add(Tuple.Create(targetSystem, progLanguage), Environment.ExpandEnvironmentVariables(customParams[0].ToString()));
                    this.SelectedTargetSystem = targetSystem;
                    this.SelectedProgLanguage = progLanguage;
                }
            }
            catch
            {
                // Every failure in parsing, including index, cast, null and duplicate-key errors,
                // is rethrown as this one exception.
                throw new ArgumentException("Invalid parameters in .vsz file.");
            }
        }
    }
}
