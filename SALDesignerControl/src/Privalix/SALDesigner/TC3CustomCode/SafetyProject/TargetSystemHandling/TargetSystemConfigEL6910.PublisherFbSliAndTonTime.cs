/*
 * Serializes the settings of SLI-type function blocks into a byte data set for TwinCAT3 XAE
 * output, and chooses a time-range encoding for delay values. BuildBaseFbSliDataSet packs the port
 * data types and the two limit timings into a fixed 12-byte header. It then appends mapping bytes
 * for each input port connected to a group's FB ports and writes a length-derived word into the
 * first two bytes. CalculateFBTonTimeRange parses a delay parameter's timing, ORs a range code
 * into byte 3 of a caller-supplied data set and returns the parsed time with a scaling factor.
 * Both methods read timing strings through the wrapper's ParameterPort view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910
        : TargetSystemConfigHSafetyPLC
    {
        #region public type(s)

        #region public class(es)

        /// <summary>
        /// A publisher for generating TwinCAT3 XAE files based on a safety project
        /// </summary>
        public partial class PublisherEL6910
            : PublisherHSafetyPLC
        {
            #region private method(s)

            /// <summary>
            /// Returns null for any other block type. The First lookups throw if a named port is
            /// absent, and uint.Parse throws on a timing that is not a non-negative integer.
            /// </summary>
            private byte[] BuildBaseFbSliDataSet(FunctionBlockWrapper fbw, FunctionBlock fb)
            {
                if (!(fb is FBSLI || fb is FBSLI2))
                    return null;

                // Byte 2 is a fixed 0x4C and bytes 4-11 hold the limit timings. Bytes 0-1 are
                // filled last, once the final length is known.
                var fullDataSet = new byte[12];
                fullDataSet[2] = 0x4C;

                TwinSAFEFBPortDataType dataFromType =
                    (TwinSAFEFBPortDataType)((FunctionBlockPort)fb.InPorts.First(p => ((FunctionBlockPort)p).PortName == "Position"))
                    .PortDataType;

                // The Position input type sets the low two bits of byte 3 (INT 0, DINT 1, UDINT 2,
                // ULINT 3); any other type leaves them 0.
                switch (dataFromType)
                {
                    case TwinSAFEFBPortDataType.INT:
                        fullDataSet[3] &= 0;
                        break;
                    case TwinSAFEFBPortDataType.DINT:
                        fullDataSet[3] += 1;
                        break;
                    case TwinSAFEFBPortDataType.UDINT:
                        fullDataSet[3] += 2;
                        break;
                    case TwinSAFEFBPortDataType.ULINT:
                        fullDataSet[3] += 3;
                        break;
                }

                // The PositionDiff output type sets bits 4-5 of byte 3, so a DINT input with a
                // UDINT output gives 1 + 32 = 0x21.
                dataFromType =
                    (TwinSAFEFBPortDataType)((FunctionBlockPort)fb.OutPorts.First(p => ((FunctionBlockPort)p).PortName == "PositionDiff"))
                    .PortDataType;

                switch (dataFromType)
                {
                    case TwinSAFEFBPortDataType.INT:
                        fullDataSet[3] += 0;
                        break;
                    case TwinSAFEFBPortDataType.DINT:
                        fullDataSet[3] += 16;
                        break;
                    case TwinSAFEFBPortDataType.UDINT:
                        fullDataSet[3] += 32;
                        break;
                    case TwinSAFEFBPortDataType.ULINT:
                        fullDataSet[3] += 48;
                        break;
                }

                var plp1 = fb.ParameterPorts.First(p => ((FunctionBlockPort)p).PortName == "Limit pos");
                string limitPosTimingValue = fbw.ParameterPort(plp1).Timing;

                // BitConverter.GetBytes yields the four bytes in the machine's byte order.
                Array.Copy(
                    BitConverter.GetBytes(
                        uint.Parse(
                            limitPosTimingValue,
                            CultureInfo.InvariantCulture)),
                    0,
                    fullDataSet,
                    4,
                    4);

                var plp2 = fb.ParameterPorts.First(p => ((FunctionBlockPort)p).PortName == "Limit neg");
                string limitNegTimingValue = fbw.ParameterPort(plp2).Timing;

                Array.Copy(
                    BitConverter.GetBytes(
                        uint.Parse(
                            limitNegTimingValue, 
                            CultureInfo.InvariantCulture)),
                    0,
                    fullDataSet,
                    8,
                    4);

                // Inputs are visited in ObjectIndex order. Each connected input appends its
                // source-address bytes followed by its index cast to a byte.
                var trackList = fullDataSet.ToList();
                foreach (var item in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
                {
                    if (((VerifierHSafetyPLC)mTscEL6910.Verifier).IsPortConnectedToAnyGroupFbPorts(item, fbw))
                    {
                        trackList.AddRange(SrcAddrOfLocMapp(item, fbw));
                        trackList.Add((byte)((FunctionBlockPort)item).ObjectIndex);
                    }
                }
                fullDataSet = trackList.ToArray();

                // Overwrites bytes 0-1 with the low two bytes of half the total length plus
                // 0x3000. A bare 12-byte set gives 6 + 0x3000 = 0x3006, and an odd length rounds
                // down.
                Array.Copy(
                    BitConverter.GetBytes(fullDataSet.Count() / 2 + 0x3000),
                    0,
                    fullDataSet,
                    0,
                    2);

                return fullDataSet;
            }

            /// <summary>
            /// time is the parsed delay in seconds and secondsToDownloadValueFactor is its
            /// multiplier. When the timing does not parse, time is 0 (TryParse resets it), the
            /// factor stays 1000 and fbDataSet is untouched.
            /// </summary>
            private void CalculateFBTonTimeRange(
                FunctionBlockWrapper fbw, 
                ParameterPort delTime, 
                ref byte[] fbDataSet,
                out double time,
                out int secondsToDownloadValueFactor)
            {
                time = 0.0;
                secondsToDownloadValueFactor = 1000;

                if (double.TryParse(
                    fbw.ParameterPort(delTime).Timing,
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out time))
                {
                    // Rounding to six decimals keeps floating-point noise from the multiplication
                    // out of the modulo tests.
                    double time_ms = Math.Round(time * 1000, 6);
                    double factor = time_ms % 10;

                    // Values that are not a whole number of 10 ms skip every range and keep the
                    // factor of 1000.
                    if (factor <= 0.0)
                    {
                        // Ranges are tried from finest to coarsest. Up to 600 s in 10 ms steps
                        // gives 0x80 and factor 100; for example, 0.25 s becomes 250 ms, 250 % 10
                        // = 0, so the block is taken.
                        if (factor == 0 && time <= 600)
                        {
                            fbDataSet[3] |= 128;
                            secondsToDownloadValueFactor = 100;
                        }
                        else if (time <= 6000 && (time_ms % 100) == 0)
                        {
                            // Taken when the first range fails, for example 700 s = 700000 ms,
                            // which is above 600 but a whole 100 ms.
                            fbDataSet[3] |= 64;
                            secondsToDownloadValueFactor = 10;
                        }
                        else if (time <= 60000 && (time_ms % 1000) == 0)
                        {
                            // Accepts up to 60000 s on whole seconds, for example 7000 s. Anything
                            // larger or finer leaves byte 3 and the factor of 1000 unchanged.
                            fbDataSet[3] |= 192;
                            secondsToDownloadValueFactor = 1;
                        }
                    }
                       
                }

            }
            #endregion
        }

        #endregion

        #endregion
    }
}
