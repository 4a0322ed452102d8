using System.Globalization;

namespace UI.Core.MvvmBuilder.Models
{
    /// <summary>
    /// A MAC address parameter value, kept as the text it was given.
    /// </summary>
    public class Mac
    {
        private readonly string _text;

        public Mac(object value)
        {
            // The text is fixed at construction in invariant culture. Later changes to the source
            // object do not show.
            _text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
