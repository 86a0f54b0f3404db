/*
 * Describes the envelope function block on top of FunctionBlock, with two inputs and two outputs
 * resolved by ID through the base FBPort lookup. It also has four settings that forward to
 * base-class storage: TargetValue as a uint and the other three as ushort.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBEnvelope : FunctionBlock
    {
        public const uint FbType = 0x0000004du;

        /// <summary>
        /// In-port IDs have top byte 0x01 and out-port IDs top byte 0x02, with low 16 bits equal to
        /// FbType. PORTID_ENVELOPE_EROOR is the ID behind the Error port.
        /// </summary>
        public const uint PORTID_ENVELOPE_SAFEFUNCTION = 0x0100004d;
        public const uint PORTID_ENVELOPE_INVALUE = 0x0110004d;
        public const uint PORTID_ENVELOPE_EROOR = 0x0200004d;
        public const uint PORTID_ENVELOPE_SAFEFUNCTIONOUT = 0x0201004d;

        public FBEnvelope(Network parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Each Specified flag reads separate base-class state, so it is not inferred from whether
        /// the value is zero.
        /// </summary>
        public bool TargetValueSpecified => TargetValueSpecifiedInternal;

        public uint TargetValue
        {
            get { return TargetValueInternal; }
            internal set { TargetValueInternal = value; }
        }

        public bool TimeAfterInTargetSpecified => TimeAfterInTargetSpecifiedInternal;

        /// <summary>
        /// The ushort settings can only hold 0 to 65535, so the internal setters accept nothing
        /// outside that range.
        /// </summary>
        public ushort TimeAfterInTarget
        {
            get { return TimeAfterInTargetInternal; }
            internal set { TimeAfterInTargetInternal = value; }
        }

        public bool OffsetSpecified => OffsetSpecifiedInternal;

        public ushort Offset
        {
            get { return OffsetInternal; }
            internal set { OffsetInternal = value; }
        }

        public bool MaxTimeSpecified => MaxTimeSpecifiedInternal;

        public ushort MaxTime
        {
            get { return MaxTimeInternal; }
            internal set { MaxTimeInternal = value; }
        }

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
        /// Each flag re-runs the port lookup and is true only when FBPort returns a non-null object
        /// of the expected port type.
        /// </summary>
        public bool SafeFunctionSpecified => SafeFunction != null;
        public bool InValueSpecified => InValue != null;
        public bool ErrorSpecified => Error != null;
        public bool SafeFunctionOutSpecified => SafeFunctionOut != null;

        public InPort SafeFunction => FBPort(PORTID_ENVELOPE_SAFEFUNCTION) as InPort;
        public InPort InValue => FBPort(PORTID_ENVELOPE_INVALUE) as InPort;
        public OutPort Error => FBPort(PORTID_ENVELOPE_EROOR) as OutPort;
        public OutPort SafeFunctionOut => FBPort(PORTID_ENVELOPE_SAFEFUNCTIONOUT) as OutPort;

        private static uint[] mInPortIds = new uint[] {
            PORTID_ENVELOPE_SAFEFUNCTION, PORTID_ENVELOPE_INVALUE
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_ENVELOPE_EROOR, PORTID_ENVELOPE_SAFEFUNCTIONOUT
        };
    }
}
