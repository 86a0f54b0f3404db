/*
 * Builds and wires a two-branch code transformation pipeline, one branch for a C++ source file and
 * one for its header. Each branch runs reading, line annotation, regex normalization, validation,
 * XML markup and parsing, XSD-checked tree preprocessing, tree analysis, coding transformation and
 * output generation. All settings live in static members of PipelineModuleBase, so TrafoPipeline
 * holds no state of its own and its methods act on one process-wide pipeline. Setup must run first
 * to create and connect every module. ReSetup afterwards only retargets the file paths of modules
 * already registered under fixed names. The branches meet at tree analysis, where a shared module
 * and crossfeed ports pass data between them.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Xml.Xsl;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;


/// <summary>
/// Zusammenstellung der Pipeline für die gesamte Codetransformation (im TwinSafe-Sprachgebrauch = "Verarbeitung")
/// </summary>
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Klasse, die von der TwinSafeApp genutzt wird um sämtliche Pipeline-Module zu erstellen und miteinander zu verbinden.
    /// </summary>
    public class TrafoPipeline
    {
        /// <summary>
        /// Public and not readonly, so any caller can change this release label at run time.
        /// </summary>
        public static string MajorReleaseVer = "V1.2";

        /// <summary>
        /// Only replaces the shared relative path and leaves logging, modules and file paths as
        /// they are.
        /// </summary>
        public static void SetRelPath(string path)
        {
            PipelineModuleBase.RelPath = path;
        }

        /// <summary>
        /// Retargets an already built pipeline to new files without recreating modules, so Setup
        /// must have run before. Each module is found in mModules by the exact name string given to
        /// its constructor in Setup, so those names must stay identical in both methods. If a name
        /// maps to an entry of another type, the as cast yields null and the Config access throws.
        /// </summary>
        public static bool ReSetup(bool do_logging, string originalFilePathCPP, string newFilePathCPP, string originalFilePathH, string newFilePathH, string relPath = "")
        {
            // Overwritten on every call, so leaving out relPath replaces any earlier value with an
            // empty string.
            PipelineModuleBase.RelPath = relPath;

            // The flag goes into a static member of PipelineModuleBase, so it is shared by the
            // whole pipeline rather than set per module.
            if (do_logging == true)
            {
                PipelineModuleBase.DataPortLogging = true;
            }
            else
            {
                PipelineModuleBase.DataPortLogging = false;
            }

            // Alle Dateinamen Konfigurieren:

            (PipelineModuleBase.mModules["CppCodeFrontendReader"] as TextReaderModule).Config.ChangeAttrib("InputFile", originalFilePathCPP);
            (PipelineModuleBase.mModules["CppCodeBackendWriter"] as TextWriterModule).Config.ChangeAttrib("OutputFile", newFilePathCPP);

            (PipelineModuleBase.mModules["HCodeFrontendReader"] as TextReaderModule).Config.ChangeAttrib("InputFile", originalFilePathH);
            (PipelineModuleBase.mModules["HCodeBackendWriter"] as TextWriterModule).Config.ChangeAttrib("OutputFile", newFilePathH);

            (PipelineModuleBase.mModules["CppFrontendModelPreprocessor"] as CppTreePreprocessorModule).Config.ChangeAttrib("InputFile", originalFilePathCPP);
            (PipelineModuleBase.mModules["HFrontendModelPreprocessor"] as HTreePreprocessorModule).Config.ChangeAttrib("InputFile", originalFilePathH);

            // Returns true unconditionally, so the result says nothing about whether the new paths
            // exist or were accepted.
            return true;
        }

        /// <summary>
        /// Builds the whole pipeline from scratch. It resets shared state, constructs the C++
        /// branch and then the header branch, and connects all ports. It returns whether every
        /// connection succeeded. All path parameters default to empty, so a caller may build first
        /// and supply real paths later through ReSetup.
        /// </summary>
        public static bool Setup(bool do_logging,string originalFilePathCPP="", string newFilePathCPP="", string originalFilePathH = "", string newFilePathH = "", string relPath = "")
        {
            // Set before anything else, so a call without relPath discards a path given earlier
            // through SetRelPath.
            PipelineModuleBase.RelPath = relPath; 
            
            if (do_logging == true)
            {
                PipelineModuleBase.DataPortLogging = true;
            }
            else
            {
                PipelineModuleBase.DataPortLogging = false;
            }

            // Binds the shared transformation object to the singleton before any module is
            // constructed.
            PipelineModuleBase.TrafoObject = CodingTransformationObject.Instance;

            // Damit doppeltes Aufrufen von Setup geht:
            if (PipelineModuleBase.mModules.Count > 0)
            {
                // Emptied before new modules are created, so entries from an earlier run do not
                // remain in the registry that ReSetup searches by name.
                PipelineModuleBase.mModules.Clear();
            }

            // The state is reset to Uninitialized on every Setup, including a repeated one.
            PipelineModuleBase.CurrentState = PipelineModuleBase.PipelineState.Uninitialized;

            /* Stage XML-Head 01 -> Erstellung Code-Reader-Modul */
            PipelineModuleBase.AssociateFilename = originalFilePathCPP;
            // AssociateFilename was set to the C++ path just before, so every module from here up
            // to the header reader is created while that path is current.
            TextReaderModule LSafetyCodeCFrontendReaderModule = new TextReaderModule("CppCodeFrontendReader", "InputFile", originalFilePathCPP);

            TextLineAnnotationModule LSafetyCodeCFrontendAnnotatorModule = new TextLineAnnotationModule("CppCodeFrontendAnnotator");

            RegexTrafoModule LSafetyCodeCFrontendNormalizerModule = new RegexTrafoModule("CppCodeFrontendNormalizer");

            // Two outputs: index 0 feeds the validator and index 1 the markup stage, so the same
            // normalized text is both checked and converted to XML.
            TextForkModule LSafetyCodeCFrontendForkModule = new TextForkModule("CppCodeFrontendFork", 2);

            RegexValidatorModule LSafetyCodeCFrontendValidatorModule = new RegexValidatorModule("CppCodeFrontendValidator");
            // Each Config class loads the C++-specific rules into its module; the header branch
            // uses the H counterparts on the same module types.
            CppRegexValidatorConfig.DoConfig(LSafetyCodeCFrontendValidatorModule);

            CppNormalizerConfig.DoConfig(LSafetyCodeCFrontendNormalizerModule);

            RegexTrafoModule LSafetyCodeCFrontendMarkupModule = new RegexTrafoModule("CppCodeFrontendMarkup");
            CppXmlMarkupConfig.DoConfig(LSafetyCodeCFrontendMarkupModule);

            XmlParserModule LSafetyCodeCFrontendParserModule = new XmlParserModule("CppCodeFrontendParser");

            XsdValidatorModule LSafetyCodeCFrontendModelValidatorModule = new XsdValidatorModule("CppFrontendModelValidator");

            XmlForkModule LSafetyCodeCFrontendModelForkModule = new XmlForkModule("CppFrontendModelFork", 2);
            CppXsdValidatorConfig.DoConfig(LSafetyCodeCFrontendModelValidatorModule);

            /* Stage XML-Intermediate 01 -> Erstellung Preprocessor-Modul */
            CppTreePreprocessorModule LSafetyCodeCFrontendModelPreprocessorModule = new CppTreePreprocessorModule("CppFrontendModelPreprocessor", "InputFile", originalFilePathCPP);

            /* Stage XML-Intermediate 02 -> Erstellung der CSS-spezifischen Modelle */
            XmlForkModule LSafetyCodeCIntermediateModelForkModule = new XmlForkModule("CppIntermediateModelFork", 2);

            // Fork output 0 reaches this validator and output 1 the tree analysis, so the
            // intermediate model is checked alongside the main path.
            XsdValidatorModule LSafetyCodeCIntermediateModelValidatorModule = new XsdValidatorModule("CppIntermediateModelValidator");
            CppXsdValidatorConfig.DoConfig(LSafetyCodeCIntermediateModelValidatorModule);

            /* Stage Tree-Analysis mit Code-Insertion */
            CppTreeAnalysisModule LSafetyCodeCIntermediateModelTreeAnalysisModule = new CppTreeAnalysisModule("CppIntermediateModelTreeAnalysis");
            // Shared by both branches although created here. Input 1 takes the C++ tree analysis
            // output and input 0 the header one. Output 1 feeds the C++ coding transformator and
            // output 0 the header one, so neither side is coded before both trees are analyzed.
            CommonTreeAnalysisModule LSafetyCodeCIntermediateModelCommonTreeAnalysisModule = new CommonTreeAnalysisModule("CommonIntermediateModelTreeAnalysis");

            // Takes common analysis output 1 on input 0 and the header tree analysis crossfeed on
            // input 1, so its result depends on both source files.
            CppCodingTransformatorModule LSafetyCodeCIntermediateModelCodingTransformatorModule = new CppCodingTransformatorModule("CppIntermediateModelCodingTransformator");

            // Output 0 goes to the backend generator and output 1 to the validator, the reverse of
            // the index order used by the frontend forks.
            XmlForkModule LSafetyCodeCCodedModelForkModule = new XmlForkModule("CppCodedModelFork", 2);

            XsdValidatorModule LSafetyCodeCCodedModelValidatorModule = new XsdValidatorModule("CppCodedModelValidator");
            CppXsdValidatorConfig.DoConfig(LSafetyCodeCCodedModelValidatorModule);

            // The C++ backend is a dedicated generator with no separate config, whereas the header
            // side uses a generic Xml2TextModule configured by HBackendGenConfig.
            CppBackendGenModule LSafetyCodeCBackendGeneratorModule = new CppBackendGenModule("CppCodeBackendGenerator");

            // The attribute name OutputFile given here is the one ReSetup changes to redirect the
            // written file.
            TextWriterModule LSafetyCodeCBackendWriterModule = new TextWriterModule("CppCodeBackendWriter", "OutputFile", newFilePathCPP);

            /* Stage XML-Head 01 -> Erstellung Code-Reader-Modul */
            PipelineModuleBase.AssociateFilename = originalFilePathH;
            // AssociateFilename now switches to the header path for the header modules; since it
            // is a single static, it keeps the header path after Setup returns.
            TextReaderModule LSafetyCodeHFrontendReaderModule = new TextReaderModule("HCodeFrontendReader", "InputFile", originalFilePathH);

            TextLineAnnotationModule LSafetyCodeHFrontendAnnotatorModule = new TextLineAnnotationModule("HCodeFrontendAnnotator");

            RegexTrafoModule LSafetyCodeHFrontendNormalizerModule = new RegexTrafoModule("HCodeFrontendNormalizer");

            TextForkModule LSafetyCodeHFrontendForkModule = new TextForkModule("HCodeFrontendFork", 2);

            RegexValidatorModule LSafetyCodeHFrontendValidatorModule = new RegexValidatorModule("HCodeFrontendValidator");
            HRegexValidatorConfig.DoConfig(LSafetyCodeHFrontendValidatorModule);

            HNormalizerConfig.DoConfig(LSafetyCodeHFrontendNormalizerModule);

            RegexTrafoModule LSafetyCodeHFrontendMarkupModule = new RegexTrafoModule("HCodeFrontendMarkup");
            HXmlMarkupConfig.DoConfig(LSafetyCodeHFrontendMarkupModule);

            XmlParserModule LSafetyCodeHFrontendParserModule = new XmlParserModule("HCodeFrontendParser");

            // No validator output is connected below, so each validator ends its fork branch and
            // only checks the model it receives.
            XsdValidatorModule LSafetyCodeHFrontendModelValidatorModule = new XsdValidatorModule("HFrontendModelValidator");

            XmlForkModule LSafetyCodeHFrontendModelForkModule = new XmlForkModule("HFrontendModelFork", 2);
            HXsdValidatorConfig.DoConfig(LSafetyCodeHFrontendModelValidatorModule);

            /* Stage XML-Intermediate 01 -> Erstellung Preprocessor-Modul */
            HTreePreprocessorModule LSafetyCodeHFrontendModelPreprocessorModule = new HTreePreprocessorModule("HFrontendModelPreprocessor", "InputFile", originalFilePathH);

            /* Stage XML-Intermediate 02 -> Erstellung der CSS-spezifischen Modelle */
            XmlForkModule LSafetyCodeHIntermediateModelForkModule = new XmlForkModule("HIntermediateModelFork", 2);

            XsdValidatorModule LSafetyCodeHIntermediateModelValidatorModule = new XsdValidatorModule("HIntermediateModelValidator");
            HXsdValidatorConfig.DoConfig(LSafetyCodeHIntermediateModelValidatorModule);

            /* Stage Tree-Analysis mit Code-Insertion */
            HTreeAnalysisModule LSafetyCodeHIntermediateModelTreeAnalysisModule = new HTreeAnalysisModule("HIntermediateModelTreeAnalysis");


            // Mirrors the C++ transformator: input 0 takes common analysis output 0 and input 1
            // the C++ tree analysis crossfeed.
            HCodingTransformatorModule LSafetyCodeHIntermediateModelCodingTransformatorModule = new HCodingTransformatorModule("HIntermediateModelCodingTransformator");

            XmlForkModule LSafetyCodeHCodedModelForkModule = new XmlForkModule("HCodedModelFork", 2);

            XsdValidatorModule LSafetyCodeHCodedModelValidatorModule = new XsdValidatorModule("HCodedModelValidator");
            HXsdValidatorConfig.DoConfig(LSafetyCodeHCodedModelValidatorModule);

            // HBackendGenConfig supplies the rules that turn the coded header model back into text
            // for the writer.
            Xml2TextModule LSafetyCodeHBackendGeneratorModule = new Xml2TextModule("HCodeBackendGenerator");
            HBackendGenConfig.DoConfig(LSafetyCodeHBackendGeneratorModule);

            // Writes to newFilePathH; like the C++ writer, its OutputFile attribute is what
            // ReSetup later replaces.
            TextWriterModule LSafetyCodeHBackendWriterModule = new TextWriterModule("HCodeBackendWriter", "OutputFile", newFilePathH);


            /* ===================================================================================================================================== */
            // THIS AREA: Requestport connections indented to easily match port connections in pipeline.drawio
            // Annotations allow for specific request port IN positions by postfixing a value, e.g. annotation of 4.2 is displayed between ports 4 and 5

            bool pipeline_config_correct =
                /* port 4 */       LSafetyCodeCFrontendReaderModule.TextOut                            | LSafetyCodeCFrontendAnnotatorModule.TextIn &&
                /* port 4.1 */     LSafetyCodeCFrontendAnnotatorModule.TextOut                         | LSafetyCodeCFrontendNormalizerModule.TextIn &&
                /* port 4.2 */     LSafetyCodeCFrontendNormalizerModule.TextOut                        | LSafetyCodeCFrontendForkModule.TextIn &&
                /* port 5 */       LSafetyCodeCFrontendForkModule.TextOut[0]                           | LSafetyCodeCFrontendValidatorModule.TextIn && 
                /* port 5.1 */     LSafetyCodeCFrontendForkModule.TextOut[1]                           | LSafetyCodeCFrontendMarkupModule.TextIn && 
                /* port 5.2 */     LSafetyCodeCFrontendMarkupModule.TextOut                            | LSafetyCodeCFrontendParserModule.TextIn && 
                /* port 6 */       LSafetyCodeCFrontendParserModule.XmlOut                             | LSafetyCodeCFrontendModelForkModule.XmlIn && 
                /* port 7 */       LSafetyCodeCFrontendModelForkModule.XmlOut[0]                       | LSafetyCodeCFrontendModelValidatorModule.XmlIn &&
                /* port 6.5 */     LSafetyCodeCFrontendModelForkModule.XmlOut[1]                       | LSafetyCodeCFrontendModelPreprocessorModule.XmlIn &&
                /* port 8 */       LSafetyCodeCFrontendModelPreprocessorModule.XmlOut                  | LSafetyCodeCIntermediateModelForkModule.XmlIn && 
                /* port 9 */       LSafetyCodeCIntermediateModelForkModule.XmlOut[0]                   | LSafetyCodeCIntermediateModelValidatorModule.XmlIn && 
                /* ? port 9.5 */   LSafetyCodeCIntermediateModelForkModule.XmlOut[1]                   | LSafetyCodeCIntermediateModelTreeAnalysisModule.XmlIn &&
                /* ? port 9.2 */   LSafetyCodeCIntermediateModelTreeAnalysisModule.XmlOut              | LSafetyCodeCIntermediateModelCommonTreeAnalysisModule.XmlIn[1] &&
                /* port 10.95 */   LSafetyCodeCIntermediateModelCommonTreeAnalysisModule.XmlOut[1]     | LSafetyCodeCIntermediateModelCodingTransformatorModule.XmlIn[0] &&
                /* port 12.95 */   LSafetyCodeCIntermediateModelTreeAnalysisModule.CrossfeedXmlOut     | LSafetyCodeHIntermediateModelCodingTransformatorModule.XmlIn[1] && 
                /* port 13 */      LSafetyCodeCIntermediateModelCodingTransformatorModule.XmlOut       | LSafetyCodeCCodedModelForkModule.XmlIn && 
                /* port 14 */      LSafetyCodeCCodedModelForkModule.XmlOut[0]                          | LSafetyCodeCBackendGeneratorModule.XmlIn && 
                /* port 15 */      LSafetyCodeCCodedModelForkModule.XmlOut[1]                          | LSafetyCodeCCodedModelValidatorModule.XmlIn && 
                /* port 16 */      LSafetyCodeCBackendGeneratorModule.TextOut                          | LSafetyCodeCBackendWriterModule.TextIn && 

                /* ================================================================================================================================= */

                /* port 17 */      LSafetyCodeHFrontendReaderModule.TextOut | LSafetyCodeHFrontendAnnotatorModule.TextIn &&
                /* port 17.1 */    LSafetyCodeHFrontendAnnotatorModule.TextOut | LSafetyCodeHFrontendNormalizerModule.TextIn &&
                /* port 17.2 */    LSafetyCodeHFrontendNormalizerModule.TextOut | LSafetyCodeHFrontendForkModule.TextIn &&
                /* port 18 */      LSafetyCodeHFrontendForkModule.TextOut[0] | LSafetyCodeHFrontendValidatorModule.TextIn &&
                /* port 18.1 */    LSafetyCodeHFrontendForkModule.TextOut[1] | LSafetyCodeHFrontendMarkupModule.TextIn &&
                /* port 18.2 */    LSafetyCodeHFrontendMarkupModule.TextOut | LSafetyCodeHFrontendParserModule.TextIn &&
                /* port 19 */      LSafetyCodeHFrontendParserModule.XmlOut | LSafetyCodeHFrontendModelForkModule.XmlIn &&
                /* port 20 */      LSafetyCodeHFrontendModelForkModule.XmlOut[0] | LSafetyCodeHFrontendModelValidatorModule.XmlIn &&
                /* port 19.5 */    LSafetyCodeHFrontendModelForkModule.XmlOut[1] | LSafetyCodeHFrontendModelPreprocessorModule.XmlIn &&
                /* port 21 */      LSafetyCodeHFrontendModelPreprocessorModule.XmlOut | LSafetyCodeHIntermediateModelForkModule.XmlIn &&
                /* port 22 */      LSafetyCodeHIntermediateModelForkModule.XmlOut[0] | LSafetyCodeHIntermediateModelValidatorModule.XmlIn &&
                /* ? port 22.5 */  LSafetyCodeHIntermediateModelForkModule.XmlOut[1] | LSafetyCodeHIntermediateModelTreeAnalysisModule.XmlIn &&
                /* ? port 22.2 */  LSafetyCodeHIntermediateModelTreeAnalysisModule.XmlOut | LSafetyCodeCIntermediateModelCommonTreeAnalysisModule.XmlIn[0] &&
                /* port 23.95 */   LSafetyCodeCIntermediateModelCommonTreeAnalysisModule.XmlOut[0] | LSafetyCodeHIntermediateModelCodingTransformatorModule.XmlIn[0] &&
                /* port 10.95 */   LSafetyCodeHIntermediateModelTreeAnalysisModule.CrossfeedXmlOut | LSafetyCodeCIntermediateModelCodingTransformatorModule.XmlIn[1] &&
                /* port 25 */      LSafetyCodeHIntermediateModelCodingTransformatorModule.XmlOut | LSafetyCodeHCodedModelForkModule.XmlIn &&
                /* port 26 */      LSafetyCodeHCodedModelForkModule.XmlOut[0] | LSafetyCodeHBackendGeneratorModule.XmlIn &&
                /* port 27 */      LSafetyCodeHCodedModelForkModule.XmlOut[1] | LSafetyCodeHCodedModelValidatorModule.XmlIn &&
                /* port n */       LSafetyCodeHBackendGeneratorModule.TextOut | LSafetyCodeHBackendWriterModule.TextIn;

            // Each pair above is joined by the overloaded | operator, which binds tighter than &&,
            // so every pair is one port connection and && chains them. Because && short-circuits,
            // the first connection that yields false stops all later ones from being attempted.
            // The pipeline is then left partly wired while false is returned, so callers must
            // check this result before running it.
            return pipeline_config_correct;
        }
    }
}
