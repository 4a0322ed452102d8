namespace UI.Core.Communication
{
    public sealed class BluetoothControlInfoScanState : BluetoothControlInfo
    {
        public BluetoothControlInfoScanState(int command, int resultType, bool scanning)
            : base(command, resultType)
        {
            Scanning = scanning;
        }

        public bool Scanning { get; }
    }
}
