// [!output GROUP_NAME]IoData.h of [!output PROJECT_NAME]: the group's alias device I/O, written by the editor
#pragma once
