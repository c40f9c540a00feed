// Stand-in for DevExpress.Xpf.Map (not served by any registry): the map control and its vector layers, without map
// tiles or a renderer. A layer spans the whole world (equirectangular) over its own size; selection is by code.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Map
{
    public enum ElementSelectionMode
    {
        None,
        Single
    }

    public class MapItemSelectionChangedEventArgs : EventArgs
    {
        public MapItemSelectionChangedEventArgs(IList<object> selection)
        {
            Selection = selection;
        }

        public IList<object> Selection { get; }
    }

    public delegate void MapItemSelectionChangedEventHandler(object sender, MapItemSelectionChangedEventArgs e);

    /// <summary>Holds its layers as children, one above the other.</summary>
    public class MapControl : Grid
    {
        public MapControl()
        {
            Background = Brushes.Transparent;
        }

        public bool EnableScrolling { get; set; } = true;
        public ElementSelectionMode SelectionMode { get; set; } = ElementSelectionMode.Single;
        public event MapItemSelectionChangedEventHandler SelectionChanged;

        /// <summary>No renderer: there is no view to move.</summary>
        public void ZoomToFitLayerItems(IEnumerable<LayerBase> layers, double paddingFactor)
        {
        }

        /// <summary>No renderer: there is no view to move.</summary>
        public void ZoomToFit(IEnumerable<MapItem> items, double paddingFactor)
        {
        }

        internal void OnSelected(object item)
        {
            if (SelectionMode != ElementSelectionMode.None)
            {
                SelectionChanged?.Invoke(this, new MapItemSelectionChangedEventArgs(item == null ? new object[0] : new[] { item }));
            }
        }
    }

    public abstract class LayerBase : FrameworkElement
    {
    }

    public class VectorLayer : LayerBase
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(MapDataAdapterBase), typeof(VectorLayer), new PropertyMetadata(null));

        private object _selectedItem;

        public MapDataAdapterBase Data { get => (MapDataAdapterBase)GetValue(DataProperty); set => SetValue(DataProperty, value); }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                (Parent as MapControl)?.OnSelected(value);
            }
        }

        public GeoPoint ScreenToGeoPoint(Point point)
        {
            // Treats the layer's own size as the whole world, with no zoom or pan. For a 360 by
            // 180 layer, point (180, 90) gives latitude 0 and longitude 0. DevExpress converts
            // through the map's current view instead.
            return new GeoPoint(90 - point.Y / ActualHeight * 180, point.X / ActualWidth * 360 - 180);
        }

        public Size GeoToKilometersSize(GeoPoint anchorPoint, Size size)
        {
            return GeoMapCoordinateSystem.ToKilometers(anchorPoint, size);
        }
    }

    public abstract class MapDataAdapterBase : Freezable
    {
    }

    public class ListSourceDataAdapter : MapDataAdapterBase
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(ListSourceDataAdapter), new PropertyMetadata(null));

        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        protected override Freezable CreateInstanceCore()
        {
            return new ListSourceDataAdapter();
        }
    }
}
