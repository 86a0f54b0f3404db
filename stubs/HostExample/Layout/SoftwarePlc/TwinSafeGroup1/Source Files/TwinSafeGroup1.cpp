/*<SafeUserApplicationCppFrontend>*/
// TwinSafeGroup1.cpp of SoftwarePlc
// Created: 2026-12-14 by Example
#include "TwinSafeGroup1.h"

SAFE_MODULE_DEF(TwinSafeGroup1)
{
/*<TcInit>*/
	VOID CTwinSafeGroup1::Init()
	{
		/*<IntentionallyEmpty/>*/
	}
/*</TcInit>*/

/*<TcCycleUpdate>*/
	VOID CTwinSafeGroup1::CycleUpdate()
	{
		/*<IntentionallyEmpty/>*/
	}
/*</TcCycleUpdate>*/

/*<UserDefinedFunctionsDef>*/
	BOOL CTwinSafeGroup1::StartUpChecks()
	{
		BOOL bResult = true;
		return bResult;
	}
/*</UserDefinedFunctionsDef>*/
};
/*</SafeUserApplicationCppFrontend>*/
