/*
 * Describes the limit function block on top of FunctionBlock, with three inputs (AnalogIn,
 * MinValue and MaxValue) and four outputs, all resolved by ID through the base FBPort lookup. The
 * MinimumValue and MaximumValue settings are kept as 64-bit values in base-class storage.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal class FBLimit : FunctionBlock
    {
        public const uint FbType = 0x00000046u;

        /// <summary>
        /// Input IDs have top byte 0x01 and output IDs top byte 0x02, and all have low 16 bits
        /// equal to FbType.
        /// </summary>
        public const uint PORTID_LIMIT_ANALOGIN = 0x01100046;
        public const uint PORTID_LIMIT_MINVALUE = 0x01110046;
        public const uint PORTID_LIMIT_MAXVALUE = 0x01120046;
        public const uint PORTID_LIMIT_ERROR = 0x02000046;
        public const uint PORTID_LIMIT_INLIMIT = 0x02010046;
        public const uint PORTID_LIMIT_BELOWMIN = 0x02020046;
        public const uint PORTID_LIMIT_ABOVEMAX = 0x02030046;

        protected override uint DefaultType
        {
            get { return FbType; }
        }

        /// <summary>
        /// The array is static and shared by every instance; its order is the order InPortIds and
        /// OutPortIds yield.
        /// </summary>
        private static uint[] mInPortIds = new uint[] {
            PORTID_LIMIT_ANALOGIN, PORTID_LIMIT_MINVALUE, PORTID_LIMIT_MAXVALUE
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_LIMIT_ERROR, PORTID_LIMIT_INLIMIT, PORTID_LIMIT_BELOWMIN, PORTID_LIMIT_ABOVEMAX
        };

        protected override IEnumerable<uint> InPortIds
        {
            get { return mInPortIds; }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get { return mOutPortIds; }
        }

        /// <summary>
        /// Each flag repeats the lookup and is true only when FBPort returns a non-null object of
        /// the matching port type.
        /// </summary>
        public bool AnalogInSpecified => AnalogIn != null;
        public bool MinValueSpecified => MinValue != null;
        public bool MaxValueSpecified => MaxValue != null;
        public bool ErrorSpecified => Error != null;
        public bool InLimitSpecified => InLimit != null;
        public bool BelowMinSpecified => BelowMin != null;
        public bool AboveMaxSpecified => AboveMax != null;

        /// <summary>
        /// MinValue and MaxValue are input ports, separate from the MinimumValue and MaximumValue
        /// settings below. Nothing here relates or orders the two settings.
        /// </summary>
        public InPort AnalogIn => FBPort(PORTID_LIMIT_ANALOGIN) as InPort;
        public InPort MinValue => FBPort(PORTID_LIMIT_MINVALUE) as InPort;
        public InPort MaxValue => FBPort(PORTID_LIMIT_MAXVALUE) as InPort;
        public OutPort Error => FBPort(PORTID_LIMIT_ERROR) as OutPort;
        public OutPort InLimit => FBPort(PORTID_LIMIT_INLIMIT) as OutPort;
        public OutPort BelowMin => FBPort(PORTID_LIMIT_BELOWMIN) as OutPort;
        public OutPort AboveMax => FBPort(PORTID_LIMIT_ABOVEMAX) as OutPort;

        /// <summary>
        /// The Specified flags are separate base-class state and are not derived from the values.
        /// The setters are internal to this assembly.
        /// </summary>
        public bool MinimumValueSpecified => MinimumValueSpecifiedInternal;

        public long MinimumValue
        {
            get { return MinimumValueInternal; }
            internal set { MinimumValueInternal = value; }
        }

        public bool MaximumValueSpecified => MaximumValueSpecifiedInternal;

        public long MaximumValue
        {
            get { return MaximumValueInternal; }
            internal set { MaximumValueInternal = value; }
        }

        public FBLimit(Network parent)
            : base(parent)
        {
        }
    }
}
