using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// This class adds derived data based on a standardaliasdevicesubtype that is needed for the parameter window
    /// </summary>
    public class CustomExtStandardAliasDeviceType
    {
        //Base Subtype this item derives its data from
        StandardAliasDeviceSubType mSubType;

        //Indicates whether this item is a digital or an analog device
        string mDisplayType;
        /// <summary>
        /// Always either "Digital" or "Analog", set once in the constructor.
        /// </summary>
        public string DisplayType { get => mDisplayType; }

        //Contains all possible Data Types that can be chosen. Data Types are saved as a string, together with the amount of bytes they require
        Dictionary<string, int> mPossibleDataTypes;
        /// <summary>
        /// Maps each data type name to its size in bytes. Callers get the live dictionary, not a
        /// copy.
        /// </summary>
        public Dictionary<string, int> PossibleDataTypes { get => mPossibleDataTypes; }

        //Currently chosen DateType
        string mActiveDataType;
        public string ActiveDataType
        {
            get
            {
                return mActiveDataType;
            }
            set
            {
                if (mActiveDataType != value)
                {
                    // Values not in PossibleDataTypes are ignored silently, so the active type
                    // always stays one of the offered names. A null value reaches ContainsKey and
                    // throws ArgumentNullException.
                    if (PossibleDataTypes.ContainsKey(value))
                    {
                        mActiveDataType = value;
                    }
                }
            }
        }

        //Saves the default data type of the base subtype
        Tuple<string, int> mDefaultDataType;
        public Tuple<string, int> DefaultDataType { get => mDefaultDataType; }


        public StandardAliasDeviceSubType StandardTypesSubType { get => mSubType; }

        /// <summary>
        /// Fixes the display type and data-type choices for a subtype. ActiveDataType starts as the
        /// subtype's default.
        /// </summary>
        public CustomExtStandardAliasDeviceType(StandardAliasDeviceSubType subType)
        {
            mSubType = subType;

            mPossibleDataTypes = new Dictionary<string, int>();

            switch (subType)
            {
                case StandardAliasDeviceSubType.IN_DUAL:
                case StandardAliasDeviceSubType.IN_DUAL_PulseCheck:
                    mDisplayType = "Digital";
                    break;
                case StandardAliasDeviceSubType.IN_OUT_SAFEPLC_VALUE_READ:
                case StandardAliasDeviceSubType.IN_OUT_SAFEPLC_CHECKER:
                    mDisplayType = "Analog";
                    break;
                default:
                    mDisplayType = "Digital";

                    // For subtypes not listed above, the In_1 data types are offered in addition
                    // to the subtype's own types.
                    if (subType != StandardAliasDeviceSubType.In_1)
                    foreach (System.Tuple<string, int> input in StandardAliasDeviceIO.GetPossibleDataTypes(StandardAliasDeviceSubType.In_1))
                    {
                        mPossibleDataTypes.Add(input.Item1, input.Item2);
                    }

                    mDefaultDataType = StandardAliasDeviceIO.GetDefaultDataTyp(StandardAliasDeviceSubType.In_1);
                    break;
            }


            // Dictionary.Add throws on a name already present, so a subtype's list must not repeat
            // a name from its own list. For unlisted subtypes it must also not repeat a name from
            // the In_1 list.
            foreach (System.Tuple<string, int> input in StandardAliasDeviceIO.GetPossibleDataTypes(subType))
            {
                mPossibleDataTypes.Add(input.Item1, input.Item2);
            }

            // The subtype's own default always sets the initial active type, including in the
            // unlisted-subtype branch.
            mDefaultDataType = StandardAliasDeviceIO.GetDefaultDataTyp(subType);
            mActiveDataType = mDefaultDataType.Item1;
        }
    }
}
