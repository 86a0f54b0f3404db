namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;

    using System;

    /// <summary>
    /// Provides a StandardAliasDeviceProcessImageTabViewModel.
    /// </summary>
    public class StandardAliasDeviceProcessImageTabViewModel : AliasDeviceProcessImageTabViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardAliasDeviceProcessImageTabViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="aliasDevice"><see cref="StandardAliasDevice"/> The AliasDevice to edit.</param>
        public StandardAliasDeviceProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, StandardAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            this.TabType = AliasDeviceViewModelTabType.ProcessImageTab;
        }

        /// <summary>
        /// Gets the device of the alias.
        /// </summary>
        protected StandardAliasDevice AliasDevice
        {
            get
            {
                // Returns null when the base device is not a StandardAliasDevice.
                return this.mAliasDevice as StandardAliasDevice;
            }
        }

        /// <summary>
        /// Gets a list of possible input <see cref="MessageSizeViewModel"/>.
        /// </summary>
        public override List<MessageSizeViewModel> PossibleInputMessageSizes
        {
            get { return this.PossibleMessageSizes; }
        }

        /// <summary>
        /// Gets or sets the currently selected input message size.
        /// </summary>
        public override int InputMessageSize
        {
            get
            {
                return this.MessageSize;
            }

            set
            {
                this.MessageSize = value;
            }
        }

        /// <summary>
        /// Gets a list of possible output <see cref="MessageSizeViewModel"/>.
        /// </summary>
        public override List<MessageSizeViewModel> PossibleOutputMessageSizes
        {
            get { return this.PossibleMessageSizes; }
        }

        /// <summary>
        /// Gets or sets the currently selected output message size.
        /// </summary>
        public override int OutputMessageSize
        {
            get
            {
                return this.MessageSize;
            }

            set
            {
                this.MessageSize = value;
            }
        }

        /// <summary>
        /// Gets a list of <see cref="MessageSizeViewModel"/> standart.
        /// </summary>
        protected List<MessageSizeViewModel> PossibleMessageSizes
        {
            // A new single-entry list is built on each read, so standard devices offer exactly one
            // size choice.
            get
            {
                var possibleSizes = new List<MessageSizeViewModel>();

                possibleSizes.Add(new StandardMessageSizeViewModel(this.MessageSize));

                return possibleSizes;
            }
        }

        /// <summary>
        /// Gets or sets the message size of a Standard Device.
        /// Standard Devices has no additional Sizes.
        /// </summary>
        protected int MessageSize
        {
            // Standard devices have no size choice: the getter is always 0 and setting has no
            // effect, and input and output share this value.
            get
            {
                return 0;
            }
            set
            {

            }
        }

        /// <summary>
        /// Updates the view models for input part.
        /// </summary>
        protected override void RefreshInputViewModels()
        {
            this.RefreshViewModels(IoDirection.In);
        }

        /// <summary>
        /// Updates the view models for output part.
        /// </summary>
        protected override void RefreshOutputViewModels()
        {
            this.RefreshViewModels(IoDirection.Out);
        }

        /// <summary>
        /// Rebuilds the view models for one direction from the IOs that carry the Standard safety
        /// flag, ordered by bit offset in the message.
        /// </summary>
        protected void RefreshViewModels(IoDirection direction)
        {
            System.Collections.ObjectModel.ObservableCollection<AliasDeviceIOViewModel> viewModels =
                direction == IoDirection.In ? this.InputViewModels : this.OutputViewModels;

            // With no device set, the existing view models are left as they are.
            if (null == this.mAliasDevice)
            {
                return;
            }

            var relevantIos =
                (from io in this.mAliasDevice.IOs
                 where io.Direction == direction
                       && (io.SafetyType & IoSafetyType.Standard) != 0
                 orderby io.BitOffsMessage ascending
                 select io).ToList();

            viewModels.Clear();

            foreach (IAliasDeviceIO io in relevantIos)
            {
                // Standard IOs get their own view model type; all other IOs use the generic one.
                if (io is StandardAliasDeviceIO)
                {
                    viewModels.Add(new StandardAliasDeviceIOViewModel(this, (StandardAliasDeviceIO)io));
                }
                else
                {
                    viewModels.Add(new AliasDeviceIOViewModel(this, io));
                }
            }
        }


        /// <summary>
        /// Refreshes bindings if the alias has changed.
        /// </summary>
        /// <param name="aliasDevice">The alias.</param>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // The type check happens before the base class swaps in the new device.
            if (aliasDevice.GetType() != this.AliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", this.AliasDevice.GetType()));
            }

            base.OnAliasChanged(aliasDevice);
        }

        /// <summary>Class for the message size view model for the standard view model.</summary>
        public class StandardMessageSizeViewModel : MessageSizeViewModel
        {
            /// <summary>
            /// Gets the default display size.
            /// </summary>
            public override string DisplaySize
            {
                // No size text is shown for standard devices.
                get { return string.Empty; }
            }

            /// <summary>Initializes a new instance of the <see cref="StandardMessageSizeViewModel"/> class.</summary>
            /// <param name="size">The size to set the model to.</param>
            public StandardMessageSizeViewModel(int size)
                : base(size)
            {
            }
        }
    }
}
