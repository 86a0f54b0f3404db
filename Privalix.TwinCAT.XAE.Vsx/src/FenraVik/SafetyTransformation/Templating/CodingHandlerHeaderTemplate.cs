/*
 * Provides, as one constant C# string, the full text of a C++ header that declares the
 * CCodingHandler class. Most of its operations come as a pair of methods suffixed _CC1 and _CC2
 * that take and return INT64, so a 32-bit or narrower value is carried as two separate 64-bit
 * coded values. Only the decoders to INT32, UINT32, INT16 and UINT16, the tuple checks and the
 * two-dimensional checks take both channel values in one call. The header also fixes integer
 * widths through typedefs and keeps two protected tracer pointers, which the SetTracerPointer
 * methods fill.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.FenraVik.SafetyTransformation.Templating
{
    /// <summary>
    /// Has no instance state, and its one member is static, so callers read the header text without
    /// constructing the class. Nothing here parses or validates the text; the property returns it
    /// exactly as written.
    /// </summary>
    public class CodingHandlerHeaderTemplate
    {
        /// <summary>
        /// The verbatim literal keeps backslashes and tabs as written, so the banner's backslash
        /// sequence and the tab indentation reach the C++ side unchanged; any double quote added to
        /// the text would have to be doubled. The typedefs assume char, short, int and long long
        /// are 8, 16, 32 and 64 bits wide, as they are on MSVC. gTracer_l_CC1 and gTracer_l_CC2 are
        /// only declared extern, so some linked translation unit must define them. The comparison
        /// methods return INT64 rather than bool, while the IsValid checks return bool. Changing a
        /// signature here changes what every including file sees, so the definitions of these
        /// members must change with it.
        /// </summary>
        public static string FileContent { get { return @"/*\M\***********************************************************
**              Example Systems Ltd
**              Sample Street 1, 00000 Exampletown
****************************************************************
**
**  FILENAME: CodingHandler.h
**
**  FILEDESCRIPTIONBEGIN
**		File to hold class definition for Arithmetic Coding relevant
**		Functions.
**  FILEDESCRIPTIONEND
**
***************************************************************/
#pragma once

typedef long long int           INT64;
typedef unsigned long long int  UINT64;
typedef signed char             INT8;
typedef unsigned char           UINT8;
typedef signed short            INT16;
typedef unsigned short          UINT16;
typedef signed int              INT32;
typedef unsigned int            UINT32;
extern INT64 * gTracer_l_CC1;
extern INT64 * gTracer_l_CC2;

/* Class to hold all relevant operations for the used Arithmetic Coding */
class CCodingHandler
{
public:
	/* Default constructor of the CCodingHandler */
	CCodingHandler();

	/* Default destructor of the CCodingHandler */
	~CCodingHandler();

	/* Method to set the pointer for the local tracer for coded channel Ch_c1 */
	void SetTracerPointer_CC1( INT64* tracer_l_CC1 );
	/* Method to set the pointer for the local tracer for coded channel Ch_c2 */
	void SetTracerPointer_CC2( INT64* tracer_l_CC2 );

#pragma region Coding Functions

	/* Map an INT32 value to the first coded channel Ch_c1 */
	INT64 GetCodedValue_INT32_CC1( INT32 input );
	/* Map an UINT32 value to the first coded channel Ch_c1 */
	INT64 GetCodedValue_UINT32_CC1( UINT32 input );

	/* Map an INT32 value to the second coded channel Ch_c2 */
	INT64 GetCodedValue_INT32_CC2( INT32 input );
	/* Map an UINT32 value to the second coded channel Ch_c2 */
	INT64 GetCodedValue_UINT32_CC2( UINT32 input );

#pragma endregion

#pragma region Decoding Functions

	/* Decode a Ch_c1 value to the uncoded value (DELETED LATER) */
	INT64 GetDecodedValue_INT32_CC1( INT64 z_CC1 );
	/* Decode a Ch_c2 value to the uncoded value (DELETED LATER) */
	INT64 GetDecodedValue_INT32_CC2( INT64 z_CC2 );

	/* Transforms coded values of Ch_c1 and Ch_c2 to the inverse uncoded value as INT32 */
	INT32 GetDecodedValue_INT32( INT64 z_CC1, INT64 z_CC2 );
	/* Transforms coded values of Ch_c1 and Ch_c2 to the inverse uncoded value as UINT32 */
	UINT32 GetDecodedValue_UINT32( INT64 z_CC1, INT64 z_CC2 );

	/* Transforms coded values of Ch_c1 and Ch_c2 to the inverse uncoded value as INT16 */
	INT16 GetDecodedValue_INT16( INT64 z_CC1, INT64 z_CC2 );
	/* Transforms coded values of Ch_c1 and Ch_c2 to the inverse uncoded value as UINT16 */
	UINT16 GetDecodedValue_UINT16( INT64 z_CC1, INT64 z_CC2 );

#pragma endregion

#pragma region Consistency Checks

	/* Performs a 1-dimensional consistency check on Ch_c1 (returns true, if valid) */
	bool IsValid_1Dim_CC1( INT64 x_CC1 );
	/* Performs a 1-dimensional consistency check on Ch_c2 (returns true, if valid) */
	bool IsValid_1Dim_CC2( INT64 x_CC2 );

	/* Performs a 2-dimensional consistency check based on Ch_c1 (returns true, if valid) */
	bool IsValid_2Dim_CC1( INT64 x_CC1, INT64 x_CC2 );
	/* Performs a 2-dimensional consistency check based on Ch_c2 (returns true, if valid) */
	bool IsValid_2Dim_CC2( INT64 x_CC1, INT64 x_CC2 );

	/* Performs a 3-dimensional consistency check based on Ch_c1, Ch_c2 and Ch_f as INT32 (returns true, if valid) */
	bool IsValidTuple_INT32( INT32 z_f, INT64 z_CC1, INT64 z_CC2 );
	/* Performs a 3-dimensional consistency check based on Ch_c1, Ch_c2 and Ch_f as UINT32 (returns true, if valid) */
	bool IsValidTuple_UINT32( UINT32 z_f, INT64 z_CC1, INT64 z_CC2 );

#pragma endregion

#pragma region Arithmetic Operations - Axiomatic

	/* Performs an arithmetic addition on Ch_c1 values */
	INT64 SafeAddition_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs an arithmetic addition on Ch_c2 values */
	INT64 SafeAddition_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs an arithmetic negation on Ch_c1 values */
	INT64 SafeNegation_CC1( INT64 x_CC1 );

	/* Performs an arithmetic negation on Ch_c2 values */
	INT64 SafeNegation_CC2( INT64 x_CC2 );

	/* Performs an arithmetic multiplication on Ch_c1 values */
	INT64 SafeMultiplication_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs an arithmetic multiplication on Ch_c2 values */
	INT64 SafeMultiplication_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs an arithmetic division on Ch_c1 values */
	INT64 SafeDivision_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs an arithmetic division on Ch_c2 values */
	INT64 SafeDivision_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs an arithmetic addition with wraparound on Ch_c1 values */
	INT64 SafeAdditionWrapUInt32_CC1(INT64 x_CC1, INT64 y_CC1);

	/* Performs an arithmetic addition with wraparound on Ch_c2 values */
	INT64 SafeAdditionWrapUInt32_CC2(INT64 x_CC2, INT64 y_CC2);

	/* Performs an arithmetic subtraction with wraparound on Ch_c1 values */
	INT64 SafeSubtractionWrapUInt32_CC1(INT64 x_CC1, INT64 y_CC1);

	/* Performs an arithmetic subtraction with wraparound on Ch_c2 values */
	INT64 SafeSubtractionWrapUInt32_CC2(INT64 x_CC2, INT64 y_CC2);

	/* Performs an arithmetic multiplication with wraparound on Ch_c1 values */
	INT64 SafeMultiplicationWrapUInt32_CC1(INT64 x_CC1, INT64 y_CC1);

	/* Performs an arithmetic multiplication with wraparound on Ch_c2 values */
	INT64 SafeMultiplicationWrapUInt32_CC2(INT64 x_CC2, INT64 y_CC2);
#pragma endregion

#pragma region Arithmetic Operations - Partially Deducted

	/* Performs an arithmetic subtraction on Ch_c1 values */
	INT64 SafeSubtraction_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs an arithmetic subtraction on Ch_c2 values */
	INT64 SafeSubtraction_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs an arithmetic modulo on Ch_c1 values */
	INT64 SafeModulo_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs an arithmetic modulo on Ch_c2 values */
	INT64 SafeModulo_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs an arithmetic absolute value operation on a Ch_c1 value */
	INT64 SafeAbsoluteValue_CC1( INT64 x_CC1 );

	/* Performs an arithmetic absolute value operation on a Ch_c2 value */
	INT64 SafeAbsoluteValue_CC2( INT64 x_CC2 );

#pragma endregion

#pragma region Programmatic Functions

	/* Performs an assignment operation on a Ch_c1 value */
	INT64 SafeAssignment_CC1( INT64 x_CC1, INT64* z_CC1 );

	/* Performs an assignment operation on a Ch_c2 value */
	INT64 SafeAssignment_CC2( INT64 x_CC2, INT64* z_CC2 );

#pragma endregion

#pragma region Comparisons

	/* Tests two Ch_c1 values for equality */
	INT64 SafeEqual_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for equality */
	INT64 SafeEqual_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Tests two Ch_c1 values for inequality */
	INT64 SafeNEqual_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for inequality */
	INT64 SafeNEqual_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Tests two Ch_c1 values for greater then */
	INT64 SafeGreater_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for greater then */
	INT64 SafeGreater_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Tests two Ch_c1 values for lesser then */
	INT64 SafeLesser_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for lesser then */
	INT64 SafeLesser_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Tests two Ch_c1 values for greater or equal then */
	INT64 SafeGeq_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for greater or equal then */
	INT64 SafeGeq_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Tests two Ch_c1 values for lesser or equal then */
	INT64 SafeLeq_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Tests two Ch_c2 values for lesser or equal then */
	INT64 SafeLeq_CC2( INT64 x_CC2, INT64 y_CC2 );

#pragma endregion

#pragma region Bit Operations

	/* Performs a bit negation on a Ch_c1 value */
	INT64 SafeNeg_CC1( INT64 x_CC1 );

	/* Performs a bit negation on a Ch_c2 value */
	INT64 SafeNeg_CC2( INT64 x_CC2 );

	/* Performs a bit AND on Ch_c1 values */
	INT64 SafeAnd_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bit AND on Ch_c2 values */
	INT64 SafeAnd_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs a bit OR on Ch_c1 values */
	INT64 SafeOr_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bit OR on Ch_c2 values */
	INT64 SafeOr_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs a bit XOR on Ch_c1 values */
	INT64 SafeXor_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bit XOR on Ch_c2 values */
	INT64 SafeXor_CC2( INT64 x_CC2, INT64 y_CC2 );

#pragma endregion

#pragma region Bitwise Operations

	/* Performs a bitwise negation on a Ch_c1 value */
	INT64 SafeBitWiseNeg_CC1( INT64 x_CC1 );

	/* Performs a bitwise negation on a Ch_c2 value */
	INT64 SafeBitWiseNeg_CC2( INT64 x_CC2 );

	/* Performs a bitwise AND on Ch_c1 values */
	INT64 SafeBitWiseAnd_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bitwise AND on Ch_c2 values */
	INT64 SafeBitWiseAnd_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs a bitwise OR on Ch_c1 values */
	INT64 SafeBitWiseOr_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bitwise OR on Ch_c2 values */
	INT64 SafeBitWiseOr_CC2( INT64 x_CC2, INT64 y_CC2 );

	/* Performs a bitwise XOR on Ch_c1 values */
	INT64 SafeBitWiseXor_CC1( INT64 x_CC1, INT64 y_CC1 );

	/* Performs a bitwise XOR on Ch_c2 values */
	INT64 SafeBitWiseXor_CC2( INT64 x_CC2, INT64 y_CC2 );

#pragma endregion

#pragma region Shift Operations

	INT64 SafeShiftRight_CC1( INT64 x_CC1, INT64 y_CC1 );
	INT64 SafeShiftRight_CC2( INT64 x_CC2, INT64 y_CC2 );

	INT64 SafeShiftLeft32_CC1( INT64 x_CC1, INT64 y_CC1 );
	INT64 SafeShiftLeft32_CC2( INT64 x_CC2, INT64 y_CC2 );

	INT64 SafeShiftLeft16_CC1( INT64 x_CC1, INT64 y_CC1 );
	INT64 SafeShiftLeft16_CC2( INT64 x_CC2, INT64 y_CC2 );

	INT64 SafeShiftLeft8_CC1( INT64 x_CC1, INT64 y_CC1 );
	INT64 SafeShiftLeft8_CC2( INT64 x_CC2, INT64 y_CC2 );

#pragma endregion

#pragma region Cast Operations

	//6.2 (inta -> intb, a > b)
	//Int32 -> Int16
	INT64 SafeCastInt32ToInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastInt32ToInt16_CC2( INT64 x_CC2 );

	//Int32 -> Int8
	INT64 SafeCastInt32ToInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastInt32ToInt8_CC2( INT64 x_CC2 );

	//Int16 -> Int8
	INT64 SafeCastInt16ToInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastInt16ToInt8_CC2( INT64 x_CC2 );

	//6.3 (inta -> uintb, a <= b)
	//Int32 -> UInt32
	INT64 SafeCastInt32ToUInt32_CC1( INT64 x_CC1 );
	INT64 SafeCastInt32ToUInt32_CC2( INT64 x_CC2 );

	//Int16 -> UInt32
	INT64 SafeCastInt16ToUInt32_CC1( INT64 x_CC1 );
	INT64 SafeCastInt16ToUInt32_CC2( INT64 x_CC2 );

	//Int8 -> UInt32
	INT64 SafeCastInt8ToUInt32_CC1( INT64 x_CC1 );
	INT64 SafeCastInt8ToUInt32_CC2( INT64 x_CC2 );

	//Int16 -> UInt16
	INT64 SafeCastInt16ToUInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastInt16ToUInt16_CC2( INT64 x_CC2 );

	//Int8 -> UInt16
	INT64 SafeCastInt8ToUInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastInt8ToUInt16_CC2( INT64 x_CC2 );

	//Int8 -> UInt8
	INT64 SafeCastInt8ToUInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastInt8ToUInt8_CC2( INT64 x_CC2 );

	//6.4 (inta -> uintb, a > b)
	//Int32 -> UInt16
	INT64 SafeCastInt32ToUInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastInt32ToUInt16_CC2( INT64 x_CC2 );

	//Int32 -> UInt8
	INT64 SafeCastInt32ToUInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastInt32ToUInt8_CC2( INT64 x_CC2 );

	//Int16 -> UInt8
	INT64 SafeCastInt16ToUInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastInt16ToUInt8_CC2( INT64 x_CC2 );

	//6.5 (uinta -> intb, a = b)
	//UInt32 -> Int32
	INT64 SafeCastUInt32ToInt32_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt32ToInt32_CC2( INT64 x_CC2 );

	//UInt16 -> Int16
	INT64 SafeCastUInt16ToInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt16ToInt16_CC2( INT64 x_CC2 );

	//UInt8 -> Int8
	INT64 SafeCastUInt8ToInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt8ToInt8_CC2( INT64 x_CC2 );

	//6.6 (uinta -> intb, a > b)
	//UInt32 -> Int16
	INT64 SafeCastUInt32ToInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt32ToInt16_CC2( INT64 x_CC2 );

	//UInt32 -> Int8
	INT64 SafeCastUInt32ToInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt32ToInt8_CC2( INT64 x_CC2 );

	//UInt16 -> Int8
	INT64 SafeCastUInt16ToInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt16ToInt8_CC2( INT64 x_CC2 );

	//6.7 (uinta -> uintb, a > b)
	//UInt32 -> UInt16
	INT64 SafeCastUInt32ToUInt16_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt32ToUInt16_CC2( INT64 x_CC2 );

	//UInt32 -> UInt8
	INT64 SafeCastUInt32ToUInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt32ToUInt8_CC2( INT64 x_CC2 );

	//UInt16 -> UInt8
	INT64 SafeCastUInt16ToUInt8_CC1( INT64 x_CC1 );
	INT64 SafeCastUInt16ToUInt8_CC2( INT64 x_CC2 );

#pragma endregion

#pragma region Address Computation Operations

    //7.1 1-Dimensional Array Subscript [] (assuming coded data interleaved in memory)
	UINT64 SafeAddressComputation_CC1(UINT64 ac, INT64 sizec, INT64 ic, INT64 icmax);
	UINT64 SafeAddressComputation_CC2(UINT64 ac, INT64 sizec, INT64 ic, INT64 icmax);

#pragma endregion

protected:

	/* Pointer for the local tracer of Ch_c1 */
	INT64* i64Tracer_l_CC1;
	/* Pointer for the local tracer of Ch_c2 */
	INT64* i64Tracer_l_CC2;
};
"; } }
    }
}
