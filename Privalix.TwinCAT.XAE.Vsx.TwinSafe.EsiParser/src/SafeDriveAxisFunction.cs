/*
 * Wraps a base-layer safe drive axis function record and ties it to its owning axis and a function
 * type given at construction. Each area, profile and version property reads straight through to
 * the wrapped record on every access, so nothing is copied or cached.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class SafeDriveAxisFunction
    {
        #region Properties
        /// <summary>
        /// Private backing record for every pass-through property; only the constructor assigns it.
        /// </summary>
        Base.SafeDriveAxisFunction BaseSafeDriveAxisFunction { get; set; }

        public SafeDriveAxis Parent { get; }

        /// <summary>
        /// Comes from the caller, not from the wrapped record.
        /// </summary>
        public SafeDriveAxisFunctionType FunctionType { get; }

        /// <summary>
        /// Null means the wrapped record holds no value for this field; the same holds for the
        /// other nullable properties.
        /// </summary>
        public UInt32? ProfileNo => this.BaseSafeDriveAxisFunction.ProfileNo;

        public UInt32? InputArea => this.BaseSafeDriveAxisFunction.InputArea;

        public UInt32? OutputArea => this.BaseSafeDriveAxisFunction.OutputArea;

        public UInt32? SettingArea => this.BaseSafeDriveAxisFunction.SettingArea;

        public UInt32? InfoArea => this.BaseSafeDriveAxisFunction.InfoArea;

        public UInt32? DiagArea => this.BaseSafeDriveAxisFunction.DiagArea;

        public UInt32? OCTSupportedVersion => this.BaseSafeDriveAxisFunction.OCTSupportedVersion;

        public UInt32? EnDatSupportedVersion => this.BaseSafeDriveAxisFunction.EnDatSupportedVersion;
        #endregion

        #region Constructor
        /// <summary>
        /// Internal, so only code in this assembly can create instances; no argument is checked for
        /// null.
        /// </summary>
        internal SafeDriveAxisFunction(SafeDriveAxis parent, Base.SafeDriveAxisFunction baseSafeDriveAxisFunction, SafeDriveAxisFunctionType functionType)
        {
            this.Parent = parent;

            this.BaseSafeDriveAxisFunction = baseSafeDriveAxisFunction;

            this.FunctionType = functionType;
        }
        #endregion
 
    }
}
