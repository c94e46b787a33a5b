using System.ComponentModel;
using System.Windows;
using BelsaVik.Resources.Styles.Colors;

namespace BelsaVik.Ui.PelvatorCenter;

/// <summary>
/// The Pelvator Center: shows what its service holds and hands its buttons to it. Closing only
/// hides it, so the application does not end with its last window.
/// </summary>
public partial class PelvatorCenterWindow : Window
{
    private readonly PelvatorCenterService _service;

    public PelvatorCenterWindow(PelvatorCenterService service)
    {
        _service = service;
        InitializeComponent();
        NotificationList.ItemsSource = service.Notifications;
    }

    public void Refresh()
    {
        StatusText.Text = _service.StatusText();
        StatusText.Foreground = !_service.AgentEnabled ? CustomColors.TextTertiary
            : _service.HasStatusMessage() ? CustomColors.FlatOrange : CustomColors.FlatGreen;
        AgentSwitch.IsChecked = _service.AgentEnabled;
        AgentSwitch.IsEnabled = _service.CanSwitchAgent();
        DashboardEntry.Visibility = _service.DashboardVisible ? Visibility.Visible : Visibility.Collapsed;
        RecorderEntry.Visibility = _service.RecorderVisible ? Visibility.Visible : Visibility.Collapsed;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        e.Cancel = true;
        Hide();
    }

    private void AgentSwitch_Click(object sender, RoutedEventArgs e) => _service.SetAgentEnabled(AgentSwitch.IsChecked == true);

    private void Restart_Click(object sender, RoutedEventArgs e) => _service.Restart();

    private void Dashboard_Click(object sender, RoutedEventArgs e) => _service.OpenDashboard();
}
