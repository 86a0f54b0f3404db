/*
 * Configures a safety target whose publish step depends on its firmware version. When
 * CanShowMappingData is false, PublishSafeLogicAndMappingDataSets imports a fixed bin project,
 * downloads its data sets through the ADS communicator and publishes login and deletion data sets,
 * stopping at the first nonzero status. Otherwise, or once that sequence succeeds, the base
 * publish runs. Clone rebuilds the object from the same file, XML and project node and copies the
 * CRC fields.
 */
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class TargetSystemConfigEP1957 : TargetSystemConfigLogicAndIOEK1960Based
    {
        private const string FW_BUGFIX_MAPPINGCODESIZE = "01 (V01.07)";
        private const string FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT = "PRJ_LOGICCTRL_Test38_EP1957.bin";

        private OnlineViewEP1957 mOnlineViewEP1957;

        #region Metadata-Collection

        public override OnlineViewSafetyPLC OnlineViewer
        {
            get { return this.mOnlineViewEP1957; }
        }

        protected override bool CanShowMappingData
        {
            get
            {
                // Only a trimmed version equal to the constant turns this false, so surrounding
                // whitespace in the reported version does not change the result.
                return (this.SoftwareVersion.Trim() != FW_BUGFIX_MAPPINGCODESIZE);
            }
        }
        #endregion

        protected override void PublishSafeLogicAndMappingDataSets(out bool logicResult, out bool mappingResult)
        {
            logicResult = false;
            mappingResult = false;

            // device version without safe mapping data view, use hardcoded project:
            if (this.CanShowMappingData == false)
            {
                // If the import returns null, the download sequence is skipped and the base
                // publish still runs.
                var ret = ImportBinFile(FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT);
                if (ret != null)
                {
                    // The steps run in this order: logic, input mapping, output mapping, then
                    // login and deletion. Any nonzero status returns at once, which leaves both
                    // out results false and skips the base publish.
                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.Logic,
                        1, ret.LogicDataSets) != 0)
                        return;

                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.InputMapping,
                        1, ret.InputMappingDataSets) != 0)
                        return;

                    if (((AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.OutputMapping,
                        1, ret.OutputMappingDataSets) != 0)
                        return;

                    if (Publisher.PublishLoginDataSet() != 0)
                        return;

                    if (Publisher.PublishDeletionDataSet() != 0)
                        return;
                }
            }

            // publish selected project
            base.PublishSafeLogicAndMappingDataSets(out logicResult, out mappingResult);
        }

        #region Constructors

        public TargetSystemConfigEP1957(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            this.mOnlineViewEP1957 = new OnlineViewEP1957(this.mSafetyProjectNode);
        }

        public TargetSystemConfigEP1957(SafetyProjectNode spn)
            : base(spn)
        {
            this.mOnlineViewEP1957 = new OnlineViewEP1957(this.mSafetyProjectNode);
        }
        #endregion

        #region Override MemberwiseClone

        public override object Clone()
        {
            TargetSystemConfigEP1957 newTSC = new TargetSystemConfigEP1957(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);

            newTSC.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            newTSC.ProjectCrc = this.ProjectCrc;
            newTSC.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;
            // The clone takes this instance's online view object instead of the one its
            // constructor made, so both configurations refer to the same view.
            newTSC.mOnlineViewEP1957 = this.mOnlineViewEP1957;
            return newTSC;
        }
        #endregion

        private class OnlineViewEP1957 : OnlineViewEL6910
        {
            public OnlineViewEP1957(SafetyProjectNode spn)
                : base(spn)
            { }
        }
    }

}
