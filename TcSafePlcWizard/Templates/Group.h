/*<SafeUserApplicationHFrontend>*/
// [!output GROUP_NAME].h of [!output PROJECT_NAME]
// Created: [!output CREATION_DATE] by [!output WORKER]
#pragma once
/*<UserDefinedIncludes>*/
#include "SafeModuleHelper.h"
/*</UserDefinedIncludes>*/

NAMESPACE([!output GROUP_NAME])
{
/*<UserDefinedDefines>*/
/*</UserDefinedDefines>*/
/*<UserDefinedTypes>*/
/*</UserDefinedTypes>*/
SAFE_MODULE([!output GROUP_NAME])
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
