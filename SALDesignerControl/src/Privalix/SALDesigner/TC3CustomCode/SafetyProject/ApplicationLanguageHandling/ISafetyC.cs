/*
 * A named SafetyC source held as a list of lines, with an open flag and methods to read and write
 * the file content.
 */
using System;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    public interface ISafetyC
    {
        string Name { get; }
        Boolean IsOpen { get; }
        List<string> Content { get; }

        void ReadFileContent();
        void WriteFileContent();
    }
}
