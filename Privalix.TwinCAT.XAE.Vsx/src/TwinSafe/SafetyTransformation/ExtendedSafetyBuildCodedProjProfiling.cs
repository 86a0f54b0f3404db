using System;
using System.Reflection;
using System.IO;

// profiling coded project files

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    internal class ExtendedSafetyBuildCodedProjProfiling
    {

        private static string mContentCache;

        public static bool mBuildHelperModule;
        public static bool mBuildFloatLibModule;
        public static bool mBuildCephesSingleLibModule;
        public static bool mCodedDebugTrace;
        public static bool mUseLambdas;
        public static bool mRedundantTypecasts;

        private static string mContentTemplateWin32
        {
            get
            {
                return @"﻿<?xml version=""1.0"" encoding=""utf-8""?>
        <Project DefaultTargets=""Build"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
          <ItemGroup Label=""ProjectConfigurations"">
            <ProjectConfiguration Include=""Release|Win32"">
              <Configuration>Release</Configuration>
              <Platform>Win32</Platform>
            </ProjectConfiguration>
          </ItemGroup>
          <ItemGroup>
            <ClCompile Include=""[!output GROUP_NAME]Coded.cpp"" />
          </ItemGroup>
          <PropertyGroup Label=""Globals"">
            <ProjectGuid>{{D71B5614-C5A2-43E5-AF68-9F66BF299A6D}}</ProjectGuid>
            <SccProjectName>SAK</SccProjectName>
            <SccAuxPath>SAK</SccAuxPath>
            <SccLocalPath>SAK</SccLocalPath>
            <SccProvider>SAK</SccProvider>
            <Keyword>Win32Proj</Keyword>
            <RootNamespace>SafeUserApplicationCoded</RootNamespace>
            <WindowsTargetPlatformVersion>8.1</WindowsTargetPlatformVersion>
          </PropertyGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.Default.props"" />
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"" Label=""Configuration"">
            <ConfigurationType>DynamicLibrary</ConfigurationType>
            <UseDebugLibraries>false</UseDebugLibraries>
            <WholeProgramOptimization>false</WholeProgramOptimization>
            <CharacterSet>Unicode</CharacterSet>
            <UseOfMfc>Static</UseOfMfc>
          </PropertyGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.props"" />
          <ImportGroup Label=""ExtensionSettings"">
          </ImportGroup>
          <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
            <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
          </ImportGroup>
          <PropertyGroup Label=""UserMacros"" />
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
            <LinkIncremental>false</LinkIncremental>
            <GenerateManifest />
            <TargetName>[!output GROUP_NAME]</TargetName>
          </PropertyGroup>
          <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"">
            <ClCompile>
              <WarningLevel>Level3</WarningLevel>
              <PrecompiledHeader>NotUsing</PrecompiledHeader>
              <Optimization>MaxSpeed</Optimization>
              <FunctionLevelLinking>true</FunctionLevelLinking>
              <IntrinsicFunctions>true</IntrinsicFunctions>
              <PreprocessorDefinitions>{2}{3}{4}{5}WIN32;NDEBUG;_WINDOWS;_USRDLL;SAFEUSERAPPLICATIONCODED_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
              <DebugInformationFormat>
              </DebugInformationFormat>
              <WholeProgramOptimization>false</WholeProgramOptimization>
              <AdditionalIncludeDirectories>.;..\Header Files;..\..\Build</AdditionalIncludeDirectories>
              <RuntimeLibrary>MultiThreadedDLL</RuntimeLibrary>
              <ExceptionHandling>Async</ExceptionHandling>
              <BufferSecurityCheck>false</BufferSecurityCheck>
              <RuntimeTypeInfo>false</RuntimeTypeInfo>
              <PrecompiledHeaderFile />
              <PrecompiledHeaderOutputFile />
              <ProgramDataBaseFileName />
              <OmitFramePointers>true</OmitFramePointers>
              <InlineFunctionExpansion>AnySuitable</InlineFunctionExpansion>
              <FavorSizeOrSpeed>Speed</FavorSizeOrSpeed>
              <ErrorReporting />
              <TreatWarningAsError>false</TreatWarningAsError>
              <StructMemberAlignment>1Byte</StructMemberAlignment>
              <AssemblerOutput>All</AssemblerOutput>
            </ClCompile>
            <Link>
              <SubSystem>Windows</SubSystem>
              <SetChecksum>true</SetChecksum>
              <GenerateDebugInformation>true</GenerateDebugInformation>
              <EnableCOMDATFolding>true</EnableCOMDATFolding>
              <OptimizeReferences>true</OptimizeReferences>
              <AdditionalDependencies>$(Configuration)\ExtDepend.obj;$(Configuration)\[!output GROUP_NAME].obj;{0};{1};{7};{8};{6};</AdditionalDependencies>
              <IgnoreAllDefaultLibraries>false</IgnoreAllDefaultLibraries>
              <LinkTimeCodeGeneration>UseLinkTimeCodeGeneration</LinkTimeCodeGeneration>
              <EntryPointSymbol>DllMain</EntryPointSymbol>
              <ProgramDatabaseFile>$(Configuration)/[!output GROUP_NAME].pdb</ProgramDatabaseFile>
              <NoEntryPoint>false</NoEntryPoint>
              <ManifestFile />
              <AllowIsolation />
              <EnableUAC />
              <UACExecutionLevel />
              <UACUIAccess />
              <ProfileGuidedDatabase />
              <TypeLibraryResourceID />
              <LinkErrorReporting />
            </Link>
          </ItemDefinitionGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.targets"" />
          <ImportGroup Label=""ExtensionTargets"">
          </ImportGroup>
        </Project>";
            }
        }

        private static string mContentTemplateX64
        {
            get
            {
                return @"﻿<?xml version=""1.0"" encoding=""utf-8""?>
        <Project DefaultTargets=""Build"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
          <ItemGroup Label=""ProjectConfigurations"">
            <ProjectConfiguration Include=""Release|x64"">
              <Configuration>Release</Configuration>
              <Platform>x64</Platform>
            </ProjectConfiguration>
          </ItemGroup>
          <ItemGroup>
            <ClCompile Include=""[!output GROUP_NAME]Coded.cpp"" />
            <ClCompile Include=""[!output GROUP_NAME]Coded.h"" />
            <ClCompile Include=""[!output GROUP_NAME]IoDataCoded.h"" />
            <ClCompile Include=""ProjectDTSCoded.h"" />
            <ClCompile Include=""ProjectLUTSCoded.h"" />
            <ClCompile Include=""ProjectLUTSCoded.h"" />
          </ItemGroup>
          <PropertyGroup Label=""Globals"">
            <ProjectGuid>{{D71B5614-C5A2-43E5-AF68-9F66BF299A6D}}</ProjectGuid>
            <SccProjectName>SAK</SccProjectName>
            <SccAuxPath>SAK</SccAuxPath>
            <SccLocalPath>SAK</SccLocalPath>
            <SccProvider>SAK</SccProvider>
            <Keyword>Win32Proj</Keyword>
            <RootNamespace>SafeUserApplicationCoded</RootNamespace>
            <WindowsTargetPlatformVersion>8.1</WindowsTargetPlatformVersion>
          </PropertyGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.Default.props"" />
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"" Label=""Configuration"">
            <ConfigurationType>StaticLibrary</ConfigurationType>
            <UseDebugLibraries>true</UseDebugLibraries>
            <PlatformToolset>v140</PlatformToolset>
            <CharacterSet>Unicode</CharacterSet>
          </PropertyGroup>
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|Win32'"" Label=""Configuration"">
            <ConfigurationType>StaticLibrary</ConfigurationType>
            <UseDebugLibraries>false</UseDebugLibraries>
            <PlatformToolset>v140</PlatformToolset>
            <WholeProgramOptimization>true</WholeProgramOptimization>
            <CharacterSet>Unicode</CharacterSet>
          </PropertyGroup>
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|x64'"" Label=""Configuration"">
            <ConfigurationType>StaticLibrary</ConfigurationType>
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
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.props"" />
          <ImportGroup Label=""ExtensionSettings"">
          </ImportGroup>
          <ImportGroup Label=""PropertySheets"" Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
            <Import Project=""$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props"" Condition=""exists('$(UserRootDir)\Microsoft.Cpp.$(Platform).user.props')"" Label=""LocalAppDataPlatform"" />
          </ImportGroup>
          <PropertyGroup Label=""UserMacros"" />
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
            <LinkIncremental>false</LinkIncremental>
            <GenerateManifest />
            <TargetName>[!output GROUP_NAME]</TargetName>
          </PropertyGroup>
          <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"">
            <ClCompile>
              <WarningLevel>Level3</WarningLevel>
              <PrecompiledHeader>NotUsing</PrecompiledHeader>
              <Optimization>MaxSpeed</Optimization>
              <FunctionLevelLinking>true</FunctionLevelLinking>
              <IntrinsicFunctions>true</IntrinsicFunctions>
              <PreprocessorDefinitions>{2}{3}{4}{5}WIN32;NDEBUG;_WINDOWS;_USRDLL;SAFEUSERAPPLICATIONCODED_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
              <DebugInformationFormat>
              </DebugInformationFormat>
              <WholeProgramOptimization>false</WholeProgramOptimization>
              <AdditionalIncludeDirectories>.;..\Header Files;..\..\Build</AdditionalIncludeDirectories>
              <RuntimeLibrary>MultiThreadedDLL</RuntimeLibrary>
              <ExceptionHandling>Async</ExceptionHandling>
              <BufferSecurityCheck>false</BufferSecurityCheck>
              <RuntimeTypeInfo>false</RuntimeTypeInfo>
              <PrecompiledHeaderFile />
              <PrecompiledHeaderOutputFile />
              <ProgramDataBaseFileName />
              <OmitFramePointers>true</OmitFramePointers>
              <InlineFunctionExpansion>AnySuitable</InlineFunctionExpansion>
              <FavorSizeOrSpeed>Speed</FavorSizeOrSpeed>
              <ErrorReporting />
              <TreatWarningAsError>false</TreatWarningAsError>
              <StructMemberAlignment>1Byte</StructMemberAlignment>
              <AssemblerOutput>All</AssemblerOutput>
            </ClCompile>
            <Link>
              <SubSystem>Windows</SubSystem>
              <SetChecksum>true</SetChecksum>
              <GenerateDebugInformation>true</GenerateDebugInformation>
              <EnableCOMDATFolding>true</EnableCOMDATFolding>
              <OptimizeReferences>true</OptimizeReferences>
              <AdditionalDependencies>x64\$(Configuration)\ExtDepend.obj;x64\$(Configuration)\[!output GROUP_NAME].obj;{0};{1};{7};{8};{6};</AdditionalDependencies>
              <IgnoreAllDefaultLibraries>true</IgnoreAllDefaultLibraries>
              <LinkTimeCodeGeneration>UseLinkTimeCodeGeneration</LinkTimeCodeGeneration>
              <EntryPointSymbol>DllMain</EntryPointSymbol>
              <ProgramDatabaseFile>x64\$(Configuration)/[!output GROUP_NAME].pdb</ProgramDatabaseFile>
              <NoEntryPoint>false</NoEntryPoint>
              <ManifestFile />
              <AllowIsolation />
              <EnableUAC />
              <UACExecutionLevel />
              <UACUIAccess />
              <ProfileGuidedDatabase />
              <TypeLibraryResourceID />
              <LinkErrorReporting />
            </Link>
          </ItemDefinitionGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.targets"" />
          <ImportGroup Label=""ExtensionTargets"">
          </ImportGroup>
        </Project>";
            }
        }

        public static string GetContent(string configPlatform, string configName, string toolset)
        {
            string lSafetyPlcExtLibraryFileName = "TwinCATSafetyPLCExtLibrary";
            string lHelperLibFileName = "PrivalixSafeHelperLibRuntime";
            string lFloatLibFileName = "PrivalixSafeFloatLibRuntime";
            string lCephesSingleLibFileName = "PrivalixCephesSingleLibRuntime";
            string lContentTemplate = string.Empty;
            string lChkStkLib = "";
            switch (configPlatform)
            {
                case "TwinCAT RT (x86)":
                    lSafetyPlcExtLibraryFileName += "W32";
                    lHelperLibFileName += "W32";
                    lFloatLibFileName += "W32";
                    lCephesSingleLibFileName += "W32";
                    lContentTemplate = mContentTemplateWin32;
                    lChkStkLib = Path.Combine(Privalix.TwinCAT.XAE.Vsx.TcRegistry.GetCurrentInstallDir(), @"sdk\Lib\TwinCAT RT (x86)\TcChkStk.lib;");
                    break;
                case "TwinCAT RT (x64)":
                    lSafetyPlcExtLibraryFileName += "X64";
                    lHelperLibFileName += "X64";
                    lFloatLibFileName += "X64";
                    lCephesSingleLibFileName += "X64";
                    lContentTemplate = mContentTemplateX64;
                    lChkStkLib = Path.Combine(Privalix.TwinCAT.XAE.Vsx.TcRegistry.GetCurrentInstallDir(), @"sdk\Lib\TwinCAT RT (x64)\TcChkStk.lib;");
                    break;
                case "TwinCAT UM (x86)":
                    lSafetyPlcExtLibraryFileName += "W32";
                    lHelperLibFileName += "W32";
                    lFloatLibFileName += "W32";
                    lCephesSingleLibFileName += "W32";
                    lContentTemplate = mContentTemplateWin32;
                    break;
                case "TwinCAT UM (x64)":
                    lSafetyPlcExtLibraryFileName += "X64";
                    lHelperLibFileName += "X64";
                    lFloatLibFileName += "X64";
                    lCephesSingleLibFileName += "X64";
                    lContentTemplate = mContentTemplateX64;
                    break;
                default:
                    throw new NotImplementedException();
            }
            lSafetyPlcExtLibraryFileName += ".lib";
            lHelperLibFileName += ".lib";
            lFloatLibFileName += ".lib";
            lCephesSingleLibFileName += ".lib";
            string sRunTimeLibDir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path))),
                "Common",
                "Toolsets",
                toolset);
            lSafetyPlcExtLibraryFileName = Path.Combine(sRunTimeLibDir, lSafetyPlcExtLibraryFileName);
            lHelperLibFileName = Path.Combine(sRunTimeLibDir, lHelperLibFileName);
            lFloatLibFileName = Path.Combine(sRunTimeLibDir, lFloatLibFileName);
            lCephesSingleLibFileName = Path.Combine(sRunTimeLibDir, lCephesSingleLibFileName);
            if (!File.Exists(lSafetyPlcExtLibraryFileName))
            {
                throw new FileNotFoundException();
            }
            if (!File.Exists(lHelperLibFileName))
            {
                throw new FileNotFoundException();
            }
            if (!File.Exists(lFloatLibFileName))
            {
                throw new FileNotFoundException();
            }
            if (!File.Exists(lCephesSingleLibFileName))
            {
                throw new FileNotFoundException();
            }
            string lHelperLibraryModule = "";
            if (mBuildHelperModule)
            {
                lHelperLibraryModule = "HELPER_LIB_MODULE;";
                lHelperLibFileName = "";
                lFloatLibFileName = "";
                lCephesSingleLibFileName = "";
            }
            else if (mBuildFloatLibModule)
            {
                lHelperLibraryModule = "FLOAT_LIB_MODULE;";
                lFloatLibFileName = "";
                lCephesSingleLibFileName = "";
            }
            else if (mBuildCephesSingleLibModule)
            {
                lHelperLibraryModule = "CEPHES_SINGLE_LIB_MODULE;";
                lCephesSingleLibFileName = "";
            }
            string sCodedDebugTrace = "";
            if (mCodedDebugTrace)
            {
                sCodedDebugTrace = "ENABLE_CODED_DEBUG_TRACE;";
            }
            string sUseLambdas = "";
            if (mUseLambdas)
            {
                sUseLambdas = "ENABLE_LAMBDA_EXPRESSIONS;";
            }
            string sRedundantTypeCasts = "";
            if (mRedundantTypecasts)
            {
                sRedundantTypeCasts = "ALLOW_REDUNDANT_TYPE_CASTS;";
            }
            mContentCache = string.Format(lContentTemplate, lSafetyPlcExtLibraryFileName, lHelperLibFileName, lHelperLibraryModule, sCodedDebugTrace, sUseLambdas, sRedundantTypeCasts, lChkStkLib, lFloatLibFileName, lCephesSingleLibFileName);
            return mContentCache;
        }
    }
}
