using System.Windows;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Comma-separated names of the rules <see cref="ValidationRuleSelector"/> applies; bindable from XAML.
    /// </summary>
    public class ValidationRuleName : DependencyObject
    {
        /// <summary>
        /// A dependency property, so the rule names can come from a binding rather than only a
        /// fixed XAML string.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(ValidationRuleName));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
    }
}
