/*
 * Each class here is a fixed ASCII text command with a private constructor and one shared Default
 * instance, so callers never create their own. Most classes create Default on its first read;
 * RebootCommand and UartBootModeStatusCommand create it when the class is initialized. Every
 * command text ends in a carriage return, and only the UART boot mode query adds a line feed after
 * it.
 */
using System.Text;

namespace UI.Core.Communication.Commands
{
    public sealed class EnableLogCommand : SerialPortWrapper.ICommand
    {
        private readonly byte[] _bytes;
        private static EnableLogCommand _default;

        /// <summary>
        /// The first read of Default builds the instance, and every later read returns that same
        /// instance.
        /// </summary>
        public static EnableLogCommand Default => _default ?? (_default = new EnableLogCommand());

        private EnableLogCommand() { _bytes = Encoding.ASCII.GetBytes(".log:1\r"); }

        /// <summary>
        /// Returns the internal array itself, which every user of Default shares, so writing into
        /// it would change the bytes for all later sends.
        /// </summary>
        public byte[] Bytes => _bytes;
    }

    public sealed class DisableLogCommand : SerialPortWrapper.ICommand
    {
        private readonly byte[] _bytes;
        private static DisableLogCommand _default;

        public static DisableLogCommand Default => _default ?? (_default = new DisableLogCommand());

        private DisableLogCommand() { _bytes = Encoding.ASCII.GetBytes(".log:0\r"); }

        public byte[] Bytes => _bytes;
    }

    public sealed class ConnectCommand : SerialPortWrapper.ICommand
    {
        private static ConnectCommand _default;
        private readonly byte[] _bytes;

        /// <summary>
        /// The coalescing assignment keeps the first instance, and with no setter Default can never
        /// be replaced.
        /// </summary>
        public static ConnectCommand Default => _default ?? (_default = new ConnectCommand());

        private ConnectCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_connect\r");}

        public byte[] Bytes => _bytes;
    }

    public sealed class DisconnectCommand : SerialPortWrapper.ICommand
    {
        private readonly byte[] _bytes;
        private static DisconnectCommand _default;

        public static DisconnectCommand Default => _default ?? (_default = new DisconnectCommand());

        private DisconnectCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_disconnect\r"); }

        public byte[] Bytes => _bytes;
    }

    public sealed class InfoCommand : SerialPortWrapper.ICommand
    {
        private readonly byte[] _bytes;
        private static InfoCommand _default;

        public static InfoCommand Default => _default ?? (_default = new InfoCommand());

        private InfoCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_info:?\r"); }

        public byte[] Bytes => _bytes;
    }

    public sealed class ReadConfigurationCommand : SerialPortWrapper.ICommand
    {
        private static ReadConfigurationCommand _default;
        private readonly byte[] _bytes;

        public static ReadConfigurationCommand Default => _default ?? (_default = new ReadConfigurationCommand());

        private ReadConfigurationCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_getcfg\r"); }

        public byte[] Bytes => _bytes;
    }

    public sealed class RebootCommand : SerialPortWrapper.ICommand
    {
        /// <summary>
        /// Created eagerly by the static initializer instead of on first read like most classes
        /// here.
        /// </summary>
        public static readonly RebootCommand Default = new RebootCommand();

        private RebootCommand()
        {
            // Assigned once here; the get-only property cannot change after construction.
            Bytes = Encoding.ASCII.GetBytes(".reset\r");
        }

        public byte[] Bytes { get; }
    }

    public sealed class ResetToDefaultCommand : SerialPortWrapper.ICommand
    {
        private readonly byte[] _bytes;
        private static ResetToDefaultCommand _default;

        public static ResetToDefaultCommand Default => _default ?? (_default = new ResetToDefaultCommand());

        private ResetToDefaultCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_default\r"); }

        public byte[] Bytes => _bytes;
    }

    public sealed class UartBootModeStatusCommand : SerialPortWrapper.ICommand
    {
        public static readonly UartBootModeStatusCommand Default = new UartBootModeStatusCommand();

        private UartBootModeStatusCommand()
        {
            Bytes = Encoding.ASCII.GetBytes(".run_uart_boot_mode?\r\n");
            // ResponseBase and ValueLength are only stored; nothing in this class reads them, so
            // they serve as data for the code that handles this command.
            ResponseBase = "<UPDATEFWST>:";
            ValueLength = 1;
        }

        public string ResponseBase { get; }

        public int ValueLength { get; }

        public byte[] Bytes { get; }
    }
}
