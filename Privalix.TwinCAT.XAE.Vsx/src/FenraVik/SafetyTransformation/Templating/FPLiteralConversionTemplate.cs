/*
 * Supplies four texts that together form a throwaway MSVC console project, which turns
 * floating-point literals into the compiler's own hex bit patterns. PreBuild.bat clears old
 * outputs. The project then compiles FloatLiterals.cpp, which #includes the CSV literal lists into
 * unions. PostBuild.bat runs the program and afterwards deletes the build folder and the CSV
 * inputs. FloatLiterals.csv must be in place before the build, while DoubleLiterals.csv is
 * optional and switches on the double path.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.FenraVik.SafetyTransformation.Templating
{
    public class FPLiteralConversionTemplate
    {
        /// <summary>
        /// Only the Debug|Win32 configuration is set up. When DoubleLiterals.csv exists,
        /// DefineConstants is set to /DDOUBLE and reaches the compiler through AdditionalOptions.
        /// The item names tie the other texts to fixed file names: FloatLiterals.cpp, PreBuild.bat
        /// and PostBuild.bat.
        /// </summary>
        public static string ProjectFileContent { get { return @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project DefaultTargets=""Build"" ToolsVersion=""4.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <ItemGroup Label=""ProjectConfigurations"">
    <ProjectConfiguration Include=""Debug|Win32"">
    </ProjectConfiguration>
  </ItemGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.Default.props"" />
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"" Label=""Configuration"">
    <ConfigurationType>Application</ConfigurationType>
  </PropertyGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.props"" />
  <PropertyGroup Condition=""Exists('DoubleLiterals.csv')"">
        <DefineConstants>/DDOUBLE</DefineConstants>
  </PropertyGroup>
  <ItemDefinitionGroup Condition=""'$(Configuration)|$(Platform)'=='Debug|Win32'"">
    <ClCompile>
        <AdditionalOptions>$(DefineConstants)</AdditionalOptions>
        </ClCompile>
    <Link>
      <SubSystem>Console</SubSystem>
    </Link>
    <PreBuildEvent>
      <Command>PreBuild.bat</Command>
    </PreBuildEvent>
    <PostBuildEvent>
      <Command>PostBuild.bat</Command>
    </PostBuildEvent>
  </ItemDefinitionGroup>
  <ItemGroup>
    <ClCompile Include=""FloatLiterals.cpp"" />
  </ItemGroup>
  <Import Project=""$(VCTargetsPath)\Microsoft.Cpp.targets"" />
</Project>
";
            }
        }

        public static string CppFileContent
        {
            get
            {
                // Each array starts with a 0 element so that an empty CSV still forms a valid
                // initializer, and the loops start at index 1 to skip it. For example, a CSV
                // holding 1.5f, 2.5f gives three elements, so sizeof(csvFloats)/4 is 3 and two
                // lines are written. main returns -1 or -2 when an output file cannot be opened or
                // a union is not 4 or 8 bytes wide.
                return @"////////////////////////////////////////////////////////////////////////////////
//! Program includes C/C++ floating-point literals generated as CSV input for
//! compiler-specific compile-time float value conversion. This is done to dump
//! corresponding bitstring representations at runtime to textual output files
//! with hexadecimal integer values matching the used compiler's interpretation.
//! Decides between single and double precision float literals. At least a file
//! named FloatLiterals.csv is expected generating a FloatLiterals.txt. If there
//! exists also a file named DoubleLiterals.csv the according MSBuild project
//! will automatically set the preprocessor flag DOUBLE in order to generate
//! both the FloatLiterals.txt and the DoubleLiterals.txt in a single run.
//! Simply invoke MSDBUILD.EXE in current folder in order to compile and run.
//! Assumes IEEE754 specific encoding of native C/C++ types float and double.
//! Assumes data models ILP32, LP64 or LLP64, so that native C/C++ type unsigned
//! int has a size of 32 bits and unsigned long long int has a size of 64 bits.
////////////////////////////////////////////////////////////////////////////////
#include <stdio.h>
union
{
    float f32;
    unsigned int u32;
} csvFloats [] =
{
    0, //!< Default element as CSV file can be empty
        #include ""FloatLiterals.csv""
};

# ifdef DOUBLE
            union
            {
                double f64;
                unsigned long long int u64;
            }
            csvDoubles [] =
{
                0, //!< Default element as CSV file can be empty
        #include ""DoubleLiterals.csv""
};
#endif

int main()
        {
            FILE* fp = fopen(""FloatLiterals.txt"", ""w"");
            int i;

            if ((fp == 0) || (sizeof(*csvFloats) != 4))
        return -1;
            for (i = 1; i < (sizeof(csvFloats) / 4); i++)
                fprintf(fp, ""%08X\n"", csvFloats[i].u32);
            fclose(fp);

# ifdef DOUBLE
            fp = fopen(""DoubleLiterals.txt"", ""w"");
            if ((fp == 0) || (sizeof(*csvDoubles) != 8))
        return -2;
            for (i = 1; i < (sizeof(csvDoubles) / 8); i++)
                fprintf(fp, ""%016llX\n"", csvDoubles[i].u64);
            fclose(fp);
#endif

            return 0;
        }
";
            }
        }

        /// <summary>
        /// Runs before compiling, and removes Debug and both .txt files so that no output from an
        /// earlier run is read as a fresh one.
        /// </summary>
        public static string PreBuildBatchFileContent { get { return @"@ECHO OFF
RMDIR /S /Q .\Debug
DEL FloatLiterals.txt
DEL DoubleLiterals.txt"; } }

        /// <summary>
        /// Runs after linking, so the program executes and writes the .txt files before Debug and
        /// the CSV inputs are deleted. Because the inputs are removed, the next run needs new CSV
        /// files.
        /// </summary>
        public static string PostBuildBatchFileContent { get { return @"@ECHO OFF
.\Debug\FloatLiterals.exe
RMDIR /S /Q .\Debug
DEL FloatLiterals.csv
DEL DoubleLiterals.csv
"; } }
    }
}
