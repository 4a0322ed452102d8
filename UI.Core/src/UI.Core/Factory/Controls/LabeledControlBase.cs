/*
 * Adds a bindable LabelControl to ControlBase for controls that display a caption next to their
 * input.
 */
namespace UI.Core.Factory.Controls
{
    public abstract class LabeledControlBase : ControlBase
    {
        private LabelControl _labelControl;

        public LabelControl LabelControl
        {
            get => this._labelControl;
            set => this.SetProperty(ref this._labelControl, value);
        }
    }
}
