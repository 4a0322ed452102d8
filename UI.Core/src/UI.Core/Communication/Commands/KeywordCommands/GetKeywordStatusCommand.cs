/*
 * Supplies the single ASCII status query :sec_status with a carriage return. It is built on the
 * first read of Default and shared from then on.
 */
using System.Text;


namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal sealed class GetKeywordStatusCommand : SerialPortWrapper.ICommand
    {
        public static GetKeywordStatusCommand Default => _default ?? (_default = new GetKeywordStatusCommand());

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        /// <summary>
        /// The constructor is private, so Default is the only instance.
        /// </summary>
        private GetKeywordStatusCommand() { _bytes = Encoding.ASCII.GetBytes(":sec_status\r"); }

        private readonly byte[] _bytes;

        private static GetKeywordStatusCommand _default;

        #endregion

        #endregion
    }
}
