/*
 * Describes the Div function block on top of FunctionBlock, with two analog inputs, an error
 * output and an analog output. Ports are resolved by ID through the base FBPort lookup, and the
 * rounding setting forwards to storage in the base class.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal class FBDiv : FunctionBlock
    {
        public const uint FbType = 0x00000044u;

        /// <summary>
        /// Input IDs have top byte 0x01 and output IDs have top byte 0x02; the low 16 bits of each
        /// equal FbType.
        /// </summary>
        public const uint PORTID_DIV_ANALOGIN1 = 0x01100044;
        public const uint PORTID_DIV_ANALOGIN2 = 0x01110044;
        public const uint PORTID_DIV_ERROR = 0x02000044;
        public const uint PORTID_DIV_ANALOGOUT = 0x02100044;

        protected override uint DefaultType
        {
            get { return FbType; }
        }

        private static uint[] mInPortIds = new uint[] {
            PORTID_DIV_ANALOGIN1, PORTID_DIV_ANALOGIN2
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_DIV_ERROR, PORTID_DIV_ANALOGOUT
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
        /// A flag is true only when FBPort yields a non-null object of the matching port type. Each
        /// read repeats the lookup.
        /// </summary>
        public bool AnalogIn1Specified => AnalogIn1 != null;
        public bool AnalogIn2Specified => AnalogIn2 != null;
        public bool ErrorSpecified => Error != null;
        public bool AnalogOutSpecified => AnalogOut != null;

        public InPort AnalogIn1 => FBPort(PORTID_DIV_ANALOGIN1) as InPort;
        public InPort AnalogIn2 => FBPort(PORTID_DIV_ANALOGIN2) as InPort;
        public OutPort Error => FBPort(PORTID_DIV_ERROR) as OutPort;
        public OutPort AnalogOut => FBPort(PORTID_DIV_ANALOGOUT) as OutPort;

        /// <summary>
        /// DivisionRounding is an int kept in the base class, and its Specified state is tracked
        /// separately there. Its setter is internal to this assembly.
        /// </summary>
        public bool DivisionRoundingSpecified => DivisionRoundingSpecifiedInternal;

        public int DivisionRounding
        {
            get { return DivisionRoundingInternal; }
            internal set { DivisionRoundingInternal = value; }
        }

        public FBDiv(Network parent)
            : base(parent)
        {
        }
    }
}
