/*
 * Exposes the load-sensing table rows of an FBLoadSensing block as an observable collection for a
 * tabular dialog. The constructor adds each row of fb.LoadSensingTableRows to a new collection, so
 * adding or removing entries in Items leaves fb's sequence unchanged. GetItemList hands back the
 * current contents as a List, and IsReadOnly notifies bindings when it flips.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.TabularValueDialog
{
    public class TabularValueDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The initializer's collection is replaced in the constructor, so Items is never null
        /// after construction.
        /// </summary>
        private ObservableCollection<LoadSensingTableRow>  mItems = new ObservableCollection<LoadSensingTableRow>();
        private bool mIsReadOnly;

        public TabularValueDialogViewModel(FBLoadSensing fb)
        {
            // Goes through the private setter; the "Items" notification fires before any handler
            // can be attached.
            Items = new ObservableCollection<LoadSensingTableRow>();
            foreach (var loadsensingtablerow in fb.LoadSensingTableRows)
            {
                Items.Add(loadsensingtablerow);
            }
        }

        public ObservableCollection<LoadSensingTableRow> Items
        {
            get { return mItems; }
            private set
            {
                if (mItems != value)
                {
                    mItems = value;
                    OnPropertyChanged("Items");
                }
            }
        }

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                if (mIsReadOnly != value)
                {
                    mIsReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                }
            }
        }

        public List<LoadSensingTableRow> GetItemList()
        {
            // Builds a new List on each call; adding or removing entries in that list does not
            // change Items.
            return Items.ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
