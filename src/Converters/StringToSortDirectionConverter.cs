using System;
using System.Globalization;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;

namespace Lorvalor.Platform.Configuration.Converters
{
    public class StringToSortDirectionConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact lowercase text "asc" maps to Ascending; "ASC", empty text and any other
            // value give Descending, and a non-string value fails the cast.
            return (string) value == "asc" ? SortDirection.Ascending : SortDirection.Descending;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any direction other than Ascending is written back as "desc".
            return (SortDirection) value == SortDirection.Ascending ? "asc" : "desc";
        }
    }
}
