/*
 * Builds the text of the MSBuild C++ static-library project for a group's uncoded side. GetContent
 * maps the configuration platform name to an MSBuild platform and an object folder prefix, then
 * fills the three numbered slots of a fixed template. The [!output GROUP_NAME] markers contain no
 * braces, so String.Format leaves them as they are.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    using System;

    /// <summary>
    /// MSBuild project of the uncoded side of a group: compiles the group's own source and
    /// ExtDepend.cpp into $(Configuration)\ (x64\$(Configuration)\ for x64), where the coded project
    /// (ExtendedSafetyBuildCodedProj) links their objects.
    /// </summary>
    public class ExtendedSafetyBuildUncodedProj {
        // {0}: project platform, {1}: configuration, {2}: folder of the platform's objects
        private static string mContentTemplate => @"<?xml version=""1.0"" encoding=""utf-8""?>
        <Project DefaultTargets=""Build"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
          <ItemGroup Label=""ProjectConfigurations"">
            <ProjectConfiguration Include=""{1}|{0}"">
              <Configuration>{1}</Configuration>
              <Platform>{0}</Platform>
            </ProjectConfiguration>
          </ItemGroup>
          <ItemGroup>
            <ClCompile Include=""[!output GROUP_NAME].cpp"" />
            <ClCompile Include=""ExtDepend.cpp"" />
          </ItemGroup>
          <PropertyGroup Label=""Globals"">
            <Keyword>Win32Proj</Keyword>
            <RootNamespace>SafeUserApplication</RootNamespace>
          </PropertyGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.Default.props"" />
          <PropertyGroup Label=""Configuration"">
            <ConfigurationType>StaticLibrary</ConfigurationType>
            <UseDebugLibraries>false</UseDebugLibraries>
            <CharacterSet>Unicode</CharacterSet>
          </PropertyGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.props"" />
          <PropertyGroup>
            <IntDir>{2}$(Configuration)\</IntDir>
            <TargetName>[!output GROUP_NAME]</TargetName>
          </PropertyGroup>
          <ItemDefinitionGroup>
            <ClCompile>
              <PrecompiledHeader>NotUsing</PrecompiledHeader>
              <PreprocessorDefinitions>NDEBUG;_WINDOWS;%(PreprocessorDefinitions)</PreprocessorDefinitions>
              <AdditionalIncludeDirectories>.;..\Header Files;..\..\Build</AdditionalIncludeDirectories>
              <RuntimeLibrary>MultiThreadedDLL</RuntimeLibrary>
              <StructMemberAlignment>1Byte</StructMemberAlignment>
            </ClCompile>
          </ItemDefinitionGroup>
          <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.targets"" />
        </Project>";

        /// <summary>
        /// The platforms are those of ExtendedSafetyBuildCodedProj.GetContent; any other throws
        /// NotImplementedException. The toolset is given to MSBuild on its command line.
        /// </summary>
        public static string GetContent(string configPlatform, string configName, string toolset) {
            string platform;
            // Stays empty for Win32, so IntDir becomes $(Configuration)\; only x64 adds the x64\
            // prefix.
            string objectFolder = string.Empty;
            // The names must match exactly, case included; a null configPlatform throws
            // NullReferenceException here.
            if (configPlatform.Equals("TwinCAT RT (x86)") || configPlatform.Equals("TwinCAT UM (x86)")) {
                // The RT and UM variants of a bitness give the same MSBuild platform, so they
                // produce identical projects.
                platform = "Win32";
            } else if (configPlatform.Equals("TwinCAT RT (x64)") || configPlatform.Equals("TwinCAT UM (x64)")) {
                platform = "x64";
                objectFolder = @"x64\";
            } else {
                // Any other platform name stops here, before any project text is built.
                throw new NotImplementedException();
            }

            // The configuration is always Release. For example, "TwinCAT UM (x64)" yields
            // ProjectConfiguration "Release|x64" and IntDir x64\$(Configuration)\, while "TwinCAT
            // RT (x86)" yields "Release|Win32" and $(Configuration)\.
            return String.Format(mContentTemplate, platform, "Release", objectFolder);
        }
    }
}
