using System;
using System.Xml;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for the EL2911. It has a 1023 FSoE address limit and works
    /// around the mapping code size issue on one firmware version.
    /// </summary>
    public class TargetSystemConfigEL2911 : TargetSystemConfigLogicAndIOEK1960Based
    {
        public override int Max_FsoeAddress => (int)MaxNumber.FSoE_Address;
        OnlineViewEL2911 mOnlineViewEL2911;

        /// <summary>
        /// Only this exact trimmed software version string counts as the affected firmware. Any
        /// other value is treated as unaffected.
        /// </summary>
        private const string FW_BUGFIX_MAPPINGCODESIZE = "01 (V01.01)";
        /// <summary>
        /// This project file is imported and published ahead of the user's project when the device
        /// has the affected firmware.
        /// </summary>
        private const string FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT = "PRJ_LOGICCTRL_Test38_EL2911.bin"; //Filename of the logic project published first

        private enum MaxNumber : uint
        {
            FSoE_Address = 1023,
        }

        /// <summary>
        /// The OnlineViewer instance specific for EL2911 safety terminal
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer => mOnlineViewEL2911;

        /// <summary>
        /// Indicates whether mapping data is valid and can be shown in Online View
        /// </summary>
        protected override bool CanShowMappingData => SoftwareVersion.Trim() != FW_BUGFIX_MAPPINGCODESIZE;


        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL2911
        /// </summary>
        /// <param name="fileName">Path and name of the file</param>
        /// <param name="xmlDoc">XmlDocument with the file content</param>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL2911(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mOnlineViewEL2911 = new OnlineViewEL2911(mSafetyProjectNode);
        }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL2911
        /// </summary>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL2911(SafetyProjectNode spn) : base(spn)
        {
            mOnlineViewEL2911 = new OnlineViewEL2911(mSafetyProjectNode);
        }

        /// <summary>
        /// Makes a copy of the TargetSystemConfigEL2911
        /// </summary>
        /// <returns>The copy of the object</returns>
        public override object Clone()
        {
            // The clone shares this instance's online view, because the field is overwritten after
            // construction.
            var tscEL2911 = new TargetSystemConfigEL2911(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEL2911.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL2911.ProjectCrc = this.ProjectCrc;
            tscEL2911.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEL2911.mOnlineViewEL2911 = this.mOnlineViewEL2911;

            return tscEL2911;
        }

        /// <summary>
        /// Publishes SafeLogic and SafeMapping datasets on safety terminal
        /// IMPORTANT: if CanShowMappingData == false SafeLogic is published separately
        /// </summary>
        /// <param name="logicResult">Result of SafeLogic publish</param>
        /// <param name="mappingResult">Result of SafeMapping publish (false in case of CanShowMappingData == false and SafeLogic publish operation)</param>
        protected override void PublishSafeLogicAndMappingDataSets(out bool logicResult, out bool mappingResult)
        {
            // Both results start as false, so any early return reports failure.
            logicResult = false;
            mappingResult = false;

            //Publish logic separately - Only for firmwares that contains Bugfix for mapping codesize
            if (CanShowMappingData == false)
            {
                BinFileImporter imp = ImportBinFile(FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT);
                // A null import skips the workaround, and the normal publish still runs.
                if (imp != null)
                {
                    // The cast assumes the communicator is an EL6910 communicator. If it is not,
                    // an InvalidCastException is thrown.
                    if (((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.Logic, 1, imp.LogicDataSets) != 0)
                        return; //Failed to publish Logic

                    if (((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.InputMapping, 1, imp.InputMappingDataSets) != 0)
                        return; //Failed to publish InputMapping

                    if (((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).DownloadDataSets(DataSetIndex.OutputMapping, 1, imp.OutputMappingDataSets) != 0)
                        return; //Failed to publish OutputMapping

                    //Calling Login:
                    if (Publisher.PublishLoginDataSet() != 0)
                        return;
                    //Calling Deletion
                    if (Publisher.PublishDeletionDataSet() != 0)
                        return;
                }
            }
            // The base publish sets the final logic and mapping results.
            base.PublishSafeLogicAndMappingDataSets(out logicResult, out mappingResult);
        }

        #region Embedded classes

        /// <summary>
        /// Contains methods to display the terminal status in online view
        /// </summary>
        class OnlineViewEL2911 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewEL2911(SafetyProjectNode spn) : base(spn)
            { }
        }
        #endregion
    }
}
