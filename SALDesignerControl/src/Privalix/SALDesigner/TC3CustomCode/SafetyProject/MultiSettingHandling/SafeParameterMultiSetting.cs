/*
 * Holds one alias device safe parameter's value in one data set, next to the default data set's
 * value. Setting Value notifies bindings of both Value and the derived IsDefaultValue, and Clone
 * makes the entry for a new data set, starting at the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// A safe parameter of an alias device in one data set of the multi-setting table; it tells
    /// whether it still holds the value of the default data set.
    /// </summary>
    public class SafeParameterMultiSetting : IParameterMultiSetting, INotifyPropertyChanged, ICloneable
    {
        private object mValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public object DefaultValue { get; private set; }

        public object Value
        {
            get { return mValue; }
            set
            {
                // The static Equals also handles null, and setting an equal value raises no event.
                if (!Equals(value, mValue))
                {
                    mValue = value;
                    OnPropertyChanged("Value");
                    // IsDefaultValue is computed from mValue, so bound views must be told it may
                    // have changed too.
                    OnPropertyChanged("IsDefaultValue");
                }
            }
        }

        public bool IsDefaultValue
        {
            // Compared as text, so the int 5 and the string "5" count as equal, and null matches
            // an empty string.
            get { return string.Equals(Convert.ToString(mValue), Convert.ToString(DefaultValue), StringComparison.Ordinal); }
        }

        public IEnumerable<object> PossibleValues { get; private set; }

        public SafeParameterMultiSetting(string name, string displayName, object value, object defaultValue)
        {
            Name = name;
            DisplayName = displayName;
            mValue = value;
            DefaultValue = defaultValue;
            PossibleValues = new object[0];
        }

        /// <summary>
        /// A new data set starts with the default value.
        /// </summary>
        public object Clone()
        {
            return new SafeParameterMultiSetting(Name, DisplayName, DefaultValue, DefaultValue);
        }

        public override string ToString()
        {
            return Convert.ToString(mValue);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local, so a handler removed after the null check cannot cause a null
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
