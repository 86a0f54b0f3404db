/*
 * Computes 32-bit CRCs most-significant-bit first, using a 256-entry lookup table built for each
 * generator polynomial. A CrcUInt32 stores the polynomial and start value at construction. It
 * takes its table from a static cache shared by all instances, so each polynomial's table is built
 * once. ComputeChecksum folds every input byte into the register through the table, with no bit
 * reflection and no final XOR. The byte[] members wrap the UInt32 results with BitConverter, and
 * Crc32 and Crc32Q only fix the polynomial.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Crc32TrafoHelper
{
	using System;
	using System.Collections.Generic;

	public interface ICrcCalculator
	{
		int DegreeOfPolynomial {
			get;
		}

		byte[] GetGeneratorPolynomial();

		byte[] GetInitialValue();

		byte[] ComputeChecksumBytes(byte[] bytes);
	}

	public interface ICrcCalculator<T>: ICrcCalculator where T: struct
	{
		T GeneratorPolynomial { get; }
		T InitialValue { get; }
		T ComputeChecksum (byte[] bytes);
	}

	public class CrcUInt32: ICrcCalculator<UInt32>
	{
		public enum CrcUInt32Polynomial: UInt32 {
			CRC_32 = 0x04C11DB7,
			CRC_32Q = 0x814141AB
		}

		UInt32 mGeneratorPolynomial;

		UInt32 mInitialValue;

		UInt32[] mTable;

		/// <summary>
		/// Keyed by polynomial. The arrays are handed out as they are, so instances with the same
		/// polynomial share one table.
		/// </summary>
		static Dictionary<UInt32, UInt32[]> mTableCache = new Dictionary<UInt32, UInt32[]> ();

		protected UInt32[] Table
		{
			get { return mTable; }
			private set { mTable = value; }
		}

		public CrcUInt32(UInt32 polynomial, UInt32 initialValue)
		{			
			GeneratorPolynomial = polynomial;
			InitialValue = initialValue;

			Table = GetCrcTable(polynomial);
		}

		public CrcUInt32(CrcUInt32Polynomial polynomial, UInt32 initialValue): this((UInt32)polynomial, initialValue) {
		}

		public CrcUInt32(UInt32 polynomial): this(polynomial, 0) {
		}

		public CrcUInt32(CrcUInt32Polynomial polynomial) : this((UInt32)polynomial) {
		}
		
		#region ICrcCalculator<UInt32> Member

		public UInt32 GeneratorPolynomial
		{
			get { return mGeneratorPolynomial; }
			private set { mGeneratorPolynomial = value; }
		}

		public UInt32 InitialValue
		{
			get { return mInitialValue; }
			private set { mInitialValue = value; }
		}
		
		public UInt32 ComputeChecksum(byte[] bytes)
		{
			UInt32 crc = mInitialValue;
			for (int i = 0; i < bytes.Length; ++i)
			{
				// The top register byte XOR the input byte picks the table entry, while the rest
				// of the register moves up 8 bits. Empty input returns InitialValue unchanged.
				crc = (crc << 8) ^ Table[(crc >> 24) & 0xff ^ bytes[i]];
			}
			return crc;
		}

		#endregion
		#region ICrcCalculator Member
		public int DegreeOfPolynomial
		{
			get { return 32; }
		}

		public byte[] GetGeneratorPolynomial()
		{
			return BitConverter.GetBytes(GeneratorPolynomial);
		}

		public byte[] GetInitialValue()
		{
			return BitConverter.GetBytes(InitialValue);
		}

		/// <summary>
		/// Byte order follows BitConverter, which is the machine's endianness.
		/// </summary>
		public byte[] ComputeChecksumBytes(byte[] bytes)
		{
			return BitConverter.GetBytes(ComputeChecksum(bytes));
		}

		private UInt32[] GetCrcTable(UInt32 polynomial) {
			if (mTableCache.ContainsKey(polynomial))
				return mTableCache[polynomial];
			var cache = InitializeCrcTable(polynomial);
			mTableCache[polynomial] = cache;
			return cache;
		}
		
		private UInt32[] InitializeCrcTable(UInt32 polynomial)
		{
			var table =  new UInt32[256];
			UInt32 temp, crc;
			for (var byteCounter = 0; byteCounter < table.Length; ++byteCounter)
			{
				temp = 0;
				// The index sits in the top byte, so the 8-step loop divides it by the polynomial.
				// For example, index 1 reaches bit 31 only on the last step, so table[1] equals
				// the polynomial and table[0] is 0.
				crc = (UInt32)(byteCounter << 24);
				for (var bitCounter = 0; bitCounter < 8; ++bitCounter)
				{
					if (((temp ^ crc) & 0x80000000) != 0)
					{
						temp = (temp << 1) ^ polynomial;
					}
					else
					{
						temp <<= 1;
					}
					crc <<= 1;
				}
				table[byteCounter] = temp;
			}
			return table;
		}

		#endregion
	}

	public class Crc32 : CrcUInt32
	{
		public Crc32(uint initialValue)
			: base(CrcUInt32Polynomial.CRC_32, initialValue)
		{
		}
		public Crc32(): this(0)
		{
		}
	}
	
	public class Crc32Q : CrcUInt32
	{
		public Crc32Q(uint initialValue)
			: base(CrcUInt32Polynomial.CRC_32Q, initialValue)
		{
		}

		public Crc32Q(): this(0)
		{
		}
	}
}
