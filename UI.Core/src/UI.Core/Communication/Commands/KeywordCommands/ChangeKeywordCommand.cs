/*
 * Builds the ASCII command that replaces the keyword. The text puts the new keyword before the old
 * one, as :sec_changekey:new,old followed by a carriage return.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal sealed class ChangeKeywordCommand : SerialPortWrapper.ICommand
    {
        public ChangeKeywordCommand(string oldKeyword, string keyword)
        {
            _oldKeyword = oldKeyword;

            _keyword = keyword;

            // Interpolation writes a null keyword as an empty field between the separators.
            _bytes = Encoding.ASCII.GetBytes($":sec_changekey:{_keyword},{_oldKeyword}\r");
        }

        public string OldKeyword => _oldKeyword;

        public string Keyword => _keyword;

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly string _oldKeyword;

        private readonly string _keyword;

        #endregion

        #endregion
    }
}
