/*
 * Calls the callback every timeout milliseconds on a thread-pool thread once Start is called. Each
 * Feed stops and restarts the timer, so the callback runs only after a full timeout passes without
 * a Feed.
 */
using System;
using System.Timers;

namespace BelsaVik
{
    public class Watchdog : IDisposable
    {

        private readonly System.Timers.Timer _timer;

        public Watchdog(int timeout, System.Timers.ElapsedEventHandler callback)
        {
            _timer = new System.Timers.Timer(timeout);
            _timer.Elapsed += callback;
            _timer.AutoReset = true;
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Feed()
        {
            _timer.Stop();
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer?.Dispose();
        }
    }
}
