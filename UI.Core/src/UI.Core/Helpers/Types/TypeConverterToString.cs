/*
 * Turns values into text. Double and float are formatted with the invariant culture, showing up to
 * 15 decimal places and dropping trailing zeros. All other values, including null, go through
 * Convert.ToString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UI.Core.Helpers.Types
{
    public class TypeConverterToString
    {
        private static readonly Dictionary<Type, Func<object, string>> TypeConverters = new Dictionary<Type, Func<object, string>>
        {
            {typeof(double), Double},
            {typeof(float), Float}
        };

        public static String ConvertValue(object value)
        {
            Func<object, string> convertFunc;
            // The lookup uses the exact runtime type, so a decimal or any other type goes to
            // Convert.ToString, which uses the current culture.
            if (value == null || !TypeConverters.TryGetValue(value.GetType(), out convertFunc))
            {
                return Convert.ToString(value);
            }

            return convertFunc(value);
        }

        private static string Float(object value)
        {
            // With this pattern 2.0 prints as "2" and 1.50 as "1.5", and digits past the fifteenth
            // decimal place are rounded away.
            return ((float)value).ToString("0.###############", CultureInfo.InvariantCulture);
        }

        public static string Double(object value)
        {
            return ((double)value).ToString("0.###############", CultureInfo.InvariantCulture);
        }
    }
}
