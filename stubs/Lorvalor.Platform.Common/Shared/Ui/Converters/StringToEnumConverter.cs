// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// turns a string into an enum value, ignoring case, and back.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lorvalor.Platform.Common.Shared.Ui.Converters
{
    public class StringToEnumConverter<T> : IValueConverter where T : struct
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Enum.Parse(typeof(T), (string)value, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }
    }
}
