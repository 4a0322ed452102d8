// Stands in for the DevExpress WPF map (commercial, not served): the items of a vector layer. A Freezable, so that the binding of Items finds the layer's DataContext.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;

namespace DevExpress.Xpf.Map
{
    public class MapItemStorage : Freezable
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items",
            typeof(IEnumerable),
            typeof(MapItemStorage),
            new PropertyMetadata(null, OnItemsChanged));

        public IEnumerable Items
        {
            get => (IEnumerable)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        internal VectorLayer Layer { get; set; }

        protected override Freezable CreateInstanceCore()
        {
            return new MapItemStorage();
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var storage = (MapItemStorage)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= storage.Items_CollectionChanged;
            }

            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += storage.Items_CollectionChanged;
            }

            storage.Layer?.InvalidateVisual();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Layer?.InvalidateVisual();
        }
    }
}
