/*
 * Supplies the single ASCII request :sec_getunlock with a carriage return. It is created on the
 * first read of Default and reused after that.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal sealed class GetKeywordUnlockCommand : SerialPortWrapper.ICommand
    {
        public static GetKeywordUnlockCommand Default => _default ?? (_default = new GetKeywordUnlockCommand());

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        /// <summary>
        /// The private constructor leaves Default as the only way to get an instance.
        /// </summary>
        private GetKeywordUnlockCommand() { _bytes = Encoding.ASCII.GetBytes(":sec_getunlock\r"); }

        private readonly byte[] _bytes;

        private static GetKeywordUnlockCommand _default;

        #endregion

        #endregion
    }
}
