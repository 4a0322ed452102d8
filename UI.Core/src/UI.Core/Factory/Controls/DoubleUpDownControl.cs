/*
 * Builds a labeled numeric control for floating-point parameters from a UiControl description. It
 * copies the validation rule and the disabled and read-only flags, generates the bound property
 * through PropertyVault.Default, and pairs the control with a label made from the same
 * description. Generators uses the first Create when DetectControlType returns DoubleUpDown.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls;
using Unity;

namespace UI.Core.Factory.Controls
{
    public class DoubleUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.DoubleUpDown;

        /// <summary>
        /// The property is generated from uiControl alone, so its id and default come from whatever
        /// GenerateProperty reads from the description.
        /// </summary>
        public static DoubleUpDownControl Create(UiControl uiControl)
        {
            return new DoubleUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Same as the other Create, except that the caller supplies the parameter id and default
        /// value passed to GenerateProperty.
        /// </summary>
        public static DoubleUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            return new DoubleUpDownControl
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
