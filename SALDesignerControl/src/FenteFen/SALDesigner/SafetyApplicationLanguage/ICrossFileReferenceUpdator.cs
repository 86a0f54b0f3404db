/*
 * Ties a safety project node to its alias device directory, global variables directory and
 * application language handler. Each of these is supplied through its own Register overload and
 * read back through a matching property. A trigger object for file renames is exposed as a plain
 * object, and Close ends the updater's work.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public interface ICrossFileReferenceUpdator
    {
        SafetyProjectNode SafetyProjectNode { get; }
        AliasDeviceDirectory AliasDeviceDirectory { get; }
        GlobalVariablesDirectory GlobalVariablesDirectory { get; }
        ApplicationLanguageHandler ApplicationLanguageHandler { get; }

        void Register(AliasDeviceDirectory aliasDeviceDirectory);
        void Register(GlobalVariablesDirectory globalVariablesDirectory);
        void Register(ApplicationLanguageHandler applicationLanguageHandler);
        object FileRenamedTrigger { get; }
        void Close();
    }
}
