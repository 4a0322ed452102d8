/*
 * View model for an Lls parameter control. It is built from a UiControl with a generated property,
 * a label and the validation rule. Its localization keys come from the property id, so Property
 * must be set before any key is read.
 */
using System.Globalization;
using Configuration.Generator;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class LlsControl : ControlBase, ILocalizable
    {
        private LabelControl _labelControl;

        public LabelControl LabelControl
        {
            get => _labelControl;
            set => SetProperty(ref _labelControl, value);
        }

        public override ControlType ControlType => ControlType.Lls;

        /// <summary>
        /// Throws if Property is still null, because the id is read directly.
        /// </summary>
        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey => PropertyId;

        public string TooltipLocalizationKey => string.Format("{0}.tooltip", LocalizationKey);

        public string UnlocalizedValue { get; private set; }

        public object[] Params => null;

        /// <summary>
        /// Only the property, label and validation rule are taken from uiControl.
        /// </summary>
        public static LlsControl Create(UiControl uiControl)
        {
            return new LlsControl
            {
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl),
                ValidationRule = uiControl.Validate
            };
        }
    }
}
