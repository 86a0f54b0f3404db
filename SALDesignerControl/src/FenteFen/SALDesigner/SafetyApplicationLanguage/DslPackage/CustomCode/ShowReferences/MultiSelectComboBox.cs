using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
    /// <summary>
    /// A combo box whose items are check boxes: any number of values can be ticked; each tick
    /// raises SelectionChanged and the box shows the ticked values.
    /// </summary>
    public class MultiSelectComboBox : ComboBox
    {
        private readonly ObservableCollection<System.Windows.Controls.CheckBox> mCheckBoxes = new ObservableCollection<System.Windows.Controls.CheckBox>();

        /// <summary>
        /// The values to choose from (value, text shown).
        /// </summary>
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            "Values", typeof(IEnumerable<KeyValuePair<object, string>>), typeof(MultiSelectComboBox),
            new PropertyMetadata(null, (d, e) => ((MultiSelectComboBox)d).SetValues((IEnumerable<KeyValuePair<object, string>>)e.NewValue)));

        public IEnumerable<KeyValuePair<object, string>> Values
        {
            get { return (IEnumerable<KeyValuePair<object, string>>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public MultiSelectComboBox()
        {
            ItemsSource = mCheckBoxes;
            IsEditable = true;
            IsReadOnly = true;
        }

        /// <summary>
        /// The values to choose from; setting them clears the ticks.
        /// </summary>
        public void SetValues(IEnumerable<KeyValuePair<object, string>> values)
        {
            mCheckBoxes.Clear();
            foreach (var value in values ?? Enumerable.Empty<KeyValuePair<object, string>>())
            {
                var checkBox = new System.Windows.Controls.CheckBox { Content = value.Value, Tag = value.Key };
                checkBox.Click += (s, e) => OnTicksChanged();
                mCheckBoxes.Add(checkBox);
            }
            UpdateText();
        }

        /// <summary>
        /// The ticked values.
        /// </summary>
        public List<object> SelectedValues
        {
            get { return mCheckBoxes.Where(i => i.IsChecked == true).Select(i => i.Tag).ToList(); }
        }

        /// <summary>
        /// Removes every tick.
        /// </summary>
        public void ClearSelection()
        {
            foreach (var checkBox in mCheckBoxes)
            {
                checkBox.IsChecked = false;
            }
            OnTicksChanged();
        }

        private void OnTicksChanged()
        {
            UpdateText();
            RaiseEvent(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new object[0], new object[0]));
        }

        private void UpdateText()
        {
            Text = string.Join(", ", mCheckBoxes.Where(i => i.IsChecked == true).Select(i => i.Content));
        }
    }
}
