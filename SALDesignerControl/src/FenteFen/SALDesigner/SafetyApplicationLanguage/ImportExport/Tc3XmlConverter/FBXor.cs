/*
 * Describes function block type 46, an eight-channel block. Channel N has two inputs, Xor1InN and
 * Xor2InN, and one output, XorOutN, giving 16 input and 8 output ports. It declares no settings:
 * every member is a port ID, a lookup of a port by that ID, or a null check on that lookup. The ID
 * arrays reach the base class through the InPortIds and OutPortIds overrides.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	public class FBXor : FunctionBlock
	{
		public const uint FbType = 46;

		/// <summary>
		/// Constants are grouped by channel, pairing the first and second input of each channel;
		/// every second-input ID is larger than every first-input ID.
		/// </summary>
		public const uint PORTID_XOR_XOR1IN1 = 16777262;
		public const uint PORTID_XOR_XOR2IN1 = 17301550;

		public const uint PORTID_XOR_XOR1IN2 = 16842798;
		public const uint PORTID_XOR_XOR2IN2 = 17367086;

		public const uint PORTID_XOR_XOR1IN3 = 16908334;
		public const uint PORTID_XOR_XOR2IN3 = 17432622;

		public const uint PORTID_XOR_XOR1IN4 = 16973870;
		public const uint PORTID_XOR_XOR2IN4 = 17498158;

		public const uint PORTID_XOR_XOR1IN5 = 17039406;
		public const uint PORTID_XOR_XOR2IN5 = 17563694;

		public const uint PORTID_XOR_XOR1IN6 = 17104942;
		public const uint PORTID_XOR_XOR2IN6 = 17629230;

		public const uint PORTID_XOR_XOR1IN7 = 17170478;
		public const uint PORTID_XOR_XOR2IN7 = 17694766;

		public const uint PORTID_XOR_XOR1IN8 = 17236014;
		public const uint PORTID_XOR_XOR2IN8 = 17760302;


		public const uint PORTID_XOR_XOROUT1 = 34078766;
		public const uint PORTID_XOR_XOROUT2 = 34144302;
		public const uint PORTID_XOR_XOROUT3 = 34209838;
		public const uint PORTID_XOR_XOROUT4 = 34275374;
		public const uint PORTID_XOR_XOROUT5 = 34340910;
		public const uint PORTID_XOR_XOROUT6 = 34406446;
		public const uint PORTID_XOR_XOROUT7 = 34471982;
		public const uint PORTID_XOR_XOROUT8 = 34537518;

		/// <summary>
		/// Listed pairwise by channel (first input, then second input for channel 1, then channel
		/// 2, and so on), not in ascending ID order. Adding a channel means adding both of its IDs
		/// here, as well as their constants and accessors.
		/// </summary>
		private static uint[] mInPortIds =	
			new uint[] { 
				PORTID_XOR_XOR1IN1, PORTID_XOR_XOR2IN1,
				PORTID_XOR_XOR1IN2, PORTID_XOR_XOR2IN2,
				PORTID_XOR_XOR1IN3, PORTID_XOR_XOR2IN3,
				PORTID_XOR_XOR1IN4, PORTID_XOR_XOR2IN4,
				PORTID_XOR_XOR1IN5, PORTID_XOR_XOR2IN5,
				PORTID_XOR_XOR1IN6, PORTID_XOR_XOR2IN6,
				PORTID_XOR_XOR1IN7, PORTID_XOR_XOR2IN7,
				PORTID_XOR_XOR1IN8, PORTID_XOR_XOR2IN8
			};
		
		/// <summary>
		/// One output per channel, in channel order 1 to 8, which here is also ascending ID order.
		/// </summary>
		private static uint[] mOutPortIds =	
			new uint[] { 
				PORTID_XOR_XOROUT1, PORTID_XOR_XOROUT2, 
				PORTID_XOR_XOROUT3, PORTID_XOR_XOROUT4,
				PORTID_XOR_XOROUT5, PORTID_XOR_XOROUT6,
				PORTID_XOR_XOROUT7, PORTID_XOR_XOROUT8
			};


		protected override uint DefaultType { get { return FbType; } }
		protected override IEnumerable<uint> InPortIds => mInPortIds;
		protected override IEnumerable<uint> OutPortIds => mOutPortIds;
		
		/// <summary>
		/// Each flag reruns FBPort through its property, so it reflects the ports present at the
		/// moment of the call. False means the lookup gave null or a port of another kind.
		/// </summary>
		public bool Xor1In1Specified => (Xor1In1 != null);
		public bool Xor2In1Specified => (Xor2In1 != null);

		public bool Xor1In2Specified => (Xor1In2 != null);
		public bool Xor2In2Specified => (Xor2In2 != null);

		public bool Xor1In3Specified => (Xor1In3 != null);
		public bool Xor2In3Specified => (Xor2In3 != null);

		public bool Xor1In4Specified => (Xor1In4 != null);
		public bool Xor2In4Specified => (Xor2In4 != null);

		public bool Xor1In5Specified => (Xor1In5 != null);
		public bool Xor2In5Specified => (Xor2In5 != null);

		public bool Xor1In6Specified => (Xor1In6 != null);
		public bool Xor2In6Specified => (Xor2In6 != null);

		public bool Xor1In7Specified => (Xor1In7 != null);
		public bool Xor2In7Specified => (Xor2In7 != null);

		public bool Xor1In8Specified => (Xor1In8 != null);
		public bool Xor2In8Specified => (Xor2In8 != null);


		public bool XorOut1Specified => (XorOut1 != null);
		public bool XorOut2Specified => (XorOut2 != null);
		public bool XorOut3Specified => (XorOut3 != null);
		public bool XorOut4Specified => (XorOut4 != null);

		public bool XorOut5Specified => (XorOut5 != null);
		public bool XorOut6Specified => (XorOut6 != null);
		public bool XorOut7Specified => (XorOut7 != null);
		public bool XorOut8Specified => (XorOut8 != null);


		/// <summary>
		/// The as cast turns a result that is not an InPort into null rather than throwing, so a
		/// missing or mismatched port simply reads as null.
		/// </summary>
		public InPort Xor1In1 => FBPort (PORTID_XOR_XOR1IN1) as InPort;
		public InPort Xor2In1 => FBPort (PORTID_XOR_XOR2IN1) as InPort;

		public InPort Xor1In2 => FBPort (PORTID_XOR_XOR1IN2) as InPort;
		public InPort Xor2In2 => FBPort (PORTID_XOR_XOR2IN2) as InPort;

		public InPort Xor1In3 => FBPort (PORTID_XOR_XOR1IN3) as InPort;
		public InPort Xor2In3 => FBPort (PORTID_XOR_XOR2IN3) as InPort;

		public InPort Xor1In4 => FBPort (PORTID_XOR_XOR1IN4) as InPort;
		public InPort Xor2In4 => FBPort (PORTID_XOR_XOR2IN4) as InPort;

		public InPort Xor1In5 => FBPort (PORTID_XOR_XOR1IN5) as InPort;
		public InPort Xor2In5 => FBPort (PORTID_XOR_XOR2IN5) as InPort;

		public InPort Xor1In6 => FBPort (PORTID_XOR_XOR1IN6) as InPort;
		public InPort Xor2In6 => FBPort (PORTID_XOR_XOR2IN6) as InPort;

		public InPort Xor1In7 => FBPort (PORTID_XOR_XOR1IN7) as InPort;
		public InPort Xor2In7 => FBPort (PORTID_XOR_XOR2IN7) as InPort;

		public InPort Xor1In8 => FBPort (PORTID_XOR_XOR1IN8) as InPort;
		public InPort Xor2In8 => FBPort (PORTID_XOR_XOR2IN8) as InPort;


		/// <summary>
		/// Same pattern for the outputs, cast to OutPort. XorOutN belongs to the inputs Xor1InN and
		/// Xor2InN by channel number only, as nothing here links them.
		/// </summary>
		public OutPort XorOut1 => FBPort (PORTID_XOR_XOROUT1) as OutPort;
		public OutPort XorOut2 => FBPort (PORTID_XOR_XOROUT2) as OutPort;
		public OutPort XorOut3 => FBPort (PORTID_XOR_XOROUT3) as OutPort;
		public OutPort XorOut4 => FBPort (PORTID_XOR_XOROUT4) as OutPort;

		public OutPort XorOut5 => FBPort (PORTID_XOR_XOROUT5) as OutPort;
		public OutPort XorOut6 => FBPort (PORTID_XOR_XOROUT6) as OutPort;
		public OutPort XorOut7 => FBPort (PORTID_XOR_XOROUT7) as OutPort;
		public OutPort XorOut8 => FBPort (PORTID_XOR_XOROUT8) as OutPort;

		public FBXor(Network parent) : base(parent)
		{
		}
	}
}
