// Stands in for the DevExpress WPF map (commercial, not served): the map. It shows its layers over a blank background (no tiles) in a Mercator projection around
// its centre; a drag pans when scrolling is enabled, the wheel zooms, a click selects a shape, the editor edits the active items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Map
{
    public class MapControl : Panel
    {
        private const double MinZoomLevel = 1;
        private const double MaxZoomLevel = 20;
        private const double MaxLatitude = 85.05;
        private const double TileSize = 256;
        private const double PointHitDistance = 6;

        private MapEditor _mapEditor;
        private GeoPoint _center = new GeoPoint(0, 0);
        private double _zoomLevel = MinZoomLevel;
        private Point? _dragPosition;
        private MapShape _movedShape;
        private int _movedPointIndex = -1;

        public MapControl()
        {
            Background = Brushes.WhiteSmoke;
            ClipToBounds = true;
        }

        public event MapItemSelectionChangedEventHandler SelectionChanged;

        public MapEditor MapEditor
        {
            get => _mapEditor;
            set
            {
                _mapEditor = value;
                _mapEditor.Map = this;
            }
        }

        public bool EnableScrolling { get; set; } = true;

        public ElementSelectionMode SelectionMode { get; set; } = ElementSelectionMode.Single;

        // centres the items and takes the largest zoom level at which they fit, with paddingFactor of their span on each side
        public void ZoomToFit(IEnumerable<MapItem> items, double paddingFactor)
        {
            var points = items.OfType<MapShape>().SelectMany(x => x.GetOutline()).ToList();
            if (points.Count == 0 || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }

            var west = points.Min(x => x.Longitude);
            var east = points.Max(x => x.Longitude);
            var south = ToMercator(points.Min(x => x.Latitude));
            var north = ToMercator(points.Max(x => x.Latitude));

            _center = new GeoPoint(FromMercator((north + south) / 2), (west + east) / 2);
            var pixelsPerDegree = Math.Min(ActualWidth / ((east - west) * (1 + 2 * paddingFactor)), ActualHeight / ((north - south) * (1 + 2 * paddingFactor)));
            _zoomLevel = Math.Clamp(Math.Log2(pixelsPerDegree * 360 / TileSize), MinZoomLevel, MaxZoomLevel);
            InvalidateLayers();
        }

        public void ZoomToFitLayerItems(IEnumerable<LayerBase> layers, double paddingFactor)
        {
            ZoomToFit(layers.OfType<VectorLayer>().SelectMany(x => x.Shapes), paddingFactor);
        }

        internal Point GeoToScreen(GeoPoint geoPoint)
        {
            var pixelsPerDegree = PixelsPerDegree;
            return new Point(
                ActualWidth / 2 + (geoPoint.Longitude - _center.Longitude) * pixelsPerDegree,
                ActualHeight / 2 - (ToMercator(geoPoint.Latitude) - ToMercator(_center.Latitude)) * pixelsPerDegree);
        }

        internal GeoPoint ScreenToGeo(Point screenPoint)
        {
            var pixelsPerDegree = PixelsPerDegree;
            return new GeoPoint(
                FromMercator(ToMercator(_center.Latitude) - (screenPoint.Y - ActualHeight / 2) / pixelsPerDegree),
                _center.Longitude + (screenPoint.X - ActualWidth / 2) / pixelsPerDegree);
        }

        internal void InvalidateLayers()
        {
            foreach (UIElement layer in InternalChildren)
            {
                layer.InvalidateVisual();
            }
        }

        internal void OnSelectionChanged(object selectedItem)
        {
            var selection = selectedItem == null ? new List<object>() : new List<object> { selectedItem };
            SelectionChanged?.Invoke(this, new MapItemSelectionChangedEventArgs(selection));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement layer in InternalChildren)
            {
                layer.Measure(availableSize);
            }

            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement layer in InternalChildren)
            {
                layer.Arrange(new Rect(finalSize));
            }

            InvalidateLayers();
            return finalSize;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            var position = e.GetPosition(this);
            var activeShape = _mapEditor?.ActiveItems?.OfType<MapShape>().FirstOrDefault();

            if (_mapEditor?.Mode == MapEditorMode.Edit && activeShape is MapPolygon polygon)
            {
                var pointIndex = FindPoint(polygon, position);
                if (e.ChangedButton == MouseButton.Right && pointIndex >= 0)
                {
                    polygon.Points.RemoveAt(pointIndex);
                    _mapEditor.OnMapItemEdited(MapEditorAction.DeleteSelectedPoint);
                }
                else if (e.ChangedButton == MouseButton.Left && pointIndex >= 0)
                {
                    _movedShape = polygon;
                    _movedPointIndex = pointIndex;
                    CaptureMouse();
                }
                else if (e.ChangedButton == MouseButton.Left)
                {
                    polygon.Points.Add(ScreenToGeo(position));
                    _mapEditor.OnMapItemEdited(MapEditorAction.UpdateSelectedPoint);
                }

                InvalidateLayers();
                return;
            }

            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            if (_mapEditor?.Mode == MapEditorMode.Transform && activeShape != null && Contains(activeShape, position))
            {
                _movedShape = activeShape;
                _dragPosition = position;
                CaptureMouse();
                return;
            }

            if (SelectionMode == ElementSelectionMode.Single)
            {
                Select(position);
            }

            if (EnableScrolling)
            {
                _dragPosition = position;
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var position = e.GetPosition(this);
            if (_movedShape is MapPolygon polygon && _movedPointIndex >= 0)
            {
                polygon.Points[_movedPointIndex] = ScreenToGeo(position);
            }
            else if (_dragPosition is Point dragPosition)
            {
                var from = ScreenToGeo(dragPosition);
                var to = ScreenToGeo(position);
                if (_movedShape != null)
                {
                    _movedShape.Move(to.Latitude - from.Latitude, to.Longitude - from.Longitude);
                }
                else
                {
                    var latitude = Math.Clamp(_center.Latitude - (to.Latitude - from.Latitude), -MaxLatitude, MaxLatitude);
                    _center = new GeoPoint(latitude, _center.Longitude - (to.Longitude - from.Longitude));
                }

                _dragPosition = position;
            }
            else
            {
                return;
            }

            InvalidateLayers();
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (_dragPosition == null && _movedShape == null)
            {
                return;
            }

            _dragPosition = null;
            _movedShape = null;
            _movedPointIndex = -1;
            ReleaseMouseCapture();
        }

        private double PixelsPerDegree => TileSize * Math.Pow(2, _zoomLevel) / 360;

        // latitude to the Mercator ordinate, in degrees
        private static double ToMercator(double latitude)
        {
            var radians = Math.Clamp(latitude, -MaxLatitude, MaxLatitude) * Math.PI / 180;
            return Math.Log(Math.Tan(Math.PI / 4 + radians / 2)) * 180 / Math.PI;
        }

        private static double FromMercator(double ordinate)
        {
            return (2 * Math.Atan(Math.Exp(ordinate * Math.PI / 180)) - Math.PI / 2) * 180 / Math.PI;
        }

        // the topmost shape under the position gets selected in its layer; every other layer loses its selection
        private void Select(Point position)
        {
            var layers = InternalChildren.OfType<VectorLayer>().ToList();
            var hitLayer = layers.LastOrDefault(x => x.Shapes.Any(s => Contains(s, position)));
            foreach (var layer in layers)
            {
                layer.SelectedItem = layer == hitLayer ? layer.Shapes.Last(s => Contains(s, position)) : null;
            }
        }

        // point in the shape's projected outline (even-odd rule)
        private bool Contains(MapShape shape, Point position)
        {
            var points = shape.GetOutline().Select(GeoToScreen).ToList();
            var inside = false;
            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                if ((points[i].Y > position.Y) != (points[j].Y > position.Y)
                    && position.X < (points[j].X - points[i].X) * (position.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        private int FindPoint(MapPolygon polygon, Point position)
        {
            var points = polygon.GetOutline().Select(GeoToScreen).ToList();
            return points.FindIndex(x => (x - position).Length <= PointHitDistance);
        }
    }
}
