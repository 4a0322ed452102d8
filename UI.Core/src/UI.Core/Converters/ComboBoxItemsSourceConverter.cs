using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Converters
{
    /// <summary>
    /// Turns the values of a list control into the items of a combo box: one item per list entry, showing the
    /// entry's text, whose value is the entry's index in the list.
    /// </summary>
    public sealed class ComboBoxItemsSourceConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything else, null included, is returned unchanged.
            if (value is not IEnumerable<DynamicPropertyBase> listValues)
            {
                return value;
            }

            var items = new ObservableCollection<SelectableDynamicPropertyBase<int>>();
            var index = 0;
            foreach (var listValue in listValues)
            {
                // Value is the entry's position, not its value: entries "A" and "B" give items 0
                // and 1. A null value shows as empty text.
                items.Add(new SelectableDynamicPropertyBase<int>(
                    string.Format(CultureInfo.InvariantCulture, "{0}", listValue.GetValue()))
                {
                    Value = index
                });
                index++;
            }

            return items;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
