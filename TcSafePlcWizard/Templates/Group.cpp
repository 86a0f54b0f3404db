/*<SafeUserApplicationCppFrontend>*/
// [!output GROUP_NAME].cpp of [!output PROJECT_NAME]
// Created: [!output CREATION_DATE] by [!output WORKER]
#include "[!output GROUP_NAME].h"

SAFE_MODULE_DEF([!output GROUP_NAME])
{
/*<TcInit>*/
	VOID C[!output GROUP_NAME]::Init()
	{
		/*<IntentionallyEmpty/>*/
	}
/*</TcInit>*/

/*<TcCycleUpdate>*/
	VOID C[!output GROUP_NAME]::CycleUpdate()
	{
		/*<IntentionallyEmpty/>*/
	}
/*</TcCycleUpdate>*/

/*<UserDefinedFunctionsDef>*/
	BOOL C[!output GROUP_NAME]::StartUpChecks()
	{
		BOOL bResult = true;
		return bResult;
	}
/*</UserDefinedFunctionsDef>*/
};
/*</SafeUserApplicationCppFrontend>*/
