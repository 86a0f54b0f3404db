using System.Collections.Generic;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.View
{
    /// <summary>
    /// Header of a multi-setting table column: the column name and the filter text typed above
    /// it. A filter cached for the column name is taken over when the columns are generated anew.
    /// </summary>
    public class CustomTextFilterColumnHeader : INotifyPropertyChanged
    {
        private string mFilter;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public string Header { get { return Name; } }

        public string Filter
        {
            get { return mFilter; }
            set
            {
                if (value != mFilter)
                {
                    mFilter = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("Filter"));
                    }
                }
            }
        }

        public CustomTextFilterColumnHeader(string name, Dictionary<string, string> cachedFilters)
        {
            Name = name;
            string filter;
            if (cachedFilters != null && cachedFilters.TryGetValue(name, out filter))
            {
                mFilter = filter;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
