////////////////////////////////////////////////////////////////////////////////
//! \file       ProjectLUTS.h
//! \brief      Header file containing definitions of the project lookup tables
//! \authors    TwinCAT 3 Safety Editor
//! \version    V1.2
//! \date       2026-12-14
//! \copyright  Example Automation, Sample Street 1, 00000 Sampletown
//! \attention  This file was auto-generated for build. DO NOT EDIT manually!
////////////////////////////////////////////////////////////////////////////////
#pragma once

#include "SafeModuleHelper.h"

#pragma optimize( "", off )

#pragma optimize( "", on )

