namespace UI.Core.Communication
{
    /// <summary>
    /// A reply of the device's Bluetooth module control (BTCMDRES).
    /// </summary>
    public abstract class BluetoothControlInfo
    {
        protected BluetoothControlInfo(int command, int resultType)
        {
        }
    }
}
