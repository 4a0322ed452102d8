// Stands in for the DevExpress WPF map (commercial, not served): the editor of the active items. In Transform mode a drag moves the active shape; in Edit mode a
// drag moves a point of the active polygon, a left click adds a point, a right click on a point removes it.
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DevExpress.Xpf.Map
{
    public class MapEditor
    {
        private MapEditorMode _mode;

        public MapEditor()
        {
            ResetModeCommand = new MapEditorModeCommand(this, MapEditorMode.None);
            SetEditModeCommand = new MapEditorModeCommand(this, MapEditorMode.Edit);
            SetTransformModeCommand = new MapEditorModeCommand(this, MapEditorMode.Transform);
        }

        public event MapItemEditedEventHandler MapItemEdited;

        public ObservableCollection<MapItem> ActiveItems { get; set; } = new ObservableCollection<MapItem>();

        public ICommand ResetModeCommand { get; }

        public ICommand SetEditModeCommand { get; }

        public ICommand SetTransformModeCommand { get; }

        internal MapControl Map { get; set; }

        internal MapEditorMode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                Map?.InvalidateLayers();
            }
        }

        internal void OnMapItemEdited(MapEditorAction action)
        {
            MapItemEdited?.Invoke(this, new MapItemEditedEventArgs(action));
        }
    }
}
