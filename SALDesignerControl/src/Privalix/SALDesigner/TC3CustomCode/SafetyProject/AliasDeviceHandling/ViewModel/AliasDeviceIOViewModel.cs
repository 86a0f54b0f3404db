using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Row of a process image tab for one IO of the alias device: name, position in the message,
    /// data type, size and the info data flag. The plain row cannot be edited or mapped; the rows
    /// of the device kinds that allow it override those methods.
    /// </summary>
    public class AliasDeviceIOViewModel : AliasDeviceBaseViewModel
    {
        public AliasDeviceIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, IAliasDeviceIO io)
        {
            ParentViewModel = parentViewModel;
            AliasDeviceIO = io;
        }

        public AliasDeviceProcessImageTabViewModel ParentViewModel { get; private set; }

        public IAliasDeviceIO AliasDeviceIO { get; private set; }

        public string Name
        {
            get { return AliasDeviceIO.Name; }
        }

        /// <summary>
        /// Byte and bit of the IO in the message, e.g. "2.4" for bit offset 20.
        /// </summary>
        public string Position
        {
            get { return String.Format("{0}.{1}", AliasDeviceIO.BitOffsMessage / 8, AliasDeviceIO.BitOffsMessage % 8); }
        }

        public string DataType
        {
            get { return AliasDeviceIO.DataType; }
        }

        /// <summary>
        /// Size of the IO in bits.
        /// </summary>
        public string Size
        {
            get { return AliasDeviceIO.BitSize.ToString(); }
        }

        /// <summary>
        /// Whether the info data of the IO is mapped to variables; only IOs that have the flag can
        /// set it, and only when the tab allows changes.
        /// </summary>
        public virtual bool MapInfoData
        {
            get
            {
                ISelectableMapInfoDataAliasDeviceIO io = AliasDeviceIO as ISelectableMapInfoDataAliasDeviceIO;
                return io != null && io.MapInfoData;
            }
            set
            {
                ISelectableMapInfoDataAliasDeviceIO io = AliasDeviceIO as ISelectableMapInfoDataAliasDeviceIO;
                if (io != null && value != io.MapInfoData && ParentViewModel.CanChange())
                {
                    io.MapInfoData = value;
                    ParentViewModel.OnChanged();
                }
                OnPropertyChanged("MapInfoData");
            }
        }

        public virtual bool IsMapInfoDataEnabled
        {
            get { return AliasDeviceIO is ISelectableMapInfoDataAliasDeviceIO && !String.IsNullOrWhiteSpace(DataType); }
        }

        public virtual bool CanEdit()
        {
            return false;
        }

        public virtual void Edit()
        {
        }

        public virtual bool CanMap()
        {
            return false;
        }

        public virtual void Map()
        {
        }

        public virtual bool CanUnmap()
        {
            return false;
        }

        public virtual void Unmap()
        {
        }

        public override bool CanChange()
        {
            return ParentViewModel != null && ParentViewModel.CanChange();
        }

        public override void OnChanged()
        {
            ParentViewModel.OnChanged();
        }
    }

    /// <summary>
    /// Row for an IO of a standard alias device: editing renames it and chooses its data type from
    /// those the device's sub type allows.
    /// </summary>
    public class StandardAliasDeviceIOViewModel : AliasDeviceIOViewModel
    {
        public StandardAliasDeviceIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, StandardAliasDeviceIO io)
            : base(parentViewModel, io)
        {
        }

        protected StandardAliasDeviceIO IO
        {
            get { return AliasDeviceIO as StandardAliasDeviceIO; }
        }

        public override bool CanEdit()
        {
            return ParentViewModel != null && ParentViewModel.AliasDeviceViewModel != null && ParentViewModel.AliasDeviceViewModel.AreTabsEnabled;
        }

        public override void Edit()
        {
            var dataType = new Dialog.CustomSafetyAliasDeviceIoMappingDialog.DataType(IO.DataType, IO.BitSize);
            var possibleDataTypes = IO.GetPossibleDataTypes().ConvertAll(t => new Dialog.CustomSafetyAliasDeviceIoMappingDialog.DataType(t.Item1, t.Item2));
            var dlg = new Dialog.CustomSafetyAliasDeviceIoMappingDialog(IO.Name, dataType, possibleDataTypes);
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
            if (dlg.DialogResult != null && dlg.DialogResult.Value && ParentViewModel.CanChange())
            {
                IO.Name = dlg.IoName;
                IO.SetDataType(dlg.SelectedDataType.Name, dlg.SelectedDataType.BitSize);
                OnPropertyChanged(string.Empty);
                ParentViewModel.OnChanged();
            }
        }
    }
}
