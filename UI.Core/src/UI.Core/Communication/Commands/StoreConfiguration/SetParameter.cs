/*
 * Formats one parameter as id:value using the invariant culture, so id 10 with value 2.5 gives
 * 10:2.5 in every locale, and a null value leaves nothing after the colon.
 */
using System.Globalization;


namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public sealed class SetParameter
    {
        public SetParameter(int id, object value)
        {
            _text = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", id, value);
        }

        public string CommandText => _text;

        private readonly string _text;
    }
}
