/*
 * Wraps a typed Action<T> behind a non-generic base so that actions for different payload types
 * can be held and run through one object-typed Execute. Each entry records the subscriber type and
 * the payload type T.
 */
namespace UI.Core.EventMessenger
{
    using System;

    public abstract class RegisteredAction
    {
        public Type SubscriberType { get; private set; }
        public Type Type { get; private set; }

        protected RegisteredAction(Type subscriberType, Type type)
        {
            this.SubscriberType = subscriberType;
            this.Type = type;
        }

        public abstract void Execute(object args);
    }

    public class RegisteredAction<T> : RegisteredAction
    {
        public RegisteredAction(Type subscriberType, Action<T> action)
            : base(subscriberType, typeof(T))
        {
            Action = action;
        }

        public Action<T> Action { get; private set; }

        public override void Execute(object args)
        {
            // A payload that is not a T makes this cast throw before the action runs.
            Action((T)args);
        }
    }
}
