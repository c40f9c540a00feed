/*
 * Declares the MessageObject dependency property and forwards its change notifications to the
 * instance's MessageObjectChanged override. The property binds two-way by default and pushes
 * updates to its source on every change.
 */
namespace UI.Core.EventMessenger
{
    using System.Windows;
    using System.Windows.Data;

    public abstract class Message : DependencyObject
    {
        public abstract void MessageObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e);

        private static void OnMessageObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var messageBinding = d as BindingMessage;

            messageBinding?.MessageObjectChanged(d, e);
        }

        /// <summary>
        /// Registered with BindingMessage as owner type, and the static handler forwards only when
        /// the changed object is a BindingMessage, so other Message subclasses never get a
        /// MessageObjectChanged call.
        /// </summary>
        public static readonly DependencyProperty MessageObjectProperty = DependencyProperty.Register(
            nameof(MessageObject),
            typeof(object),
            typeof(BindingMessage),
            new FrameworkPropertyMetadata(null, OnMessageObjectChanged)
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

        public object MessageObject
        {
            get { return GetValue(MessageObjectProperty); }
            set { SetValue(MessageObjectProperty, value); }
        }
    }
}
