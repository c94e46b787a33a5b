using System.Runtime.InteropServices;
using System.Windows.Forms;
using GarleVik.Event.SystemEvent;
using GarleVik.Log;
using GarleVik.Session;

namespace ElneNor.Monitor;

/// <summary>
/// Logs logon, logoff, lock and unlock of every session, from the Windows session notifications
/// (WM_WTSSESSION_CHANGE) sent to a hidden window on the thread that runs the message loop.
/// </summary>
public class SessionMonitor : NativeWindow
{
    private const int WM_WTSSESSION_CHANGE = 0x02B1;
    private const int NOTIFY_FOR_ALL_SESSIONS = 1;

    private static readonly Dictionary<int, SystemEventType> Reasons = new()
    {
        { 0x5, SystemEventType.Logon },
        { 0x6, SystemEventType.Logoff },
        { 0x7, SystemEventType.Lock },
        { 0x8, SystemEventType.Unlock }
    };

    private readonly ILogger _logger;

    public SessionMonitor(ILogger logger)
    {
        _logger = logger;
    }

    public void Start()
    {
        CreateHandle(new CreateParams());
        if (!WTSRegisterSessionNotification(Handle, NOTIFY_FOR_ALL_SESSIONS))
            _logger.Error($"Session notifications not registered: {Marshal.GetLastWin32Error()}");
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_WTSSESSION_CHANGE && Reasons.TryGetValue(m.WParam.ToInt32(), out var type))
        {
            var sessionId = m.LParam.ToInt32();
            var (domain, name) = Wts.SessionUser(sessionId);
            var systemEvent = new SystemEvent
            {
                SystemEventType = type,
                Timestamp = DateTime.Now,
                User = domain + "\\" + name,
                Context = "session " + sessionId
            };
            _logger.Info($"Session change {systemEvent}");
        }

        base.WndProc(ref m);
    }

    [DllImport("wtsapi32.dll", SetLastError = true)]
    private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);
}
