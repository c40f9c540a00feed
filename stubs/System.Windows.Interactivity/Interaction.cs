// Stand-in for System.Windows.Interactivity (Blend SDK, not served by any registry): event triggers attached
// to an element that run their actions when the named event fires, and an action invoking a command.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly ConditionalWeakTable<DependencyObject, TriggerCollection> Triggers =
            new ConditionalWeakTable<DependencyObject, TriggerCollection>();

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            return Triggers.GetValue(obj, o => new TriggerCollection(o));
        }
    }

    public class TriggerCollection : Collection<EventTrigger>
    {
        private readonly DependencyObject _associatedObject;

        public TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
        }

        protected override void InsertItem(int index, EventTrigger item)
        {
            base.InsertItem(index, item);
            // A trigger attaches when it is added, reading EventName at that moment, so EventName
            // must be set before the trigger joins the collection. Later changes to EventName are
            // not followed here, unlike the Blend SDK.
            item.Attach(_associatedObject);
        }
    }

    public class EventTrigger
    {
        public string EventName { get; set; }

        public List<TriggerAction> Actions { get; } = new List<TriggerAction>();

        internal void Attach(DependencyObject associatedObject)
        {
            var eventInfo = associatedObject.GetType().GetEvent(EventName);
            if (eventInfo == null)
            {
                // An event name that the element lacks is silently ignored here, while the Blend
                // SDK throws.
                return;
            }

            var handler = GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(associatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs args)
        {
            foreach (var action in Actions)
            {
                action.Invoke(args);
            }
        }
    }

    public abstract class TriggerAction : DependencyObject
    {
        public abstract void Invoke(object parameter);
    }

    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter { get; set; }

        public override void Invoke(object parameter)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
