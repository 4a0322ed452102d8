/*
 * Code-behind for a WPF user control that wraps a DevExpress map with a visible layer, a drawing
 * layer and a map editor. A bound MapGeometryShapes collection is copied on coercion, and each of
 * its items is synced into VisibleItems by matching the shape's "Id" attribute. Toggle buttons arm
 * ellipse, rectangle or polygon drawing. Mouse down, move and up then build a single shape in
 * DrawingItems and Editor.ActiveItems. Save hands that shape to the selected item through
 * ShapeAddedCommand, and clicking a shape on the map marks its item selected through
 * SelectedGeometry. The handlers share _drawingMode, the drag points, _mapPolygon and
 * _polygonPointsLeft, so which tool is checked decides what every mouse event does.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Navigation;
using DevExpress.Map;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Map;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using Jalterex.MapControl.Shapes;

namespace Jalterex.MapControl.MapControlWpf
{
    public partial class MapControlWpf
    {
        #region Properties

        #region DependencyProperties
        /// <summary>
        /// Binds two-way by default. Coercion always returns a new collection instance, so even
        /// reassigning the same collection counts as a change and resyncs the map. Adding to or
        /// removing from the bound collection afterwards is not observed, because no
        /// CollectionChanged handler is attached.
        /// </summary>
        public static readonly DependencyProperty MapGeometryShapesProperty = DependencyProperty.Register(
        "MapGeometryShapes",
        typeof(ObservableCollection<MapGeometryItem>),
        typeof(MapControlWpf),
        new FrameworkPropertyMetadata(null, OnMapGeometryShapesChanged, OnCoerceMapGeometryShapesChanged)
        {
            BindsTwoWayByDefault = true,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });

        public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(
       "DeleteCommand",
       typeof(ICommand),
       typeof(MapControlWpf), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeAddedCommandProperty = DependencyProperty.Register(
       "ShapeAddedCommand",
       typeof(ICommand),
       typeof(MapControlWpf), new PropertyMetadata(null));

        /// <summary>
        /// Executed with a null parameter from MapControl_OnLoaded.
        /// </summary>
        public static readonly DependencyProperty LoadedProperty = DependencyProperty.Register(
        "Loaded",
        typeof(ICommand),
        typeof(MapControlWpf), new PropertyMetadata(null));

        /// <summary>
        /// Executed with the MapGeometryItem that a map click has just selected.
        /// </summary>
        public static readonly DependencyProperty SelectedGeometryProperty = DependencyProperty.Register(
        "SelectedGeometry",
        typeof(ICommand),
        typeof(MapControlWpf), new PropertyMetadata(null));

        /// <summary>
        /// Maximum number of points a drawn polygon may have. Its default of 0 hides the polygon
        /// button when the control loads.
        /// </summary>
        public static readonly DependencyProperty PolygonPointsCountProperty = DependencyProperty.Register(
    "PolygonPointsCount",
    typeof(int),
    typeof(MapControlWpf),
    new FrameworkPropertyMetadata
    {
        BindsTwoWayByDefault = true,
        DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
    });
        #endregion

        #region DependancyPropertyTypeChangedMethods

        /// <summary>
        /// Returns a shallow copy when the value is a MapGeometryItem collection, so the copy holds
        /// the same item instances. Null or any other value passes through unchanged.
        /// </summary>
        private static object OnCoerceMapGeometryShapesChanged(DependencyObject d, object basevalue)
        {
            var mapControl = d as MapControlWpf;
            if (mapControl == null)
            {
                return basevalue;
            }

            if (!(basevalue is ObservableCollection<MapGeometryItem> list))
            {
                return basevalue;
            }

            //create a new collection to be returned here. base value will be discarded.
            var container = new ObservableCollection<MapGeometryItem>();

            foreach (var viewModel in list)
            {
                container.Add(viewModel);
            }

            return container;
        }

        /// <summary>
        /// A null new value returns early, so the shapes of the old items stay on the map.
        /// Otherwise, items in the old collection that the new one does not contain lose their
        /// shape from VisibleItems. Every item of the new collection is then re-synced, including
        /// ones already shown.
        /// </summary>
        private static void OnMapGeometryShapesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mapControl = d as MapControlWpf;
            if (mapControl == null)
            {
                return;
            }

            if (!(e.NewValue is ObservableCollection<MapGeometryItem> list))
            {
                return;
            }

            if (e.OldValue is ObservableCollection<MapGeometryItem> oldList)
            {
                foreach (var viewModel in oldList.Where(x => !list.Contains(x)))
                {
                    mapControl.VisibleItems.Remove(viewModel.MapShape);
                }
            }

            foreach (var viewModel in list)
            {
                mapControl.UpdateVisibleShape(viewModel);
            }


        }

        #endregion

        public ObservableCollection<MapGeometryItem> MapGeometryShapes
        {
            get => (ObservableCollection<MapGeometryItem>)GetValue(MapGeometryShapesProperty);
            set => SetValue(MapGeometryShapesProperty, value);
        }

        /// <summary>
        /// A shape without an "Id" attribute is skipped entirely, including the selection step at
        /// the end. The old shape is found by comparing each visible shape's Id attribute text,
        /// case-insensitively, with the item's Id formatted in the invariant culture. For example,
        /// item Id 42 becomes "42" and matches a shape whose Id attribute value prints as 42.
        /// </summary>
        private void UpdateVisibleShape(MapGeometryItem mapGeometryItem)
        {
            if (mapGeometryItem.MapShape != null)
            {
                var idAttribute = mapGeometryItem.MapShape.Attributes.FirstOrDefault(x => string.Equals(x.Name, "Id", StringComparison.OrdinalIgnoreCase));
                if (idAttribute == null)
                {
                    return;
                }

                var oldShape = VisibleItems.FirstOrDefault(x => x.Attributes.Where(a => string.Equals(a.Name, "Id", StringComparison.OrdinalIgnoreCase))
                    .Any(a => string.Equals(a.Value.ToString(), mapGeometryItem.Id.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase)));

                // Removing and then adding replaces any earlier shape for this Id. When no shape
                // matched, oldShape is null and the Remove simply finds nothing.
                VisibleItems.Remove(oldShape);
                VisibleItems.Add(mapGeometryItem.MapShape);

                // Zoom is one-shot. It fits the view to this single shape with 0.15 padding and is
                // then cleared, so later resyncs of the same item do not zoom again.
                if (mapGeometryItem.Zoom)
                {
                    var items = new List<MapItem>(new[] { mapGeometryItem.MapShape });
                    MapControl.ZoomToFit(items, 0.15f);
                    mapGeometryItem.Zoom = false;
                }
            }
            else
            {
                // An item whose MapShape is null has its previously shown shape taken off the map,
                // found by the same Id match.
                var shape = VisibleItems.FirstOrDefault(x => x.Attributes.Where(a => string.Equals(a.Name, "Id", StringComparison.OrdinalIgnoreCase))
                    .Any(a => string.Equals(a.Value.ToString(), mapGeometryItem.Id.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase)));
                VisibleItems.Remove(shape);
            }

            if (!mapGeometryItem.IsSelected)
            {
                return;
            }

            //forces reselect for the latest shape selected from menu
            VisibleLayer.SelectedItem = null;
            // When the item has no MapShape, selection ends up cleared. If this raises
            // SelectionChanged, MapControl_SelectionChanged exits early because the item is
            // already IsSelected.
            VisibleLayer.SelectedItem = mapGeometryItem.MapShape;
        }

        /// <summary>
        /// Filled only by UpdateVisibleShape and the MapGeometryShapes change callback.
        /// </summary>
        public ObservableCollection<MapShape> VisibleItems { get; private set; }

        /// <summary>
        /// Holds the shape being drawn. ReDrawMapShape clears it before adding, so it never has
        /// more than one entry.
        /// </summary>
        public ObservableCollection<MapShape> DrawingItems { get; private set; }

        /// <summary>
        /// Handed to Editor.ActiveItems in the constructor. SaveClicked clears it through this
        /// property, while ReDrawMapShape works through Editor.ActiveItems.
        /// </summary>
        public ObservableCollection<MapItem> EditorItems { get; }

        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(DeleteCommandProperty);
            set => SetValue(DeleteCommandProperty, value);
        }

        public ICommand ShapeAddedCommand
        {
            get => (ICommand) GetValue(ShapeAddedCommandProperty);
            set => SetValue(ShapeAddedCommandProperty, value);
        }

        public ICommand Loaded
        {
            get => (ICommand)GetValue(LoadedProperty);
            set => SetValue(LoadedProperty, value);
        }

        public ICommand SelectedGeometry
        {
            get => (ICommand)GetValue(SelectedGeometryProperty);
            set => SetValue(SelectedGeometryProperty, value);
        }

        public int PolygonPointsCount
        {
            get => (int)GetValue(PolygonPointsCountProperty);
            set => SetValue(PolygonPointsCountProperty, value);
        }

        #endregion

        private void MapControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // PolygonPointsCount is read only once, here. Setting it to a positive value after
            // load does not bring the button back.
            if (PolygonPointsCount == 0)
            {
                PolygonButton.Visibility = Visibility.Collapsed;
            }

            Loaded?.Execute(null);
        }

        #region Properties

        /// <summary>
        /// True while a shape tool is armed. It gates the mouse handlers and suppresses selection
        /// syncing. Ellipse and rectangle clear it after the first mouse-up, while polygon keeps it
        /// until its button is unchecked.
        /// </summary>
        bool _drawingMode;
        /// <summary>
        /// Set on mouse-down and reset to null on mouse-up. A null value means no press is in
        /// progress, so move and up do nothing.
        /// </summary>
        GeoPoint _startGeoPoint;
        GeoPoint _endGeoPoint;
        /// <summary>
        /// Replaced with a new polygon each time the polygon button is checked. Points are appended
        /// to it on mouse-up.
        /// </summary>
        MapPolygon _mapPolygon;
        /// <summary>
        /// Starts at PolygonPointsCount and drives the "Points left" label. Mouse-up and editor
        /// point edits change it.
        /// </summary>
        int _polygonPointsLeft;

        #endregion

        public MapControlWpf()
        {
            // Must run first, so that the named XAML elements used below exist.
            InitializeComponent();

            //Init Observable collections
            DrawingItems = new ObservableCollection<MapShape>();
            VisibleItems = new ObservableCollection<MapShape>();
            EditorItems = new ObservableCollection<MapItem>();

            //assing editorItems to active items. Now we can use EditorItems to modify ActiveItems
            Editor.ActiveItems = EditorItems;
            // Makes bindings inside the map resolve against this control's properties, such as its
            // item collections.
            MapControl.DataContext = this;

            //Events
            EllipseButton.Checked += EllipseButton_Checked;
            RectangleButton.Checked += RectangleButton_Checked;
            PolygonButton.Checked += PolygonButton_Checked;
            EditButton.Checked += EditButton_Checked;
            TransformButton.Checked += TransformButton_Checked;

            EllipseButton.Unchecked += EllipseButton_Unchecked;
            RectangleButton.Unchecked += RectangleButton_Unchecked;
            PolygonButton.Unchecked += PolygonButton_UnChecked;
            EditButton.Unchecked += EditButton_Unchecked;
            TransformButton.Unchecked += TransformButton_Unchecked;

            MapControl.MouseDown += MapControl_MouseDown;
            MapControl.MouseMove += MapControl_MouseMove;
            MapControl.MouseUp += MapControl_MouseUp;
            MapControl.SelectionChanged += MapControl_SelectionChanged;
        }

        private void ZoomToAllClicked(object sender, RoutedEventArgs e)
        {
            // Fits the view to every item in the visible layer with the same 0.15 padding used for
            // single-shape zoom.
            MapControl.ZoomToFitLayerItems(new[] { VisibleLayer }, 0.15f);
        }



        #region OnUnchecks
        /// <summary>
        /// The ellipse, rectangle and polygon unchecked handlers undo their checked handlers. They
        /// restore scrolling and single selection, discard the shape being drawn and reset the
        /// editor mode.
        /// </summary>
        private void RectangleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _drawingMode = false;
            MapControl.EnableScrolling = true;
            MapControl.SelectionMode = ElementSelectionMode.Single;
            DrawingItems.Clear();
            Editor.ResetModeCommand.Execute(null);
        }

        private void PolygonButton_UnChecked(object sender, RoutedEventArgs e)
        {
            //reset cursor
            Cursor = Cursors.Arrow;
            // Restores the two buttons hidden while a polygon had fewer than two points.
            TransformButton.Visibility = Visibility.Visible;
            EditButton.Visibility = Visibility.Visible;

            _drawingMode = false;
            MapControl.EnableScrolling = true;
            MapControl.SelectionMode = ElementSelectionMode.Single;
            DrawingItems.Clear();
            Editor.ResetModeCommand.Execute(null);
        }

        private void EllipseButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _drawingMode = false;
            MapControl.EnableScrolling = true;
            MapControl.SelectionMode = ElementSelectionMode.Single;
            DrawingItems.Clear();
            Editor.ResetModeCommand.Execute(null);
        }

        /// <summary>
        /// Edit and Transform only switch editor modes, so unchecking them just resets that mode.
        /// </summary>
        private void EditButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Editor.ResetModeCommand.Execute(null);
        }

        private void TransformButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Editor.ResetModeCommand.Execute(null);
        }
        #endregion

        private void MapControl_SelectionChanged(object sender, MapItemSelectionChangedEventArgs e)
        {
            // While a tool is armed, selection is off and clicks belong to drawing, so any
            // selection change is ignored.
            if (_drawingMode)
            {
                return;
            }

            if (!(e.Selection.FirstOrDefault() is MapShape selectedVisibleShape))
            {
                return;
            }

            var idAttribute = selectedVisibleShape.Attributes.FirstOrDefault(x => string.Equals(x.Name, "Id", StringComparison.OrdinalIgnoreCase));
            if (idAttribute == null)
            {
                return;
            }

            // Only integer Ids can match an item. A shape whose Id attribute does not parse as an
            // int is ignored.
            if (!int.TryParse(idAttribute.Value.ToString(), out var id))
            {
                return;
            }

            var selectedItem = MapGeometryShapes.FirstOrDefault(x => x.Id == id);
            // Reselecting the already selected item does nothing, so SelectedGeometry runs only
            // when the selection actually moves to a different item.
            if (selectedItem == null || selectedItem.IsSelected)
            {
                return;
            }

            // Keeps at most one item selected. For example, a click on the shape with Id 7 clears
            // every other item and then selects item 7.
            MapGeometryShapes.Where(c => c.Id != id).ForEach(x => x.IsSelected = false);
            selectedItem.IsSelected = true;

            SelectedGeometry?.Execute(selectedItem);
        }

        #region ButtonProperties

        /// <summary>
        /// IsChecked is a nullable bool. A null state counts as unchecked.
        /// </summary>
        bool IsDrawingEllipse => EllipseButton.IsChecked != null && EllipseButton.IsChecked.Value;
        bool IsDrawingRectangle => RectangleButton.IsChecked != null && RectangleButton.IsChecked.Value;
        bool IsDrawingPolygon => PolygonButton.IsChecked != null && PolygonButton.IsChecked.Value;
        bool TransformActive => TransformButton.IsChecked != null && TransformButton.IsChecked.Value;
        bool EditActive => EditButton.IsChecked != null && EditButton.IsChecked.Value;

        #endregion

        /// <summary>
        /// Replaces the contents of both collections with this one shape. Calling it on every mouse
        /// move therefore swaps the preview rather than stacking shapes.
        /// </summary>
        private void ReDrawMapShape(MapShape mapShape)
        {
            Editor.ActiveItems.Clear();
            DrawingItems.Clear();
            DrawingItems.Add(mapShape);
            Editor.ActiveItems.Add(mapShape);
        }

        #region UiEvents
        private void SaveClicked(object sender, RoutedEventArgs e)
        {
            // The drawn shape goes to the first item marked IsSelected. If nothing was drawn or no
            // item is selected, the drawing is discarded without a command.
            if (DrawingItems.FirstOrDefault() is { } mapShape)
            {
                if (MapGeometryShapes.FirstOrDefault(item => item.IsSelected) is { } selectedZone)
                {
                    selectedZone.MapShape = mapShape;
                    ShapeAddedCommand?.Execute(selectedZone);
                }
            }

            DrawingItems.Clear();
            EditorItems.Clear();
            // Unchecking raises each button's Unchecked handler only if it was checked. That
            // handler restores scrolling and single selection.
            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
            PolygonButton.IsChecked = false;
            Editor.ResetModeCommand.Execute(null);
        }

        /// <summary>
        /// Unlike Save, it does not clear DrawingItems or EditorItems itself. A drawing is dropped
        /// only through the Unchecked handler of a tool button that was still checked.
        /// </summary>
        private void CancelClicked(object sender, RoutedEventArgs e)
        {
            Editor.ResetModeCommand.Execute(null);
            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
            PolygonButton.IsChecked = false;
        }

        private void DeleteClicked(object sender, RoutedEventArgs e)
        {
            var mapGeometryShapesItem = MapGeometryShapes.FirstOrDefault(x => x.IsSelected);

            // Needs a selected item that already has a shape. The control removes nothing itself:
            // it passes the Id to DeleteCommand and disarms the tools.
            if (mapGeometryShapesItem?.MapShape == null)
            {
                return;
            }

            DeleteCommand?.Execute(mapGeometryShapesItem.Id);
            RectangleButton.IsChecked = false;
            EllipseButton.IsChecked = false;
            PolygonButton.IsChecked = false;
        }

        void EllipseButton_Checked(object sender, RoutedEventArgs e)
        {
            // Unchecking the other tools runs their Unchecked handlers synchronously, which set
            // _drawingMode false and re-enable scrolling. The lines after this must therefore stay
            // after it so they re-arm drawing.
            RectangleButton.IsChecked = false;
            PolygonButton.IsChecked = false;
            _drawingMode = true;
            MapControl.EnableScrolling = false;
            MapControl.SelectionMode = ElementSelectionMode.None;
        }

        void RectangleButton_Checked(object sender, RoutedEventArgs e)
        {
            EllipseButton.IsChecked = false;
            PolygonButton.IsChecked = false;
            _drawingMode = true;
            MapControl.EnableScrolling = false;
            MapControl.SelectionMode = ElementSelectionMode.None;
        }

        void PolygonButton_Checked(object sender, RoutedEventArgs e)
        {
            //set cursor transform to polygon drawing transform
            Cursor = Cursors.Cross;
            // Edit and Transform stay hidden and unchecked until the polygon has two points, as
            // set in MapControl_MouseUp.
            TransformButton.Visibility = Visibility.Collapsed;
            EditButton.Visibility = Visibility.Collapsed;

            EllipseButton.IsChecked = false;
            RectangleButton.IsChecked = false;
            EditButton.IsChecked = false;
            TransformButton.IsChecked = false;
            _mapPolygon = new MapPolygon();

            _drawingMode = true;
            MapControl.EnableScrolling = false;
            MapControl.SelectionMode = ElementSelectionMode.None;
            // The counter restarts at the full limit for each new polygon.
            _polygonPointsLeft = PolygonPointsCount;
            PointsLeftLabel.Content = $"Points left: {_polygonPointsLeft}";
        }

        void EditButton_Checked(object sender, RoutedEventArgs e)
        {
            // Edit and Transform exclude each other. The chosen mode applies to the first active
            // editor item, which is null when nothing has been drawn.
            TransformButton.IsChecked = false;
            Editor.SetEditModeCommand.Execute(Editor.ActiveItems.FirstOrDefault());
        }

        void TransformButton_Checked(object sender, RoutedEventArgs e)
        {
            EditButton.IsChecked = false;
            Editor.SetTransformModeCommand.Execute(Editor.ActiveItems.FirstOrDefault());
        }
        #endregion

        #region MouseEvents
        private void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Live preview while dragging an ellipse or rectangle. A polygon gets points only on
            // mouse-up.
            if (!_drawingMode || IsDrawingPolygon) //polygon draws itself
            {
                return;
            }

            if (_startGeoPoint == null)
            {
                return;
            }

            _endGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));

            if (IsDrawingEllipse)
            {
                // The ellipse is centred on the press point, with a radius measured from there to
                // the current pointer.
                var radius = Extensions.CalculateRadius(_startGeoPoint, _endGeoPoint, DrawingLayer);

                ReDrawMapShape(MapItemsFactory.GetMapEllipse(_startGeoPoint, radius));

                return;
            }

            if (!IsDrawingRectangle)
            {
                return;
            }

            ReDrawMapShape(MapItemsFactory.GetMapRectangle(_startGeoPoint, _endGeoPoint));
        }

        private void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_drawingMode)
            {
                return;
            }

            if (_startGeoPoint == null)
            {
                return;
            }

            _endGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));

            if (IsDrawingEllipse)
            {
                var radius = Extensions.CalculateRadius(_startGeoPoint, _endGeoPoint, DrawingLayer);
                // Caps the final ellipse radius at uint.MaxValue, which the preview in
                // MapControl_MouseMove does not do.
                var radiusLimit = radius > uint.MaxValue ? uint.MaxValue : radius;
                ReDrawMapShape(MapItemsFactory.GetMapEllipse(_startGeoPoint, radiusLimit));
            }

            if (IsDrawingRectangle)
            {
                ReDrawMapShape(MapItemsFactory.GetMapRectangle(_startGeoPoint, _endGeoPoint));
            }

            // Points are added only while neither editor mode is on and the limit has not been
            // reached. With PolygonPointsCount 4, the label goes 3, 2, 1, 0 and a fifth click adds
            // nothing.
            if (IsDrawingPolygon && !EditActive && !TransformActive && _mapPolygon.Points.Count < PolygonPointsCount)
            {
                _mapPolygon.Points.Add(_endGeoPoint);
                _polygonPointsLeft--;
                PointsLeftLabel.Content = $"Points left: {_polygonPointsLeft}";

                ReDrawMapShape(_mapPolygon);
                // After the second point the editor buttons reappear, so the polygon can be edited
                // or transformed.
                if (_mapPolygon.Points.Count == 2)
                {
                    TransformButton.Visibility = Visibility.Visible;
                    EditButton.Visibility = Visibility.Visible;
                }
            }

            // Clearing the start point stops MouseMove previewing until the next mouse-down.
            _startGeoPoint = null;
            _endGeoPoint = null;

            // Ellipse and rectangle are one-shot. The finished shape is put into transform mode
            // and drawing stops, while the tool button stays checked and selection stays off. A
            // polygon keeps collecting points.
            if (!IsDrawingPolygon)
            {
                //transforms created shape as well
                Editor.SetTransformModeCommand.Execute(Editor.ActiveItems.FirstOrDefault());
                _drawingMode = false;
            }

            // Releases the capture taken in MapControl_MouseDown.
            MapControl.ReleaseMouseCapture();
        }

        private void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_drawingMode)
            {
                return;
            }

            // Every tool needs this start point, because MapControl_MouseUp returns early when it
            // is null.
            _startGeoPoint = DrawingLayer.ScreenToGeoPoint(e.GetPosition(DrawingLayer));
            MapControl.ReleaseMouseCapture();
            // Capture makes the matching MouseUp arrive even when the button is released outside
            // the map. Any earlier capture is released first.
            Mouse.Capture(MapControl);
        }
        #endregion

        private void Editor_OnMapItemEdited(object sender, MapItemEditedEventArgs e)
        {
            // Only polygon drawing tracks a point count, so other edits leave the counter alone.
            if (!IsDrawingPolygon)
            {
                return;
            }

            switch (e.Action)
            {
                case MapEditorAction.UpdateSelectedPoint:
                    // When an update leaves the polygon one point over the limit, the extra last
                    // point is removed and the counter and label stay as they are. For example,
                    // with a limit of 4 a fifth point is dropped.
                    if (_mapPolygon.Points.Count == PolygonPointsCount + 1)
                    {
                        _mapPolygon.Points.RemoveAt(_mapPolygon.Points.Count - 1);
                        return;
                    }
                    _polygonPointsLeft--; break;
                // Deleting a point frees one slot, so the counter goes back up by one.
                case MapEditorAction.DeleteSelectedPoint: _polygonPointsLeft++; break;
            }

            PointsLeftLabel.Content = $"Points left: {_polygonPointsLeft}";
        }

        private void CopyRight_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start, and marks the event handled so the
            // hyperlink does not also navigate itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
