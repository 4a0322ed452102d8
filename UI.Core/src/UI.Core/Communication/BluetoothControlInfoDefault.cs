namespace UI.Core.Communication
{
    public sealed class BluetoothControlInfoDefault : BluetoothControlInfo
    {
        public BluetoothControlInfoDefault(int command, int resultType, bool value)
            : base(command, resultType)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
