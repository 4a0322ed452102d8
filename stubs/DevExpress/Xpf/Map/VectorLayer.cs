// Stands in for the DevExpress WPF map (commercial, not served): a layer that holds shapes and draws them.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Map
{
    public class VectorLayer : LayerBase
    {
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data",
            typeof(MapItemStorage),
            typeof(VectorLayer),
            new PropertyMetadata(null, OnDataChanged));

        private static readonly Brush ShapeFill = new SolidColorBrush(Color.FromArgb(48, 65, 105, 225));
        private static readonly Pen ShapePen = new Pen(Brushes.RoyalBlue, 2);
        private static readonly Pen SelectedShapePen = new Pen(Brushes.OrangeRed, 3);
        private const double PointHandleSize = 8;

        private object _selectedItem;

        public MapItemStorage Data
        {
            get => (MapItemStorage)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                InvalidateVisual();
                Map?.OnSelectionChanged(value);
            }
        }

        internal IEnumerable<MapShape> Shapes => Data?.Items?.OfType<MapShape>() ?? Enumerable.Empty<MapShape>();

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Map == null)
            {
                return;
            }

            var editor = Map.MapEditor;
            foreach (var shape in Shapes)
            {
                var points = shape.GetOutline().Select(Map.GeoToScreen).ToList();
                if (points.Count > 1)
                {
                    var geometry = new StreamGeometry();
                    using (var context = geometry.Open())
                    {
                        context.BeginFigure(points[0], true, true);
                        context.PolyLineTo(points.Skip(1).ToList(), true, false);
                    }

                    drawingContext.DrawGeometry(ShapeFill, Equals(shape, SelectedItem) ? SelectedShapePen : ShapePen, geometry);
                }

                if (shape is MapPolygon && editor?.Mode == MapEditorMode.Edit && editor.ActiveItems.Contains(shape))
                {
                    foreach (var point in points)
                    {
                        drawingContext.DrawRectangle(Brushes.White, ShapePen, new Rect(point.X - PointHandleSize / 2, point.Y - PointHandleSize / 2, PointHandleSize, PointHandleSize));
                    }
                }
            }
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is MapItemStorage storage)
            {
                storage.Layer = (VectorLayer)d;
            }

            ((VectorLayer)d).InvalidateVisual();
        }
    }
}
