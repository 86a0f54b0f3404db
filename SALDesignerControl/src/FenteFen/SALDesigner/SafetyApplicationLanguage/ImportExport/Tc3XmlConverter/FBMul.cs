using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Mul function block xml element representation.
    /// </summary>
    internal class FBMul : FunctionBlock
    {
        #region Constants (6)

        /// <summary>
        /// The function block type
        /// </summary>
        public const uint FbType = 0x00000043;

        /// <summary>
        /// AnalogIn1 port id of this function block.
        /// </summary>
        public const uint PORTID_MUL_ANALOGIN1 = 0x01100043;

        /// <summary>
        /// AnalogIn2 port id of this function block.
        /// </summary>
        public const uint PORTID_MUL_ANALOGIN2 = 0x01110043;

        /// <summary>
        /// Error port id of this function block.
        /// </summary>
        public const uint PORTID_MUL_ERROR = 0x02000043;

        /// <summary>
        /// AnalogOut port id of this function block.
        /// </summary>
        public const uint PORTID_MUL_ANALOGOUT = 0x02100043;

        /// <summary>
        /// Both analog inputs share the block's low byte 0x43. Their id bytes start at 0x10, where
        /// the Mon and Muting inputs start at 0x00.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_MUL_ANALOGIN1,
                                                       PORTID_MUL_ANALOGIN2};

        /// <summary>
        /// The static arrays are shared by all instances and must not be changed.
        /// </summary>
        private static uint[] mOutPortIds = new uint[] { PORTID_MUL_ERROR,
                                                       PORTID_MUL_ANALOGOUT};

        #endregion Constants

        #region Constructors (1)

        /// <summary>
        /// FBMul is internal, unlike the other blocks, so it cannot be used outside this assembly.
        /// </summary>
        public FBMul(Network parent)
            : base(parent)
        {
        }

        #endregion Constructors

        #region Overrides

        /// <summary>Gets the default type of the function block.        This is the type that was used in previous versions.</summary>        
        protected override uint DefaultType
        {
            // The type code 0x43 matches the low byte of every FBMul port id.
            get { return FbType; }
        }

        protected override IEnumerable<uint> InPortIds
        {
            get
            {
                return mInPortIds;
            }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get
            {
                return mOutPortIds;
            }
        }

        #endregion

        #region Port Access

        #region In Ports

        /// <summary>
        /// Gets a value indicating whether this instance is analogIn1 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is analogIn1 specified; otherwise, <c>false</c>.
        /// </value>
        public bool AnalogIn1Specified
        {
            get { return AnalogIn1 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is analogIn2 specified.
        /// </summary>
        /// <value><c>true</c> if this instance is analogIn2 specified; otherwise, <c>false</c>.
        /// </value>
        public bool AnalogIn2Specified
        {
            get { return AnalogIn2 != null; }
        }

        /// <summary>
        /// Gets the analogIn1.
        /// </summary>
        /// <value>The analogIn1.</value>
        public InPort AnalogIn1
        {
            // Null when no port with this id exists, or when that port is not an InPort.
            get { return FBPort(PORTID_MUL_ANALOGIN1) as InPort; }
        }

        /// <summary>
        /// Gets the analogIn2.
        /// </summary>
        /// <value>The analogIn2.</value>
        public InPort AnalogIn2
        {
            get { return FBPort(PORTID_MUL_ANALOGIN2) as InPort; }
        }

        #endregion

        #region Out Ports

        /// <summary>
        /// Gets a value indicating whether this instance is error specified.
        /// </summary>
        /// <value><c>true</c> if this instance is error specified; otherwise, <c>false</c>.
        /// </value>
        public bool ErrorSpecified
        {
            get { return Error != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is analogOut specified.
        /// </summary>
        /// <value><c>true</c> if this instance is analogOut specified; otherwise, <c>false</c>.
        /// </value>
        public bool AnalogOutSpecified
        {
            get { return AnalogOut != null; }
        }

        /// <summary>
        /// Gets the error port.
        /// </summary>
        /// <value>The error port.</value>
        public OutPort Error
        {
            get { return FBPort(PORTID_MUL_ERROR) as OutPort; }
        }

        /// <summary>
        /// Gets the analogOut port.
        /// </summary>
        /// <value>The analogOut port.</value>
        public OutPort AnalogOut
        {
            get { return FBPort(PORTID_MUL_ANALOGOUT) as OutPort; }
        }

        #endregion

        #endregion
    }
}
