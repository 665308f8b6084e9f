using System.Globalization;

namespace Visitors.app.Converter
{
    /// <summary>
    /// True when the bound value is not null.
    /// </summary>
    public class NotNullToBooleanConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
