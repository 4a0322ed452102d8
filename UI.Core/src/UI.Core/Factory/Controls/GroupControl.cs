/*
 * A container control that holds child controls laid out along one orientation; it has no value of
 * its own beyond what ControlBase provides.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class GroupControl : ControlBase, ILocalizable
    {
        private ObservableCollection<ControlBase> _controls;
        private Orientation _orientation;

        public GroupControl(Orientation orientation)
        {
            Orientation = orientation;
            // Starts with an empty collection, so callers can add children straight away;
            // replacing Controls raises a change notification through SetProperty.
            Controls = new ObservableCollection<ControlBase>();
        }

        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }

        public override Configuration.Generator.Conventions.ControlType ControlType => Configuration.Generator.Conventions.ControlType.Group;

        public string PropertyId { get; }
        public string LocalizationKey { get; }
        public string TooltipLocalizationKey { get; }
        public string UnlocalizedValue { get; }
        public object[] Params { get; }
    }
}
