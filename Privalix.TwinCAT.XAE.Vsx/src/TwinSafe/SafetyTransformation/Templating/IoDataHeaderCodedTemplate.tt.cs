namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating {
    internal class IoDataHeaderCodedTemplate {

public static string PreambleFileContent {get {return "///////////////////////////////////////////////////////////////////////////////\r\n//! \\file       [!output GROUP_NAME]IoDataCoded.h\r\n//! \\brief      Header file containing struct definitions for I/O alias devices\r\n//! \\ingroup    [!output GROUP_NAME]\r\n//! \\authors    TwinCAT 3 Safety Editor\r\n//! \\attention  This file was auto-generated for build. Do NOT edit manually!\r\n///////////////////////////////////////////////////////////////////////////////\r\n#pragma once\r\n\r\n#include \"SafeModuleHelper.h\"\r\n#include \"CodedType.h\"\r\n\r\nNAMESPACE([!output GROUP_NAME]Coded)\r\n{\r\n";}}
public static string PostambleFileContent {get {return "\r\n    //extern VOID InitCodedModule();\r\n}\r\n\r\nNAMESPACE([!output GROUP_NAME])\r\n{\r\n    //! Reference to header file FCS symbol defined in uncoded object\r\n    extern UINT32 H_CRC32_[!output HEADER_FILE_CRC];\r\n    //! Reference to implementation file FCS symbol defined in uncoded object\r\n    extern UINT32 CPP_CRC32_[!output SOURCE_FILE_CRC];\r\n#if !defined(HELPER_LIB_MODULE) && !defined(FLOAT_LIB_MODULE) && !defined (CEPHES_SINGLE_LIB_MODULE)\r\n    //! Entry point of the safe module DLL being called during LoadLibrary()\r\n    BOOL __stdcall DllMain(VOID *hinstDLL, UINT32 fdwReason, VOID *lpvReserved)\r\n    {\r\n        // Set the actual CRC values to be queried by safe runtime at start up\r\n        H_CRC32_[!output HEADER_FILE_CRC] = 0x[!output HEADER_FILE_CRC];\r\n        CPP_CRC32_[!output SOURCE_FILE_CRC] = 0x[!output SOURCE_FILE_CRC];\r\n\r\n        return true;\r\n    }\r\n#endif\r\n}\r\n";}}
        public static string StandardInputsPreamble = "\r\n\t//! Struct providing input data of the corresponding standard alias devices\r\n\tstruct StandardInputs\r\n\t{";

        public static string StandardInputsPostamble = "\r\n\t};";

        public static string StandardOutputsPreamble = "\r\n\r\n\t//! Struct storing output data for the corresponding standard alias devices\r\n\tstruct StandardOutputs\r\n    {";

        public static string StandardOutputsPostamble = "\r\n\t};";

        public static string SafetyInputsPreamble = "\r\n\r\n\t//! Struct providing input data of the corresponding safety alias devices\r\n\tstruct SafetyInputs\r\n\t{";

        public static string SafetyInputsPostamble = "\r\n\t};";

        public static string SafetyOutputsPreamble = "\r\n\r\n\t//! Struct storing output data for the corresponding safety alias devices\r\n\tstruct SafetyOutputs\r\n\t{";

        public static string SafetyOutputsPostamble = "\r\n\t};";

        public static string TSGExchangeDataPreamble = "\r\n\r\n    //! Struct storing the TwinSAFE group exchange data\r\n\tstruct TSGData\r\n\t{";

        public static string TSGExchangeDataPostamble = "\r\n\t};";


    }
}
