/*
 * Options page of eleven on/off flags, grouped by their category keys into device, group,
 * connection and function block info. Each flag is backed by a private field that starts false.
 * Exported settings are stamped with a fixed category version. On import, the flags are loaded
 * only when the stored version matches that version exactly, so settings written under any other
 * version are ignored and the current values stay.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    [CLSCompliant(false), ComVisible(true)]
    [Guid("AF3C9C93-DBCC-4A75-9057-0931F148C776")]
    public class TwinSafeOptionsInfoData : TwinSafeOptionsDialogPageBase
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_PageName = "Default Info Data";
        public const short ProvideOptionPage_PageNameResourceID = 108;
        public const bool ProvideOptionPage_SupportsAutomation = true;
        
        public const string ProvideProfile_ObjectName = "Default Info Data";
        public const short ProvideProfile_ObjectNameResourceID = 108;
        public const bool ProvideProfile_IsToolsOptionPage=true;
        public const short ProvideProfile_DescriptionResourceID = 107;
        // ReSharper restore InconsistentNaming

        private Version mVersion = new Version(1, 0, 0, 0);


        /// <summary>
        /// No constructor assigns these fields, so every flag is false until settings are loaded or
        /// a property is set.
        /// </summary>
        private bool mEnableDeviceInfoProjectCrc;
        private bool mEnableDeviceInfoSerialNumber;
        private bool mEnableDeviceInfoId;

        private bool mEnableGroupInfoState;
        private bool mEnableGroupInfoDiag;

        private bool mEnableConnectionInfoInputs;
        private bool mEnableConnectionInfoOutputs;
        private bool mEnableConnectionInfoState;
        private bool mEnableConnectionInfoDiag;

        private bool mEnableFbInfoState;
        private bool mEnableFbInfoDiag;

        
        // ReSharper disable UnusedMember.Local

        public override void SaveSettingsToXml(IVsSettingsWriter writer)
        {
            writer.WriteCategoryVersion(mVersion.Major, mVersion.Minor, mVersion.Build, mVersion.Revision);
            base.SaveSettingsToXml(writer);
        }

        /// <summary>
        /// Unlike the save path, base is called only conditionally here, so a rejected file leaves
        /// every flag untouched.
        /// </summary>
        public override void LoadSettingsFromXml(IVsSettingsReader reader)
        {
            // ReadCategoryVersion fills the four out values. They are compared only when it
            // returns S_OK, because && stops at the first false test.
            int major, minor, build, revision;
            if (reader.ReadCategoryVersion(out major, out minor, out build, out revision) == VSConstants.S_OK &&
                mVersion.Major == major && mVersion.Minor == minor && mVersion.Build == build && mVersion.Revision == revision)
            {
                base.LoadSettingsFromXml(reader);
            }
        }

        // ReSharper restore UnusedMember.Local


        [LocResourceCategory(@"TwinSafeOptionsInfoData_DeviceInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_EnableId_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_EnableId_Description")]
        public bool DeviceInfoId
        {
            // Each property only reads or writes its field, with no validation and no change
            // notification.
            get { return mEnableDeviceInfoId;    }
            set { mEnableDeviceInfoId = value;   }
        }


        /// <summary>
        /// Project CRC and serial number use the same device info category key as the Id flag
        /// above.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsInfoData_DeviceInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_EnableProjectCRC_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_EnableProjectCRC_Description")]
        public bool DeviceInfoProjectCrc
        {
            get { return mEnableDeviceInfoProjectCrc; }
            set { mEnableDeviceInfoProjectCrc = value;}
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_DeviceInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_EnableSerialNumber_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_EnableSerialNumber_Description")]
        public bool DeviceInfoSerialNumber
        {
            get { return mEnableDeviceInfoSerialNumber;    }
            set { mEnableDeviceInfoSerialNumber = value;   }
        }
        

        /// <summary>
        /// State and diag use the same group info category key.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsInfoData_GroupInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_GroupInfo_EnableState_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_GroupInfo_GroupEnableState_Description")]
        public bool GroupInfoState
        {
            get { return mEnableGroupInfoState;    }
            set { mEnableGroupInfoState = value;   }
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_GroupInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_GroupInfo_EnableDiag_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_GroupInfo_EnableDiag_Description")]
        public bool GroupInfoDiag
        {
            get { return mEnableGroupInfoDiag;    }
            set { mEnableGroupInfoDiag = value;   }
        }


        /// <summary>
        /// All four connection info flags use this one category key.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsInfoData_ConnectionInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableState_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableState_Description")]
        public bool ConnectionInfoState
        {
            get { return mEnableConnectionInfoState;    }
            set { mEnableConnectionInfoState = value;   }
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_ConnectionInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableDiag_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableDiag_Description")]
        public bool ConnectionInfoDiag
        {
            get { return mEnableConnectionInfoDiag;    }
            set { mEnableConnectionInfoDiag = value;   }
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_ConnectionInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableInputs_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableInputs_Description")]
        public bool ConnectionInfoInputs
        {
            // The inputs and outputs flags are independent fields, so enabling one never changes
            // the other.
            get { return mEnableConnectionInfoInputs;    }
            set { mEnableConnectionInfoInputs = value;   }
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_ConnectionInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableOutputs_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_ConnectionInfo_EnableOutputs_Description")]
        public bool ConnectionInfoOutputs
        {
            get { return mEnableConnectionInfoOutputs;     }
            set { mEnableConnectionInfoOutputs = value;    }
        }


        /// <summary>
        /// The two function block flags share the FunctionblockInfo category key.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsInfoData_FunctionblockInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_FunctionblockInfo_EnableState_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_FunctionblockInfo_EnableState_Description")]
        public bool FbInfoState
        {
            // FbInfoState and FbInfoDiag are separate switches, so both, either or neither can be
            // on.
            get { return mEnableFbInfoState;     }
            set { mEnableFbInfoState = value;    }
        }


        [LocResourceCategory(@"TwinSafeOptionsInfoData_FunctionblockInfo_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsInfoData_FunctionblockInfo_EnableDiag_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsInfoData_FunctionblockInfo_EnableDiag_Description")]
        public bool FbInfoDiag
        {
            get { return mEnableFbInfoDiag;     }
            set { mEnableFbInfoDiag = value;    }
        }
    }
}
