namespace UI.Core.Communication
{
    public sealed class BluetoothControlInfoPairingState : BluetoothControlInfo
    {
        public BluetoothControlInfoPairingState(int command, int resultType, int passCode)
            : base(command, resultType)
        {
            PassCode = passCode;
        }

        public int PassCode { get; }
    }
}
