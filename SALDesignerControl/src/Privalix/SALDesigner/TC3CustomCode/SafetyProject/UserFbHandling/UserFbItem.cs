using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling
{
    /// <summary>
    /// A user function block offered in a dialog: one of the project (with its file node) or one
    /// of a referenced library (LibName is the library's caption then).
    /// </summary>
    public class UserFbItem : INotifyPropertyChanged
    {
        private bool mAdd;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        /// <summary>
        /// Empty for a user function block of the project.
        /// </summary>
        public string LibName { get; private set; }

        public string Notes { get; private set; }

        /// <summary>
        /// Tells why the block cannot be added, if it cannot.
        /// </summary>
        public string Info { get; set; }

        public bool CanAdd { get; private set; }

        public bool Add
        {
            get { return mAdd; }
            set
            {
                if (value != mAdd)
                {
                    mAdd = value && CanAdd;
                    OnPropertyChanged("Add");
                }
            }
        }

        public SafetyApplication Application { get; set; }

        public SafetyFileNode SafetyFileNode { get; private set; }

        public UserFbLibrary Library { get; private set; }

        public UserFbItem(KeyValuePair<SafetyFileNode, SafetyApplication> fileNodeAndModel)
            : this(fileNodeAndModel, true)
        {
        }

        /// <summary>
        /// A block that can be added starts ticked.
        /// </summary>
        public UserFbItem(KeyValuePair<SafetyFileNode, SafetyApplication> fileNodeAndModel, bool canAdd)
        {
            SafetyFileNode = fileNodeAndModel.Key;
            Application = fileNodeAndModel.Value;
            Name = Path.GetFileNameWithoutExtension(fileNodeAndModel.Key.Caption);
            LibName = string.Empty;
            Notes = fileNodeAndModel.Value != null ? fileNodeAndModel.Value.Notes : null;
            CanAdd = canAdd;
            mAdd = canAdd;
        }

        public UserFbItem(string name, string notes, UserFbLibrary library)
        {
            Name = name;
            Notes = notes;
            Library = library;
            LibName = library != null ? library.Caption : string.Empty;
            CanAdd = true;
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
