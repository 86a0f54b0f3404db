/*
 * Gives a function block of type 0x47 one in-port, three out-ports and six parameters. Unlike the
 * other blocks it is declared without public, so it is internal to its assembly. The base
 * FunctionBlock reads the type and the static id lists through the overrides. Each port property
 * finds its port through FBPort by constant id, and its Specified flag is true only when that
 * lookup yields the expected kind. Parameter values and flags live in base-class members, and the
 * constructor sits at the end of the class.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    class FBScaling : FunctionBlock
    {
        public const uint FbType = 0x47;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_SCALING_ANALOGIN = 0x1100047;

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_SCALING_ERROR = 0x2000047;
        public const uint PORTID_SCALING_STUCKATERROR = 0x2010047;
        public const uint PORTID_SCALING_ANALOGOUT = 0x2100047;

        protected override uint DefaultType { get => FbType; }
        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }
        /// <summary>
        /// There is only one in-port id. The out array lists Error, StuckAtError and AnalogOut in
        /// ascending id order.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_SCALING_ANALOGIN };
        private static uint[] mOutPortIds = new uint[] { PORTID_SCALING_ERROR, PORTID_SCALING_STUCKATERROR, PORTID_SCALING_ANALOGOUT };

        // ---------------------In Ports-------------------------
        public bool AnalogInSpecified { get => AnalogIn != null; }

        // ---------------------Out Ports-------------------------
        public bool ErrorSpecified { get => Error != null; }
        /// <summary>
        /// Named with Spezified rather than Specified, so callers must use that exact spelling.
        /// </summary>
        public bool StuckAtErrorSpezified { get => StuckAtError != null; }
        public bool AnalogOutSpecified { get => AnalogOut != null; }

        // ---------------------Properties-------------------------
        public InPort AnalogIn { get => FBPort(PORTID_SCALING_ANALOGIN) as InPort; }
        public OutPort Error { get => FBPort(PORTID_SCALING_ERROR) as OutPort; }
        public OutPort StuckAtError { get => FBPort(PORTID_SCALING_STUCKATERROR) as OutPort; }
        public OutPort AnalogOut { get => FBPort(PORTID_SCALING_ANALOGOUT) as OutPort; }

        // --------------------------Parameters--------------------------
        public bool MultiplicationFirstSpecified { get => MultiplicationFirstSpecifiedInternal; }
        public bool MultiplicationFirst { get => MultiplicationFirstInternal; internal set => MultiplicationFirstInternal = value; }
        public bool DivisionRoundingSpecified { get => DivisionRoundingSpecifiedInternal; }
        public int DivisionRounding { get => DivisionRoundingInternal; internal set => DivisionRoundingInternal = value; }
        public bool ScalingFactorMulSpecified { get => ScalingFactorMulSpecifiedInternal; }
        /// <summary>
        /// The Mul and Div factors are ushort, holding 0 to 65535, while ScalingOffset and
        /// DivisionRounding are int and Watchdog is uint.
        /// </summary>
        public ushort ScalingFactorMul { get => ScalingFactorMulInternal; internal set => ScalingFactorMulInternal = value; }
        public bool ScalingFactorDivSpecified { get => ScalingFactorDivSpecifiedInternal; }
        public ushort ScalingFactorDiv { get => ScalingFactorDivInternal; internal set => ScalingFactorDivInternal = value; }
        public bool ScalingOffsetSpecified { get => ScalingOffsetSpecifiedInternal; }
        public int ScalingOffset { get => ScalingOffsetInternal; internal set => ScalingOffsetInternal = value; }
        public bool WatchdogSpecified { get => WatchdogSpecifiedInternal; }
        public uint Watchdog { get => WatchdogInternal; internal set => WatchdogInternal = value; }

        /// <summary>
        /// Passes the parent Network straight to the base FunctionBlock and does no further setup
        /// here.
        /// </summary>
        public FBScaling(Network parent) : base(parent) { }
    }
}
