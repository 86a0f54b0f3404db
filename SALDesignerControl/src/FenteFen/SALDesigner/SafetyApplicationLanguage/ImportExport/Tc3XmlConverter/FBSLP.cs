/*
 * Describes a function block of type 78 for the converter. It lists the block's seven input and
 * four output port IDs and exposes typed accessors that look each port up by ID. It also surfaces
 * configuration values kept in members inherited from FunctionBlock: mode, singleturn and
 * multiturn limits, scaling and encoder masks. Each of these parameters pairs a value with a
 * Specified flag read from the base class. Their setters are internal, so only code in this
 * assembly can fill them in. The port Specified flags are instead computed on each call, by
 * checking whether the port lookup returned a non-null port of the right kind.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBSLP : FunctionBlock
	{
		public const uint FbType = 78;

		public const uint PORTID_SLP_SAFEPOSVALID     = 16777294;
		public const uint PORTID_SLP_SINGLETURNPOS    = 17825870;
		public const uint PORTID_SLP_MULTITURNPOS     = 17891406;

		public const uint PORTID_SLP_SINGLETURNPOSLL  = 17956942;
		public const uint PORTID_SLP_MULTITURNPOSLL   = 18022478;

		public const uint PORTID_SLP_SINGLETURNPOSUL  = 18088014;
		public const uint PORTID_SLP_MULTITURNPOSUL   = 18153550;

		public const uint PORTID_SLP_EROOR            = 33554510;

		public const uint PORTID_SLP_POSITIONINLIMIT  = 33685582;
		public const uint PORTID_SLP_BELOWMIN         = 33751118;
		public const uint PORTID_SLP_ABOVEMAX         = 33816654;

		/// <summary>
		/// Input IDs handed to the base class through InPortIds. Besides the valid flag and the two
		/// positions, this list also holds the four limit IDs, so the limits can be reached both as
		/// ports and as the parameter properties below.
		/// </summary>
		private static uint[] mInPortIds =		new uint[] {PORTID_SLP_SAFEPOSVALID, PORTID_SLP_SINGLETURNPOS, PORTID_SLP_MULTITURNPOS,
															PORTID_SLP_SINGLETURNPOSLL, PORTID_SLP_MULTITURNPOSLL, PORTID_SLP_SINGLETURNPOSUL, PORTID_SLP_MULTITURNPOSUL };
		
		
		
		private static uint[] mOutPortIds =	  new uint[] {PORTID_SLP_EROOR,
															PORTID_SLP_POSITIONINLIMIT, PORTID_SLP_BELOWMIN, PORTID_SLP_ABOVEMAX };

		/// <summary>
		/// Each Specified flag and each value forwards straight to inherited storage with no
		/// checking here, so a value read while its flag is false is whatever the base class holds.
		/// </summary>
		public bool MultiturnModeSpecified => MultiturnModeSpecifiedInternal;
		public bool MultiturnMode
		{
			get => MultiturnModeInternal;
			internal set => MultiturnModeInternal = value;

		}


		/// <summary>
		/// The singleturn limits are uint, so they range from 0 to 4294967295, whereas the
		/// multiturn limits below are signed int.
		/// </summary>
		public bool SingleturnPosLLSpecified => SingleturnPosLLSpecifiedInternal;
		public uint SingleturnPosLL
		{
			get => SingleturnPosLLInternal;
			internal set => SingleturnPosLLInternal = value;

		}

		public bool SingleturnPosULSpecified => SingleturnPosULSpecifiedInternal;
		public uint SingleturnPosUL
		{
			get => SingleturnPosULInternal;
			internal set => SingleturnPosULInternal = value;

		}		
		
		public bool MultiturnPosLLSpecified => MultiturnPosLLSpecifiedInternal;
		public int MultiturnPosLL
		{
			get => MultiturnPosLLInternal;
			internal set => MultiturnPosLLInternal = value;

		}

		public bool MultiturnPosULSpecified => MultiturnPosULSpecifiedInternal;
		public int MultiturnPosUL
		{
			get => MultiturnPosULInternal;
			internal set => MultiturnPosULInternal = value;

		}



		public bool ScalingFactorNominatorSpecified => ScalingFactorNominatorSpecifiedInternal;
		/// <summary>
		/// Kept as two separate doubles; this class forms no ratio from them.
		/// </summary>
		public double ScalingFactorNominator
		{
			get => ScalingFactorNominatorInternal;
			internal set => ScalingFactorNominatorInternal = value;

		}

		public bool ScalingFactorDenominatorSpecified => ScalingFactorDenominatorSpecifiedInternal;
		public double ScalingFactorDenominator
		{
			get => ScalingFactorDenominatorInternal;
			internal set => ScalingFactorDenominatorInternal = value;

		}

		public bool ScalingUnitSpecified => ScalingUnitSpecifiedInternal;
		public string ScalingUnit
		{
			get => ScalingUnitInternal;
			internal set => ScalingUnitInternal = value;

		}

		public bool EncoderMaskSpecified => EncoderMaskSpecifiedInternal;
		public ulong EncoderMask
		{
			get => EncoderMaskInternal;
			internal set => EncoderMaskInternal = value;

		}

		public bool EncoderSubMaskSpecified => EncoderSubMaskSpecifiedInternal;

		public ulong EncoderSubMask
		{
			get => EncoderSubMaskInternal;
			internal set => EncoderSubMaskInternal = value;

		}

		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;

		/// <summary>
		/// Each flag calls the matching port property, which repeats the FBPort lookup, so a flag
		/// check and a later port read are two separate lookups.
		/// </summary>
		public bool SafePosValidSpecified => (SafePosValid != null);
		public bool SingleturnPositionSpecified => (SingleturnPos != null);
		public bool MultiturnPositionSpecified => (MultiturnPos != null);
		

		public bool ErrorSpecified => (Error != null);
		public bool PositionInLimitSpecified => (PositionInLimit != null);
		public bool BelowMinSpecified => (BelowMin != null);
		public bool AboveMaxSpecified => (AboveMax != null);



		/// <summary>
		/// The as cast yields null when FBPort returns anything that is not an InPort, so a port
		/// stored with the wrong kind reads as unspecified.
		/// </summary>
		public InPort SafePosValid  => FBPort (PORTID_SLP_SAFEPOSVALID) as InPort;
		public InPort SingleturnPos => FBPort (PORTID_SLP_SINGLETURNPOS) as InPort;
		public InPort MultiturnPos  => FBPort (PORTID_SLP_MULTITURNPOS) as InPort;

		public InPort SingleturnPosLLInPort => FBPort(PORTID_SLP_SINGLETURNPOSLL) as InPort;
		public InPort MultiturnPosLLInPort => FBPort(PORTID_SLP_MULTITURNPOSLL) as InPort;

		public InPort SingleturnPosULInPort => FBPort(PORTID_SLP_SINGLETURNPOSUL) as InPort;
		public InPort MultiturnPosULInPort => FBPort(PORTID_SLP_MULTITURNPOSUL) as InPort;



		public OutPort Error            => FBPort (PORTID_SLP_EROOR) as OutPort;
		public OutPort PositionInLimit	=> FBPort(PORTID_SLP_POSITIONINLIMIT) as OutPort;
		public OutPort BelowMin			=> FBPort(PORTID_SLP_BELOWMIN) as OutPort;
		public OutPort AboveMax			=> FBPort(PORTID_SLP_ABOVEMAX) as OutPort;

		public FBSLP(Network parent) : base(parent)
		{
		}
	}
}
