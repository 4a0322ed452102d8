using System.Collections.Generic;
using System.Windows.Controls;
using Configuration.Generator.Conventions;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Controls
{
    /// <summary>
    /// A switch over the items of a collection, laid out in the given orientation, whose choice is the value of the property.
    /// </summary>
    public class PriorityControl : ControlBase
    {
        private List<PrioritySwitchItem> _items;

        private Orientation _orientation;

        /// <summary>
        /// Values are assigned through the setters, so each one raises its change notification.
        /// </summary>
        public PriorityControl(List<PrioritySwitchItem> items, DynamicPropertyBase property, Orientation orientation)
        {
            Items = items;
            Property = property;
            Orientation = orientation;
        }

        public override ControlType ControlType => ControlType.PrioritySwitch;

        /// <summary>
        /// Only replacing the list raises a notification. Adding to or removing from the same List
        /// does not.
        /// </summary>
        public List<PrioritySwitchItem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }
    }
}
