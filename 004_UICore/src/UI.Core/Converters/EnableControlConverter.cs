using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace UI.Core.Converters
{
    /// <summary>
    /// Turns the value of the parameter a control depends on into the control's Disabled flag: enabled only when the
    /// value is among the comma separated values given as the converter parameter.
    /// </summary>
    public sealed class EnableControlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return true;
            }

            if (parameter == null)
            {
                return true;
            }

            return !parameter.ToString().Split(',').Contains(value.ToString());
        }
    }
}
