// TwinSafeGroup1IoData.h of SoftwarePlc: the group's alias device I/O, written by the editor
#pragma once
