using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace UI.Core.Converters
{
    /// <summary>
    /// Turns the value of the parameter a control depends on into one of two results of the control's property (its
    /// visibility, or its Disabled flag): the first when the value is among the comma separated values given as the
    /// converter parameter, the second otherwise.
    /// </summary>
    public sealed class ListedValueConverter : IValueConverter
    {
        private readonly object _listedResult;
        private readonly object _otherResult;

        public ListedValueConverter(object listedResult, object otherResult)
        {
            _listedResult = listedResult;
            _otherResult = otherResult;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// With parameter "1,3", a value of 3 gives the listed result. A value of 2, a null value
        /// or a null parameter gives the other result. Values are compared as strings without
        /// trimming, so "1, 3" does not list 3.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueListed = value != null && parameter != null &&
                              parameter.ToString().Split(',').Contains(value.ToString());

            return valueListed ? _listedResult : _otherResult;
        }
    }
}
