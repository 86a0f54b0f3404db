namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating {
    public class ProjectDTSCodedTemplate {

        public static string PreambleFileContent = "////////////////////////////////////////////////////////////////////////////////\r\n//! \\file       ProjectDTSCoded.h\r\n//! \\brief      Header file containing definitions of project-level data types\r\n//! \\authors    TwinCAT 3 Safety Editor\r\n//! \\copyright  Example Automation, Sample Street 1, 00000 Sampletown\r\n//! \\attention  This file was auto-generated for build. DO NOT EDIT manually!\r\n////////////////////////////////////////////////////////////////////////////////\r\n#pragma once\r\n\r\n#include \"ExtDepend.h\"\r\n\r\n";

        public static string PostambleFileContent = "";

        public static string LutCommentPreamble = "/* ";

        public static string LutCommentPostamble = "*/";

        public static string LutPreamble = "";

        public static string LutPostamble = "\r\n";
    }
}
