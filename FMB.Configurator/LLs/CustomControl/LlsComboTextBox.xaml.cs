/*
 * Combo box control that exposes its choice as the string Value dependency property, with Ids
 * supplying the numeric choices. Picking an entry from Ids writes its text into Value. On load,
 * the combo's Text binding gets an LlsValidationRule and is pushed to its source once, so the rule
 * runs immediately.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using UI.Core.ValidationRules;

namespace FMB.Configurator.LLs.CustomControl
{
    public partial class LlsComboTextBox
    {
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(LlsComboTextBox), new PropertyMetadata(""));

        public ObservableCollection<int> Ids
        {
            get { return (ObservableCollection<int>)GetValue(IdsProperty); }
            set { SetValue(IdsProperty, value); }
        }

        /// <summary>
        /// No default value is registered, so Ids is null until bound, and selection changes are
        /// ignored until then.
        /// </summary>
        public static readonly DependencyProperty IdsProperty =
            DependencyProperty.Register("Ids", typeof(ObservableCollection<int>), typeof(LlsComboTextBox));

        public LlsComboTextBox()
        {
            InitializeComponent();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Ids != null)
            {
                if (e.AddedItems.Count > 0)
                {
                    ComboBoxItem comboBoxItem = e.AddedItems[0] as ComboBoxItem;

                    // Items declared directly as ComboBoxItem are not copied into Value. Only
                    // plain items such as the ints from Ids are, so selecting 5 sets Value to "5".
                    if (comboBoxItem != null)
                    {
                        return;
                    }

                    Value = e.AddedItems[0].ToString();
                }
            }
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            Binding binding = BindingOperations.GetBinding(combo, ComboBox.TextProperty);
            // Assumes the sender is a ComboBox with a Text binding; without one, binding is null
            // and this line throws.
            binding.ValidationRules.Add(new LlsValidationRule());
            BindingExpression expression = BindingOperations.GetBindingExpression(combo, ComboBox.TextProperty);
            expression.UpdateSource();
        }
    }
}
