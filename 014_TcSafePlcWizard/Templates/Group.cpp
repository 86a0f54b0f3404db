// [!output GROUP_NAME].cpp of [!output PROJECT_NAME]
// Created: [!output CREATION_DATE] by [!output WORKER]
#include "[!output GROUP_NAME].h"
