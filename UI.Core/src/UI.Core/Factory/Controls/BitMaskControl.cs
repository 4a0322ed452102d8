/*
 * Builds a bit-mask control from a UiControl by copying its validation rule, disabled flag and
 * read-only flag, takes its property from PropertyVault.Default, and derives string keys from that
 * property's Id.
 */
using System.Globalization;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public class BitMaskControl : ControlBase
    {
        public override ControlType ControlType => ControlType.BitMask;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private BitMaskControl()
        {

        }

        public static BitMaskControl Create(UiControl uiControl)
        {
            return new BitMaskControl()
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl)
            };
        }


        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Yields null when Property is null; for Id 42 it gives "42", and TooltipLocalizationKey
        /// gives "42.tooltip".
        /// </summary>
        public string LocalizationKey => Property?.Id.ToString(CultureInfo.InvariantCulture);

        public string TooltipLocalizationKey => $"{LocalizationKey}.tooltip";


    }
}
