using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.Templating
{
    public class SafeModuleBaseCodedTemplate
    {
        public static string FileContent
        {
            get
            {
                #region SafeModuleCodedBaseFileContentString
                return @"////////////////////////////////////////////////////////////////////////////////
//! \attention  This file was auto-generated for build. Do NOT edit manually!
//! \file       SafeModuleCodedBase.h
//! \authors    TwinSAFE Editor
//! \copyright  Example Company, Example Street 1, 12345 Example City
//! \brief      Header file containing Safety C module base for coded build
//! \details    This file is the coded counter part of SafeModuleCoded.h
////////////////////////////////////////////////////////////////////////////////
#pragma once
#include ""SafeModuleHelper.h""
//! @name Unambiguous typedef aliases for C++ built-in logic and integral types
//! @{
typedef void            VOID;
typedef bool            BOOL;       //!< false, true
typedef signed char     INT8;       //!< -128..127
typedef unsigned char   UINT8;      //!< 0..255
typedef signed short    INT16;      //!< -32768..32767
typedef unsigned short  UINT16;     //!< 0..65535
typedef signed int      INT32;      //!< -2147483648..2147483647
typedef unsigned int    UINT32;     //!< 0..4294967295
//! @}
//! @name Unambiguous typedef aliases with 'safe' prefix to mark safe variables
//! @{
typedef BOOL            safeBOOL;   //!< false, true
typedef INT8            safeINT8;   //!< -128..127
typedef UINT8           safeUINT8;  //!< 0..255
typedef INT16           safeINT16;  //!< -32768..32767
typedef UINT16          safeUINT16; //!< 0..65535
typedef INT32           safeINT32;  //!< -2147483648..2147483647
typedef UINT32          safeUINT32; //!< 0..4294967295
//! @}
//! @name IEC 61131-3 typedef aliases for C++ built-in logic and integral types
//! @{
typedef INT8            SINT;       //!< -128..127
typedef UINT8           USINT;      //!< 0..255
typedef INT16           INT;        //!< -32768..32767
typedef UINT16          UINT;       //!< 0..65535
typedef INT32           DINT;       //!< -2147483648..2147483647
typedef UINT32          UDINT;      //!< 0..4294967295
//! @}
//! @name IEC 61131-3 typedef aliases with 'safe' prefix to mark safe variables
//! @{
typedef SINT            safeSINT;   //!< -128..127
typedef USINT           safeUSINT;  //!< 0..255
typedef INT             safeINT;    //!< -32768..32767
typedef UINT            safeUINT;   //!< 0..65535
typedef DINT            safeDINT;   //!< -2147483648..2147483647
typedef UDINT           safeUDINT;  //!< 0..4294967295
//! @}

#include ""CodedType.h""

#if !defined (FLOAT_LIB_MODULE) && !defined(HELPER_LIB_MODULE)
typedef union CFloat FLOAT32;       //!< Range: -3.4028235E+38f..3.4028235E+38f
typedef FLOAT32      safeFLOAT32;   //!< Range: -3.4028235E-38f..3.4028235E+38f
typedef FLOAT32      REAL;          //!< Range: -3.4028235E-38f..3.4028235E+38f
typedef REAL         safeREAL;      //!< Range: -3.4028235E-38f..3.4028235E+38f
#endif

// Makes DLL export symbols visible with unmangled symbol names
#define DLL_EXPORT \
        extern ""C"" __declspec(dllexport)

#undef NAMESPACE
#define NAMESPACE(name) \
    namespace name
#undef USE_NAMESPACE
#define USE_NAMESPACE(name) \
    using namespace name
#undef SAFE_MODULE
#define SAFE_MODULE(name) \
    class name; \
    typedef name CSafeModuleCoded; \
    class name : public CSafeModuleCodedBase
#define CODED_CONSTRUCTOR(name) \
    name(); \
    void InitInternalPointers(); \
    void DeleteInternalPointers();

#if !defined(HELPER_LIB_MODULE) && !defined(FLOAT_LIB_MODULE) && !defined(CEPHES_SINGLE_LIB_MODULE)
#define DYNAMIC_LIBRARY_INTERFACE(name) \
    using namespace name; \
    C##name gSafeModuleCodedInst; \
    C##name::C##name() \
    { \
    } \
    void C##name::InitInternalPointers() \
    { \
        gCodingHandler = cCodingHandler; \
        gTracer_l_CC1 = i64Tracer_l_CC1; \
        gTracer_l_CC2 = i64Tracer_l_CC2; \
        CSafeModuleCodedBase::RedirectPointer(&_sSafetyInputs_, &_sSafetyOutputs_, &_sStandardInputs_, &_sStandardOutputs_, &_sTSGData_, &_u16SafeTimer_.mCc1); \
    } \
    void C##name::DeleteInternalPointers() \
    { \
        gCodingHandler = NULL; \
        gTracer_l_CC1 = NULL; \
        gTracer_l_CC2 = NULL; \
        CSafeModuleCodedBase::DeletePointers(); \
    } \
    DLL_EXPORT CSafeModuleCodedBase* GetSafeModuleCoded() \
    { \
        gSafeModuleCodedInst.u32Size = sizeof(C##name); \
        C##name *pSafeModuleCodedInst = (C##name*)(&gSafeModuleCodedInst); \
        return (CSafeModuleCodedBase*)pSafeModuleCodedInst; \
    } \
    DLL_EXPORT INT64 ValidateVersionID_CC1(INT64 version_CC1) \
    { \
        if (version_CC1 != TcSafetyPlcExtLibraryVersionID_CC1) \
        { \
            return 42698; \
        } \
        else \
        { \
            return TcSafetyPlcExtLibraryVersionID_CC1; \
        } \
    } \
    DLL_EXPORT INT64 ValidateVersionID_CC2(INT64 version_CC2) \
    { \
        if (version_CC2 != TcSafetyPlcExtLibraryVersionID_CC2) \
        { \
            return -42699; \
        } \
        else \
        { \
            return TcSafetyPlcExtLibraryVersionID_CC2; \
        } \
    }
#else
#define DYNAMIC_LIBRARY_INTERFACE(name) \
    using namespace name; \
    C##name::C##name() \
    { \
    } \
    void C##name::InitInternalPointers() \
    { \
        gCodingHandler = cCodingHandler; \
        gTracer_l_CC1 = i64Tracer_l_CC1; \
        gTracer_l_CC2 = i64Tracer_l_CC2; \
        CSafeModuleCodedBase::RedirectPointer(&_sSafetyInputs_, &_sSafetyOutputs_, &_sStandardInputs_, &_sStandardOutputs_, &_sTSGData_, &_u16SafeTimer_.mCc1); \
    } \
    void C##name::DeleteInternalPointers() \
    { \
        gCodingHandler = NULL; \
        gTracer_l_CC1 = NULL; \
        gTracer_l_CC2 = NULL; \
        CSafeModuleCodedBase::DeletePointers(); \
    }
#endif

#define CODED_REF_TO_UNCODED_CRC_SYMBOL(ns, prefix, crc) \
    namespace ns \
    { \
        extern UINT32 prefix##_##crc; \
        volatile UINT32 REF_##prefix##_##crc() \
        { \
            return prefix##_##crc; \
        } \
    }

    // External reference to CodingHandler coded version symbols
    extern INT64 TcSafetyPlcExtLibraryVersionID_CC1;
    extern INT64 TcSafetyPlcExtLibraryVersionID_CC2;

    ///////////////////////////////////////////////////////////////////////////////
    //! \class      CSafeModuleCodedBase
    //! \brief      Abstract base class for all safe coded modules
    //! \details    Defines interface of the exported module towards safety runtime
    ///////////////////////////////////////////////////////////////////////////////
    class CSafeModuleCodedBase
    {
    public:
        virtual void InitCoded() = 0;
        virtual void InputUpdateCoded() = 0;
        virtual void CycleUpdateCoded() = 0;
        virtual void OutputUpdateCoded() = 0;
        virtual void InitInternalPointers() = 0;
        virtual void DeleteInternalPointers() = 0;
        unsigned int SetTracerPointer_g_c(long long* tracer_g_c);
        void SetTracerPointer_l_CC1(long long* tracer_l_cc1);
        void SetTracerPointer_l_CC2(long long* tracer_l_cc2);
        void SetCodingHandlerRef(CCodingHandler* codingHandler);
        void SetInitOutputDataCoded(void *sourceSafetyOutputCoded, long safetyOutputCodedLength, void *sourceStandardOutputCoded, long standardOutputCodedLength);
        void SetInputDataCoded(void *sourceSafetyInputCoded, long safetyInputCodedLength, void *sourceStandardInputCoded, long standardInputCodedLength);
        void SetOutputDataCoded(void *sourceSafetyOutputCoded, long safetyOutputCodedLength, void *sourceStandardOutputCoded, long standardOutputCodedLength);
        void SetTSGData_c(void *tSGData_c, unsigned int TSGData_c_size);
        void SetTSGDataInput_c();
        void SetTSGDataOutput_c();
        void SetSafeTimerValue_c( INT64 safeTimerValue_CC1, INT64 safeTimerValue_CC2 );
        void RedirectPointer(void *link1, void *link2, void *link3, void *link4, void *link5, void *link6);
        void DeletePointers();
        void *_pSafeInputs_;
        void *_pSafeOutputs_;
        void *_pStandardInputs_;
        void *_pStandardOutputs_;
        void *_pTSGData_;
        void *_pSafeTimer_;
        UINT32 u32Size;
    protected:
        void *pTSGData_c;
        unsigned int u32TSGData_c_size;
        long long *i64Tracer_g_c;
        long long *i64Tracer_l_CC1;
        long long *i64Tracer_l_CC2;
        unsigned long ulSizeOfSafeInputData;
        unsigned long ulSizeOfSafeOutputData;
        CCodingHandler* cCodingHandler;
    };

#ifndef HELPER_LIB_MODULE
    namespace IxdeVik
    {
        class CIxdeVik
        {
        public:
            CCodedType<UINT8> _SHLU8_(CCodedType<UINT8>, CCodedType<UINT32>);
            CCodedType<UINT16> _SHLU16_(CCodedType<UINT16>, CCodedType<UINT32>);
            CCodedType<UINT32> _SHLU32_(CCodedType<UINT32>, CCodedType<UINT32>);
            CCodedType<UINT8> _SHRU8_(CCodedType<UINT8>, CCodedType<UINT32>);
            CCodedType<UINT16> _SHRU16_(CCodedType<UINT16>, CCodedType<UINT32>);
            CCodedType<UINT32> _SHRU32_(CCodedType<UINT32>, CCodedType<UINT32>);
            CCodedType<INT8> _ABSI8_(CCodedType<INT8>);
            CCodedType<INT16> _ABSI16_(CCodedType<INT16>);
            CCodedType<INT32> _ABSI32_(CCodedType<INT32>);
            CCodedType<INT8> _NEGI8_(CCodedType<INT8>);
            CCodedType<INT16> _NEGI16_(CCodedType<INT16>);
            CCodedType<INT32> _NEGI32_(CCodedType<INT32>);
            CCodedType<BOOL> _AND_(CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<BOOL> _AND3_(CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<BOOL> _AND4_(CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<BOOL> _OR_(CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<BOOL> _OR3_(CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<BOOL> _OR4_(CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>, CCodedType<BOOL>);
            CCodedType<INT8> _BTOI8_(CCodedType<BOOL>);
            CCodedType<UINT8> _BTOU8_(CCodedType<BOOL>);
            CCodedType<INT16> _BTOI16_(CCodedType<BOOL>);
            CCodedType<UINT16> _BTOU16_(CCodedType<BOOL>);
            CCodedType<INT32> _BTOI32_(CCodedType<BOOL>);
            CCodedType<UINT32> _BTOU32_(CCodedType<BOOL>);
            CCodedType<UINT8> _I8TOU8_(CCodedType<INT8>);
            CCodedType<UINT16> _I8TOU16_(CCodedType<INT8>);
            CCodedType<UINT32> _I8TOU32_(CCodedType<INT8>);
            CCodedType<INT8> _U8TOI8_(CCodedType<UINT8>);
            CCodedType<INT8> _I16TOI8_(CCodedType<INT16>);
            CCodedType<UINT8> _I16TOU8_(CCodedType<INT16>);
            CCodedType<UINT16> _I16TOU16_(CCodedType<INT16>);
            CCodedType<UINT32> _I16TOU32_(CCodedType<INT16>);
            CCodedType<INT8> _U16TOI8_(CCodedType<UINT16>);
            CCodedType<UINT8> _U16TOU8_(CCodedType<UINT16>);
            CCodedType<INT16> _U16TOI16_(CCodedType<UINT16>);
            CCodedType<INT8> _I32TOI8_(CCodedType<INT32>);
            CCodedType<UINT8> _I32TOU8_(CCodedType<INT32>);
            CCodedType<INT16> _I32TOI16_(CCodedType<INT32>);
            CCodedType<UINT16> _I32TOU16_(CCodedType<INT32>);
            CCodedType<UINT32> _I32TOU32_(CCodedType<INT32>);
            CCodedType<INT8> _U32TOI8_(CCodedType<UINT32>);
            CCodedType<UINT8> _U32TOU8_(CCodedType<UINT32>);
            CCodedType<INT16> _U32TOI16_(CCodedType<UINT32>);
            CCodedType<UINT16> _U32TOU16_(CCodedType<UINT32>);
            CCodedType<INT32> _U32TOI32_(CCodedType<UINT32>);
            CCodedType<INT32> _ADDI32_(CCodedType<INT32>, CCodedType<INT32>);
            CCodedType<INT32> _SUBI32_(CCodedType<INT32>, CCodedType<INT32>);
            CCodedType<INT32> _MULI32_(CCodedType<INT32>, CCodedType<INT32>);
            CCodedType<UINT16> _MULU16_(CCodedType<UINT16>, CCodedType<UINT16>);
            CCodedType<INT8> _DIVI8_(CCodedType<INT8>, CCodedType<INT8>);
            CCodedType<UINT8> _DIVU8_(CCodedType<UINT8>, CCodedType<UINT8>);
            CCodedType<INT16> _DIVI16_(CCodedType<INT16>, CCodedType<INT16>);
            CCodedType<UINT16> _DIVU16_(CCodedType<UINT16>, CCodedType<UINT16>);
            CCodedType<INT32> _DIVI32_(CCodedType<INT32>, CCodedType<INT32>);
            CCodedType<UINT32> _DIVU32_(CCodedType<UINT32>, CCodedType<UINT32>);
            CCodedType<INT8> _MODI8_(CCodedType<INT8>, CCodedType<INT8>);
            CCodedType<UINT8> _MODU8_(CCodedType<UINT8>, CCodedType<UINT8>);
            CCodedType<INT16> _MODI16_(CCodedType<INT16>, CCodedType<INT16>);
            CCodedType<UINT16> _MODU16_(CCodedType<UINT16>, CCodedType<UINT16>);
            CCodedType<INT32> _MODI32_(CCodedType<INT32>, CCodedType<INT32>);
            CCodedType<UINT32> _MODU32_(CCodedType<UINT32>, CCodedType<UINT32>);
            CCodedType<UINT32> _GetSafetyPlcMajorVersionU32_();
            CCodedType<UINT32> _GetSafetyPlcMinorVersionU32_();
            CCodedType<UINT32> _GetSafeHelperCoreLibVersionU32_();
            CCodedType<UINT32> _GetTwinCatReleaseVersionU32_();
        };
    }

    static IxdeVik::CIxdeVik _CoreLib_;
    #define _SHLU8_(a, b)			_CoreLib_._SHLU8_(a, b)
    #define _SHLU16_(a, b)			_CoreLib_._SHLU16_(a, b)
    #define _SHLU32_(a, b)			_CoreLib_._SHLU32_(a, b)
    #define _SHRU8_(a, b)			_CoreLib_._SHRU8_(a, b)
    #define _SHRU16_(a, b)			_CoreLib_._SHRU16_(a, b)
    #define _SHRU32_(a, b)			_CoreLib_._SHRU32_(a, b)
    #define _ADDI32_(a, b)          _CoreLib_._ADDI32_(a,b)
    #define _SUBI32_(a, b)          _CoreLib_._SUBI32_(a,b)
    #define _MULI32_(a, b)          _CoreLib_._MULI32_(a,b)
    #define _MULU16_(a, b)          _CoreLib_._MULU16_(a,b)
    #define _DIVI8_(a, b)           _CoreLib_._DIVI8_(a,b)
    #define _DIVU8_(a, b)           _CoreLib_._DIVU8_(a,b)
    #define _DIVI16_(a, b)          _CoreLib_._DIVI16_(a,b)
    #define _DIVU16_(a, b)          _CoreLib_._DIVU16_(a,b)
    #define _DIVI32_(a, b)          _CoreLib_._DIVI32_(a,b)
    #define _DIVU32_(a, b)          _CoreLib_._DIVU32_(a,b)
    #define _MODI8_(a, b)           _CoreLib_._MODI8_(a,b)
    #define _MODU8_(a, b)           _CoreLib_._MODU8_(a,b)
    #define _MODI16_(a, b)          _CoreLib_._MODI16_(a,b)
    #define _MODU16_(a, b)          _CoreLib_._MODU16_(a,b)
    #define _MODI32_(a, b)          _CoreLib_._MODI32_(a,b)
    #define _MODU32_(a, b)          _CoreLib_._MODU32_(a,b)
    #define _ABSI8_(v)				_CoreLib_._ABSI8_(v)
    #define _ABSI16_(v)			    _CoreLib_._ABSI16_(v)
    #define _ABSI32_(v)			    _CoreLib_._ABSI32_(v)
    #define _NEGI8_(v)				_CoreLib_._NEGI8_(v)
    #define _NEGI16_(v)			    _CoreLib_._NEGI16_(v)
    #define _NEGI32_(v)			    _CoreLib_._NEGI32_(v)
    #define _AND_(a, b)			    _CoreLib_._AND_(a, b)
    #define _AND3_(a, b, c)		    _CoreLib_._AND3_(a, b, c)
    #define _AND4_(a, b, c, d)	    _CoreLib_._AND4_(a, b, c, d)
    #define _OR_(a, b)			    _CoreLib_._OR_(a, b)
    #define _OR3_(a, b, c)		    _CoreLib_._OR3_(a, b, c)
    #define _OR4_(a, b, c, d)		_CoreLib_._OR4_(a, b, c, d)
    #define _BTOI8_(v)		        _CoreLib_._BTOI8_(v)
    #define _BTOU8_(v)		        _CoreLib_._BTOU8_(v)
    #define _BTOI16_(v)		        _CoreLib_._BTOI16_(v)
    #define _BTOU16_(v)		        _CoreLib_._BTOU16_(v)
    #define _BTOI32_(v)		        _CoreLib_._BTOI32_(v)
    #define _BTOU32_(v)		        _CoreLib_._BTOU32_(v)
    #define _I8TOU8_(v)		        _CoreLib_._I8TOU8_(v)
    #define _I8TOU16_(v)		    _CoreLib_._I8TOU16_(v)
    #define _I8TOU32_(v)		    _CoreLib_._I8TOU32_(v)
    #define _U8TOI8_(v)		        _CoreLib_._U8TOI8_(v)
    #define _I16TOI8_(v)		    _CoreLib_._I16TOI8_(v)
    #define _I16TOU8_(v)		    _CoreLib_._I16TOU8_(v)
    #define _I16TOU16_(v)		    _CoreLib_._I16TOU16_(v)
    #define _I16TOU32_(v)		    _CoreLib_._I16TOU32_(v)
    #define _U16TOI8_(v)		    _CoreLib_._U16TOI8_(v)
    #define _U16TOU8_(v)		    _CoreLib_._U16TOU8_(v)
    #define _U16TOI16_(v)		    _CoreLib_._U16TOI16_(v)
    #define _I32TOI8_(v)		    _CoreLib_._I32TOI8_(v)
    #define _I32TOU8_(v)		    _CoreLib_._I32TOU8_(v)
    #define _I32TOI16_(v)		    _CoreLib_._I32TOI16_(v)
    #define _I32TOU16_(v)		    _CoreLib_._I32TOU16_(v)
    #define _I32TOU32_(v)		    _CoreLib_._I32TOU32_(v)
    #define _U32TOI8_(v)		    _CoreLib_._U32TOI8_(v)
    #define _U32TOU8_(v)		    _CoreLib_._U32TOU8_(v)
    #define _U32TOI16_(v)		    _CoreLib_._U32TOI16_(v)
    #define _U32TOU16_(v)		    _CoreLib_._U32TOU16_(v)
    #define _U32TOI32_(v)		    _CoreLib_._U32TOI32_(v)
    #define _GetSafetyPlcMajorVersionU32_()     _CoreLib_._GetSafetyPlcMajorVersionU32_()
    #define _GetSafetyPlcMinorVersionU32_()     _CoreLib_._GetSafetyPlcMinorVersionU32_()
    #define _GetSafeHelperCoreLibVersionU32_()  _CoreLib_._GetSafeHelperCoreLibVersionU32_()
    #define _GetTwinCatReleaseVersionU32_()     _CoreLib_._GetTwinCatReleaseVersionU32_()
#endif

#if !defined(FLOAT_LIB_MODULE) && !defined(HELPER_LIB_MODULE)
    static PrivalixSafeFloatLibCoded::CPrivalixSafeFloatLibCoded _FloatLib_;
    static inline CCodedType<FLOAT32> _HEXTOF32_(CCodedType<UINT32> x)
    {
        CCodedType<UINT32> _r = _FloatLib_._HEXTOF32_(x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<UINT32> _F32TOHEX_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._F32TOHEX_(_x);
        return _r;
    }
    static inline CCodedType<FLOAT32> _I32TOF32_(CCodedType<INT32> x)
    {
        CCodedType<UINT32> _r = _FloatLib_._I32TOF32_(x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _U32TOF32_(CCodedType<UINT32> x)
    {
        CCodedType<UINT32> _r = _FloatLib_._U32TOF32_(x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<INT32> _F32TOI32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<INT32> _r = _FloatLib_._F32TOI32_(_x);
        return _r;
    }
    static inline CCodedType<UINT32> _F32TOU32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._F32TOU32_(_x);
        return _r;
    }
    static inline CCodedType<FLOAT32> _ROUNDF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._ROUNDF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _FLOORF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._FLOORF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _CEILF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._CEILF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _TRUNCF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._TRUNCF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _NEARBYINTF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._NEARBYINTF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<BOOL> _ISNANF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISNANF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISINFINITEF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISINFINITEF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISFINITEF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISFINITEF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISNORMALF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISNORMALF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISSUBNORMALF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISSUBNORMALF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISSIGNMINUSF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISSIGNMINUSF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _ISZEROF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._ISZEROF32_(_x);
        return _r;
    }
    static inline CCodedType<INT32> _CLASSF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<INT32> _r = _FloatLib_._CLASSF32_(_x);
        return _r;
    }
    static inline CCodedType<BOOL> _CEQF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CEQF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<BOOL> _CNEF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CNEF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<BOOL> _CGTF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CGTF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<BOOL> _CLTF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CLTF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<BOOL> _CGEF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CGEF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<BOOL> _CLEF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<BOOL> _r = _FloatLib_._CLEF32_(_xa, _xb);
        return _r;
    }
    static inline CCodedType<FLOAT32> _ADDF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._ADDF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _SUBF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._SUBF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _MULF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._MULF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _DIVF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._DIVF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _FMAF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb, CCodedType<FLOAT32> xc)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2), _xc(xc.mCc1, xc.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._FMAF32_(_xa, _xb, _xc);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _REMF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._REMF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _SQRTF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._SQRTF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _MAXF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._MAXF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _MINF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._MINF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _MAXABSF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._MAXABSF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _MINABSF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._MINABSF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _NEXTUPF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._NEXTUPF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _NEXTDOWNF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._NEXTDOWNF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _NEGF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._NEGF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _ABSF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._ABSF32_(_x);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _COPYSIGNF32_(CCodedType<FLOAT32> xa, CCodedType<FLOAT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2), _xb(xb.mCc1, xb.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._COPYSIGNF32_(_xa, _xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<FLOAT32> _SCALBNF32_(CCodedType<FLOAT32> xa, CCodedType<INT32> xb)
    {
        CCodedType<UINT32> _xa(xa.mCc1, xa.mCc2);
        CCodedType<UINT32> _r = _FloatLib_._SCALBNF32_(_xa, xb);
        return CCodedType<FLOAT32>(_r.mCc1, _r.mCc2);
    }
    static inline CCodedType<INT32> _ILOGBF32_(CCodedType<FLOAT32> x)
    {
        CCodedType<UINT32> _x(x.mCc1, x.mCc2);
        CCodedType<INT32> r = _FloatLib_._ILOGBF32_(_x);
        return r;
    }
    #define _GetSafeHelperFloatLibConfU32_()    _FloatLib_._GetSafeHelperFloatLibConfU32_()
    #define _GetSafeHelperFloatLibVersionU32_() _FloatLib_._GetSafeHelperFloatLibVersionU32_()
#endif

#if !defined(HELPER_LIB_MODULE) && !defined(FLOAT_LIB_MODULE) && !defined(CEPHES_SINGLE_LIB_MODULE)
    namespace DalviNix
    {
        class CDalviNix
        {
            public:
            CCodedType<FLOAT32> _LOGF32_(CCodedType<FLOAT32> x);
            CCodedType<FLOAT32> _SINF32_(CCodedType<FLOAT32> x);
            CCodedType<FLOAT32> _COSF32_(CCodedType<FLOAT32> x);
            CCodedType<FLOAT32> _TANF32_(CCodedType<FLOAT32> x);
            CCodedType<UINT32>  _GetSafeHelperCephesSingleLibVersionU32_();
        };
    }

    static DalviNix::CDalviNix _CephesSingleLib_;
    #define _LOGF32_(x)                                 _CephesSingleLib_._LOGF32_(x)
    #define _SINF32_(x)                                 _CephesSingleLib_._SINF32_(x)
    #define _COSF32_(x)                                 _CephesSingleLib_._COSF32_(x)
    #define _TANF32_(x)                                 _CephesSingleLib_._TANF32_(x)
    #define _GetSafeHelperCephesSingleLibVersionU32_()  _CephesSingleLib_._GetSafeHelperCephesSingleLibVersionU32_()
#endif

";

#endregion
            }
        }
    }
}
