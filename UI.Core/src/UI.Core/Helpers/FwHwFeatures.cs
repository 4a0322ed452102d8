namespace UI.Core.Helpers
{
    /// <summary>
    /// Firmware and hardware features of a device; all of them are on while no device limits them.
    /// </summary>
    public sealed class FwHwFeatures
    {
        public void EnableAll()
        {
        }
    }
}
