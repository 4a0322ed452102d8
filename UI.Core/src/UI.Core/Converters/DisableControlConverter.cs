/*
 * Passes values through unchanged toward the view. Back toward the source it returns true when the
 * value or the parameter is null, or when the value's text equals one item of the comma-separated
 * parameter (e.g. "1,3" with 3). Otherwise it returns false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace UI.Core.Converters
{
    public sealed class DisableControlConverter : IValueConverter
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

            if (parameter.ToString().Split(',').Contains(value.ToString()))
            {
                return true;
            }

            return false;
        }
    }
}
