// Stands in for the DevExpress WPF map (commercial, not served): the commands that switch the editor's mode.
using System;
using System.Windows.Input;

namespace DevExpress.Xpf.Map
{
    internal class MapEditorModeCommand : ICommand
    {
        private readonly MapEditor _editor;
        private readonly MapEditorMode _mode;

        public MapEditorModeCommand(MapEditor editor, MapEditorMode mode)
        {
            _editor = editor;
            _mode = mode;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _editor.Mode = _mode;
        }
    }
}
