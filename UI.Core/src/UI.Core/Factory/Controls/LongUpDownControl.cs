/*
 * Labeled control for a long-valued up/down input, built from a UI configuration entry.
 */
namespace UI.Core.Factory.Controls
{
    public class LongUpDownControl : LabeledControlBase
    {
        public override Configuration.Generator.Conventions.ControlType ControlType => Configuration.Generator.Conventions.ControlType.LongUpDown;

        /// <summary>
        /// Copies the validation rule and flags, then creates the Property and the label from the
        /// same configuration.
        /// </summary>
        public static LongUpDownControl Create(Configuration.Generator.Shared.XmlModels.UiControl uiControl)
        {
            return new LongUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
