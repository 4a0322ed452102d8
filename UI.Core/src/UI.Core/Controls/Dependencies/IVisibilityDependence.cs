using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls;

namespace UI.Core.Controls.Dependencies
{
    public interface IVisibilityDependence
    {
        /// <summary>
        /// Subscribes the control's Visibility and Disabled flag to the parameter that uiControl
        /// names.
        /// </summary>
        void OnControl(UiControl uiControl, ControlBase control);
    }
}
