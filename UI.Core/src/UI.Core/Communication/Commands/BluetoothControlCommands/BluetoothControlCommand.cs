/*
 * Builds ASCII text commands of the form :cfg_btcmd:group,subcommand number, then an optional
 * comma and parameter, then a carriage return. The group is 0 for BtScan, 1 for BtCtrl and 2 for
 * BtPair. A null or empty parameter drops the trailing comma and value, except for subcommands
 * that need a parameter; those throw instead.
 */
using System;
using System.Text;

using UI.Core.Conventions;


namespace UI.Core.Communication.Commands.BluetoothControlCommands
{
    public sealed class BluetoothControlCommand : SerialPortWrapper.ICommand
    {
        private BluetoothControlCommand(byte[] bytes)
        {
            _bytes = bytes;
        }
        
        /// <summary>
        /// For example, a BtScan subcommand with value 3 and parameter AB gives :cfg_btcmd:0,3,AB
        /// plus a carriage return; without a parameter it gives :cfg_btcmd:0,3 plus the carriage
        /// return.
        /// </summary>
        public static BluetoothControlCommand Create(BtScan subcmd, string parameter = null)
        {
            if (string.IsNullOrEmpty(parameter)) 
            {
                // EnableDiscoverable requires a parameter, and an empty string counts as missing.
                if (subcmd == BtScan.EnableDiscoverable) throw new ArgumentNullException(nameof(parameter), $"Value can't be null");

                return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:0," + ((int) subcmd) + "\r"));
            }

            // The parameter is appended unchanged, and Encoding.ASCII turns any non-ASCII
            // character into a question mark.
            return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:0," + ((int)subcmd) + "," + parameter + "\r"));
        }

        public static BluetoothControlCommand Create(BtCtrl subcmd, string parameter = null)
        {
            if (!string.IsNullOrEmpty(parameter)) return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:1," + ((int)subcmd) + "," + parameter + "\r"));

            if (subcmd == BtCtrl.ClearPairedByAddress) throw new ArgumentNullException(nameof(parameter), $"Value can't be null");

            return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:1," + ((int)subcmd) + "\r"));
        }

        public static BluetoothControlCommand Create(BtPair subcmd, string parameter = null)
        {
            if (!string.IsNullOrEmpty(parameter)) return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:2," + ((int)subcmd) + "," + parameter + "\r"));

            // StartPairingByAddress and EnterPin both require a parameter; other BtPair
            // subcommands may omit it.
            if (subcmd == BtPair.StartPairingByAddress) throw new ArgumentNullException(nameof(parameter), $"Value can't be null");

            if (subcmd == BtPair.EnterPin) throw new ArgumentNullException(nameof(parameter), $"Value can't be null");

            return new BluetoothControlCommand(Encoding.ASCII.GetBytes(":cfg_btcmd:2," + ((int)subcmd) + "\r"));
        }

        /// <summary>
        /// Obtains command's bytes.
        /// </summary>
        public byte[] Bytes => _bytes;

        #region - Fields -

        #region -Private-

        private readonly byte[] _bytes;

        #endregion

        #endregion
    }
}
