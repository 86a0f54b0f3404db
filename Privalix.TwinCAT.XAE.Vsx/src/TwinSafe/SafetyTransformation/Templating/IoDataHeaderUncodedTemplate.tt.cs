namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating
{
    public class IoDataHeaderUncodedTemplate
    {
        public static string PreambleFileContent { get { return "////////////////////////////////////////////////////////////////////////////////\r\n//! \\file       [!output GROUP_NAME]IoData.h\r\n//! \\brief      Header file containing struct definitions for I/O alias devices\r\n//! \\ingroup    [!output GROUP_NAME]\r\n//! \\authors    TwinCAT 3 Safety Editor\r\n//! \\version    V1.2\r\n//! \\date       [!output CREATION_DATE]\r\n//! \\attention  This file was auto-generated for build. Do NOT edit manually!\r\n////////////////////////////////////////////////////////////////////////////////\r\n#pragma once\r\n\r\n#include \"SafeModuleHelper.h\"\r\n\r\nNAMESPACE([!output GROUP_NAME])\r\n{"; } }

        public static string StandardInputsPreamble = "\r\n\t#pragma region StandardInputAliasDevices\r\n\t//! Struct providing input data of the corresponding standard alias devices\r\n\tstruct StandardInputs\r\n\t{";

        public static string StandardInputsPostamble = "\r\n\t};\r\n\t#pragma endregion";

        public static string StandardOutputsPreamble = "\r\n\r\n\t#pragma region StandardOutputAliasDevices\r\n\t//! Struct storing output data for the corresponding standard alias devices\r\n\tstruct StandardOutputs\r\n\t{";

        public static string StandardOutputsPostamble = "\r\n\t};\r\n\t#pragma endregion";

        public static string SafetyInputsPreamble = "\r\n\r\n\t#pragma region SafetyInputAliasDevices\r\n\t//! Struct providing input data of the corresponding safety alias devices\r\n\tstruct SafetyInputs\r\n\t{";

        public static string SafetyInputsPostamble = "\r\n\t};\r\n\t#pragma endregion";

        public static string SafetyOutputsPreamble = "\r\n\r\n\t#pragma region SafetyOutputAliasDevices\r\n\t//! Struct storing output data for the corresponding safety alias devices\r\n\tstruct SafetyOutputs\r\n\t{";

        public static string SafetyOutputsPostamble = "\r\n\t};\r\n\t#pragma endregion";

        public static string TSGExchangeDataPreamble = "\r\n\r\n\t#pragma region TwinSafeGroupExchangeData\r\n\t//! Struct storing the TwinSAFE group exchange data\r\n\tstruct TSGData\r\n\t{";

        public static string TSGExchangeDataPostamble = "\r\n\t};\r\n\t#pragma endregion";

        public static string ProjectCRC32Definition = "\r\n\r\n\t//! Safety project FCS symbol\r\n\tSTATIC UINT32 PROJECT_CRC32_[!output PROJECT_CRC] = 0x[!output PROJECT_CRC];\r\n\tSTATIC UINT32 &PROJECT_CRC32 = PROJECT_CRC32_[!output PROJECT_CRC];\r\n\t";

        public static string PostambleFileContent = "};\r\n";
    }
}
