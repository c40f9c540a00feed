/*
 * Receives each new MessageObject value from BindingMessage in its Callback dependency property,
 * which binds two-way by default and updates its source on every change, so the value flows on to
 * whatever Callback is bound to.
 */
namespace UI.Core.EventMessenger
{
    using System.Windows;
    using System.Windows.Data;

    public class MessageBindingCallback :  DependencyObject
    {
        public object Callback
        {
            get { return GetValue(CallbackProperty); }
            set { SetValue(CallbackProperty, value); }
        }

        public static readonly DependencyProperty CallbackProperty = DependencyProperty.Register(
            nameof(Callback), 
            typeof(object), 
            typeof(MessageBindingCallback), 
            new FrameworkPropertyMetadata
        {
            BindsTwoWayByDefault = true,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });
    }
}
