/*
 * View model for a control that offers a fixed set of byte-valued choices for one parameter.
 * Factory methods generate the property, turn each collection item into a selectable entry keyed
 * by a parameter id, and choose how many buttons go in a row. After construction, it keeps the
 * property's value inside the offered set. It also forwards later additions and removals in the
 * choice collection to AddAllowedValue and RemoveAllowedValue on the base class.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using UI.Core.Localization;
using Configuration.Generator;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using TypeConverter = UI.Core.Helpers.Types.TypeConverter;

#endregion

namespace UI.Core.Factory.Controls
{
    public class StateSwitchControl : CollectionControlBase<byte>, ILocalizable
    {
        /// <summary>
        /// Backing field for ButtonsInRow, which layout uses to arrange the choice buttons.
        /// </summary>
        private int _buttonsInRow;

        /// <summary>
        /// The initial items are copied into the collection before CollectionChanged is subscribed,
        /// so only later Add and Remove changes reach AddAllowedValue and RemoveAllowedValue.
        /// Property must be non-null, because a handler is attached to it here.
        /// </summary>
        public StateSwitchControl(DynamicPropertyBase property, List<SelectableDynamicPropertyBase<byte>> collection,
            int buttonsInRow = 2)
        {
            ButtonsInRow = buttonsInRow;
            Property = property;
            Property.PropertyChanged += StateChanged;
            Collection = new ObservableCollection<SelectableDynamicPropertyBase<byte>>(collection);
            Collection.CollectionChanged += Collection_CollectionChanged;
        }

        public override ControlType ControlType => ControlType.StateSwitch;

        public int ButtonsInRow
        {
            get => _buttonsInRow;
            set => SetProperty(ref _buttonsInRow, value);
        }

        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey => PropertyId;

        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";

        public string UnlocalizedValue { get; private set; }

        public object[] Params => null;

        /// <summary>
        /// Reacts to any property-change notification from the property, whatever its name. While
        /// the control is collapsed, values are left as they are.
        /// </summary>
        private void StateChanged(object prop, PropertyChangedEventArgs e)
        {
            if (Visibility == System.Windows.Visibility.Collapsed)
            {
                return;
            }

            var property = prop as DynamicPropertyBase;
            if (property == null)
            {
                return;
            }

            // For example, with choices 0 and 1, a value of 2 matches no item, so the property is
            // reset to its default. A value of 1 is kept.
            var valueSet = (byte)TypeConverter.Convert(typeof(byte), property.GetValue());
            if (Collection.All(x => x.Value != valueSet))
            {
                property.ResetToDefault();
            }
        }

        /// <summary>
        /// Only Add and Remove are mapped. Replace, Move and Reset notifications change nothing
        /// here.
        /// </summary>
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (SelectableDynamicPropertyBase<byte> item in e.NewItems)
                    {
                        AddAllowedValue(item.Value);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (SelectableDynamicPropertyBase<byte> item in e.OldItems)
                    {
                        RemoveAllowedValue(item.Value);
                    }

                    break;
            }
        }

        /// <summary>
        /// In a table, all items go in one row; for example, 3 items give 3 buttons per row.
        /// Otherwise the row holds 2.
        /// </summary>
        public static StateSwitchControl Create(UiControl uiControl, bool isTableControl = false)
        {
            var property = PropertyVault.Default.GenerateProperty(uiControl);
            var availableSelections = GetAvailableSelections(uiControl);
            return new StateSwitchControl(property, availableSelections,
                isTableControl ? uiControl.CollectionConfiguration.CollectionItems.Count : 2)
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Same as Create, but the caller chooses the row width directly.
        /// </summary>
        public static StateSwitchControl CreateIo(UiControl uiControl, int buttonsInRow)
        {
            var property = PropertyVault.Default.GenerateProperty(uiControl);
            var availableSelections = GetAvailableSelections(uiControl);
            return new StateSwitchControl(property, availableSelections, buttonsInRow)
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// The given parameterId becomes both the property id and the Key of every choice, instead
        /// of uiControl.ParameterId.
        /// </summary>
        public static StateSwitchControl CreateIo(int parameterId, UiControl uiControl, object defaultValue,
            int buttonsInRow)
        {
            var property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue);
            var availableSelections = GetAvailableSelections(parameterId, uiControl);
            return new StateSwitchControl(property, availableSelections, buttonsInRow)
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Like the parameterId overload of CreateIo, but with the constructor's default of 2
        /// buttons per row.
        /// </summary>
        public static StateSwitchControl CreateGeoFencing(int parameterId, UiControl uiControl, object defaultValue)
        {
            var property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue);
            var availableSelections = GetAvailableSelections(parameterId, uiControl);
            return new StateSwitchControl(property, availableSelections)
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Makes one entry per collection item in item order, using the item text as display text.
        /// Each item value is converted to a byte, and every entry is keyed by the description's
        /// ParameterId.
        /// </summary>
        private static List<SelectableDynamicPropertyBase<byte>> GetAvailableSelections(UiControl uiControl)
        {
            var result = new List<SelectableDynamicPropertyBase<byte>>();
            foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
            {
                result.Add(new SelectableDynamicPropertyBase<byte>(item.Text)
                {
                    Key = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                    CollectionName = uiControl.CollectionConfiguration.Name,
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value)
                });
            }

            return result;
        }

        /// <summary>
        /// Same conversion as the other overload, but every entry is keyed by the supplied
        /// parameterId.
        /// </summary>
        private static List<SelectableDynamicPropertyBase<byte>> GetAvailableSelections(int parameterId,
            UiControl uiControl)
        {
            var result = new List<SelectableDynamicPropertyBase<byte>>();
            foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
            {
                result.Add(new SelectableDynamicPropertyBase<byte>(item.Text)
                {
                    Key = parameterId.ToString(CultureInfo.InvariantCulture),
                    CollectionName = uiControl.CollectionConfiguration.Name,
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value)
                });
            }

            return result;
        }
    }
}
