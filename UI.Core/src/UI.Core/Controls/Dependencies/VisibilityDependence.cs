using System.Windows;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;

namespace UI.Core.Controls.Dependencies
{
    /// <summary>
    /// Binds a generated control's visibility and enabled state to the value of the parameter named by
    /// <see cref="IVisibilityConfiguration.VisibilityDependOnId"/>.
    /// </summary>
    public class VisibilityDependence : IVisibilityDependence
    {
        public void OnControl(UiControl uiControl, ControlBase control)
        {
            // A VisibilityDependOnId of zero means there is no dependency. uiControl itself must
            // not be null.
            if (control == null || uiControl.VisibilityDependOnId == 0)
            {
                return;
            }

            var dependOnId = uiControl.VisibilityDependOnId;

            // Each non-empty list adds its own subscription, so both visibility lists may target
            // Visibility at the same time.
            if (!string.IsNullOrEmpty(uiControl.VisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(control, c => c.Visibility, dependOnId,
                    new ListedValueConverter(Visibility.Visible, Visibility.Collapsed), uiControl.VisibilityDependOnValues);
            }

            if (!string.IsNullOrEmpty(uiControl.InvisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(control, c => c.Visibility, dependOnId,
                    new ListedValueConverter(Visibility.Collapsed, Visibility.Visible), uiControl.InvisibilityDependOnValues);
            }

            if (!string.IsNullOrEmpty(uiControl.DisableOnValues))
            {
                // Disabling uses DisableControlConverter. Enabling below uses
                // ListedValueConverter: Disabled is false when the value is listed and true
                // otherwise.
                Messenger.Instance.Subscribe(control, c => c.Disabled, dependOnId,
                    new DisableControlConverter(), uiControl.DisableOnValues);
            }

            if (!string.IsNullOrEmpty(uiControl.EnableOnValues))
            {
                Messenger.Instance.Subscribe(control, c => c.Disabled, dependOnId,
                    new ListedValueConverter(false, true), uiControl.EnableOnValues);
            }
        }
    }
}
