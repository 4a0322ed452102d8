/*
 * Callback signature for preset events that carry PresetsEventArgs.
 */
namespace UI.Core.Communication.Events.Presets
{
    public delegate void PresetsEventHandler(object sender, PresetsEventArgs e);
}
