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
        private const uint ADSIGRP_CANOPEN_SDO = 0xf422;
        private const uint ADSIGRP_ECAT_FOE_FCLOSE = 0xf443;
        private const uint ADSIGRP_ECAT_FOE_FOPENWRITE = 0xf442;
        private const uint ADSIGRP_ECAT_FOE_FWRITE = 0xf445;
        private ushort mTimeoutStateChange1 = 3000;
        private ushort mTimeoutStateChange2 = 10000;
        private ushort mTimeoutStateChange3 = 5000;
        private ushort mTimeoutStateChange4 = 200;
        private byte[] mData;
        private ushort? mPhysAddr = null;

        public event EventHandler<ProgressChangedEventArgs> FoEDownloadProgressChanged;

        /// <summary>
        /// data is not checked here but must be non-null before Download. Default timeouts are
        /// 3000, 10000, 5000 and 200.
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
        /// Returns the ADS result; ErrorMsg and PowerCycleRequired describe the last call only.
        /// Without goToBootstrap the file is sent in the current state.
        /// </summary>
        public AdsErrorCode Download(bool goToBootstrap, uint password, bool updateFwVersionInAsicEeprom = false)
        {
            AdsErrorCode errorCode;
            this.PowerCycleRequired = false;
            this.ErrorMsg = null;
            using (EtherCATSlaveState state = new EtherCATSlaveState(this.AmsAddress) { AutoIncrAddr = this.AutoIncrAddr, PhysAddr = this.PhysAddr })
            {
                ushort num = 3;
                ushort deviceState = 0;
                ushort num3 = 0;
                errorCode = state.ReadState(out deviceState);
                if (errorCode == 0)
                {
                    // Keeps the low four state bits, so higher bits such as the error flag do not
                    // make the comparisons below fail.
                    deviceState = (ushort) (deviceState & 15);
                    num3 = deviceState;
                    if (goToBootstrap)
                    {
                        num3 = 1;
                        // The wait is never shorter than 5000, whatever value is configured.
                        ushort num4 = Math.Max(this.mTimeoutStateChange3, (ushort) 0x1388);
                        // Bootstrap and Init are both valid starting points; from any other state
                        // the device must first drop to Init.
                        bool initReached = (deviceState == num) || (1 == deviceState);
                        if (!initReached)
                        {
                            errorCode = state.WaitForState(num3, num4);
                            initReached = errorCode == 0;
                        }
                        if (initReached)
                        {
                            // The first pass asks for bootstrap; if that fails, num becomes 2 and
                            // the second pass asks for PreOp instead. num keeps that value for the
                            // checks further down and for the final restore.
                            for (int i = 0; i < 2; i++)
                            {
                                num3 = num;
                                if (deviceState != num)
                                {
                                    num4 = Math.Max(this.mTimeoutStateChange1, (ushort) 0x1388);
                                    errorCode = state.WaitForState(num3, num4);
                                    if (errorCode == 0)
                                    {
                                        break;
                                    }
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
                                    num = 2;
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
                if (errorCode == 0)
                {
                    Encoding aSCII = Encoding.ASCII;
                    string s = "FW";
                    byte[] buffer = aSCII.GetBytes(s);
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        // Each FoE request may wait up to 200000 ms before the client gives up.
                        client.Timeout = 0x30d40;
                        client.Connect(this.AmsAddress);
                        int pcbReturn = 0;
                        int length = 200;
                        byte[] buffer3 = new byte[length];
                        // Opens the file "FW" for writing (0xf442 is the FOE open-write group).
                        // The password goes in the index offset, and the reply holds the file
                        // handle.
                        errorCode = client.TryReadWrite(0xf442, password, buffer3, 0, length - 1, buffer, 0, buffer.Length, out pcbReturn);
                        if (errorCode == 0)
                        {
                            // Only a 4-byte file handle is a valid reply. pcbReturn is cleared so
                            // the handle bytes are not appended to ErrorMsg as text below.
                            if (4 != pcbReturn)
                            {
                                pcbReturn = 0;
                                errorCode = AdsErrorCode.DeviceInvalidSize;
                            }
                            else
                            {
                                uint fileHandle = BitConverter.ToUInt32(buffer3, 0);
                                int num7 = 0x4000;
                                byte[] buffer4 = new byte[num7];
                                int num8 = this.mData.Length;
                                int finishedStep = 0;
                                // Ceiling division; e.g. 40000 bytes in 16384-byte chunks gives
                                // (40000 + 16383) / 16384 = 3 steps.
                                int maxSteps = (num8 + num7) - 1;
                                maxSteps /= num7;
                                using (MemoryStream stream = new MemoryStream(this.mData))
                                {
                                    while (num8 > 0)
                                    {
                                        finishedStep++;
                                        // The MemoryStream returns fewer than 16384 bytes only on
                                        // the last chunk.
                                        int count = stream.Read(buffer4, 0, num7);
                                        errorCode = client.TryReadWrite(0xf445, fileHandle, buffer3, 0, length - 1, buffer4, 0, count, out pcbReturn);
                                        if (errorCode != 0)
                                        {
                                            break;
                                        }
                                        num8 -= count;
                                        this.OnFoEDownloadProgressChanged(finishedStep, maxSteps);
                                    }
                                    // The close is sent only after every byte was written. With
                                    // empty data the loop is skipped and only the close is sent.
                                    if (num8 == 0)
                                    {
                                        errorCode = client.TryReadWrite(0xf443, fileHandle, buffer3, 0, length - 1, new byte[0], 0, 0, out pcbReturn);
                                    }
                                }
                            }
                        }
                        if (errorCode != 0)
                        {
                            this.ErrorMsg = string.Format(Resources.FoeDownloadFailedToDownloadFile, this.AmsAddress);
                            if (pcbReturn > 0)
                            {
                                // TrimEnd with an empty array strips trailing whitespace from the
                                // device's reply text.
                                string str2 = aSCII.GetString(buffer3, 0, pcbReturn).TrimEnd(new char[0]);
                                if (!string.IsNullOrWhiteSpace(str2))
                                {
                                    this.ErrorMsg = string.Format("{0} {1}", this.ErrorMsg, str2);
                                }
                            }
                        }
                    }
                }
                bool stateChangeTimeout = false;
                if ((errorCode == 0) && updateFwVersionInAsicEeprom)
                {
                    // The EEPROM update runs only if the device was sent to bootstrap here or was
                    // already in it. It goes to Init, then PreOp, then reads the version string
                    // over SDO.
                    if (goToBootstrap || (3 == deviceState))
                    {
                        string str3 = string.Format("Failed to write firmware version to eeprom of '{0}'({1})!", this.AmsAddress, this.PhysAddr);
                        // Twice the back-timeout, at least 5000; e.g. 3000 gives 6000.
                        ushort num10 = (ushort) Math.Max((int) (this.mTimeoutStateChange3 * 2), 0x1388);
                        errorCode = state.WaitForState(1, num10, out stateChangeTimeout);
                        if (errorCode == 0)
                        {
                            num3 = 1;
                            num10 = Math.Max(this.mTimeoutStateChange1, (ushort) 0x1388);
                            errorCode = state.WaitForState(2, num10, out stateChangeTimeout);
                            if (errorCode == 0)
                            {
                                num3 = 2;
                                using (TcAdsClient client2 = new TcAdsClient())
                                {
                                    int num11;
                                    client2.Connect(this.AmsAddress);
                                    byte[] buffer6 = new byte[0x100];
                                    errorCode = client2.TryRead(0xf422, 0x100A0000, buffer6, 0, buffer6.Length, out num11);
                                    if (errorCode == 0)
                                    {
                                        // TrimEnd with one default char strips the trailing NUL
                                        // padding left in the fixed buffer.
                                        string input = Encoding.ASCII.GetString(buffer6, 0, num11).TrimEnd(new char[1]);
                                        uint num12 = 0;
                                        bool flag2 = false;
                                        if (!string.IsNullOrEmpty(input))
                                        {
                                            // Takes the leading integer and ignores any text after
                                            // it, e.g. "12 build" gives 12. A negative value wraps
                                            // to a large uint and so fails the 16-bit check below,
                                            // except -0.
                                            Match match = Regex.Match(input, @"^\s*(?<number>(?<sign>[+-]?)[0-9]+)");
                                            if (match.Success && (match.Groups["number"].Success && !string.IsNullOrEmpty(match.Groups["number"].Value)))
                                            {
                                                if (match.Groups["sign"].Success && (match.Groups["sign"].Value == "-"))
                                                {
                                                    int num13;
                                                    if (int.TryParse(match.Groups["number"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out num13))
                                                    {
                                                        num12 = (uint) num13;
                                                        flag2 = true;
                                                    }
                                                }
                                                else
                                                {
                                                    flag2 = uint.TryParse(match.Groups["number"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out num12);
                                                }
                                            }
                                        }
                                        // The EEPROM write takes a ushort, so larger values are
                                        // rejected.
                                        if (flag2 && (num12 <= 0xffff))
                                        {
                                            using (TcAdsClient client3 = new TcAdsClient())
                                            {
                                                int num14;
                                                // Uses port 0xffff of the same NetId; the FlbCmds
                                                // calls address the device by PhysAddr.
                                                client3.Connect(this.AmsAddress.NetId, 0xffff);
                                                // Up to five tries, and a try counts only when the
                                                // value read back equals the one written. num14 ends
                                                // at 5 only if every try failed.
                                                for (num14 = 0; num14 < 5; num14++)
                                                {
                                                    if (FlbCmds.WriteAsicEepromFwVersion(client3, this.PhysAddr, true, (ushort) num12))
                                                    {
                                                        ushort num16 = 0;
                                                        if (FlbCmds.ReadAsicEepromFwVersion(client3, this.PhysAddr, true, out num16) && (num16 == num12))
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (5 == num14)
                                                {
                                                    errorCode = AdsErrorCode.DeviceError;
                                                }
                                                else
                                                {
                                                    // Clearing str3 leaves ErrorMsg unchanged below.
                                                    str3 = null;
                                                }
                                            }
                                        }
                                        else if (input.IndexOf("BETA", 0, StringComparison.OrdinalIgnoreCase) < 0)
                                        {
                                            string str4 = string.Format("Invalid Firmware version {0}.", input);
                                            str3 = string.Format("{0} {1}", str3, str4);
                                            errorCode = AdsErrorCode.DeviceInvalidData;
                                        }
                                    }
                                }
                            }
                        }
                        if (str3 != null)
                        {
                            this.ErrorMsg = str3;
                        }
                        // A timeout while changing state is returned as success;
                        // PowerCycleRequired becomes true below, and ErrorMsg may still hold the
                        // EEPROM text.
                        if (stateChangeTimeout)
                        {
                            errorCode = AdsErrorCode.NoError;
                        }
                    }
                }
                else if (goToBootstrap && (deviceState != num))
                {
                    ushort num17 = (ushort) Math.Max((int) (2 * this.mTimeoutStateChange3), 0x1388);
                    if (state.WaitForState(1, num17, out stateChangeTimeout) == 0)
                    {
                        num3 = 1;
                    }
                }
                this.PowerCycleRequired = stateChangeTimeout;
                // Takes the device back to its entry state unless a power cycle is pending. The
                // timeout adds the budget for each leg, with a floor of 15000; e.g. with the
                // defaults, going from Op back to Init gives 5000 + 2 * 10000 = 25000. The result
                // of this wait is not checked, so the returned code stays as it was.
                if (!this.PowerCycleRequired && (deviceState != num3))
                {
                    int num18 = 0;
                    if (num3 == 1)
                    {
                        num18 += this.mTimeoutStateChange3;
                    }
                    if (deviceState == 1)
                    {
                        num18 += this.mTimeoutStateChange1;
                    }
                    if (deviceState == 4)
                    {
                        num18 += this.mTimeoutStateChange2;
                    }
                    if (deviceState == 8)
                    {
                        num18 += 2 * this.mTimeoutStateChange2;
                    }
                    num18 = Math.Max(num18, 0x3a98);
                    state.WaitForState(deviceState, num18);
                }
            }
            return errorCode;
        }

        private void OnFoEDownloadProgressChanged(int finishedStep, int maxSteps)
        {
            // maxSteps is never zero here, because progress is reported only after a chunk was
            // sent.
            float num = (100f * finishedStep) / ((float) maxSteps);
            int progressPercentage = Math.Max(0, Math.Min((int) num, 100));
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
            // Unless set, the AMS port number is used as the physical address.
            get => 
                this.mPhysAddr ?? ((ushort) this.AmsAddress.Port);
            set => 
                this.mPhysAddr = new ushort?(value);
        }

        public ushort? AutoIncrAddr { get; set; }
    }
}
