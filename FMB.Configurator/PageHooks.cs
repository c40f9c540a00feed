using System.Windows;
using Jalterex.WPF.Base;

namespace FMB.Configurator
{
    /// <summary>
    /// Set on a page's view: its view model is told when the page is shown (OnChangedInit) and when it is left (OnChangeCleanup).
    /// </summary>
    public static class PageHooks
    {
        /// <summary>
        /// Default is false; nothing is hooked until a view sets it to true.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool), typeof(PageHooks), new PropertyMetadata(false, OnEnabledChanged));

        public static bool GetEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject element, bool value)
        {
            element.SetValue(EnabledProperty, value);
        }

        /// <summary>
        /// Each change to true adds another Loaded/Unloaded pair, and setting it back to false
        /// leaves them attached.
        /// </summary>
        private static void OnEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var element = dependencyObject as FrameworkElement;
            if (element == null || !(bool)args.NewValue)
            {
                return;
            }

            // Unloaded comes once the view has left the tree and its inherited DataContext is null: clean up the one Loaded started.
            ViewModel started = null;
            // The view model is captured at Loaded because DataContext can no longer be read once
            // Unloaded fires.
            element.Loaded += (sender, e) => (started = element.DataContext as ViewModel)?.OnChangedInit();
            element.Unloaded += (sender, e) => started?.OnChangeCleanup();
        }
    }
}
