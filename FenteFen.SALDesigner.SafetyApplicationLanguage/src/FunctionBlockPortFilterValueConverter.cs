using System;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public static class FunctionBlockPortConnectableFilterExtensions
    {
        /// <summary>
        /// The low four bits hold a legacy single-value code and the rest holds the current flags.
        /// A value that mixes both is rejected.
        /// </summary>
        public static FunctionBlockPortConnectableFilter LegacyToCurrentValue(this FunctionBlockPortConnectableFilter value)
        {
            // filter for "legacy values"
            int val = (int)value;
            if ((val & 0xF) != 0       // paritially fitting value
                 && (val & ~0xF) != 0) // paritially not fitting value
            {
                throw new ArgumentException(ErrorLists.Enumerations_CombinationOfValuesIsNotValid);
            }
            else
            {
                FunctionBlockPortConnectableFilter returnvalue = value;

                // A legacy code turns into BOOL, Sil3 and extra flags that depend on the code. A
                // value with no low bits passes through unchanged, and so does zero.
                if ((val & 0xF) != 0)
                {
                    returnvalue = FunctionBlockPortConnectableFilter.ConnectableTo_BOOL;
                    returnvalue |= FunctionBlockPortConnectableFilter.ConnectableTo_Sil3;

                    switch (value)
                    {
                        //type BOOL connectable to type safe in
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolIn:
                            {
                                //nothing to do here
                                break;
                            }
                        //type BOOL connectable to type safe out
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolOut:
                            {
                                //nothing to do here
                                break;
                            }
                        //type BOOL connectable to type safe in and fb out
                        //type BOOL connectable to type safe out and fb in
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolIn_FbOut:
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolOut_FbIn:
                            {
                                returnvalue |= FunctionBlockPortConnectableFilter.ConnectableTo_FbPort;
                                break;
                            }
                        //type BOOL connectable to type safe in and fb out and standard in
                        //type BOOL connectable to type safe out and fb in and standard out
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolIn_FbOut_StandardIn:
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolOut_FbIn_StandardOut:
                            {
                                returnvalue |= FunctionBlockPortConnectableFilter.ConnectableTo_Standard | FunctionBlockPortConnectableFilter.ConnectableTo_FbPort;
                                break;
                            }
                        //type BOOL connectable to type safe out and fb in and standard out and local out
                        case FunctionBlockPortConnectableFilter.Legacy_ConnectableTo_SafeBoolOut_FbIn_StandardOut_LocalOut:
                            {
                                returnvalue |= FunctionBlockPortConnectableFilter.ConnectableTo_Standard | FunctionBlockPortConnectableFilter.ConnectableTo_FbPort | FunctionBlockPortConnectableFilter.ConnectableTo_LocalPort;
                                break;
                            }

                        // A value in the low nibble that is not a known legacy code throws instead
                        // of being mapped.
                        default:
                            {
                                throw new NotImplementedException(value.ToString());
                            }
                    }
                }

                return returnvalue;
            }
        }
    }

    /// <summary>
    /// Class FunctionBlockPortFilterValueConverter.
    /// </summary>
    public static class FunctionBlockPortFilterValueConverter
    {
        public static FunctionBlockPortConnectableFilter LegacyToCurrentValue(this int value)
        {
            return FunctionBlockPortFilterValueConverter.LegacyToCurrentValue((FunctionBlockPortConnectableFilter)value);
        }

        public static FunctionBlockPortConnectableFilter LegacyToCurrentValue(FunctionBlockPortConnectableFilter value)
        {
            return value.LegacyToCurrentValue();
        }

        public static List<TwinSAFEFBPortDataType> GetAllowedDataTypes(int value)
        {
            return FunctionBlockPortFilterValueConverter.GetAllowedDataTypes((FunctionBlockPortConnectableFilter)value);
        }

        public static List<TwinSAFEFBPortDataType> GetAllowedDataTypes(FunctionBlockPortConnectableFilter value)
        {
            // filter for "legacy values"
            int val = (int)value;
            // The same mixed-value check runs as in LegacyToCurrentValue, so the call below never
            // meets a mixed value.
            if ((val & 0xF) != 0       // paritially fitting value
                 && (val & ~0xF) != 0) // paritially not fitting value
            {
                throw new ArgumentException(ErrorLists.Enumerations_CombinationOfValuesIsNotValid);
            }
            else
            {
                FunctionBlockPortConnectableFilter newValue = FunctionBlockPortFilterValueConverter.LegacyToCurrentValue(value);

                List<TwinSAFEFBPortDataType> ret = new List<TwinSAFEFBPortDataType>();

                // The order of the list follows these checks (BOOL, UINT, INT, UDINT, DINT), not
                // the order of the enum.
                if (newValue.HasFlag(FunctionBlockPortConnectableFilter.ConnectableTo_BOOL))
                {
                    ret.Add(TwinSAFEFBPortDataType.BOOL);
                }

                if (newValue.HasFlag(FunctionBlockPortConnectableFilter.ConnectableTo_UINT))
                {
                    ret.Add(TwinSAFEFBPortDataType.UINT);
                }

                if (newValue.HasFlag(FunctionBlockPortConnectableFilter.ConnectableTo_INT))
                {
                    ret.Add(TwinSAFEFBPortDataType.INT);
                }

                if (newValue.HasFlag(FunctionBlockPortConnectableFilter.ConnectableTo_UDINT))
                {
                    ret.Add(TwinSAFEFBPortDataType.UDINT);
                }

                if (newValue.HasFlag(FunctionBlockPortConnectableFilter.ConnectableTo_DINT))
                {
                    ret.Add(TwinSAFEFBPortDataType.DINT);
                }

                // if no valid are given => default to NONE
                if (ret.Count == 0)
                {
                    ret.Add(TwinSAFEFBPortDataType.NONE);
                }

                return ret;
            }
        }
    }
}
