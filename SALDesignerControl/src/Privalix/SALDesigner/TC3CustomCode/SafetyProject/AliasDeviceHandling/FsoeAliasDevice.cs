/*
 * Base for FSoE alias devices: subclasses supply the non-SRA and safe user parameter bytes, and
 * the safe parameter bytes reported to callers are just the safe user bytes.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public abstract class FsoeAliasDevice : SafetyAliasDevice
    {
        public abstract byte[] GetNonSraParameterBytes();
        public abstract byte[] GetSafeUserParameterBytes();

        #region <AliasDevice Member(s)>

        private AliasDeviceDataType mDataType = null;
        public override AliasDeviceDataType DataType
        {
            get
            {
                // Created once per device and bound to it, so its connection layout follows this
                // device's IOs.
                if (mDataType == null)
                    mDataType = new FsoeDataType(this);

                return mDataType;
            }
        }

        #endregion

        public virtual bool IsTwinSafeScConnection
        {
            get { return false; }
        }

        /// <summary>
        /// Both polynomial properties throw NotSupportedException unless a subclass overrides them.
        /// </summary>
        public virtual UInt16 CustomGeneratorPolynomial
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public virtual UInt16 GeneratorPolynomial
        {
            get { throw new NotSupportedException(); }
        }

        public override bool CanGetSafeParameterBytes()
        {
            return true;
        }

        public override byte[] GetSafeParameterBytes()
        {
            return GetSafeUserParameterBytes();
        }
    }
}
