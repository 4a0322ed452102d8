/*
 * Builds the ASCII login command :sec_login:keyword followed by a carriage return, formatted with
 * the invariant culture, and keeps the keyword for reading back.
 */
using System.Globalization;
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal sealed class EnterKeywordCommand : SerialPortWrapper.ICommand
    {
        public EnterKeywordCommand(string keyword)
        {
            _keyword = keyword;

            // string.Format writes a null keyword as an empty value.
            _bytes = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, ":sec_login:{0}\r", keyword));
        }

        public string Keyword => _keyword;

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly string _keyword;

        #endregion

        #endregion
    }
}
