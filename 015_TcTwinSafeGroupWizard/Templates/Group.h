// [!output GROUP_NAME].h of [!output PROJECT_NAME]
// Created: [!output CREATION_DATE] by [!output WORKER]
#pragma once
