using System;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Project;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Pairs a header file and a source file, each with the project CRC taken at transformation
    /// start, with the coding object used to transform them.
    /// </summary>
    public class TransformationBundle
    {
        // Item1: File path of a  c header file which should be transformed
        // Item2: CRC sum of project file at transformation start
        public Tuple<Microsoft.VisualStudio.Project.FileNode,uint> HeaderFileTuple;

        // Item1: File path of a  ABC source file which should be transformed
        // Item2: CRC sum of project file at transformation start
        public Tuple<Microsoft.VisualStudio.Project.FileNode, uint> SourceFileTuple;

        public CodingTransformationObject CodingTransformationObject { get; set; }
    }
}
