/*
 * Extension methods that raise an event only when it has at least one handler.
 */
using System;

namespace elsavex.Util
{
    public static class EventUtil
    {
        public static void NotifyEvent(this System.EventHandler handler, object sender)
        {
            if (handler != null)
            {
                // The non-generic form always passes EventArgs.Empty as the arguments.
                handler(sender, EventArgs.Empty);
            }
        }

        public static void NotifyEvent<T>(this System.EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
