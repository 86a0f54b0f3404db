namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating {
    public class SafeModuleBaseUncodedTemplate {

		public static string FileContent => @"////////////////////////////////////////////////////////////////////////////////
//! \attention  This file was auto-generated for build. Do NOT edit manually!
//! \file       SafeModuleBase.h
//! \authors    TwinSAFE Editor
//! \copyright  Sample Controls Ltd., 1 Example Road, 00000 Sampleton
//! \brief      Header file containing Safety C module base for safe build
//! \details    This file is included when SAFE_BUILD is defined. For this,
//!             it needs to be generated on demand, as it shall not be visible
//!             in the non-safe user module frontend. It provides the safe 
//!             module base class, helper macros and FCS symbols to include
//!             the module for the uncoded compilation step of the EBP process.
////////////////////////////////////////////////////////////////////////////////
#pragma once

#include ""SafeModuleHelper.h""
#include ""ExtDepend.h""

#include <type_traits>

// Makes DLL export symbols visible with unmangled symbol names
#define DLL_EXPORT \
	extern ""C"" __declspec(dllexport)

// Define export callback function pointer symbols to be set by the safe runtime
typedef long long int INT64;
typedef VOID(__cdecl *__pAdsLoggerDebugTraceCallback_t)(const char* str, unsigned int type, VOID* expr);
typedef VOID(__cdecl *__pAdsLoggerBranchTraceCallback_t)(int id);
typedef VOID(__cdecl *__pAdsLoggerDebugAssertCallback_t)(const char* id, BOOL cond);
typedef VOID(__cdecl *__pAdsLoggerFailsafeAssertCallback_t)(const char* id, BOOL cond);
typedef VOID(__cdecl *__pRtMonitorEventLogCallback_t)(UINT32 cid, UINT32 gid, UINT32 eid, UINT32 par0, UINT32 par1);
typedef VOID(__cdecl *__pRtMonitorEventLogCodedCallback_t)(INT64 cid, INT64 gid, INT64 eid, INT64 par0, INT64 par1);
#if defined(HELPER_LIB_MODULE) || defined(FLOAT_LIB_MODULE) || defined(CEPHES_SINGLE_LIB_MODULE)
extern __pAdsLoggerDebugTraceCallback_t  __pAdsLoggerDebugTraceCallback__;
extern __pAdsLoggerBranchTraceCallback_t __pAdsLoggerBranchTraceCallback__;
extern __pAdsLoggerDebugAssertCallback_t __pAdsLoggerDebugAssertCallback__;
extern __pAdsLoggerFailsafeAssertCallback_t __pAdsLoggerFailsafeAssertCallback__;
extern __pRtMonitorEventLogCallback_t __pRtMonitorEventLogCallback__;
extern __pRtMonitorEventLogCodedCallback_t __pRtMonitorEventLogCodedCallback__;
#else
__pAdsLoggerDebugTraceCallback_t  __pAdsLoggerDebugTraceCallback__ = 0;
__pAdsLoggerBranchTraceCallback_t __pAdsLoggerBranchTraceCallback__ = 0;
__pAdsLoggerDebugAssertCallback_t __pAdsLoggerDebugAssertCallback__ = 0;
__pAdsLoggerFailsafeAssertCallback_t __pAdsLoggerFailsafeAssertCallback__ = 0;
__pRtMonitorEventLogCallback_t __pRtMonitorEventLogCallback__ = 0;
__pRtMonitorEventLogCodedCallback_t __pRtMonitorEventLogCodedCallback__ = 0;
DLL_EXPORT VOID SetCallbackFunctionPointer(__pAdsLoggerDebugTraceCallback_t debugtrace,
										   __pAdsLoggerBranchTraceCallback_t branchtrace,
										   __pAdsLoggerDebugAssertCallback_t debugassert,
										   __pAdsLoggerFailsafeAssertCallback_t failsafeassert,
										   __pRtMonitorEventLogCallback_t rtmeventlog = 0,
										   __pRtMonitorEventLogCodedCallback_t rtmeventlogcoded = 0)
{ 
	__pAdsLoggerDebugTraceCallback__ = debugtrace;
	__pAdsLoggerBranchTraceCallback__ = branchtrace;
	__pAdsLoggerDebugAssertCallback__ = debugassert;
	__pAdsLoggerFailsafeAssertCallback__ = failsafeassert;
	__pRtMonitorEventLogCallback__ = rtmeventlog;
	__pRtMonitorEventLogCodedCallback__ = rtmeventlogcoded;
}

// Disable constant condition expression warning due to type_traits
#pragma warning( push )
#pragma warning( disable : 4127 )
#pragma warning( disable : 4100 )
template <typename T>
VOID __pAdsLoggerDebugTraceCallbackStub__(const char* str, T type, VOID* expr)
{
	static_assert((std::is_integral<T>::value) || (std::is_same<float, T>:: value) || (std::is_same<T, FLOAT32>::value), ""DEBUG_TRACE(expr) statement supports primitive data type expressions only"");
	if (std::is_same<T, BOOL>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 0, expr);
	else if (std::is_same<T, INT8>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 1, expr);
	else if (std::is_same<T, UINT8>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 2, expr);
	else if (std::is_same<T, INT16>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 3, expr);
	else if (std::is_same<T, UINT16>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 4, expr);
	else if (std::is_same<T, INT32>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 5, expr);
	else if (std::is_same<T, UINT32>::value)
		(*__pAdsLoggerDebugTraceCallback__)(str, 6, expr);
	else if ((std::is_same<T, FLOAT32>::value) || (std::is_same<float, T>:: value))
		(*__pAdsLoggerDebugTraceCallback__)(str, 6, expr);
}
#pragma warning( pop )
#endif

// Preprocessor helper macro definitions as required for safe build 
#define DEBUG_TRACE(expr) \
	{ \
	  __pragma(warning(push)); \
	  __pragma(warning(disable : 4456)); \
	  __pragma(warning(disable : 4458)); \
	  __pragma(warning(disable : 4459)); \
	  auto _tmp_automatic_referenceable_variale_for_debug_trace = expr; \
	  __pragma(warning(pop)); \
	  if (0 != __pAdsLoggerDebugTraceCallback__) \
		__pAdsLoggerDebugTraceCallbackStub__(#expr, _tmp_automatic_referenceable_variale_for_debug_trace, (VOID*)( &_tmp_automatic_referenceable_variale_for_debug_trace ) ); \
	}
#define BRANCH_TRACE() \
	if (0 != __pAdsLoggerBranchTraceCallback__) \
		(*__pAdsLoggerBranchTraceCallback__)(__COUNTER__);
#define DEBUG_ASSERT(id, cond) \
	if (0 != __pAdsLoggerDebugAssertCallback__) \
		(*__pAdsLoggerDebugAssertCallback__)(#id, cond);
#define FAILSAFE_ASSERT(id, cond) \
	if (0 != __pAdsLoggerFailsafeAssertCallback__) \
		(*__pAdsLoggerFailsafeAssertCallback__)(#id, cond);
#define RTM_EVENT_LOG(cid, gid, eid, par0, par1) \
	if (0 != __pRtMonitorEventLogCallback__) \
		(*__pRtMonitorEventLogCallback__)(cid, gid, eid, par0, par1);

#define STATIC
#define PUBLIC \
	public
#define PRIVATE \
	public
#define NAMESPACE(name) \
	namespace name
#define SAFE_MODULE(name) \
	const char *CSafeModuleName = #name; \
	UINT32 SAFE_MODULE_H_FCS; \
	class C##name; \
	typedef C##name CSafeModule; \
	class C##name : public CSafeModuleBase
#define SAFE_MODULE_EXPORT() \
	public: \
	VOID SetInitOutputData(); \
	VOID SetInputData(VOID* sourceSafetyInput, long safetyInputLength, VOID* sourceStandardInput, long standardInputLength); \
	VOID SetOutputData(VOID* sourceSafetyOutput, long safetyOutputLength, VOID* sourceStandardOutput, long standardOutputLength); \
	VOID SetTSGData_f(VOID* tSGData_f, UINT32 TSGData_f_size); \
	VOID SetTSGDataInput_f(VOID *tSGData_f, UINT32 TSGData_f_size); \
	VOID SetTSGDataOutput_f(VOID *tSGData_f, UINT32 TSGData_f_size); \
	VOID SetSafeTimerValue_f(UINT16 safeTimerValue);

#define SAFE_MODULE_DEF(name) \
	namespace name { UINT32 SAFE_MODULE_CPP_FCS; } \
	namespace name

// External reference to CodingHandler version symbol
extern UINT32 TcSafetyPlcExtLibraryVersionID;

#if !defined(HELPER_LIB_MODULE) && !defined(FLOAT_LIB_MODULE) && !defined(CEPHES_SINGLE_LIB_MODULE)
#define SAFE_MODULE_DEF_EXPORT(name) \
	using namespace name; \
	CSafeModule gSafeModuleInst; \
	VOID CSafeModule::SetInitOutputData() \
	{ \
		__memset(&sSafetyOutputs, 0, sizeof(sSafetyOutputs)); \
		__memset(&sStandardOutputs, 0, sizeof(sStandardOutputs)); \
	} \
	VOID CSafeModule::SetInputData(VOID* sourceSafetyInput, long safetyInputLength, VOID* sourceStandardInput, long standardInputLength) \
	{ \
		if (safetyInputLength > 0) \
			__memcpy(&sSafetyInputs, sourceSafetyInput, sizeof(sSafetyInputs)); \
		if (standardInputLength > 0) \
			__memcpy(&sStandardInputs, sourceStandardInput, sizeof(sStandardInputs)); \
	} \
	VOID CSafeModule::SetOutputData(VOID* sourceSafetyOutput, long safetyOutputLength, VOID* sourceStandardOutput, long standardOutputLength) \
	{ \
		if (safetyOutputLength > 0) \
		{ \
			__memcpy(sourceSafetyOutput, &sSafetyOutputs, sizeof(sSafetyOutputs)); \
			__memset(&sSafetyOutputs, 0, sizeof(sSafetyOutputs)); \
		} \
		if (standardOutputLength > 0) \
			__memcpy(sourceStandardOutput, &sStandardOutputs, sizeof(sStandardOutputs)); \
	} \
	VOID CSafeModule::SetTSGData_f(VOID* , UINT32 ) \
	{ \
	} \
	VOID CSafeModule::SetTSGDataInput_f(VOID *tSGData_f, UINT32 TSGData_f_size) \
	{ \
		__memcpy(&sTSGData, tSGData_f, TSGData_f_size); \
	} \
	VOID CSafeModule::SetTSGDataOutput_f(VOID *tSGData_f, UINT32 TSGData_f_size) \
	{ \
		__memcpy(tSGData_f, &sTSGData, TSGData_f_size); \
	} \
	VOID CSafeModule::SetSafeTimerValue_f(UINT16 safeTimerValue) \
	{ \
		u16SafeTimer = safeTimerValue; \
	} \
	DLL_EXPORT UINT32 GetSafetyProjectFcs() \
	{ \
		return SAFETY_PROJECT_FCS; \
	} \
	DLL_EXPORT UINT32 GetHFileFcs() \
	{ \
		return SAFE_MODULE_H_FCS; \
	} \
	DLL_EXPORT UINT32 GetCppFileFcs() \
	{ \
		return SAFE_MODULE_CPP_FCS; \
	} \
	DLL_EXPORT const char * GetModuleName() \
	{ \
		return CSafeModuleName; \
	} \
	DLL_EXPORT CSafeModuleBase* GetSafeModule() \
	{ \
		gSafeModuleInst.u32Size = sizeof(CSafeModule); \
		CSafeModule* pSafeModuleInst = (CSafeModule*)(&gSafeModuleInst); \
		return (CSafeModuleBase*)pSafeModuleInst; \
	} \
	DLL_EXPORT UINT32 ValidateVersionID(UINT32 version) \
	{ \
		if (version != TcSafetyPlcExtLibraryVersionID) \
			return 0; \
		else \
			return version;\
	}
#else
	#define SAFE_MODULE_DEF_EXPORT(name) \
	using namespace name; \
	CSafeModule gSafeModuleInst; \
	VOID CSafeModule::SetInitOutputData() \
	{ \
		__memset(&sSafetyOutputs, 0, sizeof(sSafetyOutputs)); \
		__memset(&sStandardOutputs, 0, sizeof(sStandardOutputs)); \
	} \
	VOID CSafeModule::SetInputData(VOID* sourceSafetyInput, long safetyInputLength, VOID* sourceStandardInput, long standardInputLength) \
	{ \
		if (safetyInputLength > 0) \
			__memcpy(&sSafetyInputs, sourceSafetyInput, sizeof(sSafetyInputs)); \
		if (standardInputLength > 0) \
			__memcpy(&sStandardInputs, sourceStandardInput, sizeof(sStandardInputs)); \
	} \
	VOID CSafeModule::SetOutputData(VOID* sourceSafetyOutput, long safetyOutputLength, VOID* sourceStandardOutput, long standardOutputLength) \
	{ \
		if (safetyOutputLength > 0) \
		{ \
			__memcpy(sourceSafetyOutput, &sSafetyOutputs, sizeof(sSafetyOutputs)); \
			__memset(&sSafetyOutputs, 0, sizeof(sSafetyOutputs)); \
		} \
		if (standardOutputLength > 0) \
			__memcpy(sourceStandardOutput, &sStandardOutputs, sizeof(sStandardOutputs)); \
	} \
	VOID CSafeModule::SetTSGData_f(VOID* , UINT32 ) \
	{ \
	} \
	VOID CSafeModule::SetTSGDataInput_f(VOID *tSGData_f, UINT32 TSGData_f_size) \
	{ \
		__memcpy(&sTSGData, tSGData_f, TSGData_f_size); \
	} \
	VOID CSafeModule::SetTSGDataOutput_f(VOID *tSGData_f, UINT32 TSGData_f_size) \
	{ \
		__memcpy(tSGData_f, &sTSGData, TSGData_f_size); \
	} \
	VOID CSafeModule::SetSafeTimerValue_f( UINT16 safeTimerValue ) \
	{ \
		u16SafeTimer = safeTimerValue; \
	}
#endif


////////////////////////////////////////////////////////////////////////////////
//! \class      CSafeModuleBase
//! \brief      Abstract base class for all safe modules
//! \details    Defines interface of the exported module towards safety runtime
////////////////////////////////////////////////////////////////////////////////
class CSafeModuleBase
{
	public:
	//User accessible interface functions
	virtual VOID Init() = 0;
	virtual VOID InputUpdate() = 0;
	virtual VOID CycleUpdate() = 0;
	virtual VOID OutputUpdate() = 0;

	//Runtime accessible interface functions
	virtual VOID SetInitOutputData() = 0;
	virtual VOID SetInputData(VOID* sourceSafetyInput, long safetyInputLength, VOID* sourceStandardInput, long standardInputLength) = 0;
	virtual VOID SetOutputData(VOID* sourceSafetyOutput, long safetyOutputLength, VOID* sourceStandardOutput, long standardOutputLength) = 0;
	virtual VOID SetTSGData_f(VOID* tSGData_f, UINT32 TSGData_f_size) = 0;
	virtual VOID SetTSGDataInput_f(VOID *tSGData_f, UINT32 TSGData_f_size) = 0;
	virtual VOID SetTSGDataOutput_f(VOID *tSGData_f, UINT32 TSGData_f_size) = 0;
	virtual VOID SetSafeTimerValue_f( UINT16 safeTimerValue ) = 0;

	UINT32 u32Size;
	protected:
	VOID* pTSGData_f;
	UINT32 u32TSGData_f_size;
};


";
	}
}
