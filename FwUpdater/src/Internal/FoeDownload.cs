/*
 * Writes a firmware image to an EtherCAT slave through ADS file-write index groups, optionally
 * moving the slave to bootstrap first and storing the new firmware version in its ASIC EEPROM
 * afterwards. Download reads the slave state through EtherCATSlaveState and requests Init and then
 * bootstrap, or PreOp if bootstrap fails. It opens a file named FW with the password, sends the
 * data in 16384-byte chunks, raising FoEDownloadProgressChanged after each, and then closes the
 * file. Finally it moves the slave back to the state it started in, unless a state change timed
 * out, in which case PowerCycleRequired is set. Addresses and timeouts must be set before
 * Download, and ErrorMsg and PowerCycleRequired describe only the latest call.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using global::TwinCAT.Ads;

    internal class FoeDownload
    {
        /// <summary>
        /// ADS index groups used by Download: FOPENWRITE, FWRITE and FCLOSE are sent in that order
        /// for one file, and the SDO group reads the version text after the download.
        /// </summary>
        private const uint ADSIGRP_CANOPEN_SDO = 0xf422;
        private const uint ADSIGRP_ECAT_FOE_FCLOSE = 0xf443;
        private const uint ADSIGRP_ECAT_FOE_FOPENWRITE = 0xf442;
        private const uint ADSIGRP_ECAT_FOE_FWRITE = 0xf445;
        /// <summary>
        /// Timeouts for slave state changes, passed to WaitForState; Download raises the ones it
        /// uses to at least 5000 and derives the restore timeout from them.
        /// </summary>
        private ushort mTimeoutStateChange1 = 3000;
        private ushort mTimeoutStateChange2 = 10000;
        private ushort mTimeoutStateChange3 = 5000;
        private ushort mTimeoutStateChange4 = 200;
        private byte[] mData;
        /// <summary>
        /// Null until PhysAddr is set, and the PhysAddr getter then falls back to the port of
        /// AmsAddress.
        /// </summary>
        private ushort? mPhysAddr = null;

        public event EventHandler<ProgressChangedEventArgs> FoEDownloadProgressChanged;

        /// <summary>
        /// Only amsAddress is checked for null; data is stored as given, and Download reads its
        /// Length. The defaults are 10000 for timeoutP2S2O and 5000 for timeoutBack2PI.
        /// </summary>
        public FoeDownload(global::TwinCAT.Ads.AmsAddress amsAddress, byte[] data, ushort timeoutI2P = 3000, ushort timeoutP2S2O = 0x2710, ushort timeoutBack2PI = 0x1388, ushort timeoutO2S = 200)
        {
            if (null == amsAddress)
            {
                throw new ArgumentNullException("amsAddress");
            }
            this.AmsAddress = amsAddress;
            this.mData = data;
            this.mTimeoutStateChange1 = timeoutI2P;
            this.mTimeoutStateChange2 = timeoutP2S2O;
            this.mTimeoutStateChange3 = timeoutBack2PI;
            this.mTimeoutStateChange4 = timeoutO2S;
        }

        /// <summary>
        /// Returns the first ADS error that stopped the sequence, or NoError; ErrorMsg holds the
        /// text for it, and the password travels as the index offset of the file-open request.
        /// </summary>
        public AdsErrorCode Download(bool goToBootstrap, uint password, bool updateFwVersionInAsicEeprom = false)
        {
            AdsErrorCode errorCode;
            this.PowerCycleRequired = false;
            this.ErrorMsg = null;
            // The slave-state object is disposed when Download ends and uses the same AutoIncrAddr
            // and PhysAddr as the EEPROM write.
            using (EtherCATSlaveState state = new EtherCATSlaveState(this.AmsAddress) { AutoIncrAddr = this.AutoIncrAddr, PhysAddr = this.PhysAddr })
            {
                // downloadState is the state the download runs in (3, bootstrap, or 2 after
                // fallback). reachedState is the state the slave was last driven to, and the final
                // restore compares it with deviceState, which keeps the original state for the
                // whole method.
                ushort downloadState = 3;
                ushort deviceState = 0;
                ushort reachedState = 0;
                errorCode = state.ReadState(out deviceState);
                if (errorCode == 0)
                {
                    // Keeps only the low four bits, which hold the state code, so an error flag
                    // set above them does not spoil comparisons with 1, 2, 3, 4 or 8.
                    deviceState = (ushort) (deviceState & 15);
                    reachedState = deviceState;
                    // Without goToBootstrap the file is written in whatever state the slave is
                    // already in, and reachedState equals deviceState, so no restore follows.
                    if (goToBootstrap)
                    {
                        reachedState = 1;
                        ushort timeout = Math.Max(this.mTimeoutStateChange3, (ushort) 0x1388);
                        // A slave already in bootstrap or Init skips the wait for Init.
                        bool initReached = (deviceState == downloadState) || (1 == deviceState);
                        if (!initReached)
                        {
                            errorCode = state.WaitForState(reachedState, timeout);
                            initReached = errorCode == 0;
                        }
                        if (initReached)
                        {
                            // The first pass asks for bootstrap; if that fails, downloadState becomes 2 and
                            // the second pass asks for PreOp instead. downloadState keeps that value for the
                            // checks further down and for the final restore.
                            for (int i = 0; i < 2; i++)
                            {
                                // reachedState is set before the wait, so after a failure it still
                                // names the requested state for the restore check.
                                reachedState = downloadState;
                                if (deviceState != downloadState)
                                {
                                    timeout = Math.Max(this.mTimeoutStateChange1, (ushort) 0x1388);
                                    errorCode = state.WaitForState(reachedState, timeout);
                                    if (errorCode == 0)
                                    {
                                        break;
                                    }
                                    // A failed first pass only switches downloadState to 2 for the
                                    // retry. A failure on the second pass sets the PreOp message,
                                    // but DeviceAborted leaves ErrorMsg null with errorCode still
                                    // nonzero.
                                    if ((i > 0) && (AdsErrorCode.DeviceAborted != errorCode))
                                    {
                                        if (i == 0)
                                        {
                                            this.ErrorMsg = string.Format(Resources.FoeDownloadFailedBecauseSwitchingToBootstrapFailed, this.AmsAddress);
                                            break;
                                        }
                                        this.ErrorMsg = string.Format(Resources.FoeDownloadFailedBecauseSwitchingToPreopFailed, this.AmsAddress);
                                        break;
                                    }
                                    downloadState = 2;
                                }
                            }
                        }
                        else
                        {
                            this.ErrorMsg = string.Format(Resources.FoeDownloadFailedBecauseSwitchingToInitFailed, this.AmsAddress);
                        }
                    }
                }
                else
                {
                    this.ErrorMsg = string.Format(Resources.FoeDownloadFailedBecauseReadingStateFailed, this.AmsAddress);
                }
                // The file transfer runs only if every state step so far succeeded.
                if (errorCode == 0)
                {
                    Encoding ascii = Encoding.ASCII;
                    byte[] fileName = ascii.GetBytes("FW");
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        // The ADS client timeout is in milliseconds, here 200000, so that long
                        // flash writes on the slave do not abort a request.
                        client.Timeout = 0x30d40;
                        client.Connect(this.AmsAddress);
                        int pcbReturn = 0;
                        // The same 200-byte reply buffer serves the open, every write and the
                        // close, and it is read back for error text below.
                        int length = 200;
                        byte[] reply = new byte[length];
                        // Opens the file "FW" for writing.
                        // The password goes in the index offset, and the reply holds the file
                        // handle.
                        errorCode = client.TryReadWrite(ADSIGRP_ECAT_FOE_FOPENWRITE, password, reply, 0, length - 1, fileName, 0, fileName.Length, out pcbReturn);
                        if (errorCode == 0)
                        {
                            // A reply of any length but 4 bytes cannot hold a handle. pcbReturn is
                            // cleared so that no reply text is appended to the error.
                            if (4 != pcbReturn)
                            {
                                pcbReturn = 0;
                                errorCode = AdsErrorCode.DeviceInvalidSize;
                            }
                            else
                            {
                                uint fileHandle = BitConverter.ToUInt32(reply, 0);
                                int chunkSize = 0x4000;
                                byte[] chunk = new byte[chunkSize];
                                int bytesLeft = this.mData.Length;
                                int finishedStep = 0;
                                // Rounds up: 40000 bytes gives (40000 + 16383) / 16384 = 3 steps.
                                // Empty data gives 0 steps, skips the loop, sends no progress
                                // event and still closes the file.
                                int maxSteps = (bytesLeft + chunkSize) - 1;
                                maxSteps /= chunkSize;
                                using (MemoryStream stream = new MemoryStream(this.mData))
                                {
                                    while (bytesLeft > 0)
                                    {
                                        finishedStep++;
                                        // Each read fills up to 16384 bytes; the last chunk may be
                                        // shorter, and only count bytes are sent.
                                        int count = stream.Read(chunk, 0, chunkSize);
                                        errorCode = client.TryReadWrite(ADSIGRP_ECAT_FOE_FWRITE, fileHandle, reply, 0, length - 1, chunk, 0, count, out pcbReturn);
                                        if (errorCode != 0)
                                        {
                                            break;
                                        }
                                        bytesLeft -= count;
                                        this.OnFoEDownloadProgressChanged(finishedStep, maxSteps);
                                    }
                                    // The close is sent only after all bytes were written; after a
                                    // failed write the handle is left open.
                                    if (bytesLeft == 0)
                                    {
                                        errorCode = client.TryReadWrite(ADSIGRP_ECAT_FOE_FCLOSE, fileHandle, reply, 0, length - 1, new byte[0], 0, 0, out pcbReturn);
                                    }
                                }
                            }
                        }
                        if (errorCode != 0)
                        {
                            this.ErrorMsg = string.Format(Resources.FoeDownloadFailedToDownloadFile, this.AmsAddress);
                            // pcbReturn belongs to the call that failed, so its reply text, with
                            // trailing whitespace trimmed, is added to the message.
                            if (pcbReturn > 0)
                            {
                                string replyText = ascii.GetString(reply, 0, pcbReturn).TrimEnd(new char[0]);
                                if (!string.IsNullOrWhiteSpace(replyText))
                                {
                                    this.ErrorMsg = string.Format("{0} {1}", this.ErrorMsg, replyText);
                                }
                            }
                        }
                    }
                }
                bool stateChangeTimeout = false;
                if ((errorCode == 0) && updateFwVersionInAsicEeprom)
                {
                    // The version update runs only when the slave was put into bootstrap here or
                    // already started in it.
                    if (goToBootstrap || (3 == deviceState))
                    {
                        // Preset failure text, copied to ErrorMsg below unless a verified EEPROM
                        // write clears it.
                        string eepromErrorMsg = string.Format("Failed to write firmware version to eeprom of '{0}'({1})!", this.AmsAddress, this.PhysAddr);
                        ushort timeout = (ushort) Math.Max(this.mTimeoutStateChange3 * 2, 0x1388);
                        // Leaves bootstrap for Init, then goes to PreOp, where the version text is
                        // read over SDO; an out timeout flag from either wait later turns into
                        // PowerCycleRequired.
                        errorCode = state.WaitForState(1, timeout, out stateChangeTimeout);
                        if (errorCode == 0)
                        {
                            reachedState = 1;
                            timeout = Math.Max(this.mTimeoutStateChange1, (ushort) 0x1388);
                            errorCode = state.WaitForState(2, timeout, out stateChangeTimeout);
                            if (errorCode == 0)
                            {
                                reachedState = 2;
                                using (TcAdsClient sdoClient = new TcAdsClient())
                                {
                                    int bytesRead;
                                    sdoClient.Connect(this.AmsAddress);
                                    byte[] versionBuffer = new byte[0x100];
                                    errorCode = sdoClient.TryRead(ADSIGRP_CANOPEN_SDO, 0x100A0000, versionBuffer, 0, versionBuffer.Length, out bytesRead);
                                    if (errorCode == 0)
                                    {
                                        // Trailing NUL bytes from the fixed-size buffer are
                                        // trimmed before parsing.
                                        string input = Encoding.ASCII.GetString(versionBuffer, 0, bytesRead).TrimEnd(new char[1]);
                                        uint fwVersion = 0;
                                        bool versionParsed = false;
                                        if (!string.IsNullOrEmpty(input))
                                        {
                                            // Takes leading digits after optional whitespace and
                                            // sign and ignores the rest, so "12 build" gives 12. A
                                            // string with no leading digits, including an empty
                                            // one, is not parsed.
                                            Match match = Regex.Match(input, @"^\s*(?<number>(?<sign>[+-]?)[0-9]+)");
                                            if (match.Success && (match.Groups["number"].Success && !string.IsNullOrEmpty(match.Groups["number"].Value)))
                                            {
                                                // A negative number is parsed as int and cast, so
                                                // "-1" becomes 4294967295 and fails the 0xffff check
                                                // below, while "-0" becomes 0.
                                                if (match.Groups["sign"].Success && (match.Groups["sign"].Value == "-"))
                                                {
                                                    int signedVersion;
                                                    if (int.TryParse(match.Groups["number"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out signedVersion))
                                                    {
                                                        fwVersion = (uint) signedVersion;
                                                        versionParsed = true;
                                                    }
                                                }
                                                else
                                                {
                                                    versionParsed = uint.TryParse(match.Groups["number"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out fwVersion);
                                                }
                                            }
                                        }
                                        // Only versions that fit the 16-bit EEPROM field are
                                        // written, for example 12 or 65535 but not 65536.
                                        if (versionParsed && (fwVersion <= 0xffff))
                                        {
                                            using (TcAdsClient eepromClient = new TcAdsClient())
                                            {
                                                int tries;
                                                eepromClient.Connect(this.AmsAddress.NetId, 0xffff);
                                                // Up to five tries, and a try counts only when the
                                                // value read back equals the one written. tries ends
                                                // at 5 only if every try failed.
                                                for (tries = 0; tries < 5; tries++)
                                                {
                                                    if (FlbCmds.WriteAsicEepromFwVersion(eepromClient, this.PhysAddr, true, (ushort) fwVersion))
                                                    {
                                                        ushort versionReadBack = 0;
                                                        if (FlbCmds.ReadAsicEepromFwVersion(eepromClient, this.PhysAddr, true, out versionReadBack) && (versionReadBack == fwVersion))
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                // Five failed tries turn into DeviceError, and the
                                                // preset EEPROM message becomes ErrorMsg.
                                                if (5 == tries)
                                                {
                                                    errorCode = AdsErrorCode.DeviceError;
                                                }
                                                else
                                                {
                                                    // Clearing eepromErrorMsg leaves ErrorMsg unchanged below.
                                                    eepromErrorMsg = null;
                                                }
                                            }
                                        }
                                        else if (input.IndexOf("BETA", 0, StringComparison.OrdinalIgnoreCase) < 0)
                                        {
                                            string invalidVersionMsg = string.Format("Invalid Firmware version {0}.", input);
                                            eepromErrorMsg = string.Format("{0} {1}", eepromErrorMsg, invalidVersionMsg);
                                            errorCode = AdsErrorCode.DeviceInvalidData;
                                        }
                                    }
                                }
                            }
                        }
                        if (eepromErrorMsg != null)
                        {
                            this.ErrorMsg = eepromErrorMsg;
                        }
                        // A timed-out state change returns NoError; the caller learns of it
                        // through PowerCycleRequired instead.
                        if (stateChangeTimeout)
                        {
                            errorCode = AdsErrorCode.NoError;
                        }
                    }
                }
                else if (goToBootstrap && (deviceState != downloadState))
                {
                    ushort timeout = (ushort) Math.Max(2 * this.mTimeoutStateChange3, 0x1388);
                    if (state.WaitForState(1, timeout, out stateChangeTimeout) == 0)
                    {
                        reachedState = 1;
                    }
                }
                this.PowerCycleRequired = stateChangeTimeout;
                // The restore result is ignored, so the returned code reflects only the download
                // and version steps.
                if (!this.PowerCycleRequired && (deviceState != reachedState))
                {
                    // Sums the timeouts for the transitions needed to get back. With defaults, a
                    // slave that started in Op (8) and now sits in Init gives 5000 + 2 * 10000 =
                    // 25000. The sum is never below 15000.
                    int restoreTimeout = 0;
                    if (reachedState == 1)
                    {
                        restoreTimeout += this.mTimeoutStateChange3;
                    }
                    if (deviceState == 1)
                    {
                        restoreTimeout += this.mTimeoutStateChange1;
                    }
                    if (deviceState == 4)
                    {
                        restoreTimeout += this.mTimeoutStateChange2;
                    }
                    if (deviceState == 8)
                    {
                        restoreTimeout += 2 * this.mTimeoutStateChange2;
                    }
                    restoreTimeout = Math.Max(restoreTimeout, 0x3a98);
                    state.WaitForState(deviceState, restoreTimeout);
                }
            }
            return errorCode;
        }

        private void OnFoEDownloadProgressChanged(int finishedStep, int maxSteps)
        {
            // Example: step 1 of 3 gives 33.3, truncated to 33; the clamp keeps the value between
            // 0 and 100.
            float percentage = (100f * finishedStep) / ((float) maxSteps);
            int progressPercentage = Math.Max(0, Math.Min((int) percentage, 100));
            if (this.FoEDownloadProgressChanged != null)
            {
                this.FoEDownloadProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, null));
            }
        }

        public bool PowerCycleRequired { get; private set; }

        public string ErrorMsg { get; private set; }

        public global::TwinCAT.Ads.AmsAddress AmsAddress { get; private set; }

        public ushort TimeoutStateChangeI2P
        {
            get => 
                this.mTimeoutStateChange1;
            set => 
                this.mTimeoutStateChange1 = value;
        }

        public ushort TimeoutStateChangeP2S2O
        {
            get => 
                this.mTimeoutStateChange2;
            set => 
                this.mTimeoutStateChange2 = value;
        }

        public ushort TimeoutStateChangeBack2PI
        {
            get => 
                this.mTimeoutStateChange3;
            set => 
                this.mTimeoutStateChange3 = value;
        }

        public ushort TimeoutStateChangeO2S
        {
            get => 
                this.mTimeoutStateChange4;
            set => 
                this.mTimeoutStateChange4 = value;
        }

        public ushort PhysAddr
        {
            // Falls back to the port of AmsAddress when no physical address was set.
            get => 
                this.mPhysAddr ?? ((ushort) this.AmsAddress.Port);
            set => 
                this.mPhysAddr = new ushort?(value);
        }

        /// <summary>
        /// Passed unchanged to EtherCATSlaveState; null leaves addressing to that class.
        /// </summary>
        public ushort? AutoIncrAddr { get; set; }
    }
}
