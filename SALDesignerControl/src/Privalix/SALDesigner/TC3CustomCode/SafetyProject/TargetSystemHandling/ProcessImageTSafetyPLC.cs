/*
 * Assembles the byte sequences from which project CRCs are calculated for a target system that
 * runs as a safety PLC. There are three variants, and they differ only in the index 0, 1 or 2
 * passed to every CRC helper. Each builder first runs CalculateBitOffsetStandartInOutputsPerGroup,
 * then writes the main module parameter, then walks the applications in order id order. For each
 * application it adds a marker 2, the group CRC and the user application CRC; for each of its
 * safety alias devices it adds a marker 3, then, for FSoE and TwinSafeSc connection types, a
 * communication module CRC and a safe user parameter CRC. Every builder casts the application
 * language cached by the constructor to SafetyC, and subclasses supply the TMI string per group
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using EnvDTE;
using TwinCAT.Ads;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// The same object is handed to the base constructor and kept here under its TSafetyPLC
        /// type for use by subclasses.
        /// </summary>
        protected TargetSystemConfigTSafetyPLC mTscSafetyPLC;
        /// <summary>
        /// Read once in the constructor, and cast to SafetyC by each CRC byte builder.
        /// </summary>
        private ApplicationLanguage mApplicationLanguage;
        public bool mDebuggingMode = false;

        XmlDocument mTmiString = new XmlDocument();
        /// <summary>
        /// Byte offsets of the data pointer links for the uncoded and coded safety input and output
        /// areas; each is zero until assigned.
        /// </summary>
        protected uint mByteOffsDataPointerLink_SafetyInputsUncoded;
        protected uint mByteOffsDataPointerLink_SafetyOutputsUncoded;
        protected uint mByteOffsDataPointerLink_SafetyInputCoded;
        protected uint mByteOffsDataPointerLink_SafetyOutputsCoded;

        /// <summary>
        /// Per-group byte sizes of the uncoded areas, followed by the coded ones; all are zero
        /// until assigned.
        /// </summary>
        protected uint mByteSize_SafetyInputsUncoded_Group;
        protected uint mByteSize_SafetyOutputsUncoded_Group;

        protected uint mByteSize_SafetyInputsCoded_Group;
        protected uint mByteSize_SafetyOutputsCoded_Group;

        /// <summary>
        /// These two hold bit sizes, unlike the byte sizes above.
        /// </summary>
        protected uint mBitSize_StandardInput_Group;
        protected uint mBitSize_StandardOutput_Group;

        /// <summary>
        /// Two-level map from a uint key to a uint-keyed map of alias devices, created empty with
        /// each instance.
        /// </summary>
        protected Dictionary<uint, Dictionary<uint,AliasDevice>> mBitOffsetStandartInputsPerGroup = new Dictionary<uint, Dictionary<uint, AliasDevice>>();
        protected Dictionary<uint, Dictionary<uint,AliasDevice>> mBitOffsetStandartOutputsPerGroup = new Dictionary<uint, Dictionary<uint, AliasDevice>>();

        /// <summary>
        /// The three link updaters stay null until assigned.
        /// </summary>
        ConnectionLinksProcessImageUpdater mConnectionLinksProcessImageUpdater;
        ConnectionInfoLinksProcessImageUpdater mConnectionInfoLinksProcessImageUpdater;
        StandardConnectionLinksProcessImageUpdater mStandardConnectionLinksProcessImageUpdater;

        //locking for Process image allocation
        //This is the object we shall lock on.
        private volatile object locker = new object();

        /// <summary>
        /// The application language is taken from the project node at construction, not on each CRC
        /// build.
        /// </summary>
        public ProcessImageTSafetyPLC(TargetSystemConfigTSafetyPLC tscSafetyPLC, SafetyProjectNode spn) : 
            base(tscSafetyPLC, spn)
        {
            mTscSafetyPLC = tscSafetyPLC;
            mApplicationLanguage = spn.ApplicationLanguageHandler.ApplicationLanguage;
        }

        /// <summary>
        /// This class answers null, and a subclass may override it again.
        /// </summary>
        internal override DeviceTwinSAFELogic DeviceTwinSAFELogic { get { return null; } }

        /// <summary>
        /// Each concrete subclass builds the TMI string for one group folder.
        /// </summary>
        protected abstract string CreateTmiString_GroupInstance(EventArgs e, SafetyFolderNode groupFolder);

        /// <summary>
        /// The transmit area is number 1 and the receive area number 0.
        /// </summary>
        protected override int FsoeTxPdoAreaNo { get { return 1; } }
        protected override int FsoeRxPdoAreaNo { get { return 0; } }

        /// <summary>
        /// Builds the uncoded image with index 0 and returns raw bytes without computing a CRC
        /// itself. Each uint is written as 4 bytes in the byte order BitConverter uses on this
        /// machine. Example: for one application holding one FSoE device, the main parameter bytes
        /// are followed by 2, group CRC, user app CRC, 3, com module CRC and user para CRC, which
        /// is 24 bytes.
        /// </summary>
        public List<byte> GetBytesForProjectCRCCalculation()
        {
            //Calculate Standard I/O Offsets
            CalculateBitOffsetStandartInOutputsPerGroup();

            //Create target PLC image
            List<byte> aImageByteArray = new List<byte>();

            //Add Main Module CRC
            aImageByteArray.AddRange(BitConverter.GetBytes(this.GetMainModuleCodedSafetyPLCParameter(0)));

            //Add Applications
            UInt32 tempUint = 0;
            // The byte layout follows order id, so reordering applications changes the bytes. The
            // cast throws InvalidCastException if the language is not SafetyC.
            foreach (string aAppName in ((SafetyC) mApplicationLanguage).GetAllApplicationNamesByOrderId())
            {
                // Marker 2 comes before each application's group and user application CRCs.
                tempUint = 2;
                aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));
                // The folder is found by application name, and the explicit cast throws if the
                // node found is of another type.
                SafetyFolderNode safetyFolderNode = (SafetyFolderNode)mSafetyProjectNode.FindChild(aAppName);
                UInt32 CRCGroupModule = this.GetTwinSAFEGroupCRC(safetyFolderNode, 0);
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCGroupModule));

                // The user application CRC also takes this group's counter values from
                // GetCounterValuesForTSG.
                UInt32 CRCUserApplicationModule = GetUserApplicationModuleCRC(safetyFolderNode, 0, GetCounterValuesForTSG(safetyFolderNode));
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCUserApplicationModule));

                // Devices come per folder from the alias device directory, in the order it returns
                // them.
                foreach (SafetyAliasDevice item in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode)) 
                {

                    //add Module Count
                    tempUint = 3;
                    // The marker is written before the type check. A device of any other
                    // connection type still adds these four bytes and nothing more.
                    aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));

                    //add Safety Com Module
                    if (item.ConnectionType == ConnectionTypeEnum.FSoE ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc1 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc2 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc3 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc4 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc5 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc6 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc7 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc8 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCustomCrc
                        )
                    {

                        // FSoE devices use GetSafeComModuleCRC, and the nine TwinSafeSc types use
                        // GetSafeTSCComModuleCRC.
                        if (item.ConnectionType == ConnectionTypeEnum.FSoE)
                        {
                            // GroupObjectId is looked up by application name on each call, and the
                            // same id feeds both the com module and the user parameter CRC.
                            UInt32 CRCSafeComModule = GetSafeComModuleCRC(item, GroupObjectId(aAppName), 0);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));

                        } else
                        {
                            UInt32 CRCSafeComModule = GetSafeTSCComModuleCRC(item, GroupObjectId(aAppName),0);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));
                        }

                        //Add Safe User Para
                        UInt32 CRCSafeUserPara = GetSafeComModuleSafeUserParaCRC(item, GroupObjectId(aAppName), 0);
                        // The safe user parameter CRC is added for every accepted type, FSoE
                        // included.
                        aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeUserPara));

                    }

                }

            }

            return aImageByteArray;
        }

        /// <summary>
        /// Same layout as GetBytesForProjectCRCCalculation, with index 1 passed to every helper.
        /// The group and user application CRCs are also written to trace output.
        /// </summary>
        public List<byte> GetBytesForProjectCRCCalculationCoded_CC1()
        {
            //Calculate Standard I/O Offsets
            CalculateBitOffsetStandartInOutputsPerGroup();

            //Create target PLC image
            List<byte> aImageByteArray = new List<byte>();

            //Add Main Module Coded CRC
            aImageByteArray.AddRange(BitConverter.GetBytes(this.GetMainModuleCodedSafetyPLCParameter(1)));
            
            UInt32 tempUint = 0;
            // The cast and ordering rules match the uncoded builder.
            foreach (string aAppName in ((SafetyC)mApplicationLanguage).GetAllApplicationNamesByOrderId())
            {
                //add Module Count
                tempUint = 2;
                aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));

                SafetyFolderNode safetyFolderNode = (SafetyFolderNode)mSafetyProjectNode.FindChild(aAppName);
                UInt32 CRCGroupModule = this.GetTwinSAFEGroupCRC(safetyFolderNode, 1);
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCGroupModule));

                // The value goes to the configured trace listeners in decimal and does not alter
                // the byte list.
                Trace.WriteLine("Integrating Group CRC:" + CRCGroupModule.ToString());

                UInt32 CRCUserApplicationModule = GetUserApplicationModuleCRC(safetyFolderNode, 1, GetCounterValuesForTSG(safetyFolderNode));
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCUserApplicationModule));

                Trace.WriteLine("Integrating User App CRC:" + CRCUserApplicationModule.ToString());

                foreach (SafetyAliasDevice item in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode))
                {

                    //add Module Count
                    tempUint = 3;
                    // Added for every device, so the list length depends on device count, not only
                    // on matching connection types.
                    aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));

                    //add Safety Com Module
                    if (item.ConnectionType == ConnectionTypeEnum.FSoE ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc1 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc2 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc3 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc4 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc5 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc6 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc7 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc8 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCustomCrc
                        )
                    {

                        // The branch choice is identical to the uncoded builder, only the index
                        // changes.
                        if (item.ConnectionType == ConnectionTypeEnum.FSoE)
                        {
                            UInt32 CRCSafeComModule = GetSafeComModuleCRC(item, GroupObjectId(aAppName), 1);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));
                        }
                        else
                        {
                            UInt32 CRCSafeComModule = GetSafeTSCComModuleCRC(item, GroupObjectId(aAppName),1);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));
                        }

                        //Add Safe User Para
                        UInt32 CRCSafeUserPara = GetSafeComModuleSafeUserParaCRC(item, GroupObjectId(aAppName), 1);
                        aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeUserPara));
                    }
                }
            }
            return aImageByteArray;
        }

        /// <summary>
        /// Third variant with the same layout as the CC1 builder, except that index 2 goes to every
        /// helper, starting with the main module parameter.
        /// </summary>
        public List<byte> GetBytesForProjectCRCCalculationCoded_CC2()
        {
            //Calculate Standard I/O Offsets
            CalculateBitOffsetStandartInOutputsPerGroup();

            //Create target PLC image
            List<byte> aImageByteArray = new List<byte>();

            //Add Main Module Coded CRC
            aImageByteArray.AddRange(BitConverter.GetBytes(this.GetMainModuleCodedSafetyPLCParameter(2)));

            UInt32 tempUint = 0;
            foreach (string aAppName in ((SafetyC)mApplicationLanguage).GetAllApplicationNamesByOrderId())
            {
                //add Module Count
                tempUint = 2;
                aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));

                SafetyFolderNode safetyFolderNode = (SafetyFolderNode)mSafetyProjectNode.FindChild(aAppName);
                UInt32 CRCGroupModule = this.GetTwinSAFEGroupCRC(safetyFolderNode, 2);
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCGroupModule));

                Trace.WriteLine("Integrating Group CRC:" + CRCGroupModule.ToString());

                // The counter values are fetched again for each builder, so all three builders
                // call GetCounterValuesForTSG once per application.
                UInt32 CRCUserApplicationModule = GetUserApplicationModuleCRC(safetyFolderNode, 2, GetCounterValuesForTSG(safetyFolderNode));
                aImageByteArray.AddRange(BitConverter.GetBytes(CRCUserApplicationModule));

                Trace.WriteLine("Integrating User App CRC:" + CRCUserApplicationModule.ToString());

                foreach (SafetyAliasDevice item in mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(safetyFolderNode))
                {

                    //add Module Count
                    tempUint = 3;
                    aImageByteArray.AddRange(BitConverter.GetBytes(tempUint));

                    //add Safety Com Module
                    if (item.ConnectionType == ConnectionTypeEnum.FSoE ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc1 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc2 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc3 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc4 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc5 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc6 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc7 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCrc8 ||
                        item.ConnectionType == ConnectionTypeEnum.TwinSafeScCustomCrc
                        )
                    {

                        if (item.ConnectionType == ConnectionTypeEnum.FSoE)
                        {
                            UInt32 CRCSafeComModule = GetSafeComModuleCRC(item, GroupObjectId(aAppName), 2);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));
                        }
                        else
                        {
                            UInt32 CRCSafeComModule = GetSafeTSCComModuleCRC(item, GroupObjectId(aAppName),2);
                            aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeComModule));
                        }

                        //Add Safe User Para
                        UInt32 CRCSafeUserPara = GetSafeComModuleSafeUserParaCRC(item, GroupObjectId(aAppName), 2);
                        aImageByteArray.AddRange(BitConverter.GetBytes(CRCSafeUserPara));
                    }
                }
            }
            // The caller receives the list itself, so changes it makes do not affect later builds,
            // which each start a new list.
            return aImageByteArray;
        }
    }
}
