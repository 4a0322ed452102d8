using System.ComponentModel;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Map;

namespace Jalterex.MapControl.Shapes
{
    /// <summary>
    /// Bindable wrapper for a map shape. Each setter raises PropertyChanged with its own property
    /// name, supplied by CallerMemberName.
    /// </summary>
    public class MapGeometryItem : INotifyPropertyChanged
    {
        private MapShape _mapShape;
        private bool _zoom;
        private bool _isSelected;

        public MapGeometryItem(int id)
        {
            Id = id;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set once in the constructor, so it never raises PropertyChanged.
        /// </summary>
        public int Id { get; }

        public MapShape MapShape
        {
            get => _mapShape;
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _mapShape = value;
                OnPropertyChanged();
            }
        }

        public bool Zoom
        {
            get => _zoom;
            set
            {
                _zoom = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
