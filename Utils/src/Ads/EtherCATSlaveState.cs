/*
 * Reads and changes the state-machine state of one EtherCAT slave through ADS reads and writes to
 * the master device. The master is reached at the slave's own NetId on port ECAT_MASTER_PORT, and
 * the slave's physical address is used as the index offset. The constructor opens the master
 * connection, each instance state method checks that it is still open and not disposed, and
 * Dispose closes it. WaitForState builds on ReadState and WriteState: it may first clear an error
 * flag, then writes the target state and polls until that state is reached, the wait fails or it
 * times out. When a read finds Init and AutoIncrAddr is set, the slave is also asked whether it
 * needs a power cycle.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads
{
    public class EtherCATSlaveState : IDisposable
    {
        /// <summary>
        /// Port of the EtherCAT master device; joined with the slave's NetId it forms
        /// MasterAmsAddress.
        /// </summary>
        private const int ECAT_MASTER_PORT = 0x0000FFFF;
        private const uint ECADS_IGRP_SLAVE_STATEMACHINE = 0x09;
        private const uint ECADS_IGRP_MASTER_SLAVE_AUTOINC_OFFS = 0x1a;
        /// <summary>
        /// The low four bits of a state word hold the state code, Init to OP, and
        /// DEVICE_STATE_ERROR is a separate flag above them, so 0x14 reads as SafeOP with the error
        /// flag set.
        /// </summary>
        public const ushort DEVICE_STATE_MASK = 0x0F;
        public const ushort DEVICE_STATE_INIT = 0x01;
        public const ushort DEVICE_STATE_PREOP = 0x02;
        public const ushort DEVICE_STATE_BOOTSTRAP = 0x03;
        public const ushort DEVICE_STATE_SAFEOP = 0x04;
        public const ushort DEVICE_STATE_OP = 0x08;
        public const ushort DEVICE_STATE_ERROR = 0x10;

        #region Private fields

        /// <summary>
        /// Connection to the master, opened in the constructor and disposed and set to null by
        /// Dispose; every read and write goes through it.
        /// </summary>
        private TcAdsClient mMasterClient;
        /// <summary>
        /// Null until PhysAddr is set; while it is null, PhysAddr falls back to the port of
        /// AmsAddress.
        /// </summary>
        private ushort? mPhysAddr;
        private bool mIsDisposed;

        #endregion

        #region Public properties

        public AmsAddress MasterAmsAddress { get; private set; }
        public AmsAddress AmsAddress { get; private set; }
        /// <summary>
        /// When set, ReadState(out state, out powerCycle) adds this value to the master's
        /// auto-increment offset to address the power-cycle check; when it is null, that check is
        /// skipped.
        /// </summary>
        public ushort? AutoIncrAddr { get; set; }
        public ushort PhysAddr
        {
            get
            {
                // Example: with port 1001 and no value set, the physical address is 1001; the cast
                // keeps only the low 16 bits of the port.
                if (!mPhysAddr.HasValue)
                {
                    return ((ushort)this.AmsAddress.Port);
                }
                return (mPhysAddr.Value);
            }
            set
            {
                mPhysAddr = value;
            }
        }

        #endregion

        #region Constructor / Destructor

        public EtherCATSlaveState(AmsAddress amsAddress)
        {
            // The master address is built from this NetId as given, so a relative NetId (first
            // four bytes zero, last two not both zero) must be resolved by the caller before
            // construction.
            if (null == amsAddress)
            {
                throw new ArgumentNullException("amsAddress");
            }
            if (amsAddress.IsRelative())
            {
                throw new ArgumentException("Relative AmsAddresses are not supported.", "amsAddress");
            }

            this.AmsAddress = amsAddress;
            mPhysAddr = null;
            this.MasterAmsAddress = new AmsAddress(this.AmsAddress.NetId, EtherCATSlaveState.ECAT_MASTER_PORT);

            // The client stays connected for the object's lifetime; each state method checks
            // IsConnected before using it.
            mMasterClient = new TcAdsClient();
            mMasterClient.Connect(this.MasterAmsAddress);
        }

        #endregion
        
        #region State transitions

        /// <summary>
        /// Reads the state and, only when its low four bits are Init and AutoIncrAddr is set, asks
        /// FlbCmds.NeedsPowerCycle about the slave; powerCycle stays false in every other case and
        /// when that call returns false.
        /// </summary>
        public AdsErrorCode ReadState(out ushort state, out bool powerCycle)
        {
            if ((this.IsDisposed) ||
                (null == mMasterClient) ||
                (!mMasterClient.IsConnected) ||
                (mMasterClient.Disposed))
            {
                throw new InvalidOperationException();
            }

            AdsErrorCode adsErrorCode;
            powerCycle = false;

            adsErrorCode = this.ReadState(out state);
            if (adsErrorCode == AdsErrorCode.NoError)
            {
                if ((state & EtherCATSlaveState.DEVICE_STATE_MASK) == EtherCATSlaveState.DEVICE_STATE_INIT)
                {
                    bool needsPowerCycle;

                    if (this.AutoIncrAddr != null)
                    {
                        ushort autoIncrOffs = 0;

                        // The address for the power-cycle check is the master's auto-increment
                        // offset for PhysAddr plus AutoIncrAddr in 16-bit arithmetic, so 0xFFFE
                        // plus 3 wraps to 0x0001. If GetAutoIncrOffs returns an error, the offset
                        // stays 0 and AutoIncrAddr alone is used.
                        GetAutoIncrOffs(mMasterClient, this.PhysAddr, out autoIncrOffs);
                        autoIncrOffs += AutoIncrAddr.Value;

                        if (FlbCmds.NeedsPowerCycle(mMasterClient, autoIncrOffs, false, out needsPowerCycle) == true)
                        {
                            powerCycle = needsPowerCycle;
                        }
                    }
                }
            }

            return (adsErrorCode);
        }

        /// <summary>
        /// Reads the two-byte state word from the slave state-machine index group at PhysAddr. A
        /// read of any length other than two bytes is reported as DeviceInvalidSize, and any ADS
        /// error is returned as it is; in both cases state stays 0.
        /// </summary>
        public AdsErrorCode ReadState(out ushort state)
        {
            if ((this.IsDisposed) ||
                (null == mMasterClient) ||
                (!mMasterClient.IsConnected) ||
                (mMasterClient.Disposed))
            {
                throw new InvalidOperationException();
            }

            AdsErrorCode adsErrorCode = AdsErrorCode.NoError;
            state = 0;

            using (AdsStream adsState = new AdsStream(2))
            {
                int offset;

                // offset receives the number of bytes read, not a position.
                adsErrorCode = mMasterClient.TryRead(ECADS_IGRP_SLAVE_STATEMACHINE, (uint)this.PhysAddr, adsState, out offset);
                if (adsErrorCode == AdsErrorCode.NoError)
                {
                    if (offset == 2)
                    {
                        byte[] readBuffer = ((MemoryStream)adsState).ToArray();
                        // BitConverter uses the machine's byte order, the same order WriteState
                        // uses for requests.
                        state = BitConverter.ToUInt16(readBuffer, 0);
                    }
                    else
                    {
                        adsErrorCode = AdsErrorCode.DeviceInvalidSize;
                    }
                }
            }

            return (adsErrorCode);
        }

        /// <summary>
        /// Same as the three-argument overload, with the power-cycle result dropped.
        /// </summary>
        public AdsErrorCode WaitForState(ushort state, int timeout)
        {
            if ((this.IsDisposed) ||
                (null == mMasterClient) ||
                (!mMasterClient.IsConnected) ||
                (mMasterClient.Disposed))
            {
                throw new InvalidOperationException();
            }
            bool powerCycle = false;
            return WaitForState(state, timeout, out powerCycle);
        }

        /// <summary>
        /// Drives the slave to state and waits up to timeout milliseconds. Returns NoError when the
        /// low four bits equal state. Returns DeviceAborted when a power cycle is needed, or when
        /// the error flag appears while waiting for a state other than Init or Bootstrap. Returns
        /// ClientSyncTimeOut when the polls run out. Returns DeviceError for read or write failures
        /// and for any failure before the target state is written.
        /// </summary>
        public AdsErrorCode WaitForState(ushort state, int timeout, out bool powerCycle)
        {
            if ((this.IsDisposed) ||
                (null == mMasterClient) ||
                (!mMasterClient.IsConnected) ||
                (mMasterClient.Disposed))
            {
                throw new InvalidOperationException();
            }

            // The poll count is timeout / 50 in integer division, so 1000 ms gives 20 polls, and a
            // timeout under 50 gives none, which makes each wait below an immediate timeout.
            int TimeSliceInMS = 50;
            AdsErrorCode adsErrorCode = AdsErrorCode.NoError;
            powerCycle = false;
            ushort existingState = 0;

            switch (state)
            {
                // Init and Bootstrap are written without the pre-check, so they can be requested
                // even while the error flag is set or a power cycle is pending.
                case EtherCATSlaveState.DEVICE_STATE_INIT:
                {
                    break;
                }

                case EtherCATSlaveState.DEVICE_STATE_BOOTSTRAP:
                {
                    break;
                }

                default:
                {
                    // For any other target, a slave in Init that needs a power cycle cannot
                    // proceed, and a set error flag must be cleared before the new state is
                    // written.
                    adsErrorCode = this.ReadState(out existingState, out powerCycle);
                    if (adsErrorCode == AdsErrorCode.NoError)
                    {
                        if (powerCycle == true)
                        {
                            adsErrorCode = AdsErrorCode.DeviceAborted;
                        }
                        else if ((EtherCATSlaveState.DEVICE_STATE_ERROR & existingState) != 0)
                        {
                            // Writes the error flag itself as the request, then polls until the
                            // reported state no longer carries it.
                            ushort requestedState = EtherCATSlaveState.DEVICE_STATE_ERROR;

                            if (this.WriteState(requestedState) == AdsErrorCode.NoError)
                            {
                                int iTries;

                                for (iTries = 0; iTries < (timeout / TimeSliceInMS); iTries++)
                                {
                                    adsErrorCode = this.ReadState(out existingState);
                                    if (adsErrorCode == AdsErrorCode.NoError)
                                    {
                                        if ((EtherCATSlaveState.DEVICE_STATE_ERROR & existingState) == 0)
                                        {
                                            break;
                                        }
                                        System.Threading.Thread.Sleep(TimeSliceInMS);
                                    }
                                    else
                                    {
                                        adsErrorCode = AdsErrorCode.DeviceError;
                                        break;
                                    }
                                }

                                // Reaching the poll limit without the flag clearing counts as a
                                // timeout; the break paths leave iTries below the limit and keep
                                // their own result.
                                if (iTries == (timeout / TimeSliceInMS))
                                {
                                    adsErrorCode = AdsErrorCode.ClientSyncTimeOut;
                                }
                            }
                            else
                            {
                                adsErrorCode = AdsErrorCode.DeviceError;
                            }
                        }
                    }
                    else
                    {
                        adsErrorCode = AdsErrorCode.DeviceError;
                    }
                    break;
                }
            }

            // Every non-NoError result from the pre-check, including DeviceAborted and
            // ClientSyncTimeOut, is replaced by DeviceError below.
            if (adsErrorCode == AdsErrorCode.NoError)
            {
                adsErrorCode = this.WriteState(state);
                if (adsErrorCode == AdsErrorCode.NoError)
                {
                    int iTries;

                    for (iTries = 0; iTries < (timeout / TimeSliceInMS); iTries++)
                    {
                        // Uses the power-cycle overload, so a slave that falls back to Init and
                        // needs a power cycle ends the wait at once; the first read comes right
                        // after the write, and each unsuccessful poll then sleeps one time slice.
                        adsErrorCode = ReadState(out existingState, out powerCycle);
                        if (adsErrorCode == AdsErrorCode.NoError)
                        {
                            if (powerCycle == true)
                            {
                                adsErrorCode = AdsErrorCode.DeviceAborted;
                                break;
                            }
                            // Only the low four bits of the reported state are compared with the
                            // requested value.
                            if ((EtherCATSlaveState.DEVICE_STATE_MASK & existingState) == state)
                            {
                                break;
                            }

                            // The error flag is tolerated during the wait only when Init or
                            // Bootstrap was requested.
                            if ((state != EtherCATSlaveState.DEVICE_STATE_INIT) &&
                                (state != EtherCATSlaveState.DEVICE_STATE_BOOTSTRAP) &&
                                ((EtherCATSlaveState.DEVICE_STATE_ERROR & existingState) != 0))
                            {
                                adsErrorCode = AdsErrorCode.DeviceAborted;
                                break;
                            }

                            System.Threading.Thread.Sleep(TimeSliceInMS);
                        }
                        else
                        {
                            adsErrorCode = AdsErrorCode.DeviceError;
                            break;
                        }
                    }

                    if (iTries == (timeout / TimeSliceInMS))
                    {
                        adsErrorCode = AdsErrorCode.ClientSyncTimeOut;
                    }
                }
                else
                {
                    adsErrorCode = AdsErrorCode.DeviceError;
                }
            }
            else
            {
                adsErrorCode = AdsErrorCode.DeviceError;
            }

            return (adsErrorCode);
        }

        /// <summary>
        /// Writes the requested state word, in the machine's byte order, to the same index group
        /// and offset that ReadState reads; it only sends the request and does not wait.
        /// </summary>
        private AdsErrorCode WriteState(ushort state)
        {
            if ((this.IsDisposed) ||
                (null == mMasterClient) ||
                (!mMasterClient.IsConnected) ||
                (mMasterClient.Disposed))
            {
                throw new InvalidOperationException();
            }

            byte[] buffer = BitConverter.GetBytes(state);
            return (mMasterClient.TryWrite(ECADS_IGRP_SLAVE_STATEMACHINE, (uint)this.PhysAddr, buffer, 0, buffer.Length));
        }

        /// <summary>
        /// Names the state from the low four bits only: 0x14 gives SafeOP, and a code with no name,
        /// such as 0x00, gives an empty string.
        /// </summary>
        public static string StateToString(ushort state)
        {
            switch (state & EtherCATSlaveState.DEVICE_STATE_MASK)
            {
                case EtherCATSlaveState.DEVICE_STATE_INIT:      return ("Init");
                case EtherCATSlaveState.DEVICE_STATE_PREOP:     return ("PreOP");
                case EtherCATSlaveState.DEVICE_STATE_BOOTSTRAP: return ("Bootstrap");
                case EtherCATSlaveState.DEVICE_STATE_SAFEOP:    return ("SafeOP");
                case EtherCATSlaveState.DEVICE_STATE_OP:        return ("OP");
            }
            return (String.Empty);
        }

        /// <summary>
        /// Reads two bytes from the master's auto-increment-offset index group at physAddr and
        /// assembles them low byte first, so bytes 0x02, 0x01 give 0x0102. On an ADS error
        /// autoIncrOffs stays 0 and the error is returned.
        /// </summary>
        public static AdsErrorCode GetAutoIncrOffs(TcAdsClient masterClient, ushort physAddr, out ushort autoIncrOffs)
        {
            if ((null == masterClient) ||
                (!masterClient.IsConnected) ||
                (masterClient.Disposed))
            {
                throw new InvalidOperationException();
            }

            autoIncrOffs = 0;
            byte[] autoAddress = new byte[2];
            int bytesRead = 0;
            AdsErrorCode err = masterClient.TryRead(EtherCATSlaveState.ECADS_IGRP_MASTER_SLAVE_AUTOINC_OFFS, (uint)physAddr, autoAddress, 0, autoAddress.Length, out bytesRead);
            if (err == AdsErrorCode.NoError)
            {
                autoIncrOffs = (ushort)((autoAddress[1] << 8) | autoAddress[0]);
            }

            return (err);
        }

        #endregion

        #region IDisposable Members

        public bool IsDisposed
        {
            get  { return (mIsDisposed);    }
        }

        /// <summary>
        /// Only the first call has an effect. With disposing true the master client is disposed and
        /// dropped; IsDisposed becomes true either way, and after that the instance state methods
        /// throw InvalidOperationException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mIsDisposed)
            {
                if (disposing)
                {
                    if (null != mMasterClient)
                    {
                        mMasterClient.Dispose();
                        mMasterClient = null;
                    }
                }
                mIsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
