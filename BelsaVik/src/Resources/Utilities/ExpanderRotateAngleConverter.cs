namespace BelsaVik.Resources.Utilities;

using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

internal class ExpanderRotateAngleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double factor = 1;
        if (parameter != null)
        {
            // A non-numeric parameter falls back to 1. For example, "0.5" turns Left into 45 and
            // Right into -45 whatever the culture. Up, Down and anything else give 0.
            if (!double.TryParse(parameter.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out factor))
            {
                factor = 1;
            }
        }

        return value is ExpandDirection direction
            ? direction switch
            {
                ExpandDirection.Left => 90 * factor,
                ExpandDirection.Right => -90 * factor,
                _ => 0.0
            }
            : 0.0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return new object();
    }
}
