using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    /// <summary>
    /// A cell of the multi-setting table that links a row (data set MsId) to something of the
    /// automation project; the links and the commands that edit, clear and follow them.
    /// </summary>
    public abstract class Item : INotifyPropertyChanged
    {
        private ItemLinks mLinks;

        public event PropertyChangedEventHandler PropertyChanged;

        public MultiSettingViewModel ParentViewModel { get; private set; }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The id of the data set (row) the item belongs to; -1 for an item of the live project.
        /// </summary>
        public int MsId { get; set; }

        public ItemLinks Links
        {
            get { return mLinks; }
            set
            {
                if (value != mLinks)
                {
                    mLinks = value;
                    OnPropertyChanged("Links");
                    OnPropertyChanged("DisplayText");
                }
            }
        }

        public string DisplayText
        {
            get { return ToString(); }
        }

        public bool IsEnabled
        {
            get { return ParentViewModel == null || !ParentViewModel.IsOnlineViewActivated; }
        }

        public ICommand LinkingEditCommand { get; private set; }

        public ICommand ClearLinksCommand { get; private set; }

        public ICommand GotoLinkCommand { get; private set; }

        public virtual ICommand VersionHistoryCommand { get; set; }

        protected Item(MultiSettingViewModel vm, SafetyProjectNode spn, int msId)
        {
            ParentViewModel = vm;
            SafetyProjectNode = spn;
            MsId = msId;
            mLinks = new ItemLinks(this);
            LinkingEditCommand = new LinkingEditCommand(spn, vm);
            ClearLinksCommand = new ClearLinksCommand(spn);
            GotoLinkCommand = new GotoLinkCommand(spn);
        }

        /// <summary>
        /// The display texts of the links, one per line (the table filters and sorts by it).
        /// </summary>
        public override string ToString()
        {
            if (mLinks == null || mLinks.Links == null)
            {
                return string.Empty;
            }
            return string.Join(System.Environment.NewLine, mLinks.Links.Where(l => l != null && !string.IsNullOrEmpty(l.DisplayText)).Select(l => l.DisplayText));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
