using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// Event data for a change of a safety application (a .sal model, or a SafetyC header or
    /// source). OldName and NewName are set only by the four-argument constructor (renames).
    /// </summary>
    public class ApplicationLanguageChangedEventArgs : EventArgs
    {
        public ApplicationLanguageChangedType ChangedType { get; private set; }

        public String FilePath { get; private set; }
        public String OldName { get; private set; }
        public String NewName { get; private set; }

        public ApplicationLanguageChangedEventArgs(ApplicationLanguageChangedType changedType, String filePath)
        {
            this.ChangedType = changedType;
            this.FilePath = filePath;
        }

        public ApplicationLanguageChangedEventArgs(ApplicationLanguageChangedType changedType, String filePath, String oldName, String newName)
            : this(changedType, filePath)
        {
            this.OldName = oldName;
            this.NewName = newName;
        }
    }
}
