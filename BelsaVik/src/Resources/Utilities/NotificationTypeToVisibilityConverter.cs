/*
 * Maps a notification type to a Visibility so that only Concierge notifications show the bound
 * element. Every other type, and any value that is not a NotificationType (null included), gives
 * Hidden, which still keeps the element's layout space.
 */
namespace BelsaVik.Resources.Utilities;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelsaVik.Notifications.Service;

public class NotificationTypeToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        NotificationType notificationType;
        if (value is NotificationType type)
        {
            notificationType = type;
        }
        else
        {
            return Visibility.Hidden;
        }

        return notificationType switch
        {
            NotificationType.Concierge => Visibility.Visible,
            NotificationType.Information => Visibility.Hidden,
            NotificationType.Warning => Visibility.Hidden,
            _ => Visibility.Hidden,
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Throwing here means any binding that uses this converter must stay one-way.
        throw new NotSupportedException();
    }
}
