/*
 * Type converters for enum-typed domain properties shown in the property grid. A generic base
 * derives from DescriptionExtendedEnumConverter, and an empty subclass closes it for each enum.
 * One more subclass narrows the choice of port data types to what the selected port allows. Its
 * three standard-values overrides use the same test, so the list, its exclusivity and its support
 * switch on and off together.
 */
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [CLSCompliant(false)]
    public class DslEnumTypeConverter<T> : DescriptionExtendedEnumConverter<T>
        where T : struct, IConvertible
    {
        /// <summary>
        /// Protected, so the generic base is only created through a subclass that names its enum;
        /// the empty subclasses below get public parameterless constructors that call it.
        /// </summary>
        protected DslEnumTypeConverter() { }
    }

    [CLSCompliant(false)]
    public class FBSLPModeToStringTypeConverter : DslEnumTypeConverter<FBSLPMode>
    { }

    [CLSCompliant(false)]
    public class FBRoundingModeToStringTypeConverter : DslEnumTypeConverter<FBRoundingMode>
    { }

    [CLSCompliant(false)]
    public class FBCamMonitorModeToStringTypeConverter : DslEnumTypeConverter<FBCamMonitorMode>
    { }

    [CLSCompliant(false)]
    public class FBCompareModeToStringTypeConverter : DslEnumTypeConverter<FBCompareMode>
    { }

    [CLSCompliant(false)]
    public class FBChannelFeedbackModeToStringTypeConverter : DslEnumTypeConverter<FBChannelFeedbackMode>
    { }

    [CLSCompliant(false)]
    public class TwinSAFEFBPortDataTypeToStringTypeConverter : DslEnumTypeConverter<TwinSAFEFBPortDataType>
    {
        /// <summary>
        /// For a port shape backed by a FunctionBlockPort, the drop-down lists only that port's
        /// PossibleDataTypes; any other instance falls back to the base list.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context.Instance is FunctionBlockPortShape)
            {
                FunctionBlockPort fbPort = (context.Instance as FunctionBlockPortShape).ModelElement as FunctionBlockPort;
                if (fbPort != null)
                {
                    return new StandardValuesCollection(fbPort.PossibleDataTypes);
                }
            }

            return base.GetStandardValues(context);
        }

        /// <summary>
        /// Returns true for exactly the instances GetStandardValues narrows, so the grid offers the
        /// port's list as a closed drop-down with no free text entry.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            if (context.Instance is FunctionBlockPortShape)
            {
                FunctionBlockPort fbPort = (context.Instance as FunctionBlockPortShape).ModelElement as FunctionBlockPort;
                if (fbPort != null)
                {
                    return true;
                }
            }

            return base.GetStandardValuesExclusive(context);
        }

        /// <summary>
        /// Kept in step with the two overrides above: a drop-down is reported whenever the
        /// port-specific list applies.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context.Instance is FunctionBlockPortShape)
            {
                FunctionBlockPort fbPort = (context.Instance as FunctionBlockPortShape).ModelElement as FunctionBlockPort;
                if (fbPort != null)
                {
                    return true;
                }
            }

            return base.GetStandardValuesSupported(context);
        }
    }
}
