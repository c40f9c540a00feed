/*
 * When the InfoParameter attached property is set on a control, the change callback builds a new
 * behavior holding the new value and enables it on that control at once. Enabling adds a
 * MouseEnter event trigger whose InvokeCommandAction runs the SetInfo command of the application
 * resource "InfoLocator", passing the parameter. If a command action already exists in the
 * control's triggers, only its parameter is replaced, so changing the value again never stacks a
 * second trigger.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Jalterex.WPF.Base.Behaviors;

namespace UI.Core.Behaviors
{
    /// <summary>
    /// Behavior that can be attached to a control to set the info parameter on mouse enter
    /// </summary>
    public class SetTooltipInfoBehavior : IBehavior
    {
        /// <summary>
        /// Attached in XAML: the control sets the info of this parameter (its id) on mouse enter
        /// </summary>
        public static readonly DependencyProperty InfoParameterProperty = DependencyProperty.RegisterAttached(
            "InfoParameter", typeof(object), typeof(SetTooltipInfoBehavior), new PropertyMetadata(null, (d, e) => new SetTooltipInfoBehavior(e.NewValue).OnEnabled(d)));

        /// <summary>
        /// Accessor pair that lets XAML read and write the attached property; writing through
        /// SetInfoParameter fires the change callback above.
        /// </summary>
        public static object GetInfoParameter(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(InfoParameterProperty);
        }

        public static void SetInfoParameter(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(InfoParameterProperty, value);
        }

        /// <summary>
        /// Value handed to the SetInfo command as its parameter when the mouse enters the control.
        /// </summary>
        public object InfoParameter { get; private set; }


        public SetTooltipInfoBehavior(object infoParameter)
        {
            InfoParameter = infoParameter;
        }

        public void OnEnabled(DependencyObject dependencyObject)
        {
            var control = dependencyObject as Control;
            // Only Control targets get a trigger; any other element is left untouched.
            if (control == null) return;

            // a parameter that changes again changes the one trigger's parameter
            var existing = Interaction.GetTriggers(dependencyObject).SelectMany(x => x.Actions).OfType<InvokeCommandAction>().FirstOrDefault();
            // Reuses the first InvokeCommandAction found in any trigger on the element.
            if (existing != null)
            {
                existing.CommandParameter = InfoParameter;
                return;
            }

            var command = new InvokeCommandAction {CommandParameter = InfoParameter};
            // FindResource throws if "InfoLocator" is not in the application resources, so that
            // resource must exist before the property is set.
            BindingOperations.SetBinding(command, InvokeCommandAction.CommandProperty, new Binding { Path = new PropertyPath("SetInfo"), Source = Application.Current.FindResource("InfoLocator") });

            // Fully qualified to use the Interactivity trigger rather than
            // System.Windows.EventTrigger.
            var trigger = new System.Windows.Interactivity.EventTrigger {EventName = "MouseEnter"};
            trigger.Actions.Add(command);

            var triggers = Interaction.GetTriggers(dependencyObject);
            triggers.Add(trigger);
        }

        public void OnDisabling(DependencyObject dependencyObject)
        {
            var control = dependencyObject as Control;
            if (control == null) return;
        }
    }
}
