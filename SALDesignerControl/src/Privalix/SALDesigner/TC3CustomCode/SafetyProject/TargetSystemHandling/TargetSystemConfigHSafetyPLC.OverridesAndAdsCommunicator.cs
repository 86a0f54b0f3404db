/*
 * Holds the H safety PLC overrides of the target system configuration and a nested ADS
 * communicator that talks to the device. The configuration writes its settings to XML, verifies
 * the project, calculates offline CRCs, and hands online-view and debugger requests to the
 * matching H safety PLC helpers. The communicator uses the owning configuration's AmsNetId,
 * AmsPort, AdsMasterGroupIndex and per-value device offsets for each connection. Through it the
 * code reads the serial number, FSoE address, software version and online project CRC, reads the
 * EtherCAT slave state, and writes data sets. Both halves use -1 (and -40000 for the online CRC)
 * to mean "no value", and most failures go to the project's error list instead of being thrown.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Linq.Expressions;

using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Resources;
using TwinCAT.Ads;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    #region class TargetSystemConfigHSafetyPLC

    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        // methods
        #region WriteXmlAtStart
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            // The base elements are written first, and its result is the starting return value; an
            // exception in the block below turns it into false even when the base part succeeded.
            bool retVal = base.WriteXmlStart(xmlWriter);

            // Any exception from the writer or a property getter is caught and reported only as
            // false, and elements already written stay in the writer.
            try
            {
                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.IsExternalDevice).XmlName,
                    XmlConvert.ToString(this.IsExternalDevice)
                    );

                // -1 is the "not set" value for the integer settings; it is written as an empty
                // element rather than "-1", so TargetSystemObjectId -1 becomes an element with no
                // text.
                if (this.TargetSystemObjectId != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName,
                        this.TargetSystemObjectId.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName,
                        string.Empty);
                }

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, string>(t => t.TargetSystemObjectName).XmlName,
                    this.TargetSystemObjectName
                    );

                // SoftwareVersion is written through ToString with no -1 check, unlike the integer
                // settings around it.
                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, string>(t => t.SoftwareVersion).XmlName,
                    this.SoftwareVersion.ToString()
                    );

                // Same sentinel rule as above: SerialNumber 12345 is written as "12345", and -1 as
                // an empty element.
                if (this.SerialNumber != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.SerialNumber).XmlName,
                        this.SerialNumber.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.SerialNumber).XmlName,
                        string.Empty
                        );
                }

                // ProjectCrc is a long, but the sentinel is still -1, which gives an empty
                // element.
                if (this.ProjectCrc != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, long>(t => t.ProjectCrc).XmlName,
                        this.ProjectCrc.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                       PropertyAttribute<TargetSystemConfigHSafetyPLC, long>(t => t.ProjectCrc).XmlName,
                       string.Empty
                       );
                }

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.MapProjectCrc).XmlName,
                    XmlConvert.ToString(this.MapProjectCrc)
                    );

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.MapSerialNumber).XmlName,
                    XmlConvert.ToString(this.MapSerialNumber)
                    );

                // VersionNumber, FsoeAddress, DipSwitch and AmsPort below all follow the same
                // pattern: the number when set, an empty element for -1.
                if (this.VersionNumber != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.VersionNumber).XmlName,
                        this.VersionNumber.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.VersionNumber).XmlName,
                        string.Empty
                        );
                }

                if (this.FsoeAddress != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.FsoeAddress).XmlName,
                        this.FsoeAddress.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.FsoeAddress).XmlName,
                        string.Empty
                        );
                }

                if (this.DipSwitch != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.DipSwitch).XmlName,
                        this.DipSwitch.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.DipSwitch).XmlName,
                        string.Empty
                        );
                }

                // A null or AmsNetId.Empty address is written as an empty element, so an
                // unconfigured net id never appears as text.
                if (this.AmsNetId != null && this.AmsNetId != AmsNetId.Empty)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, AmsNetId>(t => t.AmsNetId).XmlName,
                        this.AmsNetId.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, AmsNetId>(t => t.AmsNetId).XmlName,
                        string.Empty
                        );
                }

                if (this.AmsPort != -1)
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.AmsPort).XmlName,
                        this.AmsPort.ToString()
                        );
                }
                else
                {
                    xmlWriter.WriteElementString(
                        PropertyAttribute<TargetSystemConfigHSafetyPLC, int>(t => t.AmsPort).XmlName,
                        string.Empty
                        );
                }

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.ConnectionInfoDataConfigOld).XmlName,
                    XmlConvert.ToString(this.ConnectionInfoDataConfigOld)
                    );

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverSafetyAliasDeviceNamesInProcessImage).XmlName,
                    XmlConvert.ToString(this.TakeOverSafetyAliasDeviceNamesInProcessImage)
                );

                xmlWriter.WriteElementString(
                    PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverStandardAliasDeviceNamesInProcessImage).XmlName,
                    XmlConvert.ToString(this.TakeOverStandardAliasDeviceNamesInProcessImage)
                );

                // The BackupRestore element carries three flags as attributes and then one Id
                // child per backup/restore object. The collection order is the XML order.
                xmlWriter.WriteStartElement("BackupRestore");
                xmlWriter.WriteAttributeString("Needed", this.Needed.ToString());
                xmlWriter.WriteAttributeString("Activated", XmlConvert.ToString(this.Activated));
                xmlWriter.WriteAttributeString("RestoreUserAdministration", XmlConvert.ToString(this.RestoreUserAdministration));

                // Each Id child holds the object's SdsId as its text, with the per-object CRC
                // flags as attributes.
                foreach (SafetyAliasDeviceBackupRestoreObject safetyAliasDeviceBackupRestoreObject in this.SafetyAliasDeviceBackupRestoreObjectList)
                {
                    xmlWriter.WriteStartElement("Id");
                    xmlWriter.WriteAttributeString("StoreProjectCrcInSlave", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObject.StoreProjectCrcInSlave));

                    // StoreSlaveProjectCrcInMaster is written as "true" when set and as an empty
                    // attribute when not set, never as "false". The other three flags always use
                    // XmlConvert text.
                    if (safetyAliasDeviceBackupRestoreObject.StoreSlaveProjectCrcInMaster)
                    {
                        xmlWriter.WriteAttributeString("StoreSlaveProjectCrcInMaster", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObject.StoreSlaveProjectCrcInMaster));
                    }
                    else
                    {
                        xmlWriter.WriteAttributeString("StoreSlaveProjectCrcInMaster", string.Empty);
                    }

                    xmlWriter.WriteAttributeString("StoreMasterProjectCrcInSlave", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObject.StoreMasterProjectCrcInSlave));
                    xmlWriter.WriteAttributeString("ReadProjectCrcFromMaster", XmlConvert.ToString(safetyAliasDeviceBackupRestoreObject.ReadProjectCrcFromMaster));
                    xmlWriter.WriteString(safetyAliasDeviceBackupRestoreObject.SdsId.ToString());
                    xmlWriter.WriteEndElement();
                }
                // This closes BackupRestore. The Id children are closed inside the loop.
                xmlWriter.WriteEndElement();
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }
        #endregion WriteXmlAtStart

        #region Verify
        /// <summary>
        /// The method is sealed, so derived configurations cannot change it. It takes the Visual
        /// Studio status bar service from the project node, wraps it in a progress bar, and calls
        /// the overload that takes one.
        /// </summary>
        public sealed override VerificationResult Verify(VerificationLevel verificationLevel, bool removeErrMsgs = true)
        {
            VisualStudioProgressBar vsProgressBar = new VisualStudioProgressBar((IVsStatusbar)mSafetyProjectNode.GetService(typeof(SVsStatusbar)));

            return Verify(verificationLevel, removeErrMsgs, vsProgressBar);
        }
        #endregion Verify

        #region CalculateOfflineProjectCrc
        /// <summary>
        /// Calculates the offline project crc.
        /// </summary>
        public override void CalculateOfflineProjectCrc()
        {
            // When the handler has turned updates off, nothing is recalculated, and CanSaveBinFile
            // keeps its earlier value.
            if (!mSafetyProjectNode.TargetSystemHandler.ActivateUpdate)
                return;

            // In multi-setting mode the active configuration is not refreshed before the CRC run.
            if (!IsMultiSetting)
                mSafetyProjectNode.TargetSystemHandler.UpdateActiveTargetSystemConfig();

            // CanSaveBinFile is cleared first, so every early exit below leaves it false. It
            // becomes true again only at the end of a successful run.
            CanSaveBinFile = false;

            // The batch query context wraps the whole verification and CRC pass, so the
            // application language queries run inside one batch.
            using (ApplicationLanguage.GetBatchQueryContext())
            {
                // The caller's SuppressMessages setting is saved so messages can be hidden during
                // the silent verification and the setting restored afterwards on both paths.
                bool suppressMessag = mSafetyProjectNode.ErrorListHandler.SuppressMessages;
                if (!suppressMessag)
                    mSafetyProjectNode.ErrorListHandler.SuppressMessages = true;

                // A complete-logic verification runs without a progress bar. Its result decides
                // whether CRCs can be calculated.
                VerificationResult vr = VerifyProjectWithoutProgressBar(VerificationLevel.CompleteLogic);

                // On an invalid result the offline CRCs are marked invalid instead of being
                // calculated, and the method returns with CanSaveBinFile still false.
                if (vr == VerificationResult.Invalid)
                {
                    mSafetyProjectNode.ErrorListHandler.SuppressMessages = suppressMessag;
                    this.CalcProjectCrc.SetOfflineProjectCrcsInvalid();
                    return;
                }

                mSafetyProjectNode.ErrorListHandler.SuppressMessages = suppressMessag;

                // The configuration data sets must be built before the CRCs are calculated over
                // them. The CRC step follows them.
                Publisher.BuildCfgDataSets();
                CalcProjectCrc.CalculateOfflineProjectCrcs();

                // A result can pass the invalid check but lack the CurrentValid flag. The CRCs are
                // then calculated, but saving the bin file stays blocked.
                this.CanSaveBinFile = vr.HasFlag(VerificationResult.CurrentValid);
            }
        }
        #endregion CalculateOfflineProjectCrc

        #region PublishProject
        public override bool PublishProject()
        {
            bool errorCheck;
            // A complete verification runs first. If it fails, false is returned before the
            // progress bar is started.
            var verificationSuccess = VerifyComplete(out errorCheck, true);
            if (!verificationSuccess)
            {
                return verificationSuccess;
            }

            // The progress bar is sized by PublishProgressBarSteps and moved one step here. The
            // return value is the verification result, which is true at this point.
            mVsProgressBar.ProgressBarInit(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystemConfigHSafetyPLC_PublishProject_ProgressBar, (uint)this.PublishProgressBarSteps);
            mVsProgressBar.ProgressBarIncreaseValue();

            // The multi-download login setting is reset to -1 after each publish. The check only
            // skips writing the value again when it is already -1.
            if (this.mUseLoginSettings_MultiDownload != -1)
            {
                this.mUseLoginSettings_MultiDownload = -1;
            }

            return verificationSuccess;
        }
        #endregion PublishProject

        #region Online

        #region StartOnlineView
        /// <summary>
        /// The cast requires OnlineViewer to be an OnlineViewHSafetyPLC; any other type makes the
        /// cast throw.
        /// </summary>
        public override void StartOnlineView(Action<bool> setInOnlineViewAction)
        {
            ((OnlineViewHSafetyPLC)OnlineViewer).StartOnlineView(setInOnlineViewAction);
        }
        #endregion StartOnlineView

        #region StopOnlineView
        /// <summary>
        /// Same cast rule as in StartOnlineView.
        /// </summary>
        public override void StopOnlineView()
        {
            ((OnlineViewHSafetyPLC)OnlineViewer).StopOnlineView();
        }
        #endregion StopOnlineView

        #region StartDebugger
        /// <summary>
        /// Unlike the online view, a debugger of another type is ignored, so the callback is never
        /// invoked in that case.
        /// </summary>
        public override void StartDebugger(Action<bool> setInDebuggingAction)
        {
            if (Debugger is DebuggerHSafetyPLC)
                ((DebuggerHSafetyPLC)Debugger).StartDebugger(setInDebuggingAction);
        }
        #endregion StartDebugger

        #region StopDebugger
        public override void StopDebugger()
        {
            if (Debugger is DebuggerHSafetyPLC)
                ((DebuggerHSafetyPLC)Debugger).StopDebugger();
        }
        #endregion StopDebugger

        #region DeleteProject

        /// <summary>
        /// Delete the  logic of the project.
        /// To do this the following steps are made:
        /// remove online data, 
        /// prepare files and delete the logic part of the configuration
        /// </summary>
        public override void DeleteProject()
        {
            // Displayed errors are cleared and the online view is stopped before the device is
            // queried, so the error list and view hold no stale online data.
            RemoveDisplayedErrors();

            StopOnlineView();

            // When the online CRC cannot be read, the project CRC is updated and an
            // InvalidOperationException names the project file without its extension, so the
            // caller learns the target could not be reached.
            if (this.AdsCommunicator.GetOnlineProjectCRC() == TargetSystemConfig.CRC_UNAVAILABLE)
            {
                UpdateProjectCRC();
                throw new InvalidOperationException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProjectConfigVerification_TargetSystemNotReachable,
                    Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile)));
            }

            // The multi-download login setting is reset only on the reachable path, because the
            // throw above skips this step.
            if (this.mUseLoginSettings_MultiDownload != -1)
            {
                this.mUseLoginSettings_MultiDownload = -1;
            }
        }
        #endregion DeleteProject

        #region AdsCommunicator

        public abstract partial class AdsCommunicatorHSafetyPLC : AdsCommunicator
        {
            /// <summary>
            /// The project node is used for error-list reporting. Each use is guarded by a null
            /// check, so a communicator without a node still works but reports nothing.
            /// </summary>
            protected SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// The owning configuration supplies the net id, port, master group index and device
            /// offsets for every read and write.
            /// </summary>
            private TargetSystemConfigHSafetyPLC mTscHSafetyPLC;
            internal ITcSysManager5 SysManager { get; set; }

            public abstract int GetCurrentUserCount();

            public abstract int GetUserIndex(string user);

            public abstract List<string> GetCurrentUserList();

            internal abstract bool CanUserDownloadCompleteProject(string user);

            /// <summary>
            /// softwareVersion defaults to 0, and the online view tool window update is on by
            /// default.
            /// </summary>
            public abstract OnlineViewHSafetyPLC.OnlineDataInformation GetOnlineDataSet(int softwareVersion = 0, bool updateSafeConnOnlineViewToolWindow = true);

            public AdsCommunicatorHSafetyPLC(SafetyProjectNode spn, TargetSystemConfigHSafetyPLC tscHSafetyPLC)
            {
                mSafetyProjectNode = spn;
                mTscHSafetyPLC = tscHSafetyPLC;
            }

            #region GetSerialNumber
            public int GetSerialNumber(AmsNetId amsNetId, int amsPort)
            {
                // -1 is returned when the net id cannot be resolved or the read fails.
                int serialNumber = -1;

                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out absoluteNetId))
                        return serialNumber;

                    // The address is resolved to an absolute net id before connecting, so a
                    // relative configured address is never used directly.
                    adsClient.Connect(absoluteNetId, amsPort);

                    // The stream is sized for one int. A successful read is decoded from the first
                    // four bytes with the machine byte order of BitConverter.
                    using (AdsStream dataStream = new AdsStream(sizeof(int)))
                    {
                        int bytesRead;
                        AdsErrorCode err = adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.SerialNumber_DeviceAddress, dataStream, out bytesRead);

                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] buffer = ((MemoryStream)dataStream).ToArray();
                            serialNumber = BitConverter.ToInt32(buffer, 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errText = err.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return serialNumber;
            }

            /// <summary>
            /// This overload reads with the owning configuration's own net id and port.
            /// </summary>
            public int GetSerialNumber()
            {
                return GetSerialNumber(mTscHSafetyPLC.AmsNetId, mTscHSafetyPLC.AmsPort);
            }
            #endregion GetSerialNumber

            public int GetFsoeAddress(AmsNetId amsNetId, int amsPort)
            {
                int fsoeAddress = -1;

                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out absoluteNetId))
                        return fsoeAddress;

                    adsClient.Connect(absoluteNetId, amsPort);

                    // The FSoE address is read as two bytes and widened to int, so valid values
                    // are 0 to 65535 and the -1 sentinel cannot collide with them.
                    using (AdsStream dataStream = new AdsStream(sizeof(ushort)))
                    {
                        int bytesRead;
                        AdsErrorCode err = adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.FsoeAddress_DeviceAddress, dataStream, out bytesRead);

                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] buffer = ((MemoryStream)dataStream).ToArray();
                            fsoeAddress = BitConverter.ToUInt16(buffer, 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errText = err.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return fsoeAddress;
            }

            public int GetFsoeAddress()
            {
                int fsoeAddress = -1;

                // A disabled target tree item returns -1 without any ADS traffic.
                if (mTscHSafetyPLC.IsTargetSystemTreeItemDisabled)
                    return fsoeAddress;

                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(out absoluteNetId))
                        return fsoeAddress;

                    adsClient.Connect(absoluteNetId, mTscHSafetyPLC.AmsPort);

                    using (AdsStream dataStream = new AdsStream(sizeof(ushort)))
                    {
                        int bytesRead;
                        // Unlike the overload with explicit address, a failed read here adds no
                        // error-list message and simply leaves -1.
                        if (adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.FsoeAddress_DeviceAddress, dataStream, out bytesRead) == AdsErrorCode.NoError)
                        {
                            byte[] buffer = ((MemoryStream)dataStream).ToArray();
                            fsoeAddress = BitConverter.ToUInt16(buffer, 0);
                        }
                    }
                }

                return fsoeAddress;
            }

            public int GetSoftwareVersion(bool releasesOnly)
            {
                int softwareVersion = -1;
                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(out absoluteNetId))
                        return softwareVersion;

                    adsClient.Connect(absoluteNetId, mTscHSafetyPLC.AmsPort);

                    // Up to 129 bytes of ASCII text are read. Only bytesRead bytes are decoded, so
                    // unused buffer space does not become text.
                    using (AdsStream dataStream = new AdsStream(129))
                    {
                        int bytesRead;
                        AdsErrorCode errCode = adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.SoftwareVersion_DeviceAddress, dataStream, out bytesRead);
                        if (errCode == AdsErrorCode.NoError)
                        {
                            byte[] temp = ((MemoryStream)dataStream).ToArray();
                            string swv = mTscHSafetyPLC.mASCIIEnc.GetString(temp, 0, bytesRead);
                            // With releasesOnly set, the version text must be exactly two
                            // characters after trailing whitespace is trimmed, otherwise -1 is
                            // returned. For example "12" gives 12, while "12b" gives -1 with the
                            // flag and 12 without it.
                            if (releasesOnly && swv.TrimEnd(null).Length != 2)
                                return softwareVersion;
                            int sw;
                            // Only the first two characters are parsed. Non-numeric text such as
                            // "ab" falls through to -1.
                            if (int.TryParse(swv.Substring(0, 2), out sw))
                            {
                                return sw;
                            }
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errText = errCode.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                            }
                        }
                    }
                }
                return softwareVersion;
            }

            public string GetSoftwareVersion(AmsNetId amsNetId, int amsPort)
            {
                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out absoluteNetId))
                        return null;

                    // In this overload a connection failure is caught, its message goes to the
                    // error list, and null is returned instead of the exception reaching the
                    // caller.
                    try
                    {
                        adsClient.Connect(absoluteNetId, amsPort);
                    }
                    catch (Exception exc)
                    {
                        // Error reporting is skipped when the node or its error list handler is
                        // missing or already disposed, so a late call after teardown does not
                        // touch disposed objects.
                        if (mSafetyProjectNode != null && !mSafetyProjectNode.IsDisposed && mSafetyProjectNode.ErrorListHandler != null && !mSafetyProjectNode.ErrorListHandler.IsDisposed)
                        {
                            string excText = exc.Message;
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(excText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                        return null;
                    }

                    using (AdsStream dataStream = new AdsStream(129))
                    {
                        int bytesRead;
                        AdsErrorCode errCode = adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.SoftwareVersion_DeviceAddress, dataStream, out bytesRead);
                        if (errCode == AdsErrorCode.NoError)
                        {
                            byte[] temp = ((MemoryStream)dataStream).ToArray();
                            // The raw version text is returned as it is, with no trimming or
                            // release filtering, unlike the integer overload.
                            return mTscHSafetyPLC.mASCIIEnc.GetString(temp, 0, bytesRead);
                        }
                        else
                        {
                            if (mSafetyProjectNode != null && !mSafetyProjectNode.IsDisposed && mSafetyProjectNode.ErrorListHandler != null && !mSafetyProjectNode.ErrorListHandler.IsDisposed)
                            {
                                string errText = errCode.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                            }
                        }
                    }
                }

                return null;
            }

            public virtual List<VersionHistoryItem> GetVersionHistory()
            {
                throw new NotFiniteNumberException();
            }

            public virtual int GetOnlineProjectCRC()
            {
                // -40000 is returned without any ADS traffic when the port is -1, the net id is
                // empty, or the tree item is disabled. It is the same value the other overload
                // returns when a read fails.
                if (mTscHSafetyPLC.AmsPort == -1 || mTscHSafetyPLC.AmsNetId == AmsNetId.Empty)
                {
                    return -40000;
                }

                if (mTscHSafetyPLC.IsTargetSystemTreeItemDisabled)
                    return -40000;

                return GetOnlineProjectCRC(mTscHSafetyPLC.AmsNetId, mTscHSafetyPLC.AmsPort);
            }

            public virtual int GetOnlineProjectCRC(AmsNetId amsNetId, int amsPort)
            {
                int onlineProjectCrc = -40000;

                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId absoluteNetId;
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out absoluteNetId))
                        return onlineProjectCrc;

                    adsClient.Connect(absoluteNetId, amsPort);

                    // The project CRC is read as two bytes, so a successful result is 0 to 65535
                    // and never equal to the -40000 failure value.
                    using (AdsStream dataStream = new AdsStream(sizeof(ushort)))
                    {
                        int bytesRead;
                        AdsErrorCode err = adsClient.TryRead(mTscHSafetyPLC.AdsMasterGroupIndex, mTscHSafetyPLC.ProjectCRC_DeviceAddress, dataStream, out bytesRead);

                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] buffer = ((MemoryStream)dataStream).ToArray();
                            onlineProjectCrc = BitConverter.ToUInt16(buffer, 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errText = err.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errText, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return onlineProjectCrc;
            }

            internal ushort GetEtherCATSlaveState()
            {
                // 0 is the "no state" result. It is returned for a missing configuration, an empty
                // net id or port -1, and when the net id cannot be resolved.
                if (mTscHSafetyPLC == null || null == mTscHSafetyPLC.AmsNetId || AmsNetId.Empty == mTscHSafetyPLC.AmsNetId || -1 == mTscHSafetyPLC.AmsPort)
                {
                    return 0;
                }

                AmsNetId absoluteNetId;
                if (!TryToGetAbsoluteAmsNetId(out absoluteNetId))
                    return 0;

                return GetEtherCATSlaveState(absoluteNetId, mTscHSafetyPLC.AmsPort);
            }

            /// <summary>
            /// The static overload needs an absolute address, so the instance overload resolves the
            /// net id before calling it.
            /// </summary>
            internal static ushort GetEtherCATSlaveState(AmsNetId amsNetId, int amsPort)
            {
                // if ams configuration is empty return 0
                if (null == amsNetId || AmsNetId.Empty == amsNetId)
                {
                    return 0;
                }

                // A relative net id gives 0 here because it is not resolved in the static
                // overload.
                if (amsNetId.IsRelative())
                {
                    return 0;
                }

                // Every failure, whether an ADS error code or any exception, gives 0, so callers
                // cannot tell an unreachable device from a state of 0.
                try
                {
                    using (EtherCATSlaveState ecatSlave = new EtherCATSlaveState(new AmsAddress(amsNetId, amsPort)))
                    {
                        ushort ecatState;
                        if (ecatSlave.ReadState(out ecatState) == AdsErrorCode.NoError)
                        {
                            return ecatState;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
            }

            /// <summary>
            /// The base overloads only check their arguments. A null argument (or userIndex -1)
            /// gives 1, and anything else gives 0 without contacting the device.
            /// </summary>
            public virtual int DownloadSafeUserDataSet(byte[] safeUserDataSet, string newUserName)
            {
                if (safeUserDataSet == null)
                {
                    return 1;
                }
                return 0;
            }

            public virtual int DownloadSafeUserDataSet(byte[] safeUserDataSet, byte[] safeAdminUserDataSet)
            {
                if (safeUserDataSet == null || safeAdminUserDataSet == null)
                {
                    return 1;
                }
                return 0;
            }

            public virtual int DownloadSafeUserDataSet(byte[] safeAdminUserDataSet, int userIndex)
            {
                if (safeAdminUserDataSet == null || userIndex == -1)
                {
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Returns 0 on success and errorIndex when the net id cannot be resolved or an
            /// AdsException occurs. Only AdsException is caught, so other exception types reach the
            /// caller.
            /// </summary>
            public virtual int DownloadDataSet(byte[] dataset, uint address, int errorIndex)
            {
                try
                {
                    using (TcAdsClient adsClient = new TcAdsClient())
                    {
                        AmsNetId absoluteNetId;
                        if (!TryToGetAbsoluteAmsNetId(out absoluteNetId))
                            return errorIndex;

                        adsClient.Connect(absoluteNetId, mTscHSafetyPLC.AmsPort);

                        // The stream is sized by ConfigDataSetLength, not by the data set's own
                        // length. The bytes are written into it and flushed before the stream is
                        // sent to the given address under the master group index.
                        using (AdsStream cfgDataStream = new AdsStream(mTscHSafetyPLC.ConfigDataSetLength))
                        {
                            using (BinaryWriter bw = new BinaryWriter(cfgDataStream))
                            {
                                bw.Write(dataset);
                                bw.Flush();
                                adsClient.Write(mTscHSafetyPLC.AdsMasterGroupIndex, address, cfgDataStream);
                            }
                        }
                    }
                }
                catch (AdsException ads)
                {
                    if (mSafetyProjectNode != null)
                    {
                        // The ADS exception message goes to the error list before the
                        // caller-chosen errorIndex is returned.
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ads.Message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                    }
                    return errorIndex;
                }
                return 0;
            }

            protected bool TryToGetAbsoluteAmsNetId(out AmsNetId absoluteNetId)
            {
                // The out value is null whenever false is returned because no owning configuration
                // exists. Otherwise the work goes to the overload that takes the configured net
                // id.
                absoluteNetId = null;
                if (mTscHSafetyPLC == null)
                    return false;
                return TryToGetAbsoluteAmsNetId(mTscHSafetyPLC.AmsNetId, out absoluteNetId);
            }
        }

        #endregion AdsCommunicator

        #endregion Online

        #region Customize Safety Project File

        public override bool CustomizeSafetyProject()
        {
            // Customizing the project only reports whether the target system allows it.
            return IsTargetSystemCustomizable;
        }

        #endregion Customize Safety Project File

        // Set Device info
        internal override void SetDeviceInfo()
        {
            // The package is cast to SafetyApplicationLanguagePackage to read the TwinSAFE
            // device-info options.
            SafetyApplicationLanguagePackage package = (SafetyApplicationLanguagePackage)mSafetyProjectNode.Package;

            // Each option can only switch mapping on. A false option leaves MapProjectCrc or
            // MapSerialNumber as it was, so this never turns mapping off.
            if (package.TwinSafeOptionsInfoData.DeviceInfoProjectCrc)
                this.MapProjectCrc = package.TwinSafeOptionsInfoData.DeviceInfoProjectCrc;
            if (package.TwinSafeOptionsInfoData.DeviceInfoSerialNumber)
                this.MapSerialNumber = package.TwinSafeOptionsInfoData.DeviceInfoSerialNumber;
        }

        #region Dispose

        public override void Dispose()
        {
            // Each multi-setting member is released and set to null behind a null check, so a
            // second Dispose call does nothing.
            if (this.ApplicationLanguage_MultiSetting != null)
            {
                this.ApplicationLanguage_MultiSetting.Dispose();
                this.ApplicationLanguage_MultiSetting = null;
            }

            if (this.SafetyAliasDevices_MultiSetting != null)
            {
                // The alias device lists are cleared before being dropped, so anyone else still
                // holding the same list instance sees it empty.
                this.SafetyAliasDevices_MultiSetting.Clear();
                this.SafetyAliasDevices_MultiSetting = null;
            }

            if (this.LocalSafetyAliasDevices_MultiSetting != null)
            {
                this.LocalSafetyAliasDevices_MultiSetting.Clear();
                this.LocalSafetyAliasDevices_MultiSetting = null;
            }
        }
        #endregion Dispose

        #endregion class TargetSystemConfigHSafetyPLC
    }
}
