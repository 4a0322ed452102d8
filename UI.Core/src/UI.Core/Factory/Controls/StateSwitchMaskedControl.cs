/*
 * View model for a byte-choice control whose permitted values come from a mask string. Setting
 * Mask decodes it into bit positions and registers each set position as an allowed value. Create
 * sets the mask, generates the property and label, adjusts the layout for tables, and then adds
 * one selectable entry per collection item.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using UI.Core.Localization;
using Configuration.Generator;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.Controls
{
    public class StateSwitchMaskedControl : CollectionControlBase<byte>, ILocalizable
    {
        private int _buttonsInRow;

        private string _mask;

        /// <summary>
        /// Two buttons per row unless Create switches to table layout.
        /// </summary>
        public StateSwitchMaskedControl()
        {
            ButtonsInRow = 2;
        }

        public int ButtonsInRow
        {
            get => _buttonsInRow;
            set => SetProperty(ref _buttonsInRow, value);
        }

        /// <summary>
        /// The callback turns the mask into bytes and registers each set bit's index as an allowed
        /// value. On a little-endian machine, the bytes {0x01, 0x02} become {0x02, 0x01}. BitArray
        /// then reads the low bit first, so bit 1 and bit 8 are set, and the allowed values are 1
        /// and 8.
        /// </summary>
        public string Mask
        {
            get => _mask;
            set => SetProperty(ref _mask, value, () =>
            {
                var mask = _mask;
                // An odd length gets a leading "0"; for example, "5" becomes "05", so the string
                // splits evenly into pairs.
                if (mask.Length % 2 > 0)
                {
                    mask = mask.Insert(0, "0");
                }

                // A mask of "00" registers no allowed values.
                if (string.Equals(mask, "00", StringComparison.Ordinal))
                {
                    return;
                }

                var byteArray = Helpers.Converters.StringToByteArray(mask);

                if (BitConverter.IsLittleEndian)
                {
                    byteArray = byteArray.Reverse().ToArray();
                }

                var originalBits = new BitArray(byteArray).Cast<bool>()
                    .Select(bit => bit ? 1 : 0).ToArray();

                byte currentFlag = 0;
                // currentFlag counts every bit, not just the set ones, so each allowed value
                // equals that bit's position in the reversed byte order.
                foreach (int bit in originalBits)
                {
                    if (bit == 1)
                    {
                        AddAllowedValue(currentFlag);
                    }

                    currentFlag += 1;
                }
            });
        }

        public override ControlType ControlType => ControlType.StateSwitchMasked;

        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey => PropertyId;

        public string TooltipLocalizationKey => string.Format("{0}.tooltip", LocalizationKey);

        public string UnlocalizedValue { get; private set; }

        public object[] Params => null;

        /// <summary>
        /// Mask is assigned first in the initializer, so allowed values are registered before
        /// Property and the collection items are set.
        /// </summary>
        public static StateSwitchMaskedControl Create(UiControl uiControl, bool isTableControl = false)
        {
            var control = new StateSwitchMaskedControl
            {
                Mask = uiControl.CollectionConfiguration.Mask,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };

            // In a table, all items go in one row, and the label is hidden because the table
            // supplies its own headings.
            if (isTableControl)
            {
                control.ButtonsInRow = uiControl.CollectionConfiguration.CollectionItems.Count;
                control.LabelControl.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Each item value is converted to a byte and keyed by the description's ParameterId.
            foreach (var item in uiControl.CollectionConfiguration.CollectionItems)
            {
                control.Collection.Add(new SelectableDynamicPropertyBase<byte>(item.Text)
                {
                    Key = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                    CollectionName = uiControl.CollectionConfiguration.Name,
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value)
                });
            }

            return control;
        }
    }
}
