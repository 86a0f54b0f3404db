/*
 * Holds the FBSLP function block's settings as a modeling-store element: three calculated boolean
 * outputs read from out ports by ObjectIndex, an OperationMode field, and five scaling and encoder
 * settings kept in instance fields rather than in the store. Each writable property passes its
 * writes through a nested handler singleton, which raises ValueChanging and ValueChanged around
 * the stored change. Changing a scaling factor or a mask reruns SetScaledValues. SetScaledValues
 * rebuilds the raw position and limits from online values or parameter ports, scales them and
 * writes the results as text into three parameter ports. Changing the unit copies it into three
 * unit ports.
 */
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
    using System.ComponentModel;
	using System.Linq;
	using System.Globalization;

	/// <summary>
	/// The ModelElement representing the 'FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP' domain class.
	/// </summary>
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("5498aae6-1ebf-4a03-a8c6-17b78f403bbb")]
	
	public abstract class FBSLPBase : FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		/// <summary>
		/// The parameter port ids the print layout moves ports by. The ids are in no file, so the
		/// values stand apart from the port numbers the block's ports hold and move no port.
		/// </summary>
		public static class enumFBSLP
		{
			/// <summary>
			/// Each member carries an explicit value, 1000 through 1006; a member added without one
			/// takes the previous member's value plus one, so one appended after FSV_P_ventilation
			/// would be 1007.
			/// </summary>
			public enum FSV_PortID
			{
				FSV_P_inputSelect_minus = 1000,
				FSV_P_inputSelect_plus = 1001,
				FSV_P_slpCondition_feedback = 1002,
				FSV_P_slpCondition_input = 1003,
				FSV_P_settings_minus = 1004,
				FSV_P_settings_plus = 1005,
				FSV_P_ventilation = 1006,
			}
		}


		#region Constructor, domain class Id

		/// <summary>
		/// FBSLP domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x5498aae6U, 0x1ebf, 0x4a03, 0xa8, 0xc6, 0x17, 0xb7, 0x8f, 0x40, 0x3b, 0xbb);

		/// <summary>
		/// Standard ModelElement constructor.
		/// </summary>
		/// <param name="partition">Partition where this instance should be created.</param>
		/// <param name="propertyAssignments">Property assignments for the created instance.</param>
		protected FBSLPBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculates the value of the readonly property OutValue_01.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_01.Description
		/// </summary>
		public bool GetOutValue_01Value()
		{
			// OutValue_01 mirrors the OutValue of the out port whose ObjectIndex is 1; First
			// requires such a port to exist, as it throws InvalidOperationException when nothing
			// matches.
			OutPort outPort = OutPorts.First(p => p.ObjectIndex == 1);
			return outPort != null ? outPort.OutValue : false;
		}

		/// <summary>
		/// Calculates the value of the readonly property OutValue_23.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_23.Description
		/// </summary>
		public bool GetOutValue_23Value()
		{
			// Same lookup with ObjectIndex 2, which backs OutValue_23.
			OutPort outPort = OutPorts.First(p => p.ObjectIndex == 2);
			return outPort != null ? outPort.OutValue : false;
		}

		/// <summary>
		/// Calculates the value of the readonly property OutValue_45.
		/// Description for FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_45.Description
		/// </summary>
		public bool GetOutValue_45Value()
		{
			// Same lookup with ObjectIndex 3, which backs OutValue_45.
			OutPort outPort = OutPorts.First(p => p.ObjectIndex == 3);
			return outPort != null ? outPort.OutValue : false;
		}

		/// <summary>
		/// Backing field of ScalingFactorNominator, reached by its handler only through the private
		/// get and set methods below; it starts at 1.0 to match the property's DefaultValue.
		/// </summary>
		private double mScalingFactorNominator = 1.0;
		/// <summary>
		/// Backing field of ScalingFactorDenominator; it starts at 1.0 and its setter refuses zero,
		/// so this field never holds zero when SetScaledValues divides by it.
		/// </summary>
		private double mScalingFactorDenominator = 1.0;
		/// <summary>
		/// Backing field of EncoderMask; SetScaledValues counts its set bits as the full encoder
		/// width and masks combined values with it. The default has the low 32 bits set, giving a
		/// width of 32.
		/// </summary>
		private UInt64 mEncoderMask = 0x00000000FFFFFFFF;
		/// <summary>
		/// Backing field of EncoderSubMask; its set-bit count is the single-turn width and its low
		/// 32 bits mask the shifted single-turn values. The default sets the low 20 bits, so
		/// together with the default mask values shift right by 32 − 20 = 12.
		/// </summary>
		private UInt64 mEncoderSubMask = 0x00000000000FFFFF;
		/// <summary>
		/// Backing field of ScalingUnit, kept trimmed by its setter; it starts as "mm" to match
		/// DefaultValue.
		/// </summary>
		private string mScalingUnit = "mm";

		/// <summary>
		/// This getter and setter pair, and the ones after it, form the custom storage that the
		/// nested handlers read and write through.
		/// </summary>
		private double GetScalingFactorNominatorValue()
		{
			return mScalingFactorNominator;
		}

		/// <summary>
		/// Exact comparison; the handler already drops changes of 1e-15 or less, so a value that
		/// reaches here and differs is stored and the scaled ports are rebuilt.
		/// </summary>
		private void SetScalingFactorNominatorValue(double newValue)
		{
			if (newValue != mScalingFactorNominator)
			{
				mScalingFactorNominator = newValue;
				SetScaledValues();
			}
		}

		private double GetScalingFactorDenominatorValue()
		{
			return mScalingFactorDenominator;
		}

		private void SetScalingFactorDenominatorValue(double newValue)
		{
			// Zero is ignored, leaving the old divisor in place and rebuilding nothing; the
			// handler still raises ValueChanged, with the old value as both old and new. Example:
			// with 4 stored, setting 0 gives ValueChanging(4, 0) and then ValueChanged(4, 4).
			if (newValue != mScalingFactorDenominator && newValue != 0)
			{
				mScalingFactorDenominator = newValue;
				SetScaledValues();
			}
		}

		private UInt64 GetEncoderMaskValue()
		{
			return mEncoderMask;
		}

		/// <summary>
		/// Any mask change rebuilds the scaled ports, since the mask's bit count sets the shift and
		/// the mask itself is applied to combined values.
		/// </summary>
		private void SetEncoderMaskValue(UInt64 newValue)
		{
			if (newValue != mEncoderMask)
			{
				mEncoderMask = newValue;
				SetScaledValues();
			}
		}

		private UInt64 GetEncoderSubMaskValue()
		{
			return mEncoderSubMask;
		}

		/// <summary>
		/// The sub-mask sets both the shift width and the mask on single-turn values, so a change
		/// rebuilds the scaled ports too.
		/// </summary>
		private void SetEncoderSubMaskValue(UInt64 newValue)
		{
			if (newValue != mEncoderSubMask)
			{
				mEncoderSubMask = newValue;
				SetScaledValues();
			}
		}

		private string GetScalingUnitValue()
		{
			return mScalingUnit;
		}

		private void SetScalingUnitValue(string newValue)
		{
			// Trimmed before it is compared and stored, so a value differing only by surrounding
			// spaces changes nothing: with "mm" stored, " mm " passes the handler's check but
			// leaves the field as "mm".
			string val = newValue.Trim();
			if (val != mScalingUnit)
			{
				mScalingUnit = val;
				// The field is updated in every case, but the unit ports are written only when the
				// element has a store that is not in undo, redo or rollback.
				if (Store == null || Store.InUndoRedoOrRollback)
                    return;
                // Each of the three unit ports is matched by Name and updated only if present, so
                // a block lacking one still gets the others. The scaled values are not rebuilt
                // here, since the unit enters none of their arithmetic.
                ParameterPort portLLUnit = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledViewLLUnit");
				if (portLLUnit != null)
					portLLUnit.Timing = mScalingUnit;
                ParameterPort portULUnit = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledViewULUnit");
				if (portULUnit != null)
					portULUnit.Timing = mScalingUnit;
                ParameterPort portAPUnit = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledActualPositionUnit");
				if (portAPUnit != null)
					portAPUnit.Timing = mScalingUnit;
            }
		}

		/// <summary>
		/// Rebuilds the three scaled parameter ports from the current positions, limits, masks and
		/// factors. It writes nothing unless all seven parameter ports and six in ports below
		/// exist, and it reads none of the ports it writes, so repeated calls with unchanged inputs
		/// give the same text.
		/// </summary>
		private void SetScaledValues()
		{
			// Nothing is computed without a store or while it is in undo, redo or rollback; the
			// setters that call this still update their own fields in those cases.
			if (Store == null || Store.InUndoRedoOrRollback)
				return;
            // p_mulitpurunit is the MultiturnPosUL parameter port; its Timing text supplies the
            // multiturn upper limit when no online value is used.
            ParameterPort p_mulitpurunit = ParameterPorts.FirstOrDefault(i => i.Name == "MultiturnPosUL");
            if (p_mulitpurunit == null)
                return;
            ParameterPort p_multiturnLL = ParameterPorts.FirstOrDefault(i => i.Name == "MultiturnPosLL");
            if (p_multiturnLL == null)
                return;
            ParameterPort p_singleturnUL = ParameterPorts.FirstOrDefault(i => i.Name == "SingleturnPosUL");
            if (p_singleturnUL == null)
                return;
            ParameterPort p_singleturnLL = ParameterPorts.FirstOrDefault(i => i.Name == "SingleturnPosLL");
            if (p_singleturnLL == null)
                return;
            // This port and the next two receive the scaled upper limit, lower limit and actual
            // position.
            ParameterPort p_ViewUL = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledViewUL");
            if (p_ViewUL == null)
                return;
            ParameterPort p_ViewLL = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledViewLL");
            if (p_ViewLL == null)
                return;
            ParameterPort p_ActualPos = ParameterPorts.FirstOrDefault(i => i.Name == "ScaledActualPosition");
            if (p_ActualPos == null)
                return;

			// The two position in ports are matched by PortName, while the four limit in ports
			// below are matched by Name.
			InPort inSingleturnPos = InPorts.FirstOrDefault(i => i.PortName == "SingleturnPos");
			if (inSingleturnPos == null)
				return;

			InPort inMultiturnPos = InPorts.FirstOrDefault(i => i.PortName == "MultiturnPos");
			if (inMultiturnPos == null)
				return;

			InPort inMultiturnUL = InPorts.FirstOrDefault(i => i.Name == "MultiturnPosUL");
			if (inMultiturnUL == null)
				return;

			InPort inMultiturnLL = InPorts.FirstOrDefault(i => i.Name == "MultiturnPosLL");
			if (inMultiturnLL == null)
				return;

			InPort inSingleturnUL = InPorts.FirstOrDefault(i => i.Name == "SingleturnPosUL");
			if (inSingleturnUL == null)
				return;

			InPort inSingleturnLL = InPorts.FirstOrDefault(i => i.Name == "SingleturnPosLL");
			if (inSingleturnLL == null)
				return;

			// Every value starts at 0, and TryParse also writes 0 when parsing fails, so a missing
			// or unreadable value counts as 0.
			uint Pos = 0;
			// The multiturn count and both multiturn limits are signed, so they can be negative;
			// the single-turn values are unsigned.
			int PosMt = 0;
			int UL = 0;
			int LL = 0;
			uint ViewUL = 0;
			uint ViewLL = 0;

			// Online values are used only when the network's safety application is in its online
			// data view; with no network or no application the offline sources apply.
			bool isOnline = false;
			if (Network != null && Network.SafetyApplication != null)
			{
				isOnline = Network.SafetyApplication.IsInOnlineDataView;
			}

			// The positions have no offline source: outside the online view, or without an online
			// value, Pos and PosMt stay 0.
			if (isOnline && inSingleturnPos.OnlineValue != null)
				uint.TryParse(inSingleturnPos.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out Pos);
			if (isOnline && inMultiturnPos.OnlineValue != null)
				int.TryParse(inMultiturnPos.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out PosMt);
			// Each limit prefers its in port's online value and otherwise parses the Timing text
			// of the matching parameter port.
			if (isOnline && inMultiturnUL.OnlineValue != null)
				int.TryParse(inMultiturnUL.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out UL);
			else
				int.TryParse(p_mulitpurunit.Timing, out UL);
			if (isOnline && inMultiturnLL.OnlineValue != null)
				int.TryParse(inMultiturnLL.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out LL);
			else
				int.TryParse(p_multiturnLL.Timing, out LL);
			if (isOnline && inSingleturnUL.OnlineValue != null)
				uint.TryParse(inSingleturnUL.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out ViewUL);
			else
				uint.TryParse(p_singleturnUL.Timing, out ViewUL);
			if (isOnline && inSingleturnLL.OnlineValue != null)
				uint.TryParse(inSingleturnLL.OnlineValue.ToString(OnlineValueDesiredTextFormat.Value), out ViewLL);
			else
				uint.TryParse(p_singleturnLL.Timing, out ViewLL);

			// BitConverter.GetBytes of a UInt64 yields eight bytes, so each BitArray holds 64 bits
			// and the loops below count the set bits of each mask.
			System.Collections.BitArray ba = new System.Collections.BitArray(BitConverter.GetBytes(EncoderMask));
			System.Collections.BitArray bas = new System.Collections.BitArray(BitConverter.GetBytes(EncoderSubMask));

			// size is the number of set bits in EncoderMask, taken as the full encoder width; 32
			// with the default mask.
			int size = 0;
			for (int i = 0; i < ba.Count; ++i)
				size += (ba.Get(i) ? 1 : 0);

			// subsize is the number of set bits in EncoderSubMask, taken as the single-turn width;
			// 20 with the default sub-mask.
			int subsize = 0;
			for (int i = 0; i < bas.Count; ++i)
				subsize += (bas.Get(i) ? 1 : 0);

			// Single-turn values are shifted right by size − subsize and masked with the low 32
			// bits of EncoderSubMask. With the defaults the shift is 12, so a single-turn value of
			// 8192 becomes 2. C# uses only the low five bits of a uint shift count.
			ViewUL = (ViewUL >> (size - subsize)) & (uint)EncoderSubMask;
			Pos = (Pos >> (size - subsize)) & (uint)EncoderSubMask;
			ViewLL = (ViewLL >> (size - subsize)) & (uint)EncoderSubMask;
			// Raw values are doubles so that the signed and unsigned combinations below fit the
			// same variable.
			double RawValue = 0;
			double RawValueUL = 0;
			double RawValueLL = 0;
			// A nonzero multiturn count is shifted left by subsize and ORed with the single-turn
			// part; with zero the single-turn part is used alone, without applying EncoderMask.
			if (PosMt != 0)
			{
				// Negative counts are combined as long so the sign bits fill the high part. With
				// size up to 32 the masked result is cast to int, making it negative again: PosMt
				// −1, Pos 2 and subsize 20 give 0xFFF00002 after the default mask, read as
				// −1048574, which is −1 × 2^20 + 2.
				if (PosMt < 0)
				{
					long posmt = (long)PosMt << subsize;
					// Wider than 32 bits, the masked long is kept as it is, so its sign depends on
					// whether EncoderMask has bit 63 set.
					if (size <= 32)
						RawValue = (int)(((long)Pos | posmt) & (long)EncoderMask);
					else
						RawValue = ((long)Pos | posmt) & (long)EncoderMask;
				}
				else
				{
					// Positive counts are combined unsigned: PosMt 3, Pos 2 and subsize 20 give 3
					// × 2^20 + 2 = 3145730, which the default mask leaves unchanged.
					UInt64 posmt = (UInt64)PosMt << subsize;
					RawValue = (Pos | posmt) & EncoderMask;
				}
			}
			else
				RawValue = Pos;

			// The upper limit is combined by the same rules from UL and the shifted ViewUL.
			if (UL != 0)
			{
				if (UL < 0)
				{
					// As with the position, a negative UL is combined as long and, for widths up
					// to 32, cast back to int.
					long ul = (long)UL << subsize;
					if (size <= 32)
						RawValueUL = (int)(((long)ViewUL | ul) & (long)EncoderMask);
					else
						RawValueUL = ((long)ViewUL | ul) & (long)EncoderMask;
				}
				else
				{
					UInt64 ul = (UInt64)UL << subsize;
					RawValueUL = (ViewUL | ul) & EncoderMask;
				}
			}
			else
				RawValueUL = ViewUL;
			// The lower limit follows the same rules from LL and the shifted ViewLL.
			if (LL != 0)
			{
				if (LL < 0)
				{
					long ll = (long)LL << subsize;
					if (size <= 32)
						RawValueLL = (int)(((long)ViewLL | ll) & (long)EncoderMask);
					else
						RawValueLL = ((long)ViewLL | ll) & (long)EncoderMask;
				}
				else
				{
					UInt64 ll = (UInt64)LL << subsize;
					RawValueLL = (ViewLL | ll) & EncoderMask;
				}
			}
			else
				RawValueLL = ViewLL;

			// Each raw value is multiplied by the nominator and then divided by the denominator:
			// raw 3145730 with factors 1 and 1048576 gives 3 + 2/1048576, about 3.0000019.
			double scaledValue = RawValue * ScalingFactorNominator / ScalingFactorDenominator;
			// The limits use the fields directly; they hold the same values the properties return
			// through their handlers.
			double scaledValueUL = RawValueUL * mScalingFactorNominator / mScalingFactorDenominator;
			double scaledValueLL = RawValueLL * mScalingFactorNominator / mScalingFactorDenominator;

			// Written as invariant-culture text, so the decimal separator is a period whatever the
			// user's culture.
			p_ViewLL.Timing = scaledValueLL.ToString(CultureInfo.InvariantCulture);
			p_ActualPos.Timing = scaledValue.ToString(CultureInfo.InvariantCulture);
			p_ViewUL.Timing = scaledValueUL.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Public method to invoke SetScaledValues() from outside methods.
		/// </summary>
		public void UpdateScaledParameters()
		{
			// Positions and limits feed SetScaledValues, but nothing in this class reruns it when
			// they change; calling this reruns it under the same store and port checks.
			SetScaledValues();
		}

		#endregion

		#region Domain properties

		/// <summary>
		/// OperationMode domain property Id.
		/// </summary>
		public static readonly Guid OperationModeDomainPropertyId = new Guid(0xcab46a10U, 0x100e, 0x4ff9, 0x9b, 0x5b, 0x48, 0x34, 0xe1, 0x3d, 0x95, 0x57);

		/// <summary>
		/// OutValue_01 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_01DomainPropertyId = new Guid(0x28d2b848U, 0xf327, 0x47c5, 0x8f, 0x39, 0x87, 0xcb, 0x42, 0xcd, 0x92, 0x00);

		/// <summary>
		/// OutValue_23 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_23DomainPropertyId = new Guid(0x5af812faU, 0xd375, 0x4a33, 0xb5, 0x2b, 0x5a, 0xa6, 0x7b, 0x0f, 0x39, 0x1c);

		/// <summary>
		/// OutValue_45 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_45DomainPropertyId = new Guid(0x8eeae636U, 0x91a5, 0x4f21, 0xae, 0x51, 0x98, 0xff, 0xfe, 0x94, 0xb3, 0x9f);

		/// <summary>
		/// ScalingFactorNominator domain property Id.
		/// </summary>
		public static readonly Guid ScalingFactorNominatorDomainPropertyId = new Guid(0xf3c7df52U, 0x0077, 0x43bc, 0xbe, 0x13, 0xf3, 0x09, 0xc4, 0xeb, 0xab, 0x5c);

		/// <summary>
		/// ScalingFactorDenominator domain property Id.
		/// </summary>
		public static readonly Guid ScalingFactorDenominatorDomainPropertyId = new Guid(0xb429117cU, 0x09dd, 0x4464, 0x83, 0xe9, 0xea, 0x47, 0x10, 0x95, 0x7b, 0x33);

		/// <summary>
		/// ScalingUnit domain property Id.
		/// </summary>
		public static readonly Guid ScalingUnitDomainPropertyId = new Guid(0x62c50951U, 0xcd7d, 0x42a4, 0x97, 0xca, 0xcf, 0x19, 0xfc, 0xfc, 0xc0, 0x0b);

		/// <summary>
		/// EncoderMask domain property Id.
		/// </summary>
		public static readonly Guid EncoderMaskDomainPropertyId = new Guid(0x7ac4d10dU, 0x6721, 0x406c, 0xa3, 0xb2, 0x47, 0xc6, 0x0d, 0x9c, 0x38, 0x49);

		/// <summary>
		/// EncoderSubMask domain property Id.
		/// </summary>
		public static readonly Guid EncoderSubMaskDomainPropertyId = new Guid(0x8a4d22d8U, 0x089b, 0x4134, 0x8e, 0xa8, 0x58, 0x39, 0xb3, 0xcc, 0xdd, 0x16);

		/// <summary>
		/// Backing field of OperationMode; it starts at 1 to match DefaultValue(1) and is written
		/// only by OperationModePropertyHandler.SetValue.
		/// </summary>
		int operationModePropertyStorage = 1;

		/// <summary>
		/// Gets or sets the value of OperationMode domain property.
		/// </summary>
		[TypeConverter(typeof(FBSLPModeToStringTypeConverter))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OperationMode.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OperationMode.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OperationMode.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(1)]
		[DomainObjectId("cab46a10-100e-4ff9-9b5b-4834e13d9557")]
		public int OperationMode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return operationModePropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the handler so ValueChanging and ValueChanged are raised
				// around the change; the getter above skips it and reads the field.
				OperationModePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets the value of OutValue_01 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_01.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_01.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("28d2b848-f327-47c5-8f39-87cb42cd9200")]
		public bool OutValue_01
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Computed on each read by the handler, which calls GetOutValue_01Value; there is
				// no setter and nothing is stored.
				return OutValue_01PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Gets the value of OutValue_23 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_23.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_23.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("5af812fa-d375-4a33-b52b-5aa67b0f391c")]
		public bool OutValue_23
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Computed on each read from the out port with ObjectIndex 2.
				return OutValue_23PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Gets the value of OutValue_45 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_45.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_45.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("8eeae636-91a5-4f21-ae51-98fffe94b39f")]
		public bool OutValue_45
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Computed on each read from the out port with ObjectIndex 3.
				return OutValue_45PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Gets or sets the value of ScalingFactorNominator domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorNominator.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorNominator.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorNominator.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(1d)]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("f3c7df52-0077-43bc-be13-f309c4ebab5c")]
		public double ScalingFactorNominator
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return ScalingFactorNominatorPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The handler calls the private setter, so a change here also rebuilds the scaled
				// ports before ValueChanged is raised.
				ScalingFactorNominatorPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ScalingFactorDenominator domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorDenominator.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorDenominator.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingFactorDenominator.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(1d)]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("b429117c-09dd-4464-83e9-ea4710957b33")]
		public double ScalingFactorDenominator
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return ScalingFactorDenominatorPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// A zero set here passes through the handler but is refused by the private setter,
				// leaving the divisor unchanged.
				ScalingFactorDenominatorPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of ScalingUnit domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingUnit.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingUnit.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/ScalingUnit.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue("mm")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("62c50951-cd7d-42a4-97ca-cf19fcfcc00b")]
		public string ScalingUnit
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return ScalingUnitPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The stored value ends up trimmed, and the unit ports are updated, by the private
				// setter the handler calls.
				ScalingUnitPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of EncoderMask domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderMask.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderMask.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderMask.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("7ac4d10d-6721-406c-a3b2-47c60d9c3849")]
		public UInt64 EncoderMask
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return EncoderMaskPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting a different mask reruns SetScaledValues from inside the handler's call
				// to the private setter.
				EncoderMaskPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of EncoderSubMask domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderSubMask.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderSubMask.Category", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/EncoderSubMask.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainProperty(Kind = DomainPropertyKind.CustomStorage)]
		[DomainObjectId("8a4d22d8-089b-4134-8ea8-5839b3ccdd16")]
		public UInt64 EncoderSubMask
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return EncoderSubMaskPropertyHandler.Instance.GetValue(this);
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting a different sub-mask likewise reruns SetScaledValues.
				EncoderSubMaskPropertyHandler.Instance.SetValue(this, value);
			}
		}

		#endregion

		#region Property handlers

		/// <summary>
		/// DomainPropertyValueHandler for OperationModeDomainPropertyId
		/// </summary>
		internal sealed class OperationModePropertyHandler : DomainPropertyValueHandler<FBSLPBase, int>
		{
			#region Methods

			/// <summary>
			/// Private so the static Instance is the only handler object; the other handlers follow
			/// the same pattern.
			/// </summary>
			private OperationModePropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.OperationModeDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of OperationModeDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override int GetValue(FBSLPBase element)
			{
				// Null elements are rejected with ArgumentNullException in both directions.
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				return element.operationModePropertyStorage;
			}

			/// <summary>
			/// Sets new value of OperationModeDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, int newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				// The field is written only when the value differs, so assigning the current value
				// raises no events.
				int oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					// ValueChanging is raised before the field changes and ValueChanged after,
					// both with the old and new values.
					ValueChanging(element, oldValue, newValue);
					

					element.operationModePropertyStorage = newValue;
					
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// This static instance is used to work with OperationModeDomainPropertyId domain property.
			/// </summary>
			public static readonly new OperationModePropertyHandler Instance = new OperationModePropertyHandler();

			#endregion
		}

		/// <summary>
		/// CalculatedPropertyValueHandler for OutValue_01DomainPropertyId
		/// </summary>
		internal sealed class OutValue_01PropertyHandler : CalculatedPropertyValueHandler<FBSLPBase, bool>
		{
			#region Methods

			private OutValue_01PropertyHandler()
			{
			}
  
			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.OutValue_01DomainPropertyId;
				}
			}

			#endregion
  
			#region Property get method

			/// <summary>
			/// Gets value of FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_01.
			/// </summary>
			public sealed override bool GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				
				// Recomputed from the out ports on every call rather than cached.
				return element.GetOutValue_01Value();
			}

			/// <summary>
			/// This static instance is used to work with OutValue_01DomainPropertyId domain property.
			/// </summary>
			public static readonly new OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();

			#endregion
		}

		/// <summary>
		/// CalculatedPropertyValueHandler for OutValue_23DomainPropertyId
		/// </summary>
		internal sealed class OutValue_23PropertyHandler : CalculatedPropertyValueHandler<FBSLPBase, bool>
		{
			#region Methods

			private OutValue_23PropertyHandler()
			{
			}
  
			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.OutValue_23DomainPropertyId;
				}
			}

			#endregion
  
			#region Property get method

			/// <summary>
			/// Gets value of FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_23.
			/// </summary>
			public sealed override bool GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				
				return element.GetOutValue_23Value();
			}

			/// <summary>
			/// This static instance is used to work with OutValue_23DomainPropertyId domain property.
			/// </summary>
			public static readonly new OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();

			#endregion
		}

		/// <summary>
		/// CalculatedPropertyValueHandler for OutValue_45DomainPropertyId
		/// </summary>
		internal sealed class OutValue_45PropertyHandler : CalculatedPropertyValueHandler<FBSLPBase, bool>
		{
			#region Methods

			private OutValue_45PropertyHandler()
			{
			}
  
			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.OutValue_45DomainPropertyId;
				}
			}

			#endregion
  
			#region Property get method

			/// <summary>
			/// Gets value of FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLP/OutValue_45.
			/// </summary>
			public sealed override bool GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				
				return element.GetOutValue_45Value();
			}

			/// <summary>
			/// This static instance is used to work with OutValue_45DomainPropertyId domain property.
			/// </summary>
			public static readonly new OutValue_45PropertyHandler Instance = new OutValue_45PropertyHandler();

			#endregion
		}

		/// <summary>
		/// DomainPropertyValueHandler for ScalingFactorNominatorDomainPropertyId
		/// </summary>
		internal sealed class ScalingFactorNominatorPropertyHandler : DomainPropertyValueHandler<FBSLPBase, double>
		{
			#region Methods

			private ScalingFactorNominatorPropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.ScalingFactorNominatorDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of ScalingFactorNominatorDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override double GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				// The value lives in the element's field, not in the store, and is read through
				// the element's private getter.
				return element.GetScalingFactorNominatorValue();
			}

			/// <summary>
			/// Sets new value of ScalingFactorNominatorDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, double newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				double oldValue = GetValue(element);
				// Changes of 1e-15 or less in absolute terms are dropped without events; replacing
				// 2e-16 with 1e-16 leaves the value and raises nothing.
				if (System.Math.Abs(newValue - oldValue) > 1e-15)
				{
					// The setter runs between the two notifications, so the scaled ports are
					// already rebuilt when ValueChanged is raised.
					ValueChanging(element, oldValue, newValue);			
					 element.SetScalingFactorNominatorValue(newValue);
					// ValueChanged gets the value read back after the setter rather than newValue,
					// so it reports what was actually stored.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// This static instance is used to work with ScalingFactorNominatorDomainPropertyId domain property.
			/// </summary>
			public static readonly new ScalingFactorNominatorPropertyHandler Instance = new ScalingFactorNominatorPropertyHandler();

			#endregion
		}

		/// <summary>
		/// DomainPropertyValueHandler for ScalingFactorDenominatorDomainPropertyId
		/// </summary>
		internal sealed class ScalingFactorDenominatorPropertyHandler : DomainPropertyValueHandler<FBSLPBase, double>
		{
			#region Methods

			private ScalingFactorDenominatorPropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.ScalingFactorDenominatorDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of ScalingFactorDenominatorDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override double GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				return element.GetScalingFactorDenominatorValue();
			}

			/// <summary>
			/// Sets new value of ScalingFactorDenominatorDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, double newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				double oldValue = GetValue(element);
				// Same tolerance as the nominator; a zero that passes it is then refused by the
				// element's setter.
				if (System.Math.Abs(newValue - oldValue) > 1e-15)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetScalingFactorDenominatorValue(newValue);			
					// Reading back matters here: after a refused zero, ValueChanged carries the
					// old divisor as its new value.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// This static instance is used to work with ScalingFactorDenominatorDomainPropertyId domain property.
			/// </summary>
			public static readonly new ScalingFactorDenominatorPropertyHandler Instance = new ScalingFactorDenominatorPropertyHandler();

			#endregion
		}

		/// <summary>
		/// DomainPropertyValueHandler for ScalingUnitDomainPropertyId
		/// </summary>
		internal sealed class ScalingUnitPropertyHandler : DomainPropertyValueHandler<FBSLPBase, string>
		{
			#region Methods

			private ScalingUnitPropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.ScalingUnitDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of ScalingUnitDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override string GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				return element.GetScalingUnitValue();
			}

			/// <summary>
			/// Sets new value of ScalingUnitDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, string newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				string oldValue = GetValue(element);
				// Compared untrimmed, so values differing only by surrounding spaces still raise
				// ValueChanging before the setter trims them.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetScalingUnitValue(newValue);
					// The read-back value is the trimmed one, so setting " cm " reports "cm" as
					// the new value.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// This static instance is used to work with ScalingUnitDomainPropertyId domain property.
			/// </summary>
			public static readonly new ScalingUnitPropertyHandler Instance = new ScalingUnitPropertyHandler();

			#endregion
		}

		/// <summary>
		/// DomainPropertyValueHandler for EncoderMaskDomainPropertyId
		/// </summary>
		internal sealed class EncoderMaskPropertyHandler : DomainPropertyValueHandler<FBSLPBase, UInt64>
		{
			#region Methods

			private EncoderMaskPropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.EncoderMaskDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of EncoderMaskDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override UInt64 GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				return element.GetEncoderMaskValue();
			}

			/// <summary>
			/// Sets new value of EncoderMaskDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, UInt64 newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				UInt64 oldValue = GetValue(element);
				// Exact comparison of the integer mask; any difference reaches the setter, which
				// reruns SetScaledValues.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetEncoderMaskValue(newValue);
					// Reports the mask read back after the setter stored it.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// This static instance is used to work with EncoderMaskDomainPropertyId domain property.
			/// </summary>
			public static readonly new EncoderMaskPropertyHandler Instance = new EncoderMaskPropertyHandler();

			#endregion
		}

		/// <summary>
		/// DomainPropertyValueHandler for EncoderSubMaskDomainPropertyId
		/// </summary>
		internal sealed class EncoderSubMaskPropertyHandler : DomainPropertyValueHandler<FBSLPBase, UInt64>
		{
			#region Methods

			private EncoderSubMaskPropertyHandler()
			{
			}

			#endregion

			#region Properties

			/// <summary>
			/// Property Id.
            /// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return FBSLPBase.EncoderSubMaskDomainPropertyId;
				}
			}

			#endregion

			#region Property get/set methods

			/// <summary>
			/// Gets value of EncoderSubMaskDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override UInt64 GetValue(FBSLPBase element)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}
				return element.GetEncoderSubMaskValue();
			}

			/// <summary>
			/// Sets new value of EncoderSubMaskDomainPropertyId for instance identified by element.
			/// </summary>
			public sealed override void SetValue(FBSLPBase element, UInt64 newValue)
			{
				if (element == null)
				{
					throw new System.ArgumentNullException("element");
				}

				UInt64 oldValue = GetValue(element);
				// Exact comparison of the integer sub-mask, as for EncoderMask.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetEncoderSubMaskValue(newValue);

					// Reports the sub-mask read back after the setter stored it and rebuilt the
					// scaled ports.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}

			/// <summary>
			/// This static instance is used to work with EncoderSubMaskDomainPropertyId domain property.
			/// </summary>
			public static readonly new EncoderSubMaskPropertyHandler Instance = new EncoderSubMaskPropertyHandler();

			#endregion
		}

		#endregion
	}
}

#pragma warning restore 1591
