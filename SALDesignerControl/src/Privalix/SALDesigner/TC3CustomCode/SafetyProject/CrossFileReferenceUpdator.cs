using System.ComponentModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The project's cross-file reference updator: it hands the registered directories and the
    /// application language handler to the views that resolve references into other files, and
    /// changes FileRenamedTrigger (announced through PropertyChanged) each time the project
    /// renames an item, so bindings on it resolve their references again.
    /// </summary>
    internal class CrossFileReferenceUpdator : ICrossFileReferenceUpdator, INotifyPropertyChanged
    {
        private int mRenameCount;

        public event PropertyChangedEventHandler PropertyChanged;

        public CrossFileReferenceUpdator(SafetyProjectNode safetyProjectNode)
        {
            SafetyProjectNode = safetyProjectNode;
            SafetyProjectNode.ItemRenamed += SafetyProjectNode_ItemRenamed;
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }
        public AliasDeviceDirectory AliasDeviceDirectory { get; private set; }
        public GlobalVariablesDirectory GlobalVariablesDirectory { get; private set; }
        public ApplicationLanguageHandler ApplicationLanguageHandler { get; private set; }

        public object FileRenamedTrigger
        {
            get { return mRenameCount; }
        }

        public void Register(AliasDeviceDirectory aliasDeviceDirectory)
        {
            AliasDeviceDirectory = aliasDeviceDirectory;
        }

        public void Register(GlobalVariablesDirectory globalVariablesDirectory)
        {
            GlobalVariablesDirectory = globalVariablesDirectory;
        }

        public void Register(ApplicationLanguageHandler applicationLanguageHandler)
        {
            ApplicationLanguageHandler = applicationLanguageHandler;
        }

        public void Close()
        {
            SafetyProjectNode.ItemRenamed -= SafetyProjectNode_ItemRenamed;
        }

        private void SafetyProjectNode_ItemRenamed(object sender, SafetyProjectNode.ItemRenamedEventArgs e)
        {
            mRenameCount++;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FileRenamedTrigger)));
        }
    }
}
