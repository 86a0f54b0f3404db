namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating {
    public class ProjectLUTSUncodedTemplate {

        public static string PreambleFileContent = "////////////////////////////////////////////////////////////////////////////////\r\n//! \\file       ProjectLUTS.h\r\n//! \\brief      Header file containing definitions of the project lookup tables\r\n//! \\authors    TwinCAT 3 Safety Editor\r\n//! \\version    V1.2\r\n//! \\date       [!output CREATION_DATE]\r\n//! \\copyright  Example Automation, Sample Street 1, 00000 Sampletown\r\n//! \\attention  This file was auto-generated for build. DO NOT EDIT manually!\r\n////////////////////////////////////////////////////////////////////////////////\r\n#pragma once\r\n\r\n#include \"SafeModuleHelper.h\"\r\n\r\n#pragma optimize( \"\", off )\r\n";

        public static string PostambleFileContent = "#pragma optimize( \"\", on )\r\n";

        public static string LutCommentPreamble = "/* ";

        public static string LutCommentPostamble = "*/";

        public static string LutPreamble = "";

        public static string LutPostamble = "";
    }
}
