namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Row of the F-parameters of a PROFIsafe device: name, access, the current value, the value on
    /// the I/O tree item and the default value of one F-parameter; the tab decides whether it can be
    /// edited and edits it.
    /// </summary>
    public class ProfiSafeSafetyParameterViewModel : AliasDeviceBaseViewModel
    {
        private readonly ProfiSafeSafetyParametersTabViewModel mTab;

        public ProfiSafeSafetyParameterViewModel(ProfiSafeSafetyParametersTabViewModel tab, ProfiSafeFParameter.ParameterType type)
        {
            mTab = tab;
            Type = type;
        }

        public ProfiSafeFParameter.ParameterType Type { get; private set; }

        /// <summary>
        /// The F-parameter of the tab's device the row stands for.
        /// </summary>
        public ProfiSafeFParameter Parameter
        {
            get { return mTab.GetProfiSafeFParameter(Type); }
        }

        public string Name
        {
            get { return Parameter.Name; }
        }

        /// <summary>
        /// "R" or "RW".
        /// </summary>
        public string Access
        {
            get { return Parameter.Access.ToString(); }
        }

        /// <summary>
        /// The current value as text; set from a decimal number or the parameter's own notation, an
        /// empty text (no value) changes nothing.
        /// </summary>
        public string CurrentValue
        {
            get { return Parameter.GetDataString(); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                uint number;
                if (uint.TryParse(value, out number))
                {
                    Parameter.CurrentValue = number;
                }
                else
                {
                    Parameter.ImportData(value);
                }
                OnPropertyChanged("CurrentValue");
            }
        }

        public string CurrentValueOnTreeItem
        {
            get { return Parameter.GetDataString(Parameter.CurrentValueOnTreeItem); }
        }

        public string DefaultValue
        {
            get { return Parameter.GetDataString(Parameter.DefaultValue); }
        }

        public bool IsVisible
        {
            get { return Parameter != null; }
        }

        public bool CanEdit()
        {
            return mTab.CanEdit(this);
        }

        public void Edit()
        {
            mTab.Edit(this);
        }

        public override bool CanChange()
        {
            return mTab.CanChange();
        }

        public override void OnChanged()
        {
            mTab.OnChanged();
        }
    }
}
