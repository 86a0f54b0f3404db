/*
 * Holds the fixed CRC parameters shared by the project-file CRC types: a generator polynomial, an
 * initial value of zero, UTF-8 as text encoding and one prebuilt name dictionary. The static
 * constructor sets the encoding first and then fills the dictionary, picking the table of entries
 * that matches the encoding's web name. ProjectFileCrcAccumulator hands GeneratorPolynomial to its
 * base, ProjectFileCrcReaderSettings takes Encoding, and ProjectFileCrcWriterSettings passes the
 * same CrcDictionary instance to every writer settings object it creates. The polynomial and
 * initial value are getters over literals, and the two static fields are assigned only in the
 * static constructor.
 */
using System;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UInt32BasedSerialization
{
    /// <summary>
    /// Basic Crc settings for safety project files.
    /// </summary>
    public static class ProjectFileCrcSettings
    {
        //-----------------------------------------------------------------
        /// Attributes

        /// <summary>
        /// Specifies the generator polynomial. Uses CRC-32. This constant value must not be changed, whithout a program-update.
        /// </summary>
        public static uint GeneratorPolynomial
        {
            // ProjectFileCrcAccumulator passes this value to its base, and the static constructor
            // uses it to build the dictionary, so both use one polynomial. 0x04C11DB7 is the
            // normal, non-reflected form of the CRC-32 generator named in the summary. Because the
            // getter returns a literal, it gives the same value on every call and can safely be
            // read inside the static constructor before any field is assigned.
            get { return 0x04C11DB7; }
        }

        /// <summary>
        /// Specifies the initial value. This constant value must not be changed, whithout a program-update.
        /// </summary>
        public static uint InitialValue
        {
            // Only the dictionary receives this seed here. The accumulator constructor passes just
            // the polynomial to its base and does not use this property.
            get { return 0x00000000; }
        }

        /// <summary>
        /// Specifies the encoding. This constant value must not be changed, whithout a program-update.
        /// </summary>
        public static Encoding Encoding
        {
            // This getter reads a static field rather than a literal, so it yields null until the
            // static constructor has assigned mEncoding. That is why the encoding is set before
            // the dictionary is built. ProjectFileCrcReaderSettings passes this value to its base
            // together with a new accumulator.
            get { return mEncoding; }
        }

        /// <summary>
        /// Specifies the Crc dictionary. This constant value must not be changed, whithout a program-update.
        /// </summary>
        public static ProjectFileCrcDictionary CrcDictionary
        {
            // A single instance is created in the static constructor and returned on every read.
            // ProjectFileCrcWriterSettings passes this same object to each writer settings it
            // builds, so entries added below are seen by every writer. Since a static constructor
            // finishes before any member of the class is first used, callers never see the
            // dictionary before its entries are added. Which entries it holds depends on the
            // encoding branch taken.
            get { return mCrcDictionary; }
        }

        /// <summary>
        /// Backing field of <see cref="CrcDictionary"/>.
        /// </summary>
        private static ProjectFileCrcDictionary mCrcDictionary;

        /// <summary>
        /// Backing field of <see cref="Encoding"/>.
        /// </summary>
        private static Encoding mEncoding;

        /// <summary>
        /// Static constructor.
        /// Initializes the CrcDictionary.
        /// </summary>
        static ProjectFileCrcSettings()
        {
            // This must come first: the next line reads the Encoding property, which returns this
            // field. If the two lines were swapped, the dictionary would be built with a null
            // encoding. Encoding.UTF8 reports the WebName "utf-8", so with this assignment the
            // first branch below is the one taken.
            mEncoding = Encoding.UTF8;
            // The dictionary is created before the branch so the Add calls have a target. It gets
            // the same polynomial, zero seed and encoding that the properties above return. If the
            // encoding's web name matches neither branch below, the dictionary keeps no added
            // entries.
            mCrcDictionary = new ProjectFileCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);

            // The entry table is chosen by the encoding's web name, compared ordinally and
            // ignoring case, so "UTF-8" would match as well. Each Add passes a name, the uint
            // repeated in the comment above it, and a number that in this branch is eight times
            // the name's character count. For example, "Project" has 7 characters and 56, and "Id"
            // has 2 and 16. In the "utf-16" branch the same names carry other uint values, and for
            // "Project" the third figure is 112, twice the one here.
            if (string.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // 549047588
                mCrcDictionary.Add("Project"                    , 549047588u, 56);
                // 898759171
                mCrcDictionary.Add("PropertyGroup"              , 898759171u, 104);
                // 1839031165
                mCrcDictionary.Add("Configuration"              , 1839031165u, 104);
                // 3496231906
                mCrcDictionary.Add("SchemaVersion"              , 3496231906u, 104);
                // 1731142603
                mCrcDictionary.Add("ProjectGuid"                , 1731142603u, 88);
                // 3615027970
                mCrcDictionary.Add("OutputType"                 , 3615027970u, 80);
                // 1069509716
                mCrcDictionary.Add("RootNamespace"              , 1069509716u, 104);
                // 2559252533
                mCrcDictionary.Add("AssemblyName"               , 2559252533u, 96);
                // 759853523
                mCrcDictionary.Add("FileUpgradeFlags"           , 759853523u, 128);
                // 578618575
                mCrcDictionary.Add("UpgradeBackupLocation"      , 578618575u, 168);
                // 895671537
                mCrcDictionary.Add("OldToolsVersion"            , 895671537u, 120);
                // 3928977391
                mCrcDictionary.Add("TargetSystem"               , 3928977391u, 96);
                // 2854990047
                mCrcDictionary.Add("ProgrammingLanguage"        , 2854990047u, 152);
                // 3056712407
                mCrcDictionary.Add("Worker"                     , 3056712407u, 48);
                // 2087512854
                mCrcDictionary.Add("IntProjName"                , 2087512854u, 88);
                // 1544216873
                mCrcDictionary.Add("NextSdsId"                  , 1544216873u, 72);
                // 147911612
                mCrcDictionary.Add("DebugSymbols"               , 147911612u, 96);
                // 3425416245
                mCrcDictionary.Add("OutputPath"                 , 3425416245u, 80);
                // 147362151
                mCrcDictionary.Add("EnableUnmanagedDebugging"   , 147362151u, 192);
                // 1007768650
                mCrcDictionary.Add("CodeAnalysisRuleSet"        , 1007768650u, 152);
                // 3391142901
                mCrcDictionary.Add("ItemGroup"                  , 3391142901u, 72);
                // 469628268
                mCrcDictionary.Add("None"                       , 469628268u, 32);
                // 923599450
                mCrcDictionary.Add("DependentUpon"              , 923599450u, 104);
                // 3071709719
                mCrcDictionary.Add("Visible"                    , 3071709719u, 56);
                // 3733425984
                mCrcDictionary.Add("Folder"                     , 3733425984u, 48);
                // 1298586171
                mCrcDictionary.Add("DefaultTargets"             , 1298586171u, 112);
                // 34171203
                mCrcDictionary.Add("xmlns"                      , 34171203u, 40);
                // 6461428
                mCrcDictionary.Add("ToolsVersion"               , 6461428u, 96);
                // 798405559
                mCrcDictionary.Add("Condition"                  , 798405559u, 72);
                // 979578268
                mCrcDictionary.Add("Include"                    , 979578268u, 56);
                // 2173567308
                mCrcDictionary.Add("SccProjectName"             , 2173567308u, 112);
                // 1665509642
                mCrcDictionary.Add("SccProvider"                , 1665509642u, 88);
                // 3922462833
                mCrcDictionary.Add("SccAuxPath"                 , 3922462833u, 80);
                // 577666753
                mCrcDictionary.Add("SccLocalPath"               , 577666753u, 96);
                // 1562455925
                mCrcDictionary.Add("SPlcProjVersion"            , 1562455925u, 120);
                // 1660954005
                mCrcDictionary.Add("Name"                       , 1660954005u, 32);
                // 4148513978
                mCrcDictionary.Add("SortMode"                   , 4148513978u, 64);
                // 3559605938
                mCrcDictionary.Add("SafeAddressVerification"    , 3559605938u, 184);
                // 6510635
                mCrcDictionary.Add("FbInPortActivationVerification", 6510635u, 240);
                // 1317578371
                mCrcDictionary.Add("IsNewCreated"               , 1317578371u, 96);
                // 3531411500
                mCrcDictionary.Add("AliasDeviceAutoLinkingVerification", 3531411500u, 272);
                // 2153278566
                mCrcDictionary.Add("DocuEditor"                 , 2153278566u, 80);
                // 3977715260
                mCrcDictionary.Add("PlotDate"                   , 3977715260u, 64);
                // 2539008732
                mCrcDictionary.Add("CompanyName"                , 2539008732u, 88);
                // 610967204
                mCrcDictionary.Add("CompanyLogo"                , 610967204u, 88);
                // 1010802741
                mCrcDictionary.Add("FbPerPage"                  , 1010802741u, 72);
                // 147262931
                mCrcDictionary.Add("AddProjectVersionHistoryPages", 147262931u, 232);
                // 2819190316
                mCrcDictionary.Add("AddCustomPages"             , 2819190316u, 112);
                // 2632073743
                mCrcDictionary.Add("TextBox"                    , 2632073743u, 56);
                // 975497455
                mCrcDictionary.Add("ProjectExtensions"          , 975497455u, 136);
                // 776611618
                mCrcDictionary.Add("DocumentationProperty"      , 776611618u, 168);
                // 668627402
                mCrcDictionary.Add("ProjectVersionHistories"    , 668627402u, 184);
                // 2412140920
                mCrcDictionary.Add("ProjectVersionHistory"      , 2412140920u, 168);
                // 1207678084
                mCrcDictionary.Add("HistoryDate"                , 1207678084u, 88);
                // 2886939593
                mCrcDictionary.Add("Version"                    , 2886939593u, 56);
                // 2505018127
                mCrcDictionary.Add("HistoryEditor"              , 2505018127u, 104);
                // 831016233
                mCrcDictionary.Add("Description"                , 831016233u, 88);
                // 994980638
                mCrcDictionary.Add("UserFbLibraryReference"     , 994980638u, 176);
                // 77585974
                mCrcDictionary.Add("Company"                    , 77585974u, 56);
                // 2796969609
                mCrcDictionary.Add("Id"                         , 2796969609u, 16);
                // 81947505
                mCrcDictionary.Add("Crc"                        , 81947505u, 24);
                // 2260289447
                mCrcDictionary.Add("AddUserAdministrationPages" , 2260289447u, 208);
                // 1619187314
                mCrcDictionary.Add("AddMultiSettingDocuments"   , 1619187314u, 192);
                // 4262110828
                mCrcDictionary.Add("AddHashValueTablePages"     , 4262110828u, 176);
            }
            else if (string.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // 4149172296
                mCrcDictionary.Add("Project"                    , 4149172296u, 112);
                // 2949558306
                mCrcDictionary.Add("PropertyGroup"              , 2949558306u, 208);
                // 1684860312
                mCrcDictionary.Add("Configuration"              , 1684860312u, 208);
                // 2129583379
                mCrcDictionary.Add("SchemaVersion"              , 2129583379u, 208);
                // 1063867925
                mCrcDictionary.Add("ProjectGuid"                , 1063867925u, 176);
                // 1175653367
                mCrcDictionary.Add("OutputType"                 , 1175653367u, 160);
                // 3015380729
                mCrcDictionary.Add("RootNamespace"              , 3015380729u, 208);
                // 4056566183
                mCrcDictionary.Add("AssemblyName"               , 4056566183u, 192);
                // 1625006092
                mCrcDictionary.Add("FileUpgradeFlags"           , 1625006092u, 256);
                // 3961346960
                mCrcDictionary.Add("UpgradeBackupLocation"      , 3961346960u, 336);
                // 1325980098
                mCrcDictionary.Add("OldToolsVersion"            , 1325980098u, 240);
                // 3625063946
                mCrcDictionary.Add("TargetSystem"               , 3625063946u, 192);
                // 3445841017
                mCrcDictionary.Add("ProgrammingLanguage"        , 3445841017u, 304);
                // 389570178
                mCrcDictionary.Add("Worker"                     , 389570178u, 96);
                // 3204893698
                mCrcDictionary.Add("IntProjName"                , 3204893698u, 176);
                // 1535306980
                mCrcDictionary.Add("NextSdsId"                  , 1535306980u, 144);
                // 1306773154
                mCrcDictionary.Add("DebugSymbols"               , 1306773154u, 192);
                // 584330173
                mCrcDictionary.Add("OutputPath"                 , 584330173u, 160);
                // 1247816357
                mCrcDictionary.Add("EnableUnmanagedDebugging"   , 1247816357u, 384);
                // 3018033185
                mCrcDictionary.Add("CodeAnalysisRuleSet"        , 3018033185u, 304);
                // 3591625222
                mCrcDictionary.Add("ItemGroup"                  , 3591625222u, 144);
                // 1662119385
                mCrcDictionary.Add("None"                       , 1662119385u, 64);
                // 1056263371
                mCrcDictionary.Add("DependentUpon"              , 1056263371u, 208);
                // 2451943781
                mCrcDictionary.Add("Visible"                    , 2451943781u, 112);
                // 1399417266
                mCrcDictionary.Add("Folder"                     , 1399417266u, 96);
                // 2134452980
                mCrcDictionary.Add("DefaultTargets"             , 2134452980u, 224);
                // 3539013383
                mCrcDictionary.Add("xmlns"                      , 3539013383u, 80);
                // 2157567704
                mCrcDictionary.Add("ToolsVersion"               , 2157567704u, 192);
                // 4167426472
                mCrcDictionary.Add("Condition"                  , 4167426472u, 144);
                // 473011173
                mCrcDictionary.Add("Include"                    , 473011173u, 112);
                // 3563462204
                mCrcDictionary.Add("SccProjectName"             , 3563462204u, 224);
                // 1715730287
                mCrcDictionary.Add("SccProvider"                , 1715730287u, 176);
                // 4073107135
                mCrcDictionary.Add("SccAuxPath"                 , 4073107135u, 160);
                // 1710738044
                mCrcDictionary.Add("SccLocalPath"               , 1710738044u, 192);
                // 3676945691
                mCrcDictionary.Add("SPlcProjVersion"            , 3676945691u, 240);
                // 2161515367
                mCrcDictionary.Add("Name"                       , 2161515367u, 64);
                // 3078892717
                mCrcDictionary.Add("SortMode"                   , 3078892717u, 128);
                // 3732090525
                mCrcDictionary.Add("SafeAddressVerification"    , 3732090525u, 368);
                // 29750170
                mCrcDictionary.Add("FbInPortActivationVerification", 29750170u, 480);
                // 360177826
                mCrcDictionary.Add("IsNewCreated"               , 360177826u, 192);
                // 3957222351
                mCrcDictionary.Add("AliasDeviceAutoLinkingVerification", 3957222351u, 544);
                // 3536832331
                mCrcDictionary.Add("DocuEditor"                 , 3536832331u, 160);
                // 2889453929
                mCrcDictionary.Add("PlotDate"                   , 2889453929u, 128);
                // 2876045199
                mCrcDictionary.Add("CompanyName"                , 2876045199u, 176);
                // 4040517445
                mCrcDictionary.Add("CompanyLogo"                , 4040517445u, 176);
                // 3698653200
                mCrcDictionary.Add("FbPerPage"                  , 3698653200u, 144);
                // 280886154
                mCrcDictionary.Add("AddProjectVersionHistoryPages", 280886154u, 464);
                // 2281658581
                mCrcDictionary.Add("AddCustomPages"             , 2281658581u, 224);
                // 3807771414
                mCrcDictionary.Add("TextBox"                    , 3807771414u, 112);
                // 2087773699
                mCrcDictionary.Add("ProjectExtensions"          , 2087773699u, 272);
                // 2767839817
                mCrcDictionary.Add("DocumentationProperty"      , 2767839817u, 336);
                // 898870195
                mCrcDictionary.Add("ProjectVersionHistories"    , 898870195u, 368);
                // 2024057060
                mCrcDictionary.Add("ProjectVersionHistory"      , 2024057060u, 336);
                // 1365673079
                mCrcDictionary.Add("HistoryDate"                , 1365673079u, 176);
                // 2418185452
                mCrcDictionary.Add("Version"                    , 2418185452u, 112);
                // 3967078511
                mCrcDictionary.Add("HistoryEditor"              , 3967078511u, 208);
                // 1021401513
                mCrcDictionary.Add("Description"                , 1021401513u, 176);
                // 2343666119
                mCrcDictionary.Add("UserFbLibraryReference"     , 2343666119u, 352);
                // 3901460718
                mCrcDictionary.Add("Company"                    , 3901460718u, 112);
                // 3495291179
                mCrcDictionary.Add("Id"                         , 3495291179u, 32);
                // 2651312733
                mCrcDictionary.Add("Crc"                        , 2651312733u, 48);
                // 525558187
                mCrcDictionary.Add("AddUserAdministrationPages" , 525558187u, 416);
                // 3036741935
                mCrcDictionary.Add("AddMultiSettingDocuments"   , 3036741935u, 384);
                // 4210
                mCrcDictionary.Add("AddHashValueTablePages"     , 0x00001072, 176);
            }
        }
    }
}
