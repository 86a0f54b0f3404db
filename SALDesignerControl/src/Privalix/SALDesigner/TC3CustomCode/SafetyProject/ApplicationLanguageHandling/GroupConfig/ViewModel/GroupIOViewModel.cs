using System;
using System.Collections.Generic;
using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    /// <summary>
    /// A row of the group's process image: one exchanged input or output of the group config.
    /// </summary>
    public class GroupIOViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public GroupProcessImageTabViewModel Parent { get; private set; }

        /// <summary>
        /// The exchange data of the group config the row shows.
        /// </summary>
        public IoExchangeData AliasDeviceIO { get; private set; }

        public string Name
        {
            get { return AliasDeviceIO.Name; }
            set
            {
                if (value != AliasDeviceIO.Name)
                {
                    AliasDeviceIO.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string DataType
        {
            get { return AliasDeviceIO.DataType; }
        }

        public int BitSize
        {
            get { return AliasDeviceIO.BitSize; }
        }

        public GroupIOViewModel(GroupProcessImageTabViewModel parent, IoExchangeData io)
        {
            Parent = parent;
            AliasDeviceIO = io;
        }

        /// <summary>
        /// The types an exchanged value can take, those of a standard array I/O; a type the entry
        /// already has is kept in the list.
        /// </summary>
        public List<Tuple<string, int>> GetPossibleDataTypes()
        {
            List<Tuple<string, int>> dataTypes = StandardAliasDeviceIO.GetPossibleDataTypes(
                AliasDeviceIO.Direction == global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface.IoDirection.Out
                    ? StandardAliasDevice.StandardAliasDeviceSubType.Out_Array
                    : StandardAliasDevice.StandardAliasDeviceSubType.In_Array);
            Tuple<string, int> current = Tuple.Create(AliasDeviceIO.DataType, AliasDeviceIO.BitSize);
            if (!string.IsNullOrEmpty(AliasDeviceIO.DataType) && !dataTypes.Contains(current))
            {
                dataTypes.Insert(0, current);
            }
            return dataTypes;
        }

        public bool CanEdit()
        {
            return AliasDeviceIO != null;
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
