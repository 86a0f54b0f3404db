/*
 * Runs a demo SafetyC module pair through the static transformation pipeline and checks the coded
 * files, the report lines and the success state, plus two fault-injection rules applied to single
 * XML elements. Each pipeline test writes Demo.cpp and Demo.h into a fresh temp directory. It
 * resets the shared CodingTransformationObject singleton, gives it a minimal module database, and
 * lets Run call setup, init, schedule, report and cleanup in that order. Input variants are made
 * by string replacement on the H and Cpp constants, so those constants must keep the exact
 * substrings the tests replace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Xunit;

namespace Tests.Trafo
{
    // A SafetyC .cpp/.h pair through TrafoPipeline (Setup, DoInitAll, DoScheduleAll, DoReportAll,
    // DoCleanupAll) into coded .cpp/.h. The module table is static: these tests share one collection.
    [Collection("Pipeline")]
    public class TrafoPipelineTests
    {
        internal const string H = @"/*<SafeUserApplicationHFrontend>*/
#pragma once
/*<UserDefinedIncludes>*/
#include ""SafeModuleHelper.h""
/*</UserDefinedIncludes>*/

NAMESPACE(Demo)
{
/*<UserDefinedDefines>*/
/*</UserDefinedDefines>*/
/*<UserDefinedTypes>*/
/*</UserDefinedTypes>*/
SAFE_MODULE(Demo)
{
PUBLIC:
	/*<UserDefinedFunctions>*/
	VOID Init();
	VOID CycleUpdate();
	BOOL StartUpChecks();
	/*</UserDefinedFunctions>*/
PRIVATE:
	/*<UserDefinedVariables>*/
	UINT16 u16Counter;
	BOOL bOut;
	/*</UserDefinedVariables>*/
};
};
/*</SafeUserApplicationHFrontend>*/
";

        internal const string Cpp = @"/*<SafeUserApplicationCppFrontend>*/
#include ""Demo.h""

SAFE_MODULE_DEF(Demo)
{
/*<TcInit>*/
	VOID CDemo::Init()
	{
		u16Counter = 0U;
		bOut = false;
	}
/*</TcInit>*/

/*<TcCycleUpdate>*/
	VOID CDemo::CycleUpdate()
	{
		u16Counter = u16Counter + 1U;
		if (u16Counter > 10U)
		{
			bOut = true;
		}
		else
		{
			bOut = false;
		}
	}
/*</TcCycleUpdate>*/

/*<UserDefinedFunctionsDef>*/
	BOOL CDemo::StartUpChecks()
	{
		BOOL bResult = true;
		return bResult;
	}
/*</UserDefinedFunctionsDef>*/
};
/*</SafeUserApplicationCppFrontend>*/
";

        /// <summary>
        /// This is an empty skeleton that the pipeline fills. It is parsed again on every run, so
        /// no section carries over between tests, and the array test later reads CustomType
        /// elements from it.
        /// </summary>
        const string ModuleDatabase = "<SafeModuleDatabase><CodeInfo><HeaderFile><UserDeclaration><UserIncludes/><UserDefines/>" +
            "<UserTypes/><UserVariables/><UserFunctions/></UserDeclaration></HeaderFile><SourceFile><UserImplementation/></SourceFile>" +
            "<CodeMetrics/></CodeInfo></SafeModuleDatabase>";

        /// <summary>
        /// Returns the state DoScheduleAll ends in instead of asserting it, because the rejection
        /// tests expect Failed there. Init must still reach Initialized and reporting must still
        /// reach Reported, so a report exists even when scheduling fails.
        /// </summary>
        private static PipelineModuleBase.PipelineState Run(string dir, string cpp, string h, out List<string> report)
        {
            File.WriteAllText(Path.Combine(dir, "Demo.cpp"), cpp);
            File.WriteAllText(Path.Combine(dir, "Demo.h"), h);

            // The singleton outlives each test, so it is cleared before the new database is
            // attached.
            CodingTransformationObject.Instance.Clear();
            CodingTransformationObject.Instance.currModuleDatabaseRef = XDocument.Parse(ModuleDatabase);

            // The file names are relative; the directory is passed with a trailing separator so
            // the names can be appended to it.
            Assert.True(TrafoPipeline.Setup(false, "Demo.cpp", "DemoCoded.cpp", "Demo.h", "DemoCoded.h", dir + Path.DirectorySeparatorChar));
            Assert.Equal(PipelineModuleBase.PipelineState.Initialized, PipelineModuleBase.DoInitAll());
            PipelineModuleBase.PipelineState executed = PipelineModuleBase.DoScheduleAll();
            Assert.Equal(PipelineModuleBase.PipelineState.Reported, PipelineModuleBase.DoReportAll(out report));
            PipelineModuleBase.DoCleanupAll();
            return executed;
        }

        private static string NewDir()
        {
            // A new GUID-named directory per test keeps earlier outputs from satisfying or
            // spoiling the File.Exists checks.
            string dir = Path.Combine(Path.GetTempPath(), "trafo-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void TransformsSafetyCPairIntoCodedPairWithReport()
        {
            string dir = NewDir();
            List<string> report;

            Assert.Equal(PipelineModuleBase.PipelineState.Executed, Run(dir, Cpp, H, out report));

            string cpp = File.ReadAllText(Path.Combine(dir, "DemoCoded.cpp"));
            string h = File.ReadAllText(Path.Combine(dir, "DemoCoded.h"));

            // both channels of the coded cycle, with the source lines kept
            Assert.Contains("VOID CDemoCoded::CycleUpdateCoded(){FPRO(0);", cpp);
            // Every source statement appears twice, once after CC1(0) and once after CC2(0). The
            // names are wrapped in underscores and 1U becomes _cnst_val_1.
            Assert.Contains("CC1(0);_u16Counter_=_u16Counter_+_cnst_val_1;CC2(0);_u16Counter_=_u16Counter_+_cnst_val_1;", cpp);
            Assert.Contains("#line 17 \"Demo.cpp\"", cpp);
            Assert.Contains("#include \"DemoCoded.h\"", cpp);
            Assert.Contains("CCodedType<UINT16> _u16Counter_;", h);
            // A BOOL-returning user function is declared with a CCodedType<BOOL> result in the
            // coded header.
            Assert.Contains("CCodedType<BOOL> _StartUpChecks_();", h);

            // each file refers to the CRC of the other's input
            string hCrc = XElement.Parse(h.Substring(2, h.IndexOf("*/") - 2) + "</SafeUserApplicationHBackend>").Attribute("crc32").Value;
            Assert.Contains("CODED_REF_TO_UNCODED_CRC_SYMBOL(Demo, H, CRC32_" + hCrc + ")", cpp);

            // StartUpChecks is declared and defined, but neither Init nor CycleUpdate calls it.
            // That yields this warning, and the run ends in Warnings rather than Errors.
            Assert.Contains("W6520 at line 31: missing call to user-defined module function 'StartUpChecks'", report);
            Assert.Equal(TransformationSuccess.Warnings, CodingTransformationObject.Instance.Success());
        }

        [Fact]
        public void CodedHeaderHoldsTheSquareRootOfTwoAndItsInverse()
        {
            string dir = NewDir();
            List<string> report;
            Run(dir, Cpp, H, out report);
            string h = File.ReadAllText(Path.Combine(dir, "DemoCoded.h"));

            // channel 1 codes the FLOAT32 bits x as 42701 * x + 42698
            Assert.Contains("_F32_SQRT2_((INT64)" + (0x3FB504F3L * 42701 + 42698) + ",", h);
            Assert.Contains("_F32_SQRT1_2_((INT64)" + (0x3F3504F3L * 42701 + 42698) + ",", h);
        }

        [Fact]
        public void ReportPutsEachHeaderBeforeItsMessagesInTheirOrder()
        {
            List<string> report;
            Run(NewDir(), Cpp, H, out report);

            Assert.Equal(new[] { "== Warnings reported by CppIntermediateModelTreeAnalysis ======================",
                "W6521 at line 31: module function 'StartUpChecks' has been removed from TwinSAFE group source code template",
                "W6520 at line 31: missing call to user-defined module function 'StartUpChecks'" }, report);
        }

        [Fact]
        public void RejectedInputEndsInItsReportedError()
        {
            string dir = NewDir();
            List<string> report;
            string cpp = Cpp.Replace("\t\tBOOL bResult = true;", "\t\tdouble fTmp;\n\t\tBOOL bResult = true;");

            Assert.Equal(PipelineModuleBase.PipelineState.Failed, Run(dir, cpp, H, out report));

            Assert.Contains("T2002 at line 32: not allowed data type 'double'", report);
            // A failed run writes no coded .cpp; this relies on the directory being new.
            Assert.False(File.Exists(Path.Combine(dir, "DemoCoded.cpp")));
            Assert.Equal(TransformationSuccess.Errors, CodingTransformationObject.Instance.Success());
            Assert.Equal(1, CodingTransformationObject.Instance.UserErrorCount());
        }

        [Fact]
        public void HeaderUsingACompilerMacroIsRejected()
        {
            List<string> report;
            string h = H.Replace("/*<UserDefinedDefines>*/", "/*<UserDefinedDefines>*/\n#define DEMO_LINE __LINE__");

            Assert.Equal(PipelineModuleBase.PipelineState.Failed, Run(NewDir(), Cpp, h, out report));

            Assert.Contains("T2014 at line 10: not allowed compiler macro '__LINE__'", report);
        }

        [Fact]
        public void HeaderVariableWithAReservedNameIsRejectedButAPureUserFunctionIsNot()
        {
            List<string> report;
            string h = H.Replace("\tBOOL bOut;", "\tBOOL bOut;\n\tUINT16 ABSI16;");
            string cpp = Cpp.Replace("/*<UserDefinedFunctionsDef>*/", "/*<UserDefinedFunctionsDef>*/\n\t/*<PureFunction/>*/");

            Assert.Equal(PipelineModuleBase.PipelineState.Failed, Run(NewDir(), cpp, h, out report));

            // Only T-prefixed lines are compared, so W warnings are ignored. The single T line
            // shows that the marked pure function causes no error of its own.
            Assert.Equal(new[] { "T6012 at line 25: not allowed use of reserved identifier 'ABSI16'." }, report.Where(r => r.StartsWith("T")));
        }

        [Fact]
        public void ModelSectionTheSchemaDoesNotKnowIsRejected()
        {
            string dir = NewDir();
            List<string> report;
            // Both the opening and the closing marker contain this text, so both are renamed. The
            // tags still match, and only the schema rejects the name.
            string cpp = Cpp.Replace("SafeUserApplicationCppFrontend>", "SafeUserApplicationCppFrontEnd>");

            Assert.Equal(PipelineModuleBase.PipelineState.Failed, Run(dir, cpp, H, out report));

            // the catch-all message (code 1000) names the schema's error and the element
            Assert.Contains(report, r => r.StartsWith("T4001 at line 1: internal model error ") && r.EndsWith(" with argument SafeUserApplicationCppFrontEnd"));
            Assert.Contains("== Errors reported by CppFrontendModelValidator ===============================", report);
            Assert.False(File.Exists(Path.Combine(dir, "DemoCoded.cpp")));
        }

        // A user array of 2 x 1 x 3 elements is laid out and listed with all six elements.
        [Fact]
        public void ArrayWithASecondDimensionOfOneKeepsItsThirdDimension()
        {
            List<string> report;
            // The type goes into UserDefinedTypes, and aCube is declared before u16Counter so its
            // elements come first.
            string h = H.Replace("/*<UserDefinedTypes>*/", "/*<UserDefinedTypes>*/\nDEF_ARRAY_TYPE_3D(TCube, 2, 1, 3, UINT16);")
                .Replace("\tUINT16 u16Counter;", "\tTCube aCube;\n\tUINT16 u16Counter;");
            Run(NewDir(), Cpp, h, out report);

            // An offset of 12 matches six two-byte UINT16 elements (2 × 1 × 3 × 2) laid out before
            // u16Counter.
            Assert.Equal(12, CodingTransformationObject.Instance.ComputeVariableOffsets().Single(o => o.Item2 == "u16Counter").Item3);
            Assert.Equal(6, CodingTransformationObject.Instance.currModuleDatabaseRef.Descendants("CustomType").Single(t => t.Attribute("name").Value == "TCube").Elements("DataField").Count());
        }

        [Fact]
        public void FaultInjectionDrawsAnotherElementForAnEtcTypeOutsideItsTable()
        {
            CppFaultInjectionModule fit = new CppFaultInjectionModule("CppFaultInjection");
            XElement cast = XElement.Parse("<ETC type=\"FLOAT32\"/>");
            XElement cast16 = XElement.Parse("<ETC type=\"UINT16\"/>");

            // A FLOAT32 cast gets no fault and keeps its exact XML. A UINT16 cast is changed to
            // another type.
            Assert.False(fit.TryApplyingOperatorFaults(cast));
            Assert.Equal("<ETC type=\"FLOAT32\" />", cast.ToString());
            Assert.True(fit.TryApplyingOperatorFaults(cast16));
            Assert.NotEqual("UINT16", cast16.Attribute("type").Value);
            // DoCleanupAll runs here as it does at the end of Run, before the next test uses the
            // shared pipeline.
            PipelineModuleBase.DoCleanupAll();
        }

        [Fact]
        public void FaultInjectionLeavesTheBranchesOfAnIfItHasAlreadyChanged()
        {
            CppFaultInjectionModule fit = new CppFaultInjectionModule("CppFaultInjection");
            XElement ifEl = XElement.Parse("<IF><BXC><ID>_cond_0</ID></BXC><BBC><IPRO id=\"1\"/></BBC><EL/><BBC><EPRO id=\"2\"/></BBC></IF>");

            // The fault swaps the two BBC branches, so the EPRO branch now comes first.
            Assert.True(fit.TryApplyingControlFlowFaults(ifEl));
            string exchanged = ifEl.ToString();
            Assert.Equal(new[] { "EPRO", "IPRO" }, ifEl.Elements("BBC").Select(b => b.Elements().First().Name.ToString()));

            // A second attempt on a branch of the already changed IF returns false and leaves the
            // XML text as it was after the swap.
            Assert.False(fit.TryApplyingControlFlowFaults(ifEl.Element("BBC")));
            Assert.Equal(exchanged, ifEl.ToString());
            PipelineModuleBase.DoCleanupAll();
        }
    }
}
