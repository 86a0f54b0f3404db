/*
 * Carries a container's name before and after a change, for the VariableContainerNameChanged
 * event. Both values are set once in the constructor and are read-only afterwards.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;

    public class VariableContainerNameChangedEventArgs : EventArgs
    {
        public VariableContainerNameChangedEventArgs(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }
        
        public string OldName
        {
            get;
            private set;
        }

        public string NewName
        {
            get;
            private set;
        }
    }
}
