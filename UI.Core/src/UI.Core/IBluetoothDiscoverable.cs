using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Communication;

namespace UI.Core
{
    /// <summary>
    /// Every operation is asynchronous, takes a cancellation token and reports its outcome as a
    /// Result. The classic Bluetooth calls return BluetoothControlInfo, while the BLE calls at the
    /// end return lists of response values.
    /// </summary>
    public interface IBluetoothDiscoverable
    {
        /// <summary>
        /// Returns bt/ble mode as well as scan state and name
        /// </summary>
        Task<Result<BluetoothControlInfo>> EnableDiscoverable(CancellationToken cancellationToken);

        /// <summary>
        /// Starts looking for new Bluetooth Devices
        /// </summary>
        Task<Result<BluetoothControlInfo>> StartScan(CancellationToken cancellationToken);

        /// <summary>
        /// Stops looking for new Bluetooth Devices
        /// </summary>
        Task<Result<BluetoothControlInfo>> StopScan(CancellationToken cancellationToken);

        /// <summary>
        /// Returns Bluetooth scan state
        /// </summary>
        Task<Result<BluetoothControlInfo>> GetScanState(CancellationToken cancellationToken);

        /// <summary>
        /// Returns Bluetooth list already discovered devices
        /// </summary>
        Task<Result<BluetoothControlInfo>> GetDiscoveredList(CancellationToken cancellationToken);

        /// <summary>
        ///     Returns a list of all paired bluetooth devices
        /// </summary>
        Task<Result<BluetoothControlInfo>> GetPairedList(CancellationToken cancellationToken);

        /// <summary>
        ///     Pair with bluetooth device by its address and state pairing pin
        /// </summary>
        /// <param name="address">Bluetooth device address as string (i.e. 00:00:00:00:00:00)</param>
        Task<Result<BluetoothControlInfo>> StartPairing(string address, CancellationToken cancellationToken);

        /// <summary>
        ///     Returns current pairing status
        /// </summary>
        Task<Result<BluetoothControlInfo>> GetPairingStatus(CancellationToken cancellationToken);

        /// <summary>
        ///     Enters pairing pin to complete passkey confirmation prompt
        /// </summary>
        /// <param name="pin">4 characters pairing pin as string</param>
        Task<Result<BluetoothControlInfo>> EnterPin(string pin, CancellationToken cancellationToken);

        /// <summary>
        ///     Clears list of all paired devices
        /// </summary>
        Task<Result<BluetoothControlInfo>> ClearAllPairedList(CancellationToken cancellationToken);

        /// <summary>
        ///     Clears specific device in pair list by its address.
        /// </summary>
        /// <param name="address">Bluetooth device address as string</param>
        Task<Result<BluetoothControlInfo>> ClearPairedByAddress(string address, CancellationToken cancellationToken);

        /// <summary>
        /// Returns response values rather than BluetoothControlInfo, unlike the scan calls above.
        /// </summary>
        Task<Result<List<ResponseValue>>> DiscoverBleDevices(CancellationToken cancellationToken);

        /// <summary>
        /// Takes the address as raw bytes, unlike StartPairing and ClearPairedByAddress, which take
        /// it as text.
        /// </summary>
        Task<Result<List<ResponseValue>>> GetBleServices(byte[] address, CancellationToken cancellationToken);
    }
}
