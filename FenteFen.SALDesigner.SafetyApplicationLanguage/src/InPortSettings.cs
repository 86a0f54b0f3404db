using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Inherits from Object and implements IInPortSettings, IInPortSettingsState,
    /// IInPortSettingsPropertyDescriptorHelper, INotifyPropertyChanged and IDataErrorInfo
    /// </summary>
    internal abstract class InPortSettings : IInPortSettings, IInPortSettingsState, IInPortSettingsPropertyDescriptorHelper, INotifyPropertyChanged, IDataErrorInfo
    {
        #region Fields
        /// <summary>
        /// Current state of this InPort
        /// </summary>
        private InPortSettingsState mState;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new InPortSettings instance
        /// </summary>
        /// <param name="inPort">The InPort related to these InPortSettings</param>
        protected InPortSettings(InPort inPort)
        {
            // Every setting is tied to one port, so a null port is rejected at construction.
            if (inPort == null)
            {
                throw new ArgumentNullException("inPort");
            }

            InPort = inPort;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the current InPort settings
        /// </summary>
        public abstract void ReloadCurrentState();

        /// <summary>
        /// Sets the current InPort settings
        /// </summary>
        public abstract void SetCurrentState();

        /// <summary>
        /// Ensures that some channel interface is selected.
        /// </summary>
        public abstract void EnsureChannelInterfaceInitialized();

        /// <summary>
        /// Creates a new PropertyDescriptorStateFlagsCollection holding state flags for cyclic data InPort settings
        /// </summary>
        /// <returns></returns>
        public abstract PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection();

        /// <summary>
        /// Gets an enumerable of available channel interface values
        /// </summary>
        /// <returns>IEnumerable that can be used to get all available channel interface values exclusively</returns>
        public abstract IEnumerable<string> GetExclusiveChannelInterfaceValues();

        /// <summary>
        /// Gets an enumerable of available Deactivate1 values
        /// </summary>
        /// <returns>IEnumerable that can be used to get all available Deactivate1 values exclusively</returns>
        public abstract IEnumerable<string> GetExclusiveDeactivate1Values();

        /// <summary>
        /// Gets an enumerable of available Deactivate2 values
        /// </summary>
        /// <returns>IEnumerable that can be used to get all available Deactivate2 values exclusively</returns>
        public abstract IEnumerable<string> GetExclusiveDeactivate2Values();
        #endregion

        #region IInPortSettings members
        /// <summary>
        /// Gets the related InPort instance
        /// </summary>
        public InPort InPort { get; protected set; }
        #endregion

        #region IInPortSettingsState members
        /// <summary>
        /// Gets or sets current state
        /// </summary>
        protected InPortSettingsState State
        {
            get
            {
                return mState;
            }

            set
            {
                // Assigning an equal state again raises no notifications.
                if (value != mState)
                {
                    mState = value;
                    // Every Can*, Is* and DiscrepancyTime property reads through mState, so each
                    // one must be listed here. A new property derived from the state needs its
                    // name added, or bound controls will not refresh.
                    OnPropertyChanged(new string[] { "State",
                                                    "CanActivateSingleChannel",
                                                    "CanActivateTwoChannel",
                                                    "CanBreakContact",
                                                    "CanDeactivate",
                                                    "CanMakeContact",
                                                    "IsActivatedSingleChannel",
                                                    "IsActivatedTwoChannel",
                                                    "IsBreakContact",
                                                    "IsDeactivated",
                                                    "IsMakeContact",
                                                    "DiscrepancyTime"});
                }
            }
        }

        /// <summary>
        /// Gets whether current settings allow the port to be activated
        /// with one channel contact
        /// </summary>
        public bool CanActivateSingleChannel { get { return mState.CanActivateSingleChannel; } }

        /// <summary>
        /// Gets whether current settings allow the port to be activated
        /// in two channel mode
        /// </summary>
        public bool CanActivateTwoChannel { get { return mState.CanActivateTwoChannel; } }

        /// <summary>
        /// Gets whether current settings allow the port to break contact
        /// </summary>
        public bool CanBreakContact { get { return mState.CanBreakContact; } }

        /// <summary>
        /// Gets whether current settings allow the port to be deactivated
        /// </summary>
        public bool CanDeactivate { get { return mState.CanDeactivate; } }

        /// <summary>
        /// Gets whether current settings allow the port to make contact
        /// </summary>
        public bool CanMakeContact { get { return mState.CanMakeContact; } }

        /// <summary>
        /// Gets or sets whether the port is currently activated
        /// with one channel contact
        /// </summary>
        public bool IsActivatedSingleChannel { get { return mState.IsActivatedSingleChannel; } set { if (value) ActivateSingleChannel(); } }

        /// <summary>
        /// Gets or sets whether the port is currently activated
        /// in two channel mode
        /// </summary>
        public bool IsActivatedTwoChannel { get { return mState.IsActivatedTwoChannel; } set { if (value) ActivateTwoChannel(); } }

        /// <summary>
        /// Gets or sets whether the port is currently in break contact mode
        /// </summary>
        public bool IsBreakContact { get { return mState.IsBreakContact; } set { if (value) BreakContact(); } }

        /// <summary>
        /// Gets or sets whether the port is currently deactivated
        /// </summary>
        public bool IsDeactivated { get { return mState.IsDeactivated; } set { if (value) Deactivate(); } }

        /// <summary>
        /// Gets or sets whether the port is currently in make contact mode
        /// </summary>
        public bool IsMakeContact { get { return mState.IsMakeContact; } set { if (value) MakeContact(); } }

        /// <summary>
        /// Gets or sets discrepancy time (only used when
        /// IsActivatedTwoChannel is true)
        /// </summary>
        /// <value>
        /// The discrepancy time in ms.
        /// </value>
        public uint DiscrepancyTime
        {
            get
            {
                // Outside two-channel mode the stored time is hidden and 0 is reported; the value
                // in the state is kept.
                return IsActivatedTwoChannel ? mState.DiscrepancyTime : 0u;
            }
            set
            {
                // Outside two-channel mode the assigned value is dropped. The notification still
                // fires so bindings read back 0 and discard the entered value.
                if (IsActivatedTwoChannel)
                {
                    mState.DiscrepancyTime = value;
                }

                OnPropertyChanged("DiscrepancyTime");
            }
        }

        /// <summary>
        /// Increases <see cref="DiscrepancyTime"/> by one value step
        /// </summary>
        /// <seealso cref="DiscrepancyTime"/>
        public void IncreaseDiscrepancyTime()
        {
            // Steps are ignored unless two-channel mode is active. The notification is raised
            // either way, so the shown value stays in line with the getter.
            if (IsActivatedTwoChannel)
            {
                mState.IncreaseDiscrepancyTime();
            }
            OnPropertyChanged("DiscrepancyTime");
        }

        /// <summary>
        /// Decreases <see cref="DiscrepancyTime"/> by one value step
        /// </summary>
        /// <seealso cref="DiscrepancyTime"/>
        public void DecreaseDiscrepancyTime()
        {
            if (IsActivatedTwoChannel)
            {
                mState.DecreaseDiscrepancyTime();
            }
            OnPropertyChanged("DiscrepancyTime");
        }

        /// <summary>
        /// Sets new state IsActivatedSingleChannel
        /// </summary>
        public virtual void ActivateSingleChannel()
        {
            // This is also reached by setting IsActivatedSingleChannel to true; assigning false to
            // any Is* property does nothing, so a mode is left only by choosing another. A request
            // the current state does not allow is ignored without an error.
            if (CanActivateSingleChannel)
            {
                // The transition goes through State rather than mState, so the full set of change
                // notifications is raised.
                State = mState.Next(InPortSettingsState.ActivationEnum.ActivatedSingleChannel);
            }
        }

        /// <summary>
        /// Sets new state IsActivatedTwoChannel
        /// </summary>
        public virtual void ActivateTwoChannel()
        {
            if (CanActivateTwoChannel)
            {
                State = mState.Next(InPortSettingsState.ActivationEnum.ActivatedTwoChannel);
            }
        }

        /// <summary>
        /// Sets new state IsBreakContact
        /// </summary>
        public virtual void BreakContact()
        {
            if (CanBreakContact)
            {
                // Contact type and activation are separate dimensions of the state, each changed
                // through its own Next overload.
                State = mState.Next(InPortSettingsState.ContactEnum.BreakContact);
            }
        }

        /// <summary>
        /// Sets new state IsDeactivated
        /// </summary>
        public virtual void Deactivate()
        {
            if (CanDeactivate)
            {
                State = mState.Next(InPortSettingsState.ActivationEnum.Deactivated);
            }
        }

        /// <summary>
        /// Sets new state IsMakeContact
        /// </summary>
        public virtual void MakeContact()
        {
            if (CanMakeContact)
            {
                State = mState.Next(InPortSettingsState.ContactEnum.MakeContact);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies changes to properties
        /// </summary>
        /// <param name="propertyNames">Names of the properties that changed</param>
        protected virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null call.
            var handler = PropertyChanged;

            if (handler != null)
            {
                foreach (var propertyName in propertyNames)
                {
                    // One event is raised for each name, in array order. Listeners may therefore
                    // briefly see only part of the dependent properties refreshed.
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // There is no object-level error; validation is reported per property only.
                return null;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Per-property validation messages come from the current state, so they change
                // whenever the state is replaced.
                return mState[columnName];
            }
        }

        #endregion
    }
}
