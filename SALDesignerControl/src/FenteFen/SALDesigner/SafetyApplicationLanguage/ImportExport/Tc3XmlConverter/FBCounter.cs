/*
 * Describes a counter function block with three input ports and four output ports on top of
 * FunctionBlock. Overrides hand the base class the type code and both port ID lists, and each
 * named port is fetched on demand by passing its ID to the base FBPort lookup. The preset and
 * limit parameters forward to storage held in the base class.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal class FBCounter : FunctionBlock
    {
        public const uint FbType = 0x00000045u;

        /// <summary>
        /// Every ID in mInPortIds has top byte 0x01, every ID in mOutPortIds has top byte 0x02, and
        /// all of them have low 16 bits equal to FbType.
        /// </summary>
        public const uint PORTID_COUNTER_RESET = 0x01000045;
        public const uint PORTID_COUNTER_COUNTUP = 0x01010045;
        public const uint PORTID_COUNTER_COUNTDOWN = 0x01020045;
        public const uint PORTID_COUNTER_ERROR = 0x02000045;
        public const uint PORTID_COUNTER_COUNTEROUT = 0x02010045;
        public const uint PORTID_COUNTER_COUNTERZERO = 0x02020045;
        public const uint PORTID_COUNTER_ACTVALUE = 0x02100045;

        private static uint[] mInPortIds = new uint[] {
            PORTID_COUNTER_RESET, PORTID_COUNTER_COUNTUP, PORTID_COUNTER_COUNTDOWN
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_COUNTER_ERROR, PORTID_COUNTER_COUNTEROUT, PORTID_COUNTER_COUNTERZERO, PORTID_COUNTER_ACTVALUE
        };

        protected override uint DefaultType
        {
            get { return FbType; }
        }

        protected override IEnumerable<uint> InPortIds
        {
            get { return mInPortIds; }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get { return mOutPortIds; }
        }

        /// <summary>
        /// Each flag reads its port property, so it is true only when FBPort returns a non-null
        /// object of the matching port type. Nothing is cached, so every read repeats the lookup.
        /// </summary>
        public bool ResetSpecified => Reset != null;
        public bool CountUpSpecified => CountUp != null;
        public bool CountDownSpecified => CountDown != null;
        public bool ErrorSpecified => Error != null;
        public bool CounterOutSpecified => CounterOut != null;
        public bool CounterZeroSpecified => CounterZero != null;
        public bool ActValueSpecified => ActValue != null;

        /// <summary>
        /// The as cast gives null instead of throwing when the object found is not of the requested
        /// port type.
        /// </summary>
        public InPort Reset => FBPort(PORTID_COUNTER_RESET) as InPort;
        public InPort CountUp => FBPort(PORTID_COUNTER_COUNTUP) as InPort;
        public InPort CountDown => FBPort(PORTID_COUNTER_COUNTDOWN) as InPort;
        public OutPort Error => FBPort(PORTID_COUNTER_ERROR) as OutPort;
        public OutPort CounterOut => FBPort(PORTID_COUNTER_COUNTEROUT) as OutPort;
        public OutPort CounterZero => FBPort(PORTID_COUNTER_COUNTERZERO) as OutPort;
        public OutPort ActValue => FBPort(PORTID_COUNTER_ACTVALUE) as OutPort;

        /// <summary>
        /// PresetValue and CounterLimit are 64-bit values kept in base-class members. Their
        /// Specified flags come from separate base-class state, not from the values. The setters
        /// are internal, so only code in this assembly can assign them.
        /// </summary>
        public bool PresetValueSpecified => PresetValueSpecifiedInternal;

        public long PresetValue
        {
            get { return PresetValueInternal; }
            internal set { PresetValueInternal = value; }
        }

        public bool CounterLimitSpecified => CounterLimitSpecifiedInternal;

        public long CounterLimit
        {
            get { return CounterLimitInternal; }
            internal set { CounterLimitInternal = value; }
        }

        public FBCounter(Network parent)
            : base(parent)
        {
        }
    }
}
