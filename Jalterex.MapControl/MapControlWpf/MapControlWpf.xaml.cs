/*
 * Hosts a DevExpress map on which the user draws one ellipse or rectangle at a time and attaches
 * it to the selected MapGeometryItem. Checking either draw button turns on drawing mode, which
 * stops scrolling and selection. Mouse down, move and up then rebuild a single preview shape in
 * DrawingItems from the start point and the current geo point. Save hands that preview to the
 * selected item and reports it through ShapeAddedCommand, while Delete reports the selected item's
 * Id through DeleteCommand. VisibleItems is refreshed from MapGeometryShapes each time that
 * property is set, and clicking a shown shape marks the matching item selected and reports it
 * through SelectedGeometry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Map;
using Jalterex.MapControl.Shapes;

namespace Jalterex.MapControl.MapControlWpf
{
    /// <summary>
    /// This implementation allows user to draw shapes on the map and save that shapes as DevExpress.Xpf.Map.MapShape objects
    /// of MapGeometryItem objects.
    /// </summary>
    public partial class MapControlWpf
    {
        /// <summary>
        /// Shapes kept in step with MapGeometryShapes; each one is matched to its item through an
        /// attribute named Id.
        /// </summary>
        public ObservableCollection<MapShape> VisibleItems { get; private set; }
        /// <summary>
        /// Holds the in-progress shape; ReDrawMapShape keeps it at one entry, and unchecking a draw
        /// button empties it.
        /// </summary>
        public ObservableCollection<MapShape> DrawingItems { get; private set; }
        /// <summary>
        /// True while a draw button is checked; it gates all three mouse handlers and turns off
        /// selection handling.
        /// </summary>
        private bool _drawingMode;
        /// <summary>
        /// Set on mouse down and cleared on mouse up, so moves outside a press draw nothing.
        /// </summary>
        private GeoPoint _startGeoPoint;
        private GeoPoint _endGeoPoint;
        public MapControlWpf()
        {
            InitializeComponent();
            DrawingItems = new ObservableCollection<MapShape>();
            VisibleItems = new ObservableCollection<MapShape>();
            // Lets bindings inside MapControl resolve against this control's own properties.
            MapControl.DataContext = this;
            EllipseButton.Checked += EllipseButton_Checked;
            RectangleButton.Checked += RectangleButton_Checked;
            EllipseButton.Unchecked += EllipseButton_Unchecked;
            RectangleButton.Unchecked += RectangleButton_Unchecked;

            MapControl.MouseDown += MapControl_MouseDown;
            MapControl.MouseMove += MapControl_MouseMove;
            MapControl.MouseUp += MapControl_MouseUp;
            MapControl.SelectionChanged += MapControl_SelectionChanged;
        }

        private void ZoomToAllClicked(object sender, RoutedEventArgs e)
        {
            // Fits the items of VisibleLayer into view with a 0.15 padding factor.
            MapControl.ZoomToFitLayerItems(new[] { VisibleLayer }, 0.15);
        }

        /// <summary>
        /// Leaving drawing mode restores scrolling and single selection and discards any unsaved
        /// preview; Save, Cancel and Delete reach this by unchecking a button that was checked.
        /// </summary>
        private void RectangleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _drawingMode = false;
            MapControl.EnableScrolling = true;
            MapControl.SelectionMode = ElementSelectionMode.Single;
            DrawingItems.Clear();
        }

        private void EllipseButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _drawingMode = false;
            MapControl.EnableScrolling = true;
            MapControl.SelectionMode = ElementSelectionMode.Single;
            DrawingItems.Clear();
        }

        /// <summary>
        /// Maps a click on a shown shape back to its MapGeometryItem: the shape's Id attribute,
        /// matched case-insensitively and parsed as an int, must equal an item's Id. For example,
        /// Id "7" selects item 7, clears IsSelected on every other item and runs SelectedGeometry
        /// with item 7.
        /// </summary>
        private void MapControl_SelectionChanged(object sender, MapItemSelectionChangedEventArgs e)
        {
            // drawing is on
            if (_drawingMode)
                return;

            var selection = e.Selection.FirstOrDefault();
            if (selection == null)
                return;

            // item was not MapShape, then we dont add selected zoneOrder
            var selectedMapShape = selection as MapShape;
            if (selectedMapShape == null)
                return;


            var id = selectedMapShape.Attributes.FirstOrDefault(x => x.Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase));
            if (id == null)
                return;
            if (!int.TryParse(id.Value.ToString(), out var selectedId))
                return;

            var selectedShape = MapGeometryShapes?.FirstOrDefault(x => x.Id == selectedId);
            // Clicking the item that is already selected returns early, so SelectedGeometry does
            // not run again.
            if (selectedShape == null || selectedShape.IsSelected)
                return;

            MapGeometryShapes.Where(c => c.Id != selectedId)
                .ForEach(x => { x.IsSelected = false; });
            selectedShape.IsSelected = true;
            SelectedGeometry?.Execute(selectedShape);


        }

        /// <summary>
        /// A null IsChecked counts as not drawing.
        /// </summary>
        private bool IsDrawingEllipse => EllipseButton.IsChecked ?? false;
        private bool IsDrawingRectangle => RectangleButton.IsChecked ?? false;
        /// <summary>
        /// Replacing rather than adding keeps only the latest preview shape.
        /// </summary>
        private void ReDrawMapShape(MapShape mapShape)
        {
            DrawingItems.Clear();
            DrawingItems.Add(mapShape);
        }

        /// <summary>
        /// Only the first drawing item is saved, and only when some item is selected; otherwise the
        /// preview is dropped when the buttons are unchecked below.
        /// </summary>
        private void SaveClicked(object sender, RoutedEventArgs e)
        {
            var mapItem = DrawingItems.FirstOrDefault();
            if (mapItem != null)
            {
                // get currently selected shape
                var selectedShape = MapGeometryShapes.FirstOrDefault(x => x.IsSelected);
                if (selectedShape != null)
                {
                    //add map shape to selected zoneOrder
                    selectedShape.MapShape = mapItem;
                    if (ShapeAddedCommand != null)
                        ShapeAddedCommand.Execute(selectedShape);
                }

            }
            // Unchecking fires the Unchecked handlers, which leave drawing mode and clear
            // DrawingItems.
            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
        }


        private void CancelClicked(object sender, RoutedEventArgs e)
        {
            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
        }

        /// <summary>
        /// Only asks the owner to delete through DeleteCommand; the shown shape goes away only when
        /// MapGeometryShapes is set again with that item's MapShape null.
        /// </summary>
        private void DeleteClicked(object sender, RoutedEventArgs e)
        {
            var selectedShape = MapGeometryShapes.FirstOrDefault(x => x.IsSelected);
            if (selectedShape == null)
                return;
            // nothing to delete
            if (selectedShape.MapShape == null)
                return;
            if (DeleteCommand != null)
                DeleteCommand.Execute(selectedShape.Id);

            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
        }
        private void EllipseButton_Checked(object sender, RoutedEventArgs e)
        {
            // set rectangle drawing to false
            RectangleButton.IsChecked = false;
            // Set only after the other button is unchecked, because that button's Unchecked
            // handler resets the flag to false.
            _drawingMode = true;
            MapControl.EnableScrolling = false;
            // With selection off, clicks on existing shapes during a drag don't select them.
            MapControl.SelectionMode = ElementSelectionMode.None;
        }

        private void RectangleButton_Checked(object sender, RoutedEventArgs e)
        {
            // set ellipse drawing to false
            EllipseButton.IsChecked = false;
            _drawingMode = true;
            MapControl.EnableScrolling = false;
            MapControl.SelectionMode = ElementSelectionMode.None;
        }

        /// <summary>
        /// Two-way by default with PropertyChanged updates; every collection assigned is copied by
        /// the coerce callback before it is stored.
        /// </summary>
        public static DependencyProperty MapGeometryShapesProperty = DependencyProperty.Register(nameof(MapGeometryShapes),
            typeof(ObservableCollection<MapGeometryItem>), typeof(MapControlWpf),
            new FrameworkPropertyMetadata(null, OnMapGeometryShapesChanged, OnCoerceMapGeometryShapesChanged)
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

        /// <summary>
        /// Returns a new ObservableCollection holding the same items, so later Add or Remove on the
        /// caller's collection does not show here; null or other types pass through unchanged.
        /// </summary>
        private static object OnCoerceMapGeometryShapesChanged(DependencyObject d, object basevalue)
        {
            var control = d as MapControlWpf;
            if (control == null)
                return basevalue;

            var oldModelArray = basevalue as ObservableCollection<MapGeometryItem>;
            if (oldModelArray == null)
                return basevalue;

            var newModelArray = new ObservableCollection<MapGeometryItem>();
            foreach (var item in oldModelArray)
            {
                newModelArray.Add(item);
            }

            return newModelArray;
        }

        /// <summary>
        /// Runs after coercion, so e.NewValue is the copy, and each of its items is pushed into
        /// VisibleItems. Changing an item's fields alone does not reach the map; the property must
        /// be set again.
        /// </summary>
        private static void OnMapGeometryShapesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as MapControlWpf;
            if (control == null)
                return;

            var collection = e.NewValue as ObservableCollection<MapGeometryItem>;
            if (collection == null)
                return;

            foreach (var item in collection)
            {
                control.MapGeometryItem_PropertyChanged(item);
            }

        }
        public ObservableCollection<MapGeometryItem> MapGeometryShapes
        {
            get { return (ObservableCollection<MapGeometryItem>)GetValue(MapGeometryShapesProperty); }
            set { SetValue(MapGeometryShapesProperty, value); }
        }

        /// <summary>
        /// Called for each item when MapGeometryShapes is set. An item with a shape replaces any
        /// shown shape whose Id attribute text equals the item's Id, and an item without one has
        /// its shape removed. Every shape in VisibleItems is expected to carry an Id attribute,
        /// because the match reads its Value directly.
        /// </summary>
        private void MapGeometryItem_PropertyChanged(MapGeometryItem mapGeometryItem)
        {
            // zone has been updated
            if (mapGeometryItem.MapShape != null)
            {
                // remove old map shape with the same id
                var id = mapGeometryItem.MapShape.Attributes.FirstOrDefault(x => x.Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase));
                // A shape with no Id attribute is neither shown nor highlighted.
                if (id == null)
                    return;
                var zone = VisibleItems
                    .FirstOrDefault(x => x.Attributes.FirstOrDefault(y => y.Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase)).Value.ToString() == mapGeometryItem.Id.ToString());
                // With no match, Remove gets null and changes nothing, so a new item is simply
                // added.
                VisibleItems.Remove(zone);

                // add new one
                VisibleItems.Add(mapGeometryItem.MapShape);

                // zoom to shape if required
                if (mapGeometryItem.Zoom)
                {
                    var shapes = new List<MapItem> { mapGeometryItem.MapShape };
                    MapControl.ZoomToFit(shapes, 0.15);
                    // Clearing the flag makes the zoom happen once, not on every later assignment.
                    mapGeometryItem.Zoom = false;
                }
            }
            // zone was deleted
            else
            {
                var zone = VisibleItems
                    .FirstOrDefault(x => x.Attributes.FirstOrDefault(y => y.Name.Equals("Id", StringComparison.InvariantCultureIgnoreCase)).Value.ToString() == mapGeometryItem.Id.ToString());
                VisibleItems.Remove(zone);
            }

            // item was selected while receiving specific zone, highlight that zone
            if (mapGeometryItem.IsSelected)
            {
                // Clearing first means that assigning a shape already selected still registers as
                // a change.
                VisibleLayer.SelectedItem = null;
                // For a deleted item MapShape is null here, so the selection ends up cleared.
                VisibleLayer.SelectedItem = mapGeometryItem.MapShape;
            }
        }

        /// <summary>
        /// Receives the selected item's int Id from DeleteClicked.
        /// </summary>
        public static DependencyProperty DeleteCommandProperty =
            DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(MapControlWpf), new PropertyMetadata(null));

        public ICommand DeleteCommand { get => (ICommand)GetValue(DeleteCommandProperty); set => SetValue(DeleteCommandProperty, value); }


        /// <summary>
        /// Receives the selected MapGeometryItem after Save gives it the drawn shape.
        /// </summary>
        public static readonly DependencyProperty ShapeAddedCommandProperty =
            DependencyProperty.Register(nameof(ShapeAddedCommand), typeof(ICommand), typeof(MapControlWpf), new PropertyMetadata(null));

        public ICommand ShapeAddedCommand { get => (ICommand)GetValue(ShapeAddedCommandProperty); set => SetValue(ShapeAddedCommandProperty, value); }

        /// <summary>
        /// Run with a null parameter by MapControl_OnLoaded.
        /// </summary>
        public static readonly DependencyProperty LoadedProperty =
            DependencyProperty.Register(nameof(Loaded), typeof(ICommand), typeof(MapControlWpf), new PropertyMetadata(null));

        public ICommand Loaded { get => (ICommand)GetValue(LoadedProperty); set => SetValue(LoadedProperty, value); }

        /// <summary>
        /// Receives the newly selected MapGeometryItem from MapControl_SelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedGeometryProperty =
            DependencyProperty.Register(nameof(SelectedGeometry), typeof(ICommand), typeof(MapControlWpf), new PropertyMetadata(null));

        public ICommand SelectedGeometry { get => (ICommand)GetValue(SelectedGeometryProperty); set => SetValue(SelectedGeometryProperty, value); }

        private void MapControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Loaded != null)
                Loaded.Execute(null);
        }


        /// <summary>
        /// Rebuilds the preview on every move while a press is active: the ellipse is centred on
        /// the press point with the dragged distance as its radius, and the rectangle spans from
        /// the press point to the cursor.
        /// </summary>
        private void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (_drawingMode)
            {
                if (_startGeoPoint == null)
                    return;

                _endGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));
                if (IsDrawingEllipse)
                {
                    var radius = _startGeoPoint.CalculateRadius(_endGeoPoint, DrawingLayer);
                    var ellipse = MapItemsFactory.GetMapEllipse(_startGeoPoint, radius);
                    ReDrawMapShape(ellipse);
                }
                else if (IsDrawingRectangle)
                {
                    var rectangle = MapItemsFactory.GetMapRectangle(_startGeoPoint, _endGeoPoint);
                    ReDrawMapShape(rectangle);
                }

            }
        }

        private void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (_drawingMode)
            {
                if (_startGeoPoint == null)
                    return;

                _endGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));
                if (IsDrawingEllipse)
                {
                    var radius = _startGeoPoint.CalculateRadius(_endGeoPoint, DrawingLayer);
                    // Caps the final radius at UInt32.MaxValue; the preview built during moves has
                    // no cap.
                    var calculatedRadius = radius > UInt32.MaxValue ? UInt32.MaxValue : radius;
                    var ellipse = MapItemsFactory.GetMapEllipse(_startGeoPoint, calculatedRadius);
                    ReDrawMapShape(ellipse);
                }
                else if (IsDrawingRectangle)
                {
                    var rectangle = MapItemsFactory.GetMapRectangle(_startGeoPoint, _endGeoPoint);
                    ReDrawMapShape(rectangle);
                }
                // Clearing the start point ends the drag, while the final shape stays in
                // DrawingItems for Save.
                _startGeoPoint = null;
                _endGeoPoint = null;
            }
        }

        /// <summary>
        /// Only records the start point; outside drawing mode a press is left to the map.
        /// </summary>
        private void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (_drawingMode)
            {
                _startGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));
            }
        }
    }
}
