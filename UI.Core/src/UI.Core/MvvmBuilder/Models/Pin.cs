using System.Globalization;

namespace UI.Core.MvvmBuilder.Models
{
    /// <summary>
    /// A PIN parameter value.
    /// </summary>
    public class Pin
    {
        public object Value { get; set; }

        public override string ToString()
        {
            // Formatted on every call, so it follows changes to Value.
            return string.Format(CultureInfo.InvariantCulture, "{0}", Value);
        }
    }
}
