/*
 * Copies the settings of motion-related safety function blocks from the SAL model into the
 * exporter's own block objects. Each InitializeFb overload casts the generic SAL block to its
 * concrete SAL type and copies typed properties straight across. It then parses numeric parameters
 * from the Timing text of parameter ports looked up by name. Last, it passes each named input and
 * output port, paired with the matching port on the target block, to InitializeFbPort. Each
 * overload works only on its two arguments, except for the load-sensing overload, which first
 * builds a fresh table through InitializeLoadSensingTable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Sal = FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Fills a cam-monitor target block from its SAL counterpart: flag and timing properties
        /// first, then eight parsed limits, then fifteen input and seven output port mappings.
        /// </summary>
        private void InitializeFb(FBCamMonitor functionBlock, Sal.FunctionBlock fb)
        {
            // fb must really be a Sal.FBCamMonitor; otherwise the as-cast yields null and the
            // first property read below throws a NullReferenceException.
            var tc2FB = fb as Sal.FBCamMonitor;
            // These six values are already typed on the SAL block, so they are assigned directly
            // with no parsing.
            functionBlock.AllowedPositionJitter = tc2FB.AllowedPositionJitter;
            functionBlock.StopDetectionTime = tc2FB.StopDetectionTime;
            functionBlock.PressStartDelayTime = tc2FB.PressStartDelayTime;
            functionBlock.MinPositionChange = tc2FB.MinPositionChange;
            functionBlock.MoveDetectionTime = tc2FB.MoveDetectionTime;
            functionBlock.ExcentricMode = tc2FB.ExcentricMode;

            // The parameter value is held as text in the port's Timing field and is parsed with
            // the invariant culture, so the result does not depend on the user's locale. First
            // throws InvalidOperationException if no port is named "Max Position". If parsing
            // fails, for example on "abc", a negative number or a value above UInt32.MaxValue,
            // MaxPosition keeps whatever value it had.
            UInt32 maxPosition = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Max Position").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out maxPosition))
            { 
                functionBlock.MaxPosition = maxPosition; 
            }

            // The dead-centre limits and OverrunMax are parsed as signed 64-bit, so a Timing of
            // "-250" is accepted here, while the same text would fail for the unsigned MaxPosition
            // above.
            Int64 tdc1LowerLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "TDC1_LowerLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tdc1LowerLimit))
            { 
                functionBlock.Tdc1LowerLimit = tdc1LowerLimit; 
            }

            Int64 tdc1UpperLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "TDC1_UpperLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tdc1UpperLimit))
            { 
                functionBlock.Tdc1UpperLimit = tdc1UpperLimit; 
            }

            Int64 tdc2LowerLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "TDC2_LowerLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tdc2LowerLimit))
            { 
                functionBlock.Tdc2LowerLimit = tdc2LowerLimit; 
            }
                
            Int64 tdc2UpperLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "TDC2_UpperLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tdc2UpperLimit))
            { 
                functionBlock.Tdc2UpperLimit = tdc2UpperLimit; 
            }

            Int64 bdcLowerLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "BDC_LowerLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out bdcLowerLimit))
            { 
                functionBlock.BdcLowerLimit = bdcLowerLimit; 
            }

            // Same pattern as the other limits: a failed parse leaves BduUpperLimit unchanged
            // rather than setting it to zero.
            Int64 bduUpperLimit = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "BDC_UpperLimit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out bduUpperLimit))
            { 
                functionBlock.BduUpperLimit = bduUpperLimit; 
            }

            Int64 overrunMax = 0;
            if (Int64.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "OverrunMax").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out overrunMax))
            { 
                functionBlock.OverrunMax = overrunMax; 
            }

            // Each tuple pairs the port name as it appears on the SAL block with the matching
            // input port of the target. Names such as "TDC1_LowerLimit" also appear as
            // parameter-port names above, so a limit can be given both as a fixed parameter and as
            // a connected input.
            foreach (var item in new Tuple<string, InPort>[] 
            { 
                new Tuple<string, InPort>("Automatic", functionBlock.CamMonitorAutomatic),
                new Tuple<string, InPort>("PressStarted", functionBlock.CamMonitorPressStarted),
                new Tuple<string, InPort>("Position", functionBlock.CamMonitorPosition),
                new Tuple<string, InPort>("Reset", functionBlock.CamMonitorReset),
                new Tuple<string, InPort>("SettingMode", functionBlock.CamMonitorSettingMode),
                new Tuple<string, InPort>("TDC1_LowerLimit", functionBlock.CamMonitorTdc1LowerLimit),
                new Tuple<string, InPort>("TDC1_UpperLimit", functionBlock.CamMonitorTdc1UpperLimit),
                new Tuple<string, InPort>("TDC2_LowerLimit", functionBlock.CamMonitorTdc2LowerLimit),
                new Tuple<string, InPort>("TDC2_UpperLimit", functionBlock.CamMonitorTdc2UpperLimit),
                new Tuple<string, InPort>("BDC_LowerLimit", functionBlock.CamMonitorBdcLowerLimit),
                new Tuple<string, InPort>("BDC_UpperLimit", functionBlock.CamMonitorBdcUpperLimit),
                new Tuple<string, InPort>("OverrunMax", functionBlock.CamMonitorOverrunmax),
                new Tuple<string, InPort>("BackwardsMove", functionBlock.CamMonitorBackwardsMove),
                new Tuple<string, InPort>("OverrunCam", functionBlock.CamMonitorOverrunCam),
                new Tuple<string, InPort>("UpwardCam", functionBlock.CamMonitorUpwardCam)
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            // Output ports are mapped the same way. The name strings are passed unchanged,
            // including their own casing such as "Upwardsmove" and "CamMonOK".
            foreach (var item in new Tuple<string, OutPort>[]{
                new Tuple<string, OutPort>("Error", functionBlock.CamMonitorError),
                new Tuple<string, OutPort>("TDC", functionBlock.CamMonitorTdc),
                new Tuple<string, OutPort>("BDC", functionBlock.CamMonitorBdc),
                new Tuple<string, OutPort>("CamMonOK", functionBlock.CamMonitorCamMonOk),
                new Tuple<string, OutPort>("Upwardsmove", functionBlock.CamMonitorUpwardsMove),
                new Tuple<string, OutPort>("OverrunTDC", functionBlock.CamMonitorOverrunTdc),
                new Tuple<string, OutPort>("OverrunStop", functionBlock.CamMonitorOverrunStop),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Fills a load-sensing target block. The characteristic table is rebuilt first, then the
        /// Outside setting is copied, then three inputs and two outputs are mapped.
        /// </summary>
        private void InitializeFb(FBLoadSensing functionBlock, Sal.FunctionBlock fb)
        {
            // Requires fb to be a Sal.FBLoadSensing, because tc2FB is dereferenced without a null
            // check.
            var tc2FB = fb as Sal.FBLoadSensing;

            // Replaces the target's table with a new one built from the SAL rows; see
            // InitializeLoadSensingTable.
            InitializeLoadSensingTable(functionBlock, tc2FB);

            functionBlock.Outside = tc2FB.Outside;

            foreach (var item in new Tuple<string, InPort>[] 
            { 
                new Tuple<string, InPort>("Inactive", functionBlock.Inactive),
                new Tuple<string, InPort>("AnalogInX", functionBlock.AnalogInX),
                new Tuple<string, InPort>("AnalogInY", functionBlock.AnalogInY),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]{
                new Tuple<string, OutPort>("Valid", functionBlock.Valid),
                new Tuple<string, OutPort>("Warning", functionBlock.Warning),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Builds a new FBLoadSensingTable owned by the target block and copies every SAL row into
        /// it in enumeration order. If the SAL block has no rows, an empty table is still created
        /// and assigned, so any earlier table on the target is always discarded.
        /// </summary>
        private void InitializeLoadSensingTable(FBLoadSensing functionBlock, Sal.FBLoadSensing fb)
        {
            FBLoadSensingTable loadSensingTable = new FBLoadSensingTable(functionBlock);
            foreach (LoadSensingTableRow row in fb.LoadSensingTableRows)
            {
                // Each row is constructed with the table as its parent before it is added. The
                // Index value is copied from the source rather than derived from the row's
                // position in the loop.
                FBLoadSensingTableRow rowToAdd = new FBLoadSensingTableRow(loadSensingTable);
                rowToAdd.Index = row.Index;
                rowToAdd.X = row.X;
                rowToAdd.Y1 = row.Y1;
                rowToAdd.Y2 = row.Y2;
                rowToAdd.WY1 = row.WY1;
                rowToAdd.WY2 = row.WY2;
                loadSensingTable.Add(rowToAdd);
            }
            // The table is attached only after it is fully populated, so the target never holds a
            // partially filled table from this method.
            functionBlock.LoadSensingTable = loadSensingTable;
        }

        /// <summary>
        /// Fills a violation-counter target block from three parsed parameters, two inputs and two
        /// outputs.
        /// </summary>
        private void InitializeFb(FBViolationCNT functionBlock, Sal.FunctionBlock fb)
        {
            var tc2FB = fb as Sal.FBViolationCNT;

            // All three parameters are parsed as UInt32, but the increment and decrement values
            // are then narrowed to UInt16. In the default unchecked context a Timing of "70000" is
            // stored as 4464 (70000 − 65536).
            UInt32 incValue = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Increment Error").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out incValue))
            {
                functionBlock.IncValue = (UInt16)incValue;
            }

            // The reset to zero has no effect on the outcome, because TryParse assigns its out
            // value on both success and failure. A failed parse therefore leaves DecValue
            // untouched rather than zeroing it.
            incValue = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Decrement No Error").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out incValue))
            {
                functionBlock.DecValue = (UInt16)incValue;
            }

            incValue = 0;
            // CounterLimit keeps the full 32-bit value with no narrowing, unlike the two values
            // above.
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Counter Limit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out incValue))
            {
                functionBlock.CounterLimit = incValue;
            }

            foreach (var item in new Tuple<string, InPort>[] 
            { 
                new Tuple<string, InPort>("Input", functionBlock.Input),
                new Tuple<string, InPort>("Enable", functionBlock.Enable),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]{
                new Tuple<string, OutPort>("InputOK", functionBlock.InputOK),
                new Tuple<string, OutPort>("ActViolationCnt", functionBlock.ActViolationCnt),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Fills a safely-limited-increment target block with positive and negative limits, two
        /// inputs and three outputs.
        /// </summary>
        private void InitializeFb(FBSLI functionBlock, Sal.FunctionBlock fb)
        {
            var tc2FB = fb as Sal.FBSLI;

            // Both limits are unsigned, so the negative limit is given as a magnitude; text such
            // as "-100" fails to parse and leaves LimitNeg unchanged.
            UInt32 limit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Limit pos").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
            { 
                functionBlock.LimitPos = limit; 
            }

            limit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Limit neg").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
            { 
                functionBlock.LimitNeg = limit; 
            }

            foreach (var item in new Tuple<string, InPort>[] 
            { 
                new Tuple<string, InPort>("SLI", functionBlock.SLI),
                new Tuple<string, InPort>("Position", functionBlock.Position),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]{
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("SLIActive", functionBlock.SLIActive),
                new Tuple<string, OutPort>("PositionDiff", functionBlock.PositionDiff),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Works like the FBSLI overload, but also copies the OverflowAllowed and ExceededSupport
        /// flags and maps the extra BelowMin and AboveMax outputs.
        /// </summary>
        private void InitializeFb(FBSLI2 functionBlock, Sal.FunctionBlock fb)
        {
            // Requires fb to be a Sal.FBSLI2. Passing a Sal.FBSLI would make tc2FB null and throw
            // on the flag copy.
            var tc2FB = fb as Sal.FBSLI2;

            functionBlock.OverflowAllowed = tc2FB.OverflowAllowed;
            functionBlock.ExceededSupport = tc2FB.ExceededSupport;

            UInt32 limit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Limit pos").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
            { 
                functionBlock.LimitPos = limit; 
            }

            limit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Limit neg").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
            { 
                functionBlock.LimitNeg = limit; 
            }

            foreach (var item in new Tuple<string, InPort>[]
            {
                new Tuple<string, InPort>("SLI", functionBlock.SLI),
                new Tuple<string, InPort>("Position", functionBlock.Position),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]
            {
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("SLIActive", functionBlock.SLIActive),
                new Tuple<string, OutPort>("BelowMin", functionBlock.BelowMin),
                new Tuple<string, OutPort>("AboveMax", functionBlock.AboveMax),
                new Tuple<string, OutPort>("PositionDiff", functionBlock.PositionDiff),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Fills an envelope target block from four parsed parameters, two inputs and two outputs.
        /// </summary>
        private void InitializeFb(FBEnvelope functionBlock, Sal.FunctionBlock fb)
        {
            var tc2FB = fb as Sal.FBEnvelope;

            // TargetValue keeps the full UInt32. The three following values are narrowed to
            // UInt16, so in the default unchecked context any parsed number above 65535 wraps
            // around instead of being rejected.
            UInt32 tmpValue = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Target Value").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue))
            { 
                functionBlock.TargetValue = tmpValue; 
            }

            tmpValue = 0;
            // The lookup name includes the unit suffix, so "Time after in target (ms)" has to
            // match the SAL parameter port's Name exactly, since First compares the whole string.
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Time after in target (ms)").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue))
            { 
                functionBlock.TimeAfterInTarget = (UInt16)tmpValue; 
            }

            tmpValue = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Offset").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue))
            { 
                functionBlock.Offset = (UInt16)tmpValue; 
            }

            tmpValue = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "Max Time (ms)").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue))
            { 
                functionBlock.MaxTime = (UInt16)tmpValue; 
            }

            foreach (var item in new Tuple<string, InPort>[] 
            { 
                new Tuple<string, InPort>("SafeFunction", functionBlock.SafeFunction),
                new Tuple<string, InPort>("InValue", functionBlock.InValue),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]{
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("SafeFunctionOut", functionBlock.SafeFunctionOut),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Fills a safely-limited-position target block: encoder and scaling settings, four parsed
        /// position limits, seven inputs and four outputs.
        /// </summary>
        private void InitializeFb(FBSLP functionBlock, Sal.FunctionBlock fb)
        {
            var tc2FB = fb as Sal.FBSLP;

            // The SAL operation mode is reduced to a single flag. OperationMode 0 gives
            // MultiturnMode = true, and any other value, such as 1, gives false.
            functionBlock.MultiturnMode = (tc2FB.OperationMode == 0);
            functionBlock.ScalingFactorNominator = tc2FB.ScalingFactorNominator;
            functionBlock.ScalingFactorDenominator = tc2FB.ScalingFactorDenominator;
            functionBlock.ScalingUnit = tc2FB.ScalingUnit;
            functionBlock.EncoderMask = tc2FB.EncoderMask;
            functionBlock.EncoderSubMask = tc2FB.EncoderSubMask;
            
            // Singleturn limits are unsigned 32-bit, while the multiturn limits below are signed
            // Int32. A Timing of "-3" can therefore set a multiturn limit but fails for a
            // singleturn one.
            UInt32 singleLimit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "SingleturnPosLL").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out singleLimit))
            {
                functionBlock.SingleturnPosLL = singleLimit;
            }

            singleLimit = 0;
            if (UInt32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "SingleturnPosUL").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out singleLimit))
            {
                functionBlock.SingleturnPosUL = singleLimit;
            }

            Int32 multiLimit = 0;
            if (Int32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "MultiturnPosLL").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out multiLimit))
            {
                functionBlock.MultiturnPosLL = multiLimit;
            }

            multiLimit = 0;
            if (Int32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "MultiturnPosUL").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out multiLimit))
            {
                functionBlock.MultiturnPosUL = multiLimit;
            }

            // The limit names are mapped again as input ports, via the separate *InPort
            // properties, alongside the parsed parameter values above, so a limit has both a fixed
            // value and a connectable input.
            foreach (var item in new Tuple<string, InPort>[] 
            {
                new Tuple<string, InPort>("MultiturnPos", functionBlock.MultiturnPos),
                new Tuple<string, InPort>("SingleturnPos", functionBlock.SingleturnPos),
                new Tuple<string, InPort>("SafePosValid", functionBlock.SafePosValid),
                new Tuple<string, InPort>("MultiturnPosUL", functionBlock.MultiturnPosULInPort),
                new Tuple<string, InPort>("SingleturnPosUL", functionBlock.SingleturnPosULInPort),
                new Tuple<string, InPort>("MultiturnPosLL", functionBlock.MultiturnPosLLInPort),
                new Tuple<string, InPort>("SingleturnPosLL", functionBlock.SingleturnPosLLInPort),
             })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            foreach (var item in new Tuple<string, OutPort>[]
            {
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("PositionInLimit", functionBlock.PositionInLimit),
                new Tuple<string, OutPort>("BelowMin", functionBlock.BelowMin),
                new Tuple<string, OutPort>("AboveMax", functionBlock.AboveMax),
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }

        /// <summary>
        /// Fills a safe-brake-test target block: four typed timing and deviation settings, one
        /// parsed current threshold, five inputs and three outputs.
        /// </summary>
        private void InitializeFb(FBSBT functionBlock, Sal.FunctionBlock fb)
        {
            var tc2FB = fb as Sal.FBSBT;

            functionBlock.BrakeTestInterval = tc2FB.BrakeTestInterval;
            functionBlock.MaxPositionDeviation = tc2FB.MaxPositionDeviation;
            functionBlock.MinDuration = tc2FB.MinDuration;
            functionBlock.MaxDuration = tc2FB.MaxDuration;

            // MinCurrentIq is parsed as signed Int32, so negative thresholds are accepted. If
            // parsing fails, the target keeps its previous value.
            Int32 parameterMinCurrentIq = 0;
            if (Int32.TryParse(tc2FB.ParameterPorts.First(p => p.Name == "MinCurrentIq").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out parameterMinCurrentIq))
            {
                functionBlock.MinCurrentIq = parameterMinCurrentIq;
            }

            // "SBC In" contains a space and is passed as written. MinCurrentIq appears again here
            // as an input port through MinCurrentIqInPort, separate from the parsed parameter
            // value.
            foreach (var item in new Tuple<string, InPort>[]
            {
                new Tuple<string, InPort>("SBT", functionBlock.SBT),
                new Tuple<string, InPort>("SBC In", functionBlock.SBCIn),
                new Tuple<string, InPort>("SingleturnPos", functionBlock.SingleturnPos),
                new Tuple<string, InPort>("ActCurrentIq", functionBlock.ActCurrentIq),
                new Tuple<string, InPort>("MinCurrentIq", functionBlock.MinCurrentIqInPort),
             })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }

            // The final array ends without a trailing comma. This is only a style difference from
            // the other output arrays, and the mapping works the same way.
            foreach (var item in new Tuple<string, OutPort>[]
            {
                new Tuple<string, OutPort>("TestError", functionBlock.TestError),
                new Tuple<string, OutPort>("BrakeValid", functionBlock.BrakeValid),
                new Tuple<string, OutPort>("RemainingTime", functionBlock.RemainingTime)
            })
            {
                InitializeFbPort(functionBlock, fb, item.Item1, item.Item2);
            }
        }
    }
}
