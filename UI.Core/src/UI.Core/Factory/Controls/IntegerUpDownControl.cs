/*
 * Builds a labeled integer spin control from a UiControl description. It copies the validation
 * rule and the disabled and read-only flags, generates the bound property from
 * PropertyVault.Default, and attaches a label built from the same description. DetectControlType
 * returns IntegerUpDown as its final fallback, so this is the control for any description not
 * matched earlier.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls;

namespace UI.Core.Factory.Controls
{
    public class IntegerUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.IntegerUpDown;

        public static IntegerUpDownControl Create(UiControl uiControl)
        {
            return new IntegerUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Lets the caller fix the parameter id and default value used to generate the property;
        /// the label is still built from uiControl.
        /// </summary>
        public static IntegerUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            return new IntegerUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
