// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.ClassOfDevice: the 24-bit class of device a device reports.
namespace InTheHand.Net.Bluetooth
{
    public sealed class ClassOfDevice
    {
        private readonly uint _classOfDevice;

        internal ClassOfDevice(uint classOfDevice)
        {
            _classOfDevice = classOfDevice;
        }

        /// <summary>
        /// The major service class bits (23..13).
        /// </summary>
        public ServiceClass Service => (ServiceClass)(_classOfDevice >> 13);
    }
}
