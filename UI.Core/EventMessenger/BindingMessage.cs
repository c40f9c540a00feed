/*
 * Holds a message object in a WPF dependency property and copies each new value of it into the
 * Callback property of every attached MessageBindingCallback. The base class's change handler
 * routes MessageObject changes to MessageObjectChanged here. LookupKey is a separate integer
 * dependency property that defaults to 0.
 */
namespace UI.Core.EventMessenger
{
    using System.Collections.ObjectModel;
    using System.Windows;

    public class BindingMessage : Message
    {
        public int LookupKey
        {
            get { return (int)GetValue(LookupKeyProperty); }
            set { SetValue(LookupKeyProperty, value); }
        }

        public ObservableCollection<MessageBindingCallback> MessageCallbacks { get; private set; }

        public BindingMessage()
        {
            MessageCallbacks = new ObservableCollection<MessageBindingCallback>();
        }

        public static readonly DependencyProperty LookupKeyProperty = DependencyProperty.Register(
            nameof(LookupKey),
            typeof(int),
            typeof(BindingMessage), new PropertyMetadata(0));

        public override void MessageObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var messageBinding = d as BindingMessage;

            if (messageBinding == null)
            {
                return;
            }

            // Callbacks added after a change get nothing until MessageObject changes again, and an
            // empty collection makes the change do nothing.
            foreach (var callback in messageBinding.MessageCallbacks)
            {
                callback.Callback = e.NewValue;
            }
        }
    }
}
