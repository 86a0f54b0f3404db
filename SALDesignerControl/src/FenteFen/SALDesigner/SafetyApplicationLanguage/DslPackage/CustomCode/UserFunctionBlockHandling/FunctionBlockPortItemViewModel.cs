using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// One port row of the change-port-configuration dialog: the wrapped port, the name the port
    /// gets on the user function block (editable), and whether the port becomes a port of the
    /// user function block (checked); a row the derived class locks cannot be changed.
    /// </summary>
    public abstract class FunctionBlockPortItemViewModel : MappingDialog.BaseItemViewModel, IChangePortConfigItemViewModel
    {
        protected FunctionBlockPortWrapper mPortWrapper;
        protected ChangePortConfigDialogViewModel mRootViewModel;
        protected string mName;
        protected string mPortName;
        private bool mIsChecked;
        private ImageSource mImageSource;

        protected FunctionBlockPortItemViewModel(MappingDialog.BaseItemViewModel parent, FunctionBlockPortWrapper portWrapper, ChangePortConfigDialogViewModel rootViewModel)
            : base(parent, portWrapper)
        {
            mPortWrapper = portWrapper;
            mRootViewModel = rootViewModel;
        }

        /// <summary>
        /// The wrapped port.
        /// </summary>
        public new FunctionBlockPortWrapper Object
        {
            get { return mPortWrapper; }
        }

        public override string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The port's name on the user function block; the wrapper takes it over.
        /// </summary>
        public string PortName
        {
            get { return mPortName; }
            set
            {
                mPortName = value;
                mPortWrapper.PortName = value;
                OnPropertyChanged("PortName");
            }
        }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                mIsChecked = value;
                OnPropertyChanged("IsChecked");
                UpdateImageSource();
            }
        }

        public virtual bool IsCheckboxEnabled
        {
            get { return IsEnabled; }
        }

        public virtual bool IsCheckboxVisible
        {
            get { return true; }
        }

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set
            {
                base.IsEnabled = value;
                OnPropertyChanged("IsCheckboxEnabled");
            }
        }

        public ImageSource ImageSource
        {
            get { return mImageSource; }
            protected set
            {
                mImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Sets the icon of the row from its check state.
        /// </summary>
        protected abstract void UpdateImageSource();
    }
}
