/*
 * Configures an EK1960 target system on top of the shared EK1960-based logic and I/O
 * configuration, with its own verifier and online view. When the trimmed software version equals
 * FW_BUGFIX_MAPPINGCODESIZE, mapping data is hidden and publishing first loads data sets from a
 * bundled bin project. In that case the logic, input mapping and output mapping data sets are
 * downloaded, then the login and deletion data sets are published. After that the base publishing
 * runs. Clone copies the CRC values and shares the online view, but keeps the new verifier its
 * constructor bound to the clone.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using EnvDTE;
using EnvDTE80;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class TargetSystemConfigEK1960 : TargetSystemConfigLogicAndIOEK1960Based
    {
        /// <summary>
        /// Both constants are used only on the version-specific path: the firmware string is
        /// compared with the trimmed software version, and the bin file name is passed to
        /// ImportBinFile.
        /// </summary>
        const string FW_BUGFIX_MAPPINGCODESIZE = "03 (V01.11)";
        const string FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT = "PRJ_LOGICCTRL_Test38_EK1960.bin";

        protected class VerifierEK1960 : VerifierLogicAndIO
        {
            public VerifierEK1960(SafetyProjectNode spn, TargetSystemConfigEK1960 tscEK1960) : base(spn, tscEK1960) { }

            /// <summary>
            /// Returns Valid without checking when ShouldVerifyGroupRunInput is false; otherwise it
            /// calls the base overload with the value 1.
            /// </summary>
            protected override VerificationResult VerifyGroupRunInput(SafetyApplication sApp, SafetyFileNode safetyFileNode)
            {
                if (!ShouldVerifyGroupRunInput()) return VerificationResult.Valid;
                else
                    return VerifyGroupRunInput(sApp, safetyFileNode, 1);
            }
        }

        private VerifierEK1960 mVerifierEK1960;
        protected override VerifierSafetyPLC Verifier { get { return mVerifierEK1960; } }

        class OnlineViewEK1960 : OnlineViewEL6910
        {
            public OnlineViewEK1960(SafetyProjectNode spn) : base(spn) { }
        }

        private OnlineViewEK1960 mOnlineViewEK1960;
        public override OnlineViewSafetyPLC OnlineViewer { get { return mOnlineViewEK1960; } }

        protected override bool CanShowMappingData
        {
            // Trimming makes " 03 (V01.11) " equal the constant, so padding in the reported
            // version does not change the outcome.
            get { return SoftwareVersion.Trim() != FW_BUGFIX_MAPPINGCODESIZE; }
        }

        public TargetSystemConfigEK1960(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mVerifierEK1960 = new VerifierEK1960(mSafetyProjectNode, this);
            mOnlineViewEK1960 = new OnlineViewEK1960(mSafetyProjectNode);
        }

        public TargetSystemConfigEK1960(SafetyProjectNode spn) : base(spn)
        {
            mVerifierEK1960 = new VerifierEK1960(mSafetyProjectNode, this);
            mOnlineViewEK1960 = new OnlineViewEK1960(mSafetyProjectNode);
        }

        public override object Clone()
        {
            TargetSystemConfigEK1960 tsc = new TargetSystemConfigEK1960(FilePath, XmlDocument, mSafetyProjectNode);
            tsc.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC; //Since the mIntOnlineProjectCRC is only determined once when a project is loaded,
                                                                  //this value must also be copied when cloning (when the app enters online state).
            tsc.ProjectCrc = this.ProjectCrc;
            tsc.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;
            tsc.mOnlineViewEK1960 = mOnlineViewEK1960;

            return tsc;
        }

        protected override void PublishSafeLogicAndMappingDataSets(out bool logicResult, out bool mappingResult)
        {
            // Both results start as false, so every early return below reports failure and skips
            // base publishing.
            logicResult = false; mappingResult = false;
            if (!CanShowMappingData)
            {
                // If the importer is null, the preliminary downloads are skipped and base
                // publishing runs directly.
                BinFileImporter binFileImporter = ImportBinFile(TargetSystemConfigEK1960.FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT);
                if (binFileImporter != null)
                {
                    // Each download uses index 1, and the first non-zero status stops publishing.
                    // For example, a failed input mapping download stops before the output mapping
                    // download runs.
                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.Logic, 1, binFileImporter.LogicDataSets) != 0) return;
                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.InputMapping, 1, binFileImporter.InputMappingDataSets) != 0) return;
                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.OutputMapping, 1, binFileImporter.OutputMappingDataSets) != 0) return;
                    if (Publisher.PublishLoginDataSet() != 0) return;
                    if (Publisher.PublishDeletionDataSet() != 0) return;
                }
            }
            // Reached when the version differs from the constant, when the importer was null, or
            // when every preliminary step returned zero.
            base.PublishSafeLogicAndMappingDataSets(out logicResult, out mappingResult);
        }

    }
}
