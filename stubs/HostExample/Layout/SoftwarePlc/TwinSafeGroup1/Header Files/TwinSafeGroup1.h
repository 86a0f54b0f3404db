/*<SafeUserApplicationHFrontend>*/
// TwinSafeGroup1.h of SoftwarePlc
// Created: 2026-12-14 by Example
#pragma once
/*<UserDefinedIncludes>*/
#include "SafeModuleHelper.h"
/*</UserDefinedIncludes>*/

NAMESPACE(TwinSafeGroup1)
{
/*<UserDefinedDefines>*/
/*</UserDefinedDefines>*/
/*<UserDefinedTypes>*/
/*</UserDefinedTypes>*/
SAFE_MODULE(TwinSafeGroup1)
{
PUBLIC:
	/*<UserDefinedFunctions>*/
	VOID Init();
	VOID CycleUpdate();
	BOOL StartUpChecks();
	/*</UserDefinedFunctions>*/
PRIVATE:
	/*<UserDefinedVariables>*/
	/*</UserDefinedVariables>*/
};
};
/*</SafeUserApplicationHFrontend>*/
