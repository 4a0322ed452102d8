// Stands in for the DevExpress WPF map (commercial, not served): what the editor did.
using System;

namespace DevExpress.Xpf.Map
{
    public class MapItemEditedEventArgs : EventArgs
    {
        public MapItemEditedEventArgs(MapEditorAction action)
        {
            Action = action;
        }

        public MapEditorAction Action { get; }
    }
}
