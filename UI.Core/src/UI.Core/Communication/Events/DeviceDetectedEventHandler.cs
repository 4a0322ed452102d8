/*
 * Callback signature for events raised when a device is detected.
 */
namespace UI.Core.Communication.Events
{
    public delegate void DeviceDetectedEventHandler(object sender, DeviceDetectedEventArgs e);
}
