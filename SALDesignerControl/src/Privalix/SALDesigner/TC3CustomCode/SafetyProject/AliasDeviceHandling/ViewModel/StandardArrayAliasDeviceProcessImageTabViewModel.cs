using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

/// <summary>
/// View model for the standard process image tab.
/// </summary>
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class StandardArrayAliasDeviceProcessImageTabViewModel : AliasDeviceProcessImageTabViewModel
    {
        #region Constructor
        public StandardArrayAliasDeviceProcessImageTabViewModel(AliasDeviceViewModel parentViewModel,
                                                           StandardAliasDevice aliasDevice) :
            base(parentViewModel, aliasDevice)
        {
            // Marks this tab as the array process image tab so the parent can tell it apart from
            // the other tab kinds.
            TabType = AliasDeviceViewModelTabType.ArrayProcessImageTab;
        }
        #endregion



        #region Attributes
        /// <summary>
        /// Label for the standard memory solution dimension 1
        /// </summary>
        public string Dimensions1Label
        {
            get
            {
                return Resources.LUTHandling_LUTCreationDialogNumElemensDim1Label;
            }
        }
        /// <summary>
        /// Label for the standard memory solution dimension 2
        /// </summary>
        public string Dimensions2Label
        {
            get
            {
                return Resources.LUTHandling_LUTCreationDialogNumElemensDim2Label;
            }
        }
        /// <summary>
        /// Label for the standard memory solution dimension 3
        /// </summary>
        public string Dimensions3Label
        {
            get
            {
                return Resources.LUTHandling_LUTCreationDialogNumElemensDim3Label;
            }
        }
        /// <summary>
        /// True when the device has at least one input IO; this decides which side shows the shared
        /// element counts.
        /// </summary>
        public bool DirectionIn
        {
            get
            {
                try
                {
                    // Any exception while reading the IOs, for example a missing IO list, is
                    // swallowed and treated as "no inputs", so the In/Out getters fall back to
                    // showing the device value.
                    return mAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).ToList().Count > 0;
                }
                catch
                {
                }
                return false;
            }
        }
        public bool DirectionOut
        {
            get
            {
                try
                {
                    // Same fallback as DirectionIn: a failing IO query counts as "no outputs".
                    return mAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).ToList().Count > 0;
                }
                catch
                {
                }
                return false;
            }
        }
        
        /// <summary>
        /// Gets/Sets the number of boolean (array) entries in the standard memory solution image in dimension 1
        /// </summary>
        public uint NumberOfElementsDim1In
        {
            // The device has one set of dimension counts shared by input and output, so this shows
            // 0 whenever the device has any output IO; with both directions present, both In and
            // Out read 0.
            get
            {
                //per default the out values are used
                if (DirectionOut)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    StandardAliasDevice device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim1;
                }
                return 0;
            }

            set
            {
                // only change the value when 
                // - the device's existing value has been set and 
                // - it is different from what has been provided.  
                // That way, we can achieve "no change" when e.g. simply clicking on the field w/o changing anything.
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    StandardAliasDevice device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim1 != value)
                    {
                        device.NumberOfElementsDim1 = value;
                        OnChanged();
                    }
                }

                // Raised even when nothing was written, so the view rereads the getter and
                // discards a rejected edit.
                OnPropertyChanged("NumberOfElementsDim1In");
            }
        }

        public uint NumberOfElementsDim2In
        {
            get
            {
                //per default the out values are used
                if (DirectionOut)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim2;
                }
                return 0;
            }

            set
            {
                // only change the value when 
                // - the device's existing value has been set and 
                // - it is different from what has been provided.  
                // That way, we can achieve "no change" when e.g. simply clicking on the field w/o changing anything.
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim2 != value)
                    {
                        device.NumberOfElementsDim2 = value;
                        OnChanged();
                    }
                }

                OnPropertyChanged("NumberOfElementsDim2In");
            }
        }

        public uint NumberOfElementsDim3In
        {
            get
            {
                //per default the out values are used
                if (DirectionOut)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim3;
                }
                return 0;
            }

            set
            {
                // only change the value when 
                // - the device's existing value has been set and 
                // - it is different from what has been provided.  
                // That way, we can achieve "no change" when e.g. simply clicking on the field w/o changing anything.
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim3 != value)
                    {
                        device.NumberOfElementsDim3 = value;
                        OnChanged();
                    }
                }

                OnPropertyChanged("NumberOfElementsDim3In");
            }
        }

        /// <summary>
        /// Gets/Sets the number of boolean (array) entries in the standard memory solution image
        /// </summary>
        public uint NumberOfElementsDim1Out
        {
            get
            {
                // Mirrors the In getters: any input IO hides the shared value from the Out side,
                // and a device with no IOs at all shows it on both sides.
                if (DirectionIn)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim1;
                }
                return 0;
            }

            set
            {
                // Writes the field shared with the In side. OnChanged fires only on a real change,
                // but the property notification below is raised on every set so the field snaps
                // back to the stored value when CanChange refuses.
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim1 != value)
                    {
                        device.NumberOfElementsDim1 = value;
                        OnChanged();
                    }
                }
                OnPropertyChanged("NumberOfElementsDim1Out");
            }
        }

        public uint NumberOfElementsDim2Out
        {
            get
            {
                if (DirectionIn)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim2;
                }
                return 0;
            }

            set
            {
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim2 != value)
                    {
                        device.NumberOfElementsDim2 = value;
                        OnChanged();
                    }
                }
                OnPropertyChanged("NumberOfElementsDim2Out");
            }
        }

        public uint NumberOfElementsDim3Out
        {
            get
            {
                if (DirectionIn)
                {
                    return 0;
                }
                if (mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    return device.NumberOfElementsDim3;
                }
                return 0;
            }

            set
            {
                if (CanChange() && mAliasDevice is StandardAliasDevice)
                {
                    var device = mAliasDevice as StandardAliasDevice;
                    if (device.NumberOfElementsDim3 != value)
                    {
                        device.NumberOfElementsDim3 = value;
                        OnChanged();
                    }
                }

                OnPropertyChanged("NumberOfElementsDim3Out");
            }
        }
        

        #endregion // Attributes

        #region Variables
        /// <summary>
        /// Null when the held device is not a StandardAliasDevice, which is why the element-count
        /// properties test the type themselves instead of using this.
        /// </summary>
        protected StandardAliasDevice AliasDevice { get { return mAliasDevice as StandardAliasDevice; } }
        #endregion // Variables

        #region Properties
        /// <summary>
        /// Gets all possible process image input message sizes.
        /// Standard process image only consists of one 'pseudo' message size with an empty designation 
        /// </summary>
        public override List<MessageSizeViewModel> PossibleInputMessageSizes
        {
            get 
            { 
                return PossibleMessageSizes;
            }
        }

        /// <summary>
        /// Gets/Sets the currently selected process image message size.
        /// </summary>
        public override int InputMessageSize
        {
            get
            {
                return MessageSize;
            }
            set
            {                
                MessageSize = value;
            }
        }

        /// <summary>
        /// Gets all possible process image output message sizes.
        /// Standard process image only consists of one 'pseudo' message size with an empty designation 
        /// </summary>
        public override List<MessageSizeViewModel> PossibleOutputMessageSizes
        {
            get
            {
                return PossibleMessageSizes;
            }
        }

        /// <summary>
        /// Gets/Sets the currently selected process image message size.
        /// </summary>
        public override int OutputMessageSize
        {
            get
            {
                return MessageSize;
            }
            set
            {
                MessageSize = value;
            }
        }

        /// <summary>
        /// Gets all possible process image message sizes.
        /// Standard process image only consists of one 'pseudo' message size with an empty designation 
        /// </summary>
        protected List<MessageSizeViewModel> PossibleMessageSizes
        {
            get 
            {                
                // A new single-entry list is built on every read, so bindings never see a stable
                // instance; the entry always carries size 0 from MessageSize.
                return new List<MessageSizeViewModel> { new StandardMessageSizeViewModel(MessageSize) };                
            }            
        }

        /// <summary>
        /// Gets/Sets the currently selected process image message size.
        /// Has no meaning for the standard process image -> implemented empty
        /// </summary>
        protected int MessageSize
        {
            // Always 0 and the setter discards the value, so the input and output message size
            // selections never change any state.
            get
            {                                
                // nothing to do here                                
                return 0;
            }
            set
            {                
                // nothing to do here                
            }
        }
        #endregion // Properties

        #region Base Implementation

        #region AliasDeviceProcessImageTabViewModel Implementation
        /// <summary>
        /// Both overrides delegate to RefreshViewModels with the matching direction.
        /// </summary>
        protected override void RefreshInputViewModels()
        {
            RefreshViewModels(IoDirection.In);
        }

        protected override void RefreshOutputViewModels()
        {
            RefreshViewModels(IoDirection.Out);
        }

        protected void RefreshViewModels(IoDirection direction)
        {
            ObservableCollection<AliasDeviceIOViewModel> viewModels;

            // Input and output share this one method, so the collection picked here is the only
            // thing that separates the two lists; clearing it below drops the other direction's
            // entries too if the two ever resolve to the same collection.
            viewModels = (direction == IoDirection.In) ? InputViewModels : OutputViewModels;            

            // Get all external standard io subobjects
            List<IAliasDeviceIO> aliasIOs = (from io in mAliasDevice.IOs
                where io.Direction == direction
                where (io.SafetyType & IoSafetyType.Standard) != 0
                orderby io.BitOffsMessage
                select io).ToList();

            // The list is rebuilt from scratch on every refresh rather than merged, so view models
            // held from an earlier refresh no longer belong to the tab afterwards.
            viewModels.Clear();
            foreach (var aliasIOView in aliasIOs)
            {                
                // Standard IOs get the specialised view model and every other IO that passed the
                // filter falls back to the generic one, so a non-standard IO type carrying the
                // Standard flag still shows up.
                if (aliasIOView is StandardAliasDeviceIO)
                {
                    viewModels.Add(new StandardAliasDeviceIOViewModel(this, (StandardAliasDeviceIO)aliasIOView));
                }
                else
                {
                    viewModels.Add(new AliasDeviceIOViewModel(this, aliasIOView));
                }
            }
        }
        #endregion

        #region AliasDeviceViewModel

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // The new device must be exactly the same runtime type as the current one; a derived
            // or base type is rejected even though it would pass an "is" test. This dereferences
            // the current device, so it relies on the tab having been built with a non-null
            // standard device.
            if (aliasDevice.GetType() != AliasDevice.GetType())
            {
                throw new ArgumentException(String.Format("'aliasDevice' is not of type '{0}'.", AliasDevice.GetType()));
            }
            base.OnAliasChanged(aliasDevice);
        }
        #endregion

        #region MessageSizeViewModel
        /// <summary>
        /// The one pseudo message size offered by this tab; its empty display text leaves the size
        /// selector blank.
        /// </summary>
        public class StandardMessageSizeViewModel : MessageSizeViewModel
        {
            #region Constructor
            public StandardMessageSizeViewModel(int size) :
                base(size)
            {

            }
            #endregion // Constructor

            public override string DisplaySize
            {
                get
                {
                    // Shown blank whatever size the base holds, since the message size has no
                    // meaning here.
                    return String.Empty;
                }
            }
        }
        #endregion
        #endregion
    }
}
