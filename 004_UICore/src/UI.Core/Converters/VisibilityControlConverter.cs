using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace UI.Core.Converters
{
    /// <summary>
    /// Turns the value of the parameter a control depends on into the control's visibility: visible when the value is
    /// (or, for the invisibility list, is not) among the comma separated values given as the converter parameter.
    /// </summary>
    public sealed class VisibilityControlConverter : IValueConverter
    {
        private readonly bool _visibleOnValues;

        public VisibilityControlConverter(bool visibleOnValues)
        {
            _visibleOnValues = visibleOnValues;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueListed = value != null && parameter != null &&
                              parameter.ToString().Split(',').Contains(value.ToString());

            return valueListed == _visibleOnValues ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
