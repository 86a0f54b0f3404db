namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation 
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Reflection;
    using EnvDTE;
    using EnvDTE80;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using System.Security.Cryptography;

	public class TemplateContentRenderer {
		private Dictionary<string, string> mSymbolDictionary;

		public TemplateContentRenderer(string groupName = "NO_GROUP_NAME_PROVIDED") {
			mSymbolDictionary = new Dictionary<string, string>();
			mSymbolDictionary.Add("GROUP_NAME", groupName);
			mSymbolDictionary.Add("CREATION_DATE", DateTime.Now.ToString("yyyy-MM-dd"));
		}

		public void AddSymbol(string key, string value) {
			mSymbolDictionary.Add(key, value);
		}

		public string RenderString(String input) {
			foreach (var s in mSymbolDictionary.Keys) {
				input = input.Replace("[!output " + s + "]", mSymbolDictionary[s]);
			}

			return input;
		}

	}

	public class ExtendedSafetyBuildCodedProj {
	    private static string mContentCache = null;
        // extended build configuration
	    public static bool mBuildHelperModule = false;
	    public static bool mBuildFloatLibModule = false;
        public static bool mBuildCephesSingleLibModule = false;
        public static bool mCodedDebugTrace = false;
        public static bool mCodedRTMEventLog = false;
        public static bool mUseLambdas = false;
        public static bool mRedundantTypecasts = false;
        public static bool mNewUint32Ops = false;

        private static string mContentTemplateWin32 => @"﻿<?xml version=""1.0"" encoding=""utf-8""?>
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
              <PreprocessorDefinitions>{2}{3}{4}{5}{9}{10};WIN32;NDEBUG;_WINDOWS;_USRDLL;SAFEUSERAPPLICATIONCODED_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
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

        private static string mContentTemplateX64 => @"﻿<?xml version=""1.0"" encoding=""utf-8""?>
        <Project DefaultTargets=""Build"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
          <ItemGroup Label=""ProjectConfigurations"">
            <ProjectConfiguration Include=""Release|x64"">
              <Configuration>Release</Configuration>
              <Platform>x64</Platform>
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
          <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Release|x64'"" Label=""Configuration"">
            <ConfigurationType>DynamicLibrary</ConfigurationType>
            <UseDebugLibraries>false</UseDebugLibraries>
            <WholeProgramOptimization>false</WholeProgramOptimization>
            <CharacterSet>Unicode</CharacterSet>
            <UseOfMfc>Static</UseOfMfc>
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
              <PreprocessorDefinitions>{2}{3}{4}{5}{9}{10};WIN32;NDEBUG;_WINDOWS;_USRDLL;SAFEUSERAPPLICATIONCODED_EXPORTS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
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

        public static string GetContent(string configPlatform, string configName, string toolset) {
            string sdkLibFolder = Path.Combine(
                                    Path.GetDirectoryName(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path))),
                                    "Common",
                                    "Toolsets",
                                    toolset);

            string safetyPLCLib = "TwinCATSafetyPLCExtLibrary";
            string safetySafeHelperLib = "PrivalixSafeHelperLibRuntime";
            string safetySafeFloatLib = "PrivalixSafeFloatLibRuntime";
            string safetyCephesSingleLib = "PrivalixCephesSingleLibRuntime";
            string platformLibSetup = String.Empty;
            string libChkstk = "";

            if (configPlatform.Equals("TwinCAT RT (x86)")) {
                safetyPLCLib += "W32";
                safetySafeHelperLib += "W32";
                safetySafeFloatLib += "W32";
                safetyCephesSingleLib += "W32";

                platformLibSetup = mContentTemplateWin32;
                libChkstk = Path.Combine(Privalix.TwinCAT.XAE.Vsx.TcRegistry.GetCurrentInstallDir(), "sdk\\Lib\\TwinCAT RT (x86)\\TcChkStk.lib;");
            } else if (configPlatform.Equals("TwinCAT RT (x64)")) {
                safetyPLCLib += "X64";
                safetySafeHelperLib += "X64";
                safetySafeFloatLib += "X64";
                safetyCephesSingleLib += "X64";

                platformLibSetup = mContentTemplateX64;
                libChkstk = Path.Combine(Privalix.TwinCAT.XAE.Vsx.TcRegistry.GetCurrentInstallDir(), "sdk\\Lib\\TwinCAT RT (x64)\\TcChkStk.lib;");
            } else if (configPlatform.Equals("TwinCAT UM (x86)")) {
                safetyPLCLib += "W32";
                safetySafeHelperLib += "W32";
                safetySafeFloatLib += "W32";
                safetyCephesSingleLib += "W32";

                platformLibSetup = mContentTemplateWin32;
            } else if (configPlatform.Equals("TwinCAT UM (x64)")) {
                safetyPLCLib += "X64";
                safetySafeHelperLib += "X64";
                safetySafeFloatLib += "X64";
                safetyCephesSingleLib += "X64";

                platformLibSetup = mContentTemplateX64;
            } else {
                throw new NotImplementedException();
            }
            safetyPLCLib += ".lib";
            safetySafeHelperLib += ".lib";
            safetySafeFloatLib += ".lib";
            safetyCephesSingleLib += ".lib";

            safetyPLCLib = Path.Combine(sdkLibFolder, safetyPLCLib);
            safetySafeHelperLib = Path.Combine(sdkLibFolder, safetySafeHelperLib);
            safetySafeFloatLib = Path.Combine(sdkLibFolder, safetySafeFloatLib);
            safetyCephesSingleLib = Path.Combine(sdkLibFolder, safetyCephesSingleLib);

            if (!File.Exists(safetyPLCLib))
                throw new FileNotFoundException();

            if (!File.Exists(safetySafeHelperLib))
                throw new FileNotFoundException();

            if (!File.Exists(safetySafeFloatLib))
                throw new FileNotFoundException();

            if (!File.Exists(safetyCephesSingleLib))
                throw new FileNotFoundException();

            string libModule = "";
            if (mBuildHelperModule) {
                // Build code with HELPER_LIB_MODULE defined: therefore exclude some libraries from linking
                // => do not use any help libs
                libModule = "HELPER_LIB_MODULE;";
                safetySafeHelperLib = "";
                safetySafeFloatLib = "";
                safetyCephesSingleLib = "";
            } else if (mBuildFloatLibModule) {
                // Build code with FLOAT_LIB_MODULE defined: therefore exclude some libraries from linking
                // => use help lib, but not the safe float lib
                libModule = "FLOAT_LIB_MODULE;";
                safetySafeFloatLib = "";
                safetyCephesSingleLib = "";
            } else if (mBuildCephesSingleLibModule) {
                // Build code with CEPHES_SINGLE_LIB_MODULE defined: therefore exclude some libraries from linking
                // => use help and safe float lib, but not the cephes single lib
                libModule = "CEPHES_SINGLE_LIB_MODULE;";
                safetyCephesSingleLib = "";
            }
            string customDefinition = "";
            if (mCodedDebugTrace)
                customDefinition = "ENABLE_CODED_DEBUG_TRACE;";
            string rtmEventLogDefinition = "";
            if (mCodedRTMEventLog)
                rtmEventLogDefinition = "ENABLE_CODED_RTM_LOG;";
            string lambdaDefinition = "";
            if (mUseLambdas)
                lambdaDefinition = "ENABLE_LAMBDA_EXPRESSIONS;";
            string redundantTypecastDefinition = "";
            if (mRedundantTypecasts)
                redundantTypecastDefinition = "ALLOW_REDUNDANT_TYPE_CASTS;";
            string uint32Definition = "";
            if (mNewUint32Ops) {
                uint32Definition = "";
            } else {
                uint32Definition = "USE_DEPRECATED_UINT32_IMPLEMENTATION;";
            }
            mContentCache = String.Format(platformLibSetup, safetyPLCLib, safetySafeHelperLib, libModule, customDefinition, lambdaDefinition, redundantTypecastDefinition, libChkstk, safetySafeFloatLib, safetyCephesSingleLib, rtmEventLogDefinition, uint32Definition);
            return mContentCache;
        }
    }
}
