/*
 * Builds an int-valued drop-down list control from a UI configuration entry and keeps its allowed
 * values in step with the items it holds. Each factory sets the shared flags, creates the Property
 * and the label, and adds one item per configured collection entry. When a list configuration is
 * present, it also subscribes the control to the messenger under the list's StartId, naming
 * Collection as the target member. Items are added one at a time, so the CollectionChanged handler
 * fills AllowedValues rather than the Collection setter, and Property's value is not re-applied
 * during creation.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using global::UI.Core.Converters;
    using global::UI.Core.EventMessenger;
    using global::UI.Core.Factory.DynamicProperties;
    using global::UI.Core.Helpers.Types;

    public class ComboBoxControl : CollectionControlBase<int>
    {
        /// <summary>
        /// Attaches to the collection created by the base constructor, so each Add or Remove on it
        /// updates AllowedValues.
        /// </summary>
        public ComboBoxControl()
        {
            this.Collection.CollectionChanged += this.Collection_CollectionChanged;
        }

        public override Configuration.Generator.Conventions.ControlType ControlType => Configuration.Generator.Conventions.ControlType.DropDownList;

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored; Replace, Move and Reset leave AllowedValues as it
            // is. Remove drops the first matching value, so with two items sharing value 3,
            // removing one of them keeps 3 allowed.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (SelectableDynamicPropertyBase<int> property in e.NewItems)
                    {
                        this.AddAllowedValue(property.Value);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:

                    foreach (SelectableDynamicPropertyBase<int> property in e.OldItems)
                    {
                        this.RemoveAllowedValue(property.Value);
                    }

                    break;
            }
        }

        /// <summary>
        /// Uses the configuration's own ParameterId for both the generated Property and the item
        /// keys.
        /// </summary>
        public static ComboBoxControl Create(Configuration.Generator.Shared.XmlModels.UiControl uiControl)
        {
            var control = new ComboBoxControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };

            if (uiControl.CollectionConfiguration != null)
            {
                foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
                {
                    // Keys are formatted with the invariant culture, so ParameterId 1200 becomes
                    // "1200" with no group separator. Each item's Value is converted to int
                    // through TypeConverter.
                    control.Collection.Add(
                        new SelectableDynamicPropertyBase<int>(item.Text)
                        {
                            Key = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                            CollectionName = uiControl.CollectionConfiguration.Name,
                            Value = (int)TypeConverter.Convert(typeof(int), item.Value)
                        });
                }
            }

            if (uiControl.ListConfiguration != null)
            {
                Messenger.Instance.Subscribe<ComboBoxControl, ObservableCollection<SelectableDynamicPropertyBase<int>>>(control, x => x.Collection, uiControl.ListConfiguration.StartId);
            }

            return control;
        }

        /// <summary>
        /// Works like the other overload but takes the parameter id and default value from the
        /// caller, and passes a ComboBoxItemsSourceConverter to the messenger subscription.
        /// </summary>
        public static ComboBoxControl Create(int parameterId, Configuration.Generator.Shared.XmlModels.UiControl uiControl, object defaultValue)
        {
            var control = new ComboBoxControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };

            if (uiControl.CollectionConfiguration != null)
            {
                foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
                {
                    control.Collection.Add(
                        new SelectableDynamicPropertyBase<int>(item.Text)
                        {
                            Key = parameterId.ToString(CultureInfo.InvariantCulture),
                            CollectionName = uiControl.CollectionConfiguration.Name,
                            Value = (int)TypeConverter.Convert(typeof(int), item.Value)
                        });
                }
            }

            if (uiControl.ListConfiguration != null)
            {
                Messenger.Instance.Subscribe<ComboBoxControl, ObservableCollection<SelectableDynamicPropertyBase<int>>>(
                    control,
                    x => x.Collection,
                    uiControl.ListConfiguration.StartId,
                    new ComboBoxItemsSourceConverter());
            }

            return control;
        }
    }
}
