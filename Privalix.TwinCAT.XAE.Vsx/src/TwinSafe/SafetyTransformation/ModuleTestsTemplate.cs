using System;
using System.Text;
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class ModuleTestsTemplate
    {
        public static string mContentModuleTestHFile
        {
            get
            {
                return @"////////////////////////////////////////////////////////////////////////////////
//! \file       ModuleTests.h
//! \brief      Header file containing helpers for testing safe modules
//! \authors    TwinCAT 3 Safety Editor
//! \version    V1.2
//! \copyright  Example Automation, Sample Street 1, 00000 Sampletown, Exampleland
//! \details    Used to build a non-safe module test DLL loaded by TwinCAT3
//! \attention  This file was auto-generated for testing. Do NOT edit manually!
////////////////////////////////////////////////////////////////////////////////
#pragma once

#include <string.h>
#include <assert.h>
#include <stdexcept>

//! Make module name available as a string for comparison and test output
#define STRINGIFY(x)	#x
#define TOSTRING(str)	STRINGIFY(str)
const char strModuleName[] = TOSTRING(MODULE_NAME);

//! Macro magic to get a module specific symbol name for the max branch no. variable
#define __BMAX_VAR(var, module)  var ## _ ## module
#define _BMAX_VAR(var, module) __BMAX_VAR(var, module)
#define BMAX_VAR(var) _BMAX_VAR(var, MODULE_NAME)

//! If not redirected by user, print test report to stdout
FILE *fp = stdout;
#define REDIRECT_TEST_REPORT(file) \
    setvbuf(stdout, NULL, _IONBF, 0); \
    fp = fopen(file, ""w"");
#define START_TEST_REPORT(module) \
    setvbuf(fp, NULL, _IONBF, 0); \
    fprintf(fp, ""===============================================================================\n""); \
    fprintf(fp, ""=== START OF MODULE TEST REPORT ===============================================\n""); \
    fprintf(fp, ""===============================================================================\n""); \
    fprintf(fp, ""Module name : %s\n"", strModuleName); \
    fprintf(fp, ""Project CRC : 0x%08X\n\n"", module##::PROJECT_CRC32);
#define CLOSE_TEST_REPORT() \
    fprintf(fp, ""===============================================================================\n""); \
    fprintf(fp, ""=== END OF MODULE TEST REPORT =================================================\n""); \
    fprintf(fp, ""===============================================================================\n""); \
    fclose(fp);

//! Define is used to export test API functions called by TwinCAT3
#define DLL_EXPORT   extern ""C"" __declspec( dllexport )

//! Helpers to measure the module test's branch coverage w.r.t. the test bench
extern int BMAX_VAR(nBranches); //!< The highest branch ID to be defined by the DUT code
static long long int *nCounters = NULL; //!< The global branch coverage counter vector
//! This is invoked by safe module code inside a BRANCH_TRACE() statement
#pragma warning ( disable: 4100 ) // Disable unreferenced parameter warning
void BranchTrace(const char* strFile, const char* strFunc, int nLine, int nId)
{
    // Check if current callback was done by the DUT module code
    if ((strlen(strModuleName) <= strlen(strFunc)) &&
        (0 == strncmp(strFunc, strModuleName, strlen(strModuleName))))
    {
        assert(nId < BMAX_VAR(nBranches));
        if (NULL != nCounters)
            nCounters[nId]++; // Increase branch coverage counters if allocated
    }
}
//! Register BranchCoverage() as a callback function to be called by BRANCH_TRACE()
void(*__pUserCallbackFunc__)(const char*, const char*, int, int) = &BranchTrace;
//! User macro to reset the branch coverage counter vector to zero
#define START_COVERAGE_MEASUREMENT() \
    nCounters = new long long int[BMAX_VAR(nBranches)]; \
    memset(nCounters, 0, sizeof(long long int) * BMAX_VAR(nBranches)); \
    nUncovered = 0;
//! User macros to trigger computation and output of branch coverage results
#define PRINT_COVERAGE_COUNTERS() \
    PrintCoverageCounters(0, BMAX_VAR(nBranches) - 1);
#define PRINT_COVERAGE_COUNTERS_WITH_RANGE(startId, endId) \
    PrintCoverageCounters(startId, endId);
static void PrintCoverageCounters(int startId, int endId)
{
    fprintf(fp, ""=== COVERAGE COUNTERS =========================================================\n"");
    if (0 < BMAX_VAR(nBranches))
    {
        assert(startId <= endId);
        assert(startId >= 0);
        assert(endId < BMAX_VAR(nBranches));
        assert(NULL != nCounters); // Assumes prior call of START_COVERAGE_MEASUREMENT()
        // Print all branch counter values for the given ID range
        for (int i = startId; i <= endId; i++)
            fprintf(fp, ""%d,%lld\n"", i, nCounters[i]);
        fprintf(fp, ""\n"");
    }
    else
    {
        fprintf(fp, ""No branch counters to print as no BRANCH_TRACE() statements were found!\n\n"");
    }
}
#define STOP_COVERAGE_MEASUREMENT() \
    StopCoverageMeasurement(0, BMAX_VAR(nBranches) - 1);
#define STOP_COVERAGE_MEASUREMENT_WITH_RANGE(startId, endId) \
    StopCoverageMeasurement(startId, endId);
static int nUncovered = 0; //!< Global counter for uncovered branches
static void StopCoverageMeasurement(int startId, int endId)
{
    fprintf(fp, ""=== COVERAGE SUMMARY ==========================================================\n"");
    if (0 < BMAX_VAR(nBranches))
    {
        assert(startId <= endId);
        assert(startId >= 0);
        assert(endId < BMAX_VAR(nBranches));
        assert(NULL != nCounters); // Assumes prior call of START_COVERAGE_MEASUREMENT()
        int nRange = endId - startId + 1;

        // Check the the branch coverage counters and print results to stdout
        for (int i = startId; i <= endId; i++)
        {
            if (nCounters[i] < 1) // Each branch should be covered at least once!
            {
                nUncovered++;
                fprintf(fp, ""WARNING: Branch ID %d not covered by module tests!\n"", i);
            }
        }
        if (nUncovered > 0)
            fprintf(fp, ""See ModuleDatabase.saxml file in Anaylsis Files folder for ID to source line mapping!\n"");
        // Compute percentage of covered branches w.r.t. total no. of branches in given ID range
        float rCoverage = 100.0f * (float)(nRange - nUncovered) / (float)(nRange);
        fprintf(fp, ""Range start ID     : %d\n"", startId);
        fprintf(fp, ""Range end ID       : %d\n"", endId);
        fprintf(fp, ""Total branches     : %d\n"", nRange);
        fprintf(fp, ""Covered branches   : %d\n"", nRange - nUncovered);
        fprintf(fp, ""Uncovered branches : %d\n"", nUncovered);
        fprintf(fp, ""Branch coverage    : %3.2f%%\n\n"", rCoverage);
        
        if (NULL != nCounters)
        {
            delete[] nCounters;
            nCounters = NULL;
        }
    }
    else
    {
        fprintf(fp, ""Cannot compute test coverage as no BRANCH_TRACE() statements were found!\n\n"");
    }
}

//! Global counters for passed and failed test cases
static int nPassed = 0;
static int nFailed = 0;

//! DLL export APIs used by TwinCAT3 to conduct module tests from extern
DLL_EXPORT int GetPassedTestsCounter()
{
    return nPassed;
}
DLL_EXPORT int GetFailedTestsCounter()
{
    return nFailed;
}
DLL_EXPORT int GetCoveredBranchesCounter()
{
    return BMAX_VAR(nBranches);
}
DLL_EXPORT int GetUncoveredBranchesCounter()
{
    return nUncovered;
}

DLL_EXPORT void ResetTestCounters()
{
    nPassed = 0;
    nFailed = 0;
}
DLL_EXPORT long long int *GetBranchCoverageCounters()
{
    return nCounters;
}
DLL_EXPORT void ResetBranchCoverageCounters()
{
    START_COVERAGE_MEASUREMENT();
}
bool __stdcall DllMain()
{
    // Deactivate standard output buffering for immediate output to VS output pane
    setvbuf(stdout, NULL, _IONBF, 0);
    return true;
}

//! Helper macro to set output structs to zero after cycle execution. This macro
//! is used by the test step macro to emulate behavior of the Safety PLC runtime.
#define SET_OUTPUTS_TO_ZERO(dut) \
    memset(&dut.sStandardOutputs, 0, sizeof(dut.sStandardOutputs)); \
    memset(&dut.sSafetyOutputs, 0, sizeof(dut.sSafetyOutputs));

//! Use the test step macro within test case definitions to mark start of
//! consecutive teststeps (e.g. module initialization and task cycles).
//! Resets the module's standard and safe output structs to zero.
static int nTestStep = 0;
#define MODULE_TEST_STEP(id) \
    SET_OUTPUTS_TO_ZERO(DUT); \
    nTestStep = id;

//! Use the test assert macro to evaluate if a test assumption holds. Throws
//! a TestAssertEx exception type to distinguish from failed DEBUG_ASSERT().
#define TEST_ASSERT(cond) \
    ((cond) ? true : throw(new TestAssertEx(#cond, __FUNCTION__, __FILE__, __LINE__)));
//! Exception class thrown by TEST_ASSERT(cond) to be caught by module test
class TestAssertEx : public AssertFailureEx {
public:
    TestAssertEx(const char *cond, const char *func, const char *file, int line)
        : AssertFailureEx(cond, func, file, line) { }
};

//! Use test bench define macro to define the test bench entry point
#define MODULE_TEST_BENCH_DEF() \
    DLL_EXPORT void TestBench()

//! Use the test group define macro to define test groups being composed of
//! multiple test cases. Use the test group run macro to define the test bench.
#define MODULE_TEST_GROUP_DEF(ID) \
    DLL_EXPORT void MODULE_TEST_GROUP_##ID(int id = ID)
#define MODULE_TEST_GROUP_RUN(ID) \
    nPassed = 0; nFailed = 0; \
    MODULE_TEST_GROUP_##ID(); \
    PrintTestGroupResults(#ID, nPassed + nFailed, nPassed, nFailed);

//! Use the test case define macro to define test cases being composed of one
//! ore more teststeps. Use the test case run macros to define test groups.
#pragma warning ( disable: 4700 ) // Disable uninitialized variable warning
#define MODULE_TEST_CASE_DEF(ID) \
    void TEST_CASE_##ID(MODULE_TYPE DUT, int id = ID)
#define MODULE_TEST_CASE_RUN(ID) \
    MODULE_TYPE DUT_##ID; \
    try { \
        TEST_CASE_##ID(DUT_##ID); \
        nPassed++; \
    } \
    catch (TestAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        nFailed++; \
        delete ex; \
    } \
    catch (DebugAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        nFailed++; \
        delete ex; \
    } \
    catch (FailsafeAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        nFailed++; \
        delete ex; \
    }
//! Fault injection test cases are expected to fail within a specified test
//! step by an expected fail-safe assertion in order to count being passed.
#define MODULE_FIT_CASE_RUN(ID, FAILSTEP, ASSERTION) \
    MODULE_TYPE DUT_##ID; \
    try { \
        TEST_CASE_##ID(DUT_##ID); \
        nFailed++; \
    } \
    catch (TestAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        nFailed++; \
        delete ex; \
    } \
    catch (DebugAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        nFailed++; \
        delete ex; \
    } \
    catch (FailsafeAssertEx *ex) \
    { \
        PrintAssertionFailure(#ID, nTestStep, ex); \
        if ((nTestStep == FAILSTEP) && (0 == strcmp(ex->strId, #ASSERTION))) \
            nPassed++; \
        else \
            nFailed++; \
        delete ex; \
    }

//! Helper functions used for printing test results to stdout
static inline void PrintAssertionFailure(const char *tcid, int step, NamedAssertFailureEx *ex)
{
    fprintf(fp, ""Test case : %s\n"", tcid);
    fprintf(fp, ""Test step : %d\n"", step);
    fprintf(fp, ""Assertion : %s\n"", ex->strId);
    fprintf(fp, ""Condition : %s\n"", ex->strCond);
    fprintf(fp, ""Function  : %s\n"", ex->strFunc);
    fprintf(fp, ""Location  : %s"", ex->strFile);
    fprintf(fp, "":%d\n\n"", ex->nLine);
}
static inline void PrintAssertionFailure(const char *tcid, int step, TestAssertEx *ex)
{
    fprintf(fp, ""=== TEST ASSERT FAILED ========================================================\n"");
    fprintf(fp, ""Test case : %s\n"", tcid);
    fprintf(fp, ""Test step : %d\n"", step);
    fprintf(fp, ""Condition : %s\n"", ex->strCond);
    fprintf(fp, ""Function  : %s\n"", ex->strFunc);
    fprintf(fp, ""Location  : %s"", ex->strFile);
    fprintf(fp, "":%d\n\n"", ex->nLine);
}
static inline void PrintAssertionFailure(const char *tcid, int step, DebugAssertEx *ex)
{
    fprintf(fp, ""=== DEBUG ASSERT FAILED =======================================================\n"");
    PrintAssertionFailure(tcid, step, (NamedAssertFailureEx*)ex);
}
static inline void PrintAssertionFailure(const char *tcid, int step, FailsafeAssertEx *ex)
{
    fprintf(fp, ""=== FAILSAFE ASSERT FAILED ====================================================\n"");
    PrintAssertionFailure(tcid, step, (NamedAssertFailureEx*)ex);
}
static inline void PrintTestGroupResults(const char *tgid, int total, int passed, int failed)
{
    fprintf(fp, ""=== TEST GROUP RESULTS ========================================================\n"");
    fprintf(fp, ""Test group   : %s\n"", tgid);
    fprintf(fp, ""Total tests  : %d\n"", total);
    fprintf(fp, ""Passed tests : %d\n"", passed);
    fprintf(fp, ""Failed tests : %d\n\n"", failed);
}
";
            }
        }
        public static string mContentMainCppFile
        {
            get
            {
                return @"////////////////////////////////////////////////////////////////////////////////
//! \file       main.cpp
//! \brief      Source file implementing generic module test DLL loader
//! \copyright  Example Automation, Sample Street 1, 00000 Sampletown, Exampleland
//! \details    Blocks on waiting for the Visual Studio C++ debugger to attach
//! \attention  This file was auto-generated for testing. Do NOT edit manually!
////////////////////////////////////////////////////////////////////////////////
#include ""Windows.h""
#include <string.h>

typedef void(*VoidFuncPtr)();

int main(int argc, char *argv[])
{
    if ((argc>1) && (0 == strncmp(argv[1], ""Debug"", 5)))
    {
        // Wait for the standard C++ debugger in TwinCAT3 to attach
        while (!::IsDebuggerPresent())
            ::Sleep(100);
    }

    // Load and execute the actual module test DLL
    HMODULE handle = LoadLibraryA(""Debug/ModuleTests.dll"");
    if (handle != NULL)
    {
        VoidFuncPtr tb = (VoidFuncPtr)GetProcAddress(handle, ""TestBench"");
        if (tb != NULL)
        {
            (*tb)();
        }
        if (handle != NULL)
            FreeLibrary(handle);
    }
    return 0;
}
        ";
            }
        }
        public static string mContentProjFileP1
        {
            get
            {
                return @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project DefaultTargets=""Build"" ToolsVersion=""14.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <ItemGroup Label=""ProjectConfigurations"">
    <ProjectConfiguration Include=""Debug|Win32"">
      <Configuration>Debug</Configuration>
      <Platform>Win32</Platform>
    </ProjectConfiguration>
    <ProjectConfiguration Include=""Release|Win32"">
      <Configuration>Release</Configuration>
      <Platform>Win32</Platform>
    </ProjectConfiguration>
    <ProjectConfiguration Include=""Debug|x64"">
      <Configuration>Debug</Configuration>
      <Platform>x64</Platform>
    </ProjectConfiguration>
    <ProjectConfiguration Include=""Release|x64"">
      <Configuration>Release</Configuration>
      <Platform>x64</Platform>
    </ProjectConfiguration>
  </ItemGroup>
  <PropertyGroup Label=""Globals"">
    <ProjectGuid>{00BC4D5F-EA4E-4916-8152-3206B022DEE7}</ProjectGuid>
    <Keyword>Win32Proj</Keyword>
    <RootNamespace>ModuleTests</RootNamespace>
    <ProjectName>{0}{1}{2}</ProjectName>
    <WindowsTargetPlatformVersion>8.1</WindowsTargetPlatformVersion>
  </PropertyGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.Default.props"" />
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"" Label=""Configuration"">
    <ConfigurationType>DynamicLibrary</ConfigurationType>
    <UseDebugLibraries>true</UseDebugLibraries>
    <PlatformToolset>v140</PlatformToolset>
    <CharacterSet>Unicode</CharacterSet>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"" Label=""Configuration"">
    <ConfigurationType>DynamicLibrary</ConfigurationType>
    <UseDebugLibraries>false</UseDebugLibraries>
    <PlatformToolset>v140</PlatformToolset>
    <WholeProgramOptimization>true</WholeProgramOptimization>
    <CharacterSet>Unicode</CharacterSet>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|x64'"" Label=""Configuration"">
    <ConfigurationType>DynamicLibrary</ConfigurationType>
    <UseDebugLibraries>true</UseDebugLibraries>
    <PlatformToolset>v140</PlatformToolset>
    <CharacterSet>Unicode</CharacterSet>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"" Label=""Configuration"">
    <ConfigurationType>DynamicLibrary</ConfigurationType>
    <UseDebugLibraries>false</UseDebugLibraries>
    <PlatformToolset>v140</PlatformToolset>
    <WholeProgramOptimization>true</WholeProgramOptimization>
    <CharacterSet>Unicode</CharacterSet>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(LibInstallDir)'==''"">
    <LibInstallDir>";
            }
        }

        public static string mContentProjFileP2
        {
            get
            {
                return @"</LibInstallDir>
  </PropertyGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.props"" />
  <ImportGroup Label=""ExtensionSettings"">
  </ImportGroup>
  <ImportGroup Label=""Shared"">
  </ImportGroup>
  <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"">
    <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
  </ImportGroup>
  <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
    <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
  </ImportGroup>
  <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Debug|x64'"">
    <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
  </ImportGroup>
  <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
    <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
  </ImportGroup>
  <PropertyGroup>
    <IntDirSharingDetected>None</IntDirSharingDetected>
  </PropertyGroup>
  <PropertyGroup Label=""UserMacros"" />
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"">
    <LinkIncremental>false</LinkIncremental>
    <GenerateManifest>false</GenerateManifest>
    <TargetName>ModuleTests</TargetName>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|x64'"">
    <LinkIncremental>false</LinkIncremental>
    <GenerateManifest>false</GenerateManifest>
    <TargetName>ModuleTests</TargetName>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
    <LinkIncremental>false</LinkIncremental>
    <GenerateManifest>false</GenerateManifest>
    <TargetName>ModuleTests</TargetName>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
    <LinkIncremental>false</LinkIncremental>
    <GenerateManifest>false</GenerateManifest>
    <TargetName>ModuleTests</TargetName>
  </PropertyGroup>
  <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"">
    <ClCompile>
      <PrecompiledHeader>
      </PrecompiledHeader>
      <WarningLevel>Level3</WarningLevel>
      <Optimization>Disabled</Optimization>
      <PreprocessorDefinitions>STATIC=static;PRIVATE=public;WIN32;_DEBUG;_WINDOWS;_USRDLL;MODULETESTS_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
      <DebugInformationFormat>ProgramDatabase</DebugInformationFormat>
      <BasicRuntimeChecks />
      <BufferSecurityCheck />
      <MinimalRebuild>false</MinimalRebuild>
      <FloatingPointModel>Strict</FloatingPointModel>
      <FloatingPointExceptions>false</FloatingPointExceptions>
      <PrecompiledHeaderFile />
      <PrecompiledHeaderOutputFile />
      <AdditionalIncludeDirectories>..\Header Files</AdditionalIncludeDirectories>
      <RuntimeLibrary>MultiThreadedDebug</RuntimeLibrary>
    </ClCompile>
    <Link>
      <SubSystem>Windows</SubSystem>
      <GenerateDebugInformation>true</GenerateDebugInformation>
      <ManifestFile />
      <ProfileGuidedDatabase />
      <DataExecutionPrevention>false</DataExecutionPrevention>
      <ImportLibrary />
      <LinkErrorReporting />
      <AdditionalOptions>%(AdditionalOptions)</AdditionalOptions>
      <AdditionalDependencies>$(LibInstallDir)\PrivalixSafeHelperLibDebugW32.lib;$(LibInstallDir)\PrivalixSafeFloatLibDebugW32.lib;$(LibInstallDir)\PrivalixCephesSingleLibDebugW32.lib;kernel32.lib;user32.lib;gdi32.lib;winspool.lib;comdlg32.lib;advapi32.lib;shell32.lib;ole32.lib;oleaut32.lib;uuid.lib;odbc32.lib;odbccp32.lib;%(AdditionalDependencies)</AdditionalDependencies>
    </Link>
    <PostBuildEvent>
      <Command>CL.EXE main.cpp /EHsc /FeModuleTests.exe</Command>
    </PostBuildEvent>
  </ItemDefinitionGroup>
  <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|x64'"">
    <ClCompile>
      <PrecompiledHeader>
      </PrecompiledHeader>
      <WarningLevel>Level3</WarningLevel>
      <Optimization>Disabled</Optimization>
      <PreprocessorDefinitions>STATIC=static;PRIVATE=public;_DEBUG;_WINDOWS;_USRDLL;MODULETESTS_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
      <DebugInformationFormat>ProgramDatabase</DebugInformationFormat>
      <BasicRuntimeChecks />
      <MinimalRebuild>false</MinimalRebuild>
      <BufferSecurityCheck />
      <FloatingPointModel>Strict</FloatingPointModel>
      <FloatingPointExceptions>false</FloatingPointExceptions>
      <PrecompiledHeaderFile />
      <PrecompiledHeaderOutputFile />
      <AdditionalIncludeDirectories>..\Header Files</AdditionalIncludeDirectories>
      <RuntimeLibrary>MultiThreadedDebug</RuntimeLibrary>
    </ClCompile>
    <Link>
      <SubSystem>Windows</SubSystem>
      <GenerateDebugInformation>true</GenerateDebugInformation>
      <ManifestFile />
      <EnableUAC>false</EnableUAC>
      <ProfileGuidedDatabase />
      <LinkErrorReporting />
      <ImportLibrary />
      <AdditionalOptions>%(AdditionalOptions)</AdditionalOptions>
      <AdditionalDependencies>$(LibInstallDir)\PrivalixSafeHelperLibDebugX64.lib;$(LibInstallDir)\PrivalixSafeFloatLibDebugX64.lib;$(LibInstallDir)\PrivalixCephesSingleLibDebugX64.lib;kernel32.lib;user32.lib;gdi32.lib;winspool.lib;comdlg32.lib;advapi32.lib;shell32.lib;ole32.lib;oleaut32.lib;uuid.lib;odbc32.lib;odbccp32.lib;%(AdditionalDependencies)</AdditionalDependencies>
    </Link>
    <PostBuildEvent>
      <Command>CL.EXE main.cpp /EHsc /FeModuleTests.exe</Command>
    </PostBuildEvent>
  </ItemDefinitionGroup>
  <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
    <ClCompile>
      <WarningLevel>Level3</WarningLevel>
      <PrecompiledHeader>
      </PrecompiledHeader>
      <Optimization>MaxSpeed</Optimization>
      <FunctionLevelLinking>true</FunctionLevelLinking>
      <IntrinsicFunctions>true</IntrinsicFunctions>
      <PreprocessorDefinitions>STATIC=static;PRIVATE=public;WIN32;NDEBUG;_WINDOWS;_USRDLL;MODULETESTS_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
      <RuntimeLibrary>MultiThreaded</RuntimeLibrary>
      <AdditionalIncludeDirectories>..\Header Files</AdditionalIncludeDirectories>
    </ClCompile>
    <Link>
      <SubSystem>Windows</SubSystem>
      <EnableCOMDATFolding>true</EnableCOMDATFolding>
      <OptimizeReferences>true</OptimizeReferences>
      <GenerateDebugInformation>true</GenerateDebugInformation>
    </Link>
  </ItemDefinitionGroup>
  <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
    <ClCompile>
      <WarningLevel>Level3</WarningLevel>
      <PrecompiledHeader>
      </PrecompiledHeader>
      <Optimization>MaxSpeed</Optimization>
      <FunctionLevelLinking>true</FunctionLevelLinking>
      <IntrinsicFunctions>true</IntrinsicFunctions>
      <PreprocessorDefinitions>STATIC=static;PRIVATE=public;NDEBUG;_WINDOWS;_USRDLL;MODULETESTS_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
      <RuntimeLibrary>MultiThreaded</RuntimeLibrary>
      <AdditionalIncludeDirectories>..\Header Files</AdditionalIncludeDirectories>
    </ClCompile>
    <Link>
      <SubSystem>Windows</SubSystem>
      <EnableCOMDATFolding>true</EnableCOMDATFolding>
      <OptimizeReferences>true</OptimizeReferences>
      <GenerateDebugInformation>true</GenerateDebugInformation>
    </Link>
  </ItemDefinitionGroup>
  <ItemGroup>
    <ClInclude Include=""..\Header Files\*.h"" Exclude=""..\Header Files\*.debug.h""/>
    <ClInclude Include=""..\Test Files\*.h""/>
  </ItemGroup>
  <ItemGroup>
    <ClCompile Include=""..\Source Files\*.cpp"" Exclude=""..\Source Files\*.debug.cpp"" />
    <ClCompile Include=""..\Test Files\*.cpp""/>
  </ItemGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.targets"" />
  <ImportGroup Label=""ExtensionTargets"">
  </ImportGroup>
</Project>";
            }
        }
        public static string GetProjFileContent(string strLibInstallDirStr = ""
            , string strSolutionName = ""
            , string strSafetyProjectName = ""
            , string strTwinSafeGroupName = ""
            )
        {
            var res = new StringBuilder(mContentProjFileP1);
            res.Replace(@"{0}", strSolutionName);
            res.Replace(@"{1}", strSafetyProjectName + " - ");
            res.Replace(@"{2}", strTwinSafeGroupName);
            res.Append(strLibInstallDirStr);
            res.Append(mContentProjFileP2);
            return res.ToString();
        }
        public static string mContentModuleTestProjUser
        {
            get
            {
                return @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project ToolsVersion=""14.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"">
    <LocalDebuggerCommand>ModuleTests.exe</LocalDebuggerCommand>
    <DebuggerFlavor>WindowsLocalDebugger</DebuggerFlavor>
  </PropertyGroup>
</Project>";
            }
        }
    }
}
