/*
 * Turns a configuration entry's collection items into priority switch items and wraps them, with a
 * generated Property, in a PriorityControl that uses the configured orientation.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Controls;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class PrioritySwitchControlFactory
    {
        public static PriorityControl Create(UiControl uiControl)
        {
            var listItems = new List<PrioritySwitchItem>();

            // CollectionConfiguration is read without a null check, so it must be present. Item
            // values are passed on as given, with no int conversion.
            foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
            {
                listItems.Add(new PrioritySwitchItem(item.Text)
                {
                    Key = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                    CollectionName = uiControl.CollectionConfiguration.Name,
                    Value = item.Value
                });
            }

            return new PriorityControl(listItems, PropertyVault.Default.GenerateProperty(uiControl), uiControl.Orientation);
        }
    }
}
