/*
 * Parses the custom parameter array from the wizard's .vsz file into a map from (target system,
 * programming language) display strings to a template configuration file, and also sets the
 * default selection. The dialog reads Info_TS_PL to fill its lists; after the user chooses,
 * ProjectFileGeneratorConfigFile looks up the file for the selected pair. Any exception during
 * parsing, including a non-string entry, a duplicate pair or an empty array, is turned into an
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TcSafePlcWizard
{
    public class TcSafePlcWizardCustomParameters
    {
        public string SelectedTargetSystem { get; set; }
        public string SelectedProgLanguage { get; set; }

        private Dictionary<Tuple<string, string>, string> customParameters = new Dictionary<Tuple<string, string>, string>();
        /// <summary>
        /// Maps each target system to its languages, with no duplicate entries. Info_TS_PL returns
        /// this same instance, so the dialog shares it.
        /// </summary>
        private Dictionary<string, List<string>> info_TS_PL = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> Info_TS_PL
        {
            get
            {
                return info_TS_PL;
            }
        }

        private string[] defaultParameters { get; set; } = new string[2];

        public TcSafePlcWizardCustomParameters(ref object[] customParams)
        {
            try
            {
                // With two or more entries, the first two are the default target system and
                // language identifiers, and the rest are triples of target system, language and
                // config path.
                if (customParams.Count() > 1)
                {
                    int counter = 1;
                    string keyTS = string.Empty;
                    string keyPL = string.Empty;
                    string value = string.Empty;

                    // The counter cycles 1, 2, 3 over each triple, and a trailing incomplete
                    // triple never reaches case 3 and is dropped. Example: {"HSafetyPLC",
                    // "GraphicalEditor", "HSafetyPLC", "SafetyC", "a.xml"} adds one entry under
                    // (Resource.HSafetyPLC, Resource.SafetyC).
                    foreach (string s in customParams.Skip(2))
                    {
                        switch (counter++)
                        {
                            case 1:
                                if (s == "HSafetyPLC")
                                    keyTS = Resource.HSafetyPLC;
                                if (s == "TSafetyPLC")
                                    keyTS = Resource.TSafetyPLC;
                                break;
                            case 2:
                                if (s == "GraphicalEditor")
                                    keyPL = Resource.GraphicalEditor;
                                if (s == "SafetyC")
                                    keyPL = Resource.SafetyC;
                                break;
                            case 3:
                                value = s;

                                // Dictionary.Add throws if the same pair appears twice, and the
                                // catch turns that into the .vsz error. Environment variables in
                                // the path are expanded here.
                                customParameters.Add(new Tuple<string, string>(keyTS, keyPL), Environment.ExpandEnvironmentVariables(value));

                                List<string> hList = new List<string>();

                                if (info_TS_PL.ContainsKey(keyTS))
                                {
                                    // hList is replaced by the stored list, so a new language is
                                    // appended to the existing entry.
                                    info_TS_PL.TryGetValue(keyTS, out hList);

                                    if (!hList.Contains(keyPL))
                                        hList.Add(keyPL);
                                }
                                else
                                {
                                    hList.Add(keyPL);

                                    info_TS_PL.Add(keyTS, hList);
                                }
                                counter = 1;
                                break;
                        }
                    }

                    defaultParameters[0] = (string)customParams[0];

                    // Only these identifiers produce a default selection; other values leave the
                    // selected property null.
                    if ((string)customParams[0] == "HSafetyPLC")
                        SelectedTargetSystem = Resource.HSafetyPLC;

                    defaultParameters[1] = (string)customParams[1];

                    if ((string)customParams[1] == "GraphicalEditor")
                        SelectedProgLanguage = Resource.GraphicalEditor;
                }
                else
                {
                    // A single entry is taken as the only config path and is stored under a fixed
                    // pair that also becomes the default selection.
                    string keyTS = "EL69XX";
                    string keyPL = "Graphical Editor";

                    customParameters.Add(new Tuple<string, string>(keyTS, keyPL), Environment.ExpandEnvironmentVariables(customParams[0].ToString()));

                    List<string> hList = new List<string>();
                    hList.Add(keyPL);

                    info_TS_PL.Add(keyTS, hList);

                    defaultParameters[0] = keyTS;
                    SelectedTargetSystem = keyTS;

                    defaultParameters[1] = keyPL;
                    SelectedProgLanguage = keyPL;
                }
            }
            catch
            {
                throw new ArgumentException("Invalid parameters in .vsz file.");
            }
        }

        private string _projectFileGeneratorConfigFile;
        public string ProjectFileGeneratorConfigFile
        {
            get
            {
                // Tuple keys compare by value, so a fresh tuple finds the stored entry; an unknown
                // pair leaves the result null.
                customParameters.TryGetValue(new Tuple<string, string>(SelectedTargetSystem, SelectedProgLanguage), out _projectFileGeneratorConfigFile);
                return _projectFileGeneratorConfigFile;
            }
        }
    }
}
