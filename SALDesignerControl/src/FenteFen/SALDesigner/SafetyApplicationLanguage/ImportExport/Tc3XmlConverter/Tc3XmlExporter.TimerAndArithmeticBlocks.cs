/*
 * Fills export-side function block objects for timer, connection shutdown, XOR, position
 * monitoring, arithmetic, counter, limit, scaling, compare and speed blocks from the matching SAL
 * designer blocks. The compile-time type of the first argument selects the InitializeFb overload.
 * Each overload casts the second argument to the matching SAL type where it needs type-specific
 * settings, converts the string Timing values of parameter ports to numbers, and copies option
 * properties. It then passes each named port to InitializeFbPort, either one name per call or two
 * names together for paired channels. Timer and connection parameters use Parse, which throws on
 * unreadable text, while the other numeric parameters use TryParse and leave the target property
 * as it was. Parameter ports are looked up by PortNum, PortName or Name depending on the block,
 * and First throws when no port matches.
 */
using EnvDTE;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Responsible for exporting safety project to project XML
    /// </summary>
    partial class Tc3XmlExporter : ISafetyProjectExporter
    {

        #region FunctionBlock initialization

        /// <summary>
        /// Initializes the TOF function block
        /// </summary>
        /// <param name="functionBlock">the TOF function block</param>
        /// <param name="fb">the related SAL function block</param>
        private void InitializeFb(FBTof functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The TOF time comes from the Timing text of the parameter port numbered 4.
            // float.Parse with the invariant culture reads "1.5" as 1.5 whatever the machine
            // culture, and throws for non-numeric text, while First throws when no port has number
            // 4. No cast is made here, so any SAL block with such a port is accepted.
            functionBlock.TofTime = float.Parse(fb.ParameterPorts.First(p => p.PortNum == 4).Timing, CultureInfo.InvariantCulture);

            // The input is handled before the output; each call passes the port's name together
            // with the export-side port object it belongs to.
            InitializeFbPort(functionBlock, fb, "TofIn", functionBlock.TofIn);
            InitializeFbPort(functionBlock, fb, "TofOut", functionBlock.TofOut);
        }

        /// <summary>
        /// Initializes the TON function block
        /// </summary>
        /// <param name="functionBlock">the TON function block</param>
        /// <param name="fb">the related SAL function block</param>
        private void InitializeFb(FBTon functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // as yields null when fb is not a SAL FBTon, and the ParameterPorts access below would
            // then throw, so the caller must pass a block of the matching kind.
            var ton = fb as SafetyApplicationLanguage.FBTon;

            // Same rule as the TOF time: parameter port 4, invariant-culture parse, exception on
            // unreadable text or a missing port.
            functionBlock.TonTime = float.Parse(ton.ParameterPorts.First(p => p.PortNum == 4).Timing, CultureInfo.InvariantCulture);

            InitializeFbPort(functionBlock, fb, "TonIn", functionBlock.TonIn);
            InitializeFbPort(functionBlock, fb, "TonOut", functionBlock.TonOut);
        }

        /// <summary>
        /// Initializes the retriggerable TON function block
        /// </summary>
        /// <param name="functionBlock">the retriggerable TON function block</param>
        /// <param name="fb">the related SAL function block</param>
        private void InitializeFb(FBTon2 functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Same precondition as the plain TON: a SAL block of another type gives null here.
            var ton2 = fb as SafetyApplicationLanguage.FBTon2;

            functionBlock.TonTime = float.Parse(ton2.ParameterPorts.First(p => p.PortNum == 4).Timing, CultureInfo.InvariantCulture);

            // The option flag is copied unchanged from the designer block.
            functionBlock.StartsWithRemainingTime = ton2.StartsWithRemainingTime;

            InitializeFbPort(functionBlock, fb, "TonIn", functionBlock.TonIn);
            // The retriggerable variant has an extra Enable input, handled between the TON input
            // and output.
            InitializeFbPort(functionBlock, fb, "Enable", functionBlock.Enable);
            InitializeFbPort(functionBlock, fb, "TonOut", functionBlock.TonOut);
        }

        /// <summary>
        /// Initializes the connection shutdown function block
        /// </summary>
        /// <param name="functionBlock">the connection shutdown function block</param>
        /// <param name="fb">the related SAL function block</param>
        private void InitializeFb(FBConnectionShutdown functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The SAL-side type here is FBConnShutdown, while the export type is
            // FBConnectionShutdown.
            var conn = fb as FBConnShutdown;

            // The connection id is stored as text in the Timing field of parameter port 4 and
            // parsed as int, so "12" gives ConnId 12. Non-numeric text, or text outside the int
            // range, throws instead of being skipped.
            functionBlock.ConnId = int.Parse(conn.ParameterPorts.Find(p => p.PortNum == 4).Timing, CultureInfo.InvariantCulture);

            // Both deactivation inputs go through the paired overload in a single call. The SAL
            // block is passed as conn here rather than fb, but both variables refer to the same
            // object.
            InitializeFbPort(functionBlock, conn, "Deactivate1", functionBlock.Deactivate1, "Deactivate2", functionBlock.Deactivate2);

            // The outputs are written as name/port tuples so that each one goes through the same
            // single-port call.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("Deactivated", functionBlock.Deactivated),
                    })
            {
                // fb and conn are the same object, so this call sees the same block as the paired
                // call above.
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the XOR function block
        /// </summary>
        /// <param name="functionBlock">the XOR function block</param>
        /// <param name="fb">the related SAL function block</param>
        private void InitializeFb(FBXor functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var xor = fb as SafetyApplicationLanguage.FBXor;

            // Each tuple pairs input N of the first XOR channel with input N of the second, eight
            // pairs in all. Item1 through Item4 are name, port, name, port, in that order.
            foreach (var tuple in new[] {
                        Tuple.Create("Xor1In1", functionBlock.Xor1In1, "Xor2In1", functionBlock.Xor2In1),
                        Tuple.Create("Xor1In2", functionBlock.Xor1In2, "Xor2In2", functionBlock.Xor2In2),
                        Tuple.Create("Xor1In3", functionBlock.Xor1In3, "Xor2In3", functionBlock.Xor2In3),
                        Tuple.Create("Xor1In4", functionBlock.Xor1In4, "Xor2In4", functionBlock.Xor2In4),
                        Tuple.Create("Xor1In5", functionBlock.Xor1In5, "Xor2In5", functionBlock.Xor2In5),
                        Tuple.Create("Xor1In6", functionBlock.Xor1In6, "Xor2In6", functionBlock.Xor2In6),
                        Tuple.Create("Xor1In7", functionBlock.Xor1In7, "Xor2In7", functionBlock.Xor2In7),
                        Tuple.Create("Xor1In8", functionBlock.Xor1In8, "Xor2In8", functionBlock.Xor2In8),
                    })
            {
                // The paired overload receives the inputs of both channels for one index at once.
                InitializeFbPort(functionBlock, xor, tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);
            }

            // The eight outputs, one per XOR pair, are handled singly.
            foreach (var tuple in new[] {
                        Tuple.Create("XorOut1", functionBlock.XorOut1),
                        Tuple.Create("XorOut2", functionBlock.XorOut2),
                        Tuple.Create("XorOut3", functionBlock.XorOut3),
                        Tuple.Create("XorOut4", functionBlock.XorOut4),
                        Tuple.Create("XorOut5", functionBlock.XorOut5),
                        Tuple.Create("XorOut6", functionBlock.XorOut6),
                        Tuple.Create("XorOut7", functionBlock.XorOut7),
                        Tuple.Create("XorOut8", functionBlock.XorOut8),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the advanced position monitoring function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBAdvPosMon functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The cast is used only for ChannelFeedback at the end; the port calls work on fb
            // directly.
            SafetyApplicationLanguage.FBAdvPosMon advPosMon = fb as SafetyApplicationLanguage.FBAdvPosMon;

            // Restart and Enable are the inputs.
            foreach (var tuple in new[] {
                        Tuple.Create("Restart", functionBlock.Restart),
                        Tuple.Create("Enable", functionBlock.Enable),
                    }) {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // The four status outputs are passed in this order after the inputs.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("Active", functionBlock.Active),
                        Tuple.Create("Wait", functionBlock.Wait),
                        Tuple.Create("OverRange", functionBlock.OverRange),
                    }) {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // The feedback channel setting is copied last. If fb is not a SAL FBAdvPosMon, the
            // cast gives null and only this read throws, after all ports have already been passed
            // on.
            functionBlock.Feedback = advPosMon.ChannelFeedback;
        }

        /// <summary>
        /// Initializes the add function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBAdd functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Add, subtract and multiply all have the same shape: two analog inputs, then Error
            // and AnalogOut, with no parameter ports read and no cast.
            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn1", functionBlock.AnalogIn1),
                        Tuple.Create("AnalogIn2", functionBlock.AnalogIn2),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // The Error output comes before the analog result output.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("AnalogOut", functionBlock.AnalogOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the subtract function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBSub functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Same two-input layout as addition; only the export type marks the block as
            // subtraction.
            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn1", functionBlock.AnalogIn1),
                        Tuple.Create("AnalogIn2", functionBlock.AnalogIn2),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("AnalogOut", functionBlock.AnalogOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the multiply function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBMul functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Same layout again, for multiplication.
            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn1", functionBlock.AnalogIn1),
                        Tuple.Create("AnalogIn2", functionBlock.AnalogIn2),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("AnalogOut", functionBlock.AnalogOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the divide function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBDiv functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The cast is needed only for the rounding setting; the ports are read through fb.
            var div = fb as SafetyApplicationLanguage.FBDiv;

            // The rounding mode is copied as it is, and it is the only setting besides the ports.
            functionBlock.DivisionRounding = div.DivisionRounding;

            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn1", functionBlock.AnalogIn1),
                        Tuple.Create("AnalogIn2", functionBlock.AnalogIn2),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("AnalogOut", functionBlock.AnalogOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the counter function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBCounter functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var counter = fb as SafetyApplicationLanguage.FBCounter;

            // Counter parameters are found by PortName rather than PortNum. TryParse with
            // NumberStyles.Integer accepts an optional sign and surrounding white space, so " 250"
            // sets PresetValue to 250. For "abc", empty or null text it returns false, and the
            // property keeps whatever value it already had.
            long presetValue = 0;
            if (long.TryParse(counter.ParameterPorts.First(p => p.PortName == "Preset Value").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out presetValue))
            {
                functionBlock.PresetValue = presetValue;
            }

            long counterLimit = 0;
            // Counter Limit follows the same rule. Text beyond the long range fails the parse and
            // leaves CounterLimit unchanged.
            if (long.TryParse(counter.ParameterPorts.First(p => p.PortName == "Counter Limit").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out counterLimit))
            {
                functionBlock.CounterLimit = counterLimit;
            }

            // Reset and the two count directions are the inputs.
            foreach (var tuple in new[] {
                        Tuple.Create("Reset", functionBlock.Reset),
                        Tuple.Create("CountUp", functionBlock.CountUp),
                        Tuple.Create("CountDown", functionBlock.CountDown),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // ActValue is passed among the outputs, after the three status signals.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("CounterOut", functionBlock.CounterOut),
                        Tuple.Create("CounterZero", functionBlock.CounterZero),
                        Tuple.Create("ActValue", functionBlock.ActValue),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the limit function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBLimit functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var limit = fb as SafetyApplicationLanguage.FBLimit;

            long minVal = 0;
            // The minimum and maximum parameters are looked up by PortName and parsed as long,
            // with the same rule that leaves the property as it was when parsing fails.
            if (long.TryParse(limit.ParameterPorts.First(p => p.PortName == "Minimum Value").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out minVal))
            {
                functionBlock.MinimumValue = minVal;
            }

            long maxVal = 0;
            if (long.TryParse(limit.ParameterPorts.First(p => p.PortName == "Maximum Value").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out maxVal))
            {
                functionBlock.MaximumValue = maxVal;
            }

            // MinValue and MaxValue are input ports here, separate from the MinimumValue and
            // MaximumValue properties set above from parameter text.
            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn", functionBlock.AnalogIn),
                        Tuple.Create("MinValue", functionBlock.MinValue),
                        Tuple.Create("MaxValue", functionBlock.MaxValue),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // There are four outputs: Error and the three range results.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("InLimit", functionBlock.InLimit),
                        Tuple.Create("BelowMin", functionBlock.BelowMin),
                        Tuple.Create("AboveMax", functionBlock.AboveMax),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the scaling function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBScaling functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var scaling = fb as SafetyApplicationLanguage.FBScaling;

            // The operation order flag and the rounding mode are copied before any parameter text
            // is parsed.
            functionBlock.MultiplicationFirst = scaling.MultiplicationFirst;
            functionBlock.DivisionRounding = scaling.DivisionRounding;

            ushort scalingFactorMul = 0;
            // Scaling parameters are matched by Name rather than PortName. The factors are parsed
            // as ushort, so only 0 through 65535 is accepted. For example, "70000" or "-1" fails,
            // and ScalingFactorMul stays as it was.
            if (ushort.TryParse(scaling.ParameterPorts.First(p => p.Name == "Scaling Factor Multiplier").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out scalingFactorMul))
            {
                functionBlock.ScalingFactorMul = scalingFactorMul;
            }

            ushort scalingFactorDiv = 0;
            if (ushort.TryParse(scaling.ParameterPorts.First(p => p.Name == "Scaling Factor Divisor").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out scalingFactorDiv))
            {
                functionBlock.ScalingFactorDiv = scalingFactorDiv;
            }

            int scalingOffset = 0;
            // The offset is the only signed scaling parameter: "-20" parses to -20, where the
            // unsigned factors would reject the minus sign.
            if (int.TryParse(scaling.ParameterPorts.First(p => p.Name == "Scaling Offset").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out scalingOffset))
            {
                functionBlock.ScalingOffset = scalingOffset;
            }

            uint watchdog = 0;
            // The watchdog time is read as uint, so negative text fails and leaves Watchdog
            // untouched.
            if (uint.TryParse(scaling.ParameterPorts.First(p => p.Name == "Watchdog (ms)").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out watchdog))
            {
                functionBlock.Watchdog = watchdog;
            }

            // There is a single input, still written as a one-element loop like the other blocks.
            foreach (var tuple in new[] {
                        Tuple.Create("AnalogIn", functionBlock.AnalogIn),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // StuckAtError is passed between Error and the scaled output.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("StuckAtError", functionBlock.StuckAtError),
                        Tuple.Create("AnalogOut", functionBlock.AnalogOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the compare function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBCompare functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var compare = fb as SafetyApplicationLanguage.FBCompare;

            // The comparison mode is copied before the numeric parameters are parsed.
            functionBlock.CompareMode = compare.CompareMode;

            uint allowedDeviation = 0;
            // Allowed deviation and tolerance time are unsigned and matched by Name. For example,
            // "5" sets AllowedDeviation to 5, while "-5" fails and keeps the previous value.
            if (uint.TryParse(compare.ParameterPorts.First(p => p.Name == "Allowed deviation").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out allowedDeviation))
            {
                functionBlock.AllowedDeviation = allowedDeviation;
            }

            uint toleranceTime = 0;
            if (uint.TryParse(compare.ParameterPorts.First(p => p.Name == "Tolerance time (ms)").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out toleranceTime))
            {
                functionBlock.ToleranceTime = toleranceTime;
            }

            // The five compare inputs are each handled singly.
            foreach (var tuple in new[] {
                        Tuple.Create("CompIn1", functionBlock.CompIn1),
                        Tuple.Create("CompIn2", functionBlock.CompIn2),
                        Tuple.Create("CompIn3", functionBlock.CompIn3),
                        Tuple.Create("CompIn4", functionBlock.CompIn4),
                        Tuple.Create("CompIn5", functionBlock.CompIn5),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // IsValid and CompOut follow the Error output.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("IsValid", functionBlock.IsValid),
                        Tuple.Create("CompOut", functionBlock.CompOut),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Initializes the speed function block
        /// </summary>
        /// <param name="functionBlock">the function block to initialize</param>
        /// <param name="fb">the function block saved in the designer file</param>
        private void InitializeFb(FBSpeed functionBlock, SafetyApplicationLanguage.FunctionBlock fb)
        {
            var speed = fb as SafetyApplicationLanguage.FBSpeed;
            
            // The overflow setting is copied directly from the SAL speed block.
            functionBlock.Overflow = speed.Overflow;

            ushort timeInterval = 0;
            // The interval is parsed as ushort, so "100" gives TimeInterval 100, while "100000"
            // exceeds 65535 and leaves it unchanged.
            if (ushort.TryParse(speed.ParameterPorts.First(p => p.Name == "Time Interval (ms)").Timing, NumberStyles.Integer, CultureInfo.InvariantCulture, out timeInterval))
            {
                functionBlock.TimeInterval = timeInterval;
            }

            // The position value is the only input.
            foreach (var tuple in new[] {
                        Tuple.Create("Position", functionBlock.Position),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }

            // Error and the computed speed are the outputs.
            foreach (var tuple in new[] {
                        Tuple.Create("Error", functionBlock.Error),
                        Tuple.Create("Speed", functionBlock.Speed),
                    })
            {
                InitializeFbPort(functionBlock, fb, tuple.Item1, tuple.Item2);
            }
        }
        #endregion
    }
}
