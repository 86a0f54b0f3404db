using System;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	public partial class CodedTypeH
	{
		public static string mContent = @"
		
		/*\M\***********************************************************
		**              Example Controls Ltd
		**              Sample Street 1, 00000 Sampletown
		****************************************************************
		**
		**  FILENAME: CodedType.h
		**
		**  FILEDESCRIPTIONBEGIN
		**		File to hold the class declaration/definition
		**		for coded types being used for interfacing safe
		**		coded operations with transformed user-defined
		**		application code.
		**  FILEDESCRIPTIONEND
		**
		***************************************************************/
		#pragma once
		
		#ifdef _INC_SAL
		#undef _INC_SAL
		#endif
		
		#include ""SafeModuleHelper.h""
		#include ""CodingHandler.h""
		#include <assert.h>
		#include <type_traits>
		
		/* Macro to encapsulate expression evaluation by lambda functions without inlining (to reduce stack usage). */
		#ifdef ENABLE_LAMBDA_EXPRESSIONS
		#define LAMBDA(expr) \
				    ([&]() __declspec(noinline) { return expr; })()
		#else
		#define LAMBDA(expr)	expr
		#endif
		
		/* Macros for coded channel switching and tracer statements inserted by transformation. */
		#define CC1(n) currCcId = ~currCcId;
		#define CC2(n) \
			*i64Tracer_g_c = *i64Tracer_g_c - 65521; \
			currCcId = ~currCcId;
		#define FPRO(id)	/* Function prolog statement */
		#define FEPI()		/* Function epilog statement */
		#define PREI(id, expr)	/* Pre if-clause statement */ \
			CCodedType<BOOL> _cond_##id = ( expr ); \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + (LAMBDA( _cond_##id )).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + (LAMBDA( _cond_##id )).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define _PREI(expr)	/* Pre if-clause statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + (LAMBDA(expr)).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + (LAMBDA(expr)).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define IPRO(id) /* If-body prolog statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 - 21366; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + 85402 - 64037; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define EPRO(id) /* Else-body prolog statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 - 42698 + 64033; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + 42699 - 64037; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define PSTI(id) /* Post if-clause statement */ \
			switch (currCcId)\
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 - 64033; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + 64037; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define IEPI() /* If-body epilog statement */
		#define EEPI() /* Else-body epilog statement */
		#define PREL(id, expr) /* Pre while-loop statement */ \
			CCodedType<BOOL> _cond_##id = ( expr ); \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + 64033 + (LAMBDA( _cond_##id )).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 - 64037 + (LAMBDA( _cond_##id )).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define _PREL(expr) /* Pre while-loop statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + 64033 + (LAMBDA(expr)).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 - 64037 + (LAMBDA(expr)).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define LPRO(id) /* Loop-body prolog statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 - 85399; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + 85402; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define LEPI(id, expr) /* Loop-body epilog statement */ \
			_cond_##id = ( expr ); \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + (LAMBDA( _cond_##id )).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + (LAMBDA( _cond_##id )).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define _LEPI(expr) /* Loop-body epilog statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 + ( expr ).mCc1; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + ( expr ).mCc2; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		#define PSTL(id) /* Post while-loop statement */ \
			switch ( currCcId ) \
			{ \
			case CcId1: /* Coded channel 1 */ \
				*gTracer_l_CC1 = *gTracer_l_CC1 - 42698 - 64033; \
				break; \
			case CcId2: /* Coded channel 2 */ \
				*gTracer_l_CC2 = *gTracer_l_CC2 + 42699 + 64037; \
				break; \
			default: /* Defensive: Must not happen! */ \
				assert(false); \
			}
		
		/* Defined empty in coded backend */
		#define _DEBUG_ASSERT_(id, cond)
		/* All 3 channels throw the same fail safe exception if cond is false, however, probably only one has a chance */
		typedef VOID(__cdecl *__pAdsLoggerFailsafeAssertCallback_t)(const char* id, BOOL cond);
		extern __pAdsLoggerFailsafeAssertCallback_t __pAdsLoggerFailsafeAssertCallback__;
		#define _FAILSAFE_ASSERT_(id, cond) \
			_PREI(cond); \
			if ((LAMBDA(cond)).Value() == _cnst_val_t.Value()) \
			{ \
				IPRO(-1); \
			} \
			else \
			{ \
				EPRO(-1); \
				(*__pAdsLoggerFailsafeAssertCallback__)(#id, false); \
			} \
			PSTI(-1);
		/* Defined empty in coded backend */
		#define _BRANCH_TRACE_()
		#ifdef ENABLE_CODED_DEBUG_TRACE
		/* Is not required to be defined in here; however, it is useful for debugging the coded backend. */
		typedef VOID(__cdecl *__pAdsLoggerDebugTraceCallback_t)(const char* str, unsigned int type, VOID* expr);
		extern __pAdsLoggerDebugTraceCallback_t  __pAdsLoggerDebugTraceCallback__;
		static INT64 tmp;
		#define _DEBUG_TRACE_(expr)	\
			(*__pAdsLoggerDebugTraceCallback__)(#expr, 7, &(tmp = expr.Value()));
		#else
		#define _DEBUG_TRACE_(expr)
		#endif
		#ifdef ENABLE_CODED_RTM_LOG
		typedef VOID(__cdecl *__pRtMonitorEventLogCodedCallback_t)(INT64 nContextId, INT64 nGroupId, INT64 nEventIdCtrl, INT64 Par0, INT64 Par1);
		extern __pRtMonitorEventLogCodedCallback_t __pRtMonitorEventLogCodedCallback__;
		#define _RTM_EVENT_LOG_(cid, gid, eid, par0, par1)	\
			if (0 != __pRtMonitorEventLogCodedCallback__) \
				(*__pRtMonitorEventLogCodedCallback__)(cid.Value(), gid.Value(), eid.Value(), par0.Value(), par1.Value() );
		#else
		#define _RTM_EVENT_LOG_(cid, gid, eid, par0, par1)
		#endif
		
		/* Compile-time parameter transformation */
		template<typename ___, class ____ = decltype(0x6422E9CB9D6DLL), ____ _____ = sizeof(
			___)>constexpr ____ _() {
			return ____(_____ / 2.3418655300812627338938198168661e-5 +
				2.7182818284590452353602874713527 / 6.3662232360833407153888016472538e-5);
		}
		template<class ___, typename ____ = decltype(0x9BDD16346292LL), ____ _____ = sizeof(
			___)>constexpr ____ __() {
			return ____(3.1415926535897932384626433832795 /
				-7.3574459972360173736522520949414e-5 - _____ / 2.3417558485352317167412125611784e-5
			);
		}
		
		/* Defines for coded operation IDs (COID) according to the document Safety Operations Realization TwinCAT Safety PLC v1.2 */
		#define COID_SAFE_ADDITION				1  /* a+b		-> SafeAddition_CCx(...) */
		#define COID_SAFE_ADDITION_U32			59 /* a+b		-> SafeAdditionWrapUInt32_CCx(...) */
		#define COID_SAFE_NEGATION				2  /* -a		-> SafeNegation_CCx(...) */
		#define COID_SAFE_MULTIPLICATION		3  /* a*b		-> SafeMultiplication_CCx(...) */
		#define COID_SAFE_MULTIPLICATION_U32	61 /* a*b		-> SafeMultiplicationWrapUInt32_CCx(...) */
		#define COID_SAFE_DIVISION				5  /* a/b		-> SafeDivison_CCx(...) */
		#define COID_SAFE_ASSIGNMENT			7  /* a=b		-> SafeAssignment_CCx(...) */
		#define COID_SAFE_SUBTRACTION			8  /* a-b		-> SafeSubtraction_CCx(...) */
		#define COID_SAFE_SUBTRACTION_U32		60 /* a-b		-> SafeSubtractionWrapUInt32_CCx(...) */
		#define COID_SAFE_MODULO				9  /* a%b		-> SafeModulo_CCx(...)*/
		#define COID_SAFE_ABSOLUTE_VALUE		10 /* ABS(a)	-> SafeAbsoluteValue_CCx(...) */
		#define COID_SAFE_COMPARE_EQUAL			11 /* a==b		-> SafeEqual_CCx(...) */
		#define COID_SAFE_COMPARE_NOT_EQUAL		12 /* a!=b		-> SafeNEqual_CCx(...) */
		#define COID_SAFE_COMPARE_GREATER_THAN	13 /* a>b		-> SafeGreater_CCx(...) */
		#define COID_SAFE_COMPARE_LESS_THAN		14 /* a<b		-> SafeLesser_CCx(...) */
		#define COID_SAFE_COMPARE_GREATER_EQUAL 15 /* a>=b		-> SafeGeq_CCx(...) */
		#define COID_SAFE_COMPARE_LESS_EQUAL	16 /* a<=b		-> SafeLeq_CCx(...) */
		#define COID_SAFE_NOT					17 /* !a		-> SafeNeg_CCx(...) */
		#define COID_SAFE_AND					18 /* a&&b		-> SafeAnd_CCx(...) */
		#define COID_SAFE_OR					19 /* a||b		-> SafeOr_CCx(...) */
		#define COID_SAFE_XOR					20 /* Currently not in use as substituted by COMPARE_NOT_EQUAL. */
		#define COID_SAFE_NXOR					21 /* Currently not in use as substituted by COMPARE_EQUAL. */
		#define COID_SAFE_BITWISE_INVERSION		53 /* ~a		-> SafeBitWiseNeg_CCx(...) */
		#define COID_SAFE_BITWISE_AND			23 /* a&b		-> SafeBitWiseAnd_CCx(...) */
		#define COID_SAFE_BITWISE_OR			24 /* a|b		-> SafeBitWiseOr_CCx(...) */
		#define COID_SAFE_BITWISE_XOR			25 /* a^b		-> SafeBitWiseXor_CCx(...) */
		#define COID_SAFE_BITWISE_SHIFT_RIGHT	26 /* a>>b		-> SafeShiftRight_CCx(...) */
		#define COID_SAFE_BITWISE_SHIFT_LEFT	27 /* a<<b		-> SafeShiftLeft32_CCx(...) */
		#define COID_SAFE_INT16_TO_INT8 		28 /* (b)a      -> SafeCastInt16ToInt8_CCx(...) */
		#define COID_SAFE_INT32_TO_INT8 		29 /* (b)a      -> SafeCastInt32ToInt8_CCx(...) */
		#define COID_SAFE_INT32_TO_INT16		30 /* (b)a      -> SafeCastInt32ToInt16_CCx(...) */
		#define COID_SAFE_INT8_TO_UINT8			31 /* (b)a      -> SafeCastInt8ToUInt8_CCx(...) */
		#define COID_SAFE_INT8_TO_UINT16		32 /* (b)a      -> SafeCastInt8ToUInt16_CCx(...) */
		#define COID_SAFE_INT8_TO_UINT32		33 /* (b)a      -> SafeCastInt8ToUInt32_CCx(...) */
		#define COID_SAFE_INT16_TO_UINT16		34 /* (b)a      -> SafeCastInt16ToUInt16_CCx(...) */
		#define COID_SAFE_INT16_TO_UINT32		35 /* (b)a      -> SafeCastInt16ToUInt32_CCx(...) */
		#define COID_SAFE_INT32_TO_UINT32		36 /* (b)a      -> SafeCastInt32ToUInt32_CCx(...) */
		#define COID_SAFE_INT16_TO_UINT8		37 /* (b)a      -> SafeCastInt16ToUInt8_CCx(...) */
		#define COID_SAFE_INT32_TO_UINT8		38 /* (b)a      -> SafeCastInt32ToUInt8_CCx(...) */
		#define COID_SAFE_INT32_TO_UINT16		39 /* (b)a      -> SafeCastInt32ToUInt16_CCx(...) */
		#define COID_SAFE_UINT8_TO_INT8 		40 /* (b)a      -> SafeCastUInt8ToInt8_CCx(...) */
		#define COID_SAFE_UINT16_TO_INT16		41 /* (b)a      -> SafeCastUInt16ToInt16_CCx(...) */
		#define COID_SAFE_UINT32_TO_INT32		42 /* (b)a      -> SafeCastUInt32ToInt32_CCx(...) */
		#define COID_SAFE_UINT16_TO_INT8		43 /* (b)a      -> SafeCastUInt16ToInt8_CCx(...) */
		#define COID_SAFE_UINT32_TO_INT8		44 /* (b)a      -> SafeCastUInt32ToInt8_CCx(...) */
		#define COID_SAFE_UINT32_TO_INT16		45 /* (b)a      -> SafeCastUInt32ToInt16_CCx(...) */
		#define COID_SAFE_UINT16_TO_UINT8 		46 /* (b)a      -> SafeCastUInt16ToUInt8_CCx(...) */
		#define COID_SAFE_UINT32_TO_UINT8 		47 /* (b)a      -> SafeCastUInt32ToUInt8_CCx(...) */
		#define COID_SAFE_UINT32_TO_UINT16		48 /* (b)a      -> SafeCastUInt32ToUInt16_CCx(...) */
		#define COID_SAFE_ADDRESS_COMPUTATION	56 /* A[a]      -> SafeAddressComputation_CCx(...) */
		
		/* Macro used for replacing user's explicit type conversion operator by coded type static conversion function. */
		#define EXPL_CAST(target) \
			CCodedType<target>::Convert
		/* Macro inserted by transformator for automatic type conversions where source type must be converted to satisfy the strong type system! */
		class ANY_INT; /* Class type ANY_INT is used as a placeholder for (safe)?(BOOL|U?INT(8|16|32)) or (safe)?(S|D)?INT */
		#define RR(T) std::remove_reference<T>::type /* Required for AUTO_CAST in combination with CArray class since subscript operator returns reference type. */
		#define AUTO_CAST(target, source) \
		/* Equal types lead to ANY_INT conversion which is a special case treated like no type conversion at all. FLOAT32 to FLOAT32 is another special case. */ \
			std::conditional<(!std::is_same<RR(decltype(target)), RR(decltype(source))>::value || std::is_same<CCodedType<FLOAT32>, RR(decltype(source))>::value), RR(decltype(target)), CCodedType<ANY_INT>>::type::Convert(source)
		
		/* Static/global variables for coded channel switching and tracing. */
		static const UINT32 CcId1 = 0xA638783E; /* 0b10100110001110000111100000111110 */
		static const UINT32 CcId2 = 0x59C787C1; /* 0b01011001110001111000011111000001 */
		#if !defined(HELPER_LIB_MODULE) && !defined(FLOAT_LIB_MODULE) && !defined(CEPHES_SINGLE_LIB_MODULE)
		UINT32 currCcId = CcId2; /* The current channel ID. Default is CcId2, so that first switch statement toggles to CcId1. */
		CCodingHandler* gCodingHandler;
		INT64 * gTracer_l_CC1;
		INT64 * gTracer_l_CC2;
		#else
		/* Only the main safe application module must define these variables, all others must refer to them. */
		extern UINT32 currCcId;
		extern CCodingHandler* gCodingHandler;
		extern INT64 * gTracer_l_CC1;
		extern INT64 * gTracer_l_CC2;
		#endif
		
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Helper macros for reporting on errors w.r.t strong typing in backend by means of static assertions using type traits.
		/////////////////////////////////////////////////////////////////
		/* Helper macro to statically check operand combinations for applying operator overloading. */
		#define IS_OPERANDS_MATCH(_T2,_T1)\
				        std::is_same<T1, _T1>::value && std::is_same<T2, _T2>::value
		/* Helper macro to check if template argument types are both arithmetic. */
		#define ASSERT_ARITHMETIC_OPERANDS(STR, T1, T2) \
			static_assert(std::is_arithmetic<T1>::value && !std::is_same<T1, bool>::value && \
			std::is_arithmetic<T2>::value && !std::is_same<T2, bool>::value, \
			""T8001: ""##STR##"" is restricted to operands with arithmetic type"");
		/* Helper macro to check if template argument types are both integral. */
		#define ASSERT_INTEGRAL_OPERANDS(STR, T1, T2) \
			static_assert(std::is_integral<T1>::value && std::is_integral<std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type>::value, \
			""T8002: ""##STR##"" is restricted to operands with integer type"");
		/* Helper macro to check if template argument types are both non-boolean. */
		#define ASSERT_NON_BOOLEAN_OPERANDS(STR, T1, T2) \
			static_assert(!std::is_same<T1, bool>::value && \
						  !std::is_same<std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type, bool>::value, \
			""T8003: ""##STR##"" is restricted to operands with non-boolean type"");
		/* Helper macro to check if template argument types are both boolean. */
		#define ASSERT_BOOLEAN_OPERANDS(STR, T1, T2) \
			static_assert(std::is_same<T1, bool>::value && \
			std::is_same<T2, bool>::value, \
			""T8004: ""##STR##"" is restricted to operands with boolean type"");
		/* Helper macro to check if template argument types are unsigned. */
		#define ASSERT_UNSIGNED_OPERANDS(STR, T1, T2) \
			static_assert(std::is_unsigned<T1>::value && \
			std::is_unsigned<T2>::value, \
			""T8005: ""##STR##"" is restricted to operands with unsigned integer type"");
		/* Helper macro to check if template argument types are equal. */
		#define ASSERT_EQUAL_OPERANDS(STR, T1, T2) \
			static_assert(std::is_same<T1, T2>::value, \
			""T8006: ""##STR##"" is restricted to operands with equal type"");
		/* Helper macro to check if template argument types are equal or integers with same signedness and width T1>T2. */
		#define ASSERT_EQUAL_OPERANDS_OR_SMALL_TO_LARGE_INTEGER_WITH_SAME_SIGNEDNESS(STR, T1, T2) \
			static_assert(std::is_same<T1, std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type>::value || \
				(std::is_signed<T1>::value && std::is_signed<std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type>::value && sizeof(T1) > sizeof(std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type)) || \
				(std::is_unsigned<T1>::value && std::is_unsigned<std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type>::value && sizeof(T1) > sizeof(std::conditional<std::is_same<T2, ANY_INT>::value, T1, T2>::type)), \
			""T8007: ""##STR##"" is restricted to operands with equal type or wider integer target type with same signedness (use explicit conversion if truncation is intended)"");
		/* Helper macro to assert that unary arithmetic (-) operator has no UINT32 type operand! */
		#define ASSERT_NON_UINT32(STR, T1) \
			static_assert(!std::is_same<T1, UINT32>::value, \
			""T8009: ""##STR##"" must not have operand with 32 bit unsigned integer type"");
		/* Helper macro to assert that some operators are generally not used! */
		#define ASSERT_NOT_USED(STR) \
			static_assert(false, \
			""T8010: ""##STR##"" is not defined"");
		/* Helper macro to assert that some operators are not used with the floating point type! */
		#define ASSERT_NOT_USED_WITH_FP(STR) \
			static_assert(false, \
			""T8011: ""##STR##"" is not defined for operands with floating point type"");
		/* Helper macro to assert that the compiler defines int as a 4 bytes type! */
		#define ASSERT_INT_HAS_4_BYTES() \
			static_assert(sizeof(int) == 4, \
			""T8012: size of native C++ type 'int' is not 4 bytes"");
		/* Helper macro to check if template argument types are equal. */
		#define ASSERT_NOT_EQUAL_OPERANDS(STR, T1, T2) \
			static_assert(!std::is_same<T1, T2>::value, \
			""T8013: ""##STR##"" must have a different target type than source type"");
		/* Helper macro to assert no invalid implicit type conversions! */
		#define ASSERT_WIDER_TYPE_WITH_SAME_SIGNENDNESS(T1, T2) \
			static_assert((std::is_signed<T1>::value && std::is_signed<T2>::value && sizeof(T1) > sizeof(T2)) || \
				          (std::is_unsigned<T1>::value && std::is_unsigned<T2>::value && sizeof(T1) > sizeof(T2)), \
			""T8014: implicit conversion is restricted to target operands with wider integer type and same signedness (use explicit conversion if truncation is intended)"");
		/* Helper macro to assert floating point types only! */
		#define ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(T1, T2) \
			static_assert(std::is_same<T1, FLOAT32>::value == std::is_same<T2, FLOAT32>::value, \
			""T8017: not allowed mixing of floating point type with non floating point type operands"");
		/* Helper macro to assert no floating point conversion! */
		#define ASSERT_NO_CONVERSION_TO_FLOATING_POINT(T1, T2) \
			static_assert(std::is_same<T1, FLOAT32>::value == std::is_same<T2, FLOAT32>::value, \
			""T8018: not allowed explicit or implicit conversion to floating point type"");/* Helper macros to check if coded type system is correct and matches the compiler type system. */
		/* Helper macro to assert array index type is integer only! */
		#define ASSERT_INDEX_IS_INTEGRAL(T1) \
			static_assert(std::is_integral<T1>::value && !std::is_same<T1, bool>::value, ""T8019: index type used for array subscript operator [] must be an integer"");
		#define TYPE_SYSTEM_ASSERT_UNARY(op, rhs, type) \
			static_assert(std::is_same<type, decltype(op rhs)>::value && \
				          std::is_same<CCodedType<type>, decltype(op _##rhs##_)>::value, ""T8015: type system assertion '"" ## #op ## #rhs ## ""->"" ## #type ## ""' failed"");
		#define TYPE_SYSTEM_ASSERT(lhs, op, rhs, type) \
			static_assert(std::is_same<type, decltype(lhs op rhs)>::value && \
				          std::is_same<CCodedType<type>, decltype(_##lhs##_ op _##rhs##_)>::value, ""T8015: type system assertion '"" ## #lhs ## #op ## #rhs ## ""->"" ## #type ## ""' failed"");
		#define TYPE_SIZE_ASSERT(lhs, op, rhs) \
			static_assert(sizeof(lhs) op sizeof(rhs), ""T8016: type size assertion '"" ## #lhs ## #op ## #rhs ## ""' failed"");
		
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Declaration of the floating point library class interface is required here for operator overloading
		/////////////////////////////////////////////////////////////////
		#if !defined(FLOAT_LIB_MODULE) && !defined(HELPER_LIB_MODULE)
		template <typename T> class CCodedType;
		namespace PrivalixSafeFloatLibCoded
		{
			class CPrivalixSafeFloatLibCoded
			{
			public:
				CCodedType<UINT32> _HEXTOF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _F32TOHEX_(CCodedType<UINT32>);
				CCodedType<UINT32> _I32TOF32_(CCodedType<INT32>);
				CCodedType<UINT32> _U32TOF32_(CCodedType<UINT32>);
				CCodedType<INT32> _F32TOI32_(CCodedType<UINT32>);
				CCodedType<UINT32> _F32TOU32_(CCodedType<UINT32>);
				CCodedType<UINT32> _ROUNDF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _FLOORF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _CEILF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _TRUNCF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _NEARBYINTF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISNANF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISINFINITEF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISFINITEF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISNORMALF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISSUBNORMALF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISSIGNMINUSF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _ISZEROF32_(CCodedType<UINT32>);
				CCodedType<INT32> _CLASSF32_(CCodedType<UINT32>);
				CCodedType<BOOL> _CEQF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<BOOL> _CNEF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<BOOL> _CGTF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<BOOL> _CLTF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<BOOL> _CGEF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<BOOL> _CLEF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _ADDF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _SUBF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _MULF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _DIVF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _REMF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _FMAF32_(CCodedType<UINT32>, CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _SQRTF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _MAXF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _MINF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _MAXABSF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _MINABSF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _NEXTUPF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _NEXTDOWNF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _NEGF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _ABSF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _COPYSIGNF32_(CCodedType<UINT32>, CCodedType<UINT32>);
				CCodedType<UINT32> _SCALBNF32_(CCodedType<UINT32>, CCodedType<INT32>);
				CCodedType<INT32> _ILOGBF32_(CCodedType<UINT32>);
				CCodedType<UINT32> _GetSafeHelperFloatLibConfU32_();
				CCodedType<UINT32> _GetSafeHelperFloatLibVersionU32_();
			};
		}
		extern PrivalixSafeFloatLibCoded::CPrivalixSafeFloatLibCoded _FloatLib_;
		#endif
		
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Complex type class used to store coded data of uncoded primitive data types for both coded channels using INT64 vars.
		/// Used to interface transformed user code with safe coded operations provided by class CCodingHandler.
		/////////////////////////////////////////////////////////////////
		template<typename T1> /* T1 is the original uncoded primitive data type: (safe)?(BOOL|U?INT(8|16|32)) or (safe)?(S|D)?INT. */
		class CCodedType
		{
		public:
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Coded data and constructors
			/////////////////////////////////////////////////////////////
			/* Coded channel data. */
			INT64 mCc1, mCc2; 
		
			/* Default constructor for uninitialized variables. */
			CCodedType()
			{
			}
		
			/* Constructor for initialized variables with coded values (e.g. transformed constant literals). */
			CCodedType(INT64 Cc1, INT64 Cc2)
			{ 
				/* Must be already coded values! */
				mCc1 = Cc1;
				mCc2 = Cc2;
			}
			/* Overloaded copy constructor T1->T1 (so far we just need the default behavior; thus it is commented out) */
			//CCodedType<T1>(const CCodedType<T1>& source)
			//{
			//	mCc1 = source.mCc1;
			//	mCc2 = source.mCc2;
			//}
		
			/* Returns the coded value of the current channel for unsafe comparison (needed for control structure conditions in order to evaluate to an uncoded true/false). */
			inline INT64 Value()
			{ /* Select coded data of the current channel. */
				switch (currCcId)
				{
				case CcId1: /* Coded channel 1 */
					return mCc1;
				case CcId2: /* Coded channel 2 */
					return mCc2;
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return 0; /* Unreachable! */
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Generic helper macros for unary/binary operator overloading
			/////////////////////////////////////////////////////////////
			/* Helper macro for overloading unary operators. */
			#define DO_UNARY_OP(RET, OP, COID) \
			switch (currCcId) \
			{ /* Perform coded operation according to current coded channel. */ \
				case CcId1: /* Coded channel 1 */ \
					return CCodedType<RET>(gCodingHandler->##OP##_CC1(COID + rhs.mCc1), /*Ignore CC2!*/ 0); \
				case CcId2: /* Coded channel 2 */ \
					return CCodedType<RET>(/*Ignore CC1!*/ 0, gCodingHandler->##OP##_CC2(COID + rhs.mCc2)); \
				default: /* Defensive: Must not happen! */ \
					assert(false); \
			} \
			return CCodedType<RET>(/* Unreachable! */);
			/* Helper macro for overloading binary operators. */
			#define DO_BINARY_OP(RET, OP, COID) \
			switch (currCcId) \
			{ /* Perform coded operation according to current coded channel. */ \
				case CcId1: /* Coded channel 1 */ \
				    return CCodedType<RET>(gCodingHandler->##OP##_CC1(COID + lhs.mCc1, rhs.mCc1), /*Ignore CC2!*/ 0); \
				case CcId2: /* Coded channel 2 */ \
				    return CCodedType<RET>(/*Ignore CC1!*/ 0, gCodingHandler->##OP##_CC2(COID + lhs.mCc2, rhs.mCc2)); \
				default: \
				    assert(false); /* Defensive: Must not happen! */ \
			} \
			return CCodedType<RET>(/* Unreachable! */);
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Assignment operator: =
			/////////////////////////////////////////////////////////////
			/* Helper macro for including templated polymorphic SafeAssignment() member for CodedType<T> variables (not for structs) into coded backend class. */
			#define CODED_TYPE_ASSIGNMENT  // Not required anymore as primitive struct/array members are copied with SafeAssignment_CCx function by default.
		
			/* This template of the overloaded = operator is used to generate an error message for not allowed assignments of
			different types and also to protect from using the standard non-overloaded assignment operator. */
			template<typename T2>
			inline CCodedType<T1>& operator = (const CCodedType<T2> &rhs)
			{ /* Overloaded assignment operator: lhs != rhs. */
				ASSERT_INT_HAS_4_BYTES();
				ASSERT_EQUAL_OPERANDS_OR_SMALL_TO_LARGE_INTEGER_WITH_SAME_SIGNEDNESS(""'= operator'"", T1, T2);
				switch (currCcId) \
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					this->mCc1 = gCodingHandler->SafeAssignment_CC1(COID_SAFE_ASSIGNMENT + rhs.mCc1, &(this->mCc1));
					break;
				case CcId2: /* Coded channel 2 */
					this->mCc2 = gCodingHandler->SafeAssignment_CC2(COID_SAFE_ASSIGNMENT + rhs.mCc2, &(this->mCc2));
					break;
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return *this;
			}
			template<typename T2>
			inline CCodedType<T1>& operator = (const CCodedType<T1>& rhs)
			{
				ASSERT_EQUAL_OPERANDS_OR_SMALL_TO_LARGE_INTEGER_WITH_SAME_SIGNEDNESS(""assignment operator"", T1, T2);
				switch (currCcId) \
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					this->mCc1 = gCodingHandler->SafeAssignment_CC1(COID_SAFE_ASSIGNMENT + rhs.mCc1, &(this->mCc1));
					break;
				case CcId2: /* Coded channel 2 */
					this->mCc2 = gCodingHandler->SafeAssignment_CC2(COID_SAFE_ASSIGNMENT + rhs.mCc2, &(this->mCc2));
					break;
				default:
		
					assert(false); /* Defensive: Must not happen! */
				}
				return *this;
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Logical operators: !, &&, ||, (!=)
			////////////////////////////////////////////////////////////
			/* Helper macros for overloading unary logical operators. */
			#define DO_UNARY_LOGICAL_OP(STR /* Operator string */, RET /* Return type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded Op ID */) \
				ASSERT_BOOLEAN_OPERANDS(STR, RHS, RHS); \
				DO_UNARY_OP(RET, SOP, COID);
			#define OVERLOAD_UNARY_LOGICAL_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<BOOL> operator ##OPERATOR## (const CCodedType<T1> &rhs) \
				{ /* [OP]RHS->BOOL (RHS=BOOL) */ \
					DO_UNARY_LOGICAL_OP(STR, BOOL, T1, SAFEOP, COID); \
				};
			/* Helper macros for overloading binary logical operators. */
			#define DO_BINARY_LOGICAL_OP(STR /* Operator string */, RET /* Return type */, LHS /* Left-hand side type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				ASSERT_BOOLEAN_OPERANDS(STR, LHS, RHS); \
				DO_BINARY_OP(RET, SOP, COID);
			#define OVERLOAD_BINARY_LOGICAL_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				template<typename T2> \
				inline friend CCodedType<BOOL> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->BOOL (LHS=RHS=BOOL) */ \
				    DO_BINARY_LOGICAL_OP(STR, BOOL, T1, T2, SAFEOP, COID); \
				};
			/* Overloading of the arithmetic operators. */
			OVERLOAD_UNARY_LOGICAL_OPERATOR(""unary '! operator'"", !, SafeNeg, COID_SAFE_NOT);
			OVERLOAD_BINARY_LOGICAL_OPERATOR(""binary '&& operator'"", &&, SafeAnd, COID_SAFE_AND);
			OVERLOAD_BINARY_LOGICAL_OPERATOR(""binary '|| operator'"", || , SafeOr, COID_SAFE_OR);
			//OVERLOAD_BINARY_LOGICAL_OPERATOR(""binary != operator"", !=, SafeXor); // Covererd by overloading of compare not equal (!=) operator.
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Compare equal/not equal operators: ==, !=
			/////////////////////////////////////////////////////////////
			/* Helper macros for overloading binary compare operators. */
			#define DO_BINARY_COMPARE_OP(STR /* Operator string */, RET /* Return type */, LHS /* Left-hand side type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				ASSERT_EQUAL_OPERANDS(STR, LHS, RHS); \
				DO_BINARY_OP(RET, SOP, COID);
			#define OVERLOAD_BINARY_COMPARE_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				template<typename T2> \
				inline friend CCodedType<BOOL> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->BOOL (LHS=RHS) */ \
					DO_BINARY_COMPARE_OP(STR, BOOL, T1, T2, SAFEOP, COID); \
				};
			/* Overloading of the compare operators. */
			OVERLOAD_BINARY_COMPARE_OPERATOR(""binary '== operator'"", == , SafeEqual, COID_SAFE_COMPARE_EQUAL);
			OVERLOAD_BINARY_COMPARE_OPERATOR(""binary '!= operator'"", != , SafeNEqual, COID_SAFE_COMPARE_NOT_EQUAL);
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Relational operators: >, >=, <, <=
			/////////////////////////////////////////////////////////////
			/* Helper macros for overloading binary relational operators. */
			#define DO_BINARY_RELATIONAL_OP(STR /* Operator string */, RET /* Return type */, LHS /* Left-hand side type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				ASSERT_EQUAL_OPERANDS(STR, LHS, RHS); \
				ASSERT_NON_BOOLEAN_OPERANDS(STR, LHS, RHS); \
				DO_BINARY_OP(RET, SOP, COID);
			#define OVERLOAD_BINARY_RELATIONAL_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				template<typename T2> \
				inline friend CCodedType<BOOL> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->BOOL (LHS=RHS) */ \
					DO_BINARY_RELATIONAL_OP(STR, BOOL, T1, T2, SAFEOP, COID); \
				};
			/* Overloading of the relational operators. */
			OVERLOAD_BINARY_RELATIONAL_OPERATOR(""binary '> operator'"", >, SafeGreater, COID_SAFE_COMPARE_GREATER_THAN);
			OVERLOAD_BINARY_RELATIONAL_OPERATOR(""binary '>= operator'"", >= , SafeGeq, COID_SAFE_COMPARE_GREATER_EQUAL);
			OVERLOAD_BINARY_RELATIONAL_OPERATOR(""binary '< operator'"", <, SafeLesser, COID_SAFE_COMPARE_LESS_THAN);
			OVERLOAD_BINARY_RELATIONAL_OPERATOR(""binary '<= operator'"", <= , SafeLeq, COID_SAFE_COMPARE_LESS_EQUAL);
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Arithmetic operators: +, -, *, /, %
			///////////////////////////////////////////////////////////////
			/* Helper macros for overloading unary arithmetic operators. */
			#define DO_UNARY_ARITHMETIC_OP(STR /* Operator string */, RET /* Return type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				/*ASSERT_INTEGRAL_OPERANDS(STR, RHS, RHS);*/ \
				ASSERT_NON_BOOLEAN_OPERANDS(STR, RHS, RHS); \
				ASSERT_NON_UINT32(STR, RHS); \
				DO_UNARY_OP(RET, SOP, COID);
			#define OVERLOAD_UNARY_ARITHMETIC_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &rhs) \
				{ /* [OP]UINT32->UINT32 */ \
					DO_UNARY_ARITHMETIC_OP(STR, INT32, T1, SAFEOP, COID); \
				}; 
			/* Helper macros for overloading binary arithmetic operators. */
			#define DO_BINARY_ARITHMETIC_OP(STR /* Operator string */, RET /* Return type */, LHS /* Left-hand side type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				/*ASSERT_INTEGRAL_OPERANDS(STR, LHS, RHS);*/ \
				ASSERT_NON_BOOLEAN_OPERANDS(STR, LHS, RHS); \
				ASSERT_EQUAL_OPERANDS(STR, LHS, RHS); \
				DO_BINARY_OP(RET, SOP, COID);
			#define OVERLOAD_BINARY_ARITHMETIC_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<UINT32> &rhs) \
				{ /* UINT32[OP]UINT32->UINT32 */ \
					DO_BINARY_ARITHMETIC_OP(STR, UINT32, T1, UINT32, SAFEOP, COID); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_ARITHMETIC_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			#define OVERLOAD_BINARY_ARITHMETIC_OPERATOR_ADDU32(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<UINT32> &rhs) \
				{ /* UINT32*UINT32->UINT32 */ \
					ASSERT_INTEGRAL_OPERANDS(STR, T1, UINT32); \
					ASSERT_NON_BOOLEAN_OPERANDS(STR, T1, UINT32); \
					ASSERT_EQUAL_OPERANDS(STR, T1, UINT32); \
					return ADDU32(lhs, rhs); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_ARITHMETIC_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			#define OVERLOAD_BINARY_ARITHMETIC_OPERATOR_SUBU32(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<UINT32> &rhs) \
				{ /* UINT32*UINT32->UINT32 */ \
					ASSERT_INTEGRAL_OPERANDS(STR, T1, UINT32); \
					ASSERT_NON_BOOLEAN_OPERANDS(STR, T1, UINT32); \
					ASSERT_EQUAL_OPERANDS(STR, T1, UINT32); \
					return SUBU32(lhs, rhs); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_ARITHMETIC_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			#define OVERLOAD_BINARY_ARITHMETIC_OPERATOR_MULU32(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<UINT32> &rhs) \
				{ /* UINT32*UINT32->UINT32 */ \
					ASSERT_INTEGRAL_OPERANDS(STR, T1, UINT32); \
					ASSERT_NON_BOOLEAN_OPERANDS(STR, T1, UINT32); \
					ASSERT_EQUAL_OPERANDS(STR, T1, UINT32); \
					return MULU32(lhs, rhs); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_ARITHMETIC_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			/* Overloading of the arithmetic operators. */
			OVERLOAD_UNARY_ARITHMETIC_OPERATOR(""unary '- operator'"", -, SafeNegation, COID_SAFE_NEGATION);
			OVERLOAD_BINARY_ARITHMETIC_OPERATOR_ADDU32(""binary '+ operator'"", +, SafeAddition, COID_SAFE_ADDITION);
			OVERLOAD_BINARY_ARITHMETIC_OPERATOR_SUBU32(""binary '- operator'"", -, SafeSubtraction, COID_SAFE_SUBTRACTION);
			OVERLOAD_BINARY_ARITHMETIC_OPERATOR_MULU32(""binary '* operator'"", *, SafeMultiplication, COID_SAFE_MULTIPLICATION);
			OVERLOAD_BINARY_ARITHMETIC_OPERATOR(""binary '/ operator'"", / , SafeDivision, COID_SAFE_DIVISION);
			OVERLOAD_BINARY_ARITHMETIC_OPERATOR(""binary '% operator'"", %, SafeModulo, COID_SAFE_MODULO);
			/* Implementation of post increment/decrement is treated as a special case by this templated member functions
			to avoid violating type operator rules by decomposing i++ to i=i+1 and i-- to i=i-1 for small integer types. */
			inline CCodedType<T1> SafeIncrement()
			{ /* Safe implementation of post increment. */
				ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
				ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<T1>(gCodingHandler->SafeAddition_CC1(COID_SAFE_ADDITION + this->mCc1, 85399 /* CC1: 1 */), /*Ignore CC2!*/ 0);
					break;
				case CcId2: /* Coded channel 2 */
					return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeAddition_CC2(COID_SAFE_ADDITION + this->mCc2, -85402 /* CC2: 1 */));
					break;
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return *this/*Unreachable!*/;
			}
			inline CCodedType<T1> SafeDecrement()
			{ /* Safe implementation of post increment. */
				ASSERT_INTEGRAL_OPERANDS(""'--' operator"", T1, T1);
				ASSERT_NON_BOOLEAN_OPERANDS(""'--' operator"", T1, T1);
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<T1>(gCodingHandler->SafeSubtraction_CC1(COID_SAFE_SUBTRACTION + this->mCc1, 85399 /* CC1: 1 */), /*Ignore CC2!*/ 0);
					break;
				case CcId2: /* Coded channel 2 */
					return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeSubtraction_CC2(COID_SAFE_SUBTRACTION + this->mCc2, -85402 /* CC2: 1 */));
					break;
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return *this/*Unreachable!*/;
			}
			/* This safe wrapper method is used internally only for UINT32 wrap around implementation. */
			static inline CCodedType<UINT32> SafeAdditionU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				DO_BINARY_OP(UINT32, SafeAddition, COID_SAFE_ADDITION);
			}
			/* This safe wrapper method is used internally only for UINT32 wrap around implementation. */
			static inline CCodedType<UINT32> SafeSubtractionU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				DO_BINARY_OP(UINT32, SafeSubtraction, COID_SAFE_SUBTRACTION);
			}
			/* This safe wrapper method is used internally only for UINT32 wrap around implementation. */
			static inline CCodedType<UINT32> SafeMultiplicationU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				DO_BINARY_OP(UINT32, SafeMultiplication, COID_SAFE_MULTIPLICATION);
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Bitwise  operators: ~, &, |, ^, <<, >>
			///////////////////////////////////////////////////////////
			/* Helper macro for overloading unary bitwise operators. */
			#define DO_UNARY_BITWISE_OP(STR /* Operator string */, RET /* Return type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				ASSERT_INTEGRAL_OPERANDS(STR, RHS, RHS); \
				ASSERT_UNSIGNED_OPERANDS(STR, RHS, RHS); \
				ASSERT_NON_BOOLEAN_OPERANDS(STR, RHS, RHS); \
				DO_UNARY_OP(RET, SOP, COID);
			/* Helper macros for overloading binary bitwise operators. */
			#define DO_BINARY_BITWISE_OP(STR /* Operator string */, RET /* Return type */, LHS /* Left-hand side type */, RHS /* Right-hand side type */, SOP /* SafeOP */, COID /* Coded op ID */) \
				ASSERT_INTEGRAL_OPERANDS(STR, LHS, RHS); \
				ASSERT_UNSIGNED_OPERANDS(STR, RHS, RHS); \
				ASSERT_NON_BOOLEAN_OPERANDS(STR, LHS, RHS); \
				ASSERT_EQUAL_OPERANDS(STR, LHS, RHS); \
				DO_BINARY_OP(RET, SOP, COID);
			#define OVERLOAD_BINARY_BITWISE_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<UINT32> &rhs) \
				{ /* UINT32[OP]UINT32->UINT32 */ \
					DO_BINARY_BITWISE_OP(STR, UINT32, T1, UINT32, SAFEOP, COID); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_BITWISE_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			#define OVERLOAD_BITSHIFT_OPERATOR(STR, OPERATOR, SAFEOP, COID) \
				inline friend CCodedType<UINT32> operator ##OPERATOR## (const CCodedType<UINT32> &lhs, const CCodedType<T1> &rhs) \
				{ /* UINT32[OP]UINT32->UINT32 */ \
					DO_BINARY_BITWISE_OP(STR, UINT32, T1, UINT32, SAFEOP, COID); \
				}; \
				template<typename T2> \
				inline friend CCodedType<INT32> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ /* LHS[OP]RHS->INT32 (LHS=RHS=((U)INT(8|16))|INT32)) */ \
					DO_BINARY_BITWISE_OP(STR, INT32, T1, T2, SAFEOP, COID); \
				};
			/* Overloading of the bitwise operators. See free non-member overloading below for unary ~ operator.  */
			OVERLOAD_BINARY_BITWISE_OPERATOR(""binary '& operator'"", &, SafeBitWiseAnd, COID_SAFE_BITWISE_AND);
			OVERLOAD_BINARY_BITWISE_OPERATOR(""binary '| operator'"", | , SafeBitWiseOr, COID_SAFE_BITWISE_OR);
			OVERLOAD_BINARY_BITWISE_OPERATOR(""binary '^ operator'"", ^, SafeBitWiseXor, COID_SAFE_BITWISE_XOR);
			OVERLOAD_BINARY_BITWISE_OPERATOR(""binary '<< operator'"", << , SafeShiftLeft32, COID_SAFE_BITWISE_SHIFT_LEFT);
			OVERLOAD_BINARY_BITWISE_OPERATOR(""binary '>> operator'"", >> , SafeShiftRight, COID_SAFE_BITWISE_SHIFT_RIGHT);
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Type conversion operator (): implicit (restricted), explicit -> T2::Convert(T1)
			////////////////////////////////////////////////////////////////////////////////////////////////
			/* The explicit typecast: (T2)T1 is mapped to static CCodedType<T2>::Convert(T1) by transformation. */
			template<typename T2>
			static inline CCodedType<T1> Convert(const CCodedType<T2> &rhs)
			{
				ASSERT_INTEGRAL_OPERANDS(""explicit '() operator'"", T2, T1);
				ASSERT_NON_BOOLEAN_OPERANDS(""explicit '() operator'"", T2, T1);
			#ifndef	ALLOW_REDUNDANT_TYPE_CASTS
				/* This rule might become a problem with preprocessor defines including already a type casts, so make it switchable by user. */
				ASSERT_NOT_EQUAL_OPERANDS(""explicit '() operator'"", T2, T1);
			#endif
				switch (currCcId)
				{ /* Perform cast operation according to provided types and current coded channel. */
				case CcId1: /* Coded channel 1 */
					if (IS_OPERANDS_MATCH(INT32, INT16))
						return CCodedType<T1>(gCodingHandler->SafeCastInt32ToInt16_CC1(COID_SAFE_INT32_TO_INT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT32, INT8))
						return CCodedType<T1>(gCodingHandler->SafeCastInt32ToInt8_CC1(COID_SAFE_INT32_TO_INT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT16, INT8))
						return CCodedType<T1>(gCodingHandler->SafeCastInt16ToInt8_CC1(COID_SAFE_INT16_TO_INT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT32, UINT32))
						return CCodedType<T1>(gCodingHandler->SafeCastInt32ToUInt32_CC1(COID_SAFE_INT32_TO_UINT32 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT16, UINT32))
						return CCodedType<T1>(gCodingHandler->SafeCastInt16ToUInt32_CC1(COID_SAFE_INT16_TO_UINT32 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT8, UINT32))
						return CCodedType<T1>(gCodingHandler->SafeCastInt8ToUInt32_CC1(COID_SAFE_INT8_TO_UINT32 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT16, UINT16))
						return CCodedType<T1>(gCodingHandler->SafeCastInt16ToUInt16_CC1(COID_SAFE_INT16_TO_UINT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT8, UINT16))
						return CCodedType<T1>(gCodingHandler->SafeCastInt8ToUInt16_CC1(COID_SAFE_INT8_TO_UINT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT8, UINT8))
						return CCodedType<T1>(gCodingHandler->SafeCastInt8ToUInt8_CC1(COID_SAFE_INT8_TO_UINT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT32, UINT16))
						return CCodedType<T1>(gCodingHandler->SafeCastInt32ToUInt16_CC1(COID_SAFE_INT32_TO_UINT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT32, UINT8))
						return CCodedType<T1>(gCodingHandler->SafeCastInt32ToUInt8_CC1(COID_SAFE_INT32_TO_UINT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(INT16, UINT8))
						return CCodedType<T1>(gCodingHandler->SafeCastInt16ToUInt8_CC1(COID_SAFE_INT16_TO_UINT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT32, INT32))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt32ToInt32_CC1(COID_SAFE_UINT32_TO_INT32 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT16, INT16))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt16ToInt16_CC1(COID_SAFE_UINT16_TO_INT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT8, INT8))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt8ToInt8_CC1(COID_SAFE_UINT8_TO_INT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT32, INT16))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt32ToInt16_CC1(COID_SAFE_UINT32_TO_INT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT32, INT8))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt32ToInt8_CC1(COID_SAFE_UINT32_TO_INT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT16, INT8))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt16ToInt8_CC1(COID_SAFE_UINT16_TO_INT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT32, UINT16))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt32ToUInt16_CC1(COID_SAFE_UINT32_TO_UINT16 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT32, UINT8))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt32ToUInt8_CC1(COID_SAFE_UINT32_TO_UINT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else if (IS_OPERANDS_MATCH(UINT16, UINT8))
						return CCodedType<T1>(gCodingHandler->SafeCastUInt16ToUInt8_CC1(COID_SAFE_UINT16_TO_UINT8 + rhs.mCc1), /*Ignore CC2!*/ 0);
					else { /* No cast operation to be performed! */
						return CCodedType<T1>(rhs.mCc1, /*Ignore CC2!*/ 0);
					}
				case CcId2: /* Coded channel 2 */
					if (IS_OPERANDS_MATCH(INT32, INT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt32ToInt16_CC2(COID_SAFE_INT32_TO_INT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT32, INT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt32ToInt8_CC2(COID_SAFE_INT32_TO_INT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT16, INT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt16ToInt8_CC2(COID_SAFE_INT16_TO_INT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT32, UINT32))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt32ToUInt32_CC2(COID_SAFE_INT32_TO_UINT32 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT16, UINT32))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt16ToUInt32_CC2(COID_SAFE_INT16_TO_UINT32 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT8, UINT32))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt8ToUInt32_CC2(COID_SAFE_INT8_TO_UINT32 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT16, UINT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt16ToUInt16_CC2(COID_SAFE_INT16_TO_UINT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT8, UINT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt8ToUInt16_CC2(COID_SAFE_INT8_TO_UINT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT8, UINT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt8ToUInt8_CC2(COID_SAFE_INT8_TO_UINT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT32, UINT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt32ToUInt16_CC2(COID_SAFE_INT32_TO_UINT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT32, UINT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt32ToUInt8_CC2(COID_SAFE_INT32_TO_UINT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(INT16, UINT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastInt16ToUInt8_CC2(COID_SAFE_INT16_TO_UINT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT32, INT32))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt32ToInt32_CC2(COID_SAFE_UINT32_TO_INT32 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT16, INT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt16ToInt16_CC2(COID_SAFE_UINT16_TO_INT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT8, INT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt8ToInt8_CC2(COID_SAFE_UINT8_TO_INT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT32, INT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt32ToInt16_CC2(COID_SAFE_UINT32_TO_INT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT32, INT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt32ToInt8_CC2(COID_SAFE_UINT32_TO_INT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT16, INT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt16ToInt8_CC2(COID_SAFE_UINT16_TO_INT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT32, UINT16))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt32ToUInt16_CC2(COID_SAFE_UINT32_TO_UINT16 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT32, UINT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt32ToUInt8_CC2(COID_SAFE_UINT32_TO_UINT8 + rhs.mCc2));
					else if (IS_OPERANDS_MATCH(UINT16, UINT8))
						return CCodedType<T1>(/*Ignore CC1!*/ 0, gCodingHandler->SafeCastUInt16ToUInt8_CC2(COID_SAFE_UINT16_TO_UINT8 + rhs.mCc2));
					else { /* No cast operation to be performed! */
						return CCodedType<T1>(/*Ignore CC1!*/ 0, rhs.mCc2);
					}
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return CCodedType<T1>(/* Unreachable! */);
			}
			/* Implicit typecasts are restricted to safe conversions of integers only (same signedness and sizeof(T2) > sizeof(T1) ). */
			template<typename T2>
			inline operator const CCodedType<T2>()
			{
				ASSERT_NON_BOOLEAN_OPERANDS(""implicit conversion"", T2, T1);
				ASSERT_WIDER_TYPE_WITH_SAME_SIGNENDNESS(T2, T1);
				switch (currCcId)
				{ /* Perform cast operation according to provided types and current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<T2>(mCc1, /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<T2>(/*Ignore CC1!*/ 0, mCc2);
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return CCodedType<T2>(/* Unreachable! */);
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Forbidden operators: 
			/////////////////////////////////////////////////////////////
			/* Helper macro for overloading operators which must not be used at all! */
			#define FORBID_UNARY_OPERATOR_USE(STR, OPERATOR) \
				template<typename T2> \
				inline friend CCodedType<T1> operator ##OPERATOR## (const CCodedType<T2> &rhs) \
				{ \
					ASSERT_NOT_USED(STR); \
				};
			#define FORBID_BINARY_OPERATOR_USE(STR, OPERATOR) \
				template<typename T2> \
				inline friend CCodedType<T1> operator ##OPERATOR## (const CCodedType<T1> &lhs, const CCodedType<T2> &rhs) \
				{ \
					ASSERT_NOT_USED(STR); \
				};
			/* Overloading of forbidden operators (should not occur in backend anyway; thus, this just an additional checking mechanism). */
			FORBID_UNARY_OPERATOR_USE(""unary '++ operator'"", ++);
			FORBID_UNARY_OPERATOR_USE(""unary '-- operator'"", --);
			FORBID_BINARY_OPERATOR_USE(""binary '+= operator'"", +=);
			FORBID_BINARY_OPERATOR_USE(""binary '-= operator'"", -=);
			FORBID_BINARY_OPERATOR_USE(""binary '*= operator'"", *=);
			FORBID_BINARY_OPERATOR_USE(""binary '/= operator'"", /=);
			FORBID_BINARY_OPERATOR_USE(""binary '%= operator'"", %=);
			FORBID_BINARY_OPERATOR_USE(""binary '&= operator'"", &=);
			FORBID_BINARY_OPERATOR_USE(""binary '|= operator'"", |=);
			FORBID_BINARY_OPERATOR_USE(""binary '^= operator'"", ^=);
			FORBID_BINARY_OPERATOR_USE(""binary '<<= operator'"", <<=);
			FORBID_BINARY_OPERATOR_USE(""binary '>>= operator'"", >>=);
			FORBID_UNARY_OPERATOR_USE(""unary 'new operator'"", new);
			FORBID_UNARY_OPERATOR_USE(""unary 'delete operator'"", delete);
			FORBID_BINARY_OPERATOR_USE(""binary 'new operator'"", new);
			FORBID_BINARY_OPERATOR_USE(""binary 'delete operator'"", delete);
			FORBID_UNARY_OPERATOR_USE(""unary '& operator'"", &);
			FORBID_UNARY_OPERATOR_USE(""unary '* operator'"", *);
		
		#ifndef USE_NEW_UINT32_IMPLEMENTATION
			/* This helper function is called by overloaded UINT32+UINT32 operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> ADDU32(const CCodedType<UINT32> &a, const CCodedType<UINT32> &b)
			{
				CCodedType<UINT32> r;
				_PREI((SafeSubtractionU32(_U32_MAX_, a)) < b);
				if ((((SafeSubtractionU32(_U32_MAX_, a)) < b).Value()) == (_cnst_val_t.Value()))
				{
					IPRO(-1 /* Invalid ID */);
					r = SafeSubtractionU32(SafeSubtractionU32(b, decimal1), SafeSubtractionU32(_U32_MAX_, a));
				}
				else
				{
					EPRO(-1 /* Invalid ID */);
					r = SafeAdditionU32(a, b);
				}
				PSTI(-1 /* Invalid ID */);
				return r;
			}
			/* This helper function is called by overloaded UINT32-UINT32 operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> SUBU32(const CCodedType<UINT32> &a, const CCodedType<UINT32> &b)
			{
				CCodedType<UINT32> r;
				_PREI(b > a);
				if (((b > a).Value()) == (_cnst_val_t.Value()))
				{
					IPRO(-1 /* Invalid ID */);
					r = SafeAdditionU32(SafeAdditionU32(SafeSubtractionU32(_U32_MAX_, b), a), decimal1);
				}
				else
				{
					EPRO(-1 /* Invalid ID */);
					r = SafeSubtractionU32(a, b);
				}
				PSTI(-1 /* Invalid ID */);
				return r;
			}
			/* This helper function is called by overloaded UINT32++ operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> INCU32(CCodedType<UINT32> &a)
			{
				CCodedType<UINT32> r;
				_PREI(a == _U32_MAX_);
				if (((a == _U32_MAX_).Value()) == (_cnst_val_t.Value()))
				{
					IPRO(-1 /* Invalid ID */);
					r = decimal0;
				}
				else
				{
					EPRO(-1 /* Invalid ID */);
					r = SafeAdditionU32(a, decimal1);
				}
				PSTI(-1 /* Invalid ID */);
				return r;
			}
			/* This helper function is called by overloaded UINT32-- operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> DECU32(CCodedType<UINT32> &a)
			{
				CCodedType<UINT32> r;
				_PREI(a == decimal0);
				if (((a == decimal0).Value()) == (_cnst_val_t.Value()))
				{
					IPRO(-1 /* Invalid ID */);
					r = _U32_MAX_;
				}
				else
				{
					EPRO(-1 /* Invalid ID */);
					r = SafeSubtractionU32(a, decimal1);
				}
				PSTI(-1 /* Invalid ID */);
				return r;
			}
			/* This helper function is called by overloaded UINT32*UINT32 operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> MULU32(const CCodedType<UINT32> &a, const CCodedType<UINT32> &b)
			{
				CCodedType<UINT32> tmp0 = a & decimal65535;
				CCodedType<UINT32> tmp1 = b & decimal65535;
				return ADDU32(SafeMultiplicationU32(tmp0, tmp1), ((ADDU32(SafeMultiplicationU32((a >> decimal16), tmp1), SafeMultiplicationU32((b >> decimal16), tmp0))) << decimal16));
			}
		
		#else
			/* Faster way to perform coded UINT32 operations with defined wrap-around using COIDs 59, 60 and 61. */
			static inline CCodedType<UINT32> ADDU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<UINT32>(gCodingHandler->SafeAdditionWrapUInt32_CC1(COID_SAFE_ADDITION_U32 + lhs.mCc1, rhs.mCc1), /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<UINT32>(/*Ignore CC1!*/ 0, gCodingHandler->SafeAdditionWrapUInt32_CC2(COID_SAFE_ADDITION_U32 + lhs.mCc2, rhs.mCc2));
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return CCodedType<UINT32>(0, 0);
			}
			/* This helper function is called by overloaded UINT32-UINT32 operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> SUBU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<UINT32>(gCodingHandler->SafeSubtractionWrapUInt32_CC1(COID_SAFE_SUBTRACTION_U32 + lhs.mCc1, rhs.mCc1), /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<UINT32>(/*Ignore CC1!*/ 0, gCodingHandler->SafeSubtractionWrapUInt32_CC2(COID_SAFE_SUBTRACTION_U32 + lhs.mCc2, rhs.mCc2));
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return CCodedType<UINT32>(0, 0);
			}
			/* This helper function is called by overloaded UINT32++ operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> INCU32(CCodedType<UINT32> &lhs)
			{
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<UINT32>(gCodingHandler->SafeAdditionWrapUInt32_CC1(COID_SAFE_ADDITION_U32 + lhs.mCc1, 85399), /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<UINT32>(/*Ignore CC1!*/ 0, gCodingHandler->SafeAdditionWrapUInt32_CC2(COID_SAFE_ADDITION_U32 + lhs.mCc2, -85402));
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return CCodedType<UINT32>(0, 0);
			}
		
			/* This helper function is called by overloaded UINT32-- operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> DECU32(CCodedType<UINT32> &lhs)
			{
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<UINT32>(gCodingHandler->SafeSubtractionWrapUInt32_CC1(COID_SAFE_SUBTRACTION_U32 + lhs.mCc1, 85399), /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<UINT32>(/*Ignore CC1!*/ 0, gCodingHandler->SafeSubtractionWrapUInt32_CC2(COID_SAFE_SUBTRACTION_U32 + lhs.mCc2, -85402));
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return CCodedType<UINT32>(0, 0);
			}
			/* This helper function is called by overloaded UINT32*UINT32 operator to mimic the uncoded C++ operator behavior with wrap around. */
			static inline CCodedType<UINT32> MULU32(const CCodedType<UINT32> &lhs, const CCodedType<UINT32> &rhs)
			{
				switch (currCcId)
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					return CCodedType<UINT32>(gCodingHandler->SafeMultiplicationWrapUInt32_CC1(COID_SAFE_MULTIPLICATION_U32 + lhs.mCc1, rhs.mCc1), /*Ignore CC2!*/ 0);
				case CcId2: /* Coded channel 2 */
					return CCodedType<UINT32>(/*Ignore CC1!*/ 0, gCodingHandler->SafeMultiplicationWrapUInt32_CC2(COID_SAFE_MULTIPLICATION_U32 + lhs.mCc2, rhs.mCc2));
				default:
					assert(false); /* Defensive: Must not happen! */
				}
				return CCodedType<UINT32>(0, 0);
			}
		#endif
		
			template<typename Tx, typename Ty> /* This is just to avoid template related compiler errors which cannot be interpreted by users. */
			static inline CCodedType<UINT32> ADDU32(const CCodedType<Tx> &a, const CCodedType<Ty> &b)
			{
				/* The actual error message is raised by static asserts in the ANY_TYPE + UINT32 -> UINT32 overloading macro! */
				CCodedType<UINT32> r;
				assert(false); /* Must never be called! */
				return r;
			}
			template<typename Tx, typename Ty> /* This is just to avoid template related compiler errors which cannot be interpreted by users. */
			static inline CCodedType<UINT32> SUBU32(const CCodedType<Tx> &a, const CCodedType<Ty> &b)
			{
				/* The actual error message is raised by static asserts in the ANY_TYPE - UINT32 -> UINT32 overloading macro! */
				CCodedType<UINT32> r;
				assert(false); /* Must never be called! */
				return r;
			}
			template<typename Tx, typename Ty> /* This is just to avoid template related compiler errors which cannot be interpreted by users. */
			static inline CCodedType<UINT32> MULU32(const CCodedType<Tx> &a, const CCodedType<Ty> &b)
			{
				/* The actual error message is raised by static asserts in the ANY_TYPE * UINT32 -> UINT32 overloading macro! */
				CCodedType<UINT32> r;
				assert(false); /* Must never be called! */
				return r;
			}
		
		};
		
		
		/* These coded values are used several times in CCodedType, so avoid redundant initialization. */
		static CCodedType<UINT32> decimal16((INT64)725914, -(INT64)725947);
		static CCodedType<UINT32> decimal65535((INT64)2798452733, -(INT64)2798583804);
		static CCodedType<UINT32> decimal0((INT64)42698, -(INT64)42699);
		static CCodedType<UINT32> decimal1((INT64)85399, -(INT64)85402);
		
		/* Unary bitwise negation operator ~ must be overloaded as a free non-member to get enable_if<> working. */
		template<typename T1>
		inline typename std::enable_if<!std::is_same<T1, UINT32>::value, CCodedType<INT32>>::type operator ~ (const CCodedType<T1> &rhs)
		{ /* [OP]T2->INT32 */
			DO_UNARY_BITWISE_OP(""unary ~ operator"", INT32, T1, SafeBitWiseNeg, COID_SAFE_BITWISE_INVERSION);
		};
		template<typename T1>
		inline typename std::enable_if<std::is_same<T1, UINT32>::value, CCodedType<UINT32>>::type operator ~ (const CCodedType<T1> &rhs)
		{ /* [OP]UINT32->UINT32 */
			DO_UNARY_BITWISE_OP(""unary ~ operator"", UINT32, T1, SafeBitWiseNeg, COID_SAFE_BITWISE_INVERSION);
		};
		/* Check static assumptions about the coded type system and the C++ compiler's native type system. This function is never called! */
		static void COMPILE_TIME_CHECKS()
		{
			BOOL b = false;
			INT8 i8 = 0; i8 = i8;
			UINT8 u8 = 0; u8 = u8;
			INT16 i16 = 0; i16 = i16;
			UINT16 u16 = 0; u16 = u16;
			INT32 i32 = 0; i32 = i32;
			UINT32 u32 = 0; u32 = u32;
		
			CCodedType<BOOL> _b_(0, 0); _b_ = _b_;
			CCodedType<INT8> _i8_(0, 0); _i8_ = _i8_;
			CCodedType<UINT8> _u8_(0, 0); _u8_ = _u8_;
			CCodedType<INT16> _i16_(0, 0); _i16_ = _i16_;
			CCodedType<UINT16> _u16_(0, 0); _u16_ = _u16_;
			CCodedType<INT32> _i32_(0, 0); _i32_ = _i32_;
			CCodedType<UINT32> _u32_(0, 0); _u32_ = _u32_;
		
			// Do checks w.r.t. the primitive C++ types implemented by the C++ compiler
			TYPE_SIZE_ASSERT(INT8, != , INT16);
			TYPE_SIZE_ASSERT(INT16, != , INT32);
			TYPE_SIZE_ASSERT(INT32, != , INT64);
			TYPE_SIZE_ASSERT(INT32, == , 4);
		
			TYPE_SIZE_ASSERT(UINT8, != , UINT16);
			TYPE_SIZE_ASSERT(UINT16, != , UINT32);
			TYPE_SIZE_ASSERT(UINT32, != , INT64);
			TYPE_SIZE_ASSERT(UINT32, == , 4);
		
			// Compare implicit type conversions performed by C++ compiler with thhe coded type system
			TYPE_SYSTEM_ASSERT_UNARY(-, i8, INT32);
			TYPE_SYSTEM_ASSERT_UNARY(-, i16, INT32);
			TYPE_SYSTEM_ASSERT_UNARY(-, i32, INT32);
		
			TYPE_SYSTEM_ASSERT(i8, +, i8, INT32);
			TYPE_SYSTEM_ASSERT(i16, +, i16, INT32);
			TYPE_SYSTEM_ASSERT(i32, +, i32, INT32);
		
			TYPE_SYSTEM_ASSERT(u8, +, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, +, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, +, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(i8, -, i8, INT32);
			TYPE_SYSTEM_ASSERT(i16, -, i16, INT32);
			TYPE_SYSTEM_ASSERT(i32, -, i32, INT32);
		
			TYPE_SYSTEM_ASSERT(u8, -, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, -, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, -, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(i8, *, i8, INT32);
			TYPE_SYSTEM_ASSERT(i16, *, i16, INT32);
			TYPE_SYSTEM_ASSERT(i32, *, i32, INT32);
		
			TYPE_SYSTEM_ASSERT(u8, *, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, *, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, *, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(i8, / , i8, INT32);
			TYPE_SYSTEM_ASSERT(i16, / , i16, INT32);
			TYPE_SYSTEM_ASSERT(i32, / , i32, INT32);
		
			TYPE_SYSTEM_ASSERT(u8, / , u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, / , u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, / , u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(i8, %, i8, INT32);
			TYPE_SYSTEM_ASSERT(i16, %, i16, INT32);
			TYPE_SYSTEM_ASSERT(i32, %, i32, INT32);
		
			TYPE_SYSTEM_ASSERT(u8, %, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, %, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, %, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT_UNARY(~, u8, INT32);
			TYPE_SYSTEM_ASSERT_UNARY(~, u16, INT32);
			TYPE_SYSTEM_ASSERT_UNARY(~, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(u8, &, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, &, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, &, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(u8, | , u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, | , u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, | , u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(u8, ^, u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, ^, u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, ^, u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(u8, << , u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, << , u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, << , u32, UINT32);
		
			TYPE_SYSTEM_ASSERT(u8, >> , u8, INT32);
			TYPE_SYSTEM_ASSERT(u16, >> , u16, INT32);
			TYPE_SYSTEM_ASSERT(u32, >> , u32, UINT32);
		
			TYPE_SYSTEM_ASSERT_UNARY(!, b, BOOL);
			TYPE_SYSTEM_ASSERT(b, &&, b, BOOL);
			TYPE_SYSTEM_ASSERT(b, || , b, BOOL);
			TYPE_SYSTEM_ASSERT(b, != , b, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, == , i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, == , i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, == , i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, == , u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, == , u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, == , u32, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, != , i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, != , i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, != , i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, != , u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, != , u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, != , u32, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, <= , i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, <= , i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, <= , i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, <= , u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, <= , u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, <= , u32, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, >= , i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, >= , i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, >= , i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, >= , u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, >= , u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, >= , u32, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, <, i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, <, i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, <, i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, <, u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, <, u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, <, u32, BOOL);
		
			TYPE_SYSTEM_ASSERT(i8, >, i8, BOOL);
			TYPE_SYSTEM_ASSERT(i16, >, i16, BOOL);
			TYPE_SYSTEM_ASSERT(i32, >, i32, BOOL);
		
			TYPE_SYSTEM_ASSERT(u8, >, u8, BOOL);
			TYPE_SYSTEM_ASSERT(u16, >, u16, BOOL);
			TYPE_SYSTEM_ASSERT(u32, >, u32, BOOL);
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<INT8> CCodedType<INT8>::SafeIncrement()
		{ /* Safe implementation of post increment for INT8 with cast back to INT8. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<INT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeAddition_CC1(COID_SAFE_ADDITION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToInt8_CC1(COID_SAFE_INT32_TO_INT8 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeAddition_CC2(COID_SAFE_ADDITION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToInt8_CC2(COID_SAFE_INT32_TO_INT8 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT8> CCodedType<UINT8>::SafeIncrement()
		{ /* Safe implementation of post increment for UINT8 with cast back to UINT8. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<UINT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeAddition_CC1(COID_SAFE_ADDITION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToUInt8_CC1(COID_SAFE_INT32_TO_UINT8 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeAddition_CC2(COID_SAFE_ADDITION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToUInt8_CC2(COID_SAFE_INT32_TO_UINT8 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<INT16> CCodedType<INT16>::SafeIncrement()
		{ /* Safe implementation of post increment for INT16 with cast back to INT16. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<INT16> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeAddition_CC1(COID_SAFE_ADDITION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToInt16_CC1(COID_SAFE_INT32_TO_INT16 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeAddition_CC2(COID_SAFE_ADDITION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToInt16_CC2(COID_SAFE_INT32_TO_INT16 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT16> CCodedType<UINT16>::SafeIncrement()
		{ /* Safe implementation of post increment for UINT16 with cast back to UINT16. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<UINT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeAddition_CC1(COID_SAFE_ADDITION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToUInt16_CC1(COID_SAFE_INT32_TO_UINT16 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeAddition_CC2(COID_SAFE_ADDITION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToUInt16_CC2(COID_SAFE_INT32_TO_UINT16 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<INT8> CCodedType<INT8>::SafeDecrement()
		{ /* Safe implementation of post increment for INT8 with cast back to INT8. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<INT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeSubtraction_CC1(COID_SAFE_SUBTRACTION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToInt8_CC1(COID_SAFE_INT32_TO_INT8 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeSubtraction_CC2(COID_SAFE_SUBTRACTION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToInt8_CC2(COID_SAFE_INT32_TO_INT8 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT8> CCodedType<UINT8>::SafeDecrement()
		{ /* Safe implementation of post increment for UINT8 with cast back to UINT8. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<UINT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeSubtraction_CC1(COID_SAFE_SUBTRACTION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToUInt8_CC1(COID_SAFE_INT32_TO_UINT8 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeSubtraction_CC2(COID_SAFE_SUBTRACTION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToUInt8_CC2(COID_SAFE_INT32_TO_UINT8 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<INT16> CCodedType<INT16>::SafeDecrement()
		{ /* Safe implementation of post increment for INT16 with cast back to INT16. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<INT16> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeSubtraction_CC1(COID_SAFE_SUBTRACTION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToInt16_CC1(COID_SAFE_INT32_TO_INT16 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeSubtraction_CC2(COID_SAFE_SUBTRACTION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToInt16_CC2(COID_SAFE_INT32_TO_INT16 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT16> CCodedType<UINT16>::SafeDecrement()
		{ /* Safe implementation of post increment for UINT16 with cast back to UINT16. */
			ASSERT_INTEGRAL_OPERANDS(""'++' operator"", T1, T1);
			ASSERT_NON_BOOLEAN_OPERANDS(""'++' operator"", T1, T1);
			CCodedType<UINT8> r;
			switch (currCcId)
			{ /* Perform coded operation according to current coded channel. */
			case CcId1: /* Coded channel 1 */
				r.mCc1 = gCodingHandler->SafeSubtraction_CC1(COID_SAFE_SUBTRACTION + this->mCc1, 85399 /* CC1: 1 */);
				r.mCc1 = gCodingHandler->SafeCastInt32ToUInt16_CC1(COID_SAFE_INT32_TO_UINT16 + r.mCc1);
				return r;
				break;
			case CcId2: /* Coded channel 2 */
				r.mCc2 = gCodingHandler->SafeSubtraction_CC2(COID_SAFE_SUBTRACTION + this->mCc2, -85402 /* CC2: 1 */);
				r.mCc2 = gCodingHandler->SafeCastInt32ToUInt16_CC2(COID_SAFE_INT32_TO_UINT16 + r.mCc2);
				return r;
				break;
			default: /* Defensive: Must not happen! */
				assert(false);
			}
			return *this/*Unreachable!*/;
		}
		
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT32> CCodedType<UINT32>::SafeIncrement()
		{ /* Safe implementation of post increment of UINT32 with wrap around. */
			return INCU32(*this);
		}
		/* This is required outside to specialize the argumentless members according to the template type */
		inline CCodedType<UINT32> CCodedType<UINT32>::SafeDecrement()
		{ /* Safe implementation of post decrement of UINT32 with wrap around. */
			return DECU32(*this);
		}
		
		#if !defined(FLOAT_LIB_MODULE) && !defined(HELPER_LIB_MODULE)
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Floating-point specific specialization of the CCodedType template class
		/////////////////////////////////////////////////////////////////
		template <>
		class CCodedType<FLOAT32>
		{
		public:
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Coded data and constructors
			/////////////////////////////////////////////////////////////
			/* Coded channel data. */
			INT64 mCc1, mCc2;
		
			/* Default constructor for uninitialized variables. */
			CCodedType()
			{
			}
		
			/* Constructor for initialized variables with coded values (e.g. transformed constant literals). */
			CCodedType(INT64 Cc1, INT64 Cc2)
			{ 
				/* Must be already coded values! */
				mCc1 = Cc1;
				mCc2 = Cc2;
			}
			/* Overloaded copy constructor T1->T1 (so far we just need the default behavior; thus it is commented out) */
			//CCodedType<T1>(const CCodedType<T1>& source)
			//{
			//	mCc1 = source.mCc1;
			//	mCc2 = source.mCc2;
			//}
		
			/* Returns the coded value of the current channel for unsafe comparison (needed for control structure conditions in order to evaluate to an uncoded true/false). */
			inline INT64 Value()
			{ /* Select coded data of the current channel. */
				switch (currCcId)
				{
				case CcId1: /* Coded channel 1 */
					return mCc1;
				case CcId2: /* Coded channel 2 */
					return mCc2;
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				return 0; /* Unreachable! */
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Assignment operator overloading for the case FLOAT32 = FLOAT32
			////////////////////////////////////////////////////////////////////////////////////////////////
			inline CCodedType<FLOAT32>& operator = (const CCodedType<FLOAT32> &rhs)
			{
				switch (currCcId) \
				{ /* Perform coded operation according to current coded channel. */
				case CcId1: /* Coded channel 1 */
					this->mCc1 = gCodingHandler->SafeAssignment_CC1(COID_SAFE_ASSIGNMENT + rhs.mCc1, &(this->mCc1));
					break;
				case CcId2: /* Coded channel 2 */
					this->mCc2 = gCodingHandler->SafeAssignment_CC2(COID_SAFE_ASSIGNMENT + rhs.mCc2, &(this->mCc2));
					break;
				default:
		
					assert(false); /* Defensive: Must not happen! */
				}
				return *this;
			}
		
			///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
			/// Type conversion operator (): implicit (restricted), explicit -> T2::Convert(T1)
			////////////////////////////////////////////////////////////////////////////////////////////////
			template<typename T2>
			static inline CCodedType<FLOAT32> Convert(const CCodedType<T2> &rhs)
			{
				ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
				// FLOAT32 to FLOAT32 is the only case that can occur here, invoked by AUTO_CAST, for which we do not need to take any action.
				return CCodedType<FLOAT32>(rhs.mCc1, rhs.mCc2);
			}
		
		};
		
		///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Binary arithmetic operators for floating point type: +, -, *, /
		///////////////////////////////////////////////////////////
		static inline CCodedType<FLOAT32> operator - (CCodedType<FLOAT32> &rhs)
		{
			CCodedType<UINT32> _x(rhs.mCc1, rhs.mCc2);
			CCodedType<UINT32> _r = _FloatLib_._NEGF32_(_x);
			return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
		}
		template <typename T2>
		static inline CCodedType<FLOAT32> operator + (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			CCodedType<UINT32> _r = _FloatLib_._ADDF32_(_xa, _xb);
			return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
		}
		template <typename T2>
		static inline CCodedType<FLOAT32> operator - (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			CCodedType<UINT32> _r = _FloatLib_._SUBF32_(_xa, _xb);
			return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
		}
		template <typename T2>
		static inline CCodedType<FLOAT32> operator * (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			CCodedType<UINT32> _r = _FloatLib_._MULF32_(_xa, _xb);
			return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
		}
		template <typename T2>
		static inline CCodedType<FLOAT32> operator / (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			CCodedType<UINT32> _r = _FloatLib_._DIVF32_(_xa, _xb);
			return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
		}
		
		///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Binary compare/relational operators for floating point type: ==, !=, <, >, <=, >=
		///////////////////////////////////////////////////////////
		template <typename T2>
		static inline CCodedType<BOOL> operator == (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CEQF32_(_xa, _xb);
		}
		template <typename T2>
		static inline CCodedType<BOOL> operator != (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CNEF32_(_xa, _xb);
		}
		template <typename T2>
		static inline CCodedType<BOOL> operator < (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CLTF32_(_xa, _xb);
		}
		template <typename T2>
		static inline CCodedType<BOOL> operator > (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CGTF32_(_xa, _xb);
		}
		template <typename T2>
		static inline CCodedType<BOOL> operator <= (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CLEF32_(_xa, _xb);
		}
		template <typename T2>
		static inline CCodedType<BOOL> operator >= (CCodedType<FLOAT32> &lhs, CCodedType<T2> &rhs)
		{
			ASSERT_NO_MIXED_FLOATING_POINT_WITH_NON_FLOATING_POINT(FLOAT32, T2);
			CCodedType<UINT32> _xa(lhs.mCc1, lhs.mCc2), _xb(rhs.mCc1, rhs.mCc2);
			return _FloatLib_._CGEF32_(_xa, _xb);
		}
		#endif
		
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		/// Template class implementing coded arrays as objects
		/////////////////////////////////////////////////////////////////
		#include <vector>
		template <typename T, INT64  N, INT64 K = 1, INT64 L = 1>
		union CCodedLUT
		{
			//!< Member holding space for coded data of N+1 elements with type T (+1 is required for coded indexing)
			INT64 raw[((N + 1) * sizeof(T)) / sizeof(INT64)]; // Provides static initialization of data with flat INT64 literals
			T data[N + 1];
		
			//! Static array member to query number of elements as a coded signed integer value
			CCodedType<INT32> _COUNTI32_() { return CCodedType<INT32>(_<char[N*K*L]>(), __<char[N*K*L]>()); }
		
			//! Static array members to query size of dimensions as signed integer value
			CCodedType<INT32> _DIM1I32_() { return CCodedType<INT32>(_<char[N]>(), __<char[N]>()); }
			CCodedType<INT32> _DIM2I32_() { return CCodedType<INT32>(_<char[K]>(), __<char[K]>()); }
			CCodedType<INT32> _DIM3I32_() { return CCodedType<INT32>(_<char[L]>(), __<char[L]>()); }
		
			//! C-like access with native subscript operator
			template <typename T2>
			T& operator [] (CCodedType<T2> &idx)
			{
				ASSERT_INDEX_IS_INTEGRAL(T2);
				switch (currCcId)
				{
				case CcId1: /* Coded channel 1 */
					return *((T*)(gCodingHandler->SafeAddressComputation_CC1((UINT64)data, COID_SAFE_ADDRESS_COMPUTATION + _<char[sizeof(T) / 2]>(), idx.mCc1, _<char[N - 1]>())));
				case CcId2: /* Coded channel 2 */
					return *((T*)(gCodingHandler->SafeAddressComputation_CC2(((UINT64)data) + sizeof(*this), COID_SAFE_ADDRESS_COMPUTATION + __<char[sizeof(T) / 2]>(), idx.mCc2, __<char[N - 1]>())));
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				// We cannot reach here!
				return data[0];
			}
		
		};
		template <typename T, INT64  N, INT64 K = 1, INT64 L = 1>
		struct CCodedArray
		{
			//!< Member holding space for coded data of N+1 elements with type T (+1 is required for coded indexing)
			T data[N + 1];
		
			//! Arrays require the default constructor for variable declaration
			CCodedArray()
			{
			};
		
			//! Static array member to query number of elements as a coded signed integer value
			CCodedType<INT32> _COUNTI32_() { return CCodedType<INT32>(_<char[N*K*L]>(), __<char[N*K*L]>()); }
		
			//! Static array members to query size of dimensions as signed integer value
			CCodedType<INT32> _DIM1I32_() { return CCodedType<INT32>(_<char[N]>(), __<char[N]>()); }
			CCodedType<INT32> _DIM2I32_() { return CCodedType<INT32>(_<char[K]>(), __<char[K]>()); }
			CCodedType<INT32> _DIM3I32_() { return CCodedType<INT32>(_<char[L]>(), __<char[L]>()); }
		
			//! C-like access with native subscript operator
			template <typename T2>
			T& operator [] (CCodedType<T2> &idx)
			{
				ASSERT_INDEX_IS_INTEGRAL(T2);
				switch (currCcId)
				{
				case CcId1: /* Coded channel 1 */
					return *((T*)(gCodingHandler->SafeAddressComputation_CC1((UINT64)data, COID_SAFE_ADDRESS_COMPUTATION + _<char[sizeof(T) / 2]>(), idx.mCc1, _<char[N - 1]>())));
				case CcId2: /* Coded channel 2 */
					return *((T*)(gCodingHandler->SafeAddressComputation_CC2(((UINT64)data) + sizeof(*this), COID_SAFE_ADDRESS_COMPUTATION + __<char[sizeof(T) / 2]>(), idx.mCc2, __<char[N - 1]>())));
				default: /* Defensive: Must not happen! */
					assert(false);
				}
				// We cannot reach here!
				return data[0];
			}
		
		};
		
		#define DEF_CODED_ARRAY_TYPE(atype, etype, n) \
			typedef CCodedArray<etype, n> atype;
		#define DEF_CODED_ARRAY_TYPE_2D(atype, etype, n, k) \
			typedef CCodedArray<CCodedArray<etype, k>, n, k> atype;
		#define DEF_CODED_ARRAY_TYPE_3D(atype, etype, n, k, l) \
			typedef CCodedArray<CCodedArray<CCodedArray<etype, l>, k, l>, n, k, l> atype;
		
		// This is required to avoid naming collisions in backend with MS SAL macros being
		// included by almost any standard header file (e.g. <type_traits>, assert.h)
		#undef __ATTR_SAL
		#undef _In_
		#undef _In_opt_
		#undef _In_z_
		#undef _In_opt_z_
		#undef _In_count_
		#undef _In_opt_count_
		#undef _In_bytecount_
		#undef _In_opt_bytecount_
		#undef _In_count_c_
		#undef _In_opt_count_c_
		#undef _In_bytecount_c_
		#undef _In_opt_bytecount_c_
		#undef _In_z_count_
		#undef _In_opt_z_count_
		#undef _In_z_bytecount_
		#undef _In_opt_z_bytecount_
		#undef _In_z_count_c_
		#undef _In_opt_z_count_c_
		#undef _In_z_bytecount_c_
		#undef _In_opt_z_bytecount_c_
		#undef _In_ptrdiff_count_
		#undef _In_opt_ptrdiff_count_
		#undef _In_count_x_
		#undef _In_opt_count_x_
		#undef _In_bytecount_x_
		#undef _In_opt_bytecount_x_
		#undef _Out_
		#undef _Out_opt_
		#undef _Out_cap_
		#undef _Out_opt_cap_
		#undef _Out_bytecap_
		#undef _Out_opt_bytecap_
		#undef _Out_cap_c_
		#undef _Out_opt_cap_c_
		#undef _Out_bytecap_c_
		#undef _Out_opt_bytecap_c_
		#undef _Out_cap_m_
		#undef _Out_opt_cap_m_
		#undef _Out_z_cap_m_
		#undef _Out_opt_z_cap_m_
		#undef _Out_ptrdiff_cap_
		#undef _Out_opt_ptrdiff_cap_
		#undef _Out_cap_x_
		#undef _Out_opt_cap_x_
		#undef _Out_bytecap_x_
		#undef _Out_opt_bytecap_x_
		#undef _Out_z_cap_
		#undef _Out_opt_z_cap_
		#undef _Out_z_bytecap_
		#undef _Out_opt_z_bytecap_
		#undef _Out_z_cap_c_
		#undef _Out_opt_z_cap_c_
		#undef _Out_z_bytecap_c_
		#undef _Out_opt_z_bytecap_c_
		#undef _Out_z_cap_x_
		#undef _Out_opt_z_cap_x_
		#undef _Out_z_bytecap_x_
		#undef _Out_opt_z_bytecap_x_
		#undef _Out_cap_post_count_
		#undef _Out_opt_cap_post_count_
		#undef _Out_bytecap_post_bytecount_
		#undef _Out_opt_bytecap_post_bytecount_
		#undef _Out_z_cap_post_count_
		#undef _Out_opt_z_cap_post_count_
		#undef _Out_z_bytecap_post_bytecount_
		#undef _Out_opt_z_bytecap_post_bytecount_
		#undef _Out_capcount_
		#undef _Out_opt_capcount_
		#undef _Out_bytecapcount_
		#undef _Out_opt_bytecapcount_
		#undef _Out_capcount_x_
		#undef _Out_opt_capcount_x_
		#undef _Out_bytecapcount_x_
		#undef _Out_opt_bytecapcount_x_
		#undef _Out_z_capcount_
		#undef _Out_opt_z_capcount_
		#undef _Out_z_bytecapcount_
		#undef _Out_opt_z_bytecapcount_
		#undef _Inout_
		#undef _Inout_opt_
		#undef _Inout_z_
		#undef _Inout_opt_z_
		#undef _Inout_count_
		#undef _Inout_opt_count_
		#undef _Inout_bytecount_
		#undef _Inout_opt_bytecount_
		#undef _Inout_count_c_
		#undef _Inout_opt_count_c_
		#undef _Inout_bytecount_c_
		#undef _Inout_opt_bytecount_c_
		#undef _Inout_z_count_
		#undef _Inout_opt_z_count_
		#undef _Inout_z_bytecount_
		#undef _Inout_opt_z_bytecount_
		#undef _Inout_z_count_c_
		#undef _Inout_opt_z_count_c_
		#undef _Inout_z_bytecount_c_
		#undef _Inout_opt_z_bytecount_c_
		#undef _Inout_ptrdiff_count_
		#undef _Inout_opt_ptrdiff_count_
		#undef _Inout_count_x_
		#undef _Inout_opt_count_x_
		#undef _Inout_bytecount_x_
		#undef _Inout_opt_bytecount_x_
		#undef _Inout_cap_
		#undef _Inout_opt_cap_
		#undef _Inout_bytecap_
		#undef _Inout_opt_bytecap_
		#undef _Inout_cap_c_
		#undef _Inout_opt_cap_c_
		#undef _Inout_bytecap_c_
		#undef _Inout_opt_bytecap_c_
		#undef _Inout_cap_x_
		#undef _Inout_opt_cap_x_
		#undef _Inout_bytecap_x_
		#undef _Inout_opt_bytecap_x_
		#undef _Inout_z_cap_
		#undef _Inout_opt_z_cap_
		#undef _Inout_z_bytecap_
		#undef _Inout_opt_z_bytecap_
		#undef _Inout_z_cap_c_
		#undef _Inout_opt_z_cap_c_
		#undef _Inout_z_bytecap_c_
		#undef _Inout_opt_z_bytecap_c_
		#undef _Inout_z_cap_x_
		#undef _Inout_opt_z_cap_x_
		#undef _Inout_z_bytecap_x_
		#undef _Inout_opt_z_bytecap_x_
		#undef _Ret_
		#undef _Ret_opt_
		#undef _Deref_out_
		#undef _Deref_out_opt_
		#undef _Deref_opt_out_
		#undef _Deref_opt_out_opt_
		#undef _Deref_out_z_
		#undef _Deref_out_opt_z_
		#undef _Deref_opt_out_z_
		#undef _Deref_opt_out_opt_z_
		#undef _Check_return_
		#undef _Printf_format_string_
		#undef _Scanf_format_string_
		#undef _Scanf_s_format_string_
		#undef _FormatMessage_format_string_
		#undef _Success_
		#undef _In_bound_
		#undef _Out_bound_
		#undef _Ret_bound_
		#undef _Deref_in_bound_
		#undef _Deref_out_bound_
		#undef _Deref_inout_bound_
		#undef _Deref_ret_bound_
		#undef _In_range_
		#undef _Out_range_
		#undef _Ret_range_
		#undef _Deref_in_range_
		#undef _Deref_out_range_
		#undef _Deref_ret_range_
		#undef _Pre_z_
		#undef _Pre_opt_z_
		#undef _Pre_cap_
		#undef _Pre_opt_cap_
		#undef _Pre_bytecap_
		#undef _Pre_opt_bytecap_
		#undef _Pre_cap_c_
		#undef _Pre_opt_cap_c_
		#undef _Pre_bytecap_c_
		#undef _Pre_opt_bytecap_c_
		#undef _Pre_cap_m_
		#undef _Pre_opt_cap_m_
		#undef _Pre_cap_for_
		#undef _Pre_opt_cap_for_
		#undef _Pre_cap_x_
		#undef _Pre_opt_cap_x_
		#undef _Pre_bytecap_x_
		#undef _Pre_opt_bytecap_x_
		#undef _Pre_ptrdiff_cap_
		#undef _Pre_opt_ptrdiff_cap_
		#undef _Pre_z_cap_
		#undef _Pre_opt_z_cap_
		#undef _Pre_z_bytecap_
		#undef _Pre_opt_z_bytecap_
		#undef _Pre_z_cap_c_
		#undef _Pre_opt_z_cap_c_
		#undef _Pre_z_bytecap_c_
		#undef _Pre_opt_z_bytecap_c_
		#undef _Pre_z_cap_x_
		#undef _Pre_opt_z_cap_x_
		#undef _Pre_z_bytecap_x_
		#undef _Pre_opt_z_bytecap_x_
		#undef _Pre_valid_cap_
		#undef _Pre_opt_valid_cap_
		#undef _Pre_valid_bytecap_
		#undef _Pre_opt_valid_bytecap_
		#undef _Pre_valid_cap_c_
		#undef _Pre_opt_valid_cap_c_
		#undef _Pre_valid_bytecap_c_
		#undef _Pre_opt_valid_bytecap_c_
		#undef _Pre_valid_cap_x_
		#undef _Pre_opt_valid_cap_x_
		#undef _Pre_valid_bytecap_x_
		#undef _Pre_opt_valid_bytecap_x_
		#undef _Pre_count_
		#undef _Pre_opt_count_
		#undef _Pre_bytecount_
		#undef _Pre_opt_bytecount_
		#undef _Pre_count_c_
		#undef _Pre_opt_count_c_
		#undef _Pre_bytecount_c_
		#undef _Pre_opt_bytecount_c_
		#undef _Pre_count_x_
		#undef _Pre_opt_count_x_
		#undef _Pre_bytecount_x_
		#undef _Pre_opt_bytecount_x_
		#undef _Pre_ptrdiff_count_
		#undef _Pre_opt_ptrdiff_count_
		#undef _Pre_valid_
		#undef _Pre_opt_valid_
		#undef _Pre_invalid_
		#undef _Pre_notnull_
		#undef _Pre_maybenull_
		#undef _Pre_null_
		#undef _Pre_readonly_
		#undef _Pre_writeonly_
		#undef _Post_z_
		#undef _Post_maybez_
		#undef _Post_cap_
		#undef _Post_bytecap_
		#undef _Post_count_
		#undef _Post_bytecount_
		#undef _Post_count_c_
		#undef _Post_bytecount_c_
		#undef _Post_count_x_
		#undef _Post_bytecount_x_
		#undef _Post_z_count_
		#undef _Post_z_bytecount_
		#undef _Post_z_count_c_
		#undef _Post_z_bytecount_c_
		#undef _Post_z_count_x_
		#undef _Post_z_bytecount_x_
		#undef _Post_ptr_invalid_
		#undef _Post_valid_
		#undef _Post_invalid_
		#undef _Post_notnull_
		#undef _Ret_z_
		#undef _Ret_opt_z_
		#undef _Ret_cap_
		#undef _Ret_opt_cap_
		#undef _Ret_bytecap_
		#undef _Ret_opt_bytecap_
		#undef _Ret_cap_c_
		#undef _Ret_opt_cap_c_
		#undef _Ret_bytecap_c_
		#undef _Ret_opt_bytecap_c_
		#undef _Ret_cap_x_
		#undef _Ret_opt_cap_x_
		#undef _Ret_bytecap_x_
		#undef _Ret_opt_bytecap_x_
		#undef _Ret_z_cap_
		#undef _Ret_opt_z_cap_
		#undef _Ret_z_bytecap_
		#undef _Ret_opt_z_bytecap_
		#undef _Ret_count_
		#undef _Ret_opt_count_
		#undef _Ret_bytecount_
		#undef _Ret_opt_bytecount_
		#undef _Ret_count_c_
		#undef _Ret_opt_count_c_
		#undef _Ret_bytecount_c_
		#undef _Ret_opt_bytecount_c_
		#undef _Ret_count_x_
		#undef _Ret_opt_count_x_
		#undef _Ret_bytecount_x_
		#undef _Ret_opt_bytecount_x_
		#undef _Ret_z_count_
		#undef _Ret_opt_z_count_
		#undef _Ret_z_bytecount_
		#undef _Ret_opt_z_bytecount_
		#undef _Ret_valid_
		#undef _Ret_opt_valid_
		#undef _Ret_notnull_
		#undef _Ret_maybenull_
		#undef _Ret_null_
		#undef _Deref_pre_z_
		#undef _Deref_pre_opt_z_
		#undef _Deref_pre_cap_
		#undef _Deref_pre_opt_cap_
		#undef _Deref_pre_bytecap_
		#undef _Deref_pre_opt_bytecap_
		#undef _Deref_pre_cap_c_
		#undef _Deref_pre_opt_cap_c_
		#undef _Deref_pre_bytecap_c_
		#undef _Deref_pre_opt_bytecap_c_
		#undef _Deref_pre_cap_x_
		#undef _Deref_pre_opt_cap_x_
		#undef _Deref_pre_bytecap_x_
		#undef _Deref_pre_opt_bytecap_x_
		#undef _Deref_pre_z_cap_
		#undef _Deref_pre_opt_z_cap_
		#undef _Deref_pre_z_bytecap_
		#undef _Deref_pre_opt_z_bytecap_
		#undef _Deref_pre_z_cap_c_
		#undef _Deref_pre_opt_z_cap_c_
		#undef _Deref_pre_z_bytecap_c_
		#undef _Deref_pre_opt_z_bytecap_c_
		#undef _Deref_pre_z_cap_x_
		#undef _Deref_pre_opt_z_cap_x_
		#undef _Deref_pre_z_bytecap_x_
		#undef _Deref_pre_opt_z_bytecap_x_
		#undef _Deref_pre_valid_cap_
		#undef _Deref_pre_opt_valid_cap_
		#undef _Deref_pre_valid_bytecap_
		#undef _Deref_pre_opt_valid_bytecap_
		#undef _Deref_pre_valid_cap_c_
		#undef _Deref_pre_opt_valid_cap_c_
		#undef _Deref_pre_valid_bytecap_c_
		#undef _Deref_pre_opt_valid_bytecap_c_
		#undef _Deref_pre_valid_cap_x_
		#undef _Deref_pre_opt_valid_cap_x_
		#undef _Deref_pre_valid_bytecap_x_
		#undef _Deref_pre_opt_valid_bytecap_x_
		#undef _Deref_pre_count_
		#undef _Deref_pre_opt_count_
		#undef _Deref_pre_bytecount_
		#undef _Deref_pre_opt_bytecount_
		#undef _Deref_pre_count_c_
		#undef _Deref_pre_opt_count_c_
		#undef _Deref_pre_bytecount_c_
		#undef _Deref_pre_opt_bytecount_c_
		#undef _Deref_pre_count_x_
		#undef _Deref_pre_opt_count_x_
		#undef _Deref_pre_bytecount_x_
		#undef _Deref_pre_opt_bytecount_x_
		#undef _Deref_pre_valid_
		#undef _Deref_pre_opt_valid_
		#undef _Deref_pre_invalid_
		#undef _Deref_pre_notnull_
		#undef _Deref_pre_maybenull_
		#undef _Deref_pre_null_
		#undef _Deref_pre_readonly_
		#undef _Deref_pre_writeonly_
		#undef _Deref_post_z_
		#undef _Deref_post_opt_z_
		#undef _Deref_post_cap_
		#undef _Deref_post_opt_cap_
		#undef _Deref_post_bytecap_
		#undef _Deref_post_opt_bytecap_
		#undef _Deref_post_cap_c_
		#undef _Deref_post_opt_cap_c_
		#undef _Deref_post_bytecap_c_
		#undef _Deref_post_opt_bytecap_c_
		#undef _Deref_post_cap_x_
		#undef _Deref_post_opt_cap_x_
		#undef _Deref_post_bytecap_x_
		#undef _Deref_post_opt_bytecap_x_
		#undef _Deref_post_z_cap_
		#undef _Deref_post_opt_z_cap_
		#undef _Deref_post_z_bytecap_
		#undef _Deref_post_opt_z_bytecap_
		#undef _Deref_post_z_cap_c_
		#undef _Deref_post_opt_z_cap_c_
		#undef _Deref_post_z_bytecap_c_
		#undef _Deref_post_opt_z_bytecap_c_
		#undef _Deref_post_z_cap_x_
		#undef _Deref_post_opt_z_cap_x_
		#undef _Deref_post_z_bytecap_x_
		#undef _Deref_post_opt_z_bytecap_x_
		#undef _Deref_post_valid_cap_
		#undef _Deref_post_opt_valid_cap_
		#undef _Deref_post_valid_bytecap_
		#undef _Deref_post_opt_valid_bytecap_
		#undef _Deref_post_valid_cap_c_
		#undef _Deref_post_opt_valid_cap_c_
		#undef _Deref_post_valid_bytecap_c_
		#undef _Deref_post_opt_valid_bytecap_c_
		#undef _Deref_post_valid_cap_x_
		#undef _Deref_post_opt_valid_cap_x_
		#undef _Deref_post_valid_bytecap_x_
		#undef _Deref_post_opt_valid_bytecap_x_
		#undef _Deref_post_count_
		#undef _Deref_post_opt_count_
		#undef _Deref_post_bytecount_
		#undef _Deref_post_opt_bytecount_
		#undef _Deref_post_count_c_
		#undef _Deref_post_opt_count_c_
		#undef _Deref_post_bytecount_c_
		#undef _Deref_post_opt_bytecount_c_
		#undef _Deref_post_count_x_
		#undef _Deref_post_opt_count_x_
		#undef _Deref_post_bytecount_x_
		#undef _Deref_post_opt_bytecount_x_
		#undef _Deref_post_valid_
		#undef _Deref_post_opt_valid_
		#undef _Deref_post_notnull_
		#undef _Deref_post_maybenull_
		#undef _Deref_post_null_
		#undef _Deref_ret_z_
		#undef _Deref_ret_opt_z_
		#undef _Deref2_pre_readonly_
		#undef _Prepost_z_
		#undef _Prepost_opt_z_
		#undef _Prepost_count_
		#undef _Prepost_opt_count_
		#undef _Prepost_bytecount_
		#undef _Prepost_opt_bytecount_
		#undef _Prepost_count_c_
		#undef _Prepost_opt_count_c_
		#undef _Prepost_bytecount_c_
		#undef _Prepost_opt_bytecount_c_
		#undef _Prepost_count_x_
		#undef _Prepost_opt_count_x_
		#undef _Prepost_bytecount_x_
		#undef _Prepost_opt_bytecount_x_
		#undef _Prepost_valid_
		#undef _Prepost_opt_valid_
		#undef _Deref_prepost_z_
		#undef _Deref_prepost_opt_z_
		#undef _Deref_prepost_cap_
		#undef _Deref_prepost_opt_cap_
		#undef _Deref_prepost_bytecap_
		#undef _Deref_prepost_opt_bytecap_
		#undef _Deref_prepost_cap_x_
		#undef _Deref_prepost_opt_cap_x_
		#undef _Deref_prepost_bytecap_x_
		#undef _Deref_prepost_opt_bytecap_x_
		#undef _Deref_prepost_z_cap_
		#undef _Deref_prepost_opt_z_cap_
		#undef _Deref_prepost_z_bytecap_
		#undef _Deref_prepost_opt_z_bytecap_
		#undef _Deref_prepost_valid_cap_
		#undef _Deref_prepost_opt_valid_cap_
		#undef _Deref_prepost_valid_bytecap_
		#undef _Deref_prepost_opt_valid_bytecap_
		#undef _Deref_prepost_valid_cap_x_
		#undef _Deref_prepost_opt_valid_cap_x_
		#undef _Deref_prepost_valid_bytecap_x_
		#undef _Deref_prepost_opt_valid_bytecap_x_
		#undef _Deref_prepost_count_
		#undef _Deref_prepost_opt_count_
		#undef _Deref_prepost_bytecount_
		#undef _Deref_prepost_opt_bytecount_
		#undef _Deref_prepost_count_x_
		#undef _Deref_prepost_opt_count_x_
		#undef _Deref_prepost_bytecount_x_
		#undef _Deref_prepost_opt_bytecount_x_
		#undef _Deref_prepost_valid_
		#undef _Deref_prepost_opt_valid_
		#undef _Deref_out_z_cap_c_
		#undef _Deref_inout_z_cap_c_
		#undef _Deref_out_z_bytecap_c_
		#undef _Deref_inout_z_bytecap_c_
		#undef _Deref_inout_z_
		#undef _Check_return_impl_
		#undef _Success_impl_
		#undef _Printf_format_string_impl_
		#undef _Scanf_format_string_impl_
		#undef _Scanf_s_format_string_impl_
		#undef _In_bound_impl_
		#undef _Out_bound_impl_
		#undef _Ret_bound_impl_
		#undef _Deref_in_bound_impl_
		#undef _Deref_out_bound_impl_
		#undef _Deref_ret_bound_impl_
		#undef _In_range_impl_
		#undef _Out_range_impl_
		#undef _Ret_range_impl_
		#undef _Deref_in_range_impl_
		#undef _Deref_out_range_impl_
		#undef _Deref_ret_range_impl_
		#undef _$valid
		#undef _$maybevalid
		#undef _$notvalid
		#undef _$null
		#undef _$maybenull
		#undef _$notnull
		#undef _$zterm
		#undef _$maybezterm
		#undef _$notzterm
		#undef _$readaccess
		#undef _$writeaccess
		#undef _$cap
		#undef _$cap_c
		#undef _$cap_for
		#undef _$cap_x
		#undef _$bytecap
		#undef _$bytecap_c
		#undef _$bytecap_x
		#undef _$mult
		#undef _$count
		#undef _$count_c
		#undef _$count_x
		#undef _$bytecount
		#undef _$bytecount_c
		#undef _$bytecount_x
		#undef _Pre1_impl_
		#undef _Pre2_impl_
		#undef _Pre3_impl_
		#undef _Post1_impl_
		#undef _Post2_impl_
		#undef _Post3_impl_
		#undef _Ret1_impl_
		#undef _Ret2_impl_
		#undef _Ret3_impl_
		#undef _Deref_pre1_impl_
		#undef _Deref_pre2_impl_
		#undef _Deref_pre3_impl_
		#undef _Deref_post1_impl_
		#undef _Deref_post2_impl_
		#undef _Deref_post3_impl_
		#undef _Deref_ret1_impl_
		#undef _Deref_ret2_impl_
		#undef _Deref_ret3_impl_
		#undef _Deref2_pre1_impl_
		#undef _Deref2_post1_impl_
		#undef _Deref2_ret1_impl_
		#undef _$SPECSTRIZE
		#undef _Check_return_impl
		#undef _Success_impl_
		#undef _Printf_format_string_impl_
		#undef _Scanf_format_string_impl_
		#undef _Scanf_s_format_string_impl_
		#undef _In_bound_impl_
		#undef _Out_bound_impl_
		#undef _Ret_bound_impl_
		#undef _Deref_in_bound_impl_
		#undef _Deref_out_bound_impl_
		#undef _Deref_ret_bound_impl_
		#undef _In_range_impl_
		#undef _Out_range_impl_
		#undef _Ret_range_impl_
		#undef _Deref_in_range_impl_
		#undef _Deref_out_range_impl_
		#undef _Deref_ret_range_impl_
		#undef _$valid
		#undef _$maybevalid
		#undef _$notvalid
		#undef _$null
		#undef _$maybenull
		#undef _$notnull
		#undef _$zterm
		#undef _$maybezterm
		#undef _$notzterm
		#undef _$readaccess
		#undef _$writeaccess
		#undef _$cap
		#undef _$cap_c
		#undef _$cap_for
		#undef _$cap_x
		#undef _$bytecap
		#undef _$bytecap_c
		#undef _$bytecap_x
		#undef _$mult
		#undef _$count
		#undef _$count_c
		#undef _$count_x
		#undef _$bytecount
		#undef _$bytecount_c
		#undef _$bytecount_x
		#undef _$pre
		#undef _$post
		#undef _$deref_pre
		#undef _$deref_post
		#undef _$bound
		#undef _$range
		#undef _Pre1_impl_
		#undef _Pre2_impl_
		#undef _Pre3_impl_
		#undef _Post1_impl_
		#undef _Post2_impl_
		#undef _Post3_impl_
		#undef _Ret1_impl_
		#undef _Ret2_impl_
		#undef _Ret3_impl_
		#undef _Deref_pre1_impl_
		#undef _Deref_pre2_impl_
		#undef _Deref_pre3_impl_
		#undef _Deref_post1_impl_
		#undef _Deref_post2_impl_
		#undef _Deref_post3_impl_
		#undef _Deref_ret1_impl_
		#undef _Deref_ret2_impl_
		#undef _Deref_ret3_impl_
		#undef _Deref2_pre1_impl_
		#undef _Deref2_post1_impl_
		#undef _Deref2_ret1_impl_
		#undef _Check_return_impl_
		#undef _Success_impl_
		#undef _Printf_format_string_impl_
		#undef _Scanf_format_string_impl_
		#undef _Scanf_s_format_string_impl_
		#undef _In_bound_impl_
		#undef _Out_bound_impl_
		#undef _Ret_bound_impl_
		#undef _Deref_in_bound_impl_
		#undef _Deref_out_bound_impl_
		#undef _Deref_ret_bound_impl_
		#undef _In_range_impl_
		#undef _Out_range_impl_
		#undef _Ret_range_impl_
		#undef _Deref_in_range_impl_
		#undef _Deref_out_range_impl_
		#undef _Deref_ret_range_impl_
		#undef _Pre1_impl_
		#undef _Pre2_impl_
		#undef _Pre3_impl_
		#undef _Post1_impl_
		#undef _Post2_impl_
		#undef _Post3_impl_
		#undef _Ret1_impl_
		#undef _Ret2_impl_
		#undef _Ret3_impl_
		#undef _Deref_pre1_impl_
		#undef _Deref_pre2_impl_
		#undef _Deref_pre3_impl_
		#undef _Deref_post1_impl_
		#undef _Deref_post2_impl_
		#undef _Deref_post3_impl_
		#undef _Deref_ret1_impl_
		#undef _Deref_ret2_impl_
		#undef _Deref_ret3_impl_
		#undef _Deref2_pre1_impl_
		#undef _Deref2_post1_impl_
		#undef _Deref2_ret1_impl_
		#undef _Check_return_impl_
		#undef _Success_impl_
		#undef _Printf_format_string_impl_
		#undef _Scanf_format_string_impl_
		#undef _Scanf_s_format_string_impl_
		#undef _In_bound_impl_
		#undef _Out_bound_impl_
		#undef _Ret_bound_impl_
		#undef _Deref_in_bound_impl_
		#undef _Deref_out_bound_impl_
		#undef _Deref_ret_bound_impl_
		#undef _In_range_impl_
		#undef _Out_range_impl_
		#undef _Ret_range_impl_
		#undef _Deref_in_range_impl_
		#undef _Deref_out_range_impl_
		#undef _Deref_ret_range_impl_
		#undef _Pre1_impl_
		#undef _Pre2_impl_
		#undef _Pre3_impl_
		#undef _Post1_impl_
		#undef _Post2_impl_
		#undef _Post3_impl_
		#undef _Ret1_impl_
		#undef _Ret2_impl_
		#undef _Ret3_impl_
		#undef _Deref_pre1_impl_
		#undef _Deref_pre2_impl_
		#undef _Deref_pre3_impl_
		#undef _Deref_post1_impl_
		#undef _Deref_post2_impl_
		#undef _Deref_post3_impl_
		#undef _Deref_ret1_impl_
		#undef _Deref_ret2_impl_
		#undef _Deref_ret3_impl_
		#undef _Deref2_pre1_impl_
		#undef _Deref2_post1_impl_
		#undef _Deref2_ret1_impl_
		
		";
	}
}
