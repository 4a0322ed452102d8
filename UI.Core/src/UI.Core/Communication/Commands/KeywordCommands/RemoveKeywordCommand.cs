/*
 * Supplies the single ASCII command :sec_removekey with a carriage return. The first read of
 * Default creates it, and later reads return that same instance.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal sealed class RemoveKeywordCommand : SerialPortWrapper.ICommand
    {
        public static RemoveKeywordCommand Default => _default ?? (_default = new RemoveKeywordCommand());

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private RemoveKeywordCommand() { _bytes = Encoding.ASCII.GetBytes(":sec_removekey\r"); }

        private readonly byte[] _bytes;

        private static RemoveKeywordCommand _default;

        #endregion

        #endregion
    }
}
