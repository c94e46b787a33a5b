/*
 * Hooks the WPF thread message loop when constructed and turns each WM_CLOSE message into a
 * WmCloseEvent, marking it handled; every other message is reported as not handled.
 */
using System;
using System.Windows.Interop;

namespace BelsaVik
{
    public class MessageFilter
    {
        private const int WM_CLOSE = 16;

        public MessageFilter()
        {
            ComponentDispatcher.ThreadFilterMessage += PreFilterMessage;
        }

        public event EventHandler WmCloseEvent;

        public void PreFilterMessage(ref MSG m,ref bool handled)
        {
            if (m.message == WM_CLOSE)
            {   
                WmCloseEvent?.Invoke(this, new EventArgs());
                handled = true;
            }
            else
            {
                handled = false;
            }
        }
    }
}
