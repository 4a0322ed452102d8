/*
 * Builds the ASCII command that sets a keyword, sending the keyword and its repeat as
 * :sec_setkey:keyword,repeat followed by a carriage return.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class SetKeywordCommand : SerialPortWrapper.ICommand
    {
        public SetKeywordCommand(string keyword, string keywordRepeat)
        {
            _keyword = keyword;
            _keywordRepeat = keywordRepeat;


            // The two values are not compared with each other here. Both go into the text as
            // given, and string.Format writes a null value as an empty field.
            _bytes = Encoding.ASCII.GetBytes(string.Format(":sec_setkey:{0},{1}\r", keyword, keywordRepeat));
        }

        public string Keyword => _keyword;

        public string KeywordRepeat => _keywordRepeat;

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly string _keyword;

        private readonly string _keywordRepeat;

        #endregion

        #endregion
    }
}
