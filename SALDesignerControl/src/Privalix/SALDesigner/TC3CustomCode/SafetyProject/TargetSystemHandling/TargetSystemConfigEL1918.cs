using System;
using System.Xml;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Target system configuration for the EL1918. It has a 1023 FSoE address limit and works
    /// around the mapping code size issue on one firmware version.
    /// </summary>
    public class TargetSystemConfigEL1918 : TargetSystemConfigLogicAndIOEK1960Based
    {
        public override int Max_FsoeAddress => (int)MaxNumber.FSoE_Address;
        OnlineViewEL1918 mOnlineViewEL1918;

        /// <summary>
        /// A device reporting exactly this software version, after trimming, is treated as the
        /// affected firmware. Any other string, including an empty one, counts as unaffected.
        /// </summary>
        private const string FW_BUGFIX_MAPPINGCODESIZE = "01 (V01.03)";
        /// <summary>
        /// This project file is imported and published ahead of the user's project when the device
        /// has the affected firmware.
        /// </summary>
        private const string FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT = "PRJ_LOGICCTRL_Test38_EL1918.bin"; //Filename of the logic project published first

        private enum MaxNumber : uint
        {
            FSoE_Address = 1023,
        }

        /// <summary>
        /// The OnlineViewer instance specific for EL1918 safety terminal
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer => mOnlineViewEL1918;

        /// <summary>
        /// Indicates whether mapping data is valid and can be shown in Online View
        /// </summary>
        protected override bool CanShowMappingData => SoftwareVersion.Trim() != FW_BUGFIX_MAPPINGCODESIZE;


        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL1918
        /// </summary>
        /// <param name="fileName">Path and name of the file</param>
        /// <param name="xmlDoc">XmlDocument with the file content</param>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL1918(String fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mOnlineViewEL1918 = new OnlineViewEL1918(mSafetyProjectNode);
        }

        /// <summary>
        /// Initializes an instance of TargetSystemConfigEL1918
        /// </summary>
        /// <param name="spn">Reference to the safety project node (scope of the object)</param>
        public TargetSystemConfigEL1918(SafetyProjectNode spn) : base(spn)
        {
            mOnlineViewEL1918 = new OnlineViewEL1918(mSafetyProjectNode);
        }

        /// <summary>
        /// Makes a copy of the TargetSystemConfigEL1918
        /// </summary>
        /// <returns>The copy of the object</returns>
        public override object Clone()
        {
            // The copy shares this instance's online view, because the field is overwritten after
            // the constructor creates a new one.
            var tscEL1918 = new TargetSystemConfigEL1918(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            tscEL1918.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL1918.ProjectCrc = this.ProjectCrc;
            tscEL1918.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            tscEL1918.mOnlineViewEL1918 = this.mOnlineViewEL1918;

            return tscEL1918;
        }

        /// <summary>
        /// Publishes SafeLogic and SafeMapping datasets on safety terminal
        /// IMPORTANT: if CanShowMappingData == false SafeLogic is published separately
        /// </summary>
        /// <param name="logicResult">Result of SafeLogic publish</param>
        /// <param name="mappingResult">Result of SafeMapping publish (false in case of CanShowMappingData == false and SafeLogic publish operation)</param>
        protected override void PublishSafeLogicAndMappingDataSets(out bool logicResult, out bool mappingResult)
        {
            // The outputs are set first, so an early return leaves both results false.
            logicResult = false;
            mappingResult = false;

            //Publish logic separately - Only for firmwares that contains Bugfix for mapping codesize
            if (CanShowMappingData == false)
            {
                BinFileImporter imp = ImportBinFile(FW_BUGIFX_MAPPINGCODESIZE_BINPROJECT);
                // If the import returns null, the workaround is skipped and the normal publish
                // still runs.
                if (imp != null)
                {
                    // The cast assumes the communicator comes from the EL6910 branch. Any other
                    // type throws InvalidCastException.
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
            // This is reached only when no workaround step failed. The base then sets the real
            // results.
            base.PublishSafeLogicAndMappingDataSets(out logicResult, out mappingResult);
        }

        #region Embedded classes

        /// <summary>
        /// Contains methods to display the terminal status in online view
        /// </summary>
        class OnlineViewEL1918 : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewEL1918(SafetyProjectNode spn) : base(spn)
            { }
        }
        #endregion
    }
}
