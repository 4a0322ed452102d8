/*
 * Builds a labeled free-text control from a UiControl description. It copies text wrapping, the
 * validation rule and the disabled and read-only flags, and generates the bound property and
 * label. Generators uses it for TextBox, Mac and Pin descriptions alike, so all three report
 * ControlType.TextBox.
 */
using System.Windows;
using System.Windows.Controls;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.Controls
{
    public class TextBoxControl : LabeledControlBase
    {
        private TextWrapping _wrap;

        public TextBoxControl()
        {
            // NoWrap is the default for instances built without a factory; both Create methods
            // overwrite it with uiControl.TextWrap.
            Wrap = TextWrapping.NoWrap;
        }

        public override ControlType ControlType => ControlType.TextBox;

        public TextWrapping Wrap
        {
            get => _wrap;
            set => SetProperty(ref _wrap, value);
        }

        public static TextBoxControl Create(UiControl uiControl)
        {
            return new TextBoxControl
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// The caller supplies the parameter id and default value used to generate the property;
        /// everything else matches the other Create.
        /// </summary>
        public static TextBoxControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            return new TextBoxControl
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
