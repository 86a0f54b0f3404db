/*
 * Configures EK1960-family target systems by extending the EL6910 configuration with its own
 * capacity limits, supported connection types, and its own verifier, publisher and online view
 * helpers. Both constructors create these helpers bound to this instance, and the overridden
 * Verifier, Publisher and OnlineViewer properties hand them to the inherited code. The verifier
 * sizes EtherCAT process data from the target device's tree item XML when complete hardware
 * verification applies, and checks that a RunStop group port is connected. The publisher puts a
 * two-byte length before the first local alias device's safe parameters, and the FSoE slave
 * safe-parameter length never drops below 10 bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public class TargetSystemConfigEK1960Base : TargetSystemConfigEL6910
    {
        /// <summary>
        /// Limits are stored as uint and cast to int by each limit property; every value fits in an
        /// int.
        /// </summary>
        private enum MaxNumber : uint
        {
            /// <summary>
            /// 4095 is the largest value that fits in 12 bits.
            /// </summary>
            FSoE_Address                   = 4095, //0xFFF
            ByteSize_Device_ProcessImage   = 24576,
            NearProcessImageSize           = 8192,
            ConnectionCrcs                 = 255, // since safety 3.4.2.x

            SafeLogicPages                 = 12, //< 0xC pages
            SafeUserPages                  = 4,  //< 0x4 pages
            MappingCodeSize                = 24572, //< 24576 - 4 = 0x5FFC bytes
            Project_Connection_Count       = 128, //< Count of Connections incl. Client-Connection.
        }

        /// <summary>
        /// The three helper fields are assigned in both constructors, so the Verifier, Publisher
        /// and OnlineViewer properties return non-null helpers once construction finishes.
        /// </summary>
        private VerifierEK1960Base mVerifierEK1960;

        private PublisherEK1960Base mPublisherEK1960;

        private OnlineViewEK1960 mOnlineViewEK1960;

        public override bool IsSupportedGroupInputModuleFault => true;

        protected override int Max_NearProcessImage => (int)MaxNumber.NearProcessImageSize;

        protected override int Max_SendMessageCrcs => (int)MaxNumber.ConnectionCrcs;

        protected override int Max_SafeLogicPages => (int)MaxNumber.SafeLogicPages;

        protected override int Max_SafeUserParamPages => (int)MaxNumber.SafeUserPages;

        protected override int Max_MappingCodeSize => (int)MaxNumber.MappingCodeSize;

        protected override int Max_ByteSizeOfInternalProcessImage => (int)MaxNumber.ByteSize_Device_ProcessImage;

        public override int Max_FsoeAddress => (int)MaxNumber.FSoE_Address;

        protected override int Max_TsConnnectionNumber => (int)MaxNumber.Project_Connection_Count;

        public override TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher => mPublisherEK1960;

        /// <summary>
        /// A new list is built on each read, so a caller that changes the returned list does not
        /// affect later reads.
        /// </summary>
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes =>
            new List<ConnectionTypeAndModeEnum>
            {
                ConnectionTypeAndModeEnum.FSoE_master,
                ConnectionTypeAndModeEnum.FSoE_slave,
                ConnectionTypeAndModeEnum.TwinSafeScCrc1_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc2_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc3_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc4_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc5_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc6_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc7_master,
                ConnectionTypeAndModeEnum.TwinSafeScCrc8_master,
                ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master
            };

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier => mVerifierEK1960;

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer => mOnlineViewEK1960;

        protected class VerifierEK1960Base : VerifierEL6910
        {
            public VerifierEK1960Base(SafetyProjectNode spn, TargetSystemConfigEK1960Base tscEK1960) : base(spn, tscEK1960)
            {
            }

            /// <summary>
            /// Reads the PDO sizes straight from the target device's tree item XML only for an
            /// internal device with a tree item at complete-hardware level; every other case is
            /// left to the EL6910 calculation.
            /// </summary>
            protected override void GetEtherCATSize(out int rxpdoSize, out int txpdoSize, VerificationLevel verLevel)
            {
                // Out parameters must be assigned on every path, and zero is the result if the
                // ProcessData node or its entries are missing.
                rxpdoSize = 0;
                txpdoSize = 0;

                if (mTargetDeviceTreeItem != null &&
                    !mTscEL6910.IsExternal &&
                    verLevel.HasFlag(VerificationLevel.CompleteHardware))
                {
                    // The absolute XPath is evaluated from the root of the tree item document, not
                    // from a current node.
                    var prodataNode = mTargetDeviceTreeItem.SelectSingleNode("/TreeItem/EtherCAT/Slave/ProcessData");
                    if (prodataNode != null)
                    {
                        // BitLength values of Send entries are added to rxpdoSize, and those of
                        // Recv entries to txpdoSize.
                        var xmlNodeList = prodataNode.SelectNodes("Send");
                        if (xmlNodeList != null)
                        {
	                        foreach (var node in xmlNodeList)
	                        {
	                            // Entries whose BitLength is missing, blank or not an integer are
	                            // skipped and add nothing.
	                            if (((XmlNode)node).SelectSingleNode("BitLength/text()") is XmlText xText && !string.IsNullOrWhiteSpace(xText.Value))
	                            {
	                                var val = 0;
	                                if (int.TryParse(xText.Value, out val))
	                                {
	                                    // Shifting right by 3 turns bits into whole bytes, cutting
	                                    // off any remainder per entry: 16 bits gives 2 bytes, 12
	                                    // bits gives 1, and two 4-bit entries give 0.
	                                    rxpdoSize += val >> 3;
	                                }
	                            }
	                        }
                        }
                        var sendNodeList = prodataNode.SelectNodes("Recv");
	                    if (sendNodeList != null)
	                    {
		                    foreach (var node in sendNodeList)
		                    {
			                    if (((XmlNode)node).SelectSingleNode("BitLength/text()") is XmlText xText && !string.IsNullOrWhiteSpace(xText.Value))
			                    {
				                    var val = 0;
				                    if (int.TryParse(xText.Value, out val))
				                    {
					                    txpdoSize += val >> 3;
				                    }
			                    }
		                    }
	                    }
                    }
                }
                else
                {
                    // Used when there is no tree item, the device is external, or the
                    // CompleteHardware flag is not set.
                    base.GetEtherCATSize(out rxpdoSize, out txpdoSize, verLevel);
                }
            }

            /// <summary>
            /// At least one connected RunStop group port is expected. If none exists, configured
            /// alias devices make this an error. Without alias devices, it is only a warning, and
            /// only when the software version is at most softwareVersionRunExpected, which defaults
            /// to 0.
            /// </summary>
            protected VerificationResult VerifyGroupRunInput(
                SafetyApplication sApp, 
                SafetyFileNode safetyFileNode,
                int softwareVersionRunExpected = 0)
            {
                // Stays Valid unless alias devices are configured and no RunStop port is
                // connected; the warning path does not change it.
                var verResult = VerificationResult.Valid;
                bool anyGroupPortRunOExist = false;

                // The loop stops at the first connected RunStop port; null entries are skipped.
                foreach (var tSGAliasPort in sApp.TwinSAFEGroupAliasPorts.Where(p =>
                    p.Type == TwinSAFEGroupAliasPortType.RunStop))
                {
                    if (tSGAliasPort != null && tSGAliasPort.IsConnected)
                    {
                        anyGroupPortRunOExist = true;
                        break;
                    }
                }

                if (!anyGroupPortRunOExist)
                {
                    var sAppName = safetyFileNode.Caption; 
                    var tSGAliasPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(
                        TwinSAFEGroupAliasPortType.RunStop, CultureInfo.CurrentUICulture);
                    var currentSoftVerNo = mTscEL6910.SoftwareVersionAsInt;
                    // The count of configured alias devices decides between the error and the
                    // warning path.
                    var currentConfiguration = mTsc.SafetyAliasDevices.Count;

                    var message = string.Format(
                        Resources.GroupPortVerification_RunNotConnected,
                        sAppName, tSGAliasPortType);

                    var messageErr = string.Format(
                        Resources.GroupPortVerification_EK1960RunNotConnected,
                        sAppName, tSGAliasPortType);

                    // With any alias device configured, a missing RunStop connection is an error
                    // whatever the software version.
                    if (currentConfiguration > 0)
                    {
                        AddSafetyApplicationError(message, safetyFileNode, sApp);
                        verResult = VerificationResult.Invalid;
                    }
                    else if (currentSoftVerNo <= softwareVersionRunExpected)
                    {
                        // With the default threshold of 0, this warning is raised only when
                        // SoftwareVersionAsInt is 0 or less.
                        AddSafetyApplicationWarning(message, safetyFileNode, sApp);
                        // Records that a finding depends on the software version, separately from
                        // the returned result.
                        mAnySoftwareVersionDependentError = true;
                    }
                }

                return verResult;
            }
        }
  
        
        
        protected class PublisherEK1960Base : PublisherEL6910
        {
            protected TargetSystemConfigEK1960Base mTscEK1960;

            public PublisherEK1960Base(SafetyProjectNode spn, TargetSystemConfigEK1960Base tscEK1960) : base(spn, tscEK1960)
            {
                mTscEK1960 = tscEK1960;
            }

            protected override byte[] GetLocalSafeParameter()
            {
                // Only the first local alias device is looked at; any further ones are ignored.
                var sad = mTscEK1960.LocalSafetyAliasDevices.FirstOrDefault();

                if (sad!= null && sad.CanGetLocalSafeParameterBytes())
                {
                    var parameter = sad.GetLocalSafeParameterBytes();
                    // An empty parameter array gives the same empty result as having no device.
                    if (parameter.Length > 0)
                    {
                        byte[] paraToWrite = new byte[parameter.Length + 2];
                        // The length goes into the first two bytes as a ushort in the machine's
                        // byte order; 6 parameter bytes give an 8-byte array starting 06 00 on a
                        // little-endian machine, followed by the 6 bytes.
                        Array.Copy(BitConverter.GetBytes((ushort) parameter.Length), 0, paraToWrite, 0, 2);
                        Array.Copy(parameter, 0, paraToWrite, 2, parameter.Length);

                        return paraToWrite;
                    }
                }

                // An empty array, not null, is returned when there is nothing to write.
                return new byte[0];
            }
        }

        /// <summary>
        /// OnlineView class
        /// </summary>
        private class OnlineViewEK1960 : OnlineViewEL6910
        {
            /// <summary>
            /// ctor
            /// </summary>
            /// <param name="spn"></param>
            public OnlineViewEK1960(SafetyProjectNode spn) : base(spn)
            {
               
            }

        }

        /// <summary>
        /// Builds the helpers after the base constructor has run, passing this instance so they
        /// read its configuration.
        /// </summary>
        public TargetSystemConfigEK1960Base(
            string fileName, 
            XmlDocument xmlDoc, 
            SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mVerifierEK1960 = new VerifierEK1960Base(mSafetyProjectNode, this);
            mPublisherEK1960 = new PublisherEK1960Base(mSafetyProjectNode, this);
            mOnlineViewEK1960 = new OnlineViewEK1960(mSafetyProjectNode);
        }

        public TargetSystemConfigEK1960Base(SafetyProjectNode spn) : base(spn)
        {
            mVerifierEK1960 = new VerifierEK1960Base(mSafetyProjectNode, this);
            mPublisherEK1960 = new PublisherEK1960Base(mSafetyProjectNode, this);
            mOnlineViewEK1960 = new OnlineViewEK1960(mSafetyProjectNode);
        }

        /// <summary>
        /// Builds a TargetSystemConfigEK1960 from the same file path and XmlDocument object, copies
        /// the CRC values, and shares the online view instance, while the verifier and publisher
        /// are new ones made by the constructor.
        /// </summary>
        public override object Clone()
        {
            var cloned =
                new TargetSystemConfigEK1960(FilePath, XmlDocument, mSafetyProjectNode)
                {
                    mIntOnlineProjectCRC = mIntOnlineProjectCRC,
                    ProjectCrc = ProjectCrc,
                    mIntOfflineProjectCRC = mIntOfflineProjectCRC,
                    mOnlineViewEK1960 = mOnlineViewEK1960
                };

            return cloned;
        }

        /// <summary>
        /// Gets the project's current safe-parameter length for use with FSoE-SProtocol.
        /// </summary>
        /// <returns></returns>
        protected override int GetSafeParametersLengthForFsoeSlave()
        {
            // Starts at 0 so that any case without a single FSoE alias device falls through to the
            // 10-byte minimum.
            var safeParamLength = 0;
            int minLength = 10;
            var length = 10;

            var localSafetyAliasDevices = LocalSafetyAliasDevices;
            if (localSafetyAliasDevices != null)
            {
                // Only exactly one local alias device of type EsiFsoeAliasDevice supplies a byte
                // count; zero, several or another type leave the length at 0.
                if (localSafetyAliasDevices.Count == 1 &&
                    localSafetyAliasDevices[0] is EsiFsoeAliasDevice fsoeAliasDevice)
                {
                    safeParamLength = fsoeAliasDevice.GetFsoeSlaveSafetyParametersByteCount();
                }
            }

            // Values below 10 are raised to 10: a device reporting 6 bytes gives 10, one reporting
            // 14 gives 14.
            if (safeParamLength < minLength)
            {
                safeParamLength = length;
            }
            return safeParamLength;
        }
    }
}
