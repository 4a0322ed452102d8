// Stands in for the DevExpress WPF map (commercial, not served): what a layer's selection changed to.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Map
{
    public class MapItemSelectionChangedEventArgs : EventArgs
    {
        public MapItemSelectionChangedEventArgs(List<object> selection)
        {
            Selection = selection;
        }

        public List<object> Selection { get; }
    }
}
