/*
 * Builds the ASCII command :sec_unlock:code followed by a carriage return from the given unlock
 * code.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class UnlockCommand : SerialPortWrapper.ICommand
    {
        public UnlockCommand(string unlockCode)
        {
            _unlockCode = unlockCode;

            // Reads UnlockCode, so this line must stay after the field assignment; otherwise the
            // code would still be null and the text would carry an empty code.
            _bytes = Encoding.ASCII.GetBytes($":sec_unlock:{UnlockCode}\r");
        }

        public string UnlockCode => _unlockCode;

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly string _unlockCode;

        #endregion

        #endregion
    }
}
