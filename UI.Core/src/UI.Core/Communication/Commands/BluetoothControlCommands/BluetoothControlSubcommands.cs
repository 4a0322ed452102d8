/*
 * Subcommand codes for the Bluetooth control, scan and pairing operations.
 */
namespace UI.Core.Communication.Commands.BluetoothControlCommands
{
    /// <summary>
    /// Each enum starts at 0 and counts up, for example GetPaired is 1 and ClearPairedByAddress is
    /// 3, so inserting or reordering members renumbers those after it.
    /// </summary>
    public enum BtCtrl
    {
        GetDiscovered = 0,
        GetPaired,
        ClearAllPaired,
        ClearPairedByAddress,
    }

    public enum BtScan
    {
        StopScan = 0,
        StartScan,
        GetScanState,
        EnableDiscoverable,
    }

    public enum BtPair
    {
        GetPairingStatus = 0,
        StartPairingByAddress,
        EnterPin
    }
}
