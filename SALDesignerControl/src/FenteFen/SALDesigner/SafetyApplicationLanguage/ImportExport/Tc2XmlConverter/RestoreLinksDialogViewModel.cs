namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The links the restore dialog lists. It holds the wrappers the importer passed in, not
    /// copies, so what the dialog restores or clears is what the importer maps afterwards.
    /// </summary>
    public class RestoreLinksDialogViewModel
    {
        public RestoreLinksDialogViewModel(List<RestoreLinksWrapper> wrappers)
        {
            this.RestoreLinksCollection = new ObservableCollection<RestoreLinksWrapper>(wrappers);
        }

        public ObservableCollection<RestoreLinksWrapper> RestoreLinksCollection { get; private set; }
    }
}
