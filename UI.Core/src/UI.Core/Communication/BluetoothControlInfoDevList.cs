using System.Collections.Generic;

namespace UI.Core.Communication
{
    /// <summary>
    /// A device list reply: device names by address.
    /// </summary>
    public sealed class BluetoothControlInfoDevList : BluetoothControlInfo
    {
        public BluetoothControlInfoDevList(int command, int resultType)
            : base(command, resultType)
        {
            List = new Dictionary<string, string>();
        }

        public Dictionary<string, string> List { get; }
    }
}
