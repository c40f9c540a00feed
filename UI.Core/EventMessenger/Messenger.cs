/*
 * Carries values between view models through two independent channels held by one shared instance.
 * Typed actions are stored with their subscriber type and run by Send when the sent type argument
 * matches. Property relaying pairs a registered source property with subscribed target properties
 * through WPF bindings keyed by an integer lookup key. Register binds a BindingMessage to the
 * source, and Subscribe binds a MessageBindingCallback to the target and attaches it to that
 * message. A Subscribe made before its key is registered is kept as a pending Subscription and
 * bound when Register for that key runs, so either call order works.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace UI.Core.EventMessenger
{
    public class Messenger
    {
        #region Singleton

        private static readonly object Lock = new object();

        private static Messenger _messenger;

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once the instance exists,
        /// and the inner test stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static Messenger Instance
        {
            get
            {
                if (_messenger == null)
                {
                    lock (Lock)
                    {
                        if (_messenger == null)
                        {
                            _messenger = new Messenger();
                        }
                    }
                }

                return _messenger;
            }
        }

        #endregion

        private readonly ObservableCollection<RegisteredAction> _registeredActions = new ObservableCollection<RegisteredAction>();

        /// <summary>
        /// Each call adds a new entry, so subscribing the same action twice makes it run twice per
        /// Send.
        /// </summary>
        public void Subscribe<T>(Type subscriberType, Action<T> action)
        {
            _registeredActions.Add(new RegisteredAction<T>(subscriberType, action));
        }

        public void UnSubscribe<T>(Type subscriberType)
        {
            // Copied to a list first because removing from the collection while the Where query
            // still enumerates it would throw InvalidOperationException.
            List<RegisteredAction> registeredActions = _registeredActions.Where(x => x.SubscriberType == subscriberType && x.Type == typeof(T)).ToList();

            foreach (RegisteredAction registeredAction in registeredActions)
            {
                _registeredActions.Remove(registeredAction);
            }
        }

        public void Send<T>(T args)
        {
            // Only entries whose Type equals typeof(T) exactly run, where T is the static type
            // argument and not the runtime type of args; the snapshot lets an action subscribe or
            // unsubscribe during Execute without breaking the loop.
            List<RegisteredAction> registeredActions = _registeredActions.Where(x => x.Type == typeof(T)).ToList();

            foreach (RegisteredAction registeredAction in registeredActions)
            {
                registeredAction.Execute(args);
            }
        }

        public void UnRegister<T>()
        {
            // Removes every action for T whatever its subscriber type, unlike UnSubscribe, which
            // also matches the subscriber.
            List<RegisteredAction> registeredActions = _registeredActions.Where(x => x.Type == typeof(T)).ToList();

            foreach (RegisteredAction registeredAction in registeredActions)
            {
                _registeredActions.Remove(registeredAction);
            }
        }

        /// <summary>
        /// Registered source messages; Register keeps at most one per lookup key by replacing any
        /// earlier one.
        /// </summary>
        private readonly ObservableCollection<BindingMessage> _messages = new ObservableCollection<BindingMessage>();

        #region Register

        /// <summary>
        /// The lambda body must be a plain member access on a property, such as x =&gt; x.Items;
        /// any other expression fails the casts with InvalidCastException. The source property is
        /// bound one way into the new message, optionally through valueConverter.
        /// </summary>
        public void Register<T, K>(T targetProperty, Expression<Func<T, K>> property, int lookupKey, IValueConverter valueConverter = null)
        {
            BindingMessage message = new BindingMessage();

            MemberExpression expression = (MemberExpression)property.Body;

            PropertyInfo propertyInfo = (PropertyInfo)expression.Member;

            Binding binding = new Binding(propertyInfo.Name)
            {
                Mode = BindingMode.OneWay,
                Source = targetProperty,
                Converter = valueConverter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true,
            };

            message.SetValue(BindingMessage.LookupKeyProperty, lookupKey);

            BindingOperations.SetBinding(message, Message.MessageObjectProperty, binding);

            BindingMessage existingMessage = _messages.FirstOrDefault(x => x.LookupKey == lookupKey);

            if (existingMessage != null)
            {
                // the subscribers bound to the earlier message take the new one's value from now on
                foreach (MessageBindingCallback callback in existingMessage.MessageCallbacks)
                {
                    message.MessageCallbacks.Add(callback);
                    callback.Callback = message.MessageObject;
                }

                BindingOperations.ClearAllBindings(existingMessage);

                _messages.Remove(existingMessage);
            }

            _messages.Add(message);

            // Retries every pending subscription now that a message exists; only those whose key
            // has a message can bind, and the rest stay pending.
            foreach (Subscription subscription in _subscriptions)
            {
                if (Register(subscription))
                {
                    subscription.Subscribed = true;
                }
            }

            // Resolved subscriptions are removed after the loop, since removing them inside the
            // foreach would throw.
            _subscriptions.Where(x => x.Subscribed).ToList().ForEach(y => { _subscriptions.Remove(y); });
        }

        /// <summary>
        /// Returns false only when no message has the subscription's key; otherwise it returns
        /// SetBinding's result, which is always true.
        /// </summary>
        private bool Register(Subscription subscription)
        {
            BindingMessage message = _messages.FirstOrDefault(x => x.LookupKey == subscription.LookupKey);

            if (message == null)
            {
                return false;
            }

            return SetBinding(message, subscription.Target, subscription.PropertyInfo, (IValueConverter)subscription.ValueConverter, subscription.ValueConverterParameter);
        }

        /// <summary>
        /// Binds a new callback one way to source into the target's property, so values the
        /// callback receives are written to that property, and attaches the callback to the
        /// message.
        /// </summary>
        private bool SetBinding(BindingMessage message, object targetProperty, PropertyInfo propertyInfo, IValueConverter valueConverter = null, object valueConverterParameter = null)
        {
            Binding callbackBinding = new Binding(propertyInfo.Name)
            {
                Mode = BindingMode.OneWayToSource,
                Source = targetProperty,
                Converter = valueConverter,
                ConverterParameter = valueConverterParameter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true,
            };

            MessageBindingCallback callback = new MessageBindingCallback();

            BindingOperations.SetBinding(callback, MessageBindingCallback.CallbackProperty, callbackBinding);

            message.MessageCallbacks.Add(callback);

            BindingExpression bindingExpression = BindingOperations.GetBindingExpression(callback, MessageBindingCallback.CallbackProperty);

            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }

            return true;
        }

        /// <summary>
        /// An unknown key returns without change; pending subscriptions for the key and the
        /// callbacks' own bindings are left as they are.
        /// </summary>
        public void UnRegister(int lookupKey)
        {
            BindingMessage message = _messages.FirstOrDefault(x => x.LookupKey == lookupKey);

            if (message == null)
            {
                return;
            }

            BindingOperations.ClearAllBindings(message);

            _messages.Remove(message);
        }

        /// <summary>
        /// Tears down only the binding channel: callback and message bindings are cleared, then
        /// messages and pending subscriptions; typed actions in _registeredActions are kept.
        /// </summary>
        public void UnRegisterAll()
        {
            foreach (BindingMessage message in _messages)
            {
                foreach (MessageBindingCallback messageCallback in message.MessageCallbacks)
                {
                    BindingOperations.ClearAllBindings(messageCallback);
                }

                message.MessageCallbacks.Clear();

                BindingOperations.ClearAllBindings(message);
            }

            _messages.Clear();

            _subscriptions.Clear();
        }

        #endregion

        #region Subscribe

        /// <summary>
        /// Binds at once if a message with lookupKey exists; otherwise it stores a pending
        /// Subscription that Register binds later. Each call adds another callback, even for the
        /// same target and key.
        /// </summary>
        public void Subscribe<T, K>(T targetProperty, Expression<Func<T, K>> propertyName, int lookupKey, IValueConverter valueConverter = null, object valueConverterParameter = null)
        {
            MemberExpression expression = (MemberExpression)propertyName.Body;

            PropertyInfo propertyInfo = (PropertyInfo)expression.Member;

            BindingMessage message = _messages.FirstOrDefault(x => x.LookupKey == lookupKey);

            if (message == null)
            {
                _subscriptions.Add(new Subscription
                {
                    Target = targetProperty,
                    PropertyInfo = propertyInfo,
                    LookupKey = lookupKey,
                    ValueConverter = valueConverter,
                    ValueConverterParameter = valueConverterParameter
                });

                return;
            }

            SetBinding(message, targetProperty, propertyInfo, valueConverter, valueConverterParameter);
        }

        private readonly ObservableCollection<Subscription> _subscriptions = new ObservableCollection<Subscription>();

        #endregion
    }

    /// <summary>
    /// Pending subscription data; Subscribed marks entries bound during Register so they can be
    /// removed after the retry loop, and ValueConverter is stored as object and cast back to
    /// IValueConverter when bound.
    /// </summary>
    internal class Subscription
    {
        public object Target { get; set; }
        public PropertyInfo PropertyInfo { get; set; }
        public int LookupKey { get; set; }
        public bool Subscribed { get; set; }
        public object ValueConverter { get; set; }
        public object ValueConverterParameter { get; set; }
    }
}
