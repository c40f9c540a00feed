/*
 * Code-behind for a control that displays a bindable collection of socket models. The collection,
 * as produced by MapSocketModel.Map, is exposed through a dependency property.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using FMB.Configurator.DeviceInternalStatuses.Sockets.Model;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets
{
    public partial class SocketsView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value starts as null until a collection is set or
        /// bound.
        /// </summary>
        public static DependencyProperty SocketsProperty = DependencyProperty.Register(nameof(Sockets), typeof(ObservableCollection<SocketsModelBase>), typeof(SocketsView));

        public SocketsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain wrapper over the dependency property; WPF bindings set the value through SetValue
        /// directly, so logic added to this setter would not run for them.
        /// </summary>
        public ObservableCollection<SocketsModelBase> Sockets
        {
            get => (ObservableCollection<SocketsModelBase>)GetValue(SocketsProperty);
            set => SetValue(SocketsProperty, value);
        }
    }
}
