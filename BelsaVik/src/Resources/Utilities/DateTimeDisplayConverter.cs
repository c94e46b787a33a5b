/*
 * Formats a bound DateTime for display. The value is read as UTC, shifted to local time and
 * written as year.month.day - hour:minute in 24-hour form with invariant digits.
 */
namespace BelsaVik.Resources.Utilities;

using System;
using System.Globalization;
using System.Windows.Data;

public class DateTimeDisplayConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return string.Empty;
        }

        // SpecifyKind replaces whatever Kind the value carries with Utc before ToLocalTime. A
        // non-DateTime value throws InvalidCastException here.
        var dateTime = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc);
        return dateTime.ToLocalTime().ToString("yyyy.MM.dd - HH:mm", DateTimeFormatInfo.InvariantInfo);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Returns the displayed string unchanged rather than parsing it back.
        return value;
    }
}
