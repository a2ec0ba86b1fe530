// Stand-in for the HyperCasual framework's event-raising extensions.
using System;

namespace HyperCasual.Extensions
{
    public static class EventExtensions
    {
        /// <summary>
        /// Raises the event, if it has subscribers, with the caller as sender.
        /// </summary>
        public static void Raise(this object sender, EventHandler handler)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void Raise<T>(this object sender, EventHandler<T> handler, T args)
        {
            handler?.Invoke(sender, args);
        }
    }
}
