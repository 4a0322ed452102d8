/*
 * Combines the security, internal status, Bluetooth, capture and output toggle contracts, and adds
 * a device info query on top.
 */
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using UI.Core.Communication;

namespace UI.Core
{
    public interface IDeviceInfo : ISecurity, IInternalStatus, IBluetoothDiscoverable, ICapture, IToggle
    {
        Task<Result<DeviceInfo>> OnGetDeviceInfo(CancellationToken cancellationToken);
    }
}
