/*
 * Defines two option enums for dialog pages: the auto-complete mode and the action taken on
 * double-clicking a function block port. Each member carries a resource key for its localized
 * text, and each enum names a converter for display.
 */
using System;
using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    [CLSCompliant(true), TypeConverter(typeof(AutoCompleteToStringConverter))]
    public enum AutoCompleteMode
    {
        [LocResourceDescription("AutoCompleteMode_Enum_None")]
        None,
        [LocResourceDescription("FbPortDoubleClickAction_Enum_Suggest")]
        Suuggest,
        [LocResourceDescription("FbPortDoubleClickAction_Enum_Append")]
        Append,
        [LocResourceDescription("FbPortDoubleClickAction_Enum_SuggestAppend")]
        SuggestAppend
    }

    /// <summary>
    /// ChangeLink is 0, so it is the value a field of this type holds before anything sets it.
    /// </summary>
    [CLSCompliant(true), TypeConverter(typeof(FbPortDoubleClickActionToStringConverter))]
    public enum FbPortDoubleClickAction
    {
        [LocResourceDescription("FbPortDoubleClickAction_Enum_ChangeLink")]
        ChangeLink,
        [LocResourceDescription("FbPortDoubleClickAction_Enum_AddNewVariable")]
        AddNewVariable
    }
}
