/*
 * Supplies the ASCII command :cfg_save with a carriage return through a lazily created Default.
 * The constructor is public, so other instances with the same bytes can also exist.
 */
using System.Text;


namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public sealed class StoreConfigurationCommand : SerialPortWrapper.ICommand
    {
        public StoreConfigurationCommand() { _bytes = Encoding.ASCII.GetBytes(":cfg_save\r"); }

        public static StoreConfigurationCommand Default => _default ?? (_default = new StoreConfigurationCommand());

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private static StoreConfigurationCommand _default;

        #endregion

        #endregion
    }
}
