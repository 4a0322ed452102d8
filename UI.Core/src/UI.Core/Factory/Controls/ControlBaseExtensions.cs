/*
 * Searches a tree of controls for the control whose property has a given Id, and descends into
 * group boxes.
 */
using System.Collections.ObjectModel;
using Configuration.Generator.Conventions;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public static class ControlBaseExtensions
    {
        public static ControlBase FindControl(this ObservableCollection<ControlBase> controls, int propertyIdToFind)
        {
            foreach (var control in controls)
            {
                // A group box's children are searched before the group box's own property, so a
                // nested match wins; null means no control at any depth matched.
                if (control is GroupBoxControl groupBox)
                {
                    var found = FindControl(groupBox.Controls, propertyIdToFind);
                    if (found != null)
                        return found;
                }
                if (control.Property != null && control.Property.Id == propertyIdToFind)
                {
                    return control;
                }
            }
            return null;
        }
    }
}
