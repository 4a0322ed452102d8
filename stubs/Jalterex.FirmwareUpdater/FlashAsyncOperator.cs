// Stands in for the maker's Jalterex.FirmwareUpdater.FlashAsyncOperator: sends a firmware image to the device.
// Over the port (see Port): ":fw_update:<image length>" puts the device in its boot loader ("<FW_UPDATE>:1");
// each frame i goes as ":fw_data:<i>:<hex>" ("<FW_DATA>:<i>"); ":fw_end:<CRC-16 of the image, 4 hex digits>"
// ends the transfer ("<FW_END>:1"); then the device restarts and is waited for until it answers cfg_info again.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.FirmwareUpdater.Events;
using log4net;
using SerialPortWrapper;

namespace Jalterex.FirmwareUpdater
{
    public static class FlashAsyncOperator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly TimeSpan WakeUpTime = TimeSpan.FromSeconds(60);

        public static async Task FlashAsync(Port port, string imagePath, FrameContainer container, FlashOperationEvents events, int timeout, CancellationToken cancellationToken)
        {
            Log.Info($"Flashing {imagePath} ({container.Image.Count} bytes) to {port.Address}");

            events.Raise(new FlashOperationStartEventArgs(FlashOperationState.UartMode));

            if (!await port.OpenAsync(cancellationToken).ConfigureAwait(false))
            {
                throw new FlashOperationFailedException($"Can't open {port.Address}.");
            }

            try
            {
                await ExpectAsync(port, $":fw_update:{container.Image.Count}", "<FW_UPDATE>:1", timeout, cancellationToken).ConfigureAwait(false);
                events.Raise(new FlashOperationCompletedEventArgs(FlashOperationState.UartMode));

                events.Raise(new FlashOperationStartEventArgs(FlashOperationState.TransmittionStart));

                // The frames are cut from the image sent, which may be a minified copy of the file's.
                var frames = ContainerLoader.Frames(container.Image);

                for (int index = 0; index < frames.Count; index++)
                {
                    await ExpectAsync(port, $":fw_data:{index}:{Convert.ToHexString(frames[index])}", $"<FW_DATA>:{index}", timeout, cancellationToken).ConfigureAwait(false);
                    events.Raise(new FlashOperationProgressEventArgs(FlashOperationState.Transmiting, index + 1, frames.Count));
                }

                var crc = Crc16.ComputeChecksum(container.Image.ToArray());
                await ExpectAsync(port, $":fw_end:{crc.ToString("X4", CultureInfo.InvariantCulture)}", "<FW_END>:1", timeout, cancellationToken).ConfigureAwait(false);
                events.Raise(new FlashOperationCompletedEventArgs(FlashOperationState.TransmittionEnd));
            }
            finally
            {
                port.Close();
            }

            events.Raise(new FlashOperationStartEventArgs(FlashOperationState.WakingUp));

            var wakeUpEnd = DateTime.UtcNow + WakeUpTime;

            while (true)
            {
                try
                {
                    await DeviceInfoAsyncOperator.DeviceInfoAsync(port, timeout, cancellationToken).ConfigureAwait(false);
                    break;
                }
                catch (DeviceNotConnectedException) when (DateTime.UtcNow < wakeUpEnd)
                {
                    await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                }
                catch (DeviceNotConnectedException ex)
                {
                    throw new FlashOperationFailedException($"{port.Address} did not come back after flashing: {ex.Message}");
                }
            }

            events.Raise(new FlashOperationCompletedEventArgs(FlashOperationState.WakingUp));
        }

        private static async Task ExpectAsync(Port port, string request, string answer, int timeout, CancellationToken cancellationToken)
        {
            var reply = await port.RequestAsync(request, true, timeout, cancellationToken).ConfigureAwait(false);

            if (reply != answer + "\r")
            {
                throw new FlashOperationFailedException($"{port.Address} answered '{reply?.TrimEnd('\r')}' to {request.Split(':')[1]}, not {answer}.");
            }
        }
    }
}
