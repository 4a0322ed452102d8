/*
 * Builds a labeled text control whose input mask comes from the description's TextMask, alongside
 * the usual validation rule, disabled and read-only flags, generated property and label.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.Controls
{
    public class TextBoxMaskedControl : LabeledControlBase
    {
        private string _mask;

        public override ControlType ControlType => ControlType.TextBoxMasked;

        public string Mask
        {
            get => _mask;
            set => SetProperty(ref _mask, value);
        }

        /// <summary>
        /// Mask is copied as given; this class does not parse or check it.
        /// </summary>
        public static TextBoxMaskedControl Create(UiControl uiControl)
        {
            return new TextBoxMaskedControl
            {
                Mask = uiControl.TextMask,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
